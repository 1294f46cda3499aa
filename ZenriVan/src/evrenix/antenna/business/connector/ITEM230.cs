/*
 * Holds one article-style record of string fields as a data contract. Codes that point at
 * families, units, segments and sectors are plain text, so nothing here checks that they exist.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    [DataContract]
    public class ITEM230 : ITEM
    {

        [DataMember]
        public string CODE_ARTI { get; set; }
        [DataMember]
        public string LIBE_ARTI { get; set; }
        [DataMember]
        public string DESIGNAT { get; set; }
        [DataMember]
        public string TYPE_ARTI { get; set; }
        [DataMember]
        public string NOTE { get; set; }
        [DataMember]
        public string SOUS_AQ { get; set; }
        [DataMember]
        public string CODE_FAMI { get; set; }
        [DataMember]
        public string CODE_FAB { get; set; }
        [DataMember]
        public string REFE_FABRI { get; set; }
        /// <summary>
        /// POUR_MARGE is text; a percentage like "12.5" is neither parsed nor range-checked.
        /// </summary>
        [DataMember]
        public string POUR_MARGE { get; set; }
        [DataMember]
        public string CODE_UNIT { get; set; }
        [DataMember]
        public string CODE_SEGM { get; set; }
        [DataMember]
        public string CODE_SECT { get; set; }
        [DataMember]
        public string REF_EXTERNE { get; set; }
        [DataMember]
        public string ACTIF { get; set; }
        /// <summary>
        /// SUIVIPARLOT is a string flag, so any value, including empty or null, is accepted.
        /// </summary>
        [DataMember]
        public string SUIVIPARLOT { get; set; }
    }
}
