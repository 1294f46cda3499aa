/*
 * Shows the reading history for one free-reading property description and filters it by text. Init
 * stores the description in the shared ReleveCompteurFactory instance and sets the page title.
 * LoadHistory then, on a background thread, asks that factory for its data, keeps only the entries
 * that have a description, and fills two collections from the same list. OfficialDataSource keeps
 * the full set, and HistoryDataSource is the displayed one. Search rebuilds HistoryDataSource from
 * OfficialDataSource, sorted by title, and cancels the token of an earlier search.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using core;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;
using evrenix.mobility.Touch.Cultures;

namespace evrenix.mobility.Touch.ViewModels.CompteurMesure
{
    public class ListeHistoriqueReleveLibreViewModel : ViewModelBase
    {
        private ObservableCollectionFast<ReleveCompteurModel> _officialDataSource = new ObservableCollectionFast<ReleveCompteurModel>();
        public ObservableCollectionFast<ReleveCompteurModel> OfficialDataSource
        {
            get => _officialDataSource;
            set => SetProperty(ref _officialDataSource, value);
        }

        private ObservableCollectionFast<ReleveCompteurModel> _dataSource = new ObservableCollectionFast<ReleveCompteurModel>();
        public ObservableCollectionFast<ReleveCompteurModel> HistoryDataSource
        {
            get => _dataSource;
            set => SetProperty(ref _dataSource, value);
        }

        private bool _dataSourceEmpty = false;
        public bool DataSourceEmpty
        {
            get => _dataSourceEmpty;
            set => SetProperty(ref _dataSourceEmpty, value);
        }
        
        //Search
        private bool _isSearchRunning = false;
        private string _searchText = string.Empty;
        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }
        private CancellationTokenSource _tokenSource = new CancellationTokenSource();

        /*command*/
        public ICommand SearchCommand { get; private set; }
        public ICommand LoadHistoryCommand { get; private set; }

        public ListeHistoriqueReleveLibreViewModel()
        {
            SearchCommand = new Command(Search);
            LoadHistoryCommand = new AsyncCommand(LoadHistory);
        }

        /// <summary>
        /// Initialisation de la ViewModel 
        /// </summary>
        /// <param name="releveLibre"></param>
        /// <returns></returns>
        public Task Init(ProprieteDesc releveLibre = null)
        {
            // Returns a completed task when no description is given.
            if (releveLibre == null) return Task.CompletedTask;

            ReleveCompteurFactory.Factory.Persistent = null;
            ReleveCompteurFactory.Factory.Persistent = releveLibre;
            // When the description has no label, the translated "historique" text is used with its
            // first letter in upper case.
            Title = !string.IsNullOrEmpty(releveLibre?.Libelle) ? releveLibre?.Libelle : Trad.historique.UpperFirstChar();

            return base.Init();
        }

        private async Task<bool> LoadHistory()
        {

            // The loading flag and the collections are set from a thread-pool thread, not the main
            // thread.
            return await Task.Run(() =>
            {
                IsLoading = true;
                ReleveCompteurFactory.Factory.GetDataSource(ReleveCompteurFactory.Factory.LoadReleve, true);
                var lReleveCompteur = new List<ReleveCompteurModel>();
                foreach (HistoriqueCompteurMesure releveCompteur in ReleveCompteurFactory.Factory.ReleveData)
                {
                    // Entries without a property description are skipped.
                    if (releveCompteur.ProprieteDesc == null) continue;
                    var serveur = new ReleveCompteurModel() { Persistent = releveCompteur.ProprieteDesc, 
                        Tag = releveCompteur.ProprieteDesc.Id, Title = releveCompteur.Title(true) };

                    // The previous-value text is only built when the entry has a timestamp.
                    // MinValue gives an empty string.
                    serveur.InfosValeurRelevePrecedent = releveCompteur.DateHeure != System.DateTime.MinValue ? releveCompteur.ValeurInfos(false, true, false) : string.Empty;
                    serveur.DateReleveLibre = releveCompteur?.DateHeure ?? System.DateTime.MinValue;
                    lReleveCompteur.Add(serveur);
                }

                IsLoading = false;

                // Both collections start from the same list, so a later search can always rebuild
                // the full set from OfficialDataSource.
                HistoryDataSource = new ObservableCollectionFast<ReleveCompteurModel>(lReleveCompteur);
                OfficialDataSource = new ObservableCollectionFast<ReleveCompteurModel>(lReleveCompteur);
                DataSourceEmpty = HistoryDataSource.Count == 0;
                return true;
            });
        }

        /// <summary>
        /// Appel SearchCommand selon le type de champ
        /// </summary>
        /// <param name="model"></param>
        /// <param name="searchR"></param>
        /// <returns></returns>
        bool SearchReleveLibre(ReleveCompteurModel model, string searchR)
        {
            // An item matches when its description id, its previous-value text or its formatted
            // date contains the search text. searchR is expected to be normalised already by
            // Tools.ToSearchString.
            if (model == null) return false;
            else if (Tools.ToSearchString(model.Persistent?.Id).Contains(searchR)) { return true; }
            else if (Tools.ToSearchString(model.InfosValeurRelevePrecedent).Contains(searchR)) { return true; }
            else if (Tools.ToSearchString((model.DateReleveLibre as System.DateTime?).DateTimeToString()).Contains(searchR)) 
            { return true; }
            else return false;
        }

        /// <summary>
        /// Effectuer la recherche avec SearchText
        /// </summary>
        void Search()
        {
            string searchContent = SearchText.ToLowerInvariant();

            IEnumerable<ReleveCompteurModel> query = OfficialDataSource;

            // The flag is set by the first non-empty search and is not reset here. From then on,
            // each call cancels the previous token and starts a new one.
            if (_isSearchRunning)
            {
                _tokenSource.Cancel();
                _tokenSource = new CancellationTokenSource();
            }

            if (!string.IsNullOrEmpty(searchContent))
            {
                _isSearchRunning = true;
                query = OfficialDataSource
                      .AsParallel()
                      .WithCancellation(_tokenSource.Token)
                      .Where(x => SearchReleveLibre(x, Tools.ToSearchString(searchContent)))
                      .OrderBy(x => x.Title);
            }
            else
            {
                // An empty search shows the whole list, sorted by title.
                query = OfficialDataSource
                      .AsParallel()
                      .WithCancellation(_tokenSource.Token)
                      .OrderBy(x => x.Title);
            }

            // The parallel query is lazy, so it runs inside ToList on the main thread. If its
            // token was cancelled, the OperationCanceledException is caught and the displayed list
            // stays unchanged.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    HistoryDataSource = new ObservableCollectionFast<ReleveCompteurModel>(query.ToList());
                    RaisePropertyChange("DataSourceEmpty");
                }
                catch (System.OperationCanceledException)
                {
                    System.Console.WriteLine("Caught cancellation exception");
                }
            });
        }
    }
}
