/*
 * Converts a ModelDevise record to this SQLite row and back but adds no fields of its own. Both
 * methods only cast the argument, which throws InvalidCastException for a wrong subtype, and pass
 * it to SQLiteModelBase.
 */
using evrenix.mobility.UIKit;
using SQLite;

namespace SQLite
{
    public class SQLiteModelDevise : SQLiteModelBase
    {
		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
			
			data.ModelDevise sqlServerProvider = (data.ModelDevise)sqlServerChildObject;
			base.SQLiteConverter(sqlServerProvider);
		}
		
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
			data.ModelDevise sqlServerProvider = (data.ModelDevise)sqlServerChildObject;
			base.SQLServerConverter(sqlServerProvider);
		}
		
	}
}
