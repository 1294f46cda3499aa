/*
 * Maps a ModelTache record to this SQLite row and back. It copies Note, TypeTacheId and
 * NumeroOrdre after SQLiteModelBase has converted the object.
 */
using System;
using evrenix.mobility.UIKit;
using SQLite;

namespace SQLite
{
    public class SQLiteModelTache : SQLiteModelBase
    {
		public String Note { get; set; }
		public String TypeTacheId { get; set; }
		/// <summary>
		/// Copied as an int both ways. The converters neither check nor renumber the order, so
		/// duplicates or gaps pass through.
		/// </summary>
		public int NumeroOrdre { get; set; }

		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
			
			data.ModelTache sqlServerProvider = (data.ModelTache)sqlServerChildObject;
			base.SQLiteConverter(sqlServerProvider);
			Note = sqlServerProvider.Note;
			TypeTacheId = sqlServerProvider.TypeTacheId;
			NumeroOrdre = sqlServerProvider.NumeroOrdre;
		}
		
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
			data.ModelTache sqlServerProvider = (data.ModelTache)sqlServerChildObject;
			base.SQLServerConverter(sqlServerProvider);
			sqlServerProvider.Note = Note;
			sqlServerProvider.TypeTacheId = TypeTacheId;
			sqlServerProvider.NumeroOrdre = NumeroOrdre;
		}
		
	}
}
