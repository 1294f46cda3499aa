/*
 * Keeps an editable copy of one CommandeVente entity's fields and moves them between that entity
 * and a bound view. BindToView copies each entity value into a matching property; for each linked
 * record it copies the id and a display label. BindToEntity writes the properties back and turns
 * each id into a linked object through DomainObjectFactory. CheckMandatory tests the properties
 * against the Required flags in Personnalisation. All three methods work on the view model's own
 * properties, so edits reach the entity only when BindToEntity runs.
 */
using System; 
using Newtonsoft.Json;
using System.Threading.Tasks;
using evrenix.mobility.Engine;
using evrenix.mobility.UIKit;
using dao; 
using Xamarin.Forms;
using evrenix.mobility.Touch.ViewModels.Common;
using AsyncAwaitBestPractices.MVVM;

namespace evrenix.mobility.Touch.ViewModels
{
	/// <summary>
	/// Entity comes from the base class and is typed CommandeVente here. Each property setter goes
	/// through SetProperty. Until BindToView runs with a non-null Entity, strings are null,
	/// decimals 0, bools false and dates DateTime.MinValue (year 1).
	/// </summary>
	public class CommandeVenteViewModel : EntityViewModel<CommandeVente>
	{ 
		/// <summary>
		/// This starts as a fresh instance, so CheckMandatory can read its Required flags without
		/// any set-up call. If null is assigned through the setter, CheckMandatory throws
		/// NullReferenceException on its first test.
		/// </summary>
		private PersonnalisationCommandeVente _personnalisation= new PersonnalisationCommandeVente();
		public PersonnalisationCommandeVente Personnalisation
		{
		    get { return _personnalisation; }
		    set { SetProperty(ref _personnalisation, value); }
		} 

		/// <summary>
		/// Note is plain text copied in both directions, with no linked object behind it.
		/// </summary>
		string _note;
		public string Note
		{
		    get { return _note; }
		    set { SetProperty(ref _note, value); }
		}

		/// <summary>
		/// Each linked record is held as two properties. The Libelle one is only a label:
		/// BindToView fills it, but BindToEntity never reads it, so changing it alone changes
		/// nothing in the entity. The plain one, Statut below, holds the id that BindToEntity
		/// resolves. The same pattern runs through every pair down to CMDVSR_Qui.
		/// </summary>
		string _statutLibelle;
		public string StatutLibelle
		{
		    get { return _statutLibelle; }
		    set { SetProperty(ref _statutLibelle, value); }
		}

		/// <summary>
		/// This holds the id of the linked Statut. When Personnalisation.Statut is Required, a null
		/// or empty value here makes CheckMandatory fail.
		/// </summary>
		string _statut;
		public string Statut
		{
		    get { return _statut; }
		    set { SetProperty(ref _statut, value); }
		}

		string _sousStatutLibelle;
		public string SousStatutLibelle
		{
		    get { return _sousStatutLibelle; }
		    set { SetProperty(ref _sousStatutLibelle, value); }
		}

		string _sousStatut;
		public string SousStatut
		{
		    get { return _sousStatut; }
		    set { SetProperty(ref _sousStatut, value); }
		}

		string _refExterne;
		public string RefExterne
		{
		    get { return _refExterne; }
		    set { SetProperty(ref _refExterne, value); }
		}

		/// <summary>
		/// Neither this bool nor CommandeOuverte is tested by CheckMandatory, so a false value
		/// always passes.
		/// </summary>
		bool _controleQualite;
		public bool ControleQualite
		{
		    get { return _controleQualite; }
		    set { SetProperty(ref _controleQualite, value); }
		}

		bool _commandeOuverte;
		public bool CommandeOuverte
		{
		    get { return _commandeOuverte; }
		    set { SetProperty(ref _commandeOuverte, value); }
		}

		/// <summary>
		/// DateTime is a struct, so an unset date holds DateTime.MinValue rather than null.
		/// CheckMandatory treats any year before 1902 as unset.
		/// </summary>
		System.DateTime _dateTransfert;
		public System.DateTime DateTransfert
		{
		    get { return _dateTransfert; }
		    set { SetProperty(ref _dateTransfert, value); }
		}

		System.DateTime _dateLivraisonSouhaite;
		public System.DateTime DateLivraisonSouhaite
		{
		    get { return _dateLivraisonSouhaite; }
		    set { SetProperty(ref _dateLivraisonSouhaite, value); }
		}

		System.DateTime _dateLivraisonPrevue;
		public System.DateTime DateLivraisonPrevue
		{
		    get { return _dateLivraisonPrevue; }
		    set { SetProperty(ref _dateLivraisonPrevue, value); }
		}

		System.DateTime _dateDerniereImpression;
		public System.DateTime DateDerniereImpression
		{
		    get { return _dateDerniereImpression; }
		    set { SetProperty(ref _dateDerniereImpression, value); }
		}

		string _commentaireDebut;
		public string CommentaireDebut
		{
		    get { return _commentaireDebut; }
		    set { SetProperty(ref _commentaireDebut, value); }
		}

		string _commentaireFin;
		public string CommentaireFin
		{
		    get { return _commentaireFin; }
		    set { SetProperty(ref _commentaireFin, value); }
		}

		string _numeroCommandeClient;
		public string NumeroCommandeClient
		{
		    get { return _numeroCommandeClient; }
		    set { SetProperty(ref _numeroCommandeClient, value); }
		}

		/// <summary>
		/// When Required, CheckMandatory counts zero or a negative amount as missing. The same rule
		/// applies to MontantDevise and TauxDevise.
		/// </summary>
		decimal _montant;
		public decimal Montant
		{
		    get { return _montant; }
		    set { SetProperty(ref _montant, value); }
		}

		decimal _montantDevise;
		public decimal MontantDevise
		{
		    get { return _montantDevise; }
		    set { SetProperty(ref _montantDevise, value); }
		}

		/// <summary>
		/// This value is copied as it stands in both directions. No code here derives it from
		/// Montant or MontantDevise.
		/// </summary>
		decimal _tauxDevise;
		public decimal TauxDevise
		{
		    get { return _tauxDevise; }
		    set { SetProperty(ref _tauxDevise, value); }
		}

		string _responsableAffaireLibelle;
		public string ResponsableAffaireLibelle
		{
		    get { return _responsableAffaireLibelle; }
		    set { SetProperty(ref _responsableAffaireLibelle, value); }
		}

		string _responsableAffaire;
		public string ResponsableAffaire
		{
		    get { return _responsableAffaire; }
		    set { SetProperty(ref _responsableAffaire, value); }
		}

		string _interlocuteurTechniqueLibelle;
		public string InterlocuteurTechniqueLibelle
		{
		    get { return _interlocuteurTechniqueLibelle; }
		    set { SetProperty(ref _interlocuteurTechniqueLibelle, value); }
		}

		string _interlocuteurTechnique;
		public string InterlocuteurTechnique
		{
		    get { return _interlocuteurTechnique; }
		    set { SetProperty(ref _interlocuteurTechnique, value); }
		}

		string _interlocuteurAchatLibelle;
		public string InterlocuteurAchatLibelle
		{
		    get { return _interlocuteurAchatLibelle; }
		    set { SetProperty(ref _interlocuteurAchatLibelle, value); }
		}

		string _interlocuteurAchat;
		public string InterlocuteurAchat
		{
		    get { return _interlocuteurAchat; }
		    set { SetProperty(ref _interlocuteurAchat, value); }
		}

		string _commercialLibelle;
		public string CommercialLibelle
		{
		    get { return _commercialLibelle; }
		    set { SetProperty(ref _commercialLibelle, value); }
		}

		string _commercial;
		public string Commercial
		{
		    get { return _commercial; }
		    set { SetProperty(ref _commercial, value); }
		}

		string _deviseLibelle;
		public string DeviseLibelle
		{
		    get { return _deviseLibelle; }
		    set { SetProperty(ref _deviseLibelle, value); }
		}

		/// <summary>
		/// BindToEntity resolves this id as a Devise object.
		/// </summary>
		string _devise;
		public string Devise
		{
		    get { return _devise; }
		    set { SetProperty(ref _devise, value); }
		}

		string _incotermLibelle;
		public string IncotermLibelle
		{
		    get { return _incotermLibelle; }
		    set { SetProperty(ref _incotermLibelle, value); }
		}

		/// <summary>
		/// Unlike the other pairs, BindToEntity resolves this id as dao.CodeLibelle.
		/// </summary>
		string _incoterm;
		public string Incoterm
		{
		    get { return _incoterm; }
		    set { SetProperty(ref _incoterm, value); }
		}

		string _conditionsPaiementLibelle;
		public string ConditionsPaiementLibelle
		{
		    get { return _conditionsPaiementLibelle; }
		    set { SetProperty(ref _conditionsPaiementLibelle, value); }
		}

		string _conditionsPaiement;
		public string ConditionsPaiement
		{
		    get { return _conditionsPaiement; }
		    set { SetProperty(ref _conditionsPaiement, value); }
		}

		string _siteGestionnaireLibelle;
		public string SiteGestionnaireLibelle
		{
		    get { return _siteGestionnaireLibelle; }
		    set { SetProperty(ref _siteGestionnaireLibelle, value); }
		}

		/// <summary>
		/// BindToEntity resolves this id as dao.Etablissement, the same type used for
		/// AdresseLivraison and Client.
		/// </summary>
		string _siteGestionnaire;
		public string SiteGestionnaire
		{
		    get { return _siteGestionnaire; }
		    set { SetProperty(ref _siteGestionnaire, value); }
		}

		string _adresseLivraisonLibelle;
		public string AdresseLivraisonLibelle
		{
		    get { return _adresseLivraisonLibelle; }
		    set { SetProperty(ref _adresseLivraisonLibelle, value); }
		}

		string _adresseLivraison;
		public string AdresseLivraison
		{
		    get { return _adresseLivraison; }
		    set { SetProperty(ref _adresseLivraison, value); }
		}

		string _clientLibelle;
		public string ClientLibelle
		{
		    get { return _clientLibelle; }
		    set { SetProperty(ref _clientLibelle, value); }
		}

		string _client;
		public string Client
		{
		    get { return _client; }
		    set { SetProperty(ref _client, value); }
		}

		/// <summary>
		/// These five *_Qui pairs hold ids that BindToEntity resolves as dao.Personne. The same
		/// type is used for ResponsableAffaire, InterlocuteurTechnique, InterlocuteurAchat and
		/// Commercial.
		/// </summary>
		string _cMDVCREEE_QuiLibelle;
		public string CMDVCREEE_QuiLibelle
		{
		    get { return _cMDVCREEE_QuiLibelle; }
		    set { SetProperty(ref _cMDVCREEE_QuiLibelle, value); }
		}

		string _cMDVCREEE_Qui;
		public string CMDVCREEE_Qui
		{
		    get { return _cMDVCREEE_Qui; }
		    set { SetProperty(ref _cMDVCREEE_Qui, value); }
		}

		string _cMDVARE_QuiLibelle;
		public string CMDVARE_QuiLibelle
		{
		    get { return _cMDVARE_QuiLibelle; }
		    set { SetProperty(ref _cMDVARE_QuiLibelle, value); }
		}

		string _cMDVARE_Qui;
		public string CMDVARE_Qui
		{
		    get { return _cMDVARE_Qui; }
		    set { SetProperty(ref _cMDVARE_Qui, value); }
		}

		string _cMDVENCOUR_QuiLibelle;
		public string CMDVENCOUR_QuiLibelle
		{
		    get { return _cMDVENCOUR_QuiLibelle; }
		    set { SetProperty(ref _cMDVENCOUR_QuiLibelle, value); }
		}

		string _cMDVENCOUR_Qui;
		public string CMDVENCOUR_Qui
		{
		    get { return _cMDVENCOUR_Qui; }
		    set { SetProperty(ref _cMDVENCOUR_Qui, value); }
		}

		string _cMDVSM_QuiLibelle;
		public string CMDVSM_QuiLibelle
		{
		    get { return _cMDVSM_QuiLibelle; }
		    set { SetProperty(ref _cMDVSM_QuiLibelle, value); }
		}

		string _cMDVSM_Qui;
		public string CMDVSM_Qui
		{
		    get { return _cMDVSM_Qui; }
		    set { SetProperty(ref _cMDVSM_Qui, value); }
		}

		string _cMDVSR_QuiLibelle;
		public string CMDVSR_QuiLibelle
		{
		    get { return _cMDVSR_QuiLibelle; }
		    set { SetProperty(ref _cMDVSR_QuiLibelle, value); }
		}

		string _cMDVSR_Qui;
		public string CMDVSR_Qui
		{
		    get { return _cMDVSR_Qui; }
		    set { SetProperty(ref _cMDVSR_Qui, value); }
		}

		System.DateTime _dateDerniereSynchro;
		public System.DateTime DateDerniereSynchro
		{
		    get { return _dateDerniereSynchro; }
		    set { SetProperty(ref _dateDerniereSynchro, value); }
		}

		/// <summary>
		/// Libelle is the order's own label, not a linked record's. So unlike the paired *Libelle
		/// properties, BindToEntity writes it back.
		/// </summary>
		string _libelle;
		public string Libelle
		{
		    get { return _libelle; }
		    set { SetProperty(ref _libelle, value); }
		}

		/// <summary>
		/// This override adds nothing and returns the base task unchanged. Any work Init does,
		/// including how Entity gets set, happens in the base class.
		/// </summary>
		public override Task Init(CommandeVente dao)
		{
			return base.Init(dao);
		}

		/// <summary>
		/// Copies the entity into the properties, one assignment per property, in declaration
		/// order. Each assignment goes through its setter.
		/// </summary>
		public override void BindToView()
		{
			// With a null Entity the method does nothing, so the properties keep whatever values
			// they already had.
			if (Entity != null)
			{ 
				Note = Entity.Note;
				// The ?? "" keeps labels non-null. If Entity.Statut is null, or its Libelle is
				// null, StatutLibelle becomes "". The id is copied raw and may be null. The two
				// can disagree: a StatutId with no loaded Statut object gives an id with an empty
				// label, and CheckMandatory still passes it because it tests only the id.
				StatutLibelle = Entity.Statut?.Libelle??"";
				Statut = Entity.StatutId;
				SousStatutLibelle = Entity.SousStatut?.Libelle??"";
				SousStatut = Entity.SousStatutId;
				RefExterne = Entity.RefExterne;
				ControleQualite = Entity.ControleQualite;
				CommandeOuverte = Entity.CommandeOuverte;
				DateTransfert = Entity.DateTransfert;
				DateLivraisonSouhaite = Entity.DateLivraisonSouhaite;
				DateLivraisonPrevue = Entity.DateLivraisonPrevue;
				DateDerniereImpression = Entity.DateDerniereImpression;
				CommentaireDebut = Entity.CommentaireDebut;
				CommentaireFin = Entity.CommentaireFin;
				NumeroCommandeClient = Entity.NumeroCommandeClient;
				Montant = Entity.Montant;
				MontantDevise = Entity.MontantDevise;
				TauxDevise = Entity.TauxDevise;
				// Contact, currency, incoterm, payment, site, address and client pairs all follow
				// the same label-then-id order as Statut.
				ResponsableAffaireLibelle = Entity.ResponsableAffaire?.Libelle??"";
				ResponsableAffaire = Entity.ResponsableAffaireId;
				InterlocuteurTechniqueLibelle = Entity.InterlocuteurTechnique?.Libelle??"";
				InterlocuteurTechnique = Entity.InterlocuteurTechniqueId;
				InterlocuteurAchatLibelle = Entity.InterlocuteurAchat?.Libelle??"";
				InterlocuteurAchat = Entity.InterlocuteurAchatId;
				CommercialLibelle = Entity.Commercial?.Libelle??"";
				Commercial = Entity.CommercialId;
				DeviseLibelle = Entity.Devise?.Libelle??"";
				Devise = Entity.DeviseId;
				IncotermLibelle = Entity.Incoterm?.Libelle??"";
				Incoterm = Entity.IncotermId;
				ConditionsPaiementLibelle = Entity.ConditionsPaiement?.Libelle??"";
				ConditionsPaiement = Entity.ConditionsPaiementId;
				SiteGestionnaireLibelle = Entity.SiteGestionnaire?.Libelle??"";
				SiteGestionnaire = Entity.SiteGestionnaireId;
				AdresseLivraisonLibelle = Entity.AdresseLivraison?.Libelle??"";
				AdresseLivraison = Entity.AdresseLivraisonId;
				ClientLibelle = Entity.Client?.Libelle??"";
				Client = Entity.ClientId;
				// These *_Qui pairs are handled exactly like the other linked records: the label
				// defaults to "" and the id is copied raw.
				CMDVCREEE_QuiLibelle = Entity.CMDVCREEE_Qui?.Libelle??"";
				CMDVCREEE_Qui = Entity.CMDVCREEE_QuiId;
				CMDVARE_QuiLibelle = Entity.CMDVARE_Qui?.Libelle??"";
				CMDVARE_Qui = Entity.CMDVARE_QuiId;
				CMDVENCOUR_QuiLibelle = Entity.CMDVENCOUR_Qui?.Libelle??"";
				CMDVENCOUR_Qui = Entity.CMDVENCOUR_QuiId;
				CMDVSM_QuiLibelle = Entity.CMDVSM_Qui?.Libelle??"";
				CMDVSM_Qui = Entity.CMDVSM_QuiId;
				CMDVSR_QuiLibelle = Entity.CMDVSR_Qui?.Libelle??"";
				CMDVSR_Qui = Entity.CMDVSR_QuiId;
				DateDerniereSynchro = Entity.DateDerniereSynchro;
				Libelle = Entity.Libelle;
			}
		}

		/// <summary>
		/// Writes the properties back into the entity. Plain values are assigned directly, and each
		/// linked record is replaced with an object built from its id.
		/// </summary>
		public override void BindToEntity()
		{
			// With a null Entity nothing is written, so edits held in the properties stay only in
			// the view model.
			if (Entity != null)
			{ 
				Entity.Note = Note;
				// The linked object is set through DomainObjectFactory.GetObject<T> with the id
				// string, not by assigning StatutId. What happens with a null or empty id depends
				// on that factory. The *Libelle properties play no part here.
				Entity.Statut = DomainObjectFactory.GetObject<Statut>(Statut); 
				Entity.SousStatut = DomainObjectFactory.GetObject<SousStatut>(SousStatut); 
				Entity.RefExterne = RefExterne;
				Entity.ControleQualite = ControleQualite;
				Entity.CommandeOuverte = CommandeOuverte;
				Entity.DateTransfert = DateTransfert;
				Entity.DateLivraisonSouhaite = DateLivraisonSouhaite;
				Entity.DateLivraisonPrevue = DateLivraisonPrevue;
				Entity.DateDerniereImpression = DateDerniereImpression;
				Entity.CommentaireDebut = CommentaireDebut;
				Entity.CommentaireFin = CommentaireFin;
				Entity.NumeroCommandeClient = NumeroCommandeClient;
				Entity.Montant = Montant;
				Entity.MontantDevise = MontantDevise;
				Entity.TauxDevise = TauxDevise;
				// Four contact fields and the five *_Qui fields all resolve to dao.Personne. They
				// differ only in the id passed in.
				Entity.ResponsableAffaire = DomainObjectFactory.GetObject<dao.Personne>(ResponsableAffaire); 
				Entity.InterlocuteurTechnique = DomainObjectFactory.GetObject<dao.Personne>(InterlocuteurTechnique); 
				Entity.InterlocuteurAchat = DomainObjectFactory.GetObject<dao.Personne>(InterlocuteurAchat); 
				Entity.Commercial = DomainObjectFactory.GetObject<dao.Personne>(Commercial); 
				Entity.Devise = DomainObjectFactory.GetObject<Devise>(Devise); 
				Entity.Incoterm = DomainObjectFactory.GetObject<dao.CodeLibelle>(Incoterm); 
				Entity.ConditionsPaiement = DomainObjectFactory.GetObject<ConditionPaiement>(ConditionsPaiement); 
				Entity.SiteGestionnaire = DomainObjectFactory.GetObject<dao.Etablissement>(SiteGestionnaire); 
				Entity.AdresseLivraison = DomainObjectFactory.GetObject<dao.Etablissement>(AdresseLivraison); 
				Entity.Client = DomainObjectFactory.GetObject<dao.Etablissement>(Client); 
				Entity.CMDVCREEE_Qui = DomainObjectFactory.GetObject<dao.Personne>(CMDVCREEE_Qui); 
				Entity.CMDVARE_Qui = DomainObjectFactory.GetObject<dao.Personne>(CMDVARE_Qui); 
				Entity.CMDVENCOUR_Qui = DomainObjectFactory.GetObject<dao.Personne>(CMDVENCOUR_Qui); 
				Entity.CMDVSM_Qui = DomainObjectFactory.GetObject<dao.Personne>(CMDVSM_Qui); 
				Entity.CMDVSR_Qui = DomainObjectFactory.GetObject<dao.Personne>(CMDVSR_Qui);
				// The plain value fields at the end are copied the same way as those at the start.
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;
			}
		}

		/// <summary>
		/// Returns false as soon as one field flagged Required in Personnalisation is blank by its
		/// type's rule, and true when none is. It reads the view model's properties, not Entity, so
		/// it reflects edits made since BindToView even before BindToEntity runs.
		/// </summary>
		public bool CheckMandatory()
		{
			// The else-if chain stops at the first failure, but since every failure returns false,
			// the order affects only which test runs first. A string fails when null or empty, but
			// "  " passes. A date fails when its year is below 1902: DateTime.MinValue and
			// 1901-12-31 fail, 1902-01-01 passes. An amount fails when <= 0: 0 and -5 fail, 0.01
			// passes. Labels and the two bools are never tested.
			if(Personnalisation.Note.Required && string.IsNullOrEmpty(Note)) { return false; }
            else if(Personnalisation.Statut.Required && string.IsNullOrEmpty(Statut)) { return false; }
            else if(Personnalisation.SousStatut.Required && string.IsNullOrEmpty(SousStatut)) { return false; }
            else if(Personnalisation.RefExterne.Required && string.IsNullOrEmpty(RefExterne)) { return false; }
            else if(Personnalisation.DateTransfert.Required && DateTransfert.Year < 1902) { return false; }
            else if(Personnalisation.DateLivraisonSouhaite.Required && DateLivraisonSouhaite.Year < 1902) { return false; }
            else if(Personnalisation.DateLivraisonPrevue.Required && DateLivraisonPrevue.Year < 1902) { return false; }
            else if(Personnalisation.DateDerniereImpression.Required && DateDerniereImpression.Year < 1902) { return false; }
            else if(Personnalisation.CommentaireDebut.Required && string.IsNullOrEmpty(CommentaireDebut)) { return false; }
            else if(Personnalisation.CommentaireFin.Required && string.IsNullOrEmpty(CommentaireFin)) { return false; }
            else if(Personnalisation.NumeroCommandeClient.Required && string.IsNullOrEmpty(NumeroCommandeClient)) { return false; }
            else if(Personnalisation.Montant.Required && Montant <= 0) { return false; }
            else if(Personnalisation.MontantDevise.Required && MontantDevise <= 0) { return false; }
            else if(Personnalisation.TauxDevise.Required && TauxDevise <= 0) { return false; }
            else if(Personnalisation.ResponsableAffaire.Required && string.IsNullOrEmpty(ResponsableAffaire)) { return false; }
            else if(Personnalisation.InterlocuteurTechnique.Required && string.IsNullOrEmpty(InterlocuteurTechnique)) { return false; }
            else if(Personnalisation.InterlocuteurAchat.Required && string.IsNullOrEmpty(InterlocuteurAchat)) { return false; }
            else if(Personnalisation.Commercial.Required && string.IsNullOrEmpty(Commercial)) { return false; }
            else if(Personnalisation.Devise.Required && string.IsNullOrEmpty(Devise)) { return false; }
            else if(Personnalisation.Incoterm.Required && string.IsNullOrEmpty(Incoterm)) { return false; }
            else if(Personnalisation.ConditionsPaiement.Required && string.IsNullOrEmpty(ConditionsPaiement)) { return false; }
            else if(Personnalisation.SiteGestionnaire.Required && string.IsNullOrEmpty(SiteGestionnaire)) { return false; }
            else if(Personnalisation.AdresseLivraison.Required && string.IsNullOrEmpty(AdresseLivraison)) { return false; }
            else if(Personnalisation.Client.Required && string.IsNullOrEmpty(Client)) { return false; }
            else if(Personnalisation.CMDVCREEE_Qui.Required && string.IsNullOrEmpty(CMDVCREEE_Qui)) { return false; }
            else if(Personnalisation.CMDVARE_Qui.Required && string.IsNullOrEmpty(CMDVARE_Qui)) { return false; }
            else if(Personnalisation.CMDVENCOUR_Qui.Required && string.IsNullOrEmpty(CMDVENCOUR_Qui)) { return false; }
            else if(Personnalisation.CMDVSM_Qui.Required && string.IsNullOrEmpty(CMDVSM_Qui)) { return false; }
            else if(Personnalisation.CMDVSR_Qui.Required && string.IsNullOrEmpty(CMDVSR_Qui)) { return false; }
            else if(Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year < 1902) { return false; }
            else if(Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) { return false; }
			else
				return true;
		}
	}
}
