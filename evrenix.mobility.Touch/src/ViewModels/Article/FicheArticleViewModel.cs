/*
 * Drives an article detail screen. Init fills the title, code, manufacturer reference and
 * pictogram from the inherited Entity, and loads an image from the local path or by fetching the
 * article online. It then builds the per-store stock list and, in service mode, the price list.
 * LoadStock syncs stock in the background and groups repairable park elements under the store
 * found by walking up their parent chain. Once that list is published on the main thread, the
 * contextual "plus" menu is rebuilt. Repairable items can be tapped or long-pressed to select them
 * for a move form, and menu actions open stock exit or request forms.
 */
using AsyncAwaitBestPractices.MVVM;
using core;
using dao;
using data;
using static data.Referentiel;
using engine;
using static engine.Sync;
using service;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Devis;
using evrenix.mobility.UIKit.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using tools;
using Xamarin.Forms;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Essentials;
using System.IO;
using System.Collections.ObjectModel;
using evrenix.mobility.Touch;
using System.Runtime.CompilerServices;
using evrenix.mobility.Touch.ViewModels.Achat;
using evrenix.mobility.Touch.Models;

namespace evrenix.mobility.Touch.ViewModels.Article
{
    using Intervention = dao.Intervention;
    public class FicheArticleViewModel : ArticleViewModel
    {
        #region vars
        /// <summary>
        /// The two menu flags below are kept mutually exclusive by their setters: opening one
        /// closes the other, and MenuIsOpen is true while either is open.
        /// </summary>
        private bool _menuPlusIsOpen = false;
        private bool _menuVisible = false;
        private ObservableCollectionFast<ModelCommand> _menuContextualPlusSource = new ObservableCollectionFast<ModelCommand> { };
        private ObservableCollection<ModelItem> _prixDataSource = new ObservableCollection<ModelItem>();
        private bool _isImageArticleVisible = false;
        /// <summary>
        /// Guards against inserting the documents button twice into RecapButtonsList; it is set and
        /// cleared only inside main-thread callbacks of LoadRecapButtons.
        /// </summary>
        private bool _documentsAdded = false;
        private ObservableCollection<ModelCommand> _recapButtonsList = new ObservableCollection<ModelCommand>();
        private bool _isSelectionMultiple = false;
        /// <summary>
        /// Stays null until the first LoadStock publishes its list, so handlers that loop over it
        /// assume the stock has been loaded.
        /// </summary>
        private List<MagasinModel> _stockDataSource;
        /// <summary>
        /// Set to true whenever a long press toggles the selection of at least one repairable item.
        /// </summary>
        private bool _hasModificationFormulaire = false;
        #endregion

        #region Properties
        public List<MagasinModel> StockDataSource
        {
            get { return _stockDataSource; }
            set
            {
                SetProperty(ref _stockDataSource, value);
            }
        }
        public bool IsSelectionMultiple
        {
            get { return _isSelectionMultiple; }
            set
            {
                SetProperty(ref _isSelectionMultiple, value);
            }
        }
        /// <summary>
        /// Passed unchanged to the move form as its list of repairable items; nothing in this class
        /// adds to it.
        /// </summary>
        public List<ModelItem> ListArticleReparablesModelItem { get; private set; } = new List<ModelItem>();
        /// <summary>
        /// Holds the items sent to the move form: a single tapped item in simple mode, or every
        /// focused item gathered by Submit in multiple selection mode.
        /// </summary>
        public List<ModelItem> ListArticleReparablesSelectionnesModelItem { get; private set; } = new List<ModelItem>();
        public bool HasModificationFormulaire { get => _hasModificationFormulaire; set => SetProperty(ref _hasModificationFormulaire, value); }
        /// <summary>
        /// Intervention the screen was opened from; repairable moves are refused while it is null.
        /// </summary>
        public Intervention InterventionInitiale { get; private set; }
        private bool _hasStock;
        public bool HasStock
        {
            get { return _hasStock; }
            set
            {
                SetProperty(ref _hasStock, value);
            }
        }
        public ObservableCollection<ModelItem> PrixDataSource
        {
            get { return _prixDataSource; }
            set
            {
                SetProperty(ref _prixDataSource, value);
            }
        }
        private bool _hasPrix;
        public bool HasPrix
        {
            get { return _hasPrix; }
            set
            {
                SetProperty(ref _hasPrix, value);
            }
        }
        private string _pictoArticle;
        public string PictoArticle
        {
            get { return _pictoArticle; }
            set
            {
                SetProperty(ref _pictoArticle, value);
            }
        }
        private string _libelleArticle;
        public string LibelleArticle
        {
            get { return _libelleArticle; }
            set
            {
                SetProperty(ref _libelleArticle, value);
            }
        }
        private string _codeArticle;
        public string CodeArticle
        {
            get { return _codeArticle; }
            set
            {
                SetProperty(ref _codeArticle, value);
            }
        }
        private ImageSource _imageArticle;
        public ImageSource ImageArticle
        {
            get { return _imageArticle; }
            set
            {
                SetProperty(ref _imageArticle, value);
            }
        }
        public bool IsImageArticleVisible
        {
            get { return _isImageArticleVisible; }
            set
            {
                SetProperty(ref _isImageArticleVisible, value);
            }
        }
        /// <summary>
        /// Opening this menu forces the plus menu closed, and MenuIsOpen is re-raised because it is
        /// computed from both flags.
        /// </summary>
        public bool MenuVisible
        {
            get { return _menuVisible; }
            set
            {
                // Setting MenuPlusIsOpen to false here does not come back to this setter, because
                // that setter only touches MenuVisible when given true.
                if (value)
                {
                    MenuPlusIsOpen = false;
                }
                SetProperty(ref _menuVisible, value);
                RaisePropertyChange(nameof(MenuIsOpen));
            }
        }
        public ObservableCollectionFast<ModelCommand> MenuContextualPlusSource
        {
            get => _menuContextualPlusSource;
            set
            {
                SetProperty(ref _menuContextualPlusSource, value);
            }
        }
        /// <summary>
        /// Opening the plus menu closes the other menu. The value is also mirrored into the
        /// inherited IsMenuOpen flag, so both stay in step.
        /// </summary>
        public bool MenuPlusIsOpen
        {
            get =>  _menuPlusIsOpen;
            set
            {
                SetProperty(ref _menuPlusIsOpen, value);
                if(value){
                   MenuVisible = false;
                }
                IsMenuOpen = value;
                RaisePropertyChange(nameof(MenuIsOpen));
            }
        }
        /// <summary>
        /// Computed only, so it never raises its own change; each setter above and HideMenu raise
        /// it explicitly.
        /// </summary>
        public bool MenuIsOpen
        {
            get => MenuPlusIsOpen || MenuVisible;
        }
        public ObservableCollection<ModelCommand> RecapButtonsList
        {
            get => _recapButtonsList;
            set => SetProperty(ref _recapButtonsList, value);
        }
        public ICommand RefreshCommand { get; private set; }
        public ICommand LoadRecapButtonsCommand { get; set; }
        public ICommand OpenDocumentsCommand { get; set; }
        public ICommand SortieArticleReparableCommand { get; set; }
        public ICommand SortieArticleReparableLongPressCommand { get; set; }
        public ICommand SubmitCommand { get; set; }
        #endregion

        #region Functions
        /// <summary>
        /// Wires the commands to the handlers below; Refresh reruns the whole stock load, and the
        /// repairable commands receive the tapped ArticleModelItem.
        /// </summary>
        public FicheArticleViewModel()
        {
            this.RefreshCommand = new Command(this.LoadStock);
            this.SortieArticleReparableCommand = new Command<ArticleModelItem>(SortieArticleReparable);
            this.SortieArticleReparableLongPressCommand = new Command<ArticleModelItem>(SortieArticleReparableLongPress);
            this.LoadRecapButtonsCommand = new AsyncCommand(this.LoadRecapButtons);
            // Opens the attached documents list for ArticleFactory.Factory.Persistent, which Init
            // points at the current article, and then closes the menus.
            this.OpenDocumentsCommand = new Command(() => 
            { 
                AbstractAppManager.Instance.PresentContentPage<ViewModels.Document.ListeDocumentViewModel>(StringExtensions.UpperFirstChar(Trad.documents_attaches), ArticleFactory.Factory.Persistent); 
                HideMenu();
            });
            this.SubmitCommand = new Command(Submit);
        }
        
        /// <summary>
        /// Entry point after construction. The base Init loads Entity, which every later step
        /// reads; then labels are filled, the image is awaited, and stock and prices are started.
        /// </summary>
        public virtual async Task Init(dao.Article article, Intervention interventionOrigine = null)
        {
            Task res = base.Init(article);
            Load(false);
            InterventionInitiale = interventionOrigine;

            // A missing manufacturer reference is shown as a translated "not defined" text rather
            // than left blank.
            if (string.IsNullOrEmpty(RefFabricant)) RefFabricant = Trad.non_defini.UpperFirstChar();
            // Repairable articles get their own pictogram; any other type, or a null type, uses
            // the default blue article icon.
            PictoArticle = (Entity?.TypeArticle?.Code == CodeLibelles.TypeArticle.CodeReparable) ? "reparable.png" : "article_bleu_old.png";
            LibelleArticle = Entity?.Libelle ?? "";
            CodeArticle = Entity?.Code ?? "";

            // GESTION DE L'IMAGE
            string imageArticle = await GetImageArticle(Entity);
            // The image is only shown when a path to an existing file came back. Both properties
            // are set on the main thread because the await may resume elsewhere.
            if(!string.IsNullOrEmpty(imageArticle))
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ImageArticle = ImageSource.FromFile(imageArticle);
                    IsImageArticleVisible = true;
                });
            }

            // LoadStock is async void, so Init does not wait for the stock list before the
            // service-mode price list is built and the factory is updated.
            LoadStock();
            // Prices are read only when the application runs in service mode.
            if (EvrenixServices.ModeService) 
            {
                LoadPrix();
            }
            // Makes this article the current one for the article factory, which the documents
            // command passes to the documents list.
            ArticleFactory.Factory.Persistent = Entity;
        }
        /// <summary>
        /// Shows the loader and starts the stock sync without waiting for it. It then reads stock
        /// rows and repairable elements on a background thread, publishes the list on the main
        /// thread, and hides the loader.
        /// </summary>
        private async void LoadStock()
        {
            ShowLoader(true);
            _ = UpdateStock();
            await Task.Run(() =>
            {
                // Stock rows with no store are dropped. For example, a store labelled "Main" with
                // code "M1" holding 3.5 units gives the title "Main (M1)" and a description of
                // "3.5" followed by the unit id; a quantity of 4 shows as "4".
                List<MagasinModel> stocksParMagasinItem = StockFactory.Factory.GetStocks(Entity)
                    .Where(arg => arg != null && arg.Magasin != null)
                    .Select(arg =>
                    {
                        MagasinModel model = new MagasinModel(arg);
                        model.Title = (!string.IsNullOrEmpty(arg.Magasin?.Code)) ? $"{arg.Magasin?.Libelle} ({arg.Magasin?.Code})" : arg.Magasin?.Libelle ?? "";
                        model.SubTitle = arg?.Emplacement;
                        model.Description = $"{arg?.QuantiteStock.ToString("0.##")} {arg?.UniteGestionId}";
                        // The store code is kept so repairable elements can be matched to their
                        // store row below.
                        model.MagasinId = arg.Magasin?.Code;
                        return model;
                    }).ToList();

                // Loads every offline park element of this article, then places each one under the
                // nearest store above it in the park tree.
                List<ElementParc> articlesReparables = DataManager.Offline.GetObjects<ElementParc>("ElementParc").Where(x => x.ArticleId == Entity.Id).ToList();
                foreach (ElementParc artReparable in articlesReparables)
                {
                    ElementParc emplacement = FindClosestMagasinAsc(artReparable);
                    if (emplacement != null)
                    {
                        // If several stock rows share the same store code, for example one per
                        // location, the element is added to each of them.
                        foreach (MagasinModel stock in stocksParMagasinItem)
                        {
                            if (emplacement.MagasinId == stock.MagasinId)
                            {
                                stock.ListeArticles.Add(new ArticleModelItem()
                                {
                                    Persistent = artReparable,
                                    Id = artReparable.Id,
                                    Tag = artReparable.GetUniqueId(),
                                    Title = artReparable.LibelleAppellation,
                                    Focused = false,
                                    ControleReparable = emplacement.Adresse.ControleReparable
                                });
                            }
                        }
                    }
                }
                StockFactory.Factory.Persistent = Entity;
                // Online mode is switched on only for the document load and switched back off
                // straight after, so later StockFactory calls run offline.
                StockFactory.Factory.OnLine = true;
                StockFactory.Factory.LoadDocuments();
                StockFactory.Factory.OnLine = false;
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    StockDataSource = stocksParMagasinItem;
                    HasStock = StockDataSource.Count > 0;
                    // The contextual menu is rebuilt only here, after StockDataSource is set,
                    // because its "new exit" entry depends on there being stock.
                    LoadMenuBoutonsContextuels();
                });

                ShowLoader(false);
            });
        }
        /// <summary>
        /// Tap handler for a repairable item. Three conditions must all hold: an originating
        /// intervention, a network connection, and a product version of at least 460.
        /// </summary>
        private async void SortieArticleReparable(ArticleModelItem articleModelItem)
        {
            if (InterventionInitiale != null 
                && EvrenixServices.CanConnect 
                && EvrenixServices.ProductVersionEvrenix >= 460)
            {
                // Once a long press has started multiple selection, a tap toggles the item like a
                // long press instead of opening the form.
                if (IsSelectionMultiple)
                {
                    SortieArticleReparableLongPress(articleModelItem);
                }
                else
                { 
                    // In simple mode, the tapped item alone becomes the selection sent to the move
                    // form.
                    ListArticleReparablesSelectionnesModelItem.Clear();
                    ListArticleReparablesSelectionnesModelItem.Add(articleModelItem);
                    OpenSelectionDeplacementsReparables();                   
                }
            }
            else
            {
                // Refusal messages are checked in order: no network first, then items under
                // control with version 460 or more (which need an intervention), then a generic
                // refusal.
                if (!EvrenixServices.CanConnect) Toast.Show(Toast.EBadge.INFO, Trad.reseau_non_disponible.UpperFirstChar());
                else if (articleModelItem.ControleReparable && EvrenixServices.ProductVersionEvrenix >= 460) Toast.Show(Toast.EBadge.INFO, Trad.reparable_action_not_allowed_without_itv.UpperFirstChar());
                else Toast.Show(Toast.EBadge.INFO, Trad.reparable_action_not_allowed.UpperFirstChar());
            }    
        }
        /// <summary>
        /// Turns on multiple selection and toggles the focus of the pressed item. Every item with
        /// the same Id in every store row is toggled, so one element listed under two rows stays
        /// consistent.
        /// </summary>
        private async void SortieArticleReparableLongPress(ArticleModelItem articleModelItem)
        {
            if (InterventionInitiale != null
                && EvrenixServices.CanConnect
                && EvrenixServices.ProductVersionEvrenix >= 460)
            {
                IsSelectionMultiple = true;
                foreach (MagasinModel magasinModel in StockDataSource)
                {
                    foreach (ModelItem articleItem in magasinModel.ListeArticles)
                    {
                        if (articleItem.Id == articleModelItem.Id)
                        {
                            articleItem.Focused = !articleItem.Focused;
                            HasModificationFormulaire = true;
                        }
                    }
                }
            }
            else
            {
                if (!EvrenixServices.CanConnect) Toast.Show(Toast.EBadge.INFO, Trad.reseau_non_disponible.UpperFirstChar());
                else if (articleModelItem.ControleReparable && EvrenixServices.ProductVersionEvrenix >= 460) Toast.Show(Toast.EBadge.INFO, Trad.reparable_action_not_allowed_without_itv.UpperFirstChar());
                else Toast.Show(Toast.EBadge.INFO, Trad.reparable_action_not_allowed.UpperFirstChar());
            }
        }
        /// <summary>
        /// Validation of a multiple selection: gathers the focused items of all store rows. An
        /// empty result shows an alert and keeps the current selection.
        /// </summary>
        private void Submit()
        {
            // This local shadows the property of the same name; it is copied into the property
            // only when at least one item was selected.
            List<ModelItem> ListArticleReparablesSelectionnesModelItem = new List<ModelItem>();
            foreach (MagasinModel magasinModel in StockDataSource)
            {
                List<ModelItem> listArticleReparablesSelectionnesParMagasinsModelItem = magasinModel.ListeArticles.Where(articleItem => articleItem.Focused).ToList();
                ListArticleReparablesSelectionnesModelItem.AddRange(listArticleReparablesSelectionnesParMagasinsModelItem);
            }
            if (!ListArticleReparablesSelectionnesModelItem.Any())
            {
                Toast.Show(Toast.EBadge.ALERT, Trad.error_selection_un_reparable_minimum.UpperFirstChar());
            }
            else
            {
                this.ListArticleReparablesSelectionnesModelItem = ListArticleReparablesSelectionnesModelItem;
                OpenSelectionDeplacementsReparables();
            }            
        }
        /// <summary>
        /// Builds the move form with the repairable list, the current selection and the originating
        /// intervention, then pushes it on the main thread.
        /// </summary>
        private void OpenSelectionDeplacementsReparables()
        {          
            ViewModels.Parc.FormDeplacementReparableViewModel viewModel = new ViewModels.Parc.FormDeplacementReparableViewModel();
            viewModel.Init(StringExtensions.UpperFirstChar(Trad.deplacements), ListArticleReparablesModelItem, null, ListArticleReparablesSelectionnesModelItem, InterventionInitiale, true);

            evrenix.mobility.Touch.ViewForms.Parc.FormDeplacementReparableView view = new ViewForms.Parc.FormDeplacementReparableView
            {
                BindingContext = viewModel
            };

            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.CurrentPage.Navigation.PushAsync(view);
            });
        }
        /// <summary>
        /// Walks up the Pere chain and returns the first ancestor whose type is a store object; the
        /// element itself is never returned. For example, element → shelf → store returns the
        /// store, and a chain ending at a root without a store returns null.
        /// </summary>
        private ElementParc FindClosestMagasinAsc(ElementParc elementParc)
        {
            if (elementParc == null)
            {
                return null;
            }

            if (elementParc.Pere != null)
            {
                if (elementParc.Pere.TypeElementParc == CodeLibelles.TypeElementParc.ObjMagasin)
                {
                    return elementParc.Pere;
                }

                ElementParc parentCorrespondant = FindClosestMagasinAsc(elementParc.Pere);
                if (parentCorrespondant != null)
                {
                    return parentCorrespondant;
                }
            }
            return null;
        }
        /// <summary>
        /// Syncs this article's per-store quantity relations and refreshes the offline copy of the
        /// article from the online one. The result is always true, whatever the sync did.
        /// </summary>
        private async Task<bool> UpdateStock()
        {
            Task<bool> tUpdateStock = new Task<bool>(() =>
            {
                Filtre filtre = new Filtre("RelQteArticleMagasin");
                filtre.AddFiltreAttribute("Article", Code);
                // When at least one store exists offline, the filter is narrowed to their ids. For
                // example, ids A and B give the string "A!|B!".
                if (DataManager.Offline.Has(Filtres.GetMagasinsFiltre(), 1))
                {
                    filtre.AddFiltreAttribute("Magasin", string.Join("!|", DataManager.Offline.GetObjects<DomainObject>(Filtres.GetMagasinsFiltre()).Select(x => x.Id).ToArray()) + "!");
                }
                Sync.Engine.SyncFiltre(filtre);

                DataManager.Offline.Append("Article", DataManager.Online.GetObject<DomainObject>("Article", Code));
                return true;
            });
            await EvrenixServices.ExecuteAndResultAsync(tUpdateStock);
            return true;
        }
        /// <summary>
        /// Builds the price list from article/establishment relations that have no supplier, sorted
        /// by client name. Each call appends to PrixDataSource without clearing it.
        /// </summary>
        private void LoadPrix()
        {
            // Liste des prix catalogues 
            string requeteRelArticleEtab = $"SELECT rel.Id, rel.ArticleId, rel.QuantiteDeConditionnement, rel.UniteId, rel.PrixUnitaire, rel.Remise, a.Nom AS ClientNom FROM SQLiteModelRelArticleEtablissement rel LEFT JOIN SQLiteModelEtablissement a ON rel.ClientId = a.Id WHERE rel.FournisseurId is null AND rel.ArticleId = '{Entity.Id?.Replace("'", "''")}'";
            // Single quotes in the article id are doubled before being placed in the SQL, so an id
            // like O'K becomes 'O''K'.
            List<CustomRelArticleEtablissement> relsArticles = AbstractSQLOfflineDataManager.Instance.ToolBox.QueryDataGeneric<CustomRelArticleEtablissement>(requeteRelArticleEtab).OrderBy(x => x.ClientNom).ToList();
            // Devise
            string deviseAbrege = DevisFactory.Factory.Entity?.Devise != null ? DevisFactory.Factory.Entity.Devise.Libelle : (EvrenixUtils.GetDeviseDeBase()?.Libelle ?? string.Empty);

            foreach (CustomRelArticleEtablissement rel in relsArticles)
            {
                string statut = Trad.prix_client.UpperFirstChar();
                // A row without a client name is a catalogue price; a row with a client name is a
                // client-specific price.
                if (string.IsNullOrEmpty(rel?.ClientNom))
                {
                    statut = Trad.prix_catalogue.UpperFirstChar();
                }

                PrixDataSource.Add(new ModelItem()
                {
                    Title = $"{string.Format("{0:0.00}", rel?.PrixUnitaire)} {deviseAbrege}",
                    SubTitle = !string.IsNullOrEmpty(rel?.Unite?.Libelle) ? rel.Unite.Libelle : Trad.inconnu,
                    Description = rel?.ClientNom ?? string.Empty,
                    Statut = statut
                });
            }
            HasPrix = PrixDataSource.Count > 0;
        }      
        /// <summary>
        /// Returns a path to an existing image file, or null. The article's own path is preferred;
        /// only when it is empty is the article fetched online, stored offline, and its path
        /// checked.
        /// </summary>
        private async Task<string> GetImageArticle(dao.Article article)
        {
            if (article == null) return null;

            string backWorkDone = await Task.Run(() =>
            {
                string imagePath = string.Empty;
                if (!string.IsNullOrEmpty(article.ImagePath))
                {
                    imagePath = article.ImagePath;
                }

                if (string.IsNullOrEmpty(imagePath))
                {
                    // - Tentative get Article en ligne, si 'null' retourne l'article en cours
                    Task<dao.Article> t = new Task<dao.Article>(() =>
                    {
                        dao.Article myArticle = DataManager.Online.GetObject<dao.Article>("Article", article.GetUniqueId());
                        DataManager.Offline.Append("Article", myArticle);
                        return myArticle;
                    }); 
                    // This blocks the background thread until the online fetch finishes, which is
                    // acceptable here because it already runs inside Task.Run.
                    dao.Article articleBD = EvrenixServices.ExecuteAndResultAsync(t).Result;
                    if ((articleBD != null && (!string.IsNullOrEmpty(articleBD.ImagePath) && File.Exists(articleBD.ImagePath)))) 
                    {
                        return articleBD.ImagePath;
                    }                    
                }
                else if (File.Exists(imagePath)) 
                {
                    return imagePath;
                }
                return null;
            });
            return backWorkDone;
        }
        /// <summary>
        /// Rebuilds the plus menu on a background thread and swaps the whole collection on the main
        /// thread, so the bound view sees one complete change.
        /// </summary>
        public async void LoadMenuBoutonsContextuels()
        {
            await Task.Run(() =>
            {
                ObservableCollectionFast<ModelCommand> backWorkDone = new ObservableCollectionFast<ModelCommand>();
                backWorkDone.Clear();
                ObservableCollectionFast<ModelCommand> menuContextualPlusSourceTemp = new ObservableCollectionFast<ModelCommand>();
                if (DroitManager.Authorized("mouvement.nouveau", "article"))
                {
                    // The "new exit" entry needs both the movement right and at least one stock
                    // row.
                    if (StockDataSource != null && StockDataSource.Count > 0)
                    {
                        menuContextualPlusSourceTemp.AddRange(new List<ModelCommand>{
                            new ModelCommand(){
                                Command = new Command(AjouterSortie),
                                Icone = FileImageExtension.Convert("plus.png"),
                                Title = Trad.nouvelle_sortie
                            },
                        });
                    }
                }

                // Because && binds before ||, the "new request" entry appears in two cases. The
                // first is a purchase-request right for an article that is bought and not stored.
                // The second is a store-exit-request right for a stored article.
                bool isStored = StockFactory.Factory.IsStored(Entity);
                if (DroitManager.Authorized("demandeAchat.nouveau", "article", false, true) && !isStored && Entity.Achete
                    || DroitManager.Authorized("demandeSortieMagasin.nouveau", "article", false, true) && isStored)
                {
                    menuContextualPlusSourceTemp.AddRange(new List<ModelCommand>{
                        new ModelCommand(){
                                Command = new Command(AjouterDemande),
                                Icone = FileImageExtension.Convert("plus.png"),
                                Title = Trad.nouvelle_demande
                        },
                    });
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    MenuContextualPlusSource = menuContextualPlusSourceTemp;
                });
            });
        }
        /// <summary>
        /// Closes both menus on the main thread, so it can be called from any thread.
        /// </summary>
        public virtual void HideMenu()
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                this.MenuVisible = false;
                this.MenuPlusIsOpen = false;
                RaisePropertyChange(nameof(this.MenuIsOpen));
            });
        }
        /// <summary>
        /// Adds the documents button when documents exist offline or, when connected, online. It
        /// removes the button when none are found. Errors are logged and never thrown.
        /// </summary>
        private async Task LoadRecapButtons()
        {
            await Task.Run(() =>
            {
                try
                {
                    // VERIFICATION DES DOCUMENTS 
                    if (DataManager.Offline.Has(ArticleFactory.Factory.FiltreDocuments, 1)
                        || (EvrenixServices.CanConnect && DataManager.Online.GetCount(ArticleFactory.Factory.FiltreDocuments) > 0))
                    {
                        if (!_documentsAdded)
                        {
                            ModelCommand documentsCommand = new ModelCommand()
                            {
                                Title = Trad.documents.UpperFirstChar(),
                                Command = OpenDocumentsCommand,
                                Icone = FileImageExtension.Convert("documents.png"),
                                Tag = "DOCUMENTS"
                            };

                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    // The button is meant to go at position 5. With fewer than 5
                                    // buttons, for example 3, Insert throws and the button is
                                    // appended at position 3 instead.
                                    RecapButtonsList.Insert(5, documentsCommand);
                                }
                                catch (ArgumentOutOfRangeException)
                                {
                                    // Ne doit pas arriver
                                    RecapButtonsList.Add(documentsCommand);
                                }
                               
                                _documentsAdded = true;
                            });
                        }
                    }
                    else
                    {
                        // Finds the documents button by its "DOCUMENTS" tag so it can be removed
                        // when no document remains.
                        ModelCommand item = RecapButtonsList.Where(x => x.Tag.Equals("DOCUMENTS")).ToList().FirstOrDefault();
                        if(item != null)
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                RecapButtonsList.Remove(item);
                                _documentsAdded = false;
                            });
                        }
                    }
                }
                catch (Exception e)
                {
                    Diagnostic.Log(Diagnostic.ELevelLog.ERROR, "FicheArticleVM/LoadRecapButtons", e.Message, e);
                }
            });
        }
        /// <summary>
        /// Starts a stock exit. When the article already appears in running intervention or store
        /// exit requests, the user must confirm with "continue" first. Both branches then run the
        /// same checks and open the same form.
        /// </summary>
        private async void AjouterSortie()
        {
            List<string> listeITVs_DSMArticle = RessourceFactory.Factory.RechercheITV_DSMEnCours(Entity);
            if (listeITVs_DSMArticle.Count() >= 1)
            {
                Dialog.ShowQuestion(Trad.attention.UpperFirstChar(), Trad.warn_plusieurs_dsm_article_sur_itv.UpperFirstChar(), () =>
                {
                    HideMenu();
                    // Repairable articles cannot leave stock through this form and get an
                    // information message instead.
                    if (Entity?.TypeArticle?.Code == CodeLibelles.TypeArticle.CodeReparable)
                    {
                        Toast.Show(Toast.EBadge.INFO, Trad.reparable_action_not_allowed.UpperFirstChar());
                        return;
                    }

                    if (!DroitManager.Authorized("mouvement.nouveau", "article", true))
                    {
                        return;
                    }

                    if (Entity == null || string.IsNullOrEmpty(Entity.Code)) return;

                    // The offline quantity relation for this code becomes the factory's current
                    // object; the article itself is used when no relation is found.
                    DomainObject stock = DataManager.Offline.GetObject<DomainObject>("RelQteArticleMagasin", Entity.Code);
                    StockFactory.Factory.Persistent = stock != null ? stock : Entity;

                    ViewModels.Achat.FormSortieStockViewModel viewModel = new ViewModels.Achat.FormSortieStockViewModel();
                    evrenix.mobility.Touch.ViewForms.Achat.FormSortieStock.FormSortieStockView view = new ViewForms.Achat.FormSortieStock.FormSortieStockView
                    {
                        BindingContext = viewModel
                    };

                    // The exit is attached to the intervention of the current activity when one is
                    // running, otherwise to the article. The form is shown only if Create
                    // succeeds.
                    bool itvEnCours = WorkflowIntervention.Instance.ActiviteCourante != null && WorkflowIntervention.Instance.ActiviteCourante.Intervention != null;
                    bool result = viewModel.Create(itvEnCours ? (DomainObject)WorkflowIntervention.Instance.ActiviteCourante.Intervention : Entity, Entity);

                    if (result) Device.BeginInvokeOnMainThread(() => App.CurrentPage.Navigation.PushAsync(view));
                }, null, Trad.poursuivre.UpperFirstChar(), Trad.annuler.UpperFirstChar());
            }
            else
            {
                HideMenu();
                if (Entity?.TypeArticle?.Code == CodeLibelles.TypeArticle.CodeReparable)
                {
                    Toast.Show(Toast.EBadge.INFO, Trad.reparable_action_not_allowed.UpperFirstChar());
                    return;
                }

                if (!DroitManager.Authorized("mouvement.nouveau", "article", true))
                {
                    return;
                }

                if (Entity == null || string.IsNullOrEmpty(Entity.Code)) return;

                DomainObject stock = DataManager.Offline.GetObject<DomainObject>("RelQteArticleMagasin", Entity.Code);
                StockFactory.Factory.Persistent = stock != null ? stock : Entity;

                ViewModels.Achat.FormSortieStockViewModel viewModel = new ViewModels.Achat.FormSortieStockViewModel();
                evrenix.mobility.Touch.ViewForms.Achat.FormSortieStock.FormSortieStockView view = new ViewForms.Achat.FormSortieStock.FormSortieStockView
                {
                    BindingContext = viewModel
                };

                bool itvEnCours = WorkflowIntervention.Instance.ActiviteCourante != null && WorkflowIntervention.Instance.ActiviteCourante.Intervention != null;
                bool result = viewModel.Create(itvEnCours ? (DomainObject)WorkflowIntervention.Instance.ActiviteCourante.Intervention : Entity, Entity);

                if (result) Device.BeginInvokeOnMainThread(() => App.CurrentPage.Navigation.PushAsync(view));
            }
        }
        /// <summary>
        /// Starts a request for the article: a store exit request when it is stored and the right
        /// exists, otherwise a purchase request when that right exists, otherwise a refusal
        /// message.
        /// </summary>
        private async void AjouterDemande()
        {
            HideMenu();
            if (Entity?.TypeArticle?.Code == CodeLibelles.TypeArticle.CodeReparable)
            {
                Toast.Show(Toast.EBadge.INFO, Trad.reparable_action_not_allowed.UpperFirstChar());
                return;
            }

            // Early refusal when neither request right is granted, before any view is created.
            if (!DroitManager.Authorized("demandeAchat.nouveau", "article", false, true)
                    && !DroitManager.Authorized("demandeSortieMagasin.nouveau", "article", false, true))
            {
                DroitManager.NotAllowedMessage();
                return;
            }

            if (Entity == null || string.IsNullOrEmpty(Entity.Code)) return;
            
            evrenix.mobility.Touch.ViewForms.Achat.FormDemandeArticle.FormDemandeArticleView view = new ViewForms.Achat.FormDemandeArticle.FormDemandeArticleView();

            // A stored article takes precedence for a store exit request, which is linked to the
            // running intervention when there is one.
            if (StockFactory.Factory.IsStored(Entity) && DroitManager.Authorized("demandeSortieMagasin.nouveau", "article", false, true))
            {
                FormDemandeSortieMagasinViewModel dsmVM = new FormDemandeSortieMagasinViewModel();
                bool itvEnCours = WorkflowIntervention.Instance.ActiviteCourante != null && WorkflowIntervention.Instance.ActiviteCourante.Intervention != null;
                dsmVM.Create(itvEnCours ? (DomainObject)WorkflowIntervention.Instance.ActiviteCourante.Intervention : Entity, Entity);
                view.BindingContext = dsmVM;
            }
            else if (DroitManager.Authorized("demandeAchat.nouveau", "article", false, true))
            {
                // A purchase request always uses the article for both Create arguments.
                FormDemandeAchatViewModel daVM = new FormDemandeAchatViewModel();
                daVM.Create(Entity, Entity);
                view.BindingContext = daVM;
            }
            else
            {
                DroitManager.NotAllowedMessage();
                return;
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                App.CurrentPage.Navigation.PushAsync(view);
            });
        }

        /// <summary>
        /// Maps the loader flag onto the inherited IsLoading property.
        /// </summary>
        private void ShowLoader(bool showLoader = true) => this.IsLoading = showLoader;
        #endregion

        #region classes internes
        /// <summary>
        /// List item for a repairable element. It adds the control flag taken from its store's
        /// address, which the tap handlers use to pick the refusal message.
        /// </summary>
        public class ArticleModelItem : ModelItem
        {
            public bool ControleReparable { get; set; }
        }
        #endregion classes internes
    }
}
