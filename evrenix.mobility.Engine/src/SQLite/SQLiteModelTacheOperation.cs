/*
 * Keeps an operation-task record with seven simple values and six identifier strings, and converts
 * it to and from ModelTacheOperation. SQLiteConverter reads the argument into this object.
 * SQLServerConverter overwrites the matching properties of the argument with this object's values.
 * In both directions the base call copies the base members before the derived ones are assigned.
 */
using data;

namespace SQLite
{

    public class SQLiteModelTacheOperation : SQLiteModelBase
    {

        // Accessors
        #region Accessors

        // Simple attributes
        public bool Administratitve { get; set; }
        public System.DateTime DateTransfert { get; set; }
        /// <summary>
        /// Duree is a decimal and LongueurPeriode an int. Neither is converted into the other or
        /// checked for sign, so a zero or negative value is copied as given.
        /// </summary>
        public decimal Duree { get; set; }
        public int LongueurPeriode { get; set; }
        /// <summary>
        /// Note is copied by reference; because strings are immutable, sharing it between the two
        /// objects has no side effect.
        /// </summary>
        public string Note { get; set; }
        public int NumeroOrdre { get; set; }
        public string RefExterne { get; set; }

        // FK
        public string CompteurMesureId { get; set; }
        public string OperationId { get; set; }
        public string ProprieteDescId { get; set; }
        public string TacheId { get; set; }
        public string TacheModeleId { get; set; }
        public string TypeTacheId { get; set; }
        #endregion


        // Methods
        #region Methods

        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            ModelTacheOperation element = (ModelTacheOperation)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            // Simple attributes
            this.Administratitve = element.Administratitve;
            this.DateTransfert = element.DateTransfert;
            this.Duree = element.Duree;
            this.LongueurPeriode = element.LongueurPeriode;
            this.Note = element.Note;
            this.NumeroOrdre = element.NumeroOrdre;
            this.RefExterne = element.RefExterne;

            // FK
            this.CompteurMesureId = element.CompteurMesureId;
            this.OperationId = element.OperationId;
            this.ProprieteDescId = element.ProprieteDescId;
            this.TacheId = element.TacheId;
            this.TacheModeleId = element.TacheModeleId;
            this.TypeTacheId = element.TypeTacheId;
        }

        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            // The cast fails before any write if the target has the wrong type.
            ModelTacheOperation element = (ModelTacheOperation)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            // Simple attributes
            element.Administratitve = this.Administratitve;
            element.DateTransfert = this.DateTransfert;
            element.Duree = this.Duree;
            element.LongueurPeriode = this.LongueurPeriode;
            element.Note = this.Note;
            element.NumeroOrdre = this.NumeroOrdre;
            element.RefExterne = this.RefExterne;

            // FK
            element.CompteurMesureId = this.CompteurMesureId;
            element.OperationId = this.OperationId;
            element.ProprieteDescId = this.ProprieteDescId;
            element.TacheId = this.TacheId;
            element.TacheModeleId = this.TacheModeleId;
            element.TypeTacheId = this.TypeTacheId;
        }
        #endregion
    }
} //end of root namespace declaration
