/*
 * Holds the fields of a Devis as a WCF data contract on top of ModelBase, with every property
 * marked DataMember for DataContractSerializer. Values are stored only: amounts with and without
 * TTC, amounts in the document's currency, and a currency rate sit side by side without being
 * computed from each other. Identifier strings carry a ModelDesc ShapeType, and four nullable
 * DEV..._Quand properties hold optional timestamps.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace data
{
    /// <summary>
    /// Sturcture du modele Devis
    /// </summary>
    [Serializable, DataContract]
    public class ModelDevis : ModelBase
    {	// Les variables
        [DataMember]
        public System.String Code { get; set; }
        [DataMember]
        public System.String CommentaireDebut { get; set; }
        [DataMember]
        public System.String CommentaireFin { get; set; }
        /// <summary>
        /// Both dates are non-nullable and default to DateTime.MinValue (0001-01-01T00:00:00) when
        /// never set.
        /// </summary>
        [DataMember]
        public System.DateTime DateRelance { get; set; }
        [DataMember]
        public System.DateTime DateValidite { get; set; }
        [DataMember]
        public System.String ImputationsCodeParc { get; set; }
        /// <summary>
        /// The four amounts all default to 0 and are independent; for example, setting Montant to
        /// 100 leaves MontantTTC at 0 until it is set separately.
        /// </summary>
        [DataMember]
        public System.Decimal Montant { get; set; }
        [DataMember]
        public System.Decimal MontantTTC { get; set; }
        [DataMember]
        public System.Decimal MontantDevise { get; set; }
        [DataMember]
        public System.Decimal MontantDeviseTTC { get; set; }
        [DataMember]
        public System.String Note { get; set; }
        [DataMember]
        public System.String NoteAcceptation { get; set; }
        [DataMember]
        public System.String NumCommande { get; set; }
        [DataMember]
        public System.Decimal TauxDevise { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public System.String ClientId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String CauseRefusId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "ConditionPaiement")]
        public System.String ConditionsPaiementId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String ModeReglementId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String IncotermId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Devise")]
        public System.String DeviseId { get; set; }
        /// <summary>
        /// The ModelDesc ShapeType given for this identifier is SectionBudgetaire.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "SectionBudgetaire")]
        public System.String OpportuniteId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String TypeDevisId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Statut")]
        public System.String StatutId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "SousStatut")]
        public System.String SousStatutId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String InterlocuteurId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String VendeurId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String ServiceEquipeVendeurId { get; set; }
        /// <summary>
        /// An int defaulting to 0, so a record whose Indice was never set reads as 0.
        /// </summary>
        [DataMember]
        public int Indice { get; set; }
        /// <summary>
        /// Nullable, so each stays null and serializes as nil until a date is stored.
        /// </summary>
        [DataMember]
        public System.Nullable<System.DateTime> DEVCREE_Quand { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> DEVENVOYE_Quand { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> DEVACCEPTE_Quand { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> DEVREFUSE_Quand { get; set; }
        /// <summary>
        /// A free string with no ModelDesc tag.
        /// </summary>
        [DataMember]
        public System.String RefExterne { get; set; }
    }
}
