/*
 * Maps a ModelRelCompetence record to a SQLite row and back. Both methods cast the argument to
 * data.ModelRelCompetence and let SQLiteModelBase convert it first. They then copy DatePeremption,
 * the six id strings, Niveau and Principale one to one.
 */
using System;
using evrenix.mobility.UIKit;
using SQLite;

namespace SQLite
{
    public class SQLiteModelRelCompetence : SQLiteModelBase
    {
		/// <summary>
		/// Non-nullable, so an unset value is DateTime.MinValue. Code reading this row cannot tell
		/// "no date" from the minimum date.
		/// </summary>
		public DateTime DatePeremption { get; set; }
		public String DemandeInterventionId { get; set; }
		public String ElementParcId { get; set; }
		public String InterventionId { get; set; }
		public String NatureTechniqueId { get; set; }
		public int Niveau { get; set; }
		public String PersonneId { get; set; }
		/// <summary>
		/// sqlite-net stores this bool as an integer column.
		/// </summary>
		public bool Principale { get; set; }
		public String SpecialiteId { get; set; }

		/// <summary>
		/// A non-ModelRelCompetence argument throws InvalidCastException at the cast, before this
		/// row changes.
		/// </summary>
		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
			
			data.ModelRelCompetence sqlServerProvider = (data.ModelRelCompetence)sqlServerChildObject;
			base.SQLiteConverter(sqlServerProvider);
			DatePeremption = sqlServerProvider.DatePeremption;
			DemandeInterventionId = sqlServerProvider.DemandeInterventionId;
			ElementParcId = sqlServerProvider.ElementParcId;
			InterventionId = sqlServerProvider.InterventionId;
			NatureTechniqueId = sqlServerProvider.NatureTechniqueId;
			Niveau = sqlServerProvider.Niveau;
			PersonneId = sqlServerProvider.PersonneId;
			Principale = sqlServerProvider.Principale;
			SpecialiteId = sqlServerProvider.SpecialiteId;
		}
		
		/// <summary>
		/// Assigns into the caller's existing model in place rather than creating one. Properties
		/// not assigned here or by the base converter keep their values.
		/// </summary>
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
			data.ModelRelCompetence sqlServerProvider = (data.ModelRelCompetence)sqlServerChildObject;
			base.SQLServerConverter(sqlServerProvider);
			sqlServerProvider.DatePeremption = DatePeremption;
			sqlServerProvider.DemandeInterventionId = DemandeInterventionId;
			sqlServerProvider.ElementParcId = ElementParcId;
			sqlServerProvider.InterventionId = InterventionId;
			sqlServerProvider.NatureTechniqueId = NatureTechniqueId;
			sqlServerProvider.Niveau = Niveau;
			sqlServerProvider.PersonneId = PersonneId;
			sqlServerProvider.Principale = Principale;
			sqlServerProvider.SpecialiteId = SpecialiteId;
		}
		
	}
}
