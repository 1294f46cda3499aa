/*
 * Lets the user pick tasks from the offline task catalogue and attach them to an intervention.
 * Init stores the intervention and the read-only and type-visibility flags. LoadCommand loads the
 * task types for a filter picker and wraps each Tache in a checkable SelectTacheDataViewModel.
 * Search filters the rows by type and text into ItemsSource. Submit creates one TacheIntervention
 * per checked visible row inside a cache buffer, then opens the form when exactly one task was
 * chosen and goes back otherwise. DataSource, ItemsSource, LoadCommand and SearchCommand hide the
 * base members with task-specific versions.
 */
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;
using data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Selections
{
    using CodeLibelle = dao.CodeLibelle;
    using Intervention = dao.Intervention;
    public class SelectionTacheViewModel : SelectionViewModel
    {

        #region Properties

        public CancellationToken CancellationToken { get; private set; }

        private List<ModelItem> _tasks = new List<ModelItem>();

        /// <summary>
        /// Separate from the base class's token source. Search replaces it once an earlier search
        /// has run.
        /// </summary>
        CancellationTokenSource tokenSource = new CancellationTokenSource();

        /// <summary>
        /// Hides the base list. LoadItems starts from a copy of the current contents, appends the
        /// loaded tasks and assigns the result back.
        /// </summary>
        public new List<SelectTacheDataViewModel> DataSource { get; protected set; } = new List<SelectTacheDataViewModel>();

        public Filtre Filtre { get; private set; }

        private string _searchText = string.Empty;

        int _typeTacheIndex = 0;
        private ObservableCollectionFast<CodeLibelle> _typeTacheDataSource = new ObservableCollectionFast<CodeLibelle>();
        private bool _dataSourceEmpty = false;
        bool searchRunning = false;
        private List<SelectTacheDataViewModel> _itemsSource;
        private bool _IsReadonly = false;
        bool _typeTacheVisible = false;


        /// <summary>
        /// TypeTacheVisible
        /// </summary>
        public bool TypeTacheVisible
        {
            get => _typeTacheVisible;
            set => SetProperty(ref _typeTacheVisible, value, null, nameof(TypeTacheVisible));
        }

        string searchParameter = "";

        /// <summary>
        /// Null, or an entry with a null Code, means no type filter is applied.
        /// </summary>
        public CodeLibelle TypeTache { get; set; } = null;

        /// <summary>
        /// TypeTacheIndex
        /// </summary>
        public int TypeTacheIndex
        {
            get => _typeTacheIndex;
            // A non-negative index picks the type from TypeTacheDataSource and reruns Search. A
            // negative index only stores the value and keeps the previous TypeTache. Index 0 is
            // the empty-filter entry.
            set
            {
                SetProperty(ref _typeTacheIndex, value, null, nameof(TypeTacheIndex));
                if (value >= 0)
                {
                    TypeTache = TypeTacheDataSource[value];
                    Search();
                }
            }
        }
        /// <summary>
        /// TypeTacheDataSource
        /// </summary>
        public ObservableCollectionFast<CodeLibelle> TypeTacheDataSource
        {
            get => _typeTacheDataSource;
            set => SetProperty(ref _typeTacheDataSource, value, null, nameof(TypeTacheDataSource));
        }

        public bool DataSourceEmpty
        {
            get => _dataSourceEmpty;
            set => SetProperty(ref _dataSourceEmpty, value, null, nameof(DataSourceEmpty));
        }
        public Intervention Intervention { get; private set; } = null;
        /// <summary>
        /// Holds the rows currently shown. Submit reads the checked rows from here, so checked rows
        /// that a filter has hidden are not submitted.
        /// </summary>
        public new List<SelectTacheDataViewModel> ItemsSource
        {
            get
            {
                return _itemsSource;
            }
            set
            {
                SetProperty(ref _itemsSource, value, null, nameof(ItemsSource));
            }
        }
        /// <summary>
        /// Setting the text does not search. SearchCommand has to be executed to apply it.
        /// </summary>
        public string SearchText { get => _searchText; set => SetProperty(ref _searchText, value, null, nameof(SearchText)); }
        public bool IsReadOnly { get => _IsReadonly; set => SetProperty(ref _IsReadonly, value, null, nameof(IsReadOnly)); }

        #endregion

        #region Commands

        public ICommand SubmitCommand { get; private set; }

        public ICommand FreeTaskCommand { get; private set; }

        public new ICommand LoadCommand { get; private set; }

        public new ICommand SearchCommand { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The commands are created here rather than in Init. The base Init assigns the base
        /// properties, which these hide.
        /// </summary>
        public SelectionTacheViewModel() : base()
        {
            LoadCommand = new Command(LoadData);
            SubmitCommand = new Command(Submit);
            SearchCommand = new Command(Search);
            FreeTaskCommand = new Command(FreeTask);
        }

        public Task Init(Intervention intervention)
        {
            Intervention = intervention;
            // Any factory answer other than Not makes the screen read-only.
            IsReadOnly = InterventionFactory.Factory.IsReadOnly(intervention) != InterventionFactory.InterventionReadOnly.Not;
            TypeTacheVisible = ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("personnalisation.tacheintervention.typetache.visible", true);
            // Passes an empty list and a null callback, so the base list and Callback play no part
            // in this screen.
            return base.Init(Trad.taches.UpperFirstChar(), new List<ModelItem>(), null, false, true);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Both loaders start asynchronously and run concurrently. LoadItems does not wait for the
        /// type list.
        /// </summary>
        private void LoadData()
        {
            LoadTypesTache();
            LoadItems();
        }

        protected override async void LoadItems()
        {
            await Task.Run(() =>
            {
                IsRefreshing = true;
                var tasks = DataManager.Offline.GetObjects<DomainObject>("Tache");
                // The Sort call orders the catalogue, but Search reorders the rows by Model.Title
                // anyway.
                tasks.Sort();
                var loaded = new List<SelectTacheDataViewModel>(DataSource);
                foreach (Tache tache in tasks)
                {
                    // Tag stores the unique id that Submit later uses to fetch the Tache again.
                    // The title is prefixed with the type label when a type exists, for example
                    // "Type / Libellé".
                    loaded.Add(new SelectTacheDataViewModel()
                    {
                        Model = new ModelItem(tache)
                        {
                            Tag = tache.GetUniqueId(),
                            Title = tache.TypeTache != null ? $"{tache.TypeTache.Libelle} / {tache.Libelle}" : tache.Libelle,
                            SubTitle = tache.Note,
                            Description = tache.TypeTache?.Libelle,
                            Check = TypeTacheVisible
                        }
                    });
                }
                DataSource = loaded;
                // Called on this worker thread, so with a non-empty filter the query runs here and
                // only the assignment is posted to the UI.
                Search();

                IsRefreshing = false;
            });
        }

        private async void LoadTypesTache()
        {
            await Task.Run(() =>
            {
                var items = new ObservableCollectionFast<CodeLibelle>();
                // This entry has a null Code, so selecting it lets every type through the filter.
                items.Add(new CodeLibelle { Libelle = Trad.filtre_vide.UpperFirstChar(), Code = null });
                items.AddRange(engine.Sync.GetCodesLibelle(SCodeClasse.CL_TYPE_TACHE));

                // The picker's collection is swapped on the main thread because the view is bound
                // to it.
                MainThread.BeginInvokeOnMainThread(() => TypeTacheDataSource = items);
            });
        }

        private void Search()
        {
            searchParameter = SearchText.ToLowerInvariant();
            if (searchRunning)
            {
                tokenSource.Cancel();
                tokenSource = new CancellationTokenSource();
            }

            // Selecting the empty-filter entry still takes this branch, because its label is
            // non-empty, and its null Code then passes every task.
            if (string.IsNullOrEmpty(searchParameter) == false || string.IsNullOrEmpty(TypeTache?.Libelle) == false)
            {
                searchRunning = true;
                // The type test accepts any task when the selected Code is null. Otherwise it
                // requires the task's TypeTache.Code to be equal to it.
                var query = DataSource.AsParallel()
                             .WithCancellation(tokenSource.Token)
                             .Where(x=>(TypeTache?.Code==null) || ( (x.Model.Persistent as Tache)?.TypeTache?.Code == TypeTache?.Code))
                             .Where((x) => SearchTache(x.Model, searchParameter, Tools.ToSearchString(searchParameter)))
                             .OrderBy(x => x.Model.Title);

                // Unlike the base Search, the query runs here on the calling thread, so a
                // cancellation is caught here and the superseded result is dropped.
                List<SelectTacheDataViewModel> res;
                try
                {
                    res = new List<SelectTacheDataViewModel>(query.ToList<SelectTacheDataViewModel>());
                }
                catch (OperationCanceledException)
                {
                    return;
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ItemsSource = res;
                    DataSourceEmpty = ItemsSource.Count <= 0;
                });
            }
            else
            {
                var query = DataSource.AsParallel()
                             .WithCancellation(tokenSource.Token)
                             .OrderBy(x => x.Model.Title);

                var res = new List<SelectTacheDataViewModel>(query.ToList<SelectTacheDataViewModel>());

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ItemsSource = res;
                    // The list here is unfiltered, so DataSource has the same count as the result.
                    DataSourceEmpty = DataSource.Count <= 0;
                });
            }
        }

        /// <summary>
        /// An empty search matches everything. The unique id is checked against the lowercased raw
        /// text, while the label, type label and note are compared in normalized form. Any
        /// exception thrown by these checks is swallowed and counts as no match.
        /// </summary>
        private bool SearchTache(ModelItem model, string search, string searchR)
        {
            try
            {
                if (string.IsNullOrEmpty(search)) return true;
                if (model == null) return false;
                if (model.Persistent == null) return false;
                if (model.Persistent.GetUniqueId().Contains(search)) { return true; }
                Tache tache = model.Persistent as Tache;
                if (Tools.ToSearchString(model.Persistent.Libelle).Contains(searchR)) { return true; }
                if (Tools.ToSearchString(tache.TypeTache.Libelle).Contains(searchR)) { return true; }
                if (Tools.ToSearchString(tache.Note).Contains(searchR)) { return true; }
            }
            catch (Exception)
            {
            }
            return false;
        }

        private async void Submit()
        {
            await Task.Run(() =>
                {
                    TacheIntervention newTask = null;
                    IsLoading = true;
                    // Only rows that are both visible in ItemsSource and checked are taken.
                    List<SelectTacheDataViewModel> itemsSelected = ItemsSource?.Where(x => x.IsChecked)?.ToList();
                    // Saves are buffered when the cache manager supports it. The flush in finally
                    // runs even if one of the saves throws.
                    if (DataManager.AppData is AbstractCacheDataManager) { ((AbstractCacheDataManager)DataManager.AppData).StartBuffer(); }
                    try
                    {
                        if (itemsSelected?.Count > 0)
                        {
                            var indexTask = 0;
                            foreach (ModelItem item in itemsSelected?.Select(x => x.Model))
                            {
                                // The Tache is loaded again by the id kept in Tag. Its label, type
                                // and note are copied onto the new intervention task.
                                var task = DomainObjectFactory.NewObject<TacheIntervention>();
                                task.Tache = DomainObjectFactory.GetObject<Tache>(item.Tag.ToString());
                                task.Intervention = Intervention;
                                task.Libelle = task.Tache?.Libelle ?? "";
                                task.TypeTache = task.Tache?.TypeTache;
                                task.Note = task.Tache?.Note;
                                task.Statut = data.Referentiel.Statuts.TacheIntervention.ObjAFaire;
                                // When this status requires a sub-status, the first SousStatut
                                // returned for it is used. If none is found, an error is logged
                                // and the task is saved without one.
                                if (StatutHelper.IsSousStatutObligatoire(task.Statut))
                                {
                                    var filtreSousStatut = new Filtre("SousStatut");
                                    filtreSousStatut.AddFiltreAttribute("StatutPrincipalId", task.Statut.Id + "!");
                                    List<SousStatut> ssresult = DataManager.Offline.GetObjects<SousStatut>(filtreSousStatut);
                                    if (ssresult == null || ssresult.Count == 0)
                                    {
                                        Diagnostic.Log(Diagnostic.ELevelLog.ERROR, "Ajout tâches intervention", "Sous statut obligatoire mais sous statut introuvable.", null, true);
                                    }
                                    else
                                    {
                                        task.SousStatut = ssresult.First();
                                    }
                                }
                                task.Save();
                                // Only the first created task is kept, which is the one the form
                                // receives when exactly one row was checked.
                                if (indexTask == 0)
                                {
                                    newTask = task; //first item to recover is the first item to be created
                                }
                                indexTask++;
                            }
                        }
                    }
                    finally
                    {
                        if (DataManager.AppData is AbstractCacheDataManager) { ((AbstractCacheDataManager)DataManager.AppData).Flush(); }
                        IsLoading = false;
                        // Exactly one checked row replaces this page with the form for the new
                        // task. Zero or several rows go back on the main thread.
                        if (itemsSelected?.Count == 1)
                        {
                            AbstractAppManager.Instance.PresentContentPageAndRemoveCurrentPage<FormTacheInterventionViewModel>(newTask, InterventionFactory.Factory.Entity);
                        }
                        else
                        {
                            MainThread.BeginInvokeOnMainThread(() => AbstractAppManager.Instance.Back(true));
                        }
                    }
                });
        }

        private void FreeTask()
        {
            // Opens the form with no task object and keeps this page on the stack.
            AbstractAppManager.Instance.PresentContentPage<FormTacheInterventionViewModel>(null, InterventionFactory.Factory.Entity);
        }

        #endregion
    }

    /// <summary>
    /// Wraps one catalogue row with a checked state that the view toggles and Submit reads.
    /// </summary>
    public class SelectTacheDataViewModel : ViewModelBase
    {
        #region Properties

        private bool _isChecked = false;
        /// <summary>
        /// IsChecked
        /// </summary>
        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value, null, nameof(IsChecked));
        }

        private ModelItem _model;
        /// <summary>
        /// Model
        /// </summary>
        public ModelItem Model
        {
            get { return _model; }
            set { SetProperty(ref _model, value, null, nameof(Model)); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// CheckCommand 
        /// </summary>
        public ICommand CheckCommand { get; private set; }

        #endregion

        #region Constructor

        public SelectTacheDataViewModel() : base()
        {
            // Each execution flips IsChecked, so a second tap unchecks the row.
            CheckCommand = new Command(() => { IsChecked = !IsChecked; });
        }
        #endregion
    }
}
