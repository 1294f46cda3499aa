/*
 * Converts a ModelUniteGestion record to this SQLite row and back. After the cast and
 * SQLiteModelBase's converter, Code is the only field copied.
 */
using System;
using evrenix.mobility.UIKit;
using SQLite;

namespace SQLite
{
    public class SQLiteModelUniteGestion : SQLiteModelBase
    {
		public String Code { get; set; }

		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
			
			// A different ModelBase subtype throws InvalidCastException here, before this row
			// changes.
			data.ModelUniteGestion sqlServerProvider = (data.ModelUniteGestion)sqlServerChildObject;
			base.SQLiteConverter(sqlServerProvider);
			Code = sqlServerProvider.Code;
		}
		
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
			data.ModelUniteGestion sqlServerProvider = (data.ModelUniteGestion)sqlServerChildObject;
			base.SQLServerConverter(sqlServerProvider);
			sqlServerProvider.Code = Code;
		}
		
	}
}
