/*
 * Carries a ProprieteDesc record between the local SQLite row and data.ModelProprieteDesc in both
 * directions. Each converter casts its argument, calls the base converter, then copies the seven
 * specific strings with no transformation, so null and empty values pass through as they are.
 */
namespace SQLite
{
    //SQLite Model
    public class SQLiteModelProprieteDesc : SQLiteModelBase
    {
        #region SpecificProperties
        public string Code { get; set; }
        /// <summary>
        /// Format is kept as opaque text; these converters neither parse nor validate it.
        /// </summary>
        public string Format { get; set; }
        /// <summary>
        /// The four Id strings are copied without any lookup or existence check.
        /// </summary>
        public string TypeProprieteId { get; set; }
        public string NatureReleveId { get; set; }
        public string UniteTechniqueId { get; set; }
        public string CategorieProprieteId { get; set; }
        public string Note { get; set; }
        #endregion

        #region overrides
        //Convert SQLServer Model into SQLiteModel
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelProprieteDesc element = (data.ModelProprieteDesc)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            this.Code = element.Code;
            this.Format = element.Format;
            this.TypeProprieteId = element.TypeProprieteId;
            this.NatureReleveId = element.NatureReleveId;
            this.UniteTechniqueId = element.UniteTechniqueId;
            this.CategorieProprieteId = element.CategorieProprieteId;
            this.Note = element.Note;
        }

        //Convert SQLiteModel into SQLServer Model
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // The converter writes into the caller's model instance rather than creating one, so
            // the caller sees the changes directly.
            data.ModelProprieteDesc element = (data.ModelProprieteDesc)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            element.Code = this.Code;
            element.Format = this.Format;
            element.TypeProprieteId = this.TypeProprieteId;
            element.NatureReleveId = this.NatureReleveId;
            element.UniteTechniqueId = this.UniteTechniqueId;
            element.CategorieProprieteId = this.CategorieProprieteId;
            element.Note = this.Note;
        }
		#endregion
	}
}
