/*
 * Maps a ModelRelTerme record to a SQLite row and back. Each method casts to data.ModelRelTerme,
 * passes the object to SQLiteModelBase, then copies Shapetype, TermeId and EntiteId unchanged.
 */
using System;
using evrenix.mobility.UIKit;
using SQLite;

namespace SQLite
{
    public class SQLiteModelRelTerme : SQLiteModelBase
    {
		public String Shapetype { get; set; }
		public String TermeId { get; set; }
		public String EntiteId { get; set; }

		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
			
			// A ModelBase subtype other than data.ModelRelTerme throws InvalidCastException here,
			// before this row changes.
			data.ModelRelTerme sqlServerProvider = (data.ModelRelTerme)sqlServerChildObject;
			base.SQLiteConverter(sqlServerProvider);
			Shapetype = sqlServerProvider.Shapetype;
			TermeId = sqlServerProvider.TermeId;
			EntiteId = sqlServerProvider.EntiteId;
		}
		
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
			data.ModelRelTerme sqlServerProvider = (data.ModelRelTerme)sqlServerChildObject;
			base.SQLServerConverter(sqlServerProvider);
			sqlServerProvider.Shapetype = Shapetype;
			sqlServerProvider.TermeId = TermeId;
			sqlServerProvider.EntiteId = EntiteId;
		}
		
	}
}
