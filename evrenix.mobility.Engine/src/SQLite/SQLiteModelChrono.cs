/*
 * Keeps a chrono record in step between its local SQLite row and data.ModelChrono. SQLiteConverter
 * fills this row from the model and SQLServerConverter writes the row back into the model; each
 * calls the base converter before copying the two specific values.
 */
using Newtonsoft.Json;

namespace SQLite
{
    //SQLite Model
    public class SQLiteModelChrono : SQLiteModelBase
    {
        #region SpecificProperties
        public decimal Valeur { get; set; }
        public int Longueur { get; set; }
        #endregion

        #region overrides
        //Convert SQLServer Model into SQLiteModel
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            // The cast comes before the base call, so a model of another type throws
            // InvalidCastException here with nothing copied yet.
            data.ModelChrono element = (data.ModelChrono)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            this.Valeur = element.Valeur;
            this.Longueur = element.Longueur;
        }

        //Convert SQLiteModel into SQLServer Model
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelChrono element = (data.ModelChrono)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            element.Valeur = this.Valeur;
            element.Longueur = this.Longueur;
        }
        #endregion
    }
}
