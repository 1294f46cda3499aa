/*
 * Holds a ModelDemandeIntervention record as a flat SQLite row and converts it in both directions.
 * SQLiteConverter reads a data.ModelDemandeIntervention into this row's properties, and
 * SQLServerConverter writes the properties back into a given model. Both first pass the object to
 * SQLiteModelBase's converter, then copy each type-specific field one to one with no
 * transformation. A property added here needs a matching line in both methods; otherwise it keeps
 * its previous or default value in one direction.
 */
using System;
using evrenix.mobility.UIKit;
using SQLite;

namespace SQLite
{
    /// <summary>
    /// Each public read-write property maps to a column by sqlite-net's default mapping, and
    /// SQLiteModelBase receives each conversion call before the fields below are copied.
    /// </summary>
    public class SQLiteModelDemandeIntervention : SQLiteModelBase
    {
		public int Numero { get; set; }
		public String CodeExterne { get; set; }
		public String DescriptifDemande { get; set; }
		public String Reponse { get; set; }
		/// <summary>
		/// sqlite-net creates an index on this column along with the table, so queries that filter
		/// on CodeParc avoid a full scan. The attribute does not make the value unique.
		/// </summary>
		[Indexed]
		public String CodeParc { get; set; }
		/// <summary>
		/// A decimal copied as-is in both directions. An unset value and a real zero look the same
		/// here.
		/// </summary>
		public decimal ChargePrevu { get; set; }
		/// <summary>
		/// These four dates are non-nullable, so an unset value is DateTime.MinValue rather than
		/// null.
		/// </summary>
		public DateTime DebutReel { get; set; }
		public DateTime FinReel { get; set; }
		public DateTime DebutDemande { get; set; }
		public DateTime FinDemande { get; set; }
		public String TypeMaintenanceId { get; set; }
		public String SousTypeMaintenanceId { get; set; }
		public String NatureTechniqueId { get; set; }
		public String SpecialiteId { get; set; }
		public String CommentaireInterne { get; set; }
		public String PrioriteId { get; set; }
		public String StatutId { get; set; }
		public String SousStatutId { get; set; }
		/// <summary>
		/// The ten _Quand timestamps are nullable, unlike DebutReel to FinDemande, so a null passes
		/// through both conversions unchanged instead of turning into DateTime.MinValue.
		/// </summary>
		public DateTime? DICREEE_Quand { get; set; }
		public DateTime? DIENVOYEE_Quand { get; set; }
		public DateTime? DIAVALIDER_Quand { get; set; }
		public DateTime? DIVALIDEE_Quand { get; set; }
		public DateTime? DIPRISEENCOMPTE_Quand { get; set; }
		public DateTime? DIREFUSEE_Quand { get; set; }
		public DateTime? DIENCOURS_Quand { get; set; }
		public DateTime? DIABANDONNEE_Quand { get; set; }
		public DateTime? DITERMINEE_Quand { get; set; }
		public DateTime? DIHISTORISEE_Quand { get; set; }
		public String AdresseId { get; set; }
		public String ParcId { get; set; }
		public String DemandeurId { get; set; }
		public String Interlocuteur { get; set; }
		public String DestinataireId { get; set; }
		public String SectionBudgetaireId { get; set; }
		public String ZoneAstreinteId { get; set; }
		/// <summary>
		/// sqlite-net stores this bool as an integer column.
		/// </summary>
		public bool AlerteArret { get; set; }
		public decimal NoteSatisfaction { get; set; }
		public String RefExterne { get; set; }
		public DateTime DateTransfert { get; set; }

		/// <summary>
		/// Fills this row from a model. Another ModelBase subtype makes the cast throw
		/// InvalidCastException. A null argument passes the cast, so it fails at the latest with a
		/// NullReferenceException on the first field read.
		/// </summary>
		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
			
			data.ModelDemandeIntervention sqlServerProvider = (data.ModelDemandeIntervention)sqlServerChildObject;
			base.SQLiteConverter(sqlServerProvider);
			Numero = sqlServerProvider.Numero;
			CodeExterne = sqlServerProvider.CodeExterne;
			DescriptifDemande = sqlServerProvider.DescriptifDemande;
			Reponse = sqlServerProvider.Reponse;
			CodeParc = sqlServerProvider.CodeParc;
			ChargePrevu = sqlServerProvider.ChargePrevu;
			DebutReel = sqlServerProvider.DebutReel;
			FinReel = sqlServerProvider.FinReel;
			DebutDemande = sqlServerProvider.DebutDemande;
			FinDemande = sqlServerProvider.FinDemande;
			TypeMaintenanceId = sqlServerProvider.TypeMaintenanceId;
			SousTypeMaintenanceId = sqlServerProvider.SousTypeMaintenanceId;
			NatureTechniqueId = sqlServerProvider.NatureTechniqueId;
			SpecialiteId = sqlServerProvider.SpecialiteId;
			CommentaireInterne = sqlServerProvider.CommentaireInterne;
			PrioriteId = sqlServerProvider.PrioriteId;
			StatutId = sqlServerProvider.StatutId;
			SousStatutId = sqlServerProvider.SousStatutId;
			DICREEE_Quand = sqlServerProvider.DICREEE_Quand;
			DIENVOYEE_Quand = sqlServerProvider.DIENVOYEE_Quand;
			DIAVALIDER_Quand = sqlServerProvider.DIAVALIDER_Quand;
			DIVALIDEE_Quand = sqlServerProvider.DIVALIDEE_Quand;
			DIPRISEENCOMPTE_Quand = sqlServerProvider.DIPRISEENCOMPTE_Quand;
			DIREFUSEE_Quand = sqlServerProvider.DIREFUSEE_Quand;
			DIENCOURS_Quand = sqlServerProvider.DIENCOURS_Quand;
			DIABANDONNEE_Quand = sqlServerProvider.DIABANDONNEE_Quand;
			DITERMINEE_Quand = sqlServerProvider.DITERMINEE_Quand;
			DIHISTORISEE_Quand = sqlServerProvider.DIHISTORISEE_Quand;
			AdresseId = sqlServerProvider.AdresseId;
			ParcId = sqlServerProvider.ParcId;
			DemandeurId = sqlServerProvider.DemandeurId;
			Interlocuteur = sqlServerProvider.Interlocuteur;
			DestinataireId = sqlServerProvider.DestinataireId;
			SectionBudgetaireId = sqlServerProvider.SectionBudgetaireId;
			ZoneAstreinteId = sqlServerProvider.ZoneAstreinteId;
			AlerteArret = sqlServerProvider.AlerteArret;
			NoteSatisfaction = sqlServerProvider.NoteSatisfaction;
			RefExterne = sqlServerProvider.RefExterne;
			DateTransfert = sqlServerProvider.DateTransfert;
		}
		
		/// <summary>
		/// Writes into an existing model from the caller rather than returning a new one, so the
		/// caller must create the data.ModelDemandeIntervention first. Model properties assigned
		/// neither here nor by the base converter keep their values.
		/// </summary>
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
			// The cast follows the same rule as in SQLiteConverter: a different ModelBase subtype
			// throws InvalidCastException before anything is written.
			data.ModelDemandeIntervention sqlServerProvider = (data.ModelDemandeIntervention)sqlServerChildObject;
			base.SQLServerConverter(sqlServerProvider);
			sqlServerProvider.Numero = Numero;
			sqlServerProvider.CodeExterne = CodeExterne;
			sqlServerProvider.DescriptifDemande = DescriptifDemande;
			sqlServerProvider.Reponse = Reponse;
			sqlServerProvider.CodeParc = CodeParc;
			sqlServerProvider.ChargePrevu = ChargePrevu;
			sqlServerProvider.DebutReel = DebutReel;
			sqlServerProvider.FinReel = FinReel;
			sqlServerProvider.DebutDemande = DebutDemande;
			sqlServerProvider.FinDemande = FinDemande;
			sqlServerProvider.TypeMaintenanceId = TypeMaintenanceId;
			sqlServerProvider.SousTypeMaintenanceId = SousTypeMaintenanceId;
			sqlServerProvider.NatureTechniqueId = NatureTechniqueId;
			sqlServerProvider.SpecialiteId = SpecialiteId;
			sqlServerProvider.CommentaireInterne = CommentaireInterne;
			sqlServerProvider.PrioriteId = PrioriteId;
			sqlServerProvider.StatutId = StatutId;
			sqlServerProvider.SousStatutId = SousStatutId;
			// A null timestamp read from SQLite is written back as null, so the model's nullable
			// fields stay in step with the row.
			sqlServerProvider.DICREEE_Quand = DICREEE_Quand;
			sqlServerProvider.DIENVOYEE_Quand = DIENVOYEE_Quand;
			sqlServerProvider.DIAVALIDER_Quand = DIAVALIDER_Quand;
			sqlServerProvider.DIVALIDEE_Quand = DIVALIDEE_Quand;
			sqlServerProvider.DIPRISEENCOMPTE_Quand = DIPRISEENCOMPTE_Quand;
			sqlServerProvider.DIREFUSEE_Quand = DIREFUSEE_Quand;
			sqlServerProvider.DIENCOURS_Quand = DIENCOURS_Quand;
			sqlServerProvider.DIABANDONNEE_Quand = DIABANDONNEE_Quand;
			sqlServerProvider.DITERMINEE_Quand = DITERMINEE_Quand;
			sqlServerProvider.DIHISTORISEE_Quand = DIHISTORISEE_Quand;
			sqlServerProvider.AdresseId = AdresseId;
			sqlServerProvider.ParcId = ParcId;
			sqlServerProvider.DemandeurId = DemandeurId;
			sqlServerProvider.Interlocuteur = Interlocuteur;
			sqlServerProvider.DestinataireId = DestinataireId;
			sqlServerProvider.SectionBudgetaireId = SectionBudgetaireId;
			sqlServerProvider.ZoneAstreinteId = ZoneAstreinteId;
			sqlServerProvider.AlerteArret = AlerteArret;
			sqlServerProvider.NoteSatisfaction = NoteSatisfaction;
			sqlServerProvider.RefExterne = RefExterne;
			sqlServerProvider.DateTransfert = DateTransfert;
		}
		
	}
}
