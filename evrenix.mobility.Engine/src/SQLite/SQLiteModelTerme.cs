/*
 * Maps a term between its server model and its local SQLite row: SQLiteConverter fills this row
 * from the server model's base fields and five own fields, and SQLServerConverter writes the same
 * fields back.
 */
using System;
using evrenix.mobility.UIKit;
using SQLite;

namespace SQLite
{
    /// <summary>
    /// Local term. Valeur1 is a decimal and is copied without rounding.
    /// </summary>
    public class SQLiteModelTerme : SQLiteModelBase
    {
		public String Note1 { get; set; }
		public String Note2 { get; set; }
		public decimal Valeur1 { get; set; }
		/// <summary>
		/// LectureSeule is only copied; nothing in this class blocks edits to a read-only row.
		/// </summary>
		public bool LectureSeule { get; set; }
		public String SiteId { get; set; }

		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
			
			// The cast throws for any other model type.
			data.ModelTerme sqlServerProvider = (data.ModelTerme)sqlServerChildObject;
			// The base copy runs first, so the own fields set below it win if a base field shares
			// a name.
			base.SQLiteConverter(sqlServerProvider);
			Note1 = sqlServerProvider.Note1;
			Note2 = sqlServerProvider.Note2;
			Valeur1 = sqlServerProvider.Valeur1;
			LectureSeule = sqlServerProvider.LectureSeule;
			SiteId = sqlServerProvider.SiteId;
		}
		
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
			// This writes into the object the caller passes in, so it must already be a term
			// server model. Any other type throws InvalidCastException.
			data.ModelTerme sqlServerProvider = (data.ModelTerme)sqlServerChildObject;
			base.SQLServerConverter(sqlServerProvider);
			// These five fields match the list in SQLiteConverter. A field added to only one
			// method is lost in that direction of the sync.
			sqlServerProvider.Note1 = Note1;
			sqlServerProvider.Note2 = Note2;
			sqlServerProvider.Valeur1 = Valeur1;
			sqlServerProvider.LectureSeule = LectureSeule;
			sqlServerProvider.SiteId = SiteId;
		}
		
	}
}
