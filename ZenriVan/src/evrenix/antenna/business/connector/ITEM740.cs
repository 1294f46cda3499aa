/*
 * Holds a code, label and description plus TYPE_RISQUE as a data contract.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    [DataContract]
    public class ITEM740 : ITEM
    {


        [DataMember]
        public string CODE { get; set; }

        [DataMember]
        public string LIBELLE { get; set; }

        [DataMember]
        public string DESCRIPTION { get; set; }

        /// <summary>
        /// TYPE_RISQUE is the only member ITEM740 has beyond the three it shares by name with
        /// ITEM730.
        /// </summary>
        [DataMember]
        public string TYPE_RISQUE { get; set; }

    }
}
