/*
 * Holds one task status line for an intervention as a data contract. It has three date and person
 * pairs: to do, done and not done. Every member is a string, so the class does not enforce that
 * STATUT matches which pair is filled.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    [DataContract]
    public class ITEM640 : ITEM
    {

        [DataMember]
        public string CODE_INTERVENTION { get; set; }
        [DataMember]
        public string CODE_TACHE { get; set; }
        [DataMember]
        public string TYPE_TACHE { get; set; }
        [DataMember]
        public string LIBELLE { get; set; }
        [DataMember]
        public string STATUT { get; set; }
        [DataMember]
        public string CAUSE { get; set; }
        /// <summary>
        /// Each DATE_* member goes with the CODE_QUI_* member that follows it. Neither is required
        /// when the other is set.
        /// </summary>
        [DataMember]
        public string DATE_AFAIRE { get; set; }
        [DataMember]
        public string CODE_QUI_AFAIRE { get; set; }
        [DataMember]
        public string DATE_FAIT { get; set; }
        [DataMember]
        public string CODE_QUI_FAIT { get; set; }
        [DataMember]
        public string DATE_NONFAIT { get; set; }
        [DataMember]
        public string CODE_QUI_NONFAIT { get; set; }
        [DataMember]
        public string REF_EXTERNE { get; set; }
    }
}
