/*
 * Holds one record of string properties over ITEM, all tagged DataMember so a data contract
 * serializer writes each under its property name. It refers to other records only through string
 * keys such as NUM_FACTA, NUM_CMDA and NUM_LIVA, which the class neither resolves nor checks.
 * Amounts, rates and quantities are stored as text, and no arithmetic between them is done here.
 */
using System;
using System.Runtime.Serialization;

namespace evrenix.antenna.business.connector
{
    [DataContract]
    public class ITEM335 : ITEM
    {
        /// <summary>
        /// NUM_LIGFACTA and NUM_FACTA are independent strings; nothing ties a line number to its
        /// parent number or makes the pair unique.
        /// </summary>
        [DataMember]
        public String NUM_LIGFACTA { get; set; }

        [DataMember]
        public String NUM_FACTA { get; set; }

        [DataMember]
        public String CODE_MAG { get; set; }

        [DataMember]
        public String CODE_ARTI { get; set; }

        [DataMember]
        public String CODE_LOT { get; set; }

        [DataMember]
        public String LIBELLE { get; set; }

        [DataMember]
        public String TYPE_ACHAT { get; set; }

        [DataMember]
        public String DATE { get; set; }

        [DataMember]
        public String REF_FAB { get; set; }

        [DataMember]
        public String REF_FOUR { get; set; }

        [DataMember]
        public String QTE_DEM { get; set; }

        [DataMember]
        public String CODE_UNIT { get; set; }

        [DataMember]
        public String VU_UNITSTK { get; set; }

        [DataMember]
        public String CODE_UNITSTK { get; set; }

        [DataMember]
        public String COEF_UNITSTK { get; set; }

        [DataMember]
        public String PRIX_UNITDEV { get; set; }

        [DataMember]
        public String PRIX_UNIT { get; set; }

        [DataMember]
        public String CODE_DEVISE { get; set; }

        /// <summary>
        /// TAUX_DEVISE, MONT_DEVISE and MONTANT are not derived from each other here; if one is
        /// changed, the others keep their old values.
        /// </summary>
        [DataMember]
        public String TAUX_DEVISE { get; set; }

        [DataMember]
        public String MONT_DEVISE { get; set; }

        [DataMember]
        public String MONTANT { get; set; }

        [DataMember]
        public String REMISE { get; set; }

        [DataMember]
        public String DEMANDEUR { get; set; }

        [DataMember]
        public String ACOMPTE { get; set; }

        [DataMember]
        public String CODE_CPTVA { get; set; }

        /// <summary>
        /// TAUX_TVA, MONTVA_DEVISE and MONTAN_TVA are set separately; the class derives none of
        /// them from another.
        /// </summary>
        [DataMember]
        public String TAUX_TVA { get; set; }

        [DataMember]
        public String MONTVA_DEVISE { get; set; }

        [DataMember]
        public String MONTAN_TVA { get; set; }

        [DataMember]
        public String NUM_DA { get; set; }

        [DataMember]
        public String NUM_CMDA { get; set; }

        [DataMember]
        public String NUM_LIGCMDA { get; set; }

        [DataMember]
        public String NUM_LECHECMDA { get; set; }

        [DataMember]
        public String NUM_LIVA { get; set; }

        [DataMember]
        public String NUM_LIGLIVA { get; set; }

        [DataMember]
        public String NUM_LIGFACTAVOIR { get; set; }

        [DataMember]
        public String MONT_AVOIRDEV { get; set; }

        [DataMember]
        public String AVENTILER { get; set; }

        [DataMember]
        public String NUM_FACTAVENTIL { get; set; }

        [DataMember]
        public String ERR_FOUR { get; set; }

        /// <summary>
        /// These IMPU_ names differ from ITEM310's: IMPU_SECTBUDG, IMPU_CONTRAT and IMPU_SOCIETE
        /// here, against IMPU_SECT, IMPU_CONT and IMPU_SOCI there. Because element names come from
        /// property names, the two types do not share those elements in serialized form.
        /// </summary>
        [DataMember]
        public String IMPU_ITV { get; set; }

        [DataMember]
        public String IMPU_PARC { get; set; }

        [DataMember]
        public String IMPU_SECTBUD { get; set; }

        [DataMember]
        public String IMPU_CONTRAT { get; set; }

        [DataMember]
        public String IMPU_AXEA { get; set; }

        [DataMember]
        public String IMPU_ETAB { get; set; }

        [DataMember]
        public String IMPU_SOCIETE { get; set; }

        [DataMember]
        public String IMPU_CPTG { get; set; }

        [DataMember]
        public String IMPU_SEGMA { get; set; }

        [DataMember]
        public String DESIGNA { get; set; }
    }
}
