/*
 * Holds one person-style record of string fields for the DataContractSerializer. Each property is
 * public and read-write, and is written only because of its DataMember mark. The class converts
 * and checks nothing, so text, empty strings and nulls all pass through unchanged.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    /// <summary>
    /// No Name or Namespace is given, so the contract name is the class name and its namespace
    /// comes from the CLR namespace. Renaming or moving the class changes the wire contract.
    /// </summary>
    [DataContract]
    public class ITEM110 : ITEM
    {

        /// <summary>
        /// Members without an Order are written in ordinal alphabetical order, not declaration
        /// order. Here ACTIF comes first and VILLE last, and CODEPOSTAL precedes CODE_ETAB because
        /// 'P' sorts before '_'.
        /// </summary>
        [DataMember]
        public string CODE_ETAB { get; set; }
        [DataMember]
        public string CODE_PERS { get; set; }
        [DataMember]
        public string CIVIL { get; set; }
        [DataMember]
        public string NOM { get; set; }
        [DataMember]
        public string PRENOM { get; set; }
        /// <summary>
        /// If an element is absent on input, the serializer leaves the property null rather than an
        /// empty string.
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
        public string RESSOURCE { get; set; }
        [DataMember]
        public string CODE_TAUX { get; set; }
        [DataMember]
        public string UTILISATEUR { get; set; }
        [DataMember]
        public string PROFIL { get; set; }
        [DataMember]
        public string FONCTION { get; set; }
        [DataMember]
        public string TEL_DOM { get; set; }
        [DataMember]
        public string TEL_PRO { get; set; }
        [DataMember]
        public string GSM { get; set; }
        [DataMember]
        public string FAX { get; set; }
        [DataMember]
        public string EMAIL { get; set; }
        [DataMember]
        public string NOTE { get; set; }
        [DataMember]
        public string CODE_SPE { get; set; }
        [DataMember]
        public string SERVICEQ { get; set; }
        [DataMember]
        public string CODE_MAG { get; set; }
        [DataMember]
        public string MAX_CMD { get; set; }
        /// <summary>
        /// ACTIF, CONNEXION_AUTO and MAX_CMD are strings too, so no true/false or numeric form is
        /// enforced.
        /// </summary>
        [DataMember]
        public string ACTIF { get; set; }
        [DataMember]
        public string CONNEXION_AUTO { get; set; }
        [DataMember]
        public string LOGIN_OS { get; set; }
        [DataMember]
        public string DOMAINE { get; set; }
        /// <summary>
        /// Renaming any property changes its element name, because no DataMember Name is set.
        /// </summary>
        [DataMember]
        public string REF_EXTERNE { get; set; }
    }
}
