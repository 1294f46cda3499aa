/*
 * Carries one record of string properties over ITEM for a data contract serializer, each
 * DataMember written under its property name. Besides the members it shares with ITEM510, it adds
 * CODE_AXE, DATE_INIT_REAL and TOL_FUTURE and has no CODE_SPEC or PRIORITE. Data written from one
 * type therefore has elements the other type has no property for.
 */
using System;
using System.Runtime.Serialization;

namespace evrenix.antenna.business.connector
{
    [DataContract]
    public class ITEM520 : ITEM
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
        public String ADMINISTRATIVE { get; set; }

        [DataMember]
        public String CODE_SECTBUDG { get; set; }

        [DataMember]
        public String CODE_AXE { get; set; }

        [DataMember]
        public String CODE_CONT { get; set; }

        [DataMember]
        public String DATE_REAL { get; set; }

        /// <summary>
        /// DATE_INIT_REAL and DATE_REAL are separate strings; setting one does not set or check the
        /// other.
        /// </summary>
        [DataMember]
        public String DATE_INIT_REAL { get; set; }

        [DataMember]
        public String DATE_BASE { get; set; }

        [DataMember]
        public String RECALAGE { get; set; }

        [DataMember]
        public String DECLENCH { get; set; }

        [DataMember]
        public String CODE_RESP { get; set; }

        /// <summary>
        /// TOLERANCE and TOL_FUTURE are independent text values, with no numeric parse or bound
        /// here.
        /// </summary>
        [DataMember]
        public String TOLERANCE { get; set; }

        [DataMember]
        public String TOL_FUTURE { get; set; }

        [DataMember]
        public String PERIODE { get; set; }

        [DataMember]
        public String OCCU_BASE { get; set; }

        [DataMember]
        public String REF_EXTERNE { get; set; }

        /// <summary>
        /// ACTIF is a string, not a bool, so any text or null is accepted.
        /// </summary>
        [DataMember]
        public String ACTIF { get; set; }

        [DataMember]
        public String CODE_FAMI { get; set; }
    }
}
