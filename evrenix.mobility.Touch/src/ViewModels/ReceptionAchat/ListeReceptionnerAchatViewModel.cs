/*
 * Drives a list screen of establishments read from the local SQLite store: those linked as counter
 * suppliers (FournisseurComptoir = 1) to the current user's site, optionally widened with
 * establishments used as addresses in ElementParc rows. LoadData builds EtablissementModel items
 * into OfficialDataSource, the full loaded set, and DataSource, the displayed set. Search filters
 * OfficialDataSource into DataSource, and SortList reorders DataSource. LastKnownLocation, read by
 * Init or fetched by Geolocate, feeds each item's distance and switches the sort from title to
 * distance. The counter-only filter is persisted in the context's LocalPreference.FiltreListe, and
 * Init sets the picker callback and selected id that LoadData reads.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Models;
using evrenix.mobility.Touch.Services;
using evrenix.mobility.Touch.ViewForms.ReceptionAchat;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.UIKit.Dialogs;
using core;
using dao;
using static engine.Filtres;
using static engine.Sync;
using Xamarin.Essentials;
using Xamarin.Forms;
using data;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using service;
using Acr.UserDialogs;
using System.Threading;
using System;
using AsyncAwaitBestPractices.MVVM;
using System.Collections.Generic;
using SQLite;
using tools;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace evrenix.mobility.Touch.ViewModels.ReceptionAchat
{
    using Etablissement = dao.Etablissement;
    public class ListeReceptionnerAchatViewModel : ViewModelBase
    {
        #region Constant
        /// <summary>
        /// Key under which the supplier filter is stored in LocalPreference.FiltreListe; its value
        /// is an empty string until a filter has been chosen, otherwise one of the two constants
        /// below.
        /// </summary>
        private const string FILTRE_FOURNISSEURS_COMPTOIRS = "filtreFournisseursComptoirs";
        /// <summary>
        /// Stored filter value that restricts the list to counter suppliers; LoadData compares
        /// against it to drop the ElementParc part of the query.
        /// </summary>
        private const string FOURNISSEURS_COMPTOIRS_ONLY = "filtreFournisseursComptoirsOnly";
        /// <summary>
        /// Stored filter value for the full list; being non-empty, it stops LoadData from switching
        /// back to counter-only on its own.
        /// </summary>
        private const string FOURNISSEURS_COMPTOIRS_ALL = "filtreFournisseursComptoirsAll";
        #endregion

        #region Fields
        /// <summary>
        /// Saved application context holding LocalPreference; read by GetFiltreFournisseur and
        /// written by FiltreFournisseur_Changed.
        /// </summary>
        private ModelContextState _context;

        /// <summary>
        /// Token source for the parallel search query; Search cancels and replaces it after an
        /// earlier search, so a query queued by that search throws OperationCanceledException
        /// instead of overwriting newer results.
        /// </summary>
        private CancellationTokenSource _tokenSource = new CancellationTokenSource();

        /// <summary>
        /// Set once a non-empty search has started; from then on every Search cancels the previous
        /// token first.
        /// </summary>
        private bool _searchRunning = false;

        private string _searchText = string.Empty;
        private ObservableCollectionFast<EtablissementModel> _dataSource = new ObservableCollectionFast<EtablissementModel>();

        /// <summary>
        /// Mirrors whether the stored filter is counter-only; updated by GetFiltreFournisseur and
        /// FiltreFournisseur_Changed.
        /// </summary>
        private bool _fournisseurComptoirsOnly = false;

        private bool _isSwitchFilterEnabled = false;

        private bool _isKebabMenuOpen = false;
        private ObservableCollectionFast<ModelCommand> _kebabMenuDataSource = new ObservableCollectionFast<ModelCommand>();

        private bool _isGeolocating = false;

        private bool _isGeolocationEnabled = true;
        #endregion

        #region Access
        public CancellationToken CancellationToken { get; private set; }

        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                SetProperty(ref _searchText, value, propertyName: nameof(SearchText));
            }
        }
        public ObservableCollectionFast<EtablissementModel> DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                SetProperty(ref _dataSource, value, propertyName: nameof(DataSource));
                // IsDataSourceEmpty is computed from _dataSource, so it is notified whenever the
                // collection is replaced; changes made inside the collection do not notify it.
                RaisePropertyChange(nameof(IsDataSourceEmpty));
            }
        }
        public bool IsDataSourceEmpty => _dataSource.Count == 0;

        public bool IsKebabMenuOpen
        {
            get
            {
                return _isKebabMenuOpen;
            }
            set
            {
                SetProperty(ref _isKebabMenuOpen, value, propertyName: nameof(IsKebabMenuOpen));
            }
        }
        public ObservableCollectionFast<ModelCommand> KebabMenuDataSource
        {
            get
            {
                return _kebabMenuDataSource;
            }
            set
            {
                SetProperty(ref _kebabMenuDataSource, value, propertyName: nameof(KebabMenuDataSource));
            }
        }
        /// <summary>
        /// Read-only mirror of IsKebabMenuOpen; HideMenu raises its change explicitly because
        /// nothing else does.
        /// </summary>
        public bool MenuOpen => IsKebabMenuOpen;

        public SortingOrder SortingOrder { get; private set; }
		
        public bool FournisseurComptoirsOnly
        {
            get
            {
                return _fournisseurComptoirsOnly;
            }
            set
            {
                SetProperty(ref _fournisseurComptoirsOnly, value, propertyName: nameof(FournisseurComptoirsOnly));
            }
        }

        public bool IsSwitchFilterEnabled
        {
            get 
            {
                return _isSwitchFilterEnabled; 
            }
            set
            { 
                SetProperty(ref _isSwitchFilterEnabled, value, propertyName: nameof(IsSwitchFilterEnabled));
            }
        }

        /// <summary>
        /// Set by GetLastKnownLocation or Geolocate; while null, every distance is unknown and the
        /// list is sorted by title.
        /// </summary>
        public Location LastKnownLocation { get; private set; }
        public bool IsGeolocating
        {
            get =>
                _isGeolocating;
            set
            {
                SetProperty(ref _isGeolocating, value, propertyName: nameof(IsGeolocating));
            }
        }

        public bool IsGeolocationEnabled
        {
            get =>
                _isGeolocationEnabled;
            set
            {
                SetProperty(ref _isGeolocationEnabled, value, propertyName: nameof(IsGeolocationEnabled));
            }
        }

        /// <summary>
        /// Full result of the last LoadData, kept so Search can filter from it without querying the
        /// database again.
        /// </summary>
        public ObservableCollectionFast<EtablissementModel> OfficialDataSource { get; private set; } = new ObservableCollectionFast<EtablissementModel>();
        /// <summary>
        /// Id of the item to show as focused; null or empty focuses the 'no element' entry in
        /// picker mode.
        /// </summary>
        public string IdSelected { get; private set; } = null;
        public string FiltreFournisseursComptoirs { get; private set; }

        /// <summary>
        /// Hides the base CallBack; when non-null the list works as a picker and OpenListOrder
        /// hands the chosen establishment to it instead of navigating.
        /// </summary>
        public new ActionCallBack<object> CallBack { get; private set; }
        public bool ModeSelection => CallBack != null;

        public ICommand SearchCommand { get; private set; }
        public ICommand SynchroCommand { get; private set; }
        public ICommand LoadCommand { get; private set; }
        public ICommand GeolocateCommand { get; private set; }
        public ICommand ChangeGeolocateRightCommand { get; private set; }
        public ICommand CallFournisseurCommand { get; private set; }
        public ICommand OpenSortingSelectionCommand { get; private set; }
        public ICommand OpenListOrderCommand { get; private set; }
        public ICommand ItineraryCommand { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Loads the context and wires the commands; data is not loaded here but through
        /// LoadCommand.
        /// </summary>
        public ListeReceptionnerAchatViewModel() : base()
        {
            // On initialise le contexte de sauvegarde/lecture
            _context = DataManager.AppData.LoadContext();
            
            // Create Command
            SearchCommand = new Command(Search);
            SynchroCommand = new Command(Synchro);
            LoadCommand = new AsyncCommand(LoadData);
            // Geolocate awaits a permission check, a possible dialog and a location fix, so it is
            // started on a thread-pool task.
            GeolocateCommand = new Command(() => Task.Run(() => Geolocate()));
            CallFournisseurCommand = new Command<string>(Call);
            OpenListOrderCommand = new Command<EtablissementModel>(OpenListOrder);
            // Opens a map for the establishment whose id is in Tag; the 'no element' entry has a
            // null Tag and is ignored, as is an id not found offline.
            ItineraryCommand = new Command<EtablissementModel>((model) => {
                if (model.Tag != null)
                {
                    Etablissement fournisseur = DataManager.Offline.GetObject<Etablissement>(nameof(Etablissement), model.Tag.ToString());
                    if (fournisseur != null)
                    {
                        MapService.OpenMapAsync(fournisseur, fournisseur?.NomComplet?.UpperFirstChar() ?? string.Empty);
                    }
                }
            }); ;
            ChangeGeolocateRightCommand = new Command(ChangeGeolocateRight);
        }
        #endregion

        #region Init
        /// <summary>
        /// Records the picker callback and selected id, reloads the context, builds the menu and
        /// starts reading the last known location. LoadKebabMenu and GetLastKnownLocation are async
        /// void, so they may still be running when the returned task completes, and a load started
        /// right away may have no location yet, leaving every distance unknown.
        /// </summary>
        public virtual Task Init(ActionCallBack<object> callBack = null, string idSelected = null)
        {
            Task result = base.Init();
            CallBack = callBack;
            IdSelected = idSelected;

            _context = DataManager.AppData.LoadContext();

            LoadKebabMenu();

            GetLastKnownLocation();

            return result;
        }
        #endregion

        #region Method
        /// <summary>
        /// Builds the two menu entries, sync and sort, on a background task and assigns the
        /// collection on the main thread because it is bound to the UI. Each entry closes the menu
        /// before running its command.
        /// </summary>
        public async void LoadKebabMenu()
        {
            await Task.Run(() => 
            {
                ObservableCollectionFast<ModelCommand> modelsCommand = new ObservableCollectionFast<ModelCommand>();
                modelsCommand.Add(new ModelCommand()
                {
                    Title = Trad.synchroniser.UpperFirstChar(),
                    Icone = "fa-refresh",
                    Command = new Command(() => {
                        HideMenu();
                        SynchroCommand.Execute(null);
                    })
                });
                modelsCommand.Add(new ModelCommand()
                {
                    Title = Trad.trier.UpperFirstChar(),
                    Icone = "fa-sort",
                    Command = new Command(() => {
                        HideMenu();
                        OpenSortingSelectionCommand.Execute(null);
                    })
                });
                MainThread.BeginInvokeOnMainThread(() => KebabMenuDataSource = modelsCommand);
            });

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
        /// Hands the number to the platform app manager to place a call.
        /// </summary>
        public void Call(string number)
        {
            AbstractAppManager.Instance.CallNumber(number);
        }

        /// <summary>
        /// Chargement de la liste
        /// </summary>
        private async Task<bool> LoadData()
        {
            // Runs the query and item building off the UI thread and returns true once the UI
            // update has been queued, not once it has run.
            return await Task.Run(() =>
            {
                // On désactive le filtre pendant la recherche
                IsSwitchFilterEnabled = false;
                // During a refresh started by Synchro, IsRefreshing is already set, so IsLoading
                // stays false and only the refresh state is shown.
                IsLoading = !IsRefreshing;
                List<Etablissement> all = new List<Etablissement>();
                string filtreFournisseur = GetFiltreFournisseur();
                // Single quotes are doubled because the site id is spliced into SQL string
                // literals below.
                string siteImputeId = engine.Sync.Engine.CurrentUser?.EtablissementId?.Replace("'", "''");

                // On vérifie qu'il y a bien des fournisseurs en mode comptoir avant d'appliquer le filtre
                if (string.IsNullOrEmpty(filtreFournisseur))
                {
                    // Runs only when no filter has ever been stored (empty string): if the site
                    // has at least one counter supplier, the filter is switched to counter-only
                    // and saved. Passing false avoids starting a second LoadData from inside this
                    // one. A stored ALL value is non-empty, so a user's choice is never overridden
                    // here.
                    string requestCheck = "SELECT count(1) " +
                    "FROM (SELECT 1 FROM SQLiteModelRelFournisseur " +
                    $"WHERE FournisseurComptoir = 1 AND SiteImputeId = '{siteImputeId}' LIMIT 1)";
                    int count = SQLiteToolbox.Instance.GetDatabaseGenericValue<int>(requestCheck);
                    if (count > 0)
                    {
                        FiltreFournisseur_Changed(FOURNISSEURS_COMPTOIRS_ONLY, false);
                        filtreFournisseur = FOURNISSEURS_COMPTOIRS_ONLY;
                    }
                }
                // Counter suppliers of the site are always included; unless the filter is
                // counter-only, establishments used as addresses in ElementParc are added too.
                // GROUP BY Id keeps one row per establishment.
                string request = "SELECT Nom, Id, Telephone, Latitude, Longitude, Adresse1, Adresse2, Adresse3, CodePostal, Ville " +
                    "FROM SQLiteModelEtablissement " +
                    "WHERE Id in (SELECT FournisseurId FROM SQLiteModelRelFournisseur " +
                    $"WHERE FournisseurComptoir = 1 AND SiteImputeId = '{siteImputeId}')" +
                    (
                    filtreFournisseur.Equals(FOURNISSEURS_COMPTOIRS_ONLY) ? 
                        string.Empty :
                        "OR Id in (SELECT AdresseId FROM SQLiteModelElementParc WHERE TypeElementParcId = 'TYPE-ELEMENT-PARC#ADRESSE')"
                    ) + 
                    "GROUP BY Id";
                // Each row maps to a ListeReceptionAchatItem, whose AdresseComplete supplies the
                // subtitle.
                List<ListeReceptionAchatItem> dataSource = AbstractSQLOfflineDataManager.Instance.ToolBox.QueryDataGeneric<ListeReceptionAchatItem>(request);

                List<EtablissementModel> tempDataSource = new List<EtablissementModel>();

                foreach(var fournisseur in dataSource)
                {
                    // A distance is computed only when a location is known and both coordinates
                    // are non-zero, otherwise it is 0 km; IsDistanceUnknown is set only when there
                    // is no location or both coordinates are 0. So a supplier at latitude 0,
                    // longitude 2.35 gets distance 0 without being flagged unknown.
                    tempDataSource.Add(new EtablissementModel()
                    {
                        Title = fournisseur.Nom,
                        Tag = fournisseur.Id,
                        DistanceFromUser = (LastKnownLocation != null && fournisseur.Longitude != 0 && fournisseur.Latitude != 0) ? Location.CalculateDistance(LastKnownLocation.Latitude, LastKnownLocation.Longitude, (double)fournisseur.Latitude, (double)fournisseur.Longitude, DistanceUnits.Kilometers) : 0,
                        IsDistanceUnknown = LastKnownLocation == null || (fournisseur.Longitude == 0 && fournisseur.Latitude == 0),
                        SubTitle = fournisseur.AdresseComplete,
                        Description = fournisseur.Telephone,

                        Focused = IdSelected == fournisseur.Id,
                        InSelectionMode = ModeSelection
                    });
                }

                // In picker mode a 'no element' entry with a null Tag is put first; choosing it
                // passes null to the callback, and it is focused when no id was preselected.
                if(ModeSelection)
                {
                    tempDataSource.Insert(0, new EtablissementModel()
                    {
                        Title = Trad.aucun_element.UpperFirstChar(),
                        Persistent = null,
                        Tag = null,
                        DistanceFromUser = 0,
                        Focused = string.IsNullOrEmpty(IdSelected),
                        InSelectionMode = true
                    });
                }

                // Both collections are built from the same list but are separate instances, so
                // sorting or filtering DataSource leaves OfficialDataSource intact. The flags are
                // reset only after the bound collections change, which re-enables the filter
                // switch.
                Device.BeginInvokeOnMainThread(() =>
                {
                    DataSource = new ObservableCollectionFast<EtablissementModel>(tempDataSource);
                    OfficialDataSource = new ObservableCollectionFast<EtablissementModel>(tempDataSource);

                    SortList();

                    IsLoading = false;
                    IsSwitchFilterEnabled = true;
                    IsRefreshing = false;
                }
                );

                return true;
            });
        }
        private void Search()
        {
            // Nothing to filter before the first load or when it returned no rows; DataSource is
            // left as it is.
            if (OfficialDataSource == null || OfficialDataSource.Count == 0) return;

            // The same ToSearchString normalization is applied to the search text here and to each
            // field compared in SearchEtablissement.
            string searchContent = SearchText.ToLowerInvariant();
            IEnumerable<EtablissementModel> query = OfficialDataSource;

            if (_searchRunning)
            {
                _tokenSource.Cancel();
                _tokenSource = new CancellationTokenSource();
            }
            if (!string.IsNullOrEmpty(searchContent))
            {
                _searchRunning = true;

                if (!string.IsNullOrEmpty(searchContent))
                {
                    string searchR = searchContent.ToSearchString();
                    // The query is lazy: it runs only at ToList in the main-thread callback below,
                    // which is where cancellation by a later search surfaces.
                    query = query.AsParallel().WithCancellation(_tokenSource.Token).Where(x => SearchEtablissement(x, searchContent, searchR));
                }
            }
            else
            {
                // An empty search shows every loaded item again, still tied to the token so it can
                // be cancelled like a filtered query.
                query = OfficialDataSource.AsParallel().WithCancellation(_tokenSource.Token);
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // OfficialDataSource keeps the unsorted load order, so the filtered result
                    // must be sorted again.
                    DataSource = new ObservableCollectionFast<EtablissementModel>(query.ToList());
                    SortList();
                }
                catch (OperationCanceledException)
                {
                    Console.WriteLine($"Caught cancellation exception");
                }
            });
        }
        /// <summary>
        /// Matches when the normalized search text occurs in the normalized Title, SubTitle or
        /// Description, checked in that order; a null model never matches.
        /// </summary>
        private bool SearchEtablissement(EtablissementModel model, string search, string searchR)
        {
            if (model == null) return false;
            else if (model.Title.ToSearchString().Contains(searchR))
            {
                return true;
            }
            else if (model.SubTitle.ToSearchString().Contains(searchR))
            {
                return true;
            }
            else if (model.Description.ToSearchString().Contains(searchR))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sorts DataSource by the descriptor from GetTri and replaces the collection. In picker
        /// mode the null-Tag 'no element' entry is taken out first and put back at the top, so it
        /// never moves. Title and then Tag break ties, so equal keys give a repeatable order. Any
        /// failure while sorting shows an error toast instead of replacing the collection.
        /// </summary>
        private void SortList()
        {
            SortingOrder sortDescriptor = GetTri();

            List<EtablissementModel> tempDataSource = new List<EtablissementModel>();
            EtablissementModel first = null;
            if (!string.IsNullOrEmpty(sortDescriptor.PropertyName))
            {
                try
                {
                    if (DataSource.Count > 0)
                    {
                        if (ModeSelection && DataSource.First()?.Tag == null)
                        {
                            first = DataSource.First();
                            DataSource.RemoveAt(0);
                        }

                        if (sortDescriptor.Order == SortOrder.Ascending)
                        {
                            if (LastKnownLocation != null)
                            {
                                // With a location the key is DistanceFromUser, a double. Items
                                // with a positive distance come first, nearest first, and items at
                                // 0 go last. For distances 3.2, 0 and 1.5 the first key gives
                                // true, false, true, so the order is 1.5, 3.2, then 0.
                                tempDataSource = DataSource.OrderByDescending(x => (double)x?.GetType()?.GetProperty(sortDescriptor.PropertyName).GetValue(x, null) > 0)
                                    .ThenBy(x => x?.GetType()?.GetProperty(sortDescriptor.PropertyName).GetValue(x, null))
                                    .ThenBy(x => x.Title)
                                    .ThenBy(x => x.Tag?.ToString() ?? string.Empty)
                                    .ToList();
                            }
                            else
                            {
                                // Without a location GetTri picks Title, so items are ordered by
                                // title and then by Tag.
                                tempDataSource = DataSource.OrderBy(x => x?.GetType()?.GetProperty(sortDescriptor.PropertyName).GetValue(x, null))
                                    .ThenBy(x => x?.GetType()?.GetProperty(sortDescriptor.PropertyName).GetValue(x, null))
                                    .ThenBy(x => x.Title)
                                    .ThenBy(x => x.Tag?.ToString() ?? string.Empty)
                                    .ToList();
                            }
                        }
                        else
                        {
                            tempDataSource = DataSource.OrderByDescending(x => x?.GetType()?.GetProperty(sortDescriptor.PropertyName).GetValue(x, null))
                                .ThenBy(x => x.Title)
                                .ThenBy(x => x.Tag?.ToString() ?? string.Empty)
                                .ToList();
                        }

                    }
                    // Puts the picker entry back only if it was taken out above.
                    if (ModeSelection && first != null)
                    {
                        tempDataSource.Insert(0, first);
                    }

                    DataSource = new ObservableCollectionFast<EtablissementModel>(tempDataSource);
                }
                catch
                {
                    Toast.Show(Toast.EBadge.ERROR, Trad.error_tri_liste.UpperFirstChar(), Toast.EDuration.LONG);
                }
            }
        }
        /// <summary>
        /// Chooses and stores in SortingOrder an ascending sort on DistanceFromUser when a location
        /// is known, otherwise on Title.
        /// </summary>
        private SortingOrder GetTri()
        {
            if (LastKnownLocation != null)
            {
                SortingOrder = new SortingOrder()
                {
                    PropertyName = nameof(EtablissementModel.DistanceFromUser),
                    Order = SortOrder.Ascending
                };
            }
            else
            {
                SortingOrder = new SortingOrder()
                {
                    PropertyName = nameof(EtablissementModel.Title),
                    Order = SortOrder.Ascending
                };
            }
            return SortingOrder;
        }
        /// <summary>
        /// Requires a connection even in picker mode. In picker mode the establishment found by
        /// Tag, or null for the 'no element' entry, goes to the callback; otherwise the purchase
        /// order list page for that establishment is pushed onto the current page's navigation
        /// stack.
        /// </summary>
        private void OpenListOrder(EtablissementModel model)
        {
            if (EvrenixServices.CanConnect)
            {
                Etablissement fournisseur = model.Tag != null ? DataManager.Offline.GetObject<Etablissement>(nameof(Etablissement), model.Tag.ToString()) : null;
                if (ModeSelection)
                {
                    CallBack(fournisseur);
                }
                else
                {
                    if (fournisseur != null)
                    {
                        // The new view model is initialized with the establishment before it is
                        // bound to its view.
                        ListeCommandeAchatViewModel listeCommandeAchatViewModel = new ListeCommandeAchatViewModel();
                        listeCommandeAchatViewModel.Init(fournisseur);
                        ListeCommandeAchatView listeCommandeAchatView = new ListeCommandeAchatView()
                        {
                            BindingContext = listeCommandeAchatViewModel
                        };
                        App.CurrentPage.Navigation.PushAsync(listeCommandeAchatView);
                    }
                    else
                    {
                        Toast.Show(Toast.EBadge.ERROR, Trad.erreur_inconnue.UpperFirstChar(), Toast.EDuration.LONG);
                    }
                }
            }
            else
            {
                Toast.Show(Toast.EBadge.ERROR, Trad.error_internet_required.UpperFirstChar(), Toast.EDuration.LONG);
            }
        }

        /// <summary>
        /// Without location permission, disables geolocation and asks whether to open the app
        /// settings. With permission, requests a high-accuracy fix with a 30 second timeout, stores
        /// it and reloads the list so the distances and the distance sort apply.
        /// </summary>
        private async void Geolocate()
        {
            PermissionStatus statusLocalisationInUse = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();

            if (statusLocalisationInUse != PermissionStatus.Granted)
            {
                IsGeolocationEnabled = false;

                bool answer = await Dialog.ShowQuestionAsync(Trad.error_geolocation_impossible.UpperFirstChar(), Trad.error_geolocation_not_enabled_or_authorized.UpperFirstChar(), Trad.parametres.UpperFirstChar(), Trad.continuer.UpperFirstChar());

                if (answer)
                {
                    AppInfo.ShowSettingsUI();
                    return;
                }
            }
            else
            {
                IGeolocationService geolocationService = GeolocationService;
                GeolocationRequest geolocationRequest = new GeolocationRequest()
                {
                    DesiredAccuracy = GeolocationAccuracy.High,
                    Timeout = TimeSpan.FromSeconds(30),
                };

                LastKnownLocation = await geolocationService.GetLocationAsync(geolocationRequest, false, false);

                // IsGeolocating is set and cleared on the main thread around the reload, so the
                // bound indicator covers the whole LoadData.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsGeolocating = true;
                    await LoadData();
                    IsGeolocating = false;
                });
            }
        }

        /// <summary>
        /// Only turns IsGeolocationEnabled off when permission is not granted; it never turns it
        /// back on.
        /// </summary>
        private async void ChangeGeolocateRight()
        {
            PermissionStatus statusLocalisationInUse = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();

            if (statusLocalisationInUse != PermissionStatus.Granted)
            {
                IsGeolocationEnabled = false;
            }
        }

        /// <summary>
        /// Reads the cached location without requesting a new fix. Missing permission is only
        /// logged as a warning; any other error is logged as fatal and reported to App Center.
        /// </summary>
        private async void GetLastKnownLocation()
        {
            try
            {
                LastKnownLocation = await GeolocationService.GetLastKnownLocationAsync();
            }
            catch (PermissionException ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.Warn, $"{nameof(ListeReceptionnerAchatViewModel)}/{nameof(GetLastKnownLocation)}", $"Tentative d'accès la localisation sans la permission", ex);
            }
            catch (Exception ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.Fatal, $"{nameof(ListeReceptionnerAchatViewModel)}/{nameof(GetLastKnownLocation)}", ex.Message, ex);
                Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// Sets IsRefreshing first so the reload shows the refresh state rather than IsLoading, and
        /// locks the filter switch until LoadData re-enables it. The sync runs only when a
        /// connection is available and no sync is running; otherwise the maj_deja_encours toast is
        /// shown and both flags are restored.
        /// </summary>
        private async void Synchro()
        {
            IsRefreshing = true;
            IsSwitchFilterEnabled = false;
            if (EvrenixServices.CanConnect && !engine.Sync.Engine.Running)
            {
                bool res = await Task.Run(() =>
                {
                    System.Func<bool> func = () =>
                    {
                        // Only the data selected by the counter-supplier relation filter is
                        // synchronized, through EvrenixServices.ExecuteAndResult; the list is
                        // reloaded afterward whatever the result.
                        engine.Sync.Engine.SyncFiltre(engine.Filtres.GetRelFournisseurComptoirFiltre());
                        return true;
                    };
                    return EvrenixServices.ExecuteAndResult(func, true);
                });
                LoadData();
            }
            else
            {
                UserDialogs.Instance.Toast(Trad.maj_deja_encours.UpperFirstChar());
                IsRefreshing = false;
                IsSwitchFilterEnabled = true;
            }
        }

        /// <summary>
        /// Reads the stored supplier filter into FiltreFournisseursComptoirs and
        /// FournisseurComptoirsOnly and returns it. A missing dictionary is created, and a missing
        /// key is added with an empty string before the context is saved, so on first use this
        /// returns empty, which lets LoadData choose a default. With no context it returns empty
        /// without touching the properties.
        /// </summary>
        public string GetFiltreFournisseur()
        {
            if (_context != null)
            {
                if (_context.LocalPreference.FiltreListe == null) _context.LocalPreference.FiltreListe = new Dictionary<string, string>();

                FiltreFournisseursComptoirs = _context.LocalPreference.FiltreListe.Count > 0 &&
                   _context.LocalPreference.FiltreListe.ContainsKey(FILTRE_FOURNISSEURS_COMPTOIRS) ?
                   _context.LocalPreference.FiltreListe[FILTRE_FOURNISSEURS_COMPTOIRS] : null;

                // Si trouvé, on le restore... sinon on prend la valeur par défaut
                if (FiltreFournisseursComptoirs == null)
                {
                    _context.LocalPreference.FiltreListe.Add(FILTRE_FOURNISSEURS_COMPTOIRS, string.Empty);
                    DataManager.AppData.SaveContext(_context);

                    FiltreFournisseursComptoirs = string.Empty;
                }
                FournisseurComptoirsOnly = FiltreFournisseursComptoirs.Equals(FOURNISSEURS_COMPTOIRS_ONLY);
                return FiltreFournisseursComptoirs;
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Stores the criterion under the filter key, adding or overwriting it, saves the context
        /// and updates FournisseurComptoirsOnly. It reads _context without a null check, so the
        /// context must be loaded. It reloads unless reloadDataSource is false, which is what
        /// LoadData passes.
        /// </summary>
        public async void FiltreFournisseur_Changed(string criterion, bool reloadDataSource = true)
        {
            // On sauvegarde le filtre
            _context.LocalPreference.FiltreListe[FILTRE_FOURNISSEURS_COMPTOIRS] = criterion;
            DataManager.AppData.SaveContext(_context);

            FournisseurComptoirsOnly = _context.LocalPreference.FiltreListe[FILTRE_FOURNISSEURS_COMPTOIRS].Equals(FOURNISSEURS_COMPTOIRS_ONLY);

            // On réalise le chargement des données
            if (reloadDataSource)
            {
                bool res = await LoadData();
            }
        }
        /// <summary>
        /// Maps the switch state to a stored value: on gives counter-only and off gives the full
        /// list, never the empty default.
        /// </summary>
        public void FiltreFournisseur_Changed(bool isToggled)
		{
            string criterion = isToggled ? FOURNISSEURS_COMPTOIRS_ONLY : FOURNISSEURS_COMPTOIRS_ALL;
            FiltreFournisseur_Changed(criterion);
        }
		#endregion
	}
}
