/*
 * Carries a link row pairing AnomalieId with NatureId between local SQLite storage and
 * data.ModelRelAnomalieNature, in both directions, calling the base converter once the argument is
 * cast.
 */
namespace SQLite
{
    //SQLite Model
    public class SQLiteModelRelAnomalieNature : SQLiteModelBase
    {
        #region SpecificProperties
        /// <summary>
        /// Both keys are copied as given; the converters don't check that either is set or that the
        /// pair is unique.
        /// </summary>
        public string AnomalieId { get; set; }
        public string NatureId { get; set; }
        #endregion

        #region overrides
        //Convert SQLServer Model into SQLiteModel
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelRelAnomalieNature element = (data.ModelRelAnomalieNature)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            this.AnomalieId = element.AnomalieId;
            this.NatureId = element.NatureId;
        }

        //Convert SQLiteModel into SQLServer Model
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelRelAnomalieNature element = (data.ModelRelAnomalieNature)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            element.AnomalieId = this.AnomalieId;
            element.NatureId = this.NatureId;
        }
        #endregion
    }
}
