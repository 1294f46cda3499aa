/*
 * Loads a list of interventions in one of four modes (Historique, Panier, Recap, non-planned) on a
 * background task and keeps the full result in OfficialDataSource. Search then filters that list
 * into the bound DataSource, and SortList reorders it. In Historique and Panier modes, when there
 * is a search text and a connection, SearchContentOnline first shows the local matches and then
 * appends online matches, waiting at most LOD_TIMEOUT. LoadMore pages further interventions from
 * the online data manager, excluding ids already held, but does nothing until a load has set
 * _hasFirstLoaded. Bound properties are mostly written inside MainThread.BeginInvokeOnMainThread
 * callbacks.
 */
using engine;
using service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Syncfusion.SfMaps.XForms;
using evrenix.mobility.Touch.Models;
using evrenix.mobility.Touch.ViewModels.Map;
using dao;
using tools;
using core;
using evrenix.mobility.Touch.ViewForms.Map;
using evrenix.mobility.UIKit.Dialogs;
using Xamarin.Forms.Xaml;
using data;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewForms;
using evrenix.mobility.Touch.Cultures;
using Xamarin.Essentials;
using dao;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    using LigneDepense = dao.LigneDepense;
	public class ListeInterventionViewModel : ViewModelBase
	{
		/// <summary>
		/// Bounds both the online search (raced against Task.Delay) and the LoadMore request
		/// (Task.Wait). When it elapses, the request's token is cancelled and the outcome is
		/// treated as a timeout.
		/// </summary>
		private static readonly TimeSpan LOD_TIMEOUT = TimeSpan.FromSeconds(5);

		#region Data
		/// <summary>
		/// Loaded once in the constructor. GetTri reads the sort preference from it, and
		/// SortingCriterionSelected_CallBack writes the new preference back and saves the context.
		/// </summary>
		private readonly ModelContextState _context;
		private string _screenLoaderMessage;
		/// <summary>
		/// Captured from the first researchCts in the constructor. SearchContent later replaces
		/// researchCts after cancelling it, and this property is not reassigned, so it keeps the
		/// first source's token.
		/// </summary>
		public CancellationToken ResearchCancellationToken { get; private set; }

		public string SearchText
		{
			get => _searchText;
			set => SetProperty(ref _searchText, value);
		}

		public dao.Intervention Intervention { get; private set; }
		public dao.ElementParc Parc { get; private set; }
		public dao.DemandeIntervention DemandeIntervention { get; private set; }
		public EModeListIntervention ModeList { get; private set; }
		public Filtre Filtre { get; private set; }
		/// <summary>
		/// Assigned only in LoadHistorique, where it receives the IdentifiantId attribute with the
		/// local ids. LoadMore uses it in Historique mode and Filtre in the other modes.
		/// </summary>
		public Filtre LODFiltre { get; private set; }


		public bool IsKebabMenuOpen
		{
			get => _isKebabMenuOpen;
			set
			{
                SetProperty(ref _isKebabMenuOpen, value);
			}
		}

		public ObservableCollectionFast<ModelCommand> KebabMenuDataSource
		{
			get => _kebabMenuDataSource;
			set => SetProperty(ref _kebabMenuDataSource, value);
		}

		/// <summary>
		/// Has no backing field, so HideMenu raises its change notification explicitly after
		/// closing the menu.
		/// </summary>
		public bool MenuOpen => IsKebabMenuOpen;
		/// <summary>
		/// Starts true. LoadMore sets it from whether a page came back full, SearchContentOnline
		/// clears it while a search text is present, and toggling sub-interventions or a LOD error
		/// sets it back to true.
		/// </summary>
		public bool CanLoadMore { get; private set; } = true;
		public bool IsLODBusy { get; private set; } = false;
		public SortingOrder SortingOrder { get; private set; }
		public string ScreenLoaderMessage { get => _screenLoaderMessage; set => SetProperty(ref _screenLoaderMessage, value); }
		public bool ScreenLoader { get => _screenLoader; set => SetProperty(ref _screenLoader, value); }
		public string ErrorLODMessage { get => _errorLODMessage; set => SetProperty(ref _errorLODMessage, value); }

		/// <summary>
		/// Changing this flag re-enables paging and reruns the search, so rows that have a MereId
		/// are shown or hidden at once.
		/// </summary>
		public bool ShowSousInterventions
		{
			get => _showSousInterventions;
			set
			{
				SetProperty(ref _showSousInterventions, value);
				SousInterventionsVisibilityChanged();
			}
		}

		public bool IsSwitchEnable { get => _isSwitchEnable; set => SetProperty(ref _isSwitchEnable, value); }

		public bool IsMapVisible { get => _isMapVisible; set => SetProperty(ref _isMapVisible, value); }
		public string PageSubName { get => _pageSubName; set => SetProperty(ref _pageSubName, value); }


		public bool DataSourceEmpty
		{
			get => _dataSourceEmpty;
			set => SetProperty(ref _dataSourceEmpty, value);
		}

		public ObservableCollectionFast<ListInterventionModel> DataSource
		{
			get => _dataSource;
			set => SetProperty(ref _dataSource, value);
		}

		/// <summary>
		/// The complete list for the current mode. DataSource is rebuilt from it by every search
		/// and sort, and LoadMore appends new pages to both lists.
		/// </summary>
		public List<ListInterventionModel> OfficialDataSource { get; private set; } = new();

		/// <summary>
		/// Used to determine if the current search bar input will be used in a local search or in localOnline search
		/// this value is set to true as soon as we get a LOD timeout and there's no connexion 
		/// </summary>
		public bool IsLocalSearchOnly { get => _isLocalSearchOnly; set => SetProperty(ref _isLocalSearchOnly, value); }

		private bool _dataSourceEmpty = false;

		// will be true after the first successful data load. Needed for LODing
		// because load more will do nothing if _firstLoad hasn't been called, since it's the one determining _localIds BO side 
		private bool _hasFirstLoaded = false;
		
		private ObservableCollectionFast<ListInterventionModel> _dataSource = new();

		private string _pageSubName = string.Empty;
		protected CancellationTokenSource researchCts = new();

		/// <summary>
		/// Is true if a client side LODResearch process is running. Part of the process is to use a plinq AsParallel request that may last a few ms on large lists.
		/// therefore we provide a process cancellation if user inputs another search and we disable the LoadMore command during the search 
		/// </summary>
		private bool _searchRunning = false;
		private string _searchText = string.Empty;
		private bool _isKebabMenuOpen = false;
		private ObservableCollectionFast<ModelCommand> _kebabMenuDataSource = new();
		private bool _screenLoader = false;
		private bool _isMapVisible = false;

		/// <summary>
		/// If a LOD for historique has been initiated when arriving (currentPageName == historique) BO side list of local itvIds will be dynamically updated
		/// used to disable it when changing filters
		/// </summary>
		private bool _isLODDisabled = false;
		private bool _isLocalSearchOnly = false;
		private string _errorLODMessage = string.Empty;
		/// <summary>
		/// Ids of the loaded interventions, replaced by every Historique and Panier load.
		/// </summary>
		private string[] _localIds = Array.Empty<string>();
		private bool _showSousInterventions = false;
		private bool _isSwitchEnable = false;
		#endregion

		#region AsyncCommand

		public ICommand LoadCommand { get; private set; }
		public ICommand LoadMoreCommand { get; private set; }
		public ICommand OpenInterventionCommand { get; private set; }
		public ICommand OpenFilterCommand { get; private set; }
		public ICommand OpenMapCommand { get; private set; }
		public ICommand RefreshCommand { get; private set; }
		public ICommand SearchCommand { get; private set; }
		public ICommand AddNewInterventionCommand { get; private set; }
		#endregion

		/// <summary>
		/// Wires each command to its handler. LoadMoreCommand can run only when LOD was not
		/// disabled in Init, more pages may exist, no page request is in flight and IsLODAllow
		/// accepts the current mode.
		/// </summary>
		public ListeInterventionViewModel()
		{
			_context = DataManager.AppData.LoadContext();

			SearchCommand = new Command(Search);
			RefreshCommand = new Command(Refresh);
			LoadCommand = new Command(LoadData);
			OpenInterventionCommand = new AsyncCommand<InterventionModel>(OpenIntervention);
			OpenFilterCommand = new Command(OpenSortingSelectionView);
			OpenMapCommand = new Command(OpenMap);
			// Passes Parc when it is set and otherwise DemandeIntervention, which can itself be
			// null.
			AddNewInterventionCommand = new Command(() => InterventionUtils.Create(Parc ?? (DomainObject)DemandeIntervention));
			LoadMoreCommand = new AsyncCommand(LoadMore, _ => !_isLODDisabled && CanLoadMore && !IsLODBusy && IsLODAllow(), null, false, false);
			ResearchCancellationToken = researchCts.Token; 
		}

		/// <summary>
		/// Stores the mode, filter and parent entity without loading anything; LoadCommand triggers
		/// the load. The parent entity is cast to both ElementParc and DemandeIntervention, so at
		/// most one of Parc and DemandeIntervention ends up non-null. The title falls back to the
		/// translated interventions label when pageName is empty. The task from base.Init is
		/// returned without being awaited.
		/// </summary>
		public virtual Task Init(EModeListIntervention modeList = EModeListIntervention.Recap, string pageName = "", Filtre filtre = null, dao.Intervention intervention = null, DomainObject parentEntity = null, bool disableLOD = false)
		{
			Task task = base.Init();
			_isLODDisabled = disableLOD;
			ModeList = modeList;
			Filtre = filtre;
			Intervention = intervention;
			Parc = parentEntity as dao.ElementParc;
			DemandeIntervention = parentEntity as dao.DemandeIntervention;
			Title = string.IsNullOrEmpty(pageName) ? Trad.interventions.UpperFirstChar() : pageName;
			LoadKebabMenu();
			return task;
		}

		/// <summary>
		/// Dispatches on ModeList. The load methods are started without being awaited, so LoadData
		/// returns before the data arrives; each method finishes its work on the main thread. A
		/// mode outside these four cases loads nothing.
		/// </summary>
		protected virtual void LoadData()
		{
			switch (ModeList)
			{
				case EModeListIntervention.Historique:
					LoadHistorique();
					break;
				case EModeListIntervention.Panier:
					LoadPanier();
					break;
				case EModeListIntervention.Recap:
					LoadFromRecap();
					break;
				case EModeListIntervention.InterventionNonPlanifiees:
					LoadInterventionsNonPlanifiees();
					break;
			}
			// Each load sets the flag once its data is in OfficialDataSource.
		}

		/// <summary>
		/// Works on a background task and returns an empty list when there is no Parc. Otherwise it
		/// loads the local historique through ParcFactory. When nothing is stored locally,
		/// historique sync is allowed and the online count for the filter is above zero, it fetches
		/// the historique from the server and loads again. Rows are ordered by DateFinIntervention,
		/// newest first.
		/// </summary>
		private async Task LoadHistorique()
		{
			ShowLoader();
			IsSwitchEnable = true;
		    List<ListInterventionModel> res = await Task.Run(() => 
		    { 
					if (Parc == null) return new List<ListInterventionModel>();
					// recupere la liste des interventions stockées en local
					ParcFactory.Factory.Entity = Parc;
					ModeList = EModeListIntervention.Historique;
					// Both filters are built from the factory's historique filter. Only LODFiltre
					// receives the local-id attribute below; Filtre serves the online count and
					// the online search.
					Filtre = ParcFactory.Factory.FiltreHistorique.ToDataServiceFiltre();
					LODFiltre = ParcFactory.Factory.FiltreHistorique.ToDataServiceFiltre();
					ParcFactory.Factory.LoadHistorique();

					// au cas ou il n'y ait pas d'interventions en local et qu'il faille les récuperer 
					if (ParcFactory.Factory.HistoriqueData.Count == 0 && Sync.IsSyncHistoriqueAllow() && ((IDataManager)DataManager.Online).GetCount(Filtre) > 0)
					{
						Sync.Engine.RecupererHistorique(new List<string>() { Parc.CodeParc }, null);
						ParcFactory.Factory.LoadHistorique();
					}
			    return new List<ListInterventionModel>(ParcFactory.Factory.HistoriqueData.OrderByDescending(x => x.DateFinIntervention).Select(itv => new ListInterventionModel(new(itv), ModeList)).ToList());
		    });

			List<ListInterventionModel> officialDataSourceCopy = res;
			string[] localIds = res.Select(x => x.Model.Id.ToString()).ToArray();
			_localIds = localIds;
			// Aggregate throws on an empty sequence, which is why the join is guarded. Ids "12",
			// "15" and "20" become "12|15|20", and a single id is used as it is.
			if (localIds.Length > 0)
			{
				string aggregatedIds = localIds.Count() == 1 ? localIds[0] : localIds.Aggregate((a, b) => $"{a}|{b}");
				LODFiltre.AddFiltreAttribute("IdentifiantId", null, aggregatedIds);
			}

			// Publishes the list, marks the first load done and runs Search on the UI thread.
			// Search then ends in a sort.
			MainThread.BeginInvokeOnMainThread(() => {
				// need to send action to main thread since collation in plinq doesn't respect current culture... 
				_localIds = res.Select(x => x.Model.Id.ToString()).ToArray();
				OfficialDataSource = officialDataSourceCopy;
				_hasFirstLoaded = true;
				IsSwitchEnable = true;
				Search();
				ShowLoader(false);
				Sync.Engine.RaiseSynchroEvent(100, string.Empty, string.Empty);
			});
		}

		/// <summary>
		/// Gives Parc precedence over DemandeIntervention and returns an empty list when both are
		/// null. For a Parc it fetches the panier from the server when nothing is local, sync is
		/// allowed and the online count is positive, mirroring LoadHistorique. For a
		/// DemandeIntervention it reads the interventions from DemandeInterventionFactory with no
		/// server fallback.
		/// </summary>
		private async void LoadPanier()
		{
			ShowLoader();
			var res = await Task.Run(() =>
			{
				List<dao.Intervention> itvs = new();
				if (Parc == null && DemandeIntervention == null) return new List<ListInterventionModel>();
				ModeList = EModeListIntervention.Panier;
				if (Parc != null)
				{
					ParcFactory.Factory.Entity = Parc;

					Filtre = ParcFactory.Factory.FiltrePanier;
					ParcFactory.Factory.LoadPanier();

					if (ParcFactory.Factory.PanierData.Count == 0 && Sync.IsSyncPanierAllow() && ((IDataManager)DataManager.Online).GetCount(Filtre) > 0)
					{
						Sync.Engine.RecupererPanier(new List<string>() { Parc.CodeParc }, null);
						ParcFactory.Factory.LoadPanier();
					}

					itvs = ParcFactory.Factory.PanierData;
				}
				else if (DemandeIntervention != null)
				{
					Filtre = DemandeInterventionFactory.Factory.FiltreIntervention;
					DemandeInterventionFactory.Factory.LoadIntervention();
					itvs = DemandeInterventionFactory.Factory.InterventionData;
				}
				// Each row is built with the current ModeList, which was set to Panier just above.
				return new List<ListInterventionModel>(itvs.ToList().Select(itv => new ListInterventionModel(new(itv), ModeList)));
			});

			MainThread.BeginInvokeOnMainThread(() =>
			{
				_localIds = res.Select(x => x.Model.Id.ToString()).ToArray();
				OfficialDataSource = res;
				_hasFirstLoaded = true;
				// il faut sortir les interventions du panier avant le search sinon elles ne seront pas affiché 
				Search();
				// l'ordre des ces appels devrait pas avoir d'importance
				IsSwitchEnable = true;
				ShowLoader(false);

				Sync.Engine.RaiseSynchroEvent(100, string.Empty, string.Empty);
			});
		}

		/// <summary>
		/// Runs the whole body on a background task, including the loader and the property setters.
		/// For a recap filter it sets the workflow state to Realisables and, when the
		/// personalisation option is on, adds an Administrative=false attribute. When HaveLocalData
		/// reports no local data for the filter, it syncs that filter before reading the offline
		/// store.
		/// </summary>
		private async void LoadFromRecap()
		{
			
			await Task.Run(() =>
			{
				ShowLoader();
				IsSwitchEnable = true;
				if (Filtre?.Recapitulatif == true)
				{
					// // realisables uniquement dans le récap
					// // ajoute le filtre "realisables uniquement" mis à false ci dessous
					WorkflowInterventionFactory.Factory.State = EWorkFlowInterventionState.Realisables;

					if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.intervention.masquerItvAdministrativeDansListe", false)) Filtre.AddFiltreAttribute("Administrative", false);
				}

				PageSubName = Filtre == null ? string.Empty : Filtre.Libelle;
				
				
				if (Filtre != null && !DomainObjectFactory.HaveLocalData(Filtre, Filtre.RaffraichirAutomatiquement ? 2 : 0))
					SyncInterventionsFiltre();
			
				// The offline store can return either time entries (LigneDepense) or interventions
				// for this filter. The type of the first object decides how the whole list is
				// read.
				List<DomainObject> objects = ((IDataManager)DataManager.Offline).GetObjects<DomainObject>(Filtre, 0);

				List<ListInterventionModel> temp = new();
				if (objects.Count > 0)
				{
					if (objects.First() is LigneDepense)
					{
						// Each intervention appears only once, however many entries point to it.
						// For example, entries imputed to A, A and B give two rows. Entries
						// without an imputed intervention are skipped.
						foreach (LigneDepense pointage in objects)
						{
							if (pointage.ImputationIntervention == null) continue;
							if (temp.Exists(x => x.Model.Intervention.Id == pointage.ImputationInterventionId)) continue;
							InterventionModel model = new(pointage.ImputationIntervention);
							temp.Add(new ListInterventionModel(model, EModeListIntervention.Recap));
						}
					}
					else
					{
						foreach (dao.Intervention itv in objects)
						{
							temp.Add(new ListInterventionModel(new(itv), EModeListIntervention.Recap));
						}
					}
				}

				MainThread.BeginInvokeOnMainThread(() =>
				{
					OfficialDataSource = temp;
					_hasFirstLoaded = true;
					IsMapVisible = true;
					// The first list, for the Recap load, is filtered by the current search text
					// and sub-intervention setting, then sorted.
					SearchContent(EvrenixServices.IsValid("AA82") ? EModeListIntervention.Historique : EModeListIntervention.InterventionNonPlanifiees);
					SortList();
					ShowLoader(false);
				});
			});
		}

		/// <summary>
		/// Without a connection it only shows a failure toast warning that the filter is not up to
		/// date, and the local data is kept. With a connection it syncs the filter's interventions
		/// through EvrenixServices.Execute and raises a synchro event. It is called from background
		/// tasks in LoadFromRecap and Refresh.
		/// </summary>
		private void SyncInterventionsFiltre()
        {
			if(!EvrenixServices.CanConnect)
            {
				Toast.Show(Toast.EBadge.FAILURE, $"{Trad.connexion_impossible.UpperFirstChar()} : {Trad.attention_filtre_non_ajour.UpperFirstChar()}");
			}
			else
            {
				EvrenixServices.Execute(() => Sync.Engine.SyncInterventions(Filtre));

				Sync.Engine.RaiseSynchroEvent(-1, string.Empty, string.Empty);
			}
        }

		/// <summary>
		/// Reads the non-planned interventions from DashBoardFactory on a background task. The rows
		/// are built with the Recap mode while ModeList is set to InterventionNonPlanifiees, and
		/// the subtitle is the translated label followed by "24h".
		/// </summary>
		public async void LoadInterventionsNonPlanifiees()
		{
			await Task.Run(() =>
			{
				ShowLoader();
				PageSubName = $"{Trad.non_planifiees.UpperFirstChar()} - 24h";
				ModeList = EModeListIntervention.InterventionNonPlanifiees;
				List<dao.Intervention> objects = DashBoardFactory.Factory.LoadInterventionsNonPlanifiees();

				List<ListInterventionModel> temp = new();
				if (objects.Count > 0)
				{
					foreach (dao.Intervention itv in objects)
					{
						temp.Add(new ListInterventionModel(new(itv), EModeListIntervention.Recap));
					}
				}

				MainThread.BeginInvokeOnMainThread(() =>
				{
					OfficialDataSource = temp;
					_hasFirstLoaded = true;
					Search();
					SortList();
					ShowLoader(false);
				});
			});
		}

		/// <summary>
		/// Picks one sync in order: a set Filtre syncs that filter; otherwise non-planned mode
		/// syncs the non-planned interventions; otherwise the agenda is synced for the Monday-based
		/// week of the workflow's current date. A Historique or Panier load with a parent entity
		/// assigns Filtre, so a later refresh takes the first branch. LoadData then reloads on the
		/// main thread, and IsRefreshing is cleared before that reload completes.
		/// </summary>
		protected virtual async void Refresh()
		{
			IsRefreshing = true;
			await Task.Run(() =>
			{
				if(Filtre != null)
				{
					SyncInterventionsFiltre();
				}
				else if (ModeList == EModeListIntervention.InterventionNonPlanifiees)
				{
					Action linq = () => Sync.Engine.SyncInterventionsNonPlanifiees(false);
					EvrenixServices.Execute(linq);
				}
				else
				{
					DateTime dateDebut = WorkflowIntervention.Instance.DateCourante.PremierJourSemaine(DayOfWeek.Monday);
					DateTime dateFin = WorkflowIntervention.Instance.DateCourante.DernierJourSemaine(DayOfWeek.Monday);
					EvrenixServices.Execute(new Action(() => Sync.Engine.SyncAgenda(dateDebut, dateFin, Sync.Engine.CurrentUser, false, true)));
				}
				MainThread.BeginInvokeOnMainThread(() => LoadData());
			});
			IsRefreshing = false;
		}

		/// <summary>
		/// Builds the two menu entries on a background task and assigns the collection on the main
		/// thread. Each entry closes the menu before running its command.
		/// </summary>
		public async void LoadKebabMenu()
		{
			await Task.Run(() =>
			{
				ObservableCollectionFast<ModelCommand> temp = new()
				{
					new ModelCommand() { Title = Trad.synchroniser.UpperFirstChar(), Icone = "fa-refresh", Command = new Command(() => { HideMenu(); RefreshCommand.Execute(null); }) },
					new ModelCommand() { Title = Trad.trier.UpperFirstChar(), Icone = "fa-sort", Command = new Command(() => { HideMenu(); OpenFilterCommand.Execute(null); }) },
				};
				MainThread.BeginInvokeOnMainThread(() => KebabMenuDataSource = temp);
			});
		}
		protected void ShowLoader(bool showLoader = true)
		{
			IsLoading = showLoader;
		}

		public void HideMenu()
		{
			MainThread.BeginInvokeOnMainThread(() =>
			{
				IsKebabMenuOpen = false;
				RaisePropertyChange(nameof(MenuOpen));
			});
		}
		
		/// <summary>
		/// Returns true on the first field that matches. The unique id and SectionBudgetaireId are
		/// compared with the raw text (SectionBudgetaireId upper-cased), the parc appellation
		/// case-insensitively by upper-casing both sides, and the label, parc label, request
		/// description, full address and client in their ToSearchString form. For example, "ab12"
		/// matches a SectionBudgetaireId of "XAB12". A null model or intervention never matches.
		/// </summary>
		protected bool SearchIntervention(InterventionModel model, string search, string searchR)
		{
			if (model == null) return false;
			if (model.Intervention == null) return false;
			if (model.Intervention.GetUniqueId().Contains(search)) return true;
			if (model.Intervention.Libelle.ToSearchString().Contains(searchR)) return true;
			if (model.Intervention.LibelleParc.ToSearchString().Contains(searchR)) return true;
			if (model.Intervention.DescriptifDemande.ToSearchString().Contains(searchR)) return true;
			if (model.Intervention.SectionBudgetaireId?.Contains(search.ToUpper()) == true) return true;
            if (model.Intervention.Parc?.Appellation?.ToUpper()?.Contains(search.ToUpper()) == true) return true;
			if ((model.Intervention.Adresse?.AdresseComplete).ToSearchString().Contains(searchR)) return true;
			if (model.Client.ToSearchString().Contains(searchR)) return true;
            return false;
		}

		/// <summary>
		/// Goes online only in Historique or Panier mode, with a non-empty search text and a
		/// connection; every other case filters locally. The task from SearchContentOnline is not
		/// awaited.
		/// </summary>
		protected virtual void Search()
		{
			if ((ModeList == EModeListIntervention.Historique || ModeList == EModeListIntervention.Panier) && !string.IsNullOrEmpty(SearchText) && service.EvrenixServices.CanConnect)
				SearchContentOnline();
			else
				SearchContent(ModeList);
		}
		
		/// <summary>
		/// When a previous search is flagged as running, its token is cancelled and a new source is
		/// created. The PLINQ query is lazy and only runs at ToList inside the main-thread
		/// callback; a cancellation there surfaces as OperationCanceledException, which is caught
		/// and leaves DataSource unchanged. When sub-interventions are hidden, rows with a
		/// non-empty MereId are dropped first, and an empty search text keeps every remaining row.
		/// </summary>
		private void SearchContent(EModeListIntervention mode = EModeListIntervention.Recap)
		{
			string searchContent = _searchText.ToLowerInvariant();
		
			if (_searchRunning) // if a plinq process is running, we cancel it and create another cancellationToken source
			{
				researchCts.Cancel();
				researchCts = new();
			}

			System.Collections.Generic.IEnumerable<ListInterventionModel> query = null;
			IEnumerable<ListInterventionModel> data = ShowSousInterventions ? OfficialDataSource : OfficialDataSource.Where(x => string.IsNullOrEmpty(x.Model.Intervention.MereId));
			
			if (!string.IsNullOrEmpty(searchContent))
			{
				_searchRunning = true;
				// The lowercased text serves the id and upper-cased comparisons, and its
				// ToSearchString form serves the text fields.
				query = data.AsParallel().WithCancellation(researchCts.Token).Where(x => SearchIntervention(x.Model, searchContent, searchContent.ToSearchString()));
			}
			else
			{
				query = data.AsParallel().WithCancellation(researchCts.Token);
			}
			_searchRunning = false;
			
			MainThread.BeginInvokeOnMainThread(() => {
				try
				{
					DataSource = new(query.ToList()); // AsParallel needs to be called from the main thread 
					DataSourceEmpty = DataSource.Count <= 0;
					SortList(); // no need for a separate async process, just need to sort async once	
				} 
				catch (OperationCanceledException) {} // ignore the exception if thrown since execution has been canceled
			});
		}

		/// <summary>
		/// With an empty text it first restores the full list whenever the counts differ. It then
		/// filters OfficialDataSource on the thread pool and shows those matches. If a connection
		/// exists and LOD is allowed, it sends an online query and appends the hits to the local
		/// matches, waiting at most LOD_TIMEOUT; a timeout switches the view to local-only search.
		/// At the end, paging stays enabled only while the search text is empty.
		/// </summary>
		private async Task SearchContentOnline()
		{
			_searchRunning = true;
			string searchContent = _searchText.ToLowerInvariant();
			if(string.IsNullOrEmpty(searchContent) && !(DataSource.Count == OfficialDataSource.Count))
            {
				MainThread.BeginInvokeOnMainThread(() => {
					DataSource = new(OfficialDataSource);
					DataSourceEmpty = DataSource.Count <= 0;
				});
			}

			Task<List<ListInterventionModel>> searchOfflineTask = Task.Factory.StartNew(() => OfficialDataSource.Where(x => SearchIntervention(x.Model, searchContent, searchContent.ToSearchString())).ToList());
			List<ListInterventionModel> matchingItvs = await searchOfflineTask;

			MainThread.BeginInvokeOnMainThread(() => {
				DataSource = new(matchingItvs);
				DataSourceEmpty = DataSource.Count <= 0;
				SortList(); // no need for a separate async process, just need to sort async once
			});
			if (service.EvrenixServices.CanConnect && IsLODAllow())
			{
				ShowLoader();

				// the onlineRequest uses the same filterAttributes as the load filter but we're modifying it so we need a copy
				// plus we need to feed the online search with local data, since we need to reinject already loaded elements once the online search is completed
				CancellationTokenSource cts = new();
				Task<bool> searchOnlineTask = Task.Factory.StartNew(() =>
				{
					string[] localIds = OfficialDataSource.Select(x => x.Model.Id).ToArray();
					string aggregatedIds = localIds.Length == 0 ? string.Empty : localIds.Count() == 1 ? localIds[0] : localIds.Aggregate((a, b) => $"{a}|{b}");
					// A filter copy is built from Filtre. IdentifiantId, ToutesZones and Mere are
					// removed before being added again, so each carries the values of this search:
					// all loaded ids joined by '|', the search text, and the Mere attribute only
					// while sub-interventions are hidden.
					Filtre onlineFilter = Filtre.ToDataServiceFiltre();
					if (onlineFilter.Attributes.ContainsKey("IdentifiantId")) onlineFilter.Attributes.Remove("IdentifiantId");
					if (onlineFilter.Attributes.ContainsKey("ToutesZones")) onlineFilter.Attributes.Remove("ToutesZones");
					if (onlineFilter.Attributes.ContainsKey("Mere")) onlineFilter.Attributes.Remove("Mere");
					onlineFilter.AddFiltreAttribute("IdentifiantId", null, aggregatedIds);
					onlineFilter.AddFiltreAttribute("ToutesZones", searchContent);
					if (!ShowSousInterventions) onlineFilter.AddFiltreAttribute("Mere", "()");
					IEnumerable<dao.Intervention> intervsEnum = service.EvrenixServices.ExecuteAndResult(() => {
						List<DomainObject> objects = DataManager.Online.GetObjects(onlineFilter, 0);
						return objects.OfType<dao.Intervention>();
					});
					
					IEnumerable<ListInterventionModel> itvs = intervsEnum.Select(itv => new ListInterventionModel(new(itv), ModeList));
					// If the timeout cancelled the token while the server call ran, this throws,
					// and the results are dropped rather than appended to DataSource.
					cts.Token.ThrowIfCancellationRequested();
					
					
					if (!cts.IsCancellationRequested)
					{
						MainThread.BeginInvokeOnMainThread(() =>
						{
							DataSource.AddRange(itvs);
							DataSourceEmpty = DataSource.Count <= 0;
							SortList(); // no need for a separate async process, just need to sort async once
							ShowLoader(false);
						});
					}
					return true;
				}, cts.Token);
				
				// If the search task wins the race, awaiting it re-raises any exception it hit,
				// and the empty catch discards it. If the delay wins, the token is cancelled and
				// the view switches to local-only search.
				if (await Task.WhenAny(searchOnlineTask, Task.Delay(LOD_TIMEOUT)) == searchOnlineTask)
				{
					if (searchOnlineTask.IsCompleted)
					{
						try
						{
							await searchOnlineTask;
						}
						catch
						{
						}
					}
				}
				else
				{
					cts.Cancel();
					MainThread.BeginInvokeOnMainThread(() =>IsLocalSearchOnly = true);
				}

				cts.Dispose();
			}
			ShowLoader(false);
			_searchRunning = false;
			CanLoadMore = string.IsNullOrEmpty(searchContent);
		}

		/// <summary>
		/// Ignores a null model or empty id. When the intervention is missing from the offline
		/// store, a connection is required; without one a warning toast is shown and the method
		/// returns. Otherwise it appends the model offline and syncs that intervention's data from
		/// the server before opening the editor.
		/// </summary>
		public async Task OpenIntervention(InterventionModel model)
		{
			if (string.IsNullOrEmpty(model?.Id)) return;
			// if the offline db doesn't have the data, search online
			if (((IDataManager)DataManager.Offline).GetObject<DomainObject>("Intervention", model.Id) == null)
			{
				if (!service.EvrenixServices.CanConnect)
				{
					Toast.Show(Toast.EBadge.WARNING, Trad.lod_connexion_impossible_message.UpperFirstChar());
					return;
				}
				await Task.Run(() =>
				{
					DataManager.Offline.Append("Intervention", model.Intervention.Model);
					Sync.Engine.SyncInterventionData(new List<string>() { model.Id }, new List<string>(), true, true, default, true);
					Sync.Engine.RaiseSynchroEvent(100, string.Empty, string.Empty);
				});
			}
			InterventionUtils.Edit(model.Id, false);
		}

		/// <summary>
		/// Passes the current SortingOrder and the selection callback to the selection view model,
		/// then pushes the page on the main thread.
		/// </summary>
		public void OpenSortingSelectionView()
		{
			InterventionSortingSelectionViewModel vm = new();
			vm.Init(SortingOrder, new ActionCallBack<object>(SortingCriterionSelected_CallBack));
			Device.BeginInvokeOnMainThread(() =>
			{
				SortingSelectionView view = new() { BindingContext = vm };
				App.CurrentPage.Navigation.PushAsync(view);
			});
		}

		/// <summary>
		/// Builds markers from OfficialDataSource, not from the filtered DataSource, so the map
		/// shows every loaded intervention. Positions are ordered newest first and then the last
		/// matching one is taken, which is the oldest. For example, positions created at 10:00 and
		/// 12:00 give 10:00. Interventions without a position get no marker. The map page is pushed
		/// only if mapVM.Init returns true, and the screen loader is hidden in every case.
		/// </summary>
		public async void OpenMap()
		{
			MainThread.BeginInvokeOnMainThread(() =>
			{
				ScreenLoaderMessage = Trad.loader_message_ouverture_carte.UpperFirstChar();
				ScreenLoader = true;
			});

			List<MapMarker> markers = new();

			foreach (ListInterventionModel itvModel in OfficialDataSource)
			{
				
				List<GeoPositionnement> positions = InterventionFactory.Factory.GetGeopositionnements(itvModel.Model.Intervention);
				GeoPositionnement pos = positions.OrderByDescending(x => x.DateCreation).LastOrDefault(x => x.InterventionId == itvModel.Model.Intervention.Id); // Associated geoloc stored.
				if (pos != null) markers.Add(new MapMarker<dao.Intervention>(itvModel.Model.Intervention, (double)pos.Latitude, (double)pos.Longitude) { Model = itvModel.Model });
			}

			MapViewModel mapVM = new();  // Generate And Connect MapFrame
			if (!string.IsNullOrEmpty(PageSubName)) mapVM.Title = PageSubName.UpperFirstChar() ?? "";
			if (await mapVM.Init(
			markers,
			Map_OpenInterventionCallBack))
			{
				MapView view = new() { BindingContext = mapVM };
				MainThread.BeginInvokeOnMainThread(() => App.CurrentPage.Navigation.PushAsync(view));
			}
			MainThread.BeginInvokeOnMainThread(() => ScreenLoader = false); // Data Ready ?  Info Window  and Map open.
		}

		/// <summary>
		/// Reads the object again from the offline store by ShapeType and Id, and opens the editor
		/// only when that object is an Intervention. It returns true for any non-null argument,
		/// even when nothing was opened, and false for null.
		/// </summary>
		private bool Map_OpenInterventionCallBack(DomainObject intervention)
		{
			if (intervention != null)
			{
				DomainObject item = ((IDataManager)DataManager.Offline).GetObject<DomainObject>(intervention?.ShapeType, intervention?.Id);
				if (item != null && item is dao.Intervention)
				{
					InterventionUtils.Edit(item.Id, false);
				}
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Sorts a snapshot of DataSource on the thread pool, then replaces DataSource with a new
		/// collection on the main thread. Panier mode uses the panier sort from Sync. Historique
		/// sorts by DateFinIntervention and then FinReel, both descending. Every other mode uses
		/// GetTri.
		/// </summary>
		protected async Task SortList()
		{
			List<ListInterventionModel> sortedList = DataSource.ToList();
			List<ListInterventionModel> desSortedList = await Task.Factory.StartNew(() =>
			{
				
					List<SortingOrder> orders = new();
					List<ListInterventionModel> sourceList = DataSource.ToList();

					if (ModeList != EModeListIntervention.Panier && ModeList != EModeListIntervention.Historique)
						orders = new() { GetTri() };
					else if (ModeList == EModeListIntervention.Panier)
						orders = Sync.GetTriPanierInterventions();
					else if (ModeList == EModeListIntervention.Historique)
						orders = new List<SortingOrder> { new SortingOrder { PropertyName = "DateFinIntervention", Order = SortOrder.Descending },
							new SortingOrder { PropertyName = "FinReel", Order = SortOrder.Descending }};

				sortedList.Sort(new ListInterventionModelComparer(orders, ModeList));
				return sortedList;
			});
			sortedList = desSortedList;
			MainThread.BeginInvokeOnMainThread(() =>
			{
				DataSource = new(sortedList);
				DataSourceEmpty = sortedList.Count == 0;
			});
		}

		/// <summary>
		/// Reads the saved recap/non-planned preference and stores it in SortingOrder, which
		/// OpenSortingSelectionView passes on. Without a saved preference it defaults to descending
		/// DateCreation in non-planned mode and descending Id otherwise.
		/// </summary>
		protected SortingOrder GetTri()
		{
			SortingOrder = _context.LocalPreference.TriRecapNonPlanifiees;
			if (SortingOrder == null)
			{
				SortingOrder = new()
				{
					PropertyName = ModeList == EModeListIntervention.InterventionNonPlanifiees ? "DateCreation" : "Id",
					Order = SortOrder.Descending
				};
			}
			return SortingOrder;
		}

		/// <summary>
		/// A SortingOrder selection becomes the preference that GetTri reads, and the context is
		/// saved. Navigation goes back and the method returns true whatever argument it received.
		/// </summary>
		public bool SortingCriterionSelected_CallBack(object o)
		{
			if (o is SortingOrder && o != null)
			{
				SortingOrder order = o as SortingOrder;
				_context.LocalPreference.TriRecapNonPlanifiees = order;
				DataManager.AppData.SaveContext(_context);				
			}
			Back();
			return true;
		}

		/// <summary>
		/// Re-enables paging and, when offline with a search text, limits the search to local data
		/// before running it again.
		/// </summary>
		private void SousInterventionsVisibilityChanged()
		{
			CanLoadMore = true;
			IsLocalSearchOnly = !EvrenixServices.CanConnect && !string.IsNullOrEmpty(SearchText);
			Search();
		}

		#region LoadMore

		/// <summary>
		/// Allows LOD only in Panier or Historique mode, and only when the server version reaches
		/// Sync.LOD_HISTORIQUE_BO_MIN_VERSION. With a Parc, the matching panier or historique sync
		/// permission must also be on. A panier opened from a DemandeIntervention has no Parc and
		/// skips that check.
		/// </summary>
		public bool IsLODAllow()
		{
			if (!ModeList.Equals(EModeListIntervention.Panier) && !ModeList.Equals(EModeListIntervention.Historique)) return false;
			if (EvrenixServices.VersionEvrenix < Sync.LOD_HISTORIQUE_BO_MIN_VERSION) return false;
			if (ModeList == EModeListIntervention.Panier && Parc != null && !Sync.IsSyncPanierAllow()) return false;
			if (ModeList == EModeListIntervention.Historique && Parc != null && !Sync.IsSyncHistoriqueAllow()) return false;

			return true;
		}

		/// <summary>
		/// Returns an empty list without a request before the first load or while a search runs. On
		/// a filter copy it sets IdentifiantId to every loaded id joined by '|' and renames other
		/// attributes ending in "Id" by dropping that suffix, for example "ParcId" becomes "Parc".
		/// Mere is added or removed to follow ShowSousInterventions.
		/// </summary>
		public async Task<List<ListInterventionModel>> LoadMore()
		{
			if (!_hasFirstLoaded || _searchRunning) return new List<ListInterventionModel>();

			List<ListInterventionModel> result = null;

			IsLODBusy = true;
			var filtre = ModeList.Equals(EModeListIntervention.Historique) ? LODFiltre.ToDataServiceFiltre() : Filtre.ToDataServiceFiltre();
			
			// adding local Ids to attributes, jump on 2nd page. Since itvs are ordered by date, page 2 should be arbitrary above an hour from now.
			string[] localIds = OfficialDataSource.Select(x => x.Model.Id.ToString()).ToArray();
			string aggregatedIds = string.Empty;
			if (localIds.Length > 0)
				aggregatedIds = localIds.Length == 1 ? localIds[0] : localIds.Aggregate((a, b) => $"{a}|{b}");
			
			if (filtre.Attributes.ContainsKey("IdentifiantId")) filtre.Attributes.Remove("IdentifiantId");
			filtre.AddFiltreAttribute("IdentifiantId", null, aggregatedIds);

			// making manual IdRef => Id transformation since GetObjects doesn't accept it
			// might be updated BO side via IConvertible ? idem WS
			var tempAttr = new Dictionary<string, FilterAttribute>();
			foreach (KeyValuePair<string, FilterAttribute> kvp in filtre.Attributes)
			{
				if (!kvp.Key.EndsWith("Id") || kvp.Key == "IdentifiantId")
					tempAttr.Add(kvp.Key, kvp.Value);
				else
					tempAttr.Add(kvp.Key.Substring(0, kvp.Key.Length - 2), kvp.Value);
			}
			filtre.Attributes = tempAttr;


			if (!filtre.Attributes.ContainsKey("Mere") && !ShowSousInterventions)
			{
				filtre.AddFiltreAttribute("Mere", "()");
			}
			else if (filtre.Attributes.ContainsKey("Mere") && ShowSousInterventions)
			{
				filtre.Attributes.Remove("Mere");
			}

			List<ListInterventionModel> res = await Task.Run(async () =>
			{
				List<dao.Intervention> res = null;

				CancellationTokenSource cts = new();
				// only lod if connection allowed.
				Task<List<dao.Intervention>> loadMoreTask = Task.Factory.StartNew(() =>
				{
					// The page size of 5 matches the CanLoadMore check below.
					List<dao.Intervention> loaded = service.EvrenixServices.ExecuteAndResult(() => DataManager.Online.GetObjects<dao.Intervention>(filtre, 0, 5), false, false);
					cts.Token.ThrowIfCancellationRequested();
					return loaded;
				}, cts.Token);

				// Blocks a pool thread for up to LOD_TIMEOUT; it returns true only when the
				// request finished in time.
				if (loadMoreTask.Wait((int)LOD_TIMEOUT.TotalMilliseconds, cts.Token))
				{
					if (loadMoreTask.IsCompleted)
						res = await loadMoreTask;
				}
				else
				{
					cts.Cancel();
				}
				// With no result, an empty list is returned when a connection exists and there was
				// no timeout, which ends paging. Otherwise null is returned, which shows the error
				// message below and keeps paging enabled.
				if (res == null)
				{
					return EvrenixServices.CanConnect && !cts.IsCancellationRequested ? new List<ListInterventionModel>() : null;
				}
				cts.Dispose();

				return res.Select(itv => new ListInterventionModel(new(itv), EModeListIntervention.Historique)).ToList();
			});

			result = res;
			if (result != null)
			{
				MainThread.BeginInvokeOnMainThread(() =>
				{
					_localIds.Concat(result.Select(x => x.Model.Id.ToString()));
					// A full page of 5 means more may exist, while a shorter page stops further
					// paging. For example, 3 rows back sets it false.
					CanLoadMore = result.Count == 5;
					OfficialDataSource.AddRange(new ObservableCollectionFast<ListInterventionModel>(result));
					DataSource.AddRange(new ObservableCollectionFast<ListInterventionModel>(result));
					RaisePropertyChange(nameof(DataSourceEmpty));
				});
				// While a search text is active, Search runs again so the new rows go through the
				// same filter.
				if (!string.IsNullOrEmpty(_searchText)) Search();
			}
			else // LOD timeout or any error
			{

				MainThread.BeginInvokeOnMainThread(() =>
				{
					ErrorLODMessage = service.EvrenixServices.CanConnect ? Trad.lod_serveur_injoignable_message.UpperFirstChar() : Trad.lod_connexion_impossible_message.UpperFirstChar() ;
					CanLoadMore = true; // yes !
				});
			}
			IsLODBusy = false;
			return result;
		}

		#endregion
	}
}
