/*
 * Builds and searches a price catalogue for choosing a quote line's article. Init reads every sale
 * price row once on a worker thread, keeps only those whose article exists offline, formats each
 * price with the quote's currency and sorts by title into _catalogue. Search then narrows that
 * cached list by the search text without querying again, and publishes the result on the main
 * thread. Picking a row leaves the page and hands the ArticleModel, carrying both the article and
 * its price row, to the callback given to Init.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using core;
using data;
using dao;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Devis
{
    using Article = dao.Article;

    /// <summary>
    /// The price catalogue a quote line is taken from: the sale prices the sync brought for the
    /// user's site, of the articles held on the device, narrowed by the search text. The
    /// chosen row (article and price) goes to the caller's callback once the page is left.
    /// </summary>
    public class SelectionCataloguePrixViewModel : ViewModelBase
    {
        /// <summary>
        /// Sale prices (no supplier), with the client's name when the price is a client's.
        /// </summary>
        private const string RequetePrix = "SELECT rel.Id, rel.ArticleId, rel.QuantiteDeConditionnement, rel.UniteId, rel.PrixUnitaire, rel.Remise, rel.ClientId, a.Nom AS ClientNom FROM SQLiteModelRelArticleEtablissement rel LEFT JOIN SQLiteModelEtablissement a ON rel.ClientId = a.Id WHERE rel.FournisseurId is null";

        /// <summary>
        /// Set by Init and invoked once per selection. When it is null, a selection only leaves the
        /// page.
        /// </summary>
        private ActionCallBack<object> _callBack;
        /// <summary>
        /// The full sorted catalogue. Search always filters from this list, so clearing the search
        /// text restores every row without a new query.
        /// </summary>
        private List<ArticleModel> _catalogue = new List<ArticleModel>();

        private ObservableCollectionFast<ArticleModel> _articlesDataSource = new ObservableCollectionFast<ArticleModel>();
        public ObservableCollectionFast<ArticleModel> ArticlesDataSource
        {
            get => _articlesDataSource;
            set
            {
                // Replacing the collection is the only moment DataSourceEmpty is announced again,
                // which is why Search always assigns a new collection.
                SetProperty(ref _articlesDataSource, value);
                RaisePropertyChange(nameof(DataSourceEmpty));
            }
        }

        public bool DataSourceEmpty => ArticlesDataSource.Count <= 0;

        private string _searchText = string.Empty;
        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        public ICommand SearchCommand { get; private set; }
        public ICommand SelectArticleCommand { get; private set; }

        public SelectionCataloguePrixViewModel()
        {
            SearchCommand = new Command(Search);
            SelectArticleCommand = new Command<ArticleModel>(SelectArticle);
        }

        public async Task Init(ActionCallBack<object> callBack)
        {
            _callBack = callBack;
            Title = Trad.prix_catalogue.UpperFirstChar();
            IsLoading = true;

            // The query and the per-row article lookups run off the UI thread. IsLoading stays
            // true until Search publishes the first list.
            _catalogue = await Task.Run(() =>
            {
                // The currency label comes from the quote being edited, else the base currency,
                // else an empty string, which leaves a trailing space after the amount.
                string devise = DevisFactory.Factory.Entity?.Devise?.Libelle ?? EvrenixUtils.GetDeviseDeBase()?.Libelle ?? string.Empty;

                var models = new List<ArticleModel>();
                foreach (CustomRelArticleEtablissement rel in AbstractSQLOfflineDataManager.Instance.ToolBox.QueryDataGeneric<CustomRelArticleEtablissement>(RequetePrix))
                {
                    Article article = DataManager.Offline.GetObject<Article>(nameof(Article), rel.ArticleId);
                    // Price rows whose article is not held on the device are skipped.
                    if (article == null) continue;

                    // Example: a unit price of 12.5 becomes "12.50" followed by a space and the
                    // currency label, using the current culture's decimal separator.
                    string prix = $"{rel.PrixUnitaire:0.00} {devise}";
                    models.Add(new ArticleModel
                    {
                        Persistent = article,
                        Code = article.Id,
                        Title = article.Libelle,
                        Libelle = article.Libelle,
                        RefFabricant = article.RefFabricant,
                        Description = string.IsNullOrEmpty(rel.ClientNom) ? prix : $"{prix} ({rel.ClientNom})",
                        PrixVente = rel.PrixUnitaire,
                        RelArticleEtablissement = rel
                    });
                }
                return models.OrderBy(m => m.Title).ToList();
            });

            Search();
            await base.Init();
        }

        /// <summary>
        /// Both the search text and each candidate field go through Tools.ToSearchString before
        /// Contains, so they are compared in the same normalised form.
        /// </summary>
        private void Search()
        {
            string recherche = Tools.ToSearchString(SearchText ?? string.Empty);
            // An empty search reuses _catalogue itself. A match on title, article id or
            // manufacturer reference is enough to keep a row.
            List<ArticleModel> models = recherche.Length == 0 ? _catalogue : _catalogue.Where(m =>
                Tools.ToSearchString(m.Title ?? string.Empty).Contains(recherche) ||
                Tools.ToSearchString(m.Code ?? string.Empty).Contains(recherche) ||
                Tools.ToSearchString(m.RefFabricant ?? string.Empty).Contains(recherche)).ToList();

            // The list is replaced and IsLoading cleared on the main thread, whichever thread ran
            // the filtering.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ArticlesDataSource = new ObservableCollectionFast<ArticleModel>(models);
                IsLoading = false;
            });
        }

        private void SelectArticle(ArticleModel model)
        {
            if (model == null) return;

            // The catalogue is left first; the callback then opens the new line's form.
            Back();
            _callBack?.Invoke(model);
        }
    }
}
