/*
 * Keeps a ModelDevis record as a SQLite row and converts it both ways. SQLiteConverter copies a
 * data.ModelDevis into this row, and SQLServerConverter copies the row into a model the caller
 * supplies. Each method casts the argument, hands it to SQLiteModelBase's converter, then assigns
 * every type-specific property one to one. Both methods must list the same properties for a round
 * trip to return the original values.
 */
using System;
using evrenix.mobility.UIKit;
using SQLite;

namespace SQLite
{
    /// <summary>
    /// Each public property becomes a column through sqlite-net's default mapping. The conversions
    /// run through the two overrides below.
    /// </summary>
    public class SQLiteModelDevis : SQLiteModelBase
    {
		public String Code { get; set; }
		public String CommentaireDebut { get; set; }
		public String CommentaireFin { get; set; }
		/// <summary>
		/// Non-nullable, so an unset value is DateTime.MinValue, not null. Only the four _Quand
		/// fields below can hold null.
		/// </summary>
		public DateTime DateRelance { get; set; }
		public DateTime DateValidite { get; set; }
		public String ImputationsCodeParc { get; set; }
		/// <summary>
		/// The four Montant values and TauxDevise are copied independently. Neither converter
		/// derives one from another; for example, MontantTTC is not recomputed from Montant and
		/// TauxDevise.
		/// </summary>
		public decimal Montant { get; set; }
		public decimal MontantTTC { get; set; }
		public decimal MontantDevise { get; set; }
		public decimal MontantDeviseTTC { get; set; }
		public String Note { get; set; }
		public String NoteAcceptation { get; set; }
		public String NumCommande { get; set; }
		public decimal TauxDevise { get; set; }
		public String ClientId { get; set; }
		public String CauseRefusId { get; set; }
		public String ConditionsPaiementId { get; set; }
		public String ModeReglementId { get; set; }
		public String IncotermId { get; set; }
		public String DeviseId { get; set; }
		public String OpportuniteId { get; set; }
		public String TypeDevisId { get; set; }
		public String StatutId { get; set; }
		public String SousStatutId { get; set; }
		public String InterlocuteurId { get; set; }
		public String VendeurId { get; set; }
		public String ServiceEquipeVendeurId { get; set; }
		/// <summary>
		/// An int copied unchanged. 0 is also what a row holds when the source never set it.
		/// </summary>
		public int Indice { get; set; }
		/// <summary>
		/// Nullable timestamps: a null passes through both conversions unchanged.
		/// </summary>
		public DateTime? DEVCREE_Quand { get; set; }
		public DateTime? DEVENVOYE_Quand { get; set; }
		public DateTime? DEVACCEPTE_Quand { get; set; }
		public DateTime? DEVREFUSE_Quand { get; set; }
		public String RefExterne { get; set; }

		/// <summary>
		/// Fills this row from a model. Another ModelBase subtype throws InvalidCastException at
		/// the cast, before any property of this row changes.
		/// </summary>
		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
			
			data.ModelDevis sqlServerProvider = (data.ModelDevis)sqlServerChildObject;
			base.SQLiteConverter(sqlServerProvider);
			Code = sqlServerProvider.Code;
			CommentaireDebut = sqlServerProvider.CommentaireDebut;
			CommentaireFin = sqlServerProvider.CommentaireFin;
			DateRelance = sqlServerProvider.DateRelance;
			DateValidite = sqlServerProvider.DateValidite;
			ImputationsCodeParc = sqlServerProvider.ImputationsCodeParc;
			Montant = sqlServerProvider.Montant;
			MontantTTC = sqlServerProvider.MontantTTC;
			MontantDevise = sqlServerProvider.MontantDevise;
			MontantDeviseTTC = sqlServerProvider.MontantDeviseTTC;
			Note = sqlServerProvider.Note;
			NoteAcceptation = sqlServerProvider.NoteAcceptation;
			NumCommande = sqlServerProvider.NumCommande;
			TauxDevise = sqlServerProvider.TauxDevise;
			ClientId = sqlServerProvider.ClientId;
			CauseRefusId = sqlServerProvider.CauseRefusId;
			ConditionsPaiementId = sqlServerProvider.ConditionsPaiementId;
			ModeReglementId = sqlServerProvider.ModeReglementId;
			IncotermId = sqlServerProvider.IncotermId;
			DeviseId = sqlServerProvider.DeviseId;
			OpportuniteId = sqlServerProvider.OpportuniteId;
			TypeDevisId = sqlServerProvider.TypeDevisId;
			StatutId = sqlServerProvider.StatutId;
			SousStatutId = sqlServerProvider.SousStatutId;
			InterlocuteurId = sqlServerProvider.InterlocuteurId;
			VendeurId = sqlServerProvider.VendeurId;
			ServiceEquipeVendeurId = sqlServerProvider.ServiceEquipeVendeurId;
			Indice = sqlServerProvider.Indice;
			DEVCREE_Quand = sqlServerProvider.DEVCREE_Quand;
			DEVENVOYE_Quand = sqlServerProvider.DEVENVOYE_Quand;
			DEVACCEPTE_Quand = sqlServerProvider.DEVACCEPTE_Quand;
			DEVREFUSE_Quand = sqlServerProvider.DEVREFUSE_Quand;
			RefExterne = sqlServerProvider.RefExterne;
		}
		
		/// <summary>
		/// Writes into the given model in place. Model properties assigned neither here nor by the
		/// base converter keep their current values.
		/// </summary>
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
			// A wrong subtype throws InvalidCastException here, before anything is written into
			// the model.
			data.ModelDevis sqlServerProvider = (data.ModelDevis)sqlServerChildObject;
			base.SQLServerConverter(sqlServerProvider);
			sqlServerProvider.Code = Code;
			sqlServerProvider.CommentaireDebut = CommentaireDebut;
			sqlServerProvider.CommentaireFin = CommentaireFin;
			sqlServerProvider.DateRelance = DateRelance;
			sqlServerProvider.DateValidite = DateValidite;
			sqlServerProvider.ImputationsCodeParc = ImputationsCodeParc;
			sqlServerProvider.Montant = Montant;
			sqlServerProvider.MontantTTC = MontantTTC;
			sqlServerProvider.MontantDevise = MontantDevise;
			sqlServerProvider.MontantDeviseTTC = MontantDeviseTTC;
			sqlServerProvider.Note = Note;
			sqlServerProvider.NoteAcceptation = NoteAcceptation;
			sqlServerProvider.NumCommande = NumCommande;
			sqlServerProvider.TauxDevise = TauxDevise;
			sqlServerProvider.ClientId = ClientId;
			sqlServerProvider.CauseRefusId = CauseRefusId;
			sqlServerProvider.ConditionsPaiementId = ConditionsPaiementId;
			sqlServerProvider.ModeReglementId = ModeReglementId;
			sqlServerProvider.IncotermId = IncotermId;
			sqlServerProvider.DeviseId = DeviseId;
			sqlServerProvider.OpportuniteId = OpportuniteId;
			sqlServerProvider.TypeDevisId = TypeDevisId;
			sqlServerProvider.StatutId = StatutId;
			sqlServerProvider.SousStatutId = SousStatutId;
			sqlServerProvider.InterlocuteurId = InterlocuteurId;
			sqlServerProvider.VendeurId = VendeurId;
			sqlServerProvider.ServiceEquipeVendeurId = ServiceEquipeVendeurId;
			sqlServerProvider.Indice = Indice;
			sqlServerProvider.DEVCREE_Quand = DEVCREE_Quand;
			sqlServerProvider.DEVENVOYE_Quand = DEVENVOYE_Quand;
			sqlServerProvider.DEVACCEPTE_Quand = DEVACCEPTE_Quand;
			sqlServerProvider.DEVREFUSE_Quand = DEVREFUSE_Quand;
			sqlServerProvider.RefExterne = RefExterne;
		}
		
	}
}
