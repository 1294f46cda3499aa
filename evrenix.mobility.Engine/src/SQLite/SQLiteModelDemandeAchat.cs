/*
 * Maps a DemandeAchat row between SQLite and data.ModelDemandeAchat in both directions.
 * SQLiteConverter reads a model into this object, and SQLServerConverter writes this object into
 * an existing model. Both methods cast first, hand the columns of SQLiteModelBase to the base
 * method, then copy all twenty-three properties by name without conversion or validation. A new
 * property needs a line in each method, or its value is dropped in one direction.
 */
using SQLite;
using System;

namespace SQLite
{
    public class SQLiteModelDemandeAchat : SQLiteModelBase
    {
        public string Designation { get; set; } = null;
        public string ReferenceFournisseur { get; set; } = null;
        public string StatutId { get; set; } = null;
        public string TypeAchatVenteId { get; set; } = null;
        public decimal QuantiteAchatVente { get; set; } = 0;
        public string UniteAchatVenteId { get; set; } = null;
        /// <summary>
        /// PrixUnitaireDevise and PrixUnitaire are separate columns, as are MontantDevise and
        /// Montant. Neither converter derives one value of a pair from the other.
        /// </summary>
        public decimal PrixUnitaireDevise { get; set; } = 0;
        public decimal PrixUnitaire { get; set; } = 0;
        public decimal Remise { get; set; } = 0;
        public decimal MontantDevise { get; set; } = 0;
        /// <summary>
        /// Montant is copied as stored. Nothing here recomputes it from QuantiteAchatVente,
        /// PrixUnitaire and Remise: with a quantity of 3 at a unit price of 10 and a stored Montant
        /// of 25, the value stays 25 in both directions.
        /// </summary>
        public decimal Montant { get; set; } = 0;
        public string ImputationInterventionId { get; set; } = null;
        public string ArticleId { get; set; } = null;
        public string MagasinId { get; set; } = null;
        public string FournisseurId { get; set; } = null;
        public string AcheteurId { get; set; } = null;
        public string ImputationPersonneId { get; set; } = null;
        public string Note { get; set; } = null;
        public string ImputationEtablissementId { get; set; } = null;
        /// <summary>
        /// This has no initializer, so it starts at default(DateTime). That is the same value,
        /// DateTime.MinValue, that DateTransfert is given explicitly below.
        /// </summary>
        public DateTime DateAchatVente { get; set; }
        public string AdresseLivraisonId { get; set; } = null;
        public string RefExterne { get; set; } = null;
        /// <summary>
        /// The value stays DateTime.MinValue until SQLiteConverter copies the model's value over
        /// it.
        /// </summary>
        public DateTime DateTransfert { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Convert from SQLServer child object model to SQLite Object.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object converted into robust base model</param>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            // The cast throws InvalidCastException for a model of another type before the base
            // call changes this object. A null argument passes the cast, but reading its fields
            // below throws NullReferenceException.
            data.ModelDemandeAchat child = (data.ModelDemandeAchat)sqlServerChildObject;

            // The base method converts the columns declared in SQLiteModelBase. The lines after it
            // set only the properties declared in this class.
            base.SQLiteConverter(sqlServerChildObject);

            //Conversion Child object
            Designation = child.Designation;
            ReferenceFournisseur = child.ReferenceFournisseur;
            StatutId = child.StatutId;
            TypeAchatVenteId = child.TypeAchatVenteId;
            QuantiteAchatVente = child.QuantiteAchatVente;
            UniteAchatVenteId = child.UniteAchatVenteId;
            PrixUnitaireDevise = child.PrixUnitaireDevise;
            PrixUnitaire = child.PrixUnitaire;
            Remise = child.Remise;
            MontantDevise = child.MontantDevise;
            Montant = child.Montant;
            ImputationInterventionId = child.ImputationInterventionId;
            ArticleId = child.ArticleId;
            MagasinId = child.MagasinId;
            FournisseurId = child.FournisseurId;
            AcheteurId = child.AcheteurId;
            ImputationPersonneId = child.ImputationPersonneId;
            Note = child.Note;
            ImputationEtablissementId = child.ImputationEtablissementId;
            DateAchatVente = child.DateAchatVente;
            AdresseLivraisonId = child.AdresseLivraisonId;
            RefExterne = child.RefExterne;
            DateTransfert = child.DateTransfert;
        }

        /// <summary>
        /// Convert from SQLite Object to SQLServer child object model.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object to fill by SQLite base model Object</param>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // The cast comes first, so a mismatched model type throws before the base call writes
            // anything into the target.
            data.ModelDemandeAchat child = (data.ModelDemandeAchat)sqlServerChildObject;

            // This writes the base columns into the target. The assignments below then fill the
            // DemandeAchat properties.
            base.SQLServerConverter(sqlServerChildObject);

            //Conversion Child object
            child.Designation = Designation;
            child.ReferenceFournisseur = ReferenceFournisseur;
            child.StatutId = StatutId;
            child.TypeAchatVenteId = TypeAchatVenteId;
            child.QuantiteAchatVente = QuantiteAchatVente;
            child.UniteAchatVenteId = UniteAchatVenteId;
            child.PrixUnitaireDevise = PrixUnitaireDevise;
            child.PrixUnitaire = PrixUnitaire;
            child.Remise = Remise;
            child.MontantDevise = MontantDevise;
            child.Montant = Montant;
            child.ImputationInterventionId = ImputationInterventionId;
            child.ArticleId = ArticleId;
            child.MagasinId = MagasinId;
            child.FournisseurId = FournisseurId;
            child.AcheteurId = AcheteurId;
            child.ImputationPersonneId = ImputationPersonneId;
            child.Note = Note;
            child.ImputationEtablissementId = ImputationEtablissementId;
            child.DateAchatVente = DateAchatVente;
            child.AdresseLivraisonId = AdresseLivraisonId;
            child.RefExterne = RefExterne;
            child.DateTransfert = DateTransfert;
        }
    }
}
