/*
 * Lets the user pick where each selected repairable item goes, then carries out the moves. Init
 * turns the selected repairables into ItemsSource rows. It fills the destination up front when
 * there is exactly one candidate or when the flow starts from an article, and otherwise leaves a
 * placeholder. SelectDestinationReparable opens a picker page that reports back through
 * SelectDestinationReparable_Callback, whose first call copies the choice onto every row. Submit
 * checks every row, groups the rows by destination and runs the transfer that fits each
 * destination type; it then syncs InterventionInitiale, opens the intervention sheet and trims the
 * navigation stack. Init must run before the commands, since Submit and the picker read
 * InterventionInitiale and ItemsSource.
 */
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.Intervention;
using evrenix.mobility.Touch.ViewForms.Parc;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Intervention;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using static data.Referentiel;
using engine;
using static engine.Sync;
using service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using static evrenix.mobility.Touch.Cultures.Trad;
using static evrenix.mobility.Touch.ViewModels.Common.ViewModelBase;

namespace evrenix.mobility.Touch.ViewModels.Parc
{
    using CodeLibelle = dao.CodeLibelle;
    /// <summary>
    /// Title, IsLoading and the base Init used below are inherited through SelectionViewModel.
    /// </summary>
    public class FormDeplacementReparableViewModel : SelectionViewModel
    {
        /// <summary>
        /// Candidate repairables passed to Init; they are only stored, and the rows are built from
        /// the separate selected list.
        /// </summary>
        public List<ModelItem> ReparablesDataSource
        {
            get => _reparablesDataSource;
            set { SetProperty(ref _reparablesDataSource, value); }
        }
        /// <summary>
        /// Destinations offered by the list picker. Init leaves it unset in the article flow, so it
        /// keeps its previous value, which is the empty list for a fresh instance.
        /// </summary>
        public List<ModelItem> DestinationsReparableDataSource
        {
            get => _destinationsReparableDataSource;
            set { SetProperty(ref _destinationsReparableDataSource, value); }
        }

        public bool HasModificationFormulaire
        {
            get => _hasModificationFormulaire;
            set { SetProperty(ref _hasModificationFormulaire, value); }
        }

        public bool IsSelectReparableEnabled
        {
            get => _isSelectReparableEnabled;
            set { SetProperty(ref _isSelectReparableEnabled, value); }
        }

        /// <summary>
        /// Starts true. SelectDestinationReparable_Callback reads it to apply the first choice to
        /// all rows, then clears it.
        /// </summary>
        public bool IsFirstTimeDestinationSelected
        {
            get => _isFirstTimeDestinationSelected;
            set { SetProperty(ref _isFirstTimeDestinationSelected, value); }
        }

        /// <summary>
        /// Switches both Init and the picker to the parc-tree flow, where the destination defaults
        /// to the intervention's own parc.
        /// </summary>
        public bool IsFromArticleReparable
        {
            get => _isFromArticleReparable;
            set { SetProperty(ref _isFromArticleReparable, value); }
        }

        /// <summary>
        /// Repairables chosen for moving; each one becomes exactly one row in ItemsSource.
        /// </summary>
        public List<ModelItem> ListReparablesSelectionnes
        {
            get => _listReparablesSelectionnes;
            set { SetProperty(ref _listReparablesSelectionnes, value); }
        }

        /// <summary>
        /// One ModelDeplacement row per selected repairable, pairing it with its destination and
        /// with the parc found above it. The collection is replaced as a whole rather than edited
        /// in place, so the bound list redraws.
        /// </summary>
        public Common.ObservableCollectionFast<ModelDeplacement> ItemsSource
        {
            get
            {
                return _itemsSource;
            }
            set
            {
                SetProperty(ref _itemsSource, value);
            }
        }

        /// <summary>
        /// Intervention the moves are recorded against; the transfers, the sync, the store check in
        /// Submit and the resulting intervention sheet all use it.
        /// </summary>
        public dao.Intervention InterventionInitiale { get; private set; }

        public ICommand SelectReparableCommand { get; set; }
        public ICommand SelectDestinationReparableCommand { get; set; }
        public ICommand SubmitCommand { get; set; }

        private List<ModelItem> _reparablesDataSource = new List<ModelItem>();
        private List<ModelItem> _destinationsReparableDataSource = new List<ModelItem>();
        private List<ModelItem> _listReparablesSelectionnes = new List<ModelItem>();
        private Common.ObservableCollectionFast<ModelDeplacement> _itemsSource = new Common.ObservableCollectionFast<ModelDeplacement>();
        private bool _hasModificationFormulaire = true;
        private bool _isSelectReparableEnabled = false;
        private bool _isFirstTimeDestinationSelected = true;
        private bool _isFromArticleReparable = false;

        /// <summary>
        /// Only the destination and submit commands are wired here; the destination command is
        /// async and receives the tapped row as its parameter.
        /// </summary>
        public FormDeplacementReparableViewModel()
        {
            SelectDestinationReparableCommand = new Xamarin.CommunityToolkit.ObjectModel.AsyncCommand<ModelDeplacement>(SelectDestinationReparable);
            SubmitCommand = new Command(Submit);
        }

        /// <summary>
        /// Stores the inputs and builds ItemsSource with one row per selected repairable. The
        /// destination count is checked first, then the article flag. A single candidate is applied
        /// to every row, the article flow uses the intervention's parc, and any other case shows
        /// the select-destination prompt with no item. Each repairable's Persistent is cast to
        /// ElementParc for RechercheParcAdresse, whose result gives the row's parc label and icon.
        /// </summary>
        public Task Init(string title, List<ModelItem> listReparables, List<ModelItem> listDestinationsReparable, List<ModelItem> listReparablesSelectionnes, dao.Intervention interventionInitiale = null, bool isFromArticleReparable = false)
        {
            Title = title;
            ReparablesDataSource = listReparables;

            if (isFromArticleReparable)
            {
                IsFromArticleReparable = isFromArticleReparable;
            }
            else
            {
                DestinationsReparableDataSource = listDestinationsReparable;
            }

            ListReparablesSelectionnes = listReparablesSelectionnes;
            InterventionInitiale = interventionInitiale;

            // Example: with the single destination X and selected repairables A and B, both rows
            // get X's title, id, item and icon, so Submit can run without any picker step.
            if (DestinationsReparableDataSource.Count == 1)
            {
                ModelItem destinationReparable = DestinationsReparableDataSource.First();
                List<ModelDeplacement> deplacements = new List<ModelDeplacement>();

                foreach (ModelItem reparable in listReparablesSelectionnes)
                {
                    ElementParc parcPere = ParcFactory.Factory.RechercheParcAdresse((ElementParc)reparable.Persistent);

                    ModelDeplacement itemsSource = new ModelDeplacement()
                    {
                        ReparableTitle = reparable.Title,
                        ReparableId = reparable.Id,
                        ReparableItem = reparable,
                        DestinationReparableTitle = destinationReparable.Title,
                        DestinationReparableId = destinationReparable.Id,
                        DestinationReparableItem = (ModelItem)destinationReparable,
                        DestinationReparableIcone = ParcFactory.GetIconeParc((ElementParc)destinationReparable.Persistent),
                        ParcClientReparableLibelle = parcPere.Libelle,
                        ParcClientReparableIcone = ParcFactory.GetIconeParc(parcPere),
                        Persistent = reparable.Persistent
                    };

                    deplacements.Add(itemsSource);
                }

                ItemsSource = new Common.ObservableCollectionFast<ModelDeplacement>(deplacements);
            }
            else if (IsFromArticleReparable)
            {

                // Wraps the intervention's parc as the destination item; the null-conditional
                // reads leave its fields null when there is no initial intervention or no parc.
                ModelItem destinationReparable = new ModelItem
                {
                    Persistent = interventionInitiale?.Parc,
                    Id = interventionInitiale?.Parc?.Id,
                    Tag = interventionInitiale?.Parc?.GetUniqueId(),
                    Title = interventionInitiale?.Parc?.LibelleAppellation,
                    Focused = false
                };

                List<ModelDeplacement> deplacements = new List<ModelDeplacement>();

                foreach (ModelItem reparable in listReparablesSelectionnes)
                {

                    ElementParc parcPere = ParcFactory.Factory.RechercheParcAdresse((ElementParc)reparable.Persistent);

                    ModelDeplacement itemsSource = new ModelDeplacement()
                    {
                        ReparableTitle = reparable.Title,
                        ReparableId = reparable.Id,
                        ReparableItem = reparable,
                        DestinationReparableTitle = destinationReparable?.Title,
                        DestinationReparableId = destinationReparable?.Id,
                        DestinationReparableItem = destinationReparable,
                        DestinationReparableIcone = ParcFactory.GetIconeParc((ElementParc)destinationReparable.Persistent),
                        ParcClientReparableLibelle = parcPere.Libelle,
                        ParcClientReparableIcone = ParcFactory.GetIconeParc(parcPere),
                        Persistent = reparable.Persistent
                    };

                    deplacements.Add(itemsSource);
                }

                ItemsSource = new Common.ObservableCollectionFast<ModelDeplacement>(deplacements);
            }
            else
            {
                // The placeholder title is not empty, so Submit relies on the null
                // DestinationReparableItem to detect rows that still wait for a destination.
                List<ModelDeplacement> deplacements = new List<ModelDeplacement>();

                //Construir un modelo generico
                foreach (ModelItem reparable in listReparablesSelectionnes)
                {
                    ElementParc parcPere = ParcFactory.Factory.RechercheParcAdresse((ElementParc)reparable.Persistent);

                    ModelDeplacement itemsSource = new ModelDeplacement()
                    {
                        ReparableTitle = reparable.Title,
                        ReparableId = reparable.Id,
                        ReparableItem = reparable,
                        DestinationReparableTitle = StringExtensions.UpperFirstChar(select_destination_reparable),
                        DestinationReparableId = string.Empty,
                        DestinationReparableItem = null,
                        DestinationReparableIcone = string.Empty,
                        ParcClientReparableLibelle = parcPere.Libelle,
                        ParcClientReparableIcone = ParcFactory.GetIconeParc(parcPere),
                        Persistent = reparable.Persistent
                    };

                    deplacements.Add(itemsSource);
                }

                ItemsSource = new Common.ObservableCollectionFast<ModelDeplacement>(deplacements);

            }

            // Base initialisation runs only after ItemsSource is in place, and its task is
            // returned to the caller.
            return base.Init();
        }

        /// <summary>
        /// Runs the whole move. It validates every row before any transfer, so nothing is moved
        /// when a single row fails, then handles one destination group at a time. Each failed check
        /// shows an error toast, clears IsLoading and returns.
        /// </summary>
        public async void Submit()
        {
            IsLoading = true;

            foreach (ModelDeplacement deplacementModelItem in ItemsSource)
            {
                // A row counts as unassigned when it has no title or no destination item; the
                // placeholder rows built by Init fail on the item.
                if (string.IsNullOrEmpty(deplacementModelItem.DestinationReparableTitle) || deplacementModelItem.DestinationReparableItem == null)
                {
                    Toast.Show(Toast.EBadge.Error, StringExtensions.UpperFirstChar(destination_reparable_obligatoire), 0);
                    IsLoading = false;
                    return;
                }

                //Budget acquisition pour un Atelier obligatoire
                ElementParc parcDestination = (ElementParc)deplacementModelItem.DestinationReparableItem.Persistent;
                // Moving to a repair workshop requires that workshop to carry a proposed budget
                // section.
                if (parcDestination != null && parcDestination.TypeElementParc == CodeLibelles.TypeElementParc.ObjAtelierReparation && string.IsNullOrEmpty(parcDestination.SectionBudgetaireProposeeId))
                {
                    Toast.Show(Toast.EBadge.Error, StringExtensions.UpperFirstChar(error_section_budgetaire_obligatoire), 0);
                    IsLoading = false;
                    return;
                }

                //S'il n'est pas possible de faire des transferts si le parc courant est en magasin ou en sous magasin
                if (IsParcCompatibleTypeElementParcArboAscendante(InterventionInitiale.Parc, CodeLibelles.TypeElementParc.ObjMagasin))
                {
                    // The check reads the intervention's parc, not the row, so it gives the same
                    // answer for every row: a store anywhere above that parc blocks the whole
                    // submit.
                    Toast.Show(Toast.EBadge.Error, StringExtensions.UpperFirstChar(error_parc_courant_sous_magasin), 0);
                    IsLoading = false;
                    return;
                }


            }

            // Rows sharing a destination id form one group. Example: A→X, B→X and C→Y give group X
            // holding A and B and group Y holding C, so X's transfer receives both parts together.
            IEnumerable<IGrouping<string, ModelDeplacement>> deplacementsParDestination = ItemsSource.GroupBy(deplacement => deplacement.DestinationReparableId);

            foreach (IGrouping<string, ModelDeplacement> deplacements in deplacementsParDestination)
            {
                // Parallel lists: position i in each holds the repairable and the destination of
                // the same row.
                List<ElementParc> elementParcsReparables = new List<ElementParc>();
                List<ElementParc> elementParcsDestinations = new List<ElementParc>();

                foreach (ModelDeplacement reparable in deplacements)
                {
                    elementParcsReparables.Add((ElementParc)reparable.ReparableItem.Persistent);
                    elementParcsDestinations.Add((ElementParc)reparable.DestinationReparableItem.Persistent);
                }

                if (elementParcsReparables.Any() && elementParcsDestinations.Any())
                {
                    // All rows in a group share one destination id, so the first destination's
                    // type decides which transfer the whole group uses.
                    if (elementParcsDestinations.First().TypeElementParc == CodeLibelles.TypeElementParc.ObjAtelierReparation)
                    {
                        // Workshops and machines take whole arrays. A store transfer passes the
                        // parts of the group one at a time.
                        ParcFactory.Factory.TransfertReparablesAteliers(elementParcsDestinations.ToArray(), elementParcsReparables.ToArray(), InterventionInitiale);

                        // The sync runs on a worker thread through EvrenixServices.Execute with
                        // notify enabled; the sheet is built only after it completes. This branch
                        // does not refresh stock.
                        await Task.Run(() =>
                        {
                            EvrenixServices.Execute(() => Sync.Engine.SyncIntervention(InterventionInitiale, true, true), notify: true);
                        });

                        // The sheet is built from InterventionInitiale after the sync, once for
                        // each destination group.
                        FicheInterventionViewModel vm = new FicheInterventionViewModel();
                        vm.Init(InterventionInitiale, null, false);

                        FicheInterventionView view = new FicheInterventionView()
                        {
                            BindingContext = vm
                        };

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await App.CurrentPage.Navigation.PushAsync(view);

                            // Snapshot taken after the push. Dropping its last entry, the sheet
                            // just pushed, keeps that page out of the removals below.
                            var navigationStack = App.CurrentPage.Navigation.NavigationStack.ToList();

                            // Check if there are any pages to remove
                            int lastIndex = navigationStack.Count - 1;
                            if (lastIndex >= 0)
                            {
                                // Remove the last page from the navigation stack
                                navigationStack.RemoveAt(lastIndex);
                            }

                            // Find the index of the page you want to search for in the navigation stack
                            int index = navigationStack.FindIndex(x => x.GetType() == typeof(FicheInterventionView));

                            // Check if the index is valid
                            if (index >= 0 && index < navigationStack.Count)
                            {
                                // Remove all pages from the specified index to the end of the stack

                                for (int i = index; i < navigationStack.Count; i++)
                                {
                                    // Removes the earlier sheet and every page after it. Example:
                                    // the stack is Home, ListeHistoriquePanierIntervention, an
                                    // older sheet, ArboParcView, this form and the new sheet. The
                                    // snapshot drops the new sheet, index is 2, and the older
                                    // sheet, ArboParcView and this form are removed.
                                    App.CurrentPage.Navigation.RemovePage(navigationStack[i]);
                                }
                            }

                            int indexArbo = navigationStack.FindIndex(x => x.GetType() == typeof(ArboParcView));
                            // An ArboParcView is removed on its own only when it lies before the
                            // earlier sheet, or when there is no sheet, because later pages are
                            // already gone; the root page at index 0 is never removed here.
                            if (indexArbo > 0 && indexArbo < navigationStack.Count && (index < 0 || indexArbo < index))
                            {
                                App.CurrentPage.Navigation.RemovePage(navigationStack[indexArbo]);
                            }

                            int indexListItvs = navigationStack.FindIndex(x => x.GetType() == typeof(ListeHistoriquePanierIntervention));
                            // Same rule for the intervention list page. In the example above it
                            // sits at 1, before the sheet at 2, so it is removed too, leaving Home
                            // and the new sheet.
                            if (indexListItvs > 0 && indexListItvs < navigationStack.Count && (index < 0 || indexListItvs < index))
                            {
                                App.CurrentPage.Navigation.RemovePage(navigationStack[indexListItvs]);
                            }
                        });
                    }
                    else if (elementParcsDestinations.First().TypeElementParc == CodeLibelles.TypeElementParc.ObjMagasin)
                    {
                        // The store transfer takes one part per call, each moved to the group's
                        // single store.
                        foreach (ElementParc elementParcReparable in elementParcsReparables)
                        {
                            ParcFactory.Factory.TransfertReparableMagasin(elementParcsDestinations.First(), elementParcReparable, InterventionInitiale);
                        }
                        await Task.Run(() =>
                        {
                            EvrenixServices.Execute(() => Sync.Engine.SyncIntervention(InterventionInitiale, true, true), notify: true);
                            // Stock is refreshed only for the article of the group's first
                            // repairable, and only after the intervention sync.
                            UpdateStock(elementParcsReparables.First().ArticleId);

                        });

                        FicheInterventionViewModel vm = new FicheInterventionViewModel();
                        vm.Init(InterventionInitiale, null, false);

                        FicheInterventionView view = new FicheInterventionView()
                        {
                            BindingContext = vm
                        };

                        // Same push and stack trimming as in the workshop branch.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await App.CurrentPage.Navigation.PushAsync(view);

                            var navigationStack = App.CurrentPage.Navigation.NavigationStack.ToList();

                            // Check if there are any pages to remove
                            int lastIndex = navigationStack.Count - 1;
                            if (lastIndex >= 0)
                            {
                                // Remove the last page from the navigation stack
                                navigationStack.RemoveAt(lastIndex);
                            }

                            // Find the index of the page you want to search for in the navigation stack
                            int index = navigationStack.FindIndex(x => x.GetType() == typeof(FicheInterventionView));

                            // Check if the index is valid
                            if (index >= 0 && index < navigationStack.Count)
                            {
                                // Remove all pages from the specified index to the end of the stack

                                for (int i = index; i < navigationStack.Count; i++)
                                {
                                    App.CurrentPage.Navigation.RemovePage(navigationStack[i]);
                                }
                            }

                            int indexArbo = navigationStack.FindIndex(x => x.GetType() == typeof(ArboParcView));
                            if (indexArbo > 0 && indexArbo < navigationStack.Count && (index < 0 || indexArbo < index))
                            {
                                App.CurrentPage.Navigation.RemovePage(navigationStack[indexArbo]);
                            }

                            int indexListItvs = navigationStack.FindIndex(x => x.GetType() == typeof(ListeHistoriquePanierIntervention));
                            if (indexListItvs > 0 && indexListItvs < navigationStack.Count && (index < 0 || indexListItvs < index))
                            {
                                App.CurrentPage.Navigation.RemovePage(navigationStack[indexListItvs]);
                            }
                        });
                    }
                    else
                    {
                        // Any other destination type goes through the machine transfer, which
                        // takes the group's arrays as the workshop transfer does.
                        ParcFactory.Factory.TransfertReparableParcMachines(elementParcsDestinations.ToArray(), elementParcsReparables.ToArray(), InterventionInitiale);

                        await Task.Run(() =>
                        {
                            EvrenixServices.Execute(() => Sync.Engine.SyncIntervention(InterventionInitiale, true, true), notify: true);
                            UpdateStock(elementParcsReparables.First().ArticleId);

                        });

                        FicheInterventionViewModel vm = new FicheInterventionViewModel();
                        vm.Init(InterventionInitiale, null, false);

                        FicheInterventionView view = new FicheInterventionView()
                        {
                            BindingContext = vm
                        };

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await App.CurrentPage.Navigation.PushAsync(view);

                            // Get the current navigation stack
                            var navigationStack = App.CurrentPage.Navigation.NavigationStack.ToList();

                            // Check if there are any pages to remove
                            int lastIndex = navigationStack.Count - 1;
                            if (lastIndex >= 0)
                            {
                                // Remove the last page from the navigation stack
                                navigationStack.RemoveAt(lastIndex);
                            }

                            // Find the index of the page you want to search for in the navigation stack
                            int index = navigationStack.FindIndex(x => x.GetType() == typeof(FicheInterventionView));

                            // Check if the index is valid
                            if (index >= 0 && index < navigationStack.Count)
                            {
                                // Remove all pages from the specified index to the end of the stack

                                for (int i = index; i < navigationStack.Count; i++)
                                {
                                    App.CurrentPage.Navigation.RemovePage(navigationStack[i]);
                                }
                            }

                            int indexArbo = navigationStack.FindIndex(x => x.GetType() == typeof(ArboParcView));
                            // FindIndex returns only -1 or an index inside the snapshot, so
                            // leaving out the upper-bound test here gives the same result as in
                            // the other branches.
                            if (indexArbo > 0 && (index < 0 || indexArbo < index))
                            {
                                App.CurrentPage.Navigation.RemovePage(navigationStack[indexArbo]);
                            }

                            int indexListItvs = navigationStack.FindIndex(x => x.GetType() == typeof(ListeHistoriquePanierIntervention));
                            if (indexListItvs > 0 && (index < 0 || indexListItvs < index))
                            {
                                App.CurrentPage.Navigation.RemovePage(navigationStack[indexListItvs]);
                            }
                        });
                    }
                }
            }

            // Reached once every group is processed; the page pushes queued on the main thread may
            // still be running.
            IsLoading = false;
        }


        /// <summary>
        /// Walks up the Pere chain and returns true when the element or any ancestor has the given
        /// type. Example: a parc whose grandparent has the type returns true after two steps up,
        /// and reaching a parc with no Pere returns false.
        /// </summary>
        private bool IsParcCompatibleTypeElementParcArboAscendante(ElementParc elementParc, CodeLibelle typeElementParc)
        {
            if (elementParc.TypeElementParc == typeElementParc)
                return true;

            if (elementParc?.Pere != null)
            {
                if (IsParcCompatibleTypeElementParcArboAscendante(elementParc?.Pere, typeElementParc))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Refreshes stock data for one article. It syncs the article-per-store quantity filter,
        /// limited to the locally known stores when any exist, then copies the article from the
        /// online data manager into the offline one.
        /// </summary>
        private void UpdateStock(string articleId)
        {
            Filtre stockFiltre = new Filtre("RelQteArticleMagasin");
            stockFiltre.AddFiltreAttribute("Article", articleId);

            if (((IDataManager)DataManager.Offline).Has(Filtres.GetMagasinsFiltre(), 1))
            {
                // The ids are joined with "!|" and a final "!" is appended, so stores M1 and M2
                // give "M1!|M2!".
                stockFiltre.AddFiltreAttribute("Magasin", $"{string.Join("!|", ((IDataManager)DataManager.Offline).GetObjects<DomainObject>(Filtres.GetMagasinsFiltre(), 0).Select(x => x.Id).ToArray())}!");
            }

            engine.Sync.Engine.SyncFiltre(stockFiltre);

            DataManager.Offline.Append("Article", ((IDataManager)DataManager.Online).GetObject<DomainObject>("Article", articleId));
        }


        /// <summary>
        /// Builds the picker view model on a worker thread, then pushes its page on the main
        /// thread. The tapped row is handed to the picker and returns through
        /// SelectDestinationReparable_Callback.
        /// </summary>
        private async Task SelectDestinationReparable(ModelDeplacement deplacementModelItem)
        {
            await Task.Run(() =>
                {
                    if (IsFromArticleReparable)
                    {
                        ArboParcViewModel vmArbo = new ArboParcViewModel();
                        // Opens the parc tree at the intervention's parc, with the callback and
                        // the tapped row attached.
                        vmArbo.Init(equipement: null, consultationEquipement: null, parcIdParcInitial: InterventionInitiale?.Parc?.Id, interventionInitiale: InterventionInitiale, interventionCourante: null, sIsAfficheedemandeurEtOmSiPossible: false, sIsDepuisIntervention: false, sIsModeSelectionParc: false, referentielElementsParc: null, deplacementCallBack: SelectDestinationReparable_Callback, debutEcranV1V2: demande.ToUpper(), modeSelectionParc: StringExtensions.UpperFirstChar(selection_parc), deplacementModelItem: deplacementModelItem);
                        ArboParcView view = new ArboParcView()
                        {
                            BindingContext = vmArbo
                        };

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Navigate to the new page
                            await App.CurrentPage.Navigation.PushAsync(view);
                        });
                    }
                    else
                    {
                        SelectionReparableViewModel vm = new SelectionReparableViewModel();
                        // The list picker offers only DestinationsReparableDataSource.
                        vm.Init(StringExtensions.UpperFirstChar(destination_reparable), SelectDestinationReparable_Callback, DestinationsReparableDataSource, deplacementModelItem);
                        SelectionReparableView view = new SelectionReparableView()
                        {
                            BindingContext = vm
                        };

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Navigate to the new page
                            await App.CurrentPage.Navigation.PushAsync(view);
                        });
                    }
                });
        }

        /// <summary>
        /// Called by the picker with the row it handled. On the first call the chosen destination
        /// is copied to every row, so one choice fills the whole list; later calls copy nothing.
        /// Always returns true.
        /// </summary>
        public bool SelectDestinationReparable_Callback(object o)
        {
            ModelDeplacement deplacementModelItem = (ModelDeplacement)o;
            if (IsFirstTimeDestinationSelected)
            {
                IsFirstTimeDestinationSelected = false;

                foreach (ModelDeplacement modelDeplacement in ItemsSource)
                {
                    modelDeplacement.DestinationReparableTitle = deplacementModelItem.DestinationReparableTitle;
                    modelDeplacement.DestinationReparableId = deplacementModelItem.DestinationReparableId;
                    modelDeplacement.DestinationReparableItem = deplacementModelItem.DestinationReparableItem;
                    // The icon comes from the chosen item's Persistent cast to ElementParc, so the
                    // picker must return an item that carries one.
                    modelDeplacement.DestinationReparableIcone = ParcFactory.GetIconeParc((ElementParc)deplacementModelItem.DestinationReparableItem.Persistent);
                }
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                // A new collection over the same rows makes SetProperty raise a change, so the
                // bound list redraws the values set above; the swap is posted to the main thread
                // because a bound property changes.
                ItemsSource = new Common.ObservableCollectionFast<ModelDeplacement>(ItemsSource);
            });

            return true;
        }
    }
}
