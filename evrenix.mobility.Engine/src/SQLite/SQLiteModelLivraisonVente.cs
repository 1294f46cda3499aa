/*
 * Keeps a sales delivery note as a flat SQLite record and copies it to and from the server-side
 * ModelLivraisonVente. SQLiteConverter loads this object from a server model, and
 * SQLServerConverter writes this object's values into a server model passed in by the caller. Each
 * direction first delegates the base fields to SQLiteModelBase, then assigns the same twenty
 * properties one to one, with no recalculation of amounts or checks on status ids.
 */
using System;
using data;

namespace SQLite
{
    public class SQLiteModelLivraisonVente : SQLiteModelBase
    {
        public String Numero { get; set; }
        public String ReferenceBL { get; set; }
        public DateTime DateLivraison { get; set; }
        public String Note { get; set; }
        public String StatutId { get; set; }
        public String SousStatutId { get; set; }
        public bool Retour { get; set; }
        public String RefExterne { get; set; }
        public DateTime DateTransfert { get; set; }
        public String DeviseId { get; set; }
        public String SiteGestionnaireId { get; set; }
        /// <summary>
        /// Montant, MontantDevise and TauxDevise are copied as stored decimals. No code here
        /// multiplies or divides one by the rate to get another.
        /// </summary>
        public Decimal Montant { get; set; }
        public Decimal MontantDevise { get; set; }
        public Decimal TauxDevise { get; set; }
        /// <summary>
        /// Each QuiId/Quand pair is copied independently. A pair can therefore arrive with an id
        /// and a null date, or the reverse, and nothing here rejects it.
        /// </summary>
        public String LIVVVALIDEE_QuiId { get; set; }
        /// <summary>
        /// These timestamps are nullable DateTime, unlike DateLivraison and DateTransfert. A step
        /// that never happened can stay null across both copy directions instead of becoming
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? LIVVVALIDEE_Quand { get; set; }
        public String LIVVCREEE_QuiId { get; set; }
        public DateTime? LIVVCREEE_Quand { get; set; }
        public String LIVVSOLDM_QuiId { get; set; }
        public DateTime? LIVVSOLDM_Quand { get; set; }

        #region Surcharges
        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            // The cast runs before the base call, so a wrong subtype throws before this object
            // receives any value.
            ModelLivraisonVente modelBdd = (ModelLivraisonVente)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            Numero = modelBdd.Numero;
            ReferenceBL = modelBdd.ReferenceBL;
            DateLivraison = modelBdd.DateLivraison;
            Note = modelBdd.Note;
            StatutId = modelBdd.StatutId;
            SousStatutId = modelBdd.SousStatutId;
            Retour = modelBdd.Retour;
            RefExterne = modelBdd.RefExterne;
            DateTransfert = modelBdd.DateTransfert;
            DeviseId = modelBdd.DeviseId;
            SiteGestionnaireId = modelBdd.SiteGestionnaireId;
            Montant = modelBdd.Montant;
            MontantDevise = modelBdd.MontantDevise;
            TauxDevise = modelBdd.TauxDevise;
            LIVVVALIDEE_QuiId = modelBdd.LIVVVALIDEE_QuiId;
            LIVVVALIDEE_Quand = modelBdd.LIVVVALIDEE_Quand;
            LIVVCREEE_QuiId = modelBdd.LIVVCREEE_QuiId;
            LIVVCREEE_Quand = modelBdd.LIVVCREEE_Quand;
            LIVVSOLDM_QuiId = modelBdd.LIVVSOLDM_QuiId;
            LIVVSOLDM_Quand = modelBdd.LIVVSOLDM_Quand;
        }

        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            // The argument receives the values and is modified in place. Properties outside the
            // base class and this list keep their previous contents.
            ModelLivraisonVente modelBdd = (ModelLivraisonVente)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            modelBdd.Numero = Numero;
            modelBdd.ReferenceBL = ReferenceBL;
            modelBdd.DateLivraison = DateLivraison;
            modelBdd.Note = Note;
            modelBdd.StatutId = StatutId;
            modelBdd.SousStatutId = SousStatutId;
            modelBdd.Retour = Retour;
            modelBdd.RefExterne = RefExterne;
            modelBdd.DateTransfert = DateTransfert;
            modelBdd.DeviseId = DeviseId;
            modelBdd.SiteGestionnaireId = SiteGestionnaireId;
            modelBdd.Montant = Montant;
            modelBdd.MontantDevise = MontantDevise;
            modelBdd.TauxDevise = TauxDevise;
            modelBdd.LIVVVALIDEE_QuiId = LIVVVALIDEE_QuiId;
            modelBdd.LIVVVALIDEE_Quand = LIVVVALIDEE_Quand;
            modelBdd.LIVVCREEE_QuiId = LIVVCREEE_QuiId;
            modelBdd.LIVVCREEE_Quand = LIVVCREEE_Quand;
            modelBdd.LIVVSOLDM_QuiId = LIVVSOLDM_QuiId;
            modelBdd.LIVVSOLDM_Quand = LIVVSOLDM_Quand;
        }
        #endregion
    }
}
