/*
 * Keeps a flat local SQLite copy of a sales invoice header and moves its values to and from the
 * server-side ModelFactureVente. SQLiteConverter fills this object from a server model, and
 * SQLServerConverter writes this object's values into a server model that the caller supplies.
 * Both methods first hand the shared base fields to SQLiteModelBase. They then assign the thirteen
 * invoice properties one to one, with no conversion or checks. A property added here needs a
 * matching line in both methods, or it will not make the round trip.
 */
using System;
using data;

namespace SQLite
{
    public class SQLiteModelFactureVente : SQLiteModelBase
    {
        public String NumeroFacture { get; set; }
        public String StatutId { get; set; }
        public DateTime DateFacture { get; set; }
        public DateTime DateEcheance { get; set; }
        public String DeviseId { get; set; }
        public decimal MontantHT { get; set; }
        public decimal MontantTTC { get; set; }
        public String Note { get; set; }
        public bool Avoir { get; set; }
        public String ModeReglementId { get; set; }
        public String ClientId { get; set; }
        public String RefExterne { get; set; }
        public DateTime DateTransfert { get; set; }

        #region Surcharges
        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            // The cast runs before the base call. An argument of any other model type therefore
            // throws InvalidCastException before the base class has copied anything into this
            // instance.
            ModelFactureVente modelBdd = (ModelFactureVente)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            NumeroFacture = modelBdd.NumeroFacture;
            StatutId = modelBdd.StatutId;
            DateFacture = modelBdd.DateFacture;
            DateEcheance = modelBdd.DateEcheance;
            DeviseId = modelBdd.DeviseId;
            MontantHT = modelBdd.MontantHT;
            MontantTTC = modelBdd.MontantTTC;
            Note = modelBdd.Note;
            Avoir = modelBdd.Avoir;
            ModeReglementId = modelBdd.ModeReglementId;
            ClientId = modelBdd.ClientId;
            RefExterne = modelBdd.RefExterne;
            DateTransfert = modelBdd.DateTransfert;
        }

        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            // Here the argument is the destination and its properties are overwritten. Any field
            // that neither this method nor the base call assigns keeps the value it already had on
            // the server object.
            ModelFactureVente modelBdd = (ModelFactureVente)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            modelBdd.NumeroFacture = NumeroFacture;
            modelBdd.StatutId = StatutId;
            modelBdd.DateFacture = DateFacture;
            modelBdd.DateEcheance = DateEcheance;
            modelBdd.DeviseId = DeviseId;
            modelBdd.MontantHT = MontantHT;
            modelBdd.MontantTTC = MontantTTC;
            modelBdd.Note = Note;
            modelBdd.Avoir = Avoir;
            modelBdd.ModeReglementId = ModeReglementId;
            modelBdd.ClientId = ClientId;
            modelBdd.RefExterne = RefExterne;
            modelBdd.DateTransfert = DateTransfert;
        }
        #endregion

    }
}
