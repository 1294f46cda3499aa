/*
 * Holds a ModelTacheIntervention record as a SQLite row. SQLiteConverter copies a
 * data.ModelTacheIntervention into this row, and SQLServerConverter writes the row into a supplied
 * model. Both cast the argument, call SQLiteModelBase's converter, then assign the eleven
 * type-specific properties one to one.
 */
using System;
using evrenix.mobility.UIKit;
using SQLite;

namespace SQLite
{
    public class SQLiteModelTacheIntervention : SQLiteModelBase
    {
		/// <summary>
		/// Copied unchanged. Neither converter checks it against other rows with the same
		/// InterventionId, so duplicates pass through.
		/// </summary>
		public int NumeroOrdre { get; set; }
		public String Note { get; set; }
		public String CompteRendu { get; set; }
		public String TypeTacheId { get; set; }
		public String TacheId { get; set; }
		public String StatutId { get; set; }
		public String SousStatutId { get; set; }
		/// <summary>
		/// sqlite-net stores this bool as an integer column.
		/// </summary>
		public bool Administrative { get; set; }
		public String InterventionId { get; set; }
		public String DescriptifCompteRendu { get; set; }
		public String CauseNonRealisationId { get; set; }

		/// <summary>
		/// A non-ModelTacheIntervention argument throws InvalidCastException at the cast, before
		/// this row changes.
		/// </summary>
		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
			
			data.ModelTacheIntervention sqlServerProvider = (data.ModelTacheIntervention)sqlServerChildObject;
			base.SQLiteConverter(sqlServerProvider);
			NumeroOrdre = sqlServerProvider.NumeroOrdre;
			Note = sqlServerProvider.Note;
			CompteRendu = sqlServerProvider.CompteRendu;
			TypeTacheId = sqlServerProvider.TypeTacheId;
			TacheId = sqlServerProvider.TacheId;
			StatutId = sqlServerProvider.StatutId;
			SousStatutId = sqlServerProvider.SousStatutId;
			Administrative = sqlServerProvider.Administrative;
			InterventionId = sqlServerProvider.InterventionId;
			DescriptifCompteRendu = sqlServerProvider.DescriptifCompteRendu;
			CauseNonRealisationId = sqlServerProvider.CauseNonRealisationId;
		}
		
		/// <summary>
		/// Writes in place. Model properties assigned neither here nor by the base converter keep
		/// their values.
		/// </summary>
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
			data.ModelTacheIntervention sqlServerProvider = (data.ModelTacheIntervention)sqlServerChildObject;
			base.SQLServerConverter(sqlServerProvider);
			sqlServerProvider.NumeroOrdre = NumeroOrdre;
			sqlServerProvider.Note = Note;
			sqlServerProvider.CompteRendu = CompteRendu;
			sqlServerProvider.TypeTacheId = TypeTacheId;
			sqlServerProvider.TacheId = TacheId;
			sqlServerProvider.StatutId = StatutId;
			sqlServerProvider.SousStatutId = SousStatutId;
			sqlServerProvider.Administrative = Administrative;
			sqlServerProvider.InterventionId = InterventionId;
			sqlServerProvider.DescriptifCompteRendu = DescriptifCompteRendu;
			sqlServerProvider.CauseNonRealisationId = CauseNonRealisationId;
		}
		
	}
}
