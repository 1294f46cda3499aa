/*
 * Holds one record of string properties over ITEM, written by a data contract serializer under the
 * property names. It shares most members with ITEM520 but declares CODE_SPEC and PRIORITE, which
 * ITEM520 lacks, and it lacks ITEM520's CODE_AXE, DATE_INIT_REAL and TOL_FUTURE. The two are
 * separate classes, so their shared members must be kept in step by hand.
 */
using System;
using System.Runtime.Serialization;

namespace evrenix.antenna.business.connector
{
    [DataContract]
    public class ITEM510 : ITEM
    {
        [DataMember]
        public String CODE_GAMME { get; set; }

        [DataMember]
        public String CODE_OMMER { get; set; }

        [DataMember]
        public String LIBE_GAMME { get; set; }

        [DataMember]
        public String APPE_HABIT { get; set; }

        [DataMember]
        public String DEMANDE { get; set; }

        [DataMember]
        public String COMPTE_RENDU { get; set; }

        [DataMember]
        public String CODE_NATT { get; set; }

        [DataMember]
        public String NIVEAU_MAINT { get; set; }

        [DataMember]
        public String CODE_SPEC { get; set; }

        [DataMember]
        public String TYPE_MAINT { get; set; }

        [DataMember]
        public String CODEST_MAINT { get; set; }

        [DataMember]
        public String ARRET { get; set; }

        [DataMember]
        public String DUREE_ARRET { get; set; }

        [DataMember]
        public String NOMBRE_PERSONNE { get; set; }

        [DataMember]
        public String CODE_SECTBUDG { get; set; }

        [DataMember]
        public String CODE_CONT { get; set; }

        /// <summary>
        /// DATE_REAL and DATE_BASE are strings, with no format or ordering enforced between them.
        /// </summary>
        [DataMember]
        public String DATE_REAL { get; set; }

        [DataMember]
        public String DATE_BASE { get; set; }

        [DataMember]
        public String DECLENCH { get; set; }

        [DataMember]
        public String CODE_RESP { get; set; }

        [DataMember]
        public String TOLERANCE { get; set; }

        [DataMember]
        public String PERIODE { get; set; }

        [DataMember]
        public String OCCU_BASE { get; set; }

        [DataMember]
        public String REF_EXTERNE { get; set; }

        [DataMember]
        public String ACTIF { get; set; }

        [DataMember]
        public String PRIORITE { get; set; }

        [DataMember]
        public String CODE_FAMI { get; set; }

        /// <summary>
        /// ADMINISTRATIVE and RECALAGE sit at the end here but mid-class in ITEM520. With no Order
        /// set, the serializer sorts members by name, so declaration order does not change the
        /// output.
        /// </summary>
        [DataMember]
        public String ADMINISTRATIVE { get; set; }

        [DataMember]
        public String RECALAGE { get; set; }
    }
}
