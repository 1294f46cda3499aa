/*
 * Holds a label and two note strings as a data contract.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using data;

    [DataContract]
    public class ITEM700 : ITEM
    {

        [DataMember]
        public string LIBELLE { get; set; }

        /// <summary>
        /// NOTE1 and NOTE2 are serialized separately and never merged.
        /// </summary>
        [DataMember]
        public string NOTE1 { get; set; }
        [DataMember]
        public string NOTE2 { get; set; }
    }
}
