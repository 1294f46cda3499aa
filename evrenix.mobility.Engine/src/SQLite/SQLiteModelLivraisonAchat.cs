/*
 * Mirrors a purchase delivery header as flat public properties and copies them one by one to and
 * from a data.ModelLivraisonAchat. SQLiteConverter fills this object from the data model, and
 * SQLServerConverter writes back onto a data model the caller supplies. Both methods first cast
 * the argument and call the base converter with the same object. All twenty-four properties
 * declared here appear in both methods, in the same order, with no checks or conversions.
 */
using System;

namespace SQLite
{
    /// <summary>
    /// Besides amounts and references, the class carries four pairs of tracking fields. Each prefix
    /// has a _QuiId string and a nullable _Quand date, and the converters copy each pair side by
    /// side.
    /// </summary>
    public class SQLiteModelLivraisonAchat : SQLiteModelBase
    {
        /// <summary>
        /// NUmber delivery
        /// </summary>
        public string Numero { get; set; }
        /// <summary>
        /// External supplier identifier
        /// </summary>
        public string FournisseurId { get; set; }
        /// <summary>
        /// Reference of the supplier's delivery note
        /// </summary>
        public string ReferenceBL { get; set; }
        /// <summary>
        /// Date of delivery
        /// </summary>
        public DateTime DateLivraison { get; set; }
        /// <summary>
        /// Delivery note
        /// </summary>
        public string Note { get; set; }
        /// <summary>
        /// Key to the person who received the delivery
        /// </summary>
        public string ReceptionneurId { get; set; }
        /// <summary>
        /// KeyId status
        /// </summary>
        public string StatutId { get; set; }
        /// <summary>
        /// KeyId sub-status
        /// </summary>
        public string SousStatutId { get; set; }
        /// <summary>
        /// Indication whether the invoice is a return or not
        /// </summary>
        public bool Retour { get; set; }
        /// <summary>
        /// External Ref
        /// </summary>
        public string RefExterne { get; set; }
        /// <summary>
        /// Telemaintenance transfer date
        /// </summary>
        public DateTime DateTransfert { get; set; }
        /// <summary>
        /// DeviseId through LIVASOLDF_Quand have no doc comment and are copied in both converters
        /// exactly like the documented properties above.
        /// </summary>
        public string DeviseId { get; set; }
        public string SiteGestionnaireId { get; set; }
        /// <summary>
        /// Montant, MontantDevise and TauxDevise are copied independently; neither converter
        /// recomputes one from the others. A caller who changes TauxDevise must update the amounts
        /// itself.
        /// </summary>
        public decimal Montant { get; set; }
        public decimal MontantDevise { get; set; }
        public decimal TauxDevise { get; set; }
        public string LIVAVALIDEE_QuiId { get; set; }
        /// <summary>
        /// The _Quand dates are nullable, unlike DateLivraison and DateTransfert, so a null
        /// survives both conversions as null instead of becoming DateTime.MinValue.
        /// </summary>
        public DateTime? LIVAVALIDEE_Quand { get; set; }
        public string LIVACREEE_QuiId { get; set; }
        public DateTime? LIVACREEE_Quand { get; set; }
        public string LIVASOLDM_QuiId { get; set; }
        public DateTime? LIVASOLDM_Quand { get; set; }
        public string LIVASOLDF_QuiId { get; set; }
        public DateTime? LIVASOLDF_Quand { get; set; }

        /// <summary>
        /// Fills this instance from a data.ModelLivraisonAchat. A different runtime type throws
        /// InvalidCastException at the cast, before the base converter or any assignment runs.
        /// </summary>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelLivraisonAchat sqlServerLivraison = (data.ModelLivraisonAchat)sqlServerChildObject;

            base.SQLiteConverter(sqlServerChildObject);

            this.Numero = sqlServerLivraison.Numero;
            this.FournisseurId = sqlServerLivraison.FournisseurId;
            this.ReferenceBL = sqlServerLivraison.ReferenceBL;
            this.DateLivraison = sqlServerLivraison.DateLivraison;
            this.Note = sqlServerLivraison.Note;
            this.ReceptionneurId = sqlServerLivraison.ReceptionneurId;
            this.StatutId = sqlServerLivraison.StatutId;
            this.SousStatutId = sqlServerLivraison.SousStatutId;
            this.Retour = sqlServerLivraison.Retour;
            this.RefExterne = sqlServerLivraison.RefExterne;
            this.DateTransfert = sqlServerLivraison.DateTransfert;
            this.DeviseId = sqlServerLivraison.DeviseId;
            this.SiteGestionnaireId = sqlServerLivraison.SiteGestionnaireId;
            this.Montant = sqlServerLivraison.Montant;
            this.MontantDevise = sqlServerLivraison.MontantDevise;
            this.TauxDevise = sqlServerLivraison.TauxDevise;
            // Each _QuiId is copied right beside its _Quand. Leaving one of them out would carry
            // only half of a pair across.
            this.LIVAVALIDEE_QuiId = sqlServerLivraison.LIVAVALIDEE_QuiId;
            this.LIVAVALIDEE_Quand = sqlServerLivraison.LIVAVALIDEE_Quand;
            this.LIVACREEE_QuiId = sqlServerLivraison.LIVACREEE_QuiId;
            this.LIVACREEE_Quand = sqlServerLivraison.LIVACREEE_Quand;
            this.LIVASOLDM_QuiId = sqlServerLivraison.LIVASOLDM_QuiId;
            this.LIVASOLDM_Quand = sqlServerLivraison.LIVASOLDM_Quand;
            this.LIVASOLDF_QuiId = sqlServerLivraison.LIVASOLDF_QuiId;
            this.LIVASOLDF_Quand = sqlServerLivraison.LIVASOLDF_Quand;
        }

        /// <summary>
        /// Writes every property back onto the given data model in place, overwriting its values
        /// even when they are null or 0 here.
        /// </summary>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelLivraisonAchat sqlServerLivraison = (data.ModelLivraisonAchat)sqlServerChildObject;
            
            base.SQLServerConverter(sqlServerChildObject);

            sqlServerLivraison.Numero = this.Numero;
            sqlServerLivraison.FournisseurId = this.FournisseurId;
            sqlServerLivraison.ReferenceBL = this.ReferenceBL;
            sqlServerLivraison.DateLivraison = this.DateLivraison;
            sqlServerLivraison.Note = this.Note;
            sqlServerLivraison.ReceptionneurId = this.ReceptionneurId;
            sqlServerLivraison.StatutId = this.StatutId;
            sqlServerLivraison.SousStatutId = this.SousStatutId;
            sqlServerLivraison.Retour = this.Retour;
            sqlServerLivraison.RefExterne = this.RefExterne;
            sqlServerLivraison.DateTransfert = this.DateTransfert;
            sqlServerLivraison.DeviseId = this.DeviseId;
            sqlServerLivraison.SiteGestionnaireId = this.SiteGestionnaireId;
            sqlServerLivraison.Montant = this.Montant;
            sqlServerLivraison.MontantDevise = this.MontantDevise;
            sqlServerLivraison.TauxDevise = this.TauxDevise;
            sqlServerLivraison.LIVAVALIDEE_QuiId = this.LIVAVALIDEE_QuiId;
            sqlServerLivraison.LIVAVALIDEE_Quand = this.LIVAVALIDEE_Quand;
            sqlServerLivraison.LIVACREEE_QuiId = this.LIVACREEE_QuiId;
            sqlServerLivraison.LIVACREEE_Quand = this.LIVACREEE_Quand;
            sqlServerLivraison.LIVASOLDM_QuiId = this.LIVASOLDM_QuiId;
            sqlServerLivraison.LIVASOLDM_Quand = this.LIVASOLDM_Quand;
            sqlServerLivraison.LIVASOLDF_QuiId = this.LIVASOLDF_QuiId;
            sqlServerLivraison.LIVASOLDF_Quand = this.LIVASOLDF_Quand;
        }
    }
}
