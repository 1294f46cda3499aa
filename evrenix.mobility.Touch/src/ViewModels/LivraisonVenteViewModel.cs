/*
 * Holds an editable copy of one LivraisonVente record for the screen and validates it against
 * per-field requirements. BindToView copies the entity into bindable properties and splits each
 * related record into a Libelle label and an Id string. The related records are the status, the
 * sub-status, the currency, the managing site and the three LIVV..._Qui references. BindToEntity
 * copies the properties back and rebuilds each related record from its Id with
 * DomainObjectFactory. CheckMandatory tests the current property values, not the entity, against
 * the Required flags in Personnalisation. The bind methods do nothing while Entity is null.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;

namespace evrenix.mobility.Touch.ViewModels
{
	public class LivraisonVenteViewModel : EntityViewModel<LivraisonVente>
	{
		/// <summary>
		/// Starts as a fresh instance so CheckMandatory can run before any settings are assigned.
		/// It must stay non-null because every check reads from it.
		/// </summary>
		private PersonnalisationLivraisonVente _personnalisation = new PersonnalisationLivraisonVente();
		public PersonnalisationLivraisonVente Personnalisation { get => _personnalisation;
			set => SetProperty(ref _personnalisation, value, null, nameof(Personnalisation)); }

		private string _referenceBL;
		public string ReferenceBL { get => _referenceBL;
			set => SetProperty(ref _referenceBL, value, null, nameof(ReferenceBL)); }
		
		private DateTime _dateLivraison;
		public DateTime DateLivraison { get => _dateLivraison;
			set => SetProperty(ref _dateLivraison, value, null, nameof(DateLivraison)); }
		
		private string _note;
		public string Note { get => _note;
			set => SetProperty(ref _note, value, null, nameof(Note)); }
		
		private string _statutLibelle;
		public string StatutLibelle { get => _statutLibelle;
			set => SetProperty(ref _statutLibelle, value, null, nameof(StatutLibelle)); }
		
		private string _statut;
		public string Statut { get => _statut;
			set => SetProperty(ref _statut, value, null, nameof(Statut)); }
		
		private string _sousStatutLibelle;
		public string SousStatutLibelle { get => _sousStatutLibelle;
			set => SetProperty(ref _sousStatutLibelle, value, null, nameof(SousStatutLibelle)); }
		
		private string _sousStatut;
		public string SousStatut { get => _sousStatut;
			set => SetProperty(ref _sousStatut, value, null, nameof(SousStatut)); }
		
		/// <summary>
		/// Retour has no test in CheckMandatory, so its value never makes the check fail.
		/// </summary>
		private bool _retour;
		public bool Retour { get => _retour;
			set => SetProperty(ref _retour, value, null, nameof(Retour)); }
		
		private string _refExterne;
		public string RefExterne { get => _refExterne;
			set => SetProperty(ref _refExterne, value, null, nameof(RefExterne)); }
		
		private DateTime _dateTransfert;
		public DateTime DateTransfert { get => _dateTransfert;
			set => SetProperty(ref _dateTransfert, value, null, nameof(DateTransfert)); }
		
		private string _deviseLibelle;
		public string DeviseLibelle { get => _deviseLibelle;
			set => SetProperty(ref _deviseLibelle, value, null, nameof(DeviseLibelle)); }
		
		private string _devise;
		public string Devise { get => _devise;
			set => SetProperty(ref _devise, value, null, nameof(Devise)); }
		
		private string _siteGestionnaireLibelle;
		public string SiteGestionnaireLibelle { get => _siteGestionnaireLibelle;
			set => SetProperty(ref _siteGestionnaireLibelle, value, null, nameof(SiteGestionnaireLibelle)); }
		
		private string _siteGestionnaire;
		public string SiteGestionnaire { get => _siteGestionnaire;
			set => SetProperty(ref _siteGestionnaire, value, null, nameof(SiteGestionnaire)); }
		
		/// <summary>
		/// Montant, MontantDevise and TauxDevise are copied independently, and nothing here derives
		/// one from the others. When a field is marked Required, CheckMandatory only asks that it
		/// be above zero.
		/// </summary>
		private decimal _montant;
		public decimal Montant { get => _montant;
			set => SetProperty(ref _montant, value, null, nameof(Montant)); }
		
		private decimal _montantDevise;
		public decimal MontantDevise { get => _montantDevise;
			set => SetProperty(ref _montantDevise, value, null, nameof(MontantDevise)); }
		
		private decimal _tauxDevise;
		public decimal TauxDevise { get => _tauxDevise;
			set => SetProperty(ref _tauxDevise, value, null, nameof(TauxDevise)); }
		
		/// <summary>
		/// The three LIVV..._Qui pairs follow the label/Id pattern; only the Id half is written
		/// back and checked.
		/// </summary>
		private string _lIVVVALIDEE_QuiLibelle;
		public string LIVVVALIDEE_QuiLibelle { get => _lIVVVALIDEE_QuiLibelle;
			set => SetProperty(ref _lIVVVALIDEE_QuiLibelle, value, null, nameof(LIVVVALIDEE_QuiLibelle)); }
		
		private string _lIVVVALIDEE_Qui;
		public string LIVVVALIDEE_Qui { get => _lIVVVALIDEE_Qui;
			set => SetProperty(ref _lIVVVALIDEE_Qui, value, null, nameof(LIVVVALIDEE_Qui)); }
		
		private string _lIVVCREEE_QuiLibelle;
		public string LIVVCREEE_QuiLibelle { get => _lIVVCREEE_QuiLibelle;
			set => SetProperty(ref _lIVVCREEE_QuiLibelle, value, null, nameof(LIVVCREEE_QuiLibelle)); }
		
		private string _lIVVCREEE_Qui;
		public string LIVVCREEE_Qui { get => _lIVVCREEE_Qui;
			set => SetProperty(ref _lIVVCREEE_Qui, value, null, nameof(LIVVCREEE_Qui)); }
		
		private string _lIVVSOLDM_QuiLibelle;
		public string LIVVSOLDM_QuiLibelle { get => _lIVVSOLDM_QuiLibelle;
			set => SetProperty(ref _lIVVSOLDM_QuiLibelle, value, null, nameof(LIVVSOLDM_QuiLibelle)); }
		
		private string _lIVVSOLDM_Qui;
		public string LIVVSOLDM_Qui { get => _lIVVSOLDM_Qui;
			set => SetProperty(ref _lIVVSOLDM_Qui, value, null, nameof(LIVVSOLDM_Qui)); }
		
		private DateTime _dateDerniereSynchro;
		public DateTime DateDerniereSynchro { get => _dateDerniereSynchro;
			set => SetProperty(ref _dateDerniereSynchro, value, null, nameof(DateDerniereSynchro)); }
		
		private string _libelle;
		public string Libelle { get => _libelle;
			set => SetProperty(ref _libelle, value, null, nameof(Libelle)); }
	

		/// <summary>
		/// Defers entirely to the base initialisation.
		/// </summary>
		public override Task Init(LivraisonVente dao)
		{
			return base.Init(dao);
		}

		/// <summary>
		/// Copies each entity field into its property. For related records, the label is read
		/// through ?. and ??, so a null record or a null Libelle yields "". The Id comes straight
		/// from the entity's ...Id field, so the two can disagree when only the Id is set.
		/// </summary>
		public override void BindToView()
		{
			if(Entity != null)
			{
				ReferenceBL = Entity.ReferenceBL;
				DateLivraison = Entity.DateLivraison;
				Note = Entity.Note;
				StatutLibelle = Entity.Statut?.Libelle ?? "";
				Statut = Entity.StatutId;
				SousStatutLibelle = Entity.SousStatut?.Libelle ?? "";
				SousStatut = Entity.SousStatutId;
				Retour = Entity.Retour;
				RefExterne = Entity.RefExterne;
				DateTransfert = Entity.DateTransfert;
				DeviseLibelle = Entity.Devise?.Libelle ?? "";
				Devise = Entity.DeviseId;
				SiteGestionnaireLibelle = Entity.SiteGestionnaire?.Libelle ?? "";
				SiteGestionnaire = Entity.SiteGestionnaireId;
				Montant = Entity.Montant;
				MontantDevise = Entity.MontantDevise;
				TauxDevise = Entity.TauxDevise;
				LIVVVALIDEE_QuiLibelle = Entity.LIVVVALIDEE_Qui?.Libelle ?? "";
				LIVVVALIDEE_Qui = Entity.LIVVVALIDEE_QuiId;
				LIVVCREEE_QuiLibelle = Entity.LIVVCREEE_Qui?.Libelle ?? "";
				LIVVCREEE_Qui = Entity.LIVVCREEE_QuiId;
				LIVVSOLDM_QuiLibelle = Entity.LIVVSOLDM_Qui?.Libelle ?? "";
				LIVVSOLDM_Qui = Entity.LIVVSOLDM_QuiId;
				DateDerniereSynchro = Entity.DateDerniereSynchro;
				Libelle = Entity.Libelle;
			}
			 
					}

		/// <summary>
		/// Assigns the properties back to Entity. Each related record becomes whatever
		/// DomainObjectFactory.GetObject returns for the held Id. Editing Statut, Devise or another
		/// Id property before this call is therefore how the entity is pointed at a different
		/// record. The ...Libelle properties are ignored here.
		/// </summary>
		public override void BindToEntity()
		{
			if(Entity != null)
			{
				Entity.ReferenceBL = ReferenceBL;
				Entity.DateLivraison = DateLivraison;
				Entity.Note = Note;
				Entity.Statut = DomainObjectFactory.GetObject<Statut>(Statut);
				Entity.SousStatut = DomainObjectFactory.GetObject<SousStatut>(SousStatut);
				Entity.Retour = Retour;
				Entity.RefExterne = RefExterne;
				Entity.DateTransfert = DateTransfert;
				Entity.Devise = DomainObjectFactory.GetObject<Devise>(Devise);
				// SiteGestionnaire is rebuilt as a dao.Etablissement, and the three LIVV..._Qui
				// values below are rebuilt as dao.Personne.
				Entity.SiteGestionnaire = DomainObjectFactory.GetObject<dao.Etablissement>(SiteGestionnaire);
				Entity.Montant = Montant;
				Entity.MontantDevise = MontantDevise;
				Entity.TauxDevise = TauxDevise;
				Entity.LIVVVALIDEE_Qui = DomainObjectFactory.GetObject<dao.Personne>(LIVVVALIDEE_Qui);
				Entity.LIVVCREEE_Qui = DomainObjectFactory.GetObject<dao.Personne>(LIVVCREEE_Qui);
				Entity.LIVVSOLDM_Qui = DomainObjectFactory.GetObject<dao.Personne>(LIVVSOLDM_Qui);
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;
			}
			 
					}
		
		 /// <summary>
		 /// Returns false at the first Required field that is empty and true when all pass. Strings
		 /// fail when null or "" (whitespace passes), and decimals fail when zero or below. Dates
		 /// fail when their year is 1901 or earlier, which includes the default DateTime. Example:
		 /// DateLivraison left at its default has year 1, so a required DateLivraison returns false
		 /// even if later fields are filled.
		 /// </summary>
		 public bool CheckMandatory()
		 {
				if (Personnalisation.ReferenceBL.Required && string.IsNullOrEmpty(ReferenceBL)) return false;
				if (Personnalisation.DateLivraison.Required && !(DateLivraison.Year > 1901)) return false;
				if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note)) return false;
				if (Personnalisation.Statut.Required && string.IsNullOrEmpty(Statut)) return false;
				if (Personnalisation.SousStatut.Required && string.IsNullOrEmpty(SousStatut)) return false;
				if (Personnalisation.RefExterne.Required && string.IsNullOrEmpty(RefExterne)) return false;
				if (Personnalisation.DateTransfert.Required && !(DateTransfert.Year > 1901)) return false;
				if (Personnalisation.Devise.Required && string.IsNullOrEmpty(Devise)) return false;
				if (Personnalisation.SiteGestionnaire.Required && string.IsNullOrEmpty(SiteGestionnaire)) return false;
				// A Montant of exactly 0 fails when required, the same as a negative one.
				if (Personnalisation.Montant.Required && Montant <= 0) return false;
				if (Personnalisation.MontantDevise.Required && MontantDevise <= 0) return false;
				if (Personnalisation.TauxDevise.Required && TauxDevise <= 0) return false;
				if (Personnalisation.LIVVVALIDEE_Qui.Required && string.IsNullOrEmpty(LIVVVALIDEE_Qui)) return false;
				if (Personnalisation.LIVVCREEE_Qui.Required && string.IsNullOrEmpty(LIVVCREEE_Qui)) return false;
				if (Personnalisation.LIVVSOLDM_Qui.Required && string.IsNullOrEmpty(LIVVSOLDM_Qui)) return false;
				if (Personnalisation.DateDerniereSynchro.Required && !(DateDerniereSynchro.Year > 1901)) return false;
				if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;
				return true;
		}
 
	}
}
