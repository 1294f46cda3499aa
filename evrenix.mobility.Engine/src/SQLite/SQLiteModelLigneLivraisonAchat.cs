/*
 * Mirrors one purchase delivery line as flat public properties and copies them one by one to and
 * from a data.ModelLigneLivraisonAchat. SQLiteConverter fills this object from the data model, and
 * SQLServerConverter writes the values back onto a data model the caller supplies. Each method
 * first casts its argument and calls the base converter with the same object. Both methods copy
 * the same forty properties in the same order, so a value read in by one is written out unchanged
 * by the other. No value is checked, converted or defaulted on the way: nulls, zero amounts and
 * empty strings pass through as they are.
 */
using System;

namespace SQLite
{
    /// <summary>
    /// Each property here is assigned directly to or from a property of the same name on
    /// data.ModelLigneLivraisonAchat. A property added here but left out of either converter is not
    /// carried over in that direction.
    /// </summary>
    public class SQLiteModelLigneLivraisonAchat : SQLiteModelBase
    {
        /// <summary>
        /// InLine number
        /// </summary>
        public string Numero { get; set; }
        /// <summary>
        /// ReferenceFournisseur has no doc comment; like every string here it is copied as is, and
        /// a null stays null in both directions.
        /// </summary>
        public string ReferenceFournisseur { get; set; }
        /// <summary>
        /// Quantity association with the article
        /// </summary>
        public decimal QuantiteAchatVente { get; set; }
        /// <summary>
        /// Unit purchase price
        /// </summary>
        public decimal PrixUnitaire { get; set; }
        /// <summary>
        /// Indication if the delivery has been validated
        /// </summary>
        public string StatutId { get; set; }
        /// <summary>
        /// Article concerned
        /// </summary>
        public string ArticleId { get; set; }
        /// <summary>
        /// Imputation intervention
        /// </summary>
        public string ImputationInterventionId { get; set; }
        /// <summary>
        /// NUmber table in delivery
        /// </summary>
        public string EnteteId { get; set; }
        /// <summary>
        /// Order line at the origin
        /// </summary>
        public string LigneCommandeId { get; set; }
        /// <summary>
        /// Origin purchase request
        /// </summary>
        public string DemandeAchatId { get; set; }
        /// <summary>
        /// Imputation person
        /// </summary>
        public string ImputationPersonneId { get; set; }
        /// <summary>
        /// command related
        /// </summary>
        public string CommandeId { get; set; }
        /// <summary>
        /// Imputation establishment
        /// </summary>
        public string ImputationEtablissementId { get; set; }
        /// <summary>
        /// Is it purchase or sale
        /// </summary>
        public string TypeAchatVenteId { get; set; }
        /// <summary>
        /// Unit purchase or sale
        /// </summary>
        public string UniteAchatVenteId { get; set; }
        /// <summary>
        /// External Ref
        /// </summary>
        public string RefExterne { get; set; }
        /// <summary>
        /// Telemaintenance transfer date
        /// </summary>
        public DateTime DateTransfert { get; set; }
        /// <summary>
        /// From NumeroOrdre down to SegmentAchatId the properties have no doc comment but are
        /// handled like those above: plain auto-properties, each read in by SQLiteConverter and
        /// written back by SQLServerConverter.
        /// </summary>
        public int NumeroOrdre { get; set; }
        public string SiteLivreId { get; set; }
        public string MagasinId { get; set; }
        public string Designation { get; set; }
        public string ReferenceFabricant { get; set; }
        /// <summary>
        /// QuantiteRetournee, like the other decimal fields, is 0 on a new instance and is copied
        /// without rounding, so a value such as 2.500 keeps its scale.
        /// </summary>
        public decimal QuantiteRetournee { get; set; }
        public string CauseRetourId { get; set; }
        public string DeviseId { get; set; }
        public decimal Montant { get; set; }
        public decimal TauxDevise { get; set; }
        public string AdresseLivraisonId { get; set; }
        /// <summary>
        /// The five flags below are false on a new instance and are copied as plain booleans; none
        /// of them is derived from another here.
        /// </summary>
        public bool ControleQualiteFait { get; set; }
        public bool DelaiOk { get; set; }
        public bool DocumentationOk { get; set; }
        public bool QualiteOk { get; set; }
        public bool AgrementOk { get; set; }
        public string ImputationParcId { get; set; }
        public string ImputationSectionBudgetaireId { get; set; }
        public string ContratId { get; set; }
        public string ImputationAxeAnalytiqueId { get; set; }
        public string ImputationSocieteId { get; set; }
        public string ImputationCompteGeneralId { get; set; }
        public string SegmentAchatId { get; set; }

        /// <summary>
        /// Overwrites this object's values from a data.ModelLigneLivraisonAchat. The parameter is
        /// typed as data.ModelBase to match the base signature, so the caller must pass the derived
        /// type.
        /// </summary>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            // The cast runs first, so an object of another type throws InvalidCastException before
            // the base converter or any assignment runs, leaving this instance untouched. A null
            // argument passes the cast; if the base call then returns, reading Numero throws
            // NullReferenceException.
            data.ModelLigneLivraisonAchat sqlServerLigneLivraison = (data.ModelLigneLivraisonAchat)sqlServerChildObject;

            // Members declared on SQLiteModelBase are left to this call; the assignments below
            // touch only properties declared in this class.
            base.SQLiteConverter(sqlServerChildObject);

            // Straight one-to-one copy with no null checks, trimming or unit conversion. Montant
            // is taken as stored and is not recomputed from QuantiteAchatVente and PrixUnitaire.
            this.Numero = sqlServerLigneLivraison.Numero;
            this.ReferenceFournisseur = sqlServerLigneLivraison.ReferenceFournisseur;
            this.QuantiteAchatVente = sqlServerLigneLivraison.QuantiteAchatVente;
            this.PrixUnitaire = sqlServerLigneLivraison.PrixUnitaire;
            this.StatutId = sqlServerLigneLivraison.StatutId;
            this.ArticleId = sqlServerLigneLivraison.ArticleId;
            this.ImputationInterventionId = sqlServerLigneLivraison.ImputationInterventionId;
            this.EnteteId = sqlServerLigneLivraison.EnteteId;
            this.LigneCommandeId = sqlServerLigneLivraison.LigneCommandeId;
            this.DemandeAchatId = sqlServerLigneLivraison.DemandeAchatId;
            this.ImputationPersonneId = sqlServerLigneLivraison.ImputationPersonneId;
            this.CommandeId = sqlServerLigneLivraison.CommandeId;
            this.ImputationEtablissementId = sqlServerLigneLivraison.ImputationEtablissementId;
            this.TypeAchatVenteId = sqlServerLigneLivraison.TypeAchatVenteId;
            this.UniteAchatVenteId = sqlServerLigneLivraison.UniteAchatVenteId;
            this.RefExterne = sqlServerLigneLivraison.RefExterne;
            this.DateTransfert = sqlServerLigneLivraison.DateTransfert;
            // The assignments from here follow the declaration order of the undocumented
            // properties, which makes it easier to check the two converters against each other
            // when a property is added.
            this.NumeroOrdre = sqlServerLigneLivraison.NumeroOrdre;
            this.SiteLivreId = sqlServerLigneLivraison.SiteLivreId;
            this.MagasinId = sqlServerLigneLivraison.MagasinId;
            this.Designation = sqlServerLigneLivraison.Designation;
            this.ReferenceFabricant = sqlServerLigneLivraison.ReferenceFabricant;
            this.QuantiteRetournee = sqlServerLigneLivraison.QuantiteRetournee;
            this.CauseRetourId = sqlServerLigneLivraison.CauseRetourId;
            this.DeviseId = sqlServerLigneLivraison.DeviseId;
            this.Montant = sqlServerLigneLivraison.Montant;
            this.TauxDevise = sqlServerLigneLivraison.TauxDevise;
            this.AdresseLivraisonId = sqlServerLigneLivraison.AdresseLivraisonId;
            this.ControleQualiteFait = sqlServerLigneLivraison.ControleQualiteFait;
            this.DelaiOk = sqlServerLigneLivraison.DelaiOk;
            this.DocumentationOk = sqlServerLigneLivraison.DocumentationOk;
            this.QualiteOk = sqlServerLigneLivraison.QualiteOk;
            this.AgrementOk = sqlServerLigneLivraison.AgrementOk;
            this.ImputationParcId = sqlServerLigneLivraison.ImputationParcId;
            this.ImputationSectionBudgetaireId = sqlServerLigneLivraison.ImputationSectionBudgetaireId;
            this.ContratId = sqlServerLigneLivraison.ContratId;
            this.ImputationAxeAnalytiqueId = sqlServerLigneLivraison.ImputationAxeAnalytiqueId;
            this.ImputationSocieteId = sqlServerLigneLivraison.ImputationSocieteId;
            this.ImputationCompteGeneralId = sqlServerLigneLivraison.ImputationCompteGeneralId;
            this.SegmentAchatId = sqlServerLigneLivraison.SegmentAchatId;
        }

        /// <summary>
        /// Reverse direction: writes this object's values onto an existing
        /// data.ModelLigneLivraisonAchat supplied by the caller. It changes that object in place
        /// rather than returning a new one.
        /// </summary>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // Same cast as in SQLiteConverter. A wrong runtime type throws here, before the base
            // call or any assignment changes the target.
            data.ModelLigneLivraisonAchat sqlServerLigneLivraison = (data.ModelLigneLivraisonAchat)sqlServerChildObject;

            base.SQLServerConverter(sqlServerChildObject);

            // Every data-model property set below is overwritten, even with null or 0. The
            // caller's object ends up matching this line rather than being merged with it.
            sqlServerLigneLivraison.Numero = this.Numero;
            sqlServerLigneLivraison.ReferenceFournisseur = this.ReferenceFournisseur;
            sqlServerLigneLivraison.QuantiteAchatVente = this.QuantiteAchatVente;
            sqlServerLigneLivraison.PrixUnitaire = this.PrixUnitaire;
            sqlServerLigneLivraison.StatutId = this.StatutId;
            sqlServerLigneLivraison.ArticleId = this.ArticleId;
            sqlServerLigneLivraison.ImputationInterventionId = this.ImputationInterventionId;
            sqlServerLigneLivraison.EnteteId = this.EnteteId;
            sqlServerLigneLivraison.LigneCommandeId = this.LigneCommandeId;
            sqlServerLigneLivraison.DemandeAchatId = this.DemandeAchatId;
            sqlServerLigneLivraison.ImputationPersonneId = this.ImputationPersonneId;
            sqlServerLigneLivraison.CommandeId = this.CommandeId;
            sqlServerLigneLivraison.ImputationEtablissementId = this.ImputationEtablissementId;
            sqlServerLigneLivraison.TypeAchatVenteId = this.TypeAchatVenteId;
            sqlServerLigneLivraison.UniteAchatVenteId = this.UniteAchatVenteId;
            sqlServerLigneLivraison.RefExterne = this.RefExterne;
            sqlServerLigneLivraison.DateTransfert = this.DateTransfert;
            // NumeroOrdre through SegmentAchatId mirror the lines of SQLiteConverter in the same
            // order. A property copied in only one direction would not survive a round trip.
            sqlServerLigneLivraison.NumeroOrdre = this.NumeroOrdre;
            sqlServerLigneLivraison.SiteLivreId = this.SiteLivreId;
            sqlServerLigneLivraison.MagasinId = this.MagasinId;
            sqlServerLigneLivraison.Designation = this.Designation;
            sqlServerLigneLivraison.ReferenceFabricant = this.ReferenceFabricant;
            sqlServerLigneLivraison.QuantiteRetournee = this.QuantiteRetournee;
            sqlServerLigneLivraison.CauseRetourId = this.CauseRetourId;
            sqlServerLigneLivraison.DeviseId = this.DeviseId;
            sqlServerLigneLivraison.Montant = this.Montant;
            sqlServerLigneLivraison.TauxDevise = this.TauxDevise;
            sqlServerLigneLivraison.AdresseLivraisonId = this.AdresseLivraisonId;
            sqlServerLigneLivraison.ControleQualiteFait = this.ControleQualiteFait;
            sqlServerLigneLivraison.DelaiOk = this.DelaiOk;
            sqlServerLigneLivraison.DocumentationOk = this.DocumentationOk;
            sqlServerLigneLivraison.QualiteOk = this.QualiteOk;
            sqlServerLigneLivraison.AgrementOk = this.AgrementOk;
            sqlServerLigneLivraison.ImputationParcId = this.ImputationParcId;
            sqlServerLigneLivraison.ImputationSectionBudgetaireId = this.ImputationSectionBudgetaireId;
            sqlServerLigneLivraison.ContratId = this.ContratId;
            sqlServerLigneLivraison.ImputationAxeAnalytiqueId = this.ImputationAxeAnalytiqueId;
            sqlServerLigneLivraison.ImputationSocieteId = this.ImputationSocieteId;
            sqlServerLigneLivraison.ImputationCompteGeneralId = this.ImputationCompteGeneralId;
            sqlServerLigneLivraison.SegmentAchatId = this.SegmentAchatId;
        }
    }
}
