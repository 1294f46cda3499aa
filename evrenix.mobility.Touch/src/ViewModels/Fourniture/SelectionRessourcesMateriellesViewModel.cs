/*
 * Lets the user pick a material resource. Init stores the callback and parent object and sets the
 * title. LoadData reads resources from the offline store through the material-resource filter and
 * turns them into model items. On the main thread it stores them in OfficialDataSource and runs
 * Search. Search filters by TexteRecherche, orders by title and publishes the result with the
 * DataSourceEmpty flag, and selecting an item passes the matching resource to Callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;

using core;

using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;

using dao;

using data;

using engine;

using tools;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Fourniture
{
    [SelectionModal]
    public class SelectionRessourcesMateriellesViewModel : ViewModelBase
    {
        /// <summary>
        /// Set by Init. SelectRessource calls it with the chosen resource, so Init must run before
        /// any selection.
        /// </summary>
        public ViewModelBase.ActionCallBack Callback { get; protected set; }

        /// <summary>
        /// The full unfiltered list from LoadData. Both branches of Search start from it, so
        /// clearing the search text brings back every resource.
        /// </summary>
        private List<ModelItem> _officialDataSource = new List<ModelItem>();

        public List<ModelItem> OfficialDataSource
        {
            get => _officialDataSource;

            set => SetProperty(ref _officialDataSource, value);
        }

        private List<ModelItem> _ressourcesMateriellesDataSource = new List<ModelItem>();

        public List<ModelItem> RessourcesMateriellesDataSource
        {
            get => _ressourcesMateriellesDataSource;

            set => SetProperty(ref _ressourcesMateriellesDataSource, value);
        }

        private bool _dataSourceEmpty = false;

        public bool DataSourceEmpty
        {
            get => _dataSourceEmpty;

            set => SetProperty(ref _dataSourceEmpty, value);
        }

        private string _texteRecherche = "";

        public string TexteRecherche
        {
            get => _texteRecherche;

            set => SetProperty(ref _texteRecherche, value);
        }

        public ICommand SearchCommand { get; private set; }
        public ICommand SelectRessourcesMateriellesCommand { get; private set; }
        public ICommand LoadDataCommand { get; private set; }

        private DomainObject _parentObject = null;

        /// <summary>
        /// Set on the first non-empty search; from then on each Search cancels the previous token
        /// source.
        /// </summary>
        private bool searchRunning = false;
        private string searchParameter = string.Empty;
        /// <summary>
        /// Replaced after each cancellation because a cancelled source cannot be reused.
        /// </summary>
        private CancellationTokenSource tokenSource = new CancellationTokenSource();

        public SelectionRessourcesMateriellesViewModel()
        {
            SearchCommand = new Command(Search);
            SelectRessourcesMateriellesCommand = new Command<ModelItem>(SelectRessource);
            LoadDataCommand = new Command(LoadData);
        }

        private void SelectRessource(ModelItem ressourceMaterielle)
        {
            // Tag holds the resource Id set in LoadData, so it is the lookup key here. This method
            // does not close the modal.
            Ressource objRessourceMaterielle = DataManager.Offline.GetObject<Ressource>(nameof(Ressource), (string)ressourceMaterielle.Tag);

            Callback(objRessourceMaterielle);
        }

        public System.Threading.Tasks.Task Init(DomainObject parentObject, ViewModelBase.ActionCallBack callback = default)
        {
            Title = Trad.ressource_materielle.UpperFirstChar();

            Callback = callback;

            _parentObject = parentObject;

            return base.Init();
        }

        private async void LoadData()
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                List<DomainObject> ressourcesMaterielles = DataManager.Offline.GetObjects<DomainObject>(Filtres.GetRessourcesMateriellesFiltre());

                // Sorted with the objects' default comparison before conversion, although Search
                // orders the result by title afterwards.
                ressourcesMaterielles.Sort();

                List<ModelItem> models = new List<ModelItem>();

                // Each object is cast to Ressource. Tag keeps the Id for selection and searching,
                // and Title keeps the label.
                foreach (Ressource objRessourceMaterielle in ressourcesMaterielles)
                {
                    models.Add(new ModelItem(objRessourceMaterielle)
                    {
                        Tag = objRessourceMaterielle.Id,
                        Title = objRessourceMaterielle.Libelle,
                    });
                }

                // OfficialDataSource is a bound property, so it is set on the main thread. Search
                // runs right after, so the visible list reflects the current search text.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    OfficialDataSource = models;

                    Search();
                });
            });
        }

        private void Search()
        {
            // TexteRecherche starts as an empty string. It is lowercased here and normalized again
            // by Tools.ToSearchString for matching.
            searchParameter = TexteRecherche.ToLowerInvariant();

            IEnumerable<ModelItem> query = OfficialDataSource;

            if (searchRunning)
            {
                // Cancel the pending Task
                tokenSource.Cancel();

                // Make a new token available since its been cancelled
                tokenSource = new CancellationTokenSource();
            }

            // Perform parallel Linq query, we pass in cancellation token here to allow the
            // parallel Linq processing to react if the token is cancelled, this allows
            // request to be aborted and free up the thread running this method
            // an empty string matches all, just bypass filtering
            if (!string.IsNullOrEmpty(searchParameter))
            {
                searchRunning = true;

                // Example: typing "Grue" gives "grue", and a resource matches when that normalized
                // text appears in its title or Id.
                query = from x in query.AsParallel().WithCancellation(tokenSource.Token)
                        where SearchRessourcesMaterielles(x, searchParameter, Tools.ToSearchString(searchParameter))
                        orderby x.Title
                        select x;
            }
            else
            {
                query = from x in OfficialDataSource.AsParallel().WithCancellation(tokenSource.Token)
                        orderby x.Title
                        select x;
            }

            // The query is lazy and only runs at ToList inside this callback. If a newer search
            // has cancelled its token by then, enumeration throws OperationCanceledException and
            // the previous list stays displayed.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    RessourcesMateriellesDataSource = new List<ModelItem>(query.ToList());
                    DataSourceEmpty = RessourcesMateriellesDataSource.Count <= 0;
                }
                catch (OperationCanceledException)
                {
                    Console.WriteLine("Caught cancellation exception");
                }
            });
        }

        /// <summary>
        /// Matches on the normalized Title first, then on the Tag read as a string. Only searchR is
        /// compared.
        /// </summary>
        private bool SearchRessourcesMaterielles(ModelItem model, string search, string searchR)
        {
            if (model == null)
                return false;

            if (Tools.ToSearchString(model.Title).Contains(searchR))
            {
                return true;
            }

            if (Tools.ToSearchString((string)model.Tag).Contains(searchR))
            {
                return true;
            }

            return false;
        }
    }
}
