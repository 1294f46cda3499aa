/*
 * Holds one LigneCommandeAchat as a WCF data contract on top of ModelBase, with every property
 * marked DataMember. EnteteId links the line to a CommandeAchat, and several Imputation...Id
 * properties each hold an identifier of a different kind: Intervention, Etablissement, Personne,
 * ElementParc, SectionBudgetaire, CodeLibelle or CompteGeneral. Quantities, prices and amounts are
 * stored side by side and are never derived from one another in this class.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace data
{
    /// <summary>
    /// Sturcture du modele LigneCommandeAchat
    /// </summary>
    [Serializable, DataContract]
    public class ModelLigneCommandeAchat : ModelBase
    {	// Les variables
        [DataMember]
        public System.String Numero { get; set; }
        [DataMember]
        public System.String Designation { get; set; }
        /// <summary>
        /// Both quantities default to 0, and no relation between ordered and received quantities is
        /// enforced here.
        /// </summary>
        [DataMember]
        public System.Decimal QuantiteAchatVente { get; set; }
        [DataMember]
        public System.Decimal QuantiteReceptionnee { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Statut")]
        public System.String StatutId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "SousStatut")]
        public System.String SousStatutId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Article")]
        public System.String ArticleId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Intervention")]
        public System.String ImputationInterventionId { get; set; }
        /// <summary>
        /// The ShapeType CommandeAchat ties this line to a ModelCommandeAchat identifier; null
        /// leaves the line without a header.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "CommandeAchat")]
        public System.String EnteteId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "DemandeAchat")]
        public System.String DAId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public System.String AdresseLivraisonId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public System.String ImputationEtablissementId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String TypeAchatVenteId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "UniteGestion")]
        public System.String UniteAchatVenteId { get; set; }
        [DataMember]
        public System.String RefExterne { get; set; }
        [DataMember]
        public System.DateTime DateTransfert { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Magasin")]
        public System.String MagasinId { get; set; }
        [DataMember]
        public System.String ReferenceFabricant { get; set; }
        [DataMember]
        public System.String ReferenceFournisseur { get; set; }
        /// <summary>
        /// PrixUnitaire, Montant and Remise are independent decimals; for instance, a PrixUnitaire
        /// of 10 with QuantiteAchatVente 3 still leaves Montant at 0 unless it is set.
        /// </summary>
        [DataMember]
        public System.Decimal PrixUnitaire { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Devise")]
        public System.String DeviseId { get; set; }
        [DataMember]
        public System.Decimal Montant { get; set; }
        [DataMember]
        public System.Decimal Remise { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String ImputationPersonneId { get; set; }
        /// <summary>
        /// Non-nullable and defaulting to DateTime.MinValue (0001-01-01T00:00:00) when unset, as do
        /// DateTransfert and DateAchatVente.
        /// </summary>
        [DataMember]
        public System.DateTime DateLivraisonPrevue { get; set; }
        [DataMember]
        public System.Boolean ControleQualite { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "ElementParc")]
        public System.String ImputationParcId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "SectionBudgetaire")]
        public System.String ImputationSectionBudgetaireId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Contrat")]
        public System.String ContratId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String ImputationAxeAnalytiqueId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public System.String ImputationSocieteId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CompteGeneral")]
        public System.String ImputationCompteGeneralId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String SegmentAchatId { get; set; }
        /// <summary>
        /// An int defaulting to 0, so lines that were never numbered all share 0, and nothing here
        /// keeps values unique within a header.
        /// </summary>
        [DataMember]
        public int NumeroOrdre { get; set; }
        [DataMember]
        public System.DateTime DateAchatVente { get; set; }
    }
}
