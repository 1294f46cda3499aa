/*
 * Holds one supplier-style record of string fields for the DataContractSerializer. Address,
 * contact, legal, tax and payment values are all free text with no parsing or validation. Several
 * property names repeat those of ITEM110, but each class declares them separately, so a change to
 * one class does not carry over to the other.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    /// <summary>
    /// The contract name defaults to ITEM220, so renaming the class changes what serialized data
    /// must be called.
    /// </summary>
    [DataContract]
    public class ITEM220 : ITEM
    {

        [DataMember]
        public string CODE_FOUR { get; set; }
        [DataMember]
        public string LIBE_FOUR { get; set; }
        /// <summary>
        /// The address block ADRESSE1 to PAYS matches ITEM110 by name only; nothing ties the two
        /// classes together.
        /// </summary>
        [DataMember]
        public string ADRESSE1 { get; set; }
        [DataMember]
        public string ADRESSE2 { get; set; }
        [DataMember]
        public string ADRESSE3 { get; set; }
        [DataMember]
        public string CODEPOSTAL { get; set; }
        [DataMember]
        public string VILLE { get; set; }
        [DataMember]
        public string PAYS { get; set; }
        [DataMember]
        public string TELEPHONE { get; set; }
        [DataMember]
        public string FAX { get; set; }
        [DataMember]
        public string NOTE { get; set; }
        [DataMember]
        public string EFFECT { get; set; }
        /// <summary>
        /// CAPITAL, EFFECT and MINIFACT keep numbers as text. A value such as "1 000,50" is stored
        /// as given, and interpreting it is left to whoever reads it.
        /// </summary>
        [DataMember]
        public string CAPITAL { get; set; }
        [DataMember]
        public string NUM_SOC { get; set; }
        [DataMember]
        public string NUM_ETAB { get; set; }
        [DataMember]
        public string INTA_COMM { get; set; }
        [DataMember]
        public string CODE_NAF { get; set; }
        [DataMember]
        public string CODE_GRP { get; set; }
        [DataMember]
        public string CODE_DEVI { get; set; }
        [DataMember]
        public string SOUS_AQ { get; set; }
        [DataMember]
        public string MINIFACT { get; set; }
        /// <summary>
        /// DATE_LIMI is a string, so no date format is fixed by this contract.
        /// </summary>
        [DataMember]
        public string DATE_LIMI { get; set; }
        [DataMember]
        public string CODE_TRSP { get; set; }
        [DataMember]
        public string TYPE_TVA { get; set; }
        [DataMember]
        public string CODE_COND { get; set; }
        [DataMember]
        public string CODE_RGLT { get; set; }
        [DataMember]
        public string ADR_RGLT { get; set; }
        [DataMember]
        public string CODE_ACTIVITE { get; set; }
        [DataMember]
        public string CODE_SOUSACTIVITE { get; set; }
        [DataMember]
        public string FABRICANT { get; set; }
        [DataMember]
        public string REF_EXTERNE { get; set; }
        /// <summary>
        /// ACTIF is declared last but is serialized first, because members are ordered
        /// alphabetically.
        /// </summary>
        [DataMember]
        public string ACTIF { get; set; }
    }
}
