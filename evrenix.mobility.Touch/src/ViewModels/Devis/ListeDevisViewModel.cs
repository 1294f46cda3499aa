/*
 * Shows a list of quotes (devis) grouped into sections, in one of three modes set by Init: Recap,
 * MesDevis or Filtre. LoadCommand calls LoadData, which picks a loader by ModeList. Each loader
 * fetches domain objects on a background thread, turns them into rows with DevisItems and groups
 * them into ListDevisDataModel sections. On the main thread it stores the sections in
 * _officialDataSource and calls Search. Search never changes _officialDataSource; it builds a
 * filtered copy into DataSource, so clearing the search text restores the full list. Refresh and
 * RemoveDevis both end by calling LoadData again.
 */
using AsyncAwaitBestPractices.MVVM;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.Devis.FormDevis;
using evrenix.mobility.Touch.ViewForms.Parc;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Parc;
using evrenix.mobility.UIKit.Dialogs;
using core;
using dao;
using data;
using static data.Enums;
using static engine.Sync;
using service;
using SQLite;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using tools;
using static data.Referentiel;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Essentials;

namespace evrenix.mobility.Touch.ViewModels.Devis
{
    public class ListeDevisViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Captured once from the first token source in the constructor; Search later swaps
        /// _tokenSource for a new instance without updating this field.
        /// </summary>
        private readonly CancellationToken _cancellationToken;
        /// <summary>
        /// Search cancels this source and replaces it when a search is already running; the search
        /// tasks read whichever instance is current when they run.
        /// </summary>
        private CancellationTokenSource _tokenSource = new CancellationTokenSource();
        /// <summary>
        /// Set to true by the first search task to run; from then on, each call to Search cancels
        /// the current token source and creates a new one before starting.
        /// </summary>
        private bool _searchRunning = false;

        private string _searchText = string.Empty;
        private bool _dataSourceEmpty = false;

        /// <summary>
        /// Filter passed to Init. LoadFromFiltre returns at once when it is null, and Refresh
        /// chooses between SyncFiltre and SyncDevis depending on whether it is set.
        /// </summary>
        private Filtre? _filtre;

        /// <summary>
        /// Full, unfiltered sections from the last load. Search reads only this collection and
        /// writes its results to DataSource, so the two must stay separate objects.
        /// </summary>
        private ObservableCollectionFast<ListDevisDataModel> _officialDataSource = new ObservableCollectionFast<ListDevisDataModel>();
        private ObservableCollectionFast<ListDevisDataModel> _dataSource = new ObservableCollectionFast<ListDevisDataModel>();

        /// <summary>
        /// Stops RemoveDevis from starting a second removal while a confirmation dialog is still
        /// awaited.
        /// </summary>
        private bool _isRemoving = false;

        private ObservableCollectionFast<ModelCommand> _menuContextualPlusSource = new ObservableCollectionFast<ModelCommand>();
        private bool _menuPlusIsOpen = false;
        /// <summary>
        /// Stays MesDevis until Init sets another mode; LoadData picks its loader from this value.
        /// </summary>
        private EModeListDevis _modeList = EModeListDevis.MesDevis;

        private bool _isRefreshButtonVisible = false;
        private string _pageSubName = string.Empty;

        #endregion Fields

        #region Properties


        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        public ObservableCollectionFast<ListDevisDataModel> DataSource
        {
            get => _dataSource;
            set
            {
                SetProperty(ref _dataSource, value);
            }
        }

        public bool DataSourceEmpty
        {
            get => _dataSourceEmpty;
            set => SetProperty(ref _dataSourceEmpty, value);
        }
        public EModeListDevis ModeList
        {
            get => _modeList;
            set => SetProperty(ref _modeList, value);
        }
        public ObservableCollectionFast<ModelCommand> MenuContextualPlusSource
        {
            get => _menuContextualPlusSource;
            set
            {
                SetProperty(ref _menuContextualPlusSource, value);
            }
        }

        public bool MenuPlusIsOpen
        {
            get => _menuPlusIsOpen;
            // The setter also raises the change for MenuIsOpen, because that property is computed
            // from this one, and copies the value into IsMenuOpen.
            set
            {
                SetProperty(ref _menuPlusIsOpen, value);
                this.RaisePropertyChange(nameof(MenuIsOpen));
                IsMenuOpen = value;
            }
        }

        public bool MenuIsOpen { get { return MenuPlusIsOpen; } }

        public string PageSubName
        {
            get => _pageSubName;
            set
            {
                SetProperty(ref _pageSubName, value);
            }
        }

        public bool IsRefreshButtonVisible
        {
            get => _isRefreshButtonVisible;
            set => SetProperty(ref _isRefreshButtonVisible, value);
        }

        /// <summary>
        /// Set to "ElementParc" by LoadFromFiltre when the filter says so; OpenDevis forwards it to
        /// the quote page.
        /// </summary>
        public string CallerShapetype { get; private set; } = string.Empty;

        #endregion Properties

        #region Commands

        public ICommand SearchCommand { get; private set; }
        public ICommand RefreshCommand { get; private set; }
        public ICommand LoadCommand { get; private set; }
        public ICommand OpenDevisCommand { get; private set; }
        public ICommand AddNewDevisCommand { get; private set; }
        public ICommand RemoveDevisCommand { get; private set; }

        #endregion Commands

        public ListeDevisViewModel() : base()
        {
            _cancellationToken = _tokenSource.Token;
            // Each command wraps a member method, except AddNewDevisCommand, which is built inline
            // below.
            SearchCommand = new Xamarin.Forms.Command(Search);
            RefreshCommand = new Xamarin.Forms.Command(Refresh);
            LoadCommand = new Xamarin.Forms.Command(LoadData);
            OpenDevisCommand = new Xamarin.Forms.Command<dao.Devis>(OpenDevis);
            AddNewDevisCommand = new Xamarin.Forms.Command(() =>
            {
                HideMenu();
                #region Open ParcView for create new Devis

                // The park tree view model receives AdresseSelected as a delegate. When the user
                // picks an element, AdresseSelected decides whether a quote can be created for it
                // and opens the quote form.
                InterventionFactory.Factory.Persistent = null;
                var viewModelItem = new ArboParcViewModel();
                viewModelItem.Init(null, null, null, InterventionFactory.Factory.Entity, null, true, true, false, AdresseSelected, null, string.Empty, string.Empty);
                var view = new ArboParcView
                {
                    BindingContext = viewModelItem
                };

                // The push is scheduled on the main thread, and the command returns without
                // waiting for navigation to finish.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));

                #endregion
            });
            RemoveDevisCommand = new AsyncCommand<dao.Devis>(RemoveDevis);

        }

        /// <summary>
        /// Stores the mode and filter, then returns the task from base.Init without awaiting it.
        /// The refresh button is hidden in Filtre mode. The context menu is filled in the
        /// background, so it may show up after Init returns.
        /// </summary>
        public new virtual Task Init(EModeListDevis modeList = EModeListDevis.MesDevis, Filtre? filtre = null)
        {
            var task = base.Init();
            _filtre = filtre;
            ModeList = modeList;
            IsRefreshButtonVisible = ModeList != EModeListDevis.Filtre;

            LoadMenuBoutonsContextuels();
            return task;
        }

        #region Methods

        #region Data Actions

        /// <summary>
        /// Any mode other than Recap or MesDevis, including values not listed, goes to
        /// LoadFromFiltre.
        /// </summary>
        private void LoadData()
        {
            switch (ModeList)
            {
                case EModeListDevis.Recap:
                    LoadFromRecap();
                    break;
                case EModeListDevis.MesDevis:
                    LoadMesDevis();
                    break;
                case EModeListDevis.Filtre:
                default:
                    LoadFromFiltre();
                    break;
            }


        }
        /// <summary>
        /// Fire-and-forget loader for Recap mode. It finds the filter with the same unique id among
        /// the filters of every recap category. actualiser is true when the offline store has no
        /// data for that filter, and GetDataSource then wraps the fetch in sync progress events. If
        /// no filter matches, the list is empty.
        /// </summary>
        private async void LoadFromRecap()
        {
            await Task.Run(() =>
           {
               ShowLoader();

               var filtreId = _filtre?.GetUniqueId() ?? string.Empty;
               PageSubName = _filtre == null ? string.Empty : _filtre.Libelle;

               // Recap categories are loaded lazily the first time they are needed.
               if (RecapitulatifFactory.Offline.CategoriesData == null)
                   RecapitulatifFactory.Offline.LoadCategorie();
               var filtre = RecapitulatifFactory.Offline.CategoriesData.SelectMany(x => x.filtres).ToList().Find(x => x.Id == filtreId);
               var actualiser = !DataManager.Offline.Has(filtre);
               var devisData = GetDataSource(filtreId, actualiser, () => { return filtre != null ? (actualiser ? DataManager.Offline : DataManager.Offline).GetObjects<DomainObject>(filtre) : new List<DomainObject>(); });
               var devisList = new List<ListDevisDataModel>();
               if (devisData.Count > 0)
               {
                   var bloc = DevisItems(devisData);
                   // Sections are grouped by vendor unique id. A quote without a vendor gets a
                   // null key, which the default string ordering puts first. OrderBy(Key ==
                   // "NONE") moves a group with key "NONE" after all others, because false sorts
                   // before true. For example, the keys "B", "NONE", null and "A" come out in the
                   // order null, "A", "B", "NONE".
                   var groups = bloc
                                  .GroupBy(r => r.Vendeur?.GetUniqueId())
                                       .OrderBy(i => i.Key == "NONE")
                                       .ThenBy(i => i.Key);

                   foreach (var group in groups)
                   {
                       // A null key is not equal to string.Empty, so quotes without a vendor still
                       // get a section, with CategorieId set to "".
                       if (group.Key != string.Empty)
                       {
                           var mocArtList = new ListDevisDataModel
                           {
                               Heading = group.FirstOrDefault()?.Vendeur?.NomComplet ?? string.Empty,
                               CategorieId = group.Key ?? string.Empty,
                               IsGroupingEnabled = true
                           };
                           // In Recap mode, rows inside a section are ordered by Id.
                           // LoadFromFiltre keeps the source order instead.
                           mocArtList.AddRange(group.OrderBy(x => x.Id).ToList());
                           devisList.Add(mocArtList);
                       }
                   }

               }

               // The collections are bound to the view, so they are replaced on the main thread.
               // DataSource first holds the full list, and then Search replaces it with the
               // filtered result.
               MainThread.BeginInvokeOnMainThread(() =>
               {
                   _officialDataSource = new ObservableCollectionFast<ListDevisDataModel>(devisList);
                   DataSource = _officialDataSource;
                   Search();
                   ShowLoader(false);
               });
           });
        }
        private async void LoadFromFiltre()
        {
            if (_filtre == null)
                return;
            await Task.Run(() =>
            {
                ShowLoader();

                var filtreId = _filtre?.GetUniqueId() ?? string.Empty;
                // The subtitle is the current park element's label, or the translated word for
                // quote when there is no element.
                PageSubName = ParcFactory.Factory.Entity?.LibelleAppellation ?? Trad.devis.UpperFirstChar();

                var devisData = new List<DomainObject>();
                // Quotes are loaded from ParcFactory only when the filter's extended properties
                // mark the caller as "ElementParc". Otherwise devisData stays empty and the list
                // shows no sections.
                if (_filtre.ExtendedProperties.TryGetValue("CallerShapeType", out var callerShapetype) && callerShapetype == "ElementParc")
                {
                    ParcFactory.Factory.LoadDevis();
                    devisData = ParcFactory.Factory.DevisData;
                    CallerShapetype = callerShapetype;
                }

                var devisList = new List<ListDevisDataModel>();
                if (devisData.Count > 0)
                {
                    var bloc = DevisItems(devisData);
                    var groups = bloc
                                  .GroupBy(r => r.Vendeur?.GetUniqueId())
                                       .OrderBy(i => i.Key == "NONE")
                                       .ThenBy(i => i.Key);

                    foreach (var group in groups)
                    {
                        if (group.Key != string.Empty)
                        {
                            var mocArtList = new ListDevisDataModel
                            {
                                Heading = group.FirstOrDefault()?.Vendeur?.NomComplet ?? string.Empty,
                                CategorieId = group.Key ?? string.Empty,
                                IsGroupingEnabled = true
                            };
                            mocArtList.AddRange(group.ToList());
                            devisList.Add(mocArtList);
                        }
                    }

                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    _officialDataSource = new ObservableCollectionFast<ListDevisDataModel>(devisList);
                    DataSource = _officialDataSource;
                    Search();
                    ShowLoader(false);
                });
            });
        }
        /// <summary>
        /// Loader for the user's own quotes. Before reading the offline store, it syncs quotes from
        /// the server when a connection is possible and the Devis sync trail is older than the
        /// window 1 * 60 * 24 = 1440. A new trail entry is appended after the sync, so the next
        /// check measures from that point.
        /// </summary>
        private async void LoadMesDevis()
        {
            await Task.Run(() =>
            {
                ShowLoader();

                PageSubName = string.Empty;

                //Sync
                if (EvrenixServices.CanConnect && SQLLocalManager.IsExpiredSyncTrail(1 * 60 * 24, "Devis", "", ESyncTrailName.Devis.ToString()))
                {
                    engine.Sync.Engine.SyncDevis(true);
                    SQLLocalManager.AppendSyncTrail("Devis", "", ESyncTrailName.Devis.ToString());
                    engine.Sync.Engine.RaiseSynchroEvent(0, string.Empty, string.Empty);
                }
                // Sorting by Id before grouping keeps each section in Id order, because GroupBy
                // preserves the order of elements within a group.
                var devisData = DataManager.Offline.GetObjects<DomainObject>(engine.Filtres.GetMesDevisFiltre()).OrderBy(x => x.Id).ToList();
                var devisList = new List<ListDevisDataModel>();
                if (devisData.Count > 0)
                {
                    var bloc = DevisItems(devisData);
                    // Grouped by Categorie, which DevisItems sets to the vendor id or to "NONE".
                    // Quotes without a vendor therefore share a "NONE" section, which is sorted
                    // last. Grouping headers are turned off in this mode.
                    var groups = bloc.GroupBy(r => r.Categorie)
                                       .OrderBy(i => i.Key == "NONE")
                                       .ThenBy(i => i.Key);

                    foreach (var group in groups)
                    {
                        if (group.Key != string.Empty)
                        {
                            var mocArtList = new ListDevisDataModel
                            {
                                Heading = group.FirstOrDefault()?.Vendeur?.NomComplet ?? string.Empty,
                                CategorieId = group.Key ?? string.Empty,
                                IsGroupingEnabled = false
                            };
                            mocArtList.AddRange(group.ToList());
                            devisList.Add(mocArtList);
                        }
                    }

                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    _officialDataSource = new ObservableCollectionFast<ListDevisDataModel>(devisList);
                    DataSource = _officialDataSource;
                    Search();
                    ShowLoader(false);
                });
            });
        }

        /// <summary>
        /// Turns each domain object into a display row. The foreach casts every element to
        /// dao.Devis, so an element of another type throws InvalidCastException. Text and
        /// background colours come from the status, falling back to black and a light grey.
        /// </summary>
        public List<DevisModel> DevisItems(List<DomainObject> devisData)
        {
            var DevisList = new List<DevisModel>();
            foreach (dao.Devis devis in devisData)
            {
                var foreColor = !string.IsNullOrEmpty(devis?.Statut?.CouleurTexte) ? devis?.Statut?.CouleurTexte : Xamarin.Forms.Color.Black.ToHex();
                var backgroundColor = !string.IsNullOrEmpty(devis?.Statut?.CouleurFond) ? devis?.Statut?.CouleurFond : ViewForms.Resources.Colors.GrisClair3.ToHex();

                // The amount prefers MontantDevise and uses Montant only when MontantDevise is
                // zero. For example, MontantDevise 0 and Montant 12.5 gives DecimalTostring(12.5,
                // 2), and both at zero gives an empty string. Code shows the non-synchronised
                // label when the code is null, ToCreate is set or the unique id contains "-". A
                // row is read-only unless its status is the created status.
                DevisList.Add(new DevisModel
                {
                    Persistent = devis,
                    Client = devis?.Client?.Nom ?? devis?.Client?.Id ?? string.Empty,
                    Montant = devis.MontantDevise == 0 && devis.Montant == 0 ? string.Empty : EvrenixUtils.DecimalTostring(devis.MontantDevise == 0 ? devis.Montant : devis.MontantDevise, 2),
                    Devise = devis.Devise?.Libelle ?? EvrenixUtils.GetDeviseDeBase()?.Libelle ?? string.Empty,
                    Libelle = devis.Libelle,
                    CouleurStatut = backgroundColor,
                    ForeColor = foreColor,
                    Statut = devis.Statut?.Libelle ?? string.Empty,
                    Code = devis.Code == null || devis.ToCreate || devis.GetUniqueId().Contains("-") ? Trad.non_synchronise.UpperFirstChar() : devis.Code,
                    Vendeur = devis.Vendeur,
                    Categorie = devis.Vendeur?.GetUniqueId() ?? "NONE",
                    ReadOnly = (devis.StatutId != data.Referentiel.Statuts.Devis.CodeCree)
                });
            }

            return DevisList;
        }

        /// <summary>
        /// Builds the "plus" menu in the background. The create-quote entry is added only when the
        /// "devis.nouveau" right is granted. The whole collection is then swapped on the main
        /// thread, so the view sees a single change.
        /// </summary>
        public async void LoadMenuBoutonsContextuels()
        {
            await Task.Run(() =>
            {
                var menuContextualPlusSourceTemp = new ObservableCollectionFast<ModelCommand>();
                if (DroitManager.Authorized("devis.nouveau", null, false, true))
                    menuContextualPlusSourceTemp.Add(new ModelCommand { Command = AddNewDevisCommand, Icone = "plus.png".Convert(), Title = Trad.creer_devis });
                MainThread.BeginInvokeOnMainThread(() => MenuContextualPlusSource = menuContextualPlusSourceTemp);
            });
        }
        #endregion

        /// <summary>
        /// Can be called from any thread, because the change is marshalled to the main thread.
        /// </summary>
        public void HideMenu()
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                MenuPlusIsOpen = false;
                RaisePropertyChange("MenuIsOpen");
            });
        }
        /// <summary>
        /// Marshals IsLoading to the main thread, so the loaders can call it from inside Task.Run.
        /// </summary>
        protected void ShowLoader(bool showLoader = true)
        {
            MainThread.BeginInvokeOnMainThread(() => IsLoading = showLoader);
        }
        /// <summary>
        /// Selection callback for the park tree. It returns false for null, for objects that are
        /// not ElementParc, and for elements whose type code is not one of the four allowed codes;
        /// in that last case it shows an error toast first. On success it opens a new quote form
        /// for the element and returns true. Any exception also returns false.
        /// </summary>
        public bool AdresseSelected(object o)
        {
            try
            {
                if (o == null || !(o is ElementParc)) return false;
                var elementParc = o as ElementParc;

                if ((elementParc?.TypeElementParc?.Code ?? string.Empty) != CodeLibelles.TypeElementParc.CodeAdresse &&
                    (elementParc?.TypeElementParc?.Code ?? string.Empty) != CodeLibelles.TypeElementParc.CodeSurTech &&
                    (elementParc?.TypeElementParc?.Code ?? string.Empty) != CodeLibelles.TypeElementParc.CodeTechMachine &&
                    (elementParc?.TypeElementParc?.Code ?? string.Empty) != CodeLibelles.TypeElementParc.CodeReparable)
                {
                    Toast.Show(Toast.EBadge.DANGER, string.Format(Trad.error_mauvais_parc_devis.UpperFirstChar(), elementParc?.TypeElementParc?.Libelle), 0);
                    return false;
                }

                //On ouvre la fiche Devis
                var formDevisVM = new FormDevisViewModel();
                formDevisVM.Create(o as ElementParc);
                var formDevisView = new FormDevisView()
                {
                    BindingContext = formDevisVM
                };

                //navigation vers la nouvelle vue puis effacement de la page de recherche d'adresse
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => {
                    await App.CurrentPage.Navigation.PushAsync(formDevisView);
                    App.CurrentPage.Navigation.RemovePage(App.PreviousPage);
                });
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Does nothing in Recap mode or when no quote is given.
        /// </summary>
        private void OpenDevis(dao.Devis devis)
        {
            if (devis != null && ModeList != EModeListDevis.Recap)
                AbstractAppManager.Instance.PresentContentPage<FicheDevisViewModel>(devis, null, CallerShapetype);
        }

        /// <summary>
        /// Only quotes still in the created status can be removed, and only after the user confirms
        /// the dialog. Once the local delete succeeds, the deletion history for LigneDevis and
        /// Devis is synced in a fire-and-forget task, and the list is reloaded without waiting for
        /// that sync.
        /// </summary>
        private async Task<bool> RemoveDevis(dao.Devis model)
        {
            if (!_isRemoving && model.StatutId == Statuts.Devis.CodeCree)
            {
                _isRemoving = true;
                var confirmed = await Dialog.ShowQuestionAsync(Trad.avertissement.UpperFirstChar(), Trad.ask_confirm_suppression.UpperFirstChar(), Trad.ok, Trad.annuler);
                if (confirmed && model.Delete(""))
                {
                    _ = Task.Run(() =>
                    {
                        EvrenixServices.Execute(new Action(() =>
                        {
                            engine.Sync.Engine.SyncDeleteHistoryTrace(false, true, null, "LigneDevis", "Devis");
                        }), false, false);
                    });
                    LoadData();
                    _isRemoving= false;
                    return true;
                }
            }
            _isRemoving = false;
            return false;
        }

        /// <summary>
        /// Syncs the current filter, or all quotes when there is no filter, on a background thread,
        /// then schedules LoadData on the main thread. IsRefreshing is cleared as soon as the
        /// background task ends, without waiting for the reload to finish.
        /// </summary>
        protected virtual async void Refresh()
        {
            IsRefreshing = true;
            await Task.Run(() =>
            {
                if (_filtre != null)
                {
                    EvrenixServices.Execute(new Action(() =>
                    {
                        SyncFiltre(_filtre);
                    }), true, true);
                }
                else
                {
                    EvrenixServices.Execute(new Action(() =>
                    {
                        engine.Sync.Engine.SyncDevis(true);
                    }), true, true);
                }
                MainThread.BeginInvokeOnMainThread(() => LoadData());
            });
            IsRefreshing = false;
        }

        /// <summary>
        /// The Id is matched against the lower-cased search text as typed. Libelle and Client are
        /// passed through Tools.ToSearchString and compared with searchR, which the caller
        /// normalises the same way.
        /// </summary>
        private bool SearchDevis(DevisModel model, string search, string searchR)
        {
            if (model == null)
                return false;
            // Search with actual search
            if (model.Id.Contains(search))
            {
                return true;
            }
            // Search with sanitized search
            else if (Tools.ToSearchString(model.Libelle).Contains(searchR))
            {
                return true;
            }
            else if (Tools.ToSearchString(model.Client).Contains(searchR))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sections whose heading contains the search text are kept whole, without starting a task.
        /// Every other section is filtered row by row in its own task using PLINQ. Results go into
        /// a BlockingCollection, because several tasks add to it at once. With empty search text,
        /// every heading contains "", so every section is kept unchanged.
        /// </summary>
        private async void Search()
        {
            var tasksOnGoing = new List<Task>();
            var blockingCollection = new BlockingCollection<ListDevisDataModel>();
            string searchContent = SearchText.ToLowerInvariant();

            // Cancels the tasks of the previous search through its token, then gives this run a
            // fresh source.
            if (_searchRunning)
            {
                _tokenSource.Cancel();
                _tokenSource = new CancellationTokenSource();
            }

            foreach (var entry in _officialDataSource)
            {
                if (Tools.ToSearchString(entry.Heading.ToLowerInvariant()).Contains(Tools.ToSearchString(searchContent.ToLowerInvariant())))
                {
                    blockingCollection.Add(entry);
                    continue;
                }

                Task<ListDevisDataModel> searchingTask = new Task<ListDevisDataModel>(() =>
                {
                    IEnumerable<DevisModel>? res = null;
                    _searchRunning = true;

                    if (!_tokenSource.IsCancellationRequested)
                    {
                        try
                        {
                            if (!string.IsNullOrEmpty(searchContent))
                            {
                                res = entry.DevisModel
                                            .AsParallel()
                                            .WithCancellation(_tokenSource.Token)
                                            .Where(x => SearchDevis(x, searchContent, Tools.ToSearchString(searchContent)));
                            }
                            else
                            {
                                res = entry.DevisModel
                                            .AsParallel()
                                            .WithCancellation(_tokenSource.Token);
                            }

                            var model = new ListDevisDataModel()
                            {
                                IsGroupingEnabled = entry.IsGroupingEnabled,
                                Heading = entry.Heading
                            };

                            if (!_tokenSource.IsCancellationRequested)
                            {
                                // Rows are ordered by Code whenever there is more than one match.
                                if (res != null && res.Count() > 1)
                                    res = res.OrderBy(x => x.Code);
                                model.AddRange(res.ToList());
                                // A section with no matching rows is left out of the result.
                                if (res.Count() > 0)
                                    blockingCollection.Add(model);
                            }

                            return model;
                        }
                        catch (Exception)
                        {
                            //Task has been cancelled
                        }
                    }
                    // A cancelled or failed task returns an empty section, which is never added to
                    // the collection.
                    return new ListDevisDataModel();
                });

                tasksOnGoing.Add(searchingTask);
                searchingTask.Start();
            }

            // Because of ConfigureAwait(false), the DataSource assignment below may run on a
            // thread-pool thread.
            await Task.WhenAll(tasksOnGoing).ConfigureAwait(false);

            // Same ordering as the loaders: headings equal to "NONE" go last, and the rest are
            // sorted by heading.
            var sortedResult = blockingCollection.OrderBy(i => i.Heading == "NONE").ThenBy(i => i.Heading).ToList();
            
            try
            {
                DataSource = new ObservableCollectionFast<ListDevisDataModel>(sortedResult);
                DataSourceEmpty = (DataSource.Count <= 0);
            }
            catch (OperationCanceledException)
            {
                Console.WriteLine("Caught cancellation exception");
            }
        }

        /// <summary>
        /// When actualiser is true, the fetch runs through EvrenixServices.ExecuteAndResult with an
        /// in-progress "actualisation" event. Otherwise it is invoked directly. The finally block
        /// resets the sync event on every path, including exceptions, so the progress indicator
        /// does not stay visible.
        /// </summary>
        public List<DomainObject>? GetDataSource(string filtreId, bool actualiser, Func<List<DomainObject>> action)
        {
            List<DomainObject>? devisData = null;
            try
            {
                if (actualiser)
                {
                    devisData = EvrenixServices.ExecuteAndResult<List<DomainObject>>(new Func<List<DomainObject>>(() =>
                    {
                        engine.Sync.Engine.RaiseSynchroEvent(-1, Trad.actualisation.UpperFirstChar(), string.Empty, engine.SynchroEventArgs.EState.InProgress);

                        return action.Invoke();
                    }), true, true);
                }
                else
                {
                    devisData = action.Invoke();
                }
            }
            finally
            {
                engine.Sync.Engine.RaiseSynchroEvent(-1, string.Empty, string.Empty, engine.SynchroEventArgs.EState.None);
            }

            return devisData;
        }

        /// <summary>
        /// Does nothing for a null filter. When no connection is possible, it shows a toast warning
        /// that the filter is out of date and returns without syncing. Otherwise it syncs the
        /// filter and then raises a sync event.
        /// </summary>
        public void SyncFiltre(Filtre filtre)
        {
            if (filtre != null)
            {
                if (!EvrenixServices.CanConnect)
                {
                    Acr.UserDialogs.UserDialogs.Instance.Toast($"{Trad.connexion_impossible.UpperFirstChar()} : {Trad.attention_filtre_non_ajour.UpperFirstChar()}");
                    return;
                }
                EvrenixServices.Execute(new Action(() => engine.Sync.Engine.SyncFiltre(filtre)), true, true);
                engine.Sync.Engine.RaiseSynchroEvent(-1, string.Empty, string.Empty);
            }
        }
        #endregion
    }
}
