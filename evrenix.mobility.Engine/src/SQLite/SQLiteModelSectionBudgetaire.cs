/*
 * Converts a ModelSectionBudgetaire record to this SQLite row and back. Apart from what
 * SQLiteModelBase handles, the only field copied is the integer ImputationDirecteAutorisee.
 */
using evrenix.mobility.UIKit;
using SQLite;

namespace SQLite
{
    public class SQLiteModelSectionBudgetaire : SQLiteModelBase
    {
		/// <summary>
		/// Copied as a plain int both ways with no range enforced, so a value such as 2 or -1
		/// passes through unchanged.
		/// </summary>
		public int ImputationDirecteAutorisee { get; set; }

		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
			
			data.ModelSectionBudgetaire sqlServerProvider = (data.ModelSectionBudgetaire)sqlServerChildObject;
			base.SQLiteConverter(sqlServerProvider);
			ImputationDirecteAutorisee = sqlServerProvider.ImputationDirecteAutorisee;
		}
		
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
			data.ModelSectionBudgetaire sqlServerProvider = (data.ModelSectionBudgetaire)sqlServerChildObject;
			base.SQLServerConverter(sqlServerProvider);
			sqlServerProvider.ImputationDirecteAutorisee = ImputationDirecteAutorisee;
		}
		
	}
}
