/*
 * Maps a ModelStatut record to a SQLite row and back. Plain fields are copied one to one. The
 * visibility condition object becomes JSON text on the way in and is parsed back into a
 * data.EvrenixVisibility on the way out. SQLiteModelBase.JsonSettings is used both times, so the
 * two directions match.
 */
using System;
using evrenix.mobility.UIKit;
using SQLite;

namespace SQLite
{
    public class SQLiteModelStatut : SQLiteModelBase
    {
		public String Code { get; set; }
		public String Classe { get; set; }
		/// <summary>
		/// The two colour values are plain strings copied unchanged; neither converter checks their
		/// format.
		/// </summary>
		public String CouleurFond { get; set; }
		public String CouleurTexte { get; set; }
		public String Note { get; set; }
		/// <summary>
		/// Holds JSON text, not an object; only the two converters turn it to and from
		/// data.EvrenixVisibility.
		/// </summary>
		public String EvrenixVisibilityCondition { get; set; }
		
		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
			
			data.ModelStatut sqlServerProvider = (data.ModelStatut)sqlServerChildObject;
			base.SQLiteConverter(sqlServerProvider);
			Code = sqlServerProvider.Code;
			Classe = sqlServerProvider.Classe;
			CouleurFond = sqlServerProvider.CouleurFond;
			CouleurTexte = sqlServerProvider.CouleurTexte;
			Note = sqlServerProvider.Note;
			// A null condition becomes the JSON text "null", not a null column.
			EvrenixVisibilityCondition = Newtonsoft.Json.JsonConvert.SerializeObject(sqlServerProvider.EvrenixVisibilityCondition, SQLiteModelBase.JsonSettings);
		}
		
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
			data.ModelStatut sqlServerProvider = (data.ModelStatut)sqlServerChildObject;
			base.SQLServerConverter(sqlServerProvider);
			sqlServerProvider.Code = Code;
			sqlServerProvider.Classe = Classe;
			sqlServerProvider.CouleurFond = CouleurFond;
			sqlServerProvider.CouleurTexte = CouleurTexte;
			sqlServerProvider.Note = Note;
			// DeserializeObject throws on a null string, so the check handles SQL NULL. The text
			// "null" parses back to null, so a null condition round-trips.
			sqlServerProvider.EvrenixVisibilityCondition = this.EvrenixVisibilityCondition == null ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<data.EvrenixVisibility>(this.EvrenixVisibilityCondition, SQLiteModelBase.JsonSettings);
		}
		
	}
}
