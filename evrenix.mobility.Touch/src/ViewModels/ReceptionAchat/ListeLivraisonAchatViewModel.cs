/*
 * Loads LivraisonAchat records from the offline store, wraps them as LivraisonAchatModel items,
 * filters them by free text, sorts them by a property read through reflection, and opens a form
 * for a tapped item. LoadData fills both the bound DataSource and OfficialDataSource, which serves
 * as the unfiltered base for search. Search rebuilds DataSource from OfficialDataSource. Both
 * paths end with SortList so the current order is applied again. Synchro runs a sync off the main
 * thread, then reloads on the main thread.
 */
using core;
using evrenix.mobility.Touch.Models;
using evrenix.mobility.Touch.ViewForms.ReceptionAchat;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.UIKit.Dialogs;
using Acr.UserDialogs;
using dao;
using data;
using engine;
using service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using tools;
using Xamarin.Forms;
using Trad = evrenix.mobility.Touch.Cultures.Trad;
using DateTime = System.DateTime;
using evrenix.mobility.Touch.Cultures;
using Xamarin.Essentials;

namespace evrenix.mobility.Touch.ViewModels.ReceptionAchat
{
    /// <summary>
    /// Holds a label, an article id and two decimal quantities that start at zero.
    /// </summary>
    public class OrderModel : EditModel<DomainObject>
    {
        public string Libelle { get; set; }
        public string ArticleId { get; set; }
        public decimal QuantiteAchatVente { get; set; } = 0;
        public decimal QuantiteReceptionnee { get; set; } = 0;
    }
    public class ListeLivraisonAchatViewModel : ViewModelBase
    {
        /// <summary>
        /// Replaced after each cancel; cancelling makes a pending parallel query throw
        /// OperationCanceledException, which Search catches.
        /// </summary>
        private CancellationTokenSource _tokenSource = new CancellationTokenSource();
        /// <summary>
        /// Once a non-empty search sets this, it stays true, so every later search cancels and
        /// replaces the token source.
        /// </summary>
        private bool _searchRunning = false;

        private string _searchText = string.Empty;
        private ObservableCollectionFast<LivraisonAchatModel> _dataSource = new ObservableCollectionFast<LivraisonAchatModel>();
        /// <summary>
        /// Search always queries this list rather than DataSource, so widening a search after
        /// narrowing it brings items back.
        /// </summary>
        public ObservableCollectionFast<LivraisonAchatModel> OfficialDataSource { get; private set; } = new ObservableCollectionFast<LivraisonAchatModel>();

        private bool _isKebabMenuOpen = false;
        private ObservableCollectionFast<ModelCommand> _kebabMenuDataSource = new ObservableCollectionFast<ModelCommand>();

        public CancellationToken CancellationToken { get; private set; }
        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }
        public ObservableCollectionFast<LivraisonAchatModel> DataSource
        {
            get => _dataSource;
            set
            {
                SetProperty(ref _dataSource, value);
                // IsDataSourceEmpty is computed from _dataSource and has no notification of its
                // own, so the setter raises it.
                RaisePropertyChange("IsDataSourceEmpty");
            }
        }
        public bool IsDataSourceEmpty => _dataSource.Count == 0;
        public bool IsKebabMenuOpen
        {
            get => _isKebabMenuOpen;
            set => SetProperty(ref _isKebabMenuOpen, value);
        }
        public ObservableCollectionFast<ModelCommand> KebabMenuDataSource
        {
            get => _kebabMenuDataSource;
            set => SetProperty(ref _kebabMenuDataSource, value);
        }
        /// <summary>
        /// Read-only mirror of IsKebabMenuOpen that raises no change notification itself.
        /// </summary>
        public bool MenuOpen
        {
            get => IsKebabMenuOpen;

        }
        public SortingOrder SortingOrder { get; private set; }

        public ICommand SearchCommand { get; private set; }
        public ICommand SynchroCommand { get; private set; }
        public ICommand LoadCommand { get; private set; }
        public ICommand OpenDeliveryNoteCommand { get; private set; }
        public ListeLivraisonAchatViewModel()
        {
            SearchCommand = new Command(Search);
            SynchroCommand = new Command(Synchro);
            LoadCommand = new Command(LoadData);
            OpenDeliveryNoteCommand = new Command<LivraisonAchatModel>(OpenDeliveryNote);
        }
        public virtual Task Init()
        {
            Task res = base.Init();
            return res;
        }

        #region Load
        /// <summary>
        /// Contains no await, so it runs to completion synchronously; the spinner shows only when
        /// the load is not a pull-to-refresh.
        /// </summary>
        private async void LoadData()
        {
            IsLoading = !IsRefreshing;

            List<LivraisonAchat> livraisonAchats = new List<LivraisonAchat>();
            livraisonAchats = DataManager.Offline.GetObjects<LivraisonAchat>(Filtres.GetLivraisonAchatFiltre(), 0);
            List<LivraisonAchatModel> models = new List<LivraisonAchatModel>();

            foreach (LivraisonAchat livraisonAchat in livraisonAchats)
            {
                // Validated records drop out once validated more than a day ago, for example 30
                // hours ago; a record validated 10 hours ago, or one with a null or MinValue
                // timestamp, stays.
                if (livraisonAchat.StatutId == Referentiel.Statuts.LivraisonAchat.CodeValidee)
                {
                    if (livraisonAchat.LIVAVALIDEE_Quand != null && livraisonAchat.LIVAVALIDEE_Quand != DateTime.MinValue && livraisonAchat.LIVAVALIDEE_Quand < DateTime.Now.AddDays(-1))
                    {
                        continue;
                    }
                }
                // The status text prefers the SousStatut label, then the Statut label, then empty;
                // the colour falls back to black.
                models.Add(new LivraisonAchatModel(livraisonAchat) {
                    Tag = livraisonAchat.Id,
                    TextStatut = livraisonAchat.SousStatut?.Libelle ?? livraisonAchat.Statut?.Libelle ?? string.Empty,
                    ColorStatut = livraisonAchat.Statut?.CouleurFond ?? Color.Black.ToString()
                });
            }

            DataSource = new ObservableCollectionFast<LivraisonAchatModel>(models);
            // Both properties point to the same instance here, but SortList then assigns a new
            // sorted collection to DataSource, so OfficialDataSource keeps load order.
            OfficialDataSource = DataSource;

            SortList();

            IsLoading = false;
            IsRefreshing = false;
        }
        #endregion

        #region Search
        private void Search()
        {
            // With nothing loaded, the search does nothing and SearchText is ignored.
            if (OfficialDataSource == null || OfficialDataSource.Count == 0) return;

            // The lowercased text is also passed through ToSearchString; that normalized form is
            // what SearchLivraisonAchat matches against.
            var searchContent = SearchText.ToLowerInvariant();
            IEnumerable<LivraisonAchatModel> query = OfficialDataSource;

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
                    query = query.AsParallel().WithCancellation(_tokenSource.Token).Where(x => SearchLivraisonAchat(x.Persistent, searchContent, searchContent.ToSearchString()));
                }
            }
            else
            {
                // An empty search returns the whole base list, still through a cancellable
                // parallel query.
                query = query.AsParallel().WithCancellation(_tokenSource.Token);
            }

            // The query is lazy, so the filtering actually runs at ToList inside this main-thread
            // callback, and a cancellation surfaces there; parallel results may come back
            // unordered, which SortList corrects.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    DataSource = new ObservableCollectionFast<LivraisonAchatModel>(query.ToList());
                    SortList();
                }
                catch (OperationCanceledException)
                {
                    Console.WriteLine("Caught cancellation exception");
                }
            });
        }
        /// <summary>
        /// Returns true on the first field whose normalized text contains searchR: ReferenceBL,
        /// then the Fournisseur label, then the DateLivraison text, then the Statut label.
        /// </summary>
        private bool SearchLivraisonAchat(LivraisonAchat livraisonAchat, string search, string searchR)
        {
            if (livraisonAchat == null) return false;

            if (livraisonAchat.ReferenceBL.ToSearchString().Contains(searchR)) return true;

            if ((livraisonAchat.Fournisseur?.Libelle ?? string.Empty).ToSearchString().Contains(searchR)) return true;

            // DateTime.ToString uses the current culture, so which typed dates match depends on
            // the device culture.
            if ((livraisonAchat.DateLivraison.ToString() ?? string.Empty).ToSearchString().Contains(searchR)) return true;

            if ((livraisonAchat.Statut?.Libelle ?? string.Empty).ToSearchString().Contains(searchR)) return true;

            return false;
        }
        #endregion

        #region Tri
        /// <summary>
        /// Reads the named property of each Persistent object through reflection for every
        /// comparison. Any exception, such as a missing property making GetProperty return null,
        /// shows a critical toast and leaves DataSource in its previous order.
        /// </summary>
        private void SortList()
        {
            SortingOrder sortingOrder = GetTri();

            List<LivraisonAchatModel> data = new List<LivraisonAchatModel>();
            if (!string.IsNullOrEmpty(sortingOrder.PropertyName))
            {

                try
                {
                    if (sortingOrder.Order == SortOrder.Ascending)

                        data = DataSource.OrderBy(x => x?.Persistent?.GetType()?.GetProperty(sortingOrder.PropertyName).GetValue(x?.Persistent)).ToList();
                    else
                        data = DataSource.OrderByDescending(x => x?.Persistent?.GetType()?.GetProperty(sortingOrder.PropertyName).GetValue(x?.Persistent)).ToList();

                    DataSource = new ObservableCollectionFast<LivraisonAchatModel>(data);
                }
                catch
                {
                    Toast.Show(Toast.EBadge.Critic, Trad.error_tri_liste.UpperFirstChar());
                }
            }
        }
        /// <summary>
        /// Creates the default order once (DateLivraison, newest first) and stores it, so later
        /// calls reuse the same instance.
        /// </summary>
        private SortingOrder GetTri()
        {
            if (SortingOrder == null)
            {
                SortingOrder = new SortingOrder()
                {
                    PropertyName = "DateLivraison",
                    Order = SortOrder.Descending
                };
            }

            return SortingOrder;
        }
        #endregion

        private void OpenDeliveryNote(LivraisonAchatModel livraisonAchat)
        {
            // The view model is initialized before the page exists; a null item passes null to
            // Init.
            FormBonLivraisonAchatViewModel vm = new FormBonLivraisonAchatViewModel();
            vm.Init(livraisonAchat?.Persistent);


            // Building the page and pushing it are posted to the main thread.
            Device.BeginInvokeOnMainThread(() => {
                FormBonLivraisonAchatView page = new FormBonLivraisonAchatView()
                {
                    BindingContext = vm
                };
                App.CurrentPage.Navigation.PushAsync(page);
            });
        }
        private async void Synchro()
        {
            IsRefreshing = true;

            // Syncing only starts when a connection is possible and the engine is idle. Otherwise
            // the maj_deja_encours toast is shown and the task returns false.
            bool res = await Task.Run(() =>
            {
                if (EvrenixServices.CanConnect && !Sync.Engine.Running)
                {
                    bool result = EvrenixServices.ExecuteAndResult(() =>
                    {
                        Sync.Engine.SyncLivraisonAchat(true);
                        return true;
                    }, true, true);


                    // LoadData is queued on the main thread after the sync call, whatever
                    // ExecuteAndResult returned.
                    MainThread.BeginInvokeOnMainThread(LoadData);
                    return true;
                }
                else
                    UserDialogs.Instance.Toast(Trad.maj_deja_encours.UpperFirstChar());
                return false;
            });
            // Cleared once the background task finishes; the LoadData it queued also clears it.
            IsRefreshing = false;
        }
    }
}
