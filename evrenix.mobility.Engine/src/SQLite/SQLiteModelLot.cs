/*
 * Carries DatePeremption between the local SQLite row and data.ModelLot in both directions, after
 * casting the argument and calling the base converter.
 */
using System;

namespace SQLite
{
    //SQLite Model
    public class SQLiteModelLot : SQLiteModelBase
	{
        #region SpecificProperties
        /// <summary>
        /// DateTime is a value type, so an unset value is DateTime.MinValue rather than null, and
        /// that value passes through both converters unchanged.
        /// </summary>
        public DateTime DatePeremption { get; set; }
        #endregion

        #region overrides
        //Convert SQLServer Model into SQLiteModel
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelLot element = (data.ModelLot)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            this.DatePeremption = element.DatePeremption;
        }

        //Convert SQLiteModel into SQLServer Model
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelLot element = (data.ModelLot)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            element.DatePeremption = this.DatePeremption;
        }
        #endregion
    }
}
