/*
 * Holds an editable copy of a LivraisonAchat entity as properties that a screen can bind to. The
 * base class receives the entity in Init. BindToView copies the entity's values out into the
 * properties, and BindToEntity writes the edited properties back onto Entity. Each referenced
 * record is carried as two properties: an id, which is edited and written back, and a label, which
 * is only read for display. CheckMandatory uses the Personnalisation settings to report whether
 * every field marked as required has a value.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;

namespace evrenix.mobility.Touch.ViewModels
{
    public class LivraisonAchatViewModel : EntityViewModel<LivraisonAchat>
    {
        #region Fields
        /// <summary>
        /// A field ending in Libelle holds the display label of a referenced record, and the field
        /// of the same name without it holds that record's id. BindToView fills both, but
        /// BindToEntity reads only the id.
        /// </summary>
        private string _fournisseurLibelle;
		private string _fournisseur;
		private string _referenceBL;
		/// <summary>
		/// DateTime fields start at DateTime.MinValue, year 1, which CheckMandatory treats as not
		/// filled in.
		/// </summary>
		private DateTime _dateLivraison;
		private string _note;
		private string _receptionneurLibelle;
		private string _receptionneur;
		private string _statutLibelle;
		private string _statut;
		private string _sousStatutLibelle;
		private string _sousStatut;
		private bool _retour;
		private string _refExterne;
		private DateTime _dateTransfert;
		private string _deviseLibelle;
		private string _devise;
		private string _siteGestionnaireLibelle;
		private string _siteGestionnaire;
		/// <summary>
		/// Decimal fields start at zero, which CheckMandatory counts as missing when the field is
		/// required.
		/// </summary>
		private decimal _montant;
		private decimal _montantDevise;
		private decimal _tauxDevise;
		private string _lIVAVALIDEE_QuiLibelle;
		private string _lIVAVALIDEE_Qui;
		private string _lIVACREEE_QuiLibelle;
		private string _lIVACREEE_Qui;
		private string _lIVASOLDM_QuiLibelle;
		private string _lIVASOLDM_Qui;
		private string _lIVASOLDF_QuiLibelle;
		private string _lIVASOLDF_Qui;
		private DateTime _dateDerniereSynchro;
		private string _libelle;
		#endregion

		#region Properties

        /// <summary>
        /// Decides which fields CheckMandatory requires. It must stay non-null, because
        /// CheckMandatory dereferences it for every field without a null check.
        /// </summary>
        public PersonnalisationLivraisonAchat Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }
        public string FournisseurLibelle { get => _fournisseurLibelle; set => SetProperty(ref _fournisseurLibelle, value); }
		public string Fournisseur { get => _fournisseur; set => SetProperty(ref _fournisseur, value); }
		public string ReferenceBL { get => _referenceBL; set => SetProperty(ref _referenceBL, value); }
		public DateTime DateLivraison { get => _dateLivraison; set => SetProperty(ref _dateLivraison, value); }
		public string Note { get => _note; set => SetProperty(ref _note, value); }
		public string ReceptionneurLibelle { get => _receptionneurLibelle; set => SetProperty(ref _receptionneurLibelle, value); }
		public string Receptionneur { get => _receptionneur; set => SetProperty(ref _receptionneur, value); }
		public string StatutLibelle { get => _statutLibelle; set => SetProperty(ref _statutLibelle, value); }
		public string Statut { get => _statut; set => SetProperty(ref _statut, value); }
		public string SousStatutLibelle { get => _sousStatutLibelle; set => SetProperty(ref _sousStatutLibelle, value); }
		public string SousStatut { get => _sousStatut; set => SetProperty(ref _sousStatut, value); }
		public bool Retour { get => _retour; set => SetProperty(ref _retour, value); }
		public string RefExterne { get => _refExterne; set => SetProperty(ref _refExterne, value); }
		public DateTime DateTransfert { get => _dateTransfert; set => SetProperty(ref _dateTransfert, value); }
		public string DeviseLibelle { get => _deviseLibelle; set => SetProperty(ref _deviseLibelle, value); }
		public string Devise { get => _devise; set => SetProperty(ref _devise, value); }
		public string SiteGestionnaireLibelle { get => _siteGestionnaireLibelle; set => SetProperty(ref _siteGestionnaireLibelle, value); }
		public string SiteGestionnaire { get => _siteGestionnaire; set => SetProperty(ref _siteGestionnaire, value); }
		public decimal Montant { get => _montant; set => SetProperty(ref _montant, value); }
		public decimal MontantDevise { get => _montantDevise; set => SetProperty(ref _montantDevise, value); }
		public decimal TauxDevise { get => _tauxDevise; set => SetProperty(ref _tauxDevise, value); }
		public string LIVAVALIDEE_QuiLibelle { get => _lIVAVALIDEE_QuiLibelle; set => SetProperty(ref _lIVAVALIDEE_QuiLibelle, value); }
		public string LIVAVALIDEE_Qui { get => _lIVAVALIDEE_Qui; set => SetProperty(ref _lIVAVALIDEE_Qui, value); }
		public string LIVACREEE_QuiLibelle { get => _lIVACREEE_QuiLibelle; set => SetProperty(ref _lIVACREEE_QuiLibelle, value); }
		public string LIVACREEE_Qui { get => _lIVACREEE_Qui; set => SetProperty(ref _lIVACREEE_Qui, value); }
		public string LIVASOLDM_QuiLibelle { get => _lIVASOLDM_QuiLibelle; set => SetProperty(ref _lIVASOLDM_QuiLibelle, value); }
		public string LIVASOLDM_Qui { get => _lIVASOLDM_Qui; set => SetProperty(ref _lIVASOLDM_Qui, value); }
		public string LIVASOLDF_QuiLibelle { get => _lIVASOLDF_QuiLibelle; set => SetProperty(ref _lIVASOLDF_QuiLibelle, value); }
		public string LIVASOLDF_Qui { get => _lIVASOLDF_Qui; set => SetProperty(ref _lIVASOLDF_Qui, value); }
		public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
		public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }

	
        /// <summary>
        /// The field initializer ensures Personnalisation already holds a default instance before
        /// any caller assigns one.
        /// </summary>
        PersonnalisationLivraisonAchat _personnalisation = new PersonnalisationLivraisonAchat();
		#endregion
		///
		/// <inheritdoc />
		///
		public override Task Init(LivraisonAchat dao)
        {
            // Delegates unchanged to the base Init and returns its task, so awaiting this awaits
            // the base work.
            return base.Init(dao);
        }

        ///
        /// <inheritdoc />
        ///
        public override void BindToView()
        {
            // Without an entity, the properties keep whatever values they already hold instead of
            // being reset.
            if (Entity != null)
            {
				// A missing reference gives an empty label rather than null. For example, with no
				// Fournisseur, FournisseurLibelle becomes "" while Fournisseur still takes
				// whatever FournisseurId holds.
				FournisseurLibelle = Entity.Fournisseur?.Libelle ?? "";
				Fournisseur = Entity.FournisseurId;
				ReferenceBL = Entity.ReferenceBL;
				DateLivraison = Entity.DateLivraison;
				Note = Entity.Note;
				ReceptionneurLibelle = Entity.Receptionneur?.Libelle ?? "";
				Receptionneur = Entity.ReceptionneurId;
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
				LIVAVALIDEE_QuiLibelle = Entity.LIVAVALIDEE_Qui?.Libelle ?? "";
				LIVAVALIDEE_Qui = Entity.LIVAVALIDEE_QuiId;
				LIVACREEE_QuiLibelle = Entity.LIVACREEE_Qui?.Libelle ?? "";
				LIVACREEE_Qui = Entity.LIVACREEE_QuiId;
				LIVASOLDM_QuiLibelle = Entity.LIVASOLDM_Qui?.Libelle ?? "";
				LIVASOLDM_Qui = Entity.LIVASOLDM_QuiId;
				LIVASOLDF_QuiLibelle = Entity.LIVASOLDF_Qui?.Libelle ?? "";
				LIVASOLDF_Qui = Entity.LIVASOLDF_QuiId;
				DateDerniereSynchro = Entity.DateDerniereSynchro;
				Libelle = Entity.Libelle;
            }
        }

        ///
        /// <inheritdoc />
        ///
        public override void BindToEntity()
        {
            // Like BindToView, this does nothing when Entity is null, so edits made to the
            // properties are not kept anywhere else.
            if (Entity != null)
            {
				// Each reference is rebuilt from its id through DomainObjectFactory. The Libelle
				// properties are not written back, so changing only a label leaves the entity
				// unchanged.
				Entity.Fournisseur = DomainObjectFactory.GetObject<dao.Etablissement>(Fournisseur);
				Entity.ReferenceBL = ReferenceBL;
				Entity.DateLivraison = DateLivraison;
				Entity.Note = Note;
				Entity.Receptionneur = DomainObjectFactory.GetObject<dao.Personne>(Receptionneur);
				Entity.Statut = DomainObjectFactory.GetObject<Statut>(Statut);
				Entity.SousStatut = DomainObjectFactory.GetObject<SousStatut>(SousStatut);
				// Scalar values are copied across directly, including the dates and amounts whose
				// emptiness CheckMandatory judges.
				Entity.Retour = Retour;
				Entity.RefExterne = RefExterne;
				Entity.DateTransfert = DateTransfert;
				Entity.Devise = DomainObjectFactory.GetObject<Devise>(Devise);
				Entity.SiteGestionnaire = DomainObjectFactory.GetObject<dao.Etablissement>(SiteGestionnaire);
				Entity.Montant = Montant;
				Entity.MontantDevise = MontantDevise;
				Entity.TauxDevise = TauxDevise;
				Entity.LIVAVALIDEE_Qui = DomainObjectFactory.GetObject<dao.Personne>(LIVAVALIDEE_Qui);
				Entity.LIVACREEE_Qui = DomainObjectFactory.GetObject<dao.Personne>(LIVACREEE_Qui);
				Entity.LIVASOLDM_Qui = DomainObjectFactory.GetObject<dao.Personne>(LIVASOLDM_Qui);
				Entity.LIVASOLDF_Qui = DomainObjectFactory.GetObject<dao.Personne>(LIVASOLDF_Qui);
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;
            }
        }

        /// <summary>
        /// Checks the fields in a fixed order and returns false at the first required one found
        /// empty, or true when none is missing. The result does not say which field failed. Retour
        /// has no check at all.
        /// </summary>
        public bool CheckMandatory()
        {
			// Strings count as empty only when null or "", so a value of " " passes. Dates count
			// as empty when their year is 1901 or earlier, so year 1 and year 1901 fail and year
			// 1902 passes. Amounts and the rate count as empty at zero or below, so a required
			// Montant of 0 or -5 fails and 0.01 passes.
			if (Personnalisation.Fournisseur.Required && string.IsNullOrEmpty(Fournisseur)) return false;
			else if (Personnalisation.ReferenceBL.Required && string.IsNullOrEmpty(ReferenceBL)) return false;
			else if (Personnalisation.DateLivraison.Required && DateLivraison.Year <= 1901) return false;
			else if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note)) return false;
			else if (Personnalisation.Receptionneur.Required && string.IsNullOrEmpty(Receptionneur)) return false;
			else if (Personnalisation.Statut.Required && string.IsNullOrEmpty(Statut)) return false;
			else if (Personnalisation.SousStatut.Required && string.IsNullOrEmpty(SousStatut)) return false;
			else if (Personnalisation.RefExterne.Required && string.IsNullOrEmpty(RefExterne)) return false;
			else if (Personnalisation.DateTransfert.Required && DateTransfert.Year <= 1901) return false;
			else if (Personnalisation.Devise.Required && string.IsNullOrEmpty(Devise)) return false;
			else if (Personnalisation.SiteGestionnaire.Required && string.IsNullOrEmpty(SiteGestionnaire)) return false;
			else if (Personnalisation.Montant.Required && Montant <= 0M) return false;
			else if (Personnalisation.MontantDevise.Required && MontantDevise <= 0M) return false;
			else if (Personnalisation.TauxDevise.Required && TauxDevise <= 0M) return false;
			else if (Personnalisation.LIVAVALIDEE_Qui.Required && string.IsNullOrEmpty(LIVAVALIDEE_Qui)) return false;
			else if (Personnalisation.LIVACREEE_Qui.Required && string.IsNullOrEmpty(LIVACREEE_Qui)) return false;
			else if (Personnalisation.LIVASOLDM_Qui.Required && string.IsNullOrEmpty(LIVASOLDM_Qui)) return false;
			else if (Personnalisation.LIVASOLDF_Qui.Required && string.IsNullOrEmpty(LIVASOLDF_Qui)) return false;
			else if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901) return false;
			else if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;
			else return true;
        }
    }
}
