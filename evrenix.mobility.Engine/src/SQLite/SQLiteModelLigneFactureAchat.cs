/*
 * Holds one purchase invoice line as a flat SQLite record and transfers it to and from the
 * server-side ModelLigneFactureAchat. SQLiteConverter copies a server model into this object, and
 * SQLServerConverter pushes this object's values back into a server model owned by the caller. In
 * both directions the base class handles the shared fields first, then the forty-one line
 * properties are assigned one to one. No property is recalculated, validated or converted on the
 * way. The class is a mirror, so a column added to the server model only travels if it is declared
 * here and assigned in both methods.
 */
using System;
using data;

namespace SQLite
{
    public class SQLiteModelLigneFactureAchat : SQLiteModelBase
    {
        public String EnteteId { get; set; }
        public String ArticleId { get; set; }
        public String MagasinId { get; set; }
        public String TypeAchatVenteId { get; set; }
        public DateTime DateAchatVente { get; set; }
        public String ReferenceFabricant { get; set; }
        public String ReferenceFournisseur { get; set; }
        /// <summary>
        /// Quantities, prices and amounts use decimal on both sides, so values such as 0.1 copy
        /// exactly, with no binary floating-point rounding.
        /// </summary>
        public decimal QuantiteAchatVente { get; set; }
        public String UniteAchatVenteId { get; set; }
        public bool VuEnUniteDeStock { get; set; }
        public String UniteStockId { get; set; }
        public decimal PrixUnitaireDevise { get; set; }
        public decimal PrixUnitaire { get; set; }
        public String DeviseId { get; set; }
        /// <summary>
        /// TauxDevise, MontantDevise and Montant are stored independently, and nothing here derives
        /// one amount from the rate. Changing TauxDevise from 1 to 1.1 on this object leaves both
        /// Montant and MontantDevise as they were.
        /// </summary>
        public decimal TauxDevise { get; set; }
        public decimal MontantDevise { get; set; }
        public decimal Montant { get; set; }
        public decimal Remise { get; set; }
        /// <summary>
        /// The Imputation* ids and the account ids below are copied as plain strings. This class
        /// never checks that they refer to existing records or that they are consistent with one
        /// another.
        /// </summary>
        public String ImputationPersonneId { get; set; }
        public bool Acompte { get; set; }
        public decimal MontantTvaDevise { get; set; }
        public decimal MontantTva { get; set; }
        public decimal MontantAvoiriseDevise { get; set; }
        public bool AVentiler { get; set; }
        public String FactureDeVentilationId { get; set; }
        public bool ErreurFournisseur { get; set; }
        public String ImputationInterventionId { get; set; }
        public String ImputationParcId { get; set; }
        public String ImputationSectionBudgetaireId { get; set; }
        public String AxeAnalytiqueId { get; set; }
        public String ImputationSocieteId { get; set; }
        public String ImputationEtablissementId { get; set; }
        public String ImputationCompteGeneralId { get; set; }
        public String CompteTvaId { get; set; }
        public String Designation { get; set; }
        public String RefExterne { get; set; }
        /// <summary>
        /// This is a non-nullable DateTime, so the local row cannot record "never transferred" as
        /// null. An instance whose value was never set carries DateTime.MinValue, and that value is
        /// copied to the server model as is.
        /// </summary>
        public DateTime DateTransfert { get; set; }
        /// <summary>
        /// These order and delivery references are copied verbatim in both directions. Clearing one
        /// here and calling SQLServerConverter also clears it on the server object.
        /// </summary>
        public String CommandeId { get; set; }
        public String LigneCommandeId { get; set; }
        public String LivraisonId { get; set; }
        public String LigneLivraisonId { get; set; }


        #region Surcharges
        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            // The cast precedes the base call, so any other ModelBase subtype throws
            // InvalidCastException before this instance is touched.
            ModelLigneFactureAchat modelBdd = (ModelLigneFactureAchat)sqlServerChildObject;
            // The base call runs before the line fields. Any base-class field that shares a name
            // with one assigned below would be overwritten by the later assignment.
            base.SQLiteConverter(sqlServerChildObject);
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
            FactureDeVentilationId = modelBdd.FactureDeVentilationId;
            ErreurFournisseur = modelBdd.ErreurFournisseur;
            ImputationInterventionId = modelBdd.ImputationInterventionId;
            ImputationParcId = modelBdd.ImputationParcId;
            ImputationSectionBudgetaireId = modelBdd.ImputationSectionBudgetaireId;
            AxeAnalytiqueId = modelBdd.AxeAnalytiqueId;
            ImputationSocieteId = modelBdd.ImputationSocieteId;
            ImputationEtablissementId = modelBdd.ImputationEtablissementId;
            ImputationCompteGeneralId = modelBdd.ImputationCompteGeneralId;
            CompteTvaId = modelBdd.CompteTvaId;
            Designation = modelBdd.Designation;
            RefExterne = modelBdd.RefExterne;
            DateTransfert = modelBdd.DateTransfert;
            CommandeId = modelBdd.CommandeId;
            LigneCommandeId = modelBdd.LigneCommandeId;
            LivraisonId = modelBdd.LivraisonId;
            LigneLivraisonId = modelBdd.LigneLivraisonId;
        }

        /// <summary>
        /// This method is the reverse direction. It mutates the object passed in rather than
        /// returning a new one, so the caller must create or load the ModelLigneFactureAchat
        /// beforehand.
        /// </summary>
        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            // Fails on a mismatched subtype before the base call writes anything into the
            // argument.
            ModelLigneFactureAchat modelBdd = (ModelLigneFactureAchat)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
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
            modelBdd.FactureDeVentilationId = FactureDeVentilationId;
            modelBdd.ErreurFournisseur = ErreurFournisseur;
            modelBdd.ImputationInterventionId = ImputationInterventionId;
            modelBdd.ImputationParcId = ImputationParcId;
            modelBdd.ImputationSectionBudgetaireId = ImputationSectionBudgetaireId;
            modelBdd.AxeAnalytiqueId = AxeAnalytiqueId;
            modelBdd.ImputationSocieteId = ImputationSocieteId;
            modelBdd.ImputationEtablissementId = ImputationEtablissementId;
            modelBdd.ImputationCompteGeneralId = ImputationCompteGeneralId;
            modelBdd.CompteTvaId = CompteTvaId;
            modelBdd.Designation = Designation;
            modelBdd.RefExterne = RefExterne;
            modelBdd.DateTransfert = DateTransfert;
            modelBdd.CommandeId = CommandeId;
            modelBdd.LigneCommandeId = LigneCommandeId;
            modelBdd.LivraisonId = LivraisonId;
            modelBdd.LigneLivraisonId = LigneLivraisonId;
        }
        #endregion
    }
}
