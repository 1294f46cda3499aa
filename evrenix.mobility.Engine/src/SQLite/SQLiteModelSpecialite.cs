/*
 * Converts a ModelSpecialite record to this SQLite row and back. Each method casts the argument,
 * lets SQLiteModelBase convert it, then copies Note as it is.
 */
using System;
using evrenix.mobility.UIKit;
using SQLite;

namespace SQLite
{
    public class SQLiteModelSpecialite : SQLiteModelBase
    {
		public String Note { get; set; }

		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
			
			// Another ModelBase subtype throws InvalidCastException here, before this row changes.
			data.ModelSpecialite sqlServerProvider = (data.ModelSpecialite)sqlServerChildObject;
			base.SQLiteConverter(sqlServerProvider);
			Note = sqlServerProvider.Note;
		}
		
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
			data.ModelSpecialite sqlServerProvider = (data.ModelSpecialite)sqlServerChildObject;
			base.SQLServerConverter(sqlServerProvider);
			sqlServerProvider.Note = Note;
		}
		
	}
}
