/*
 * Maps a ModelZoneAstreinte record to this SQLite row and back. It copies Note and SiteId after
 * SQLiteModelBase has converted the object.
 */
using System;
using evrenix.mobility.UIKit;
using SQLite;

namespace SQLite
{
    public class SQLiteModelZoneAstreinte : SQLiteModelBase
    {
		public String Note { get; set; }
		public String SiteId { get; set; }

		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
			
			data.ModelZoneAstreinte sqlServerProvider = (data.ModelZoneAstreinte)sqlServerChildObject;
			base.SQLiteConverter(sqlServerProvider);
			Note = sqlServerProvider.Note;
			SiteId = sqlServerProvider.SiteId;
		}
		
		/// <summary>
		/// Writes into the caller's model in place. A wrong subtype throws InvalidCastException
		/// before anything is written.
		/// </summary>
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
			data.ModelZoneAstreinte sqlServerProvider = (data.ModelZoneAstreinte)sqlServerChildObject;
			base.SQLServerConverter(sqlServerProvider);
			sqlServerProvider.Note = Note;
			sqlServerProvider.SiteId = SiteId;
		}
		
	}
}
