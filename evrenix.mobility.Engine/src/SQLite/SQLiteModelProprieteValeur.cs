/*
 * Moves a ProprieteValeur record between the local SQLite row and data.ModelProprieteValeur. The
 * row keeps one column per value kind (string, int, bool, id, decimal, date, text), and every one
 * of them is copied in both directions. Whichever kinds the model fills are preserved, and the
 * rest keep their defaults. The argument is cast first and the base converter runs before the
 * specific fields are copied.
 */
using System;
using SQLite;

namespace SQLite
{
    //SQLite Model
    public class SQLiteModelProprieteValeur : SQLiteModelBase
    {
        #region SpecificProperties
        /// <summary>
        /// [Indexed] makes sqlite-net create an index on this column when the table is created,
        /// which speeds lookups by Identifiant.
        /// </summary>
        [Indexed]
        public string Identifiant { get; set; }

        /// <summary>
        /// Shapetype is indexed the same way; with no index name given, the two indexes are
        /// separate rather than one composite index.
        /// </summary>
        [Indexed]
        public string Shapetype { get; set; }
        public string ValeurString { get; set; }
        /// <summary>
        /// The value-type columns (int, bool, decimal, DateTime) can't be null, so an unused one
        /// reads 0, false or DateTime.MinValue; only the string columns can be absent.
        /// </summary>
        public int ValeurInt { get; set; }
        public bool ValeurBool { get; set; }
        public string ValeurId { get; set; }
        public decimal ValeurDecimal { get; set; }
        public DateTime ValeurDate { get; set; }
        public string ValeurTexte { get; set; }
        public string DescriptionId { get; set; }
        public string TypeElementParcId { get; set; }
        public string EntiteId { get; set; }
        public string ElementPerspectiveId { get; set; }
        #endregion

        #region overrides
        //Convert SQLServer Model into SQLiteModel
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelProprieteValeur element = (data.ModelProprieteValeur)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            this.Identifiant = element.Identifiant;
            this.Shapetype = element.Shapetype;
            this.ValeurString = element.ValeurString;
            this.ValeurInt = element.ValeurInt;
            this.ValeurBool = element.ValeurBool;
            this.ValeurId = element.ValeurId;
            this.ValeurDecimal = element.ValeurDecimal;
            this.ValeurDate = element.ValeurDate;
            this.ValeurTexte = element.ValeurTexte;
            this.DescriptionId = element.DescriptionId;
            this.TypeElementParcId = element.TypeElementParcId;
            this.EntiteId = element.EntiteId;
            this.ElementPerspectiveId = element.ElementPerspectiveId;
        }

        //Convert SQLiteModel into SQLServer Model
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelProprieteValeur element = (data.ModelProprieteValeur)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            element.Identifiant = this.Identifiant;
            element.Shapetype = this.Shapetype;
            element.ValeurString = this.ValeurString;
            element.ValeurInt = this.ValeurInt;
            element.ValeurBool = this.ValeurBool;
            element.ValeurId = this.ValeurId;
            element.ValeurDecimal = this.ValeurDecimal;
            element.ValeurDate = this.ValeurDate;
            element.ValeurTexte = this.ValeurTexte;
            element.DescriptionId = this.DescriptionId;
            element.TypeElementParcId = this.TypeElementParcId;
            element.EntiteId = this.EntiteId;
            element.ElementPerspectiveId = this.ElementPerspectiveId;
        }
		#endregion
	}
}
