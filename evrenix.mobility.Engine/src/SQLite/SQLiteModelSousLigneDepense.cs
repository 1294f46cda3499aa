/*
 * Holds a ModelSousLigneDepense record as a SQLite row. SQLiteConverter copies from a
 * data.ModelSousLigneDepense into this row, and SQLServerConverter copies back into a supplied
 * model; each first hands the object to SQLiteModelBase. Every field is a straight assignment,
 * including the status ids, the two validation flags and the six SP timestamps.
 */
using System;
using evrenix.mobility.UIKit;
using SQLite;

namespace SQLite
{
    public class SQLiteModelSousLigneDepense : SQLiteModelBase
    {
		public String Note { get; set; }
		public String StatutId { get; set; }
		public String SousStatutId { get; set; }
		/// <summary>
		/// sqlite-net stores the three bool flags as integer columns. They are copied
		/// independently, and neither converter ties Validation2 to Validation1.
		/// </summary>
		public bool Validation1 { get; set; }
		public bool Validation2 { get; set; }
		public bool Astreinte { get; set; }
		/// <summary>
		/// The six SP timestamps are non-nullable DateTime, unlike the nullable _Quand fields of
		/// SQLiteModelDemandeIntervention. An unset one is DateTime.MinValue rather than null.
		/// </summary>
		public DateTime SP10_Quand { get; set; }
		public DateTime SP30_Quand { get; set; }
		public DateTime SP40_Quand { get; set; }
		public DateTime SP50_Quand { get; set; }
		public DateTime SP60_Quand { get; set; }
		public DateTime SP70_Quand { get; set; }
		public String ImputationInterventionId { get; set; }

		/// <summary>
		/// Another ModelBase subtype throws InvalidCastException at the cast, before this row
		/// changes.
		/// </summary>
		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
			
			data.ModelSousLigneDepense sqlServerProvider = (data.ModelSousLigneDepense)sqlServerChildObject;
			base.SQLiteConverter(sqlServerProvider);
			Note = sqlServerProvider.Note;
			StatutId = sqlServerProvider.StatutId;
			SousStatutId = sqlServerProvider.SousStatutId;
			Validation1 = sqlServerProvider.Validation1;
			Validation2 = sqlServerProvider.Validation2;
			Astreinte = sqlServerProvider.Astreinte;
			SP10_Quand = sqlServerProvider.SP10_Quand;
			SP30_Quand = sqlServerProvider.SP30_Quand;
			SP40_Quand = sqlServerProvider.SP40_Quand;
			SP50_Quand = sqlServerProvider.SP50_Quand;
			SP60_Quand = sqlServerProvider.SP60_Quand;
			SP70_Quand = sqlServerProvider.SP70_Quand;
			ImputationInterventionId = sqlServerProvider.ImputationInterventionId;
		}
		
		/// <summary>
		/// Writes into the caller's model in place. Model properties assigned neither here nor by
		/// the base converter keep their values.
		/// </summary>
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
			data.ModelSousLigneDepense sqlServerProvider = (data.ModelSousLigneDepense)sqlServerChildObject;
			base.SQLServerConverter(sqlServerProvider);
			sqlServerProvider.Note = Note;
			sqlServerProvider.StatutId = StatutId;
			sqlServerProvider.SousStatutId = SousStatutId;
			sqlServerProvider.Validation1 = Validation1;
			sqlServerProvider.Validation2 = Validation2;
			sqlServerProvider.Astreinte = Astreinte;
			sqlServerProvider.SP10_Quand = SP10_Quand;
			sqlServerProvider.SP30_Quand = SP30_Quand;
			sqlServerProvider.SP40_Quand = SP40_Quand;
			sqlServerProvider.SP50_Quand = SP50_Quand;
			sqlServerProvider.SP60_Quand = SP60_Quand;
			sqlServerProvider.SP70_Quand = SP70_Quand;
			sqlServerProvider.ImputationInterventionId = ImputationInterventionId;
		}
		
	}
}
