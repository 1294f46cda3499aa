/*
 * Holds a pair of codes, CODE_RISQUE and CODE_MESURE, as a two-field data contract.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    [DataContract]
    public class ITEM750 : ITEM
    {

        [DataMember]
        public string CODE_RISQUE { get; set; }
        [DataMember]
        public string CODE_MESURE { get; set; }

    }
}
