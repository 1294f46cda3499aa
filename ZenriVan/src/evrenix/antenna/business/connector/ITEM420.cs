/*
 * Carries one record of string properties over ITEM, each written by a data contract serializer
 * under its own property name. It declares most of the same members as ITEM425, but it adds
 * APPE_HABIT, CODE_MODEL, nine numbered LIBELLE properties, LONGITUDE and LATITUDE, and it lacks
 * ITEM425's CODE, CODE_PERE and single LIBELLE. Both classes derive from ITEM rather than from
 * each other, so a shared member is declared twice, and a change to one is not reflected in the
 * other.
 */
using System;
using System.Runtime.Serialization;

namespace evrenix.antenna.business.connector
{
    [DataContract]
    public class ITEM420 : ITEM
    {
        [DataMember]
        public String APPE_HABIT { get; set; }

        [DataMember]
        public String ACTIF { get; set; }

        [DataMember]
        public String TYPE_ELEM { get; set; }

        /// <summary>
        /// The nine LIBELLE properties are separate members, not a collection: each is its own
        /// serialized element, and adding a tenth means adding a new property.
        /// </summary>
        [DataMember]
        public String LIBELLE1 { get; set; }

        [DataMember]
        public String LIBELLE2 { get; set; }

        [DataMember]
        public String LIBELLE3 { get; set; }

        [DataMember]
        public String LIBELLE4 { get; set; }

        [DataMember]
        public String LIBELLE5 { get; set; }

        [DataMember]
        public String LIBELLE6 { get; set; }

        [DataMember]
        public String LIBELLE7 { get; set; }

        [DataMember]
        public String LIBELLE8 { get; set; }

        [DataMember]
        public String LIBELLE9 { get; set; }

        [DataMember]
        public String MODEL { get; set; }

        [DataMember]
        public String CODE_MODEL { get; set; }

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

        /// <summary>
        /// DATE_ACHA, FIN_GARAN, MISE_ENSERV and FIN_SERV are strings, so no date format or
        /// ordering between them is enforced here.
        /// </summary>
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
        /// QUANTITE is a string, so zero, negative or non-numeric text is not rejected here.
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

        /// <summary>
        /// LONGITUDE and LATITUDE are text with no numeric parse or range check; any string set is
        /// serialized unchanged.
        /// </summary>
        [DataMember]
        public String LONGITUDE { get; set; }

        [DataMember]
        public String LATITUDE { get; set; }
    }
}
