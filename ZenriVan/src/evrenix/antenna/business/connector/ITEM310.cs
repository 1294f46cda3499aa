/*
 * Holds one flat record as string properties on top of ITEM, with DataContract and DataMember
 * deciding what a data contract serializer writes: only the tagged properties, each under its own
 * property name. No member is typed, parsed or checked, so dates and quantities travel as whatever
 * text is set, and any of them may be null.
 */
using System;
using System.Runtime.Serialization;

namespace evrenix.antenna.business.connector
{
    [DataContract]
    public class ITEM310 : ITEM
    {
        /// <summary>
        /// No DataMember here sets Name, so renaming a property also renames its serialized
        /// element.
        /// </summary>
        [DataMember]
        public String NUMERO { get; set; }

        [DataMember]
        public String CODE_MAG { get; set; }

        [DataMember]
        public String CODE_ARTI { get; set; }

        [DataMember]
        public String STATUT { get; set; }

        [DataMember]
        public String DATE { get; set; }

        [DataMember]
        public String CASIER { get; set; }

        /// <summary>
        /// QTE_DEM, QTE_RES and QTE_TOTAL are independent strings; nothing here keeps any sum or
        /// bound between them.
        /// </summary>
        [DataMember]
        public String QTE_DEM { get; set; }

        [DataMember]
        public String QTE_RES { get; set; }

        [DataMember]
        public String DATE_SOUH { get; set; }

        [DataMember]
        public String QTE_TOTAL { get; set; }

        [DataMember]
        public String CODE_PERS { get; set; }

        [DataMember]
        public String CODE_MAGDEM { get; set; }

        [DataMember]
        public String CODE_ADRLIV { get; set; }

        [DataMember]
        public String CODE_SITE { get; set; }

        [DataMember]
        public String NOTE { get; set; }

        [DataMember]
        public String IMPU_ITV { get; set; }

        [DataMember]
        public String IMPU_PARC { get; set; }

        [DataMember]
        public String IMPU_SECT { get; set; }

        [DataMember]
        public String IMPU_CONT { get; set; }

        [DataMember]
        public String IMPU_AXEA { get; set; }

        [DataMember]
        public String IMPU_ETAB { get; set; }

        [DataMember]
        public String IMPU_SOCI { get; set; }

        [DataMember]
        public String REF_EXTERNE { get; set; }
    }
}
