/*
 * Holds one intervention header as a data contract. It has status, people codes, dates, planning
 * and link codes, and four ITV*_QUI / ITV*_QUAND pairs. All values are strings, so no status
 * value, date format or reference is checked here.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    [DataContract]
    public class ITEM620 : ITEM
    {

        [DataMember]
        public string NUM_INTER { get; set; }
        [DataMember]
        public string LIBE_INTER { get; set; }
        /// <summary>
        /// STATUT accepts any text; no allowed set of values is defined in this class.
        /// </summary>
        [DataMember]
        public string STATUT { get; set; }
        [DataMember]
        public string CODE_CLIE { get; set; }
        [DataMember]
        public string CODE_RESP { get; set; }
        [DataMember]
        public string CODE_INTERL { get; set; }
        [DataMember]
        public string DEMANDE { get; set; }
        /// <summary>
        /// DATE_BUTEE and DATEDEB_PREVU are unrelated strings; nothing checks that one falls before
        /// the other.
        /// </summary>
        [DataMember]
        public string DATE_BUTEE { get; set; }
        [DataMember]
        public string DATEDEB_PREVU { get; set; }
        [DataMember]
        public string CHARGE_PLAN { get; set; }
        [DataMember]
        public string CODE_OPPORT { get; set; }
        [DataMember]
        public string CODE_ACTION { get; set; }
        [DataMember]
        public string CODE_ETAPE { get; set; }
        [DataMember]
        public string NUM_DEVIS { get; set; }
        /// <summary>
        /// Each ITV*_QUI has a matching ITV*_QUAND, but the pairs are not linked. A QUI can be set
        /// while its QUAND is null.
        /// </summary>
        [DataMember]
        public string ITVA_QUI { get; set; }
        [DataMember]
        public string ITVA_QUAND { get; set; }
        [DataMember]
        public string ITVB_QUI { get; set; }
        [DataMember]
        public string ITVB_QUAND { get; set; }
        [DataMember]
        public string ITVE_QUI { get; set; }
        [DataMember]
        public string ITVE_QUAND { get; set; }
        [DataMember]
        public string ITVT_QUI { get; set; }
        [DataMember]
        public string ITVT_QUAND { get; set; }
        [DataMember]
        public string REF_EXTERNE { get; set; }
    }
}
