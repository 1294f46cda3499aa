/*
 * Mirrors one FactureAchat record for SQLite and converts it both ways with a ModelFactureAchat.
 * Each converter casts its argument, calls the base converter, then assigns the fourteen fields
 * one by one. The fields follow the same order in both directions, with no conversion or check.
 */
using System;
using data;

namespace SQLite
{
    public class SQLiteModelFactureAchat : SQLiteModelBase
    {
        #region propriétés du model miroir

        public string NumeroFacture { get; set; }
        public string StatutId { get; set; }
        /// <summary>
        /// DateFacture, DateComptable, DateEcheance and DateTransfert are independent; neither
        /// converter checks their order, and an unset one holds DateTime.MinValue on this object.
        /// </summary>
        public DateTime DateFacture { get; set; }
        public DateTime DateComptable { get; set; }
        public DateTime DateEcheance { get; set; }
        public string DeviseId { get; set; }
        /// <summary>
        /// MontantHT and MontantTTC are both stored; nothing here recomputes one from the other or
        /// from a rate.
        /// </summary>
        public decimal MontantHT { get; set; }
        public decimal MontantTTC { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// Avoir is a plain flag; the amounts keep whatever sign they were given, since nothing
        /// here negates them.
        /// </summary>
        public bool Avoir { get; set; }
        public string ModeReglementId { get; set; }
        public string ImputationSocieteId { get; set; }
        public string RefExterne { get; set; }
        public DateTime DateTransfert { get; set; }
        #endregion


        #region convertisseurs


        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            ModelFactureAchat cObject = (ModelFactureAchat)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            NumeroFacture = cObject.NumeroFacture;
            StatutId = cObject.StatutId;
            DateFacture = cObject.DateFacture;
            DateComptable = cObject.DateComptable;
            DateEcheance = cObject.DateEcheance;
            DeviseId = cObject.DeviseId;
            MontantHT = cObject.MontantHT;
            MontantTTC = cObject.MontantTTC;
            Note = cObject.Note;
            Avoir = cObject.Avoir;
            ModeReglementId = cObject.ModeReglementId;
            ImputationSocieteId = cObject.ImputationSocieteId;
            RefExterne = cObject.RefExterne;
            DateTransfert = cObject.DateTransfert;
        }

        /// <summary>
        /// Throws InvalidCastException at the cast if given another ModelBase subtype; otherwise it
        /// overwrites these fourteen properties on the given model.
        /// </summary>
        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            ModelFactureAchat cObject = (ModelFactureAchat)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            cObject.NumeroFacture = NumeroFacture;
            cObject.StatutId = StatutId;
            cObject.DateFacture = DateFacture;
            cObject.DateComptable = DateComptable;
            cObject.DateEcheance = DateEcheance;
            cObject.DeviseId = DeviseId;
            cObject.MontantHT = MontantHT;
            cObject.MontantTTC = MontantTTC;
            cObject.Note = Note;
            cObject.Avoir = Avoir;
            cObject.ModeReglementId = ModeReglementId;
            cObject.ImputationSocieteId = ImputationSocieteId;
            cObject.RefExterne = RefExterne;
            cObject.DateTransfert = DateTransfert;
        }
        #endregion
    }
}
