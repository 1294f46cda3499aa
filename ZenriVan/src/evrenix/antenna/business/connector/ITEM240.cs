/*
 * Holds one store and article stock record as a data contract. Quantities, the unit price and the
 * replenishment settings are all strings.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    [DataContract]
    public class ITEM240 : ITEM
    {

        [DataMember]
        public string CODE_MAG { get; set; }
        [DataMember]
        public string CODE_ARTI { get; set; }
        [DataMember]
        public string EMPLAC { get; set; }
        [DataMember]
        public string NOTE { get; set; }
        /// <summary>
        /// PUMP and QTE_STOCK stay text, so decimal separators and signs are kept exactly as
        /// received.
        /// </summary>
        [DataMember]
        public string PUMP { get; set; }
        [DataMember]
        public string QTE_STOCK { get; set; }
        [DataMember]
        public string CODE_UNIT { get; set; }
        [DataMember]
        public string MODE_REAP { get; set; }
        [DataMember]
        public string SOURCE_REAP { get; set; }
        /// <summary>
        /// No rule here requires QTE_MINI to be less than or equal to QTE_MAXI; both are
        /// independent strings.
        /// </summary>
        [DataMember]
        public string QTE_MAXI { get; set; }
        [DataMember]
        public string QTE_MINI { get; set; }
        [DataMember]
        public string QTE_A_CMD { get; set; }
        [DataMember]
        public string REGROUP { get; set; }
        [DataMember]
        public string REF_EXTERNE { get; set; }
        [DataMember]
        public string ACTIF { get; set; }
    }
}
