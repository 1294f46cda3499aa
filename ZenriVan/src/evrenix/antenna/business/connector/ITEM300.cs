/*
 * Holds one stock movement record as a data contract of thirteen string fields. The movement type,
 * article, quantity and date are not validated here.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    [DataContract]
    public class ITEM300 : ITEM
    {

        [DataMember]
        public string TYPE_MVT { get; set; }
        [DataMember]
        public string MAGASIN { get; set; }
        [DataMember]
        public string ARTICLE { get; set; }
        /// <summary>
        /// PRIX_ARTICLE and QUANTITE are separate strings; no total is computed from them in this
        /// class.
        /// </summary>
        [DataMember]
        public string PRIX_ARTICLE { get; set; }
        [DataMember]
        public string QUANTITE { get; set; }
        /// <summary>
        /// DATE_MVT carries a date as text, with no format imposed.
        /// </summary>
        [DataMember]
        public string DATE_MVT { get; set; }
        /// <summary>
        /// A_REGULARISER is a string flag rather than a bool.
        /// </summary>
        [DataMember]
        public string A_REGULARISER { get; set; }
        [DataMember]
        public string INTERVENANT { get; set; }
        [DataMember]
        public string ETABLISSEMENT { get; set; }
        [DataMember]
        public string SOCIETE { get; set; }
        [DataMember]
        public string INTERVENTION { get; set; }
        [DataMember]
        public string SECTION_BUDGET { get; set; }
        [DataMember]
        public string REF_EXTERNE { get; set; }
    }
}
