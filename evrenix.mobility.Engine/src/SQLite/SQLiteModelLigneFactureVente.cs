/*
 * Converts one sales invoice line between its server model and an on-device SQLite row, in both
 * directions. SQLiteConverter reads a ModelLigneFactureVente into this row after the base class
 * fills the shared fields. SQLServerConverter writes the row back onto an existing server object
 * in the same way. Both methods cast the ModelBase argument before doing anything else, so any
 * other model type throws InvalidCastException. Every value is copied one-to-one, with no check
 * and no derived figure.
 */
using System;
using data;

namespace SQLite
{
    /// <summary>
    /// Offline row for one sales invoice line, carrying the same amount and imputation fields as
    /// the purchase line plus Port, SegmentMarcheId and NumeroOrdre.
    /// </summary>
    public class SQLiteModelLigneFactureVente : SQLiteModelBase
    {
        /// <summary>
        /// No property of this class carries an [Indexed] attribute, so EnteteId and the other id
        /// columns get no secondary index from these declarations.
        /// </summary>
        public String EnteteId { get; set; }
        public String ArticleId { get; set; }
        public String MagasinId { get; set; }
        public String TypeAchatVenteId { get; set; }
        /// <summary>
        /// DateAchatVente is a non-nullable DateTime, so an empty date can only be held as
        /// default(DateTime), never as null.
        /// </summary>
        public DateTime DateAchatVente { get; set; }
        public String ReferenceFabricant { get; set; }
        public String ReferenceFournisseur { get; set; }
        public decimal QuantiteAchatVente { get; set; }
        public String UniteAchatVenteId { get; set; }
        public bool VuEnUniteDeStock { get; set; }
        public String UniteStockId { get; set; }
        public decimal PrixUnitaireDevise { get; set; }
        public decimal PrixUnitaire { get; set; }
        public String DeviseId { get; set; }
        /// <summary>
        /// TauxDevise is stored next to both currency and local amounts, but no code here
        /// multiplies by it. For example, MontantDevise 100 with TauxDevise 1.1 is kept even if
        /// Montant is not 110.
        /// </summary>
        public decimal TauxDevise { get; set; }
        public decimal MontantDevise { get; set; }
        public decimal Montant { get; set; }
        public decimal Remise { get; set; }
        public String ImputationPersonneId { get; set; }
        public bool Acompte { get; set; }
        public decimal MontantTvaDevise { get; set; }
        public decimal MontantTva { get; set; }
        public decimal MontantAvoiriseDevise { get; set; }
        public bool AVentiler { get; set; }
        /// <summary>
        /// Port is a plain bool, so an unset flag from the server and an explicit false look the
        /// same once stored.
        /// </summary>
        public bool Port { get; set; }
        public String ImputationInterventionId { get; set; }
        public String ImputationParcId { get; set; }
        public String ImputationSectionBudgetaireId { get; set; }
        public String AxeAnalytiqueId { get; set; }
        public String ImputationSocieteId { get; set; }
        public String ImputationEtablissementId { get; set; }
        public String LivraisonId { get; set; }
        public String SegmentMarcheId { get; set; }
        public String Designation { get; set; }
        public String ImputationCompteGeneralId { get; set; }
        public String CompteTvaId { get; set; }
        public String RefExterne { get; set; }
        /// <summary>
        /// DateTransfert is not nullable, so a line that was never transferred cannot be marked
        /// with null here. It keeps whatever value the server model held, default included.
        /// </summary>
        public DateTime DateTransfert { get; set; }
        /// <summary>
        /// Position of the line within its invoice, kept so the order survives the round trip.
        /// </summary>
        public Int32 NumeroOrdre { get; set; }

        #region Surcharges
        /// <summary>
        /// Fills this row from a ModelLigneFactureVente; the cast throws for any other type.
        /// </summary>
        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            // The cast runs before the base call, so a wrong argument type throws before any
            // shared or specific field of this row is changed.
            ModelLigneFactureVente modelBdd = (ModelLigneFactureVente)sqlServerChildObject;
            // Shared fields are filled by the base class; only the fields declared in this class
            // follow.
            base.SQLiteConverter(sqlServerChildObject);
            // The assignments are independent of one another, because no field is read back or
            // derived. Their order can change freely as long as each server property appears once.
            EnteteId = modelBdd.EnteteId;
            ArticleId = modelBdd.ArticleId;
            MagasinId = modelBdd.MagasinId;
            TypeAchatVenteId = modelBdd.TypeAchatVenteId;
            DateAchatVente = modelBdd.DateAchatVente;
            ReferenceFabricant = modelBdd.ReferenceFabricant;
            ReferenceFournisseur = modelBdd.ReferenceFournisseur;
            QuantiteAchatVente = modelBdd.QuantiteAchatVente;
            UniteAchatVenteId = modelBdd.UniteAchatVenteId;
            VuEnUniteDeStock = modelBdd.VuEnUniteDeStock;
            UniteStockId = modelBdd.UniteStockId;
            // Unit prices and amounts in both currencies are copied independently, so they stay
            // consistent only if the server values are.
            PrixUnitaireDevise = modelBdd.PrixUnitaireDevise;
            PrixUnitaire = modelBdd.PrixUnitaire;
            DeviseId = modelBdd.DeviseId;
            TauxDevise = modelBdd.TauxDevise;
            MontantDevise = modelBdd.MontantDevise;
            Montant = modelBdd.Montant;
            Remise = modelBdd.Remise;
            ImputationPersonneId = modelBdd.ImputationPersonneId;
            Acompte = modelBdd.Acompte;
            MontantTvaDevise = modelBdd.MontantTvaDevise;
            MontantTva = modelBdd.MontantTva;
            MontantAvoiriseDevise = modelBdd.MontantAvoiriseDevise;
            AVentiler = modelBdd.AVentiler;
            Port = modelBdd.Port;
            ImputationInterventionId = modelBdd.ImputationInterventionId;
            ImputationParcId = modelBdd.ImputationParcId;
            ImputationSectionBudgetaireId = modelBdd.ImputationSectionBudgetaireId;
            AxeAnalytiqueId = modelBdd.AxeAnalytiqueId;
            ImputationSocieteId = modelBdd.ImputationSocieteId;
            ImputationEtablissementId = modelBdd.ImputationEtablissementId;
            LivraisonId = modelBdd.LivraisonId;
            SegmentMarcheId = modelBdd.SegmentMarcheId;
            Designation = modelBdd.Designation;
            ImputationCompteGeneralId = modelBdd.ImputationCompteGeneralId;
            CompteTvaId = modelBdd.CompteTvaId;
            RefExterne = modelBdd.RefExterne;
            DateTransfert = modelBdd.DateTransfert;
            // NumeroOrdre is kept exactly as received. Gaps or repeated positions coming from the
            // server are not renumbered on the device.
            NumeroOrdre = modelBdd.NumeroOrdre;
        }

        /// <summary>
        /// Writes this row onto an existing server model, overwriting each field listed.
        /// </summary>
        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            // The caller must supply an already existing ModelLigneFactureVente instance, since
            // this method creates nothing. Server properties not assigned here or by the base
            // class keep their previous values.
            ModelLigneFactureVente modelBdd = (ModelLigneFactureVente)sqlServerChildObject;
            // None of the assignments below reads a base field, so writing the shared fields first
            // does not affect their results.
            base.SQLServerConverter(sqlServerChildObject);
            // Keep this list in step with SQLiteConverter; a field assigned in one direction only
            // would be reset or lost after a sync.
            modelBdd.EnteteId = EnteteId;
            modelBdd.ArticleId = ArticleId;
            modelBdd.MagasinId = MagasinId;
            modelBdd.TypeAchatVenteId = TypeAchatVenteId;
            modelBdd.DateAchatVente = DateAchatVente;
            modelBdd.ReferenceFabricant = ReferenceFabricant;
            modelBdd.ReferenceFournisseur = ReferenceFournisseur;
            modelBdd.QuantiteAchatVente = QuantiteAchatVente;
            modelBdd.UniteAchatVenteId = UniteAchatVenteId;
            modelBdd.VuEnUniteDeStock = VuEnUniteDeStock;
            modelBdd.UniteStockId = UniteStockId;
            modelBdd.PrixUnitaireDevise = PrixUnitaireDevise;
            modelBdd.PrixUnitaire = PrixUnitaire;
            modelBdd.DeviseId = DeviseId;
            modelBdd.TauxDevise = TauxDevise;
            modelBdd.MontantDevise = MontantDevise;
            modelBdd.Montant = Montant;
            modelBdd.Remise = Remise;
            modelBdd.ImputationPersonneId = ImputationPersonneId;
            modelBdd.Acompte = Acompte;
            modelBdd.MontantTvaDevise = MontantTvaDevise;
            modelBdd.MontantTva = MontantTva;
            modelBdd.MontantAvoiriseDevise = MontantAvoiriseDevise;
            modelBdd.AVentiler = AVentiler;
            // Port and the other bool flags are always written. A false held on the device
            // therefore overwrites a true on the server model.
            modelBdd.Port = Port;
            modelBdd.ImputationInterventionId = ImputationInterventionId;
            modelBdd.ImputationParcId = ImputationParcId;
            modelBdd.ImputationSectionBudgetaireId = ImputationSectionBudgetaireId;
            modelBdd.AxeAnalytiqueId = AxeAnalytiqueId;
            modelBdd.ImputationSocieteId = ImputationSocieteId;
            modelBdd.ImputationEtablissementId = ImputationEtablissementId;
            modelBdd.LivraisonId = LivraisonId;
            modelBdd.SegmentMarcheId = SegmentMarcheId;
            modelBdd.Designation = Designation;
            modelBdd.ImputationCompteGeneralId = ImputationCompteGeneralId;
            modelBdd.CompteTvaId = CompteTvaId;
            modelBdd.RefExterne = RefExterne;
            modelBdd.DateTransfert = DateTransfert;
            // With this line, each property declared in the class has exactly one assignment in
            // each converter. A line with NumeroOrdre 3 on the server comes back with 3 after a
            // round trip.
            modelBdd.NumeroOrdre = NumeroOrdre;
        }
        #endregion
    }
}
