/*
 * Drives the quote edit and creation form: it binds a quote's fields to view properties, applies
 * field-level customisation rules, and saves the edits back. `Create` builds a new quote from its
 * parent object and numbers it from a per-user counter, then calls `Init` in creation mode.
 * `Submit` validates, copies the view into the entity and saves it. After a successful creation it
 * advances the counter and replaces the page with the quote detail page. Picking an interlocutor
 * loads contacts offline first, falls back to the online service, and returns through
 * `InterlocuteurSelected`. `HasModificationFormulaire` tracks whether there are unsaved edits.
 */
using AsyncAwaitBestPractices.MVVM;
using dao;
using core;
using data;
using static data.Referentiel;
using service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using tools;
using Xamarin.Forms;
using evrenix.mobility.UIKit.Dialogs;
using evrenix.mobility.Touch.ViewModels.Personne;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.Cultures;
using Trad = evrenix.mobility.Touch.Cultures.Trad;
using System.Reflection;

namespace evrenix.mobility.Touch.ViewModels.Devis
{
    using Etablissement = dao.Etablissement;
    using Intervention = dao.Intervention;
    public class FormDevisViewModel : DevisViewModel
	{
		/// <summary>
		/// Set by `Init`; it decides whether `Submit` attaches the counter and opens the detail
		/// page, and whether `Cancel` navigates back.
		/// </summary>
		private bool _creationMode = false;
		private bool _isFormulaireLoading = false;
		public bool IsFormulaireLoading
		{
			get { return _isFormulaireLoading; }
			set => SetProperty(ref _isFormulaireLoading, value);
		}

		private bool _hasModificationFormulaire = false;
		public bool HasModificationFormulaire
		{
			get { return _hasModificationFormulaire; }
            set
            {
                SetProperty(ref _hasModificationFormulaire, value);
            }
		}

		private DateTime _dateValiditeView;
		public DateTime DateValiditeView
		{
			get { return _dateValiditeView; }
			set
			{
				SetProperty(ref _dateValiditeView, value);
				// Keeps the picked day and adds the current time of day; a picked day plus 14:30
				// gives that day at 14:30.
				DateValidite = value.Date + HeureValiditeView;
			}
		}

		private TimeSpan _heureValiditeView;
		public TimeSpan HeureValiditeView
		{
			get { return _heureValiditeView; }
			set
			{
				// Replaces only the time-of-day part of `DateValidite`, keeping its day; an
				// unchanged value skips the rewrite.
				if (value != _heureValiditeView)
				{
					SetProperty(ref _heureValiditeView, value);
					DateValidite = DateValidite.Date.Add(value);
				}
			}
		}

		private bool _dateValiditeShouldBeNull = true;
		public bool DateValiditeShouldBeNull
		{
			get { return _dateValiditeShouldBeNull; }
			set => SetProperty(ref _dateValiditeShouldBeNull, value);
		}

		/// <summary>
		/// Filled only when the quote is created from an `ElementParc`, and passed to the detail
		/// page after the first save; otherwise it stays empty.
		/// </summary>
		private string _imputationParcId = string.Empty;

		/// <summary>
		/// Counter read in `Create`; it is cleared after the first successful save so a later save
		/// cannot advance it again.
		/// </summary>
		private Chrono _chronoDevis;

		public ICommand SelectInterlocuteurCommand { get; set; }
        public ICommand SubmitCommand { get; set; }
        public ICommand CancelCommand { get; set; }

		public FormDevisViewModel()
		{
			SelectInterlocuteurCommand = new Command(SelectInterlocuteur);
			SubmitCommand = new AsyncCommand(Submit);
			CancelCommand = new Command(Cancel);
		}

		/// <summary>
		/// The base task is returned without awaiting, and `LoadPersonnalisation` runs without
		/// being awaited. Its required and read-only flags are therefore applied after `BindToView`
		/// has already run.
		/// </summary>
		public virtual Task Init(dao.Devis dao, bool creationMode = false)
		{
			Task action = base.Init(dao);
			_creationMode = creationMode;
            if(_creationMode) HasModificationFormulaire = true;

			Load(false);
			LoadPersonnalisation();
			BindToView();
			return action;
		}

		public override void BindToView()
		{
			base.BindToView();
			DateValiditeView = Entity.DateValidite.Date;
            // Both sentinel values compared here mean that no validity date was ever set.
            DateValiditeShouldBeNull = DateValiditeView == DateTime.MinValue || DateValiditeView == new DateTime(1900, 1, 1);

			// With no interlocutor id, the label shows the prompt text instead of a name.
			InterlocuteurLibelle = (Interlocuteur == null) ? Trad.saisir_interlocuteur.UpperFirstChar() : InterlocuteurLibelle;

		}

		/// <summary>
		/// Builds a map from each `ModelDevis` property name, with a trailing "Id" stripped
		/// ("ClientId" becomes "Client"), to its value as text. Null values or a null `Entity` give
		/// "". If both "Client" and "ClientId" exist, whichever is enumerated later wins. The
		/// customisation rules are computed from this map off the UI thread, and `Client` is then
		/// forced required and read-only and `Libelle` required.
		/// </summary>
		protected virtual async Task<bool> LoadPersonnalisation()
		{
			Personnalisation.ReadOnly = false;
			bool result = await Task.Run(() => {
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (PropertyInfo p in RuntimeReflectionExtensions.GetRuntimeProperties(typeof(ModelDevis))) {
				string name = p.Name;
				if (name.EndsWith("Id")) {
					name = name.Substring(0, name.Length - 2);
				}
				form[name] = (Entity == null) ? "" : p.GetValue(Entity.Model)?.ToString() ?? "";
			}
			List<PersonnalisationModel> personnalisation = LoadPersonnalisation("Devis", form);
			Personnalisation.Load(personnalisation);
			return true;
			});
			Personnalisation.Client.Required = true;
			Personnalisation.Libelle.Required = true;
			Personnalisation.Client.ReadOnly = true;
			return result;
		}
		
		protected override void ProcessPersonnalisation(List<PersonnalisationModel> personnalisation, bool modelReadonly, IDictionary<string, string> form)
		{
			base.ProcessPersonnalisation(personnalisation, modelReadonly, form);

			// The four header fields stay editable only in status Created, or in status Sent when
			// the option allowing edits to sent quotes is on.
			if (Entity.StatutId != Statuts.Devis.CodeCree && (Entity.StatutId != Statuts.Devis.CodeEnvoye || !Convert.ToBoolean(ConfigurationManagerAccess.Manager.GetPersonnalisation("option.vente.autoriserModifDevisEnvoye"))))
			{
				ProcessFields(personnalisation, new PersonnalisationModel() { ReadOnly = true }, "Libelle", "DateValidite", "Interlocuteur", "Note");
			}
		}

		/// <summary>
		/// Filters contacts by the quote's client establishment, and also by its group when there
		/// is one, using the filter syntax shown. The offline store is searched first; if it has no
		/// match, the online service is queried with a progress event and the results are cached
		/// offline. The sorted list, headed by an "other" entry, is presented on the main thread.
		/// </summary>
		private async void SelectInterlocuteur()  
        {   
			await Task.Run(() =>
            {
				Filtre filtreInterlocuteurs = new Filtre("Personne");

				if (Entity.Client?.EtablissementGroupe != null)
				{
					filtreInterlocuteurs.AddFiltreAttribute("Etablissement", null, Entity.ClientId + "!|" + Entity.Client.EtablissementGroupeId + "!", null, false);
				}
				else if (Entity.Client != null)
				{
					filtreInterlocuteurs.AddFiltreAttribute("Etablissement", null, Entity.ClientId + "!", null, false);
				}

				List <DomainObject> returnList = DataManager.Offline.GetObjects<DomainObject>(filtreInterlocuteurs, 0);
				if (returnList.Count == 0)
				{
					List<DomainObject> listeOnLine = EvrenixServices.ExecuteAndResult(() => {
						engine.Sync.Engine.RaiseSynchroEvent(-1.0, StringExtensions.UpperFirstChar(Trad.actualisation), string.Empty);
						return DataManager.Online.GetObjects(filtreInterlocuteurs);
					});
					if (listeOnLine != null && listeOnLine.Count > 0)
					{
						returnList = listeOnLine;
						DataManager.Offline.Append("Personne", returnList);
					}
				}

				List<ModelItem> listeInterlocuteurs = new List<ModelItem>();
				foreach (dao.Personne p in returnList)
				{
					listeInterlocuteurs.Add(new ModelItem(p)
					{
						Tag = p.GetUniqueId(),
						Title = p.NomComplet,
						Focused = (p.Id == Interlocuteur),
						SortKey = (p.Civilite != null) ? p.NomComplet.Replace(p.Civilite.Libelle ?? string.Empty, string.Empty).Trim() : p.NomComplet
					});
				}

				listeInterlocuteurs.Sort();
				// Inserted after sorting, so the "other interlocutor" entry always stays at the
				// top.
				listeInterlocuteurs.Insert(0, new ModelItem { Tag = "...", Title = Trad.autre_interlocuteur.UpperFirstChar() });

				Device.BeginInvokeOnMainThread(() =>
				{
					AbstractAppManager.Instance.PresentContentPage<SelectionPersonneViewModel>(Trad.interlocuteur, listeInterlocuteurs, new ViewModelBase.ActionCallBack<object>(InterlocuteurSelected), string.IsNullOrEmpty(Interlocuteur), Entity, false, false, false);
				});
			});
        }

		/// <summary>
		/// If the cast fails, the error is logged and the freshly made empty `Personne` is kept. A
		/// null argument casts to null, which clears the id and restores the prompt label. Every
		/// path marks the form dirty and returns true.
		/// </summary>
		public bool InterlocuteurSelected(object o)  
        {   
			dao.Personne p = DomainObjectFactory.NewObject<dao.Personne>();

			try
			{
				p = (dao.Personne)o;
			}
			catch(Exception ex)
			{
				Diagnostic.Log(Diagnostic.ELevelLog.ERROR, "FormDevisViewModel/InterlocuteurSelected", ex.Message, ex);
			}

			Interlocuteur = p?.GetUniqueId();

			InterlocuteurLibelle = (p?.NomComplet != null && p?.NomComplet != "") ? p?.NomComplet : Trad.saisir_interlocuteur.UpperFirstChar();
			HasModificationFormulaire = true;

			return true;
        }

		/// <summary>
		/// `IsLoading` is reset in `finally` on every exit. The counter is attached before saving,
		/// but it is advanced only after `Save` succeeds, so a failed save does not consume a
		/// number.
		/// </summary>
		private async Task<bool> Submit()
        {
            IsLoading = true;
			try
			{
				if (!CheckMandatory())
				{
					Toast.Show(Toast.EBadge.WARM, Trad.erreur_validation_message.UpperFirstChar());
					return false;
				}

				BindToEntity();

				if (_creationMode)
				{
					Entity.Chrono = _chronoDevis;
				}

				if (Entity.Save()) {
					if (_chronoDevis != null)
					{
						// With `Valeur` at 41, this quote used 41 and the counter is stored as 42
						// for the next quote.
						_chronoDevis.Valeur += 1.0M;
						_chronoDevis.Save();
						_chronoDevis = null;
					}
					DevisFactory.Factory.Persistent = Entity;
                    HasModificationFormulaire = false;
					Toast.Show(Toast.EBadge.OK, Trad.modifications_enregistrees.UpperFirstChar());
				} else {
					Toast.Show(Toast.EBadge.WARM, Trad.error_devis_non_enregistre.UpperFirstChar());
					return false;
				}

				if (_creationMode)
				{
					AbstractAppManager.Instance.PresentContentPageAndRemoveCurrentPage<FicheDevisViewModel>(Entity, _imputationParcId, null);
				}
			}
			finally
			{
				IsLoading = false;
			}
			return true;
        }

        /// <summary>
        /// Rebinds from the entity, which discards unsaved view edits; in creation mode it also
        /// leaves the page.
        /// </summary>
        private void Cancel()
        {
            BindToView();
			HasModificationFormulaire = false;
			if (_creationMode)
            {
				AbstractAppManager.Instance.Back(true);
			}
        }

		/// <summary>
		/// The parent's type picks the builder: a park element or an intervention's park goes
		/// through the factory, an establishment sets the client, and anything else gets a blank
		/// quote. Every path then sets index 1, status Created, base currency, the current user as
		/// seller, and that user's preferred team when one exists.
		/// </summary>
		public bool Create(DomainObject parentObject)
		{
			dao.Devis dev;

			if (parentObject is ElementParc)
			{
				ElementParc elementDuParc = (ElementParc)parentObject;
				_imputationParcId = elementDuParc?.GetUniqueId() ?? string.Empty;

				dev = New(elementDuParc);
			}
			else if (parentObject is Intervention)
			{
				Intervention intervention = (Intervention)parentObject;
				dev = New(intervention);
			}
			else if (parentObject is Etablissement)
			{
				Etablissement adresse = (Etablissement)parentObject;
				dev = New(adresse);
			}
			else
            {
                dev = DomainObjectFactory.NewObject<dao.Devis>();
            }

			dev.Indice = 1;
			dev.Statut = Statuts.Devis.ObjCree;
			dev.Devise = EvrenixUtils.GetDeviseDeBase();
            dev.Vendeur = engine.Sync.Engine.CurrentUser;
			if (engine.Sync.Engine.CurrentUser.ServiceEquipePreferentiel != null)
			{
				dev.ServiceEquipeVendeur = engine.Sync.Engine.CurrentUser.ServiceEquipePreferentiel;
			}

            // The counter is keyed by the current user followed by "DEVIS"; without one, no code
            // is assigned.
            _chronoDevis = DataManager.Offline.GetObject<Chrono>("Chrono", EvrenixServices.Utilisateur + "DEVIS");
            if (_chronoDevis != null)
            {
                string racine = ConfigurationManagerAccess.Manager.GetPersonnalisation("option.vente.devis.racineChono");

                // Root "DV", `Valeur` 42 and `Longueur` 5 give "DV00042"; the cast drops any
                // fraction.
                dev.Code = racine + ((int)_chronoDevis.Valeur).ToString().PadLeft(_chronoDevis.Longueur, '0');
				dev.Chrono = _chronoDevis;
            }

            DevisFactory.Factory.Persistent = dev;
			// `Init` is not awaited, and `Create` always returns true.
			Init(dev, true);

			return true;
        }

        private dao.Devis New(dao.ElementParc elementParc)
        {
            dao.Devis dev = DevisFactory.Factory.New(elementParc);

			return dev;
        }

        private dao.Devis New(dao.Intervention intervention)
        {
			dao.ElementParc parc = intervention.Parc;

			dao.Devis dev = DevisFactory.Factory.New(parc);

            return dev;
        }

        private dao.Devis New(dao.Etablissement adresse)
        {
			dao.Devis dev = DomainObjectFactory.NewObject<dao.Devis>();
			// Bills the establishment's client establishment when it has one, otherwise the
			// establishment itself.
			dev.Client = (adresse.EtablissementClient == null) ? adresse : adresse.EtablissementClient;
            dev.TypeDevis = CodeLibelles.TypeDevis.ObjClassique;

			int nbJours = 1;

			try
			{
				// A missing or non-numeric option value throws and is swallowed, leaving the
				// default of one day.
				nbJours = int.Parse(ConfigurationManagerAccess.Manager.GetPersonnalisation("option.vente.delaiValiditeDevis"));
			}
			catch
			{
			}
			
			// Adds the days to the current date and time, so the time of creation is kept.
			dev.DateValidite = DateTime.Now.AddDays(nbJours);

            return dev;
        }
    }
}
