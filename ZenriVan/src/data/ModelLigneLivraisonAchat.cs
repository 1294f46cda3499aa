/*
 * Holds one line record as a data contract over ModelBase, whose parent header is named by
 * EnteteId. Besides the header, it links by id to LigneCommandeId, CommandeId and DemandeAchatId,
 * so a line can be traced to several other records without holding any of them. Quantities, prices
 * and amounts are stored values with no arithmetic here. A group of five independent booleans
 * records check results.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace data
{
    [DataContract]
    [Serializable]
    public class ModelLigneLivraisonAchat : ModelBase
    {
        [DataMember]
        public string Numero { get; set; }

        [DataMember]
        public string ReferenceFournisseur { get; set; }

        /// <summary>
        /// QuantiteAchatVente and QuantiteRetournee further down are stored separately. Nothing in
        /// this class keeps the second within the first.
        /// </summary>
        [DataMember]
        public decimal QuantiteAchatVente { get; set; }

        /// <summary>
        /// PrixUnitaire, Montant, DeviseId and TauxDevise are all stored as given. No member
        /// multiplies a quantity by a price or applies the rate.
        /// </summary>
        [DataMember]
        public decimal PrixUnitaire { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Statut")]
        public string StatutId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Article")]
        public string ArticleId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Intervention")]
        public string ImputationInterventionId { get; set; }

        /// <summary>
        /// Links the line to its ModelLivraisonAchat header by id only. That header keeps no list
        /// of lines, so neither side embeds the other.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "LivraisonAchat")]
        public string EnteteId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "LigneCommandeAchat")]
        public string LigneCommandeId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "DemandeAchat")]
        public string DemandeAchatId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public string ImputationPersonneId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "CommandeAchat")]
        public string CommandeId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public string ImputationEtablissementId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public string TypeAchatVenteId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "UniteGestion")]
        public string UniteAchatVenteId { get; set; }

        [DataMember]
        public string RefExterne { get; set; }

        [DataMember]
        public DateTime DateTransfert { get; set; }

        /// <summary>
        /// An int kept separately from the string Numero; the class does not relate the two.
        /// </summary>
        [DataMember]
        public int NumeroOrdre { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public string SiteLivreId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Magasin")]
        public string MagasinId { get; set; }

        [DataMember]
        public string Designation { get; set; }

        [DataMember]
        public string ReferenceFabricant { get; set; }

        [DataMember]
        public decimal QuantiteRetournee { get; set; }

        /// <summary>
        /// CauseRetourId shares the CodeLibelle tag with TypeAchatVenteId,
        /// ImputationAxeAnalytiqueId and SegmentAchatId, so the tag alone does not tell these
        /// apart.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public string CauseRetourId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Devise")]
        public string DeviseId { get; set; }

        [DataMember]
        public decimal Montant { get; set; }

        [DataMember]
        public decimal TauxDevise { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public string AdresseLivraisonId { get; set; }

        /// <summary>
        /// Five independent booleans. ControleQualiteFait being false does not clear the other
        /// four, and being true does not require them.
        /// </summary>
        [DataMember]
        public bool ControleQualiteFait { get; set; }

        [DataMember]
        public bool DelaiOk { get; set; }

        [DataMember]
        public bool DocumentationOk { get; set; }

        [DataMember]
        public bool QualiteOk { get; set; }

        [DataMember]
        public bool AgrementOk { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "ElementParc")]
        public string ImputationParcId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "SectionBudgetaire")]
        public string ImputationSectionBudgetaireId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Contrat")]
        public string ContratId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public string ImputationAxeAnalytiqueId { get; set; }

        /// <summary>
        /// ImputationSocieteId shares the Etablissement tag with ImputationEtablissementId,
        /// SiteLivreId and AdresseLivraisonId. Only the name says which role an id fills.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public string ImputationSocieteId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "CompteGeneral")]
        public string ImputationCompteGeneralId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public string SegmentAchatId { get; set; }

    }
}
