/*
 * Holds one resource line attached to a CODE_GAMME as a data contract. A line can name a store, an
 * article or an intervenant code at the same time, because nothing here makes them exclusive.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    [DataContract]
    public class ITEM540 : ITEM
    {

        [DataMember]
        public string CODE_GAMME { get; set; }
        [DataMember]
        public string TYPE_RESS { get; set; }
        [DataMember]
        public string CODE_MAG { get; set; }
        [DataMember]
        public string CODE_ART { get; set; }
        [DataMember]
        public string CODE_INTE { get; set; }
        [DataMember]
        public string LIBELLE { get; set; }
        /// <summary>
        /// QUANTITE and UNITE are separate strings; no unit conversion happens here.
        /// </summary>
        [DataMember]
        public string QUANTITE { get; set; }
        [DataMember]
        public string UNITE { get; set; }
        [DataMember]
        public string CONSO { get; set; }
        /// <summary>
        /// FIGEE_DATE and FIGEE_PERS are independent strings; setting one does not require the
        /// other.
        /// </summary>
        [DataMember]
        public string FIGEE_DATE { get; set; }
        [DataMember]
        public string FIGEE_PERS { get; set; }
        [DataMember]
        public string HEURE { get; set; }
        [DataMember]
        public string CODE_ETAT { get; set; }
        [DataMember]
        public string TRANSLATION { get; set; }
        [DataMember]
        public string REF_EXTERNE { get; set; }
    }
}
