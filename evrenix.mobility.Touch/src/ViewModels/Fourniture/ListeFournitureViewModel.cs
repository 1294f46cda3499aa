/*
 * Builds and drives the supplies list of the current intervention: stock issues, material
 * resources, store withdrawal requests, purchase requests, purchase order lines and their delivery
 * lines. LoadData asks InterventionFactory for its resource records, and RessourcesItems turns
 * each record into a FournitureModel or drops it. The items are then grouped by store into
 * ListFournitureDataModel sections, which are published on the main thread. Rights checked through
 * DroitManager decide which entries the "plus" menu gets, and they gate reception, reintegration
 * and the request forms. Tapping an item or its menu dispatches on the record's runtime type to
 * the matching form view model for opening or deletion.
 */
using static data.Referentiel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using core;
using evrenix.mobility.UIKit.Dialogs;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewForms.Fourniture;
using evrenix.mobility.Touch.ViewForms.Achat.FormDepense;
using evrenix.mobility.Touch.ViewForms.Achat.FormSortieStock;
using evrenix.mobility.Touch.ViewModels.Achat;
using evrenix.mobility.Touch.ViewModels.Article;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;
using data;
using engine;
using Xamarin.Forms;
using Xamarin.Essentials;


namespace evrenix.mobility.Touch.ViewModels.Fourniture
{
    using LigneDepense = dao.LigneDepense;
    /// <summary>
    /// View model behind the supplies list page. Init should run first so that the title, the
    /// contextual menu and the rights flags are set before LoadData fills DataSource.
    /// </summary>
    public class ListeFournitureViewModel : ViewModelBase
    {
        #region Propriétés
        /// <summary>
        /// Starts as an empty collection so the page can bind before the first load. LoadData
        /// replaces the whole collection instead of editing it in place.
        /// </summary>
        private ObservableCollectionFast <ListFournitureDataModel> _dataSource= new ObservableCollectionFast<ListFournitureDataModel>();

        public ObservableCollectionFast<ListFournitureDataModel> DataSource
        {
            get => _dataSource;
            set => SetProperty(ref _dataSource, value);
        }

        /// <summary>
        /// The null-conditional makes this false while DataSource is null, and the comparison also
        /// makes it false when the collection holds no sections.
        /// </summary>
        public bool DataSourceEmpty => DataSource?.Count > 0;


        #region Menu Contextuel de la barre de menu

        private bool _menuPlusIsOpen = false;
        private ObservableCollectionFast<ModelCommand> _menuContextualPlusSource = new ObservableCollectionFast<ModelCommand>();

        public ObservableCollectionFast<ModelCommand> MenuContextualPlusSource
        {
            get => _menuContextualPlusSource;
            set
            {
                SetProperty(ref _menuContextualPlusSource, value);
            }
        }

        /// <summary>
        /// Open state of the "plus" menu. The setter also copies the value into the base IsMenuOpen
        /// and raises MenuIsOpen, which depends on this property.
        /// </summary>
        public bool MenuPlusIsOpen
        {
            get => _menuPlusIsOpen;
            set
            {
                SetProperty(ref _menuPlusIsOpen, value);
                // Keeps the base class's IsMenuOpen in step with this menu, so code that reads the
                // shared flag sees the same state.
                IsMenuOpen = value;
                RaisePropertyChange(nameof(MenuIsOpen));
            }
        }

        /// <summary>
        /// Read-only alias of MenuPlusIsOpen. It has no backing field, so every change to
        /// MenuPlusIsOpen must raise its notification by hand.
        /// </summary>
        public bool MenuIsOpen
        {
            get => MenuPlusIsOpen;
        }

        #endregion
        /// <summary>
        /// Starts true, but Init sets it to false, so it only stays true on an instance where Init
        /// never runs.
        /// </summary>
        private bool _isCommandeReceptionnable = true;

        public bool IsCommandeReceptionnable
        {
            get => _isCommandeReceptionnable;
            set => SetProperty(ref _isCommandeReceptionnable, value);
        }

        /// <summary>
        /// Init overwrites this with the result of the "reintegration.nouveau" right check.
        /// </summary>
        private bool _isSortieReintegrable = true;

        public bool IsSortieReintegrable
        {
            get => _isSortieReintegrable;
            set => SetProperty(ref _isSortieReintegrable, value);
        }

        #endregion

        #region Commands

        public ICommand OpenFournitureCommand { get; private set; }
        public ICommand OpenFournitureMenuCommand { get; private set; }

        #region MenuBarCommands
        
        public ICommand AddNewMaterielCommand {get; set;}
        public ICommand AddNewSortieCommand { get; set; }
        public ICommand AddNewDemandeAchatCommand { get; set; }
        public ICommand AddNewDepenseCommand { get; set; }
        public ICommand AddNewReceptionCommand {get;set;}
        public ICommand AddNewReintegrationCommand { get; set; }

        #endregion
        #endregion
        
        #region Constructeur
        /// <summary>
        /// Wires every command to its handler. The selection-page commands pass a callback, and the
        /// selection page calls that callback with the chosen object.
        /// </summary>
        public ListeFournitureViewModel()
        {
            OpenFournitureCommand = new Command<DomainObject>(OpenFourniture);
            OpenFournitureMenuCommand = new Command<DomainObject>(OpenFournitureMenu);
            // Opens the material resource selection page for the current intervention. The
            // selected Ressource comes back through AjouterRessourceMaterielle_CallBack.
            AddNewMaterielCommand = new Command(() => AbstractAppManager.Instance.PresentContentPage<SelectionRessourcesMateriellesViewModel>(InterventionFactory.Factory.Persistent, new ActionCallBack(AjouterRessourceMaterielle_CallBack)));
            // The same article selection page serves both issues and requests. The string argument
            // ("LigneDepense" or "DemandeAchat") and the callback decide what the chosen article
            // is used for.
            AddNewSortieCommand = new Command(() => AbstractAppManager.Instance.PresentContentPage<Article.SelectionArticleViewModel>(InterventionFactory.Factory.Persistent, true, "LigneDepense", new ActionCallBack(SortirArticle_CallBack), false));
            AddNewDemandeAchatCommand = new Command(() => AbstractAppManager.Instance.PresentContentPage<Article.SelectionArticleViewModel>(InterventionFactory.Factory.Persistent, true, "DemandeAchat", new ActionCallBack(DemanderArticle_CallBack), false));
            // Builds the expense form for the current activity's intervention on the calling
            // thread, then pushes it on the main thread. The null-conditional passes null to
            // Create when no activity is current.
            AddNewDepenseCommand = new Command(() =>
            {
                IsLoading = true;
                HideMenu();
                FormDepenseViewModel vm = new FormDepenseViewModel();
                vm.Create(WorkflowIntervention.Instance.ActiviteCourante?.Intervention);
                FormDepenseView page = new FormDepenseView { BindingContext = vm };
                IsLoading = false;
                MainThread.BeginInvokeOnMainThread(async () => await Navigation.PushAsync(page));

            });
            AddNewReceptionCommand = new Command<DomainObject>(ReceptionnerLigneCommandeAchat);
            AddNewReintegrationCommand = new Command<DomainObject>(Reintegration);
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Sets the page title and starts building the menu; LoadMenuBoutonsContextuels is async
        /// void, so it is not awaited. Reception is disabled outright, while reintegration follows
        /// the user's right. The base Init runs last.
        /// </summary>
        public Task Init(string pageName)
        {
            Title = pageName;
            LoadMenuBoutonsContextuels();
            IsCommandeReceptionnable = false;
            IsSortieReintegrable = DroitManager.Authorized("reintegration.nouveau", "intervention");
            return base.Init();
        }

        /// <summary>
        /// Loads the resources off the UI thread and rebuilds DataSource. A refresh shows the
        /// pull-to-refresh indicator, while a first load shows the loading indicator. Every UI
        /// property change is marshalled back to the main thread.
        /// </summary>
        public async Task LoadData(bool refresh = false)
        {
            await Task.Run(() =>
            {
                // Posted to the main thread and not awaited, so the grouping work below can start
                // before the indicators actually change.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = !refresh;
                    IsRefreshing = refresh;
                });
                
                // Fills InterventionFactory.Factory.RessourcesData, which is read just below. The
                // refresh flag is passed twice, so a refresh forces both of the first two options
                // that GetDataSource takes.
                InterventionFactory.Factory.GetDataSource(() => InterventionFactory.Factory.LoadRessources(), refresh, refresh, false, true);
                List<ListFournitureDataModel> fournituresList = new List<ListFournitureDataModel>();

                List<FournitureModel> fourContextRes = RessourcesItems(InterventionFactory.Factory.RessourcesData);

                // Groups the items by Categorie, which holds the store id, or "NONE" when there is
                // no store. Ordering by the boolean first puts every real store (false) before
                // "NONE" (true), and the stores are then sorted by key. For example, the keys
                // "M2", "NONE" and "M1" come out as M1, M2, NONE.
                var grouped =
                    from i in fourContextRes
                    group i by i.Categorie
                    into g
                    orderby g.Key == "NONE", g.Key
                    select new
                    {
                        Key = g.Key,
                        Items = g
                    };

                foreach (var ressources in grouped)
                {
                    // Groups whose key is an empty string get no section. Their items are left out
                    // of the list.
                    if (ressources.Key != "")
                    {
                        // The section heading is the display label of the first item in the group.
                        // All items in a group share the same store id, so they normally share the
                        // same label too.
                        ListFournitureDataModel lfdm = new ListFournitureDataModel()
                        {
                            Heading = ressources.Items.FirstOrDefault()?.LibelleCategorie,
                        };
                        lfdm.AddRange(ressources.Items.ToList());
                        fournituresList.Add(lfdm);
                    }
                } 

                // With nothing to show, the page is popped instead of showing an empty list. In
                // that case IsLoading is not reset here.
                if (fournituresList.Count == 0)
                {
                    Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PopAsync());
                }
                else
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        // Assigns a new collection in one step, so the bound list gets a single
                        // change notification instead of one per section.
                        DataSource = new ObservableCollectionFast<ListFournitureDataModel>(fournituresList);
                        IsLoading = false;
                        IsRefreshing = false;

                    });
                }
            });
        }

        /// <summary>
        /// Turns raw domain records into display rows. Each supported type gets its own title,
        /// quantity text, icon and category, and some records are dropped. Other records in the
        /// same list are used to hide or qualify entries, for example issues that belong to a
        /// listed request, or order lines that already have deliveries. It returns an empty list
        /// for null or empty input, and it ignores records of any other type.
        /// </summary>
        public List<FournitureModel> RessourcesItems(List<DomainObject> ressourcesData)
        {
            if (ressourcesData == null  || ressourcesData.Count == 0)
                return new List<FournitureModel>();

            var ressourcesItems = new List<FournitureModel>();
            foreach (var ressource in ressourcesData)
            {
                // A LigneDepense covers a stock issue, a material resource (T60) or a
                // miscellaneous expense (T50); the movement type decides the icon and the labels.
                if(ressource is LigneDepense sortie)
                {
                    // Hides issues that were put back in full, where the issued and reintegrated
                    // quantities are equal, and hides the reintegration movements themselves.
                    if(sortie.QuantiteAchatVente == sortie.QuantiteReintegree || sortie.TypeMouvement?.Code == CodeLibelles.TypeMouvement.CodeT21ReintegrationEnStock)
                        continue;

                    // An issue made to serve a store withdrawal request is hidden when that
                    // request is in the same list, because the request's row already shows the
                    // served quantity.
                    if(!String.IsNullOrEmpty(sortie.DSMId) && ressourcesData.Any(x => x.Id == sortie.DSMId))
                        continue;

                    string emplacement = string.Empty;
                    string designationArticle = string.Empty;

                    // The location and the stock designation come from the issue's own Stock when
                    // it has a location. Otherwise they come from the offline article-per-store
                    // record matched on store id and article id. The designation is kept only when
                    // it differs from the article's label, which avoids a duplicated second title
                    // line.
                    if (sortie.Stock != null && !string.IsNullOrEmpty(sortie.Stock.Emplacement))
                    {
                        emplacement = sortie.Stock.Emplacement;

                        if (sortie.Article.Libelle != sortie.Stock.Designation)
                            designationArticle = sortie.Stock.Designation;
                    }
                    else if (sortie.Magasin != null && sortie.Article != null)
                    {
                        Filtre f = new Filtre("RelQteArticleMagasin");
                        f.AddFiltreAttribute("MagasinId", sortie.MagasinId);
                        f.AddFiltreAttribute("ArticleId", sortie.ArticleId);
                        RelQteArticleMagasin article = DataManager.Offline.GetObject<RelQteArticleMagasin>(f);
                        if (article != null)
                        {
                            emplacement = article.Emplacement;
                            if (sortie.Article.Libelle != article.Designation)
                                designationArticle = article.Designation;
                        }
                    }

                    // Material resources fall back to the translated "others" label when they have
                    // no store. Other movements first try the raw store id, so they are grouped
                    // under the id even when the store object is missing.
                    string libelleCategorie = sortie.TypeMouvement == CodeLibelles.TypeMouvement.ObjT60RessourceMaterielle
                        ? sortie?.Magasin?.Libelle ?? Trad.autres.UpperFirstChar()
                        : sortie?.Magasin?.Libelle ?? sortie?.MagasinId ?? Trad.autres.UpperFirstChar();

                    var pictoImageFile = "picto_sortie.png";
                    var shapetypeLabel = Trad.sortie.ToUpper();

                    if (sortie.TypeMouvement == CodeLibelles.TypeMouvement.ObjT60RessourceMaterielle)
                    {
                        pictoImageFile = "ressources_materielles.png";
                        shapetypeLabel = Trad.materiel.ToUpper();
                    }
                    else if(sortie.TypeMouvement == CodeLibelles.TypeMouvement.ObjT50OperationDiverse)
                    {
                        pictoImageFile = "panier.png";
                        shapetypeLabel = Trad.achat.ToUpper();
                    }

                    // The title puts the article label and the stock designation on two lines.
                    // Quantity text shows what is still out: with 5 issued and 2 reintegrated it
                    // shows 3 formatted with two decimals, while with nothing reintegrated it
                    // shows the issued 5. The category is the store id, or "NONE" with no store.
                    ressourcesItems.Add(new FournitureModel
                    {
                        Title = sortie.Article != null && !string.IsNullOrEmpty(sortie.Article.Libelle) ? $"{sortie.Article.Libelle}\r\n{designationArticle}" : sortie.Libelle,
                        Designation = sortie.TypeMouvement == CodeLibelles.TypeMouvement.ObjT50OperationDiverse ? sortie.TypeAchatVente?.Libelle : string.Empty,
                        Quantite = sortie.QuantiteReintegree > 0 ? (sortie.QuantiteAchatVente - sortie.QuantiteReintegree).ToString("N2") : sortie.QuantiteAchatVente.ToString("N2"),
                        Description = sortie.Article?.Id?? "",
                        Statut = sortie.Realise.ToString(),
                        Persistent = ressource,
                        ImputationInterventionId = InterventionFactory.Factory.Persistent != null ? $"{Trad.num}" + InterventionFactory.Factory.Persistent?.GetUniqueId() : "",
                        ImputationInterventionLibelle = InterventionFactory.Factory.Persistent?.Libelle ?? "",
                        Categorie = sortie?.MagasinId ?? "NONE",
                        LibelleCategorie = libelleCategorie,
                        ShapetypeLabel = shapetypeLabel,
                        ShapetypePicto = pictoImageFile,
                        QuantiteLabel = sortie.TypeMouvement == CodeLibelles.TypeMouvement.ObjT50OperationDiverse || sortie.TypeMouvement == CodeLibelles.TypeMouvement.ObjT60RessourceMaterielle? Trad.qte.UpperFirstChar() : Trad.qte.UpperFirstChar(),
                        Emplacement = emplacement,
                        Ghost = 1,
                        IsLgnCmdeReception = false,
                    });
                }
                else if(ressource is DemandeSortieMagasin dsm)						
                {
                    // Adds up the quantities of the issues in this same list that point at this
                    // request. For example, two issues of 4 and 2 give 6.
                    decimal qteServie = ressourcesData.OfType<LigneDepense>().Where(x => x.DSMId == ressource.Id).Sum(y => y.QuantiteAchatVente);
                    // The request is shown while it is not fully served, or while the served total
                    // it records is more than the issues present here account for. For example,
                    // requested 10, served 10, issues summing 10 hides it; requested 10, served
                    // 10, issues summing 6 shows it.
                    if (dsm.QuantiteDemande > dsm.QuantiteServieTotale || dsm.QuantiteServieTotale > qteServie)
                    {
                        if (dsm.Stock == null)
                        {
                            // With no stock attached, the request looks for a matching
                            // article-per-store record, either by the article id or by the article
                            // with at least one store found for it. A match is stored on the
                            // request object itself, so later readers of dsm.Stock see it too.
                            var relQte = DataManager.Offline.GetObjects<RelQteArticleMagasin>("RelQteArticleMagasin", 0)
                                .Where(rel => rel.Id == dsm.ArticleId || (rel.ArticleId == dsm.ArticleId || rel.ArticleId == dsm.Article?.Id) && StockFactory.Factory.RechercherMagasin(dsm.Article).Count() >= 1).FirstOrDefault();
                            
                            if (relQte != null) dsm.Stock = relQte;
                        }

                        // Quantity reads "served/requested", for example 6.00/10.00. The row uses
                        // the request's store as its category, like the issues.
                        ressourcesItems.Add(new FournitureModel
                        {
                            Title = dsm.Article != null ? dsm.Article.Libelle : string.Empty,
                            Designation = dsm.Article != null && !string.IsNullOrEmpty(dsm.Article?.Designation) ? dsm.Stock?.Designation : string.Empty,
                            Quantite = $"{ dsm.QuantiteServieTotale.ToString("N2")}/{ dsm.QuantiteDemande.ToString("N2")}",
                            Emplacement = dsm.Stock != null && !string.IsNullOrEmpty(dsm.Stock.Emplacement) ? dsm.Stock.Emplacement : string.Empty,
                            Casier = dsm.Casier,
                            Description = dsm.Article?.Id ?? "",
                            StatutLibelle = dsm.Statut?.Libelle ?? "",
                            Statut = dsm.Statut?.Code ?? "",
                            Persistent = ressource,
                            ImputationInterventionId = InterventionFactory.Factory.Persistent != null ? $"{Trad.num}" + InterventionFactory.Factory.Persistent?.GetUniqueId() : "",
                            ImputationInterventionLibelle = InterventionFactory.Factory.Persistent?.Libelle ?? "",
                            Categorie = dsm?.MagasinId ?? "NONE",
                            LibelleCategorie = dsm?.Magasin?.Libelle ?? dsm?.MagasinId ?? Trad.autres.UpperFirstChar(),
                            ShapetypeLabel = Trad.dsm.ToUpper(),
                            ShapetypePicto = "picto_dsm.png",
                            QuantiteLabel = Trad.qteLivree.UpperFirstChar(),
                            Ghost = 1,
                        });
                    }

                }
                else if (ressource is DemandeAchat da)
					{
                    // Purchase requests show "ordered/received" once something has been received,
                    // for example 4.00/1.00, and only the ordered quantity before that. They
                    // always go in the "NONE" category.
                    var qte = da.QuantiteAchatVente.ToString("N2");
                    if (da.QuantiteReceptionnee > 0)
                    {
                        qte = $"{qte}/{da.QuantiteReceptionnee.ToString("N2")}";
                    }
                    ressourcesItems.Add(new FournitureModel
                        {
                            Title = da.Libelle,
                            Description = da.Article?.Id ?? "",
                            Quantite = qte,
                            Designation = !string.IsNullOrEmpty(da.Designation) ? da.Designation : string.Empty,
                            StatutLibelle = da.Statut?.Libelle ?? string.Empty,
                            Statut = da.Statut?.Code ?? string.Empty,
                            Persistent = ressource,
                            ImputationInterventionId = InterventionFactory.Factory.Persistent != null ? $"{Trad.num}" + InterventionFactory.Factory.Persistent?.GetUniqueId() : "",
                            ImputationInterventionLibelle = InterventionFactory.Factory.Persistent?.Libelle ?? "",
                            Categorie = "NONE",
                            LibelleCategorie = Trad.autres.UpperFirstChar(),
                            ShapetypeLabel = Trad.da.ToUpper(),
                            ShapetypePicto = "picto_da.png",
                            QuantiteLabel = Trad.qte.UpperFirstChar(),
                            Ghost = 1,
                        });
                }
                else if(ressource is LigneCommandeAchat ligneCmde)
                    {
                    var qte = ligneCmde.QuantiteAchatVente.ToString("N2");
                    if (ligneCmde.QuantiteReceptionnee > 0)
                    {
                        qte = $"{qte}/{ligneCmde.QuantiteReceptionnee.ToString("N2")}";
                    }

							// An order line gets the "partially received" label when any delivery
							// line in the list points at it. Otherwise it shows its own status
							// label.
							string statut = !ressourcesData.OfType<LigneLivraisonAchat>().Any(x => x.LigneCommandeId == ligneCmde.Id) ? ligneCmde?.Statut?.Libelle ?? string.Empty : Trad.partiellement_receptionnee.UpperFirstChar();
                        ressourcesItems.Add(new FournitureModel
                            {
                                Title = ligneCmde.Article?.Libelle ?? ligneCmde.Libelle,
                                Description = ligneCmde.Article?.Id ?? "",
                                Quantite = qte,
                                StatutLibelle = statut,
                                Persistent = ressource,
                                ImputationInterventionId = InterventionFactory.Factory.Persistent != null ? $"{Trad.num}" + InterventionFactory.Factory.Persistent?.GetUniqueId() : "",
                                ImputationInterventionLibelle = InterventionFactory.Factory.Persistent?.Libelle ?? "",
                                Categorie = "NONE",
                                LibelleCategorie = Trad.autres.UpperFirstChar(),
                                ShapetypeLabel = Trad.commande.ToUpper(),
                                ShapetypePicto = "picto_da.png",
                                QuantiteLabel = Trad.qte.UpperFirstChar(),
                                Ghost = 1,
                            });
					}
					else if(ressource is LigneLivraisonAchat vm)
						{
							// Delivery lines show only their delivered quantity and status, under
							// the shared "others" section.
							ressourcesItems.Add(new FournitureModel
                            {
                                Title = vm.Article?.Libelle ?? vm.Libelle,
                                Description = vm.Article?.Id ?? "",
                                Quantite = vm.QuantiteAchatVente.ToString("N2"),
                                StatutLibelle = vm.Statut?.Libelle ?? "",
                                Persistent = ressource,
                                ImputationInterventionId = InterventionFactory.Factory.Persistent != null ? $"{Trad.num}" + InterventionFactory.Factory.Persistent?.GetUniqueId() : "",
                                ImputationInterventionLibelle = InterventionFactory.Factory.Persistent?.Libelle ?? "",
                                Categorie = "NONE",
                                LibelleCategorie = Trad.autres.UpperFirstChar(),
                                ShapetypeLabel = Trad.reception.ToUpper(),
                                ShapetypePicto = "picto_da.png",
                                QuantiteLabel = Trad.qte.UpperFirstChar(),
                                Ghost = 1,
                            });
					}

				}
            return ressourcesItems;
        }

        /// <summary>
        /// Opens the delivery form for a purchase order line after a reception right check. If a
        /// delivery line already exists for this order line, it is edited; otherwise a new one is
        /// created from the order line and the current intervention entity. Anything other than a
        /// LigneCommandeAchat is ignored.
        /// </summary>
        public void ReceptionnerLigneCommandeAchat(DomainObject fourniture)
        {
            if(!DroitManager.Authorized("commandeAchat.receptionDirecte", null, true, true)) return;
            
            if (fourniture != null && fourniture is LigneCommandeAchat ligneCmde)
            {
                // The offline lookup and the form setup run on a worker thread. Only the
                // navigation push is sent back to the main thread.
                Task.Run((() =>
                {
                    IsLoading = true;
                    Filtre f = new Filtre("LigneLivraisonAchat");
                    f.AddFiltreAttribute("LigneCommande", ligneCmde.Id);

                    DomainObject ligneLivraison = DataManager.Offline.GetObject<DomainObject>(f);
                    FormLigneLivraisonAchatViewModel vm = new FormLigneLivraisonAchatViewModel();
                    if (ligneLivraison != null)
                    {
                        vm.Init(ligneLivraison as LigneLivraisonAchat, null, false);
                    }
                    else
                    {
                        vm.Create(ligneCmde, InterventionFactory.Factory.Entity);
                    }

                    FormLigneLivraisonAchatView page = new FormLigneLivraisonAchatView { BindingContext = vm };
                    IsLoading = false;
                    MainThread.BeginInvokeOnMainThread(() => Navigation.PushAsync(page));
                }));
            }
        }

        /// <summary>
        /// Called by the material selection page with the chosen item. A Ressource opens a new
        /// material resource form, and any other object does nothing. It always returns false.
        /// </summary>
        public bool AjouterRessourceMaterielle_CallBack(object o)
        {
            if (o is Ressource ressource)
            {
                IsLoading = true;
                FormRessourcesMateriellesViewModel vm = new FormRessourcesMateriellesViewModel();
                vm.Create(ressource);
                FormRessourcesMateriellesView page = new FormRessourcesMateriellesView { BindingContext = vm };
                IsLoading = false;
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Navigation.PushAsync(page);
                    // Removes App.PreviousPage from the navigation stack after the push, so going
                    // back from the form skips that page.
                    Navigation.RemovePage(App.PreviousPage);
                });
            }

            return false;
        }

        /// <summary>
        /// Builds the "plus" menu entries from the user's rights on a background thread. The
        /// entries go into a temporary collection, and on the main thread MenuContextualPlusSource
        /// is swapped for it in one step. The order of the checks is the order shown in the menu.
        /// </summary>
        public async void LoadMenuBoutonsContextuels()
        {
            await Task.Run((() =>
            {
                var menuContextualPlusSourceTemp = new ObservableCollectionFast<ModelCommand>();
                // Adding material needs both the right and a hit in the offline store with the
                // material resources filter. Without any material to pick from, the entry is not
                // offered.
                if (DroitManager.Authorized("ressourcePlanifiee.nouveau", "intervention"))
                {
                    if (DataManager.Offline.Has(Filtres.GetRessourcesMateriellesFiltre(), 1))
                    {
                        menuContextualPlusSourceTemp.Add(new ModelCommand
                        {
                            Command = this.AddNewMaterielCommand,
                            Icone = "cartAdd.png".Convert(),
                            Title = Trad.ajouter_materiel
                        });
                    }
                }

                if (DroitManager.Authorized("mouvement.nouveau", "intervention", false, false))
                {
                    menuContextualPlusSourceTemp.Add(new ModelCommand
                    {
                        Command = AddNewSortieCommand,
                        Icone = "cartAdd.png".Convert(),
                        Title = Trad.sortir_article
                    });
                }

                // A single "request article" entry covers both purchase requests and store
                // withdrawal requests. DemanderArticle_CallBack later picks one of them based on
                // whether the article is stocked.
                if (DroitManager.Authorized("demandeAchat.nouveau", "intervention") || DroitManager.Authorized("demandeSortieMagasin.nouveau", "intervention"))
                {
                    menuContextualPlusSourceTemp.Add(new ModelCommand
                    {
                        Command = AddNewDemandeAchatCommand,
                        Icone = "cartAdd.png".Convert(),
                        Title = Trad.demander_article
                    });
                }

                if (DroitManager.Authorized("depense.nouveau", "intervention"))
                {
                    menuContextualPlusSourceTemp.Add(new ModelCommand
                    {
                        Command = AddNewDepenseCommand,
                        Icone = "cartAdd.png".Convert(),
                        Title = Trad.saisir_une_depense
                    });
                }
                

                MainThread.BeginInvokeOnMainThread(()=> MenuContextualPlusSource = menuContextualPlusSourceTemp);
            }));
        }

        /// <summary>
        /// Closes the "plus" menu on the main thread. The setter already raises MenuIsOpen, so the
        /// extra notification here only repeats it.
        /// </summary>
        public void HideMenu()
        {
            MainThread.BeginInvokeOnMainThread(()=>
            {
                MenuPlusIsOpen = false;
                RaisePropertyChange(nameof(MenuIsOpen));
            });
        }

        /// <summary>
        /// Called by the article selection page for requests. A stocked article leads to a store
        /// withdrawal request, which needs its own right, and that branch returns false when the
        /// right is missing. An unstocked article leads to a purchase request if allowed; otherwise
        /// a not-allowed message is shown. Non-article input returns true without doing anything.
        /// </summary>
        public bool DemanderArticle_CallBack(object article)
        {
            if (article is dao.Article theArticle)
            {
                if (StockFactory.Factory.IsStored(article as dao.Article))
                {
                    if (!DroitManager.Authorized("demandeSortieMagasin.nouveau", "intervention"))
                    {
                        DroitManager.NotAllowedMessage();
                        return false;
                    }
                    FormDemandeSortieMagasinViewModel vm = new FormDemandeSortieMagasinViewModel();
                    vm.Create(null, article as dao.Article, false);
                    ViewForms.Achat.FormDemandeArticle.FormDemandeArticleView view = new ViewForms.Achat.FormDemandeArticle.FormDemandeArticleView();
                    view.BindingContext = vm;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await App.CurrentPage.Navigation.PushAsync(view);
                    });
                }
                else if (DroitManager.Authorized("demandeAchat.nouveau", "intervention"))
                {
                    FormDemandeAchatViewModel vm = new FormDemandeAchatViewModel();
                    vm.Create(null, article as dao.Article, false);
                    ViewForms.Achat.FormDemandeArticle.FormDemandeArticleView view = new ViewForms.Achat.FormDemandeArticle.FormDemandeArticleView();
                    view.BindingContext = vm;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await App.CurrentPage.Navigation.PushAsync(view);
                    });
                }
                else
                {
                    DroitManager.NotAllowedMessage();
                }
                this.HideMenu();
            }
            return true;
        }

        /// <summary>
        /// Opens the stock issue form for a plain article, or for an article-per-store entry whose
        /// store code is passed along. The article is loaded offline by its id. The view is pushed
        /// only when Create returns true, and in every case the menu is closed and true is
        /// returned.
        /// </summary>
        public bool SortirArticle_CallBack(object article)
        {
            FormSortieStockViewModel vm = new FormSortieStockViewModel();
            bool create = true;
            if (article is dao.Article theArticle)
            {
                create = vm.Create(InterventionFactory.Factory.Entity, theArticle, string.Empty, true);
            }
            else if (article is CustomRelQteArticleMagasin theArticleMagasin)
            {
                create = vm.Create(InterventionFactory.Factory.Entity, DataManager.Offline.GetObject<dao.Article>("Article", theArticleMagasin.ArticleId), theArticleMagasin.MagasinCode, true);
            }
            
            FormSortieStockView view = new FormSortieStockView();
            view.BindingContext = vm;
            if (create) Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
            
            HideMenu();
            return true;
        }

        /// <summary>
        /// Opens the matching form for a tapped row, dispatching on type. Order and delivery lines
        /// are refused through their shape type with an error toast. Issues open only for the
        /// material (T60) and expense (T50) movement codes, and other issues fall through to the
        /// "unknown supply" toast.
        /// </summary>
        private void OpenFourniture(DomainObject fourniture)
        {
            if (fourniture.ShapeType == "LigneCommandeAchat" || fourniture.ShapeType == "LigneLivraisonAchat")
            {
                Toast.Show(Toast.EBadge.Error, Trad.info_fourniture_ouverture_impossible.UpperFirstChar());
            }
            else if (fourniture is LigneDepense ressourceMaterielle && ressourceMaterielle.TypeMouvement.Code == CodeLibelles.TypeMouvement.CodeT60RessourceMaterielle)
            {
                AbstractAppManager.Instance.PresentContentPage<FormRessourcesMateriellesViewModel>(ressourceMaterielle);
            }
            else if (fourniture is LigneDepense depense && depense.TypeMouvement.Code == CodeLibelles.TypeMouvement.CodeT50OperationDiverse)
            {
                AbstractAppManager.Instance.PresentContentPage<FormDepenseViewModel>(depense, false);
            }
            else if (fourniture is DemandeAchat)
            {
                FormDemandeAchatViewModel vm = new FormDemandeAchatViewModel();
                vm.Init(fourniture as DemandeAchat);
                ViewForms.Achat.FormDemandeArticle.FormDemandeArticleView view = new ViewForms.Achat.FormDemandeArticle.FormDemandeArticleView();
                view.BindingContext = vm;
                Device.BeginInvokeOnMainThread(() =>
                {
                    App.CurrentPage.Navigation.PushAsync(view);
                });
            }
            else if (fourniture is DemandeSortieMagasin)
            {
                FormDemandeSortieMagasinViewModel vm = new FormDemandeSortieMagasinViewModel();
                vm.Init(fourniture as DemandeSortieMagasin);
                ViewForms.Achat.FormDemandeArticle.FormDemandeArticleView view = new ViewForms.Achat.FormDemandeArticle.FormDemandeArticleView();
                view.BindingContext = vm;
                Device.BeginInvokeOnMainThread(() =>
                {
                    App.CurrentPage.Navigation.PushAsync(view);
                });
            }
            else
            {
                Toast.Show(Toast.EBadge.Error, Trad.error_fourniture_inconnue.UpperFirstChar());
            }
        }

        /// <summary>
        /// Shows an action sheet for a row. Deletion is offered only for a purchase request still
        /// in "created" status, a withdrawal request still "in request", or any LigneDepense. On
        /// iOS the option is added as the sheet's destructive button, and on other platforms as a
        /// normal option. If neither is set, an info toast appears instead of an empty sheet.
        /// </summary>
        private void OpenFournitureMenu(DomainObject fourniture)
        {
            if (fourniture == null) return;
            Acr.UserDialogs.ActionSheetConfig action = new Acr.UserDialogs.ActionSheetConfig();
            action.Cancel = new Acr.UserDialogs.ActionSheetOption(Trad.annuler.UpperFirstChar());
            action.Title = fourniture?.Libelle;
            // This if has no braces. Its body is the platform if/else below, so both ways of
            // adding "delete" depend on this condition.
            if (((fourniture is DemandeAchat && ((DemandeAchat)fourniture).Statut?.Code == data.Referentiel.Statuts.DemandeAchat.CodeCreee) ||
                  (fourniture is DemandeSortieMagasin && ((DemandeSortieMagasin)fourniture).Statut.Code == data.Referentiel.Statuts.DSM.CodeEnDemande) ||
                  (fourniture is LigneDepense)))

                if (!Device.RuntimePlatform.Equals(Device.iOS))
                {
                    action.Add(Trad.supprimer.UpperFirstChar(), () => DeleteFourniture(fourniture));
                }
                else
                {
                    action.Destructive = new Acr.UserDialogs.ActionSheetOption(Trad.supprimer.UpperFirstChar(), () => DeleteFourniture(fourniture));
                }

            if (action.Options.Count > 0 || action.Destructive != null)
            {
                Acr.UserDialogs.UserDialogs.Instance.ActionSheet(action);
            }
            else
            {
                Toast.Show(Toast.EBadge.Info, Trad.aucune_action_possible.UpperFirstChar());
            }
        }

        /// <summary>
        /// Hands deletion to the form view model that owns the record's type, passing true as the
        /// second argument. LigneDepense records are routed by movement type: material, expense, or
        /// plain stock issue.
        /// </summary>
        private void DeleteFourniture(DomainObject fourniture)
        {
            if (fourniture is DemandeAchat da)
            {
                FormDemandeAchatViewModel vm = new FormDemandeAchatViewModel();
                vm.Delete(fourniture as DemandeAchat, true);
            }
            else if (fourniture is DemandeSortieMagasin dsm)
            {
                FormDemandeSortieMagasinViewModel vm = new FormDemandeSortieMagasinViewModel();
                vm.Delete(fourniture as DemandeSortieMagasin, true);
            }
            else if (fourniture is LigneDepense sortieStock)
            {
                if (sortieStock.TypeMouvement == CodeLibelles.TypeMouvement.ObjT60RessourceMaterielle)
                {
                    FormRessourcesMateriellesViewModel vm = new FormRessourcesMateriellesViewModel();
                    vm.Delete(fourniture, true);
                }
                else if (sortieStock.TypeMouvement == CodeLibelles.TypeMouvement.ObjT50OperationDiverse)
                {
                    FormDepenseViewModel vm = new FormDepenseViewModel();
                    vm.Delete(fourniture, true);
                }
                else
                    {
                        FormSortieStockViewModel vm = new FormSortieStockViewModel();
                        vm.Delete(fourniture, true);
                }
            }

            // Reloads the list after any deletion, without awaiting it, so the method returns
            // before the list is rebuilt.
            LoadData();
        }

        /// <summary>
        /// Starts putting an issued quantity back into stock after a reintegration right check. It
        /// needs the article-per-store record for the issue's store and article. When that record
        /// is found, the reintegration form opens with it; otherwise an info toast says no action
        /// is possible.
        /// </summary>
        private void Reintegration(DomainObject sortieStock)
        {
            if(!DroitManager.Authorized("reintegration.nouveau", "intervention", true, true)) return;
            LigneDepense ligneDepense = sortieStock as LigneDepense;
            Filtre f = new Filtre("RelQteArticleMagasin");
            f.AddFiltreAttribute("MagasinId", ligneDepense.MagasinId);
            f.AddFiltreAttribute("ArticleId", ligneDepense.ArticleId);
            RelQteArticleMagasin relquteArticleMagasin = DataManager.Offline.GetObject<RelQteArticleMagasin>(f);

            if(relquteArticleMagasin != null)
        {
                FormReintegrationStockViewModel vm = new FormReintegrationStockViewModel();
                vm.Create(ligneDepense, relquteArticleMagasin);
                ViewForms.Achat.FormReintegrationStock.FormReintegrationStockView view = new ViewForms.Achat.FormReintegrationStock.FormReintegrationStockView();
                view.BindingContext = vm;
                Device.BeginInvokeOnMainThread(() =>
                    {
                        App.CurrentPage.Navigation.PushAsync(view);
                    });
            }
            else
            {
                Toast.Show(Toast.EBadge.Info, Trad.aucune_action_possible.UpperFirstChar());
        }
    }

    #endregion
}

}
