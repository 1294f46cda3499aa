/*
 * Holds the fields of a CommandeAchat as a WCF data contract, adding them to whatever ModelBase
 * declares. Every property is marked DataMember, so DataContractSerializer reads and writes all of
 * them, and there is no behaviour here beyond storage. String properties tagged with ModelDesc
 * carry an identifier together with a ShapeType naming the kind it belongs to, such as Personne or
 * Etablissement. Dates come in two forms: plain DateTime values that are never null, and nullable
 * DateTime values that sit in _QuiId/_Quand pairs.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace data
{
    /// <summary>
    /// Sturcture du modele CommandeAchat
    /// </summary>
    [Serializable, DataContract]
    public class ModelCommandeAchat : ModelBase
    {	// Les variables
        /// <summary>
        /// EmitDefaultValue is left at its default of true, so a null string is still written, as
        /// an element marked nil, rather than being dropped from the message.
        /// </summary>
        [DataMember]
        public System.String Numero { get; set; }
        [DataMember]
        public System.String Note { get; set; }
        /// <summary>
        /// The ModelDesc ShapeType pairs this identifier with the Statut kind; the property is only
        /// a string, and nothing in this class checks that the value names an existing entry.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "Statut")]
        public System.String StatutId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "SousStatut")]
        public System.String SousStatutId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public System.String FournisseurId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String AcheteurId { get; set; }
        [DataMember]
        public System.String RefExterne { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value stays DateTime.MinValue (0001-01-01T00:00:00) and is
        /// serialized as that date; readers cannot tell "not set" from that date except by
        /// comparing against MinValue.
        /// </summary>
        [DataMember]
        public System.DateTime DateTransfert { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Devise")]
        public System.String DeviseId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String IncotermId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String ModeTransportId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String InterlocuteurId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String ModeReglementId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "ConditionPaiement")]
        public System.String ConditionPaiementId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public System.String SiteGestionnaireId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String SignataireId { get; set; }
        /// <summary>
        /// Defaults to false, so a member absent from incoming data reads as false.
        /// </summary>
        [DataMember]
        public System.Boolean ControleQualite { get; set; }
        [DataMember]
        public System.Boolean CommandeOuverte { get; set; }
        [DataMember]
        public System.DateTime DateLivraisonSouhaite { get; set; }
        [DataMember]
        public System.DateTime DateLivraisonPrevue { get; set; }
        [DataMember]
        public System.DateTime DateDerniereImpression { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public System.String AdresseFacturationId { get; set; }
        [DataMember]
        public System.String CommentaireDebut { get; set; }
        [DataMember]
        public System.String CommentaireFin { get; set; }
        /// <summary>
        /// Decimals default to 0; Montant, MontantDevise and TauxDevise are independent properties,
        /// and nothing here keeps them consistent with each other.
        /// </summary>
        [DataMember]
        public System.Decimal Montant { get; set; }
        [DataMember]
        public System.Decimal MontantDevise { get; set; }
        [DataMember]
        public System.Decimal TauxDevise { get; set; }
        /// <summary>
        /// Each _QuiId/_Quand pair stores a Personne identifier and a nullable DateTime. An unset
        /// _Quand stays null and serializes as nil, which separates "not set" from a real date,
        /// unlike DateTransfert or the delivery dates.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String CMDACREEE_QuiId { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> CMDACREEE_Quand { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String CMDAAR_QuiId { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> CMDAAR_Quand { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String CMDAENCOUR_QuiId { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> CMDAENCOUR_Quand { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String CMDASIGNEE_QuiId { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> CMDASIGNEE_Quand { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String CMDASM_QuiId { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> CMDASM_Quand { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String CMDASR_QuiId { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> CMDASR_Quand { get; set; }
    }
}
