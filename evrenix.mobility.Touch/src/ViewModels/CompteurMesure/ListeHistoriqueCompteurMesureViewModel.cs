/*
 * Shows the completed readings of one meter, newest first, with text search. Init stores the meter
 * and hands it to ReleveCompteurFactory. LoadHistory then fetches the history on a background
 * task, online when a connection exists, and builds ReleveCompteurModel rows. On the main thread
 * it fills OfficialDataSource and HistoryDataSource and calls Search, which rebuilds
 * HistoryDataSource from the unchanged OfficialDataSource.
 */
using core;
using dao;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.CompteurMesure
{
    /// <summary>
    /// Classe ListeHistoriqueCompteurMesureViewModel.
    /// </summary>
    public class ListeHistoriqueCompteurMesureViewModel : Common.ViewModelBase
    {
        #region Properties, Indexers

        /// <summary>
        /// Master list of all completed readings; Search only reads it.
        /// </summary>
        public Common.ObservableCollectionFast<ReleveCompteurModel> OfficialDataSource { get => _officialDataSource; set => SetProperty(ref _officialDataSource, value); }
        /// <summary>
        /// Bound list replaced by each Search.
        /// </summary>
        public Common.ObservableCollectionFast<ReleveCompteurModel> HistoryDataSource { get => _historyDataSource; set => SetProperty(ref _historyDataSource, value); }
        public bool DataSourceEmpty { get => _dataSourceEmpty; set => SetProperty(ref _dataSourceEmpty, value); }
        /// <summary>
        /// While null, LoadHistory does nothing.
        /// </summary>
        public dao.CompteurMesure Compteur { get; set; }
        public string SearchText { get => _searchText; set => SetProperty(ref _searchText, value); }

        #endregion


        #region Commands

        /// <summary>
        /// Obtient la commande SearchCommand.
        /// </summary>
        /// <value>Command</value>
        public ICommand SearchCommand { get; }
        /// <summary>
        /// Obtient la commande LoadHistoryCommand.
        /// </summary>
        /// <value>Command</value>
        public ICommand LoadHistoryCommand { get; }

        #endregion


        #region Membres

        private Common.ObservableCollectionFast<ReleveCompteurModel> _officialDataSource = new Common.ObservableCollectionFast<ReleveCompteurModel>();
        private Common.ObservableCollectionFast<ReleveCompteurModel> _historyDataSource = new Common.ObservableCollectionFast<ReleveCompteurModel>();
        private bool _dataSourceEmpty = false;

        /// <summary>
        /// Once true it stays true, so every later Search cancels the previous token first.
        /// </summary>
        private bool _isSearchRunning = false;
        private string _searchText = string.Empty;
        /// <summary>
        /// Shared by the deferred parallel queries and replaced after each cancel.
        /// </summary>
        private CancellationTokenSource _tokenSource = new CancellationTokenSource();

        #endregion


        #region Constructeurs

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="ListeHistoriqueCompteurMesureViewModel"/>.
        /// </summary>
        public ListeHistoriqueCompteurMesureViewModel()
        {
            SearchCommand = new Command(Search);
            LoadHistoryCommand = new Command(LoadHistory);
        }

        #endregion


        #region Methodes
      
        /// <summary>
        /// Méthode Init.
        /// </summary>
        public Task Init(dao.CompteurMesure compteur = null)
        {
            Compteur = compteur;

            if (Compteur is not null)
            {
                ReleveCompteurFactory.Factory.Persistent = null;
                ReleveCompteurFactory.Factory.Persistent = compteur;
            }

            return base.Init();
        }

        /// <summary>
        /// Méthode LoadHistory.
        /// </summary>
        public void LoadHistory()
        {
            // Returns before IsLoading is set, so no loading state is shown.
            if (Compteur is null)
                return;

            IsLoading = true;

            // Not awaited; results reach the UI through the main-thread callback at the end.
            Task.Run(() =>
            {
                // Without a connection, the history already held by the factory is used as is.
                if (service.EvrenixServices.CanConnect)
                {
                    void GetHistorique()
                    {
                        // OnLine is switched on only around this load and then switched off.
                        ReleveCompteurFactory.Factory.OnLine = true;
                        ReleveCompteurFactory.Factory.LoadHistorique();
                        ReleveCompteurFactory.Factory.OnLine = false;
                    }

                    service.EvrenixServices.Execute(GetHistorique, false, false);
                }

                // Keeps only readings marked as done; e.g. five entries with two not done give
                // three rows.
                List<HistoriqueCompteurMesure> historyData = ReleveCompteurFactory.Factory.HistoriqueData.Where(x => x.ReleveFait).ToList();

                var models = new List<ReleveCompteurModel>();

                // Newest reading first.
                var orderHistoryData = historyData.OrderByDescending(x => x.DateHeure).ToList();

                foreach (HistoriqueCompteurMesure item in orderHistoryData)
                {
                    models.Add(new ReleveCompteurModel
                    {
                        Persistent = item,
                        Tag = item?.GetUniqueId(),
                        InfosValeurRelevePrecedent = item.ValeurInfos(false, true, true),
                    });
                }

                // The bound collections and IsLoading are updated on the main thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    OfficialDataSource = new Common.ObservableCollectionFast<ReleveCompteurModel>(models);
                    HistoryDataSource = new Common.ObservableCollectionFast<ReleveCompteurModel>(models);
                    DataSourceEmpty = HistoryDataSource.Count == 0;
                    // Reapplies the current SearchText to the fresh data.
                    Search();

                    IsLoading = false;
                });
            });
        }

        /// <summary>
        /// Méthode SearchReleveCompteur
        /// </summary>
        private bool SearchReleveCompteur(ReleveCompteurModel model, string searchR)
        {
            if (model is null)
                return false;

            // Matches on Id, then value text, then formatted reading date; the first hit returns
            // true.
            if (model.Persistent?.Id?.ToSearchString().Contains(searchR) ?? false)
            {
                return true;
            }
            else if (model.InfosValeurRelevePrecedent.ToSearchString().Contains(searchR))
            {
                return true;
            }
            else if (EvrenixUtils.DateTimeToString(model.DateReleve).ToSearchString().Contains(searchR))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Méthode Search.
        /// </summary>
        private void Search()
        {
            string searchContent = SearchText.ToLowerInvariant();

            IEnumerable<ReleveCompteurModel> query = OfficialDataSource;

            // Cancelling makes any not yet evaluated earlier query throw in its callback, so only
            // the newest result is shown.
            if (_isSearchRunning)
            {
                _tokenSource.Cancel();
                _tokenSource = new CancellationTokenSource();
            }

            if (!string.IsNullOrEmpty(searchContent))
            {
                _isSearchRunning = true;

                // Rows keep newest-first order by the underlying reading date; the cast relies on
                // LoadHistory storing HistoriqueCompteurMesure objects.
                query = OfficialDataSource.AsParallel()
                    .WithCancellation(_tokenSource.Token)
                    .Where(x => SearchReleveCompteur(x, searchContent.ToSearchString()))
                    .OrderByDescending(x => ((HistoriqueCompteurMesure)x.Persistent)?.DateHeure);
            }
            else
            {
                query = OfficialDataSource.AsParallel()
                    .WithCancellation(_tokenSource.Token)
                    .OrderByDescending(x => ((HistoriqueCompteurMesure)x.Persistent)?.DateHeure);
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // ToList runs the deferred parallel query here, on the main thread.
                    HistoryDataSource = new Common.ObservableCollectionFast<ReleveCompteurModel>(query.ToList());
                    // The empty flag follows the filtered count, so a search with no match also
                    // shows the empty state.
                    DataSourceEmpty = HistoryDataSource.Count == 0;
                }
                catch (OperationCanceledException)
                {
                    // A newer Search cancelled this token; the result is discarded.
                    Console.WriteLine("Caught cancellation exception");
                }
            });
        }

        #endregion
    }
}
