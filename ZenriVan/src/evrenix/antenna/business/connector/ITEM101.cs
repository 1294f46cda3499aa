/*
 * Holds one record of six text fields as a WCF data contract. Every value, NB_JOURS and
 * PREMIER_JOUR included, is kept as a string, so no number or date parsing happens in this class.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    /// <summary>
    /// Of these item classes only ITEM101 carries ItemDescription. The DataContractSerializer
    /// ignores that attribute and writes only the DataMember properties.
    /// </summary>
    [DataContract]
    [ItemDescription(new string[] { "4.6" }, Import = "importCalendrier", ShapeType = "Intervention", Matrice = "Modele_calendriers_evrenix.xls")]
    public class ITEM101 : ITEM
    {

        [DataMember]
        public string CODE_CAL { get; set; }
        [DataMember]
        public string LIBELLE_CAL { get; set; }
        [DataMember]
        public string SITE_CAL { get; set; }
        [DataMember]
        public string TYPE_CAL { get; set; }
        [DataMember]
        public string NB_JOURS { get; set; }
        [DataMember]
        public string PREMIER_JOUR { get; set; }
    }
}
