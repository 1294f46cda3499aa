/*
 * Holds one record of string properties over ITEM for a data contract serializer, with each
 * DataMember written under its property name. Its members largely match ITEM420's, but it is a
 * separate class, so renaming a shared member in one does not carry over to the other.
 */
using System;
using System.Runtime.Serialization;

namespace evrenix.antenna.business.connector
{
    [DataContract]
    public class ITEM425 : ITEM
    {
        /// <summary>
        /// CODE and CODE_PERE are plain strings; nothing here checks that they differ or that
        /// either is non-null.
        /// </summary>
        [DataMember]
        public String CODE { get; set; }

        [DataMember]
        public String CODE_PERE { get; set; }

        [DataMember]
        public String ACTIF { get; set; }

        [DataMember]
        public String TYPE_ELEM { get; set; }

        /// <summary>
        /// There is only one LIBELLE here, where ITEM420 has LIBELLE1 to LIBELLE9, so the two types
        /// do not share label elements.
        /// </summary>
        [DataMember]
        public String LIBELLE { get; set; }

        [DataMember]
        public String MODEL { get; set; }

        [DataMember]
        public String CODE_ARTI { get; set; }

        [DataMember]
        public String SECT_BUDG { get; set; }

        [DataMember]
        public String CODE_FAMI { get; set; }

        [DataMember]
        public String CODE_LOCAL { get; set; }

        [DataMember]
        public String CODE_FABR { get; set; }

        [DataMember]
        public String REFE_FABRI { get; set; }

        [DataMember]
        public String NUM_SERIE { get; set; }

        [DataMember]
        public String CODE_FOUR { get; set; }

        [DataMember]
        public String CODE_RESP { get; set; }

        [DataMember]
        public String NOTE { get; set; }

        [DataMember]
        public String CODE_CRITIC { get; set; }

        [DataMember]
        public String DATE_ACHA { get; set; }

        [DataMember]
        public String VALE_ACHAT { get; set; }

        [DataMember]
        public String FIN_GARAN { get; set; }

        [DataMember]
        public String MISE_ENSERV { get; set; }

        [DataMember]
        public String FIN_SERV { get; set; }

        [DataMember]
        public String SOUMIS_REG { get; set; }

        [DataMember]
        public String SOUS_AQ { get; set; }

        /// <summary>
        /// QUANTITE, VALE_ACHAT and DUREE_AMORT are strings, so their numeric content is neither
        /// parsed nor bounded in this class.
        /// </summary>
        [DataMember]
        public String QUANTITE { get; set; }

        [DataMember]
        public String CODE_CONT { get; set; }

        [DataMember]
        public String CODE_ADRE { get; set; }

        [DataMember]
        public String CODE_GEST { get; set; }

        [DataMember]
        public String COUT_NONPROD { get; set; }

        [DataMember]
        public String REF_EXTERNE { get; set; }

        [DataMember]
        public String NUM_IMMO { get; set; }

        [DataMember]
        public String DUREE_AMORT { get; set; }

        [DataMember]
        public String ZONE_ASTREINTE { get; set; }
    }
}
