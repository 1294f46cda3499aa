using SQLite;

namespace SQLite
{
    /// <summary>
    /// Local row for a contract with its two end-of-validity dates and its intervention delay.
    /// </summary>
    public class SQLiteModelContrat : SQLiteModelBase
    {
        /// <summary>
        /// Neither date has an initializer, so a new row starts at DateTime.MinValue.
        /// </summary>
        public System.DateTime FinValiditeVente { get; set; }
        public System.DateTime FinValidite { get; set; }
        public decimal DelaiItvContratVendu { get; set; } = 0;
        public string TypeContratId { get; set; } = null;

        /// <summary>
        /// Convert from SQLServer child object model to SQLite Object.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object converted into robust base model</param>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            // Throws InvalidCastException when the argument is not a ModelContrat.
            data.ModelContrat child = (data.ModelContrat)sqlServerChildObject;

            base.SQLiteConverter(sqlServerChildObject);

            //Conversion Child object
            FinValiditeVente = child.FinValiditeVente;
            FinValidite = child.FinValidite;
            DelaiItvContratVendu = child.DelaiItvContratVendu;
            TypeContratId = child.TypeContratId;
        }

        /// <summary>
        /// Convert from SQLite Object to SQLServer child object model.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object to fill by SQLite base model Object</param>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // Throws InvalidCastException when the argument is not a ModelContrat.
            data.ModelContrat child = (data.ModelContrat)sqlServerChildObject;

            base.SQLServerConverter(sqlServerChildObject);

            //Conversion Child object
            child.FinValiditeVente = FinValiditeVente;
            child.FinValidite = FinValidite;
            child.DelaiItvContratVendu = DelaiItvContratVendu;
            child.TypeContratId = TypeContratId;
        }
    }
}
