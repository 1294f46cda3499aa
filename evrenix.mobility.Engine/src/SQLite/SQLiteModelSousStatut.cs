/*
 * Converts a ModelSousStatut record to this SQLite row and back. Code and StatutPrincipalId are
 * copied directly. The visibility condition object is stored as JSON text and parsed back into a
 * data.EvrenixVisibility.
 */
using System;
using evrenix.mobility.UIKit;
using SQLite;

namespace SQLite
{
    public class SQLiteModelSousStatut : SQLiteModelBase
    {
		public String Code { get; set; }
		public String StatutPrincipalId { get; set; }
		/// <summary>
		/// Holds JSON text of a data.EvrenixVisibility, written and read with
		/// SQLiteModelBase.JsonSettings.
		/// </summary>
		public String EvrenixVisibilityCondition { get; set; }

		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
			
			data.ModelSousStatut sqlServerProvider = (data.ModelSousStatut)sqlServerChildObject;
			base.SQLiteConverter(sqlServerProvider);
			Code = sqlServerProvider.Code;
			StatutPrincipalId = sqlServerProvider.StatutPrincipalId;
			// Json.NET writes a null condition as the text "null", so this column is not null
			// after this call.
			EvrenixVisibilityCondition = Newtonsoft.Json.JsonConvert.SerializeObject(sqlServerProvider.EvrenixVisibilityCondition, SQLiteModelBase.JsonSettings);
		}
		
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
			data.ModelSousStatut sqlServerProvider = (data.ModelSousStatut)sqlServerChildObject;
			base.SQLServerConverter(sqlServerProvider);
			sqlServerProvider.Code = Code;
			sqlServerProvider.StatutPrincipalId = StatutPrincipalId;
			// The null check covers a row whose column is SQL NULL, because DeserializeObject
			// throws on a null string. The text "null" written by SQLiteConverter parses back to
			// null.
			sqlServerProvider.EvrenixVisibilityCondition = this.EvrenixVisibilityCondition == null ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<data.EvrenixVisibility>(this.EvrenixVisibilityCondition, SQLiteModelBase.JsonSettings);
		}
		
	}
}
