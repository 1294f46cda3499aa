/*
 * Carries a single record of string properties over ITEM, serialized through its DataMember tags
 * under the property names. After a few header members the class declares a block of ACHAT_
 * properties and then a VENTE_ block that repeats the same suffixes in the same order, ending with
 * REF_EXTERNE and ACTIF. The class holds no logic, so the two blocks are never copied, compared or
 * checked against each other here; each is filled and read on its own.
 */
using System;
using System.Runtime.Serialization;

namespace evrenix.antenna.business.connector
{
    /// <summary>
    /// No DataMember sets Order, so DataContractSerializer writes these members sorted by name
    /// rather than as declared. For example, ACHAT_CODE_ARTI is written before ACHAT_DELAI_ITV even
    /// though it is declared after it, and the ACHAT_ and VENTE_ blocks each stay contiguous only
    /// because of their shared prefixes.
    /// </summary>
    [DataContract]
    public class ITEM320 : ITEM
    {
        [DataMember]
        public String CODE_CONTRAT { get; set; }

        [DataMember]
        public String LIBE_CONTRAT { get; set; }

        [DataMember]
        public String CODE_TYPE { get; set; }

        [DataMember]
        public String COUV_CMO { get; set; }

        [DataMember]
        public String COUV_CMP { get; set; }

        [DataMember]
        public String COUV_PRE { get; set; }

        [DataMember]
        public String NOTE { get; set; }

        [DataMember]
        public String ACHAT_REFERENCE { get; set; }

        [DataMember]
        public String ACHAT_DELAI_ITV { get; set; }

        [DataMember]
        public String ACHAT_CODE_ETAB { get; set; }

        /// <summary>
        /// Dates such as ACHAT_DATE_DEB and ACHAT_DATE_FIN are plain strings; no format is imposed
        /// and nothing here ensures the start is not after the end.
        /// </summary>
        [DataMember]
        public String ACHAT_DATE_DEB { get; set; }

        [DataMember]
        public String ACHAT_DATE_FIN { get; set; }

        [DataMember]
        public String ACHAT_CODE_SECT { get; set; }

        [DataMember]
        public String ACHAT_CODE_ARTI { get; set; }

        /// <summary>
        /// ACHAT_PRIX, like every amount and coefficient in this class, is text, so a decimal
        /// separator or any other format passes through unchanged.
        /// </summary>
        [DataMember]
        public String ACHAT_PRIX { get; set; }

        [DataMember]
        public String ACHAT_DATE_DEBVAL { get; set; }

        [DataMember]
        public String ACHAT_DATE_FINVAL { get; set; }

        [DataMember]
        public String ACHAT_PERIODE { get; set; }

        [DataMember]
        public String ACHAT_DATE_APARTIR { get; set; }

        [DataMember]
        public String ACHAT_MONT_INIT { get; set; }

        [DataMember]
        public String ACHAT_QTE_PREA { get; set; }

        [DataMember]
        public String ACHAT_CODE_UNITCAL { get; set; }

        [DataMember]
        public String ACHAT_RECONDUC { get; set; }

        [DataMember]
        public String ACHAT_ECHU { get; set; }

        [DataMember]
        public String ACHAT_TYPE_MONTCALC { get; set; }

        /// <summary>
        /// The four COEF and three INDICE members are separate strings, with no formula tying them
        /// together in this class.
        /// </summary>
        [DataMember]
        public String ACHAT_COEF_A { get; set; }

        [DataMember]
        public String ACHAT_COEF_B { get; set; }

        [DataMember]
        public String ACHAT_COEF_C { get; set; }

        [DataMember]
        public String ACHAT_COEF_D { get; set; }

        [DataMember]
        public String ACHAT_INDICE_E { get; set; }

        [DataMember]
        public String ACHAT_INDICE_F { get; set; }

        [DataMember]
        public String ACHAT_INDICE_G { get; set; }

        [DataMember]
        public String VENTE_REFERENCE { get; set; }

        [DataMember]
        public String VENTE_DELAI_ITV { get; set; }

        [DataMember]
        public String VENTE_CODE_ETAB { get; set; }

        [DataMember]
        public String VENTE_DATE_DEB { get; set; }

        [DataMember]
        public String VENTE_DATE_FIN { get; set; }

        [DataMember]
        public String VENTE_CODE_SECT { get; set; }

        [DataMember]
        public String VENTE_CODE_ARTI { get; set; }

        [DataMember]
        public String VENTE_PRIX { get; set; }

        [DataMember]
        public String VENTE_DATE_DEBVAL { get; set; }

        [DataMember]
        public String VENTE_DATE_FINVAL { get; set; }

        [DataMember]
        public String VENTE_PERIODE { get; set; }

        [DataMember]
        public String VENTE_DATE_APARTIR { get; set; }

        [DataMember]
        public String VENTE_MONT_INIT { get; set; }

        [DataMember]
        public String VENTE_QTE_PREA { get; set; }

        [DataMember]
        public String VENTE_CODE_UNITCAL { get; set; }

        [DataMember]
        public String VENTE_RECONDUC { get; set; }

        [DataMember]
        public String VENTE_ECHU { get; set; }

        [DataMember]
        public String VENTE_TYPE_MONTCALC { get; set; }

        [DataMember]
        public String VENTE_COEF_A { get; set; }

        [DataMember]
        public String VENTE_COEF_B { get; set; }

        [DataMember]
        public String VENTE_COEF_C { get; set; }

        [DataMember]
        public String VENTE_COEF_D { get; set; }

        [DataMember]
        public String VENTE_INDICE_E { get; set; }

        [DataMember]
        public String VENTE_INDICE_F { get; set; }

        [DataMember]
        public String VENTE_INDICE_G { get; set; }

        [DataMember]
        public String REF_EXTERNE { get; set; }

        /// <summary>
        /// ACTIF is a string rather than a bool, so any text, including null, is accepted and
        /// serialized as given.
        /// </summary>
        [DataMember]
        public String ACTIF { get; set; }
    }
}
