/*
 * Backs generic pick-lists and a sort-order picker. SelectionViewModel copies a caller-supplied
 * list, optionally prepends a "nothing selected" entry, filters and orders it by search text, and
 * passes the picked value to a callback. SortingSelectionViewModel builds one row per sortable
 * property with a translated title and toggles the direction of the chosen property before
 * returning the order. Init has to run before the commands are used, because the base selection
 * model creates its CallBack, Search and Load commands there. SortingModelItem exposes its order
 * as three booleans for the view.
 */
using evrenix.mobility.UIKit.Dialogs;
using evrenix.mobility.Touch.ViewModels.Common;
using core;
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
using static data.Referentiel;

namespace evrenix.mobility.Touch.ViewModels
{
    public class SelectionViewModel : ViewModelBase
    {
        /// <summary>
        /// Set by Init and stays null until then. CallBackCommand invokes it directly with the
        /// command parameter.
        /// </summary>
        public ActionCallBack<object> Callback { get; protected set; } = null;
        /// <summary>
        /// Taken from Init's isEmpty argument. It becomes the Focused flag of the inserted null
        /// entry, so that entry can start highlighted.
        /// </summary>
        public bool DefaultValueSelected { get; protected set; }

        /// <summary>
        /// Replaced by Search whenever an earlier search has started, so later queries get a fresh
        /// token while earlier ones see theirs cancelled.
        /// </summary>
        CancellationTokenSource tokenSource = new CancellationTokenSource();
        /// <summary>
        /// Set to true by the first non-empty search and never reset in this class. From then on,
        /// every Search cancels the previous token.
        /// </summary>
        bool searchRunning = false;
        public List<ModelItem> DataSource { get; protected set; } = null;
        string searchParameter = "";

        private ObservableCollectionFast<ModelItem> _dataSource = new ObservableCollectionFast<ModelItem>();

        private ObservableCollectionFast<ModelItem> _itemsSource = new ObservableCollectionFast<ModelItem>();
        public ObservableCollectionFast<ModelItem> ItemsSource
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

        private bool _itemsSourceEmpty = false;
        public bool ItemsSourceEmpty
        {
            get => _itemsSourceEmpty;
            set
            {
                SetProperty(ref _itemsSourceEmpty, value, null, nameof(ItemsSourceEmpty));
            }
        }

        private bool _hasValueSelected = false;
        public bool HasValueSelected
        {
            get => _hasValueSelected;
            set => SetProperty(ref _hasValueSelected, value, null, nameof(HasValueSelected));
        }
        /// <summary>
        /// When true, LoadItems prepends an entry with a null Tag that stands for "nothing
        /// selected".
        /// </summary>
        public bool CanReturnNull { get; set; }

        public ICommand CallBackCommand { get; set; }
        public ICommand SearchCommand { get; set; }
        public ICommand LoadCommand { get; set; }

        public SelectionViewModel() : base()
        {

        }

        /// <summary>
        /// Copies dataSource into a new list, so inserting the null entry later leaves the caller's
        /// list untouched. A null dataSource makes the List constructor throw
        /// ArgumentNullException.
        /// </summary>
        public virtual Task Init(string title, List<ModelItem> dataSource, ActionCallBack<object> callback, bool isEmpty = false, bool canReturnNull = true)
        {
            ItemsSource = new ObservableCollectionFast<ModelItem>();
            Title = title;
            DataSource = new List<ModelItem>(dataSource);
            CallBackCommand = new Command<object>(CallBack);
            SearchCommand = new Command<string>(Search);
            LoadCommand = new Command(LoadItems);
            Callback = callback;
            DefaultValueSelected = isEmpty;
            CanReturnNull = canReturnNull;
            return base.Init();
        }

        /// <summary>
        /// Runs the work on the thread pool. Because the method is async void, exceptions are not
        /// observable by whoever invoked LoadCommand.
        /// </summary>
        protected virtual async void LoadItems()
        {
            await Task.Run(() =>
            {
                IsLoading = true;

                if (DataSource == null) DataSource = new List<ModelItem>();

                if (CanReturnNull)
                {
                    // Inserts only if no item already has a null Tag, so reloading does not add a
                    // second null entry. For example, the first load inserts at index 0 and the
                    // second load finds it and skips.
                    if (DataSource.Any(s => s.Tag == null) == false)
                    {
                        DataSource.Insert(0, new ModelItem() { Title = Cultures.Trad.rien_a_select.UpperFirstChar(), Tag = null, Focused = DefaultValueSelected });
                    }
                }

                // True when any item is Focused. For example, this holds for the inserted null
                // entry when Init received isEmpty = true.
                HasValueSelected = DataSource.FirstOrDefault(x => x.Focused) != null;

                // The bound collection is replaced on the main thread. Because the call only posts
                // the work, IsLoading can be reset before ItemsSource actually changes.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ItemsSource = new ObservableCollectionFast<ModelItem>(DataSource);
                    ItemsSourceEmpty = DataSource.Count == 0;
                });

                IsLoading = false;
            });
        }

        private void CallBack(object parameter)
        {
            Callback(parameter);
        }

        /// <summary>
        /// The search text is matched against a normalized form of each item's Title, SubTitle and
        /// Tag. An empty text restores the full list in sorted order.
        /// </summary>
        private void Search(string searchContent)
        {
            if (DataSource == null) return;

            searchParameter = searchContent;
            if (searchRunning)
            {
                tokenSource.Cancel();
                tokenSource = new CancellationTokenSource();
            }

            if (string.IsNullOrEmpty(searchContent) == false)
            {
                searchContent = searchContent.ToLowerInvariant();

                searchRunning = true;
                // The PLINQ query is deferred and is only enumerated by ToList inside the
                // main-thread callback. Filtering therefore runs on the UI thread, and a
                // cancellation issued in between surfaces there as OperationCanceledException.
                var query = DataSource.AsParallel()
                             .WithCancellation(tokenSource.Token)
                             .Where((x) => SearchItem(x, searchContent, Tools.ToSearchString(searchContent)))
                             .OrderBy(x => x.SubTitle)
                             .ThenBy(x => x.Title);

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // search finished before canceled ...
                    try
                    {
                        ItemsSource = new ObservableCollectionFast<ModelItem>(query.ToList<ModelItem>());
                    }
                    catch (OperationCanceledException)
                    {
                        Console.WriteLine("Caught cancellation exception");
                    }
                });
            }
            else
            {
                // The same ordering is used as for a filtered search. For example, (SubTitle "B",
                // Title "a") sorts after (SubTitle "A", Title "z").
                var query = DataSource.AsParallel()
                             .WithCancellation(tokenSource.Token)
                             .OrderBy(x => x.SubTitle)
                             .ThenBy(x => x.Title);

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // search finished before canceled ...
                    try
                    {
                        ItemsSource = new ObservableCollectionFast<ModelItem>(query.ToList<ModelItem>());
                    }
                    catch (OperationCanceledException)
                    {
                        Console.WriteLine("Caught cancellation exception");
                    }
                });
            }
        }

        /// <summary>
        /// Both the query and each field go through Tools.ToSearchString before the Contains test.
        /// The first match among Title, SubTitle and Tag's string returns true, and a null model
        /// never matches.
        /// </summary>
        private bool SearchItem(ModelItem model, string search, string searchR)
        {
            if (model == null) return false;

            if (Tools.ToSearchString(model.Title).Contains(searchR)) { return true; }
            if (Tools.ToSearchString(model.SubTitle).Contains(searchR)) { return true; }
            if (Tools.ToSearchString(model.Tag?.ToString()).Contains(searchR)) { return true; }
            return false;
        }
    }

    /// <summary>
    /// Properties and Traductions have protected setters and are assigned nowhere in this class.
    /// Until they are set, LoadData leaves DataSource unchanged.
    /// </summary>
    public class SortingSelectionViewModel : ViewModelBase
    {
        #region Callback

        public ActionCallBack<object> CallBack { get; protected set; } = null;

        #endregion

        #region Properties

        /// <summary>
        /// Init replaces this with a fresh copy, so ChangeSort mutates this instance rather than
        /// the caller's object.
        /// </summary>
        public SortingOrder SortingOrder { get; protected set; } = new SortingOrder();

        public List<string> Properties { get; protected set; }

        private ObservableCollectionFast<SortingModelItem> _dataSource = new ObservableCollectionFast<SortingModelItem>();
        public ObservableCollectionFast<SortingModelItem> DataSource
        {
            get => _dataSource;
            set
            {
                SetProperty(ref _dataSource, value, null, nameof(DataSource));
                // IsDataSourceEmpty is computed from _dataSource, so it needs its own change
                // notification whenever the collection is swapped.
                RaisePropertyChange(nameof(IsDataSourceEmpty));
            }
        }

        /// <summary>
        /// VALEURS TRADUITES
        /// </summary>
        public Dictionary<string, string> Traductions { get; protected set; } = null;

        public bool IsDataSourceEmpty=>_dataSource.Count == 0;

        #endregion

        #region Commands

        public ICommand ChangeSortCommand { get; private set; }
        public ICommand LoadCommand { get; private set; }
        public ICommand SubmitCommand { get; private set; }

        #endregion

        #region Constructors

        public SortingSelectionViewModel()
        {
            ChangeSortCommand = new Command<string>(ChangeSort);
            LoadCommand = new Command(LoadData);
            SubmitCommand = new Command(Submit);
        }

        #endregion

        #region Methods

        public virtual Task Init(SortingOrder sortingOrder = null, ActionCallBack<object> callBack = null)
        {
            // A null sortingOrder yields a null PropertyName with Order Unknown, so no row appears
            // sorted.
            SortingOrder = new SortingOrder() { PropertyName = sortingOrder?.PropertyName, Order = sortingOrder?.Order ?? SortOrder.Unknown };
            CallBack = callBack;

            return base.Init();
        }

        /// <summary>
        /// Builds one row per property name. Only the row whose Id equals SortingOrder.PropertyName
        /// carries the current order, and the others get Unknown. A property with no translation
        /// gets an empty title.
        /// </summary>
        private void LoadData()
        {

            List<SortingModelItem> resultat = new List<SortingModelItem>();
            if (SortingOrder != null && Properties != null && Traductions != null)
            {

                // BIND THE ML WITH THE SORT : default no sort, only current sorts get sort set

                foreach (var criterion in Properties)
                {
                    var smi = new SortingModelItem { Id = criterion, Order = (criterion == SortingOrder.PropertyName) ? SortingOrder.Order : SortOrder.Unknown };
                    smi.Title = (Traductions.ContainsKey(criterion) ? Traductions[criterion].UpperFirstChar() : string.Empty);
                    resultat.Add(smi);
                }

                // bind to DataSource
                DataSource = new ObservableCollectionFast<SortingModelItem>(resultat);
            }
        }

        private void ChangeSort(string selectedCriterionId)
        {
            // A null id is compared as an empty string, so it matches only a property whose name
            // is empty.
            var FirstOrDefault = DataSource.FirstOrDefault(x => x.Id == (selectedCriterionId ?? string.Empty));
            if (FirstOrDefault != null)
            {
                try
                {
                    SortingOrder.PropertyName = FirstOrDefault.Id;
                    // A row that is ascending flips to descending, and any other row becomes
                    // ascending. For example, with name ascending, tapping date sets date
                    // ascending, and the rebuild resets name to Unknown.
                    SortingOrder.Order = (FirstOrDefault.Order == SortOrder.Acsending) ? SortOrder.Descending : SortOrder.Acsending;

                    // refresh the ml with the changed sorting
                    LoadData();

                }
                catch
                {
                    Toast.Show(Toast.EBadge.error, "Erreur lors de la sélection du tri");
                }
            }
        }

        private void Submit()
        {
            if (SortingOrder != null)
            {
                // Passes the working SortingOrder object itself, not a copy.
                CallBack(SortingOrder);
            }
        }
        #endregion
    }

    public class SortingModelItem : ModelItem
    {
        // Elements
        public bool IsAscending => Order == SortOrder.Acsending;
        public bool IsDescending => Order == SortOrder.Descending;
        public bool IsUnknown => Order == SortOrder.Unknown;

        /// <summary>
        /// A plain property with no change notification. LoadData rebuilds the rows instead of
        /// updating this value in place.
        /// </summary>
        public SortOrder Order { get; set; }
    }
}
