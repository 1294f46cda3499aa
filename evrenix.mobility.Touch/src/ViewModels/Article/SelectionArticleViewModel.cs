/*
 * Lets the user pick an article from the catalogue held on the device, for an issue from stock,
 * for a purchase request or for the caller's own use. Init loads the articles, stock rows,
 * families and stores once on a worker thread, then FiltrerAsync narrows them in memory by search
 * text, family, store and, when asked, the equipment's spare parts. Every change of a filter
 * reruns FiltrerAsync, which builds a fresh list and replaces ArticlesDataSource on the main
 * thread. A chosen article goes to the callback when Init received one, otherwise to a stock-issue
 * form; swiping or the free-article command opens a purchase request instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using core;
using dao;
using data;
using engine;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.Achat.FormDemandeArticle;
using evrenix.mobility.Touch.ViewForms.Achat.FormSortieStock;
using evrenix.mobility.Touch.ViewModels.Achat;
using evrenix.mobility.Touch.ViewModels.Common;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Article
{
    using Article = dao.Article;

    /// <summary>
    /// An article family of the family picker.
    /// </summary>
    public class Famille : ModelItem
    {
        public Famille(DomainObject famille) : base(famille)
        {
            Title = famille.Libelle;
        }
    }

    /// <summary>
    /// A store of the store picker.
    /// </summary>
    public class DataSource : ModelItem
    {
        public DataSource(Magasin magasin) : base(magasin)
        {
            // A store without a label is shown by its code, so an empty Libelle still gives a
            // readable entry.
            Title = string.IsNullOrEmpty(magasin.Libelle) ? magasin.Code : magasin.Libelle;
        }
    }

    /// <summary>
    /// Choice of an article for an issue from stock, a purchase request or a sold article: the
    /// catalogue held on the device, narrowed by the search text, a family, a store (in stock
    /// there) and, on request, the spare parts of the equipment concerned. The chosen article goes
    /// to the caller's callback, or is issued from stock when there is none.
    /// </summary>
    public class SelectionArticleViewModel : ViewModelBase
    {
        /// <summary>
        /// The shape type that makes IsDemandeAchat true and switches the title and swiping to
        /// purchase-request mode.
        /// </summary>
        public const string ShapeTypeDemandeAchat = "DemandeAchat";

        /// <summary>
        /// Set only by Init: the parent the stock-out or request is charged to, the mode, the
        /// callback and the free-intervention flag.
        /// </summary>
        private DomainObject _parent;
        private string _shapeType;
        private ActionCallBack _callBack;
        private bool _interventionLibre;

        /// <summary>
        /// Loaded once by Init; FiltrerAsync only reads these lists and never queries the device
        /// again.
        /// </summary>
        private List<Article> _articles = new List<Article>();
        private List<RelQteArticleMagasin> _stocks = new List<RelQteArticleMagasin>();

        private ObservableCollectionFast<ArticleModel> _articlesDataSource = new ObservableCollectionFast<ArticleModel>();
        public ObservableCollectionFast<ArticleModel> ArticlesDataSource
        {
            get => _articlesDataSource;
            set
            {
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

        public List<Famille> ListeFamilleArticle { get; private set; } = new List<Famille>();
        public List<DataSource> ListeMagasinArticle { get; private set; } = new List<DataSource>();

        /// <summary>
        /// -1 means no item chosen in the picker.
        /// </summary>
        private int _pickerFamilleIndex = -1;
        public int PickerFamilleIndex
        {
            get => _pickerFamilleIndex;
            set => SetProperty(ref _pickerFamilleIndex, value);
        }

        private int _pickerMagasinIndex = -1;
        public int PickerMagasinIndex
        {
            get => _pickerMagasinIndex;
            set => SetProperty(ref _pickerMagasinIndex, value);
        }

        private bool _filtrerSurEquipement;
        public bool FiltrerSurEquipement
        {
            get => _filtrerSurEquipement;
            set => SetProperty(ref _filtrerSurEquipement, value);
        }

        public bool IsDemandeAchat => _shapeType == ShapeTypeDemandeAchat;

        /// <summary>
        /// A null family or store means no filtering on it; each is set by its OnModification
        /// method before filtering again.
        /// </summary>
        private Famille _famille;
        private DataSource _magasin;

        public ICommand SearchCommand { get; private set; }
        public ICommand SelectArticleCommand { get; private set; }
        public ICommand SelectArticleEnStockDACommand { get; private set; }
        public ICommand SelectArticleLibreCommand { get; private set; }

        public SelectionArticleViewModel()
        {
            SearchCommand = new Command(async () => await FiltrerAsync());
            SelectArticleCommand = new Command<ArticleModel>(SelectArticle);
            SelectArticleEnStockDACommand = new Command<ArticleModel>(model => DemanderAchat(model?.Article));
            // A null article opens the purchase request as a free article.
            SelectArticleLibreCommand = new Command(() => DemanderAchat(null));
        }

        public async Task Init(DomainObject parent, bool filtrerSurEquipement, string shapeType, ActionCallBack callBack, bool interventionLibre)
        {
            _parent = parent;
            _shapeType = shapeType;
            _callBack = callBack;
            _interventionLibre = interventionLibre;
            // The equipment filter is turned on only when asked for and the parent has an
            // equipment, so it can never filter on a missing one.
            _filtrerSurEquipement = filtrerSurEquipement && Equipement != null;
            Title = (IsDemandeAchat ? Trad.demande_achat : Trad.articles).UpperFirstChar();
            // The flags were set through fields or depend on them, so the view is told by hand.
            RaisePropertyChange(nameof(IsDemandeAchat));
            RaisePropertyChange(nameof(FiltrerSurEquipement));

            IsLoading = true;
            await Task.Run(() =>
            {
                _articles = DataManager.Offline.GetObjects<Article>(new Filtre(nameof(Article)));
                _stocks = DataManager.Offline.GetObjects<RelQteArticleMagasin>(new Filtre(nameof(RelQteArticleMagasin)));
                ListeFamilleArticle = DataManager.Offline.GetObjects<ElementPerspective>(Filtres.GetFamilleArticleFiltre())
                    .Select(f => new Famille(f)).OrderBy(f => f.Title).ToList();
                ListeMagasinArticle = DataManager.Offline.GetObjects<Magasin>(Filtres.GetMagasinsFiltre())
                    .Select(m => new DataSource(m)).OrderBy(m => m.Title).ToList();
            });
            // The pickers' lists were replaced on the worker thread and are announced only once
            // loading is done.
            RaisePropertyChange(nameof(ListeFamilleArticle));
            RaisePropertyChange(nameof(ListeMagasinArticle));

            await FiltrerAsync();
        }

        /// <summary>
        /// The equipment of the parent: the parent itself or the intervention's equipment.
        /// </summary>
        private ElementParc Equipement => _parent as ElementParc ?? (_parent as dao.Intervention)?.Parc;

        private async Task FiltrerAsync()
        {
            IsLoading = true;
            // The search text and every field it is compared with go through ToSearchString, so
            // they are matched the same way; an empty text gives no text filter.
            string recherche = Tools.ToSearchString(SearchText ?? string.Empty);
            // The filters are copied before the worker thread starts, so changes made during the
            // pass apply only to the next one.
            Famille famille = _famille;
            DataSource magasin = _magasin;
            ElementParc equipement = FiltrerSurEquipement ? Equipement : null;

            List<ArticleModel> models = await Task.Run(() =>
            {
                HashSet<string> articlesEquipement = null;
                // With an equipment whose spare parts use articles A and B and whose own article
                // is C, only A, B and C are kept; parts without an article are left out.
                if (equipement != null)
                {
                    // The equipment's article and those of its spare parts.
                    articlesEquipement = new HashSet<string>((equipement.Fils ?? new List<ElementParc>()).Select(p => p.ArticleId).Append(equipement.ArticleId).Where(id => id != null));
                }

                var result = new List<ArticleModel>();
                foreach (Article article in _articles)
                {
                    // The family is matched on the article's family id against the picked family's
                    // Id.
                    if (famille != null && article.FamilleArticleId != famille.Id) continue;
                    if (articlesEquipement != null && !articlesEquipement.Contains(article.Id)) continue;
                    // An article is kept when the text appears in its code, label or manufacturer
                    // reference; all three must miss for it to be skipped.
                    if (recherche.Length > 0 && !Tools.ToSearchString(article.Code ?? string.Empty).Contains(recherche)
                        && !Tools.ToSearchString(article.Libelle ?? string.Empty).Contains(recherche)
                        && !Tools.ToSearchString(article.RefFabricant ?? string.Empty).Contains(recherche)) continue;

                    // All the stock rows of the article, whatever the store; they feed EnStock and
                    // are shown with the article.
                    List<RelQteArticleMagasin> stocks = _stocks.Where(s => s.ArticleId == article.Id).ToList();
                    RelQteArticleMagasin stock = magasin == null ? null : stocks.FirstOrDefault(s => s.MagasinId == magasin.Id);
                    // With a store picked, an article without a row there is hidden, while a row
                    // with quantity 0 is still shown.
                    if (magasin != null && stock == null) continue;

                    // Counted over every store: rows of 0 in store A and 2 in store B give true,
                    // even when A is the store picked.
                    bool enStock = stocks.Any(s => s.QuantiteStock > 0);
                    result.Add(new ArticleModel
                    {
                        Persistent = article,
                        Title = article.Libelle,
                        Code = article.Code,
                        Libelle = article.Libelle,
                        Description = article.Note,
                        Note = article.Note,
                        RefFabricant = article.RefFabricant,
                        FamilleId = article.FamilleArticleId,
                        Stocks = stocks,
                        EnStock = enStock,
                        Magasin = stock?.MagasinId,
                        LibelleMagasin = stock == null ? string.Empty : magasin.Title,
                        Emplacement = stock?.Emplacement,
                        QuantiteStock = stock?.QuantiteStock.ToString("0.##"),
                        IsSwipable = IsDemandeAchat && enStock,
                        SelectEnabled = true
                    });
                }
                // The list is sorted by title, which is the article's label.
                return result.OrderBy(m => m.Title).ToList();
            });

            // A new collection replaces the old on the main thread, which also notifies
            // DataSourceEmpty and clears the indicator.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ArticlesDataSource = new ObservableCollectionFast<ArticleModel>(models);
                IsLoading = false;
            });
        }

        public Task ClearSearchAsync()
        {
            SearchText = string.Empty;
            return FiltrerAsync();
        }

        public Task OnModificationFamille(Famille famille)
        {
            _famille = famille;
            return FiltrerAsync();
        }

        public Task OnModificationMagasin(DataSource magasin)
        {
            _magasin = magasin;
            return FiltrerAsync();
        }

        /// <summary>
        /// The switch's two-way binding has already set FiltrerSurEquipement when its Toggled
        /// handler calls this, so the list is filtered again whatever the flag holds.
        /// </summary>
        public void OnModificationFilterSurEquipement(bool filtrer)
        {
            // Setting the flag again fires nothing new when it already holds the value; the list
            // is filtered again anyway.
            FiltrerSurEquipement = filtrer;
            _ = FiltrerAsync();
        }

        /// <summary>
        /// Opens or closes the search and filter zone of the page.
        /// </summary>
        public void OnActiveFiltersView()
        {
            // A zone with a height is collapsed to 0; a collapsed one gets -1 back, which lets it
            // size to its content again.
            View zone = App.CurrentPage?.FindByName<View>("SearchZone");
            if (zone != null)
                zone.HeightRequest = zone.Height > 0 ? 0 : -1;
        }

        private void SelectArticle(ArticleModel model)
        {
            Article article = model?.Article;
            if (article == null) return;

            // A callback takes precedence: the article is handed over and no stock-issue form
            // opens.
            if (_callBack != null)
                _callBack(article);
            else
            {
                // The stock-out is charged to what the caller gave (the equipment of its sheet).
                FormSortieStockViewModel viewModel = new FormSortieStockViewModel();
                // The form is opened only when Create succeeds; the last argument is true unless
                // the intervention is a free one.
                if (viewModel.Create(_parent, article, string.Empty, !_interventionLibre))
                    MainThread.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(new FormSortieStockView { BindingContext = viewModel }));
            }
        }

        /// <summary>
        /// A purchase request for the article, or for a free article when there is none.
        /// </summary>
        private void DemanderAchat(Article article)
        {
            FormDemandeAchatViewModel vm = new FormDemandeAchatViewModel();
            // The parent given to Init is passed on as what the request is charged to.
            vm.Create(_parent, article, true);
            FormDemandeArticleView view = new FormDemandeArticleView { BindingContext = vm };
            MainThread.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
        }
    }
}
