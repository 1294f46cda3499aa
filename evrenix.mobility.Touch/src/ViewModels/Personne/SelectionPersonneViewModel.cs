/*
 * Drives a modal where the user picks a person from a list grouped by establishment and then by
 * service, or picks a whole service through a person whose Code is derived from it. Init stores
 * the flags and parent object and passes the data source and callback to the base class. LoadItems
 * then builds the groups on a worker task and puts a "nothing selected" group first. The result is
 * kept twice: as the full list in OfficialDataSource and as the displayed list in ItemsSource.
 * Search narrows ItemsSource with one cancellable task per group, while Back or an empty search
 * restores the full list. A tap returns one person through the callback and closes the page, and
 * in multiple mode Submit returns every marked item.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Models;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.UIKit.Dialogs;
using ZenriVan;
using core;
using data;
using dao;
using static engine.Sync;
using tools;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Personne
{
    using Personne = dao.Personne;

    /// <summary>
    /// Selection modal for persons; the grouped lists it displays are built from the base class
    /// DataSource.
    /// </summary>
    [SelectionModal]
    public class SelectionPersonneViewModel : SelectionViewModel
    {
        /// <summary>
        /// Set to true by LoadItems only when some persons have no establishment and the current
        /// user holds the "personneInterlocuteur.nouveau" right.
        /// </summary>
        private bool _hasAddPersonneButton = false;
        private PersonneModel _demandeurSelected;
        /// <summary>
        /// Kept from Init only to be handed to the person creation form in AddPersonne.
        /// </summary>
        private DomainObject _parentObject;
        private bool _isDemandeur = false;
        private bool _isIntervenant = false;
        private bool _isSelectionMultiple = false;
        private string _searchText = string.Empty;
        /// <summary>
        /// Set by search tasks so that the next Search call cancels the previous token before
        /// starting its own tasks.
        /// </summary>
        private bool _searchRunning = false;
        /// <summary>
        /// Shared between successive Search calls; it is replaced after each cancellation, and each
        /// search captures the instance current at its start.
        /// </summary>
        private CancellationTokenSource _tokenSource = new CancellationTokenSource();

        /// <summary>
        /// A display group that is itself the list of its persons, labelled by establishment
        /// (Heading) and service.
        /// </summary>
        public class ServiceEtablissement : List<ModelItem>
        {
            /// <summary>
            /// "." for every group built from data and empty for the default group, which makes the
            /// default group sort first in Search.
            /// </summary>
            public string Id { get; set; }
            public string Heading { get; set; }
            public string Service { get; set; }
            /// <summary>
            /// True when the offline store holds a person whose Code is built from the
            /// establishment id and the service id suffix.
            /// </summary>
            public bool IsEnabled { get; set; }
            /// <summary>
            /// Returns the group itself, so filtering code can read its members through a
            /// descriptive name.
            /// </summary>
            public List<ModelItem> PersonnesModelItem => this;
        }

        /// <summary>
        /// Unfiltered groups built by LoadItems; Search filters from it, and Back restores it.
        /// </summary>
        private ObservableCollectionFast<ServiceEtablissement> _officialDataSource = new ObservableCollectionFast<ServiceEtablissement>();

        public ObservableCollectionFast<ServiceEtablissement> OfficialDataSource
        {
            get => _officialDataSource;
            set => SetProperty(ref _officialDataSource, value);
        }

        /// <summary>
        /// Groups currently displayed; replaced by Search results and reset to OfficialDataSource
        /// on an empty search or on Back.
        /// </summary>
        private ObservableCollectionFast<ServiceEtablissement> _itemsSource = new ObservableCollectionFast<ServiceEtablissement>();

        public PersonneModel DemandeurSelected
        {
            get => _demandeurSelected;
            set
            {
                _demandeurSelected = value;
                OnPropertyChanged(nameof(DemandeurSelected));
            }
        }

        public bool HasAddPersonneButton
        {
            get => _hasAddPersonneButton;
            set
            {
                _hasAddPersonneButton = value;
                OnPropertyChanged(nameof(HasAddPersonneButton));
            }
        }

        public ObservableCollectionFast<ServiceEtablissement> ItemsSource
        {
            get => _itemsSource;
            set => SetProperty(ref _itemsSource, value);
        }

        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }
        public bool HasModificationFormulaire
        {
            get => _hasModificationFormulaire;
            set => SetProperty(ref _hasModificationFormulaire, value);
        }
        public bool IsDemandeur
        {
            get => _isDemandeur;
            set => SetProperty(ref _isDemandeur, value);
        }
        public bool IsIntervenant
        {
            get => _isIntervenant;
            set => SetProperty(ref _isIntervenant, value);
        }

        /// <summary>
        /// Together with IsIntervenant, decides whether a long press can switch the list into
        /// multiple selection.
        /// </summary>
        public bool SelectionMultipleAllowed { get => _selectionMultipleAllowed; set => SetProperty(ref _selectionMultipleAllowed, value); }

        private bool _selectionMultipleAllowed;

        /// <summary>
        /// Once true, taps toggle marks instead of returning a single person.
        /// </summary>
        public bool IsSelectionMultiple { get => _isSelectionMultiple; set => SetProperty(ref _isSelectionMultiple, value); }

        /// <summary>
        /// First loading
        /// Needs setter not for mutation
        /// </summary>
        public ICommand LoadCommand { get; set; }
        /// <summary>
        /// Permet d'invloker la selection d'une personne
        /// </summary>
        public ICommand SelectPersonneCommand { get; private set; }

        public ICommand SelectLongPressPersonneCommand { get; private set; }

        /// <summary>
        /// Permet d'invoker la selection d'un service
        /// </summary>
        public ICommand SelectServiceCommand { get; private set; }

        /// <summary>
        /// Permet d'invoker l'ajout d'une personne dans le model de la modale
        /// </summary>
        public ICommand AddPersonneCommand { get; private set; }

        /// <summary>
        /// Permet de lancer une recherche via la searchbox
        /// </summary>
        public ICommand SearchCommand { get; private set; }

        private bool _hasModificationFormulaire = false;

        /// <summary>
        /// Permet de valider la sélection multiple
        /// </summary>
        public ICommand SubmitCommand { get; set; }

        /// <summary>
        /// Wires each command to its handler; LoadCommand is the only one with a public setter
        /// besides SubmitCommand.
        /// </summary>
        public SelectionPersonneViewModel() : base()
        {
            SelectPersonneCommand = new Command<ModelItem>(SelectPersonne);
            SelectLongPressPersonneCommand = new Command<ModelItem>(SelectLongPressPersonne);
            SelectServiceCommand = new Command<ServiceEtablissement>(SelectService);
            AddPersonneCommand = new Command(AddPersonne);
            LoadCommand = new Command(LoadItems);
            SearchCommand = new Command(Search);
            SubmitCommand = new Command(Submit);
        }

        public virtual Task Init(string title, List<ModelItem> dataSource, ActionCallBack<object> callback, bool isEmpty = false, DomainObject parentObject = null, bool isDemandeur = false, bool isIntervenant = false, bool selectionMultipleAllowed = false)
        {
            // Clears the displayed list so groups from an earlier use are not shown before
            // LoadItems rebuilds them.
            ItemsSource = new ObservableCollectionFast<ServiceEtablissement>();
            _parentObject = parentObject;
            IsDemandeur = isDemandeur;
            IsIntervenant = isIntervenant;
            SelectionMultipleAllowed = selectionMultipleAllowed;
            return base.Init(title, dataSource, callback, isEmpty, true);
        }

        /// <summary>
        ///  Charge la liste initiale
        /// </summary>
        protected async override void LoadItems()
        {
            var listServiceEtablissement = new List<ServiceEtablissement>();
            // Null when there is no current user; services are then ordered only by name.
            string currentUserServiceId = engine.Sync.Engine.CurrentUser?.ServiceEquipePreferentielId;
            bool isEnabled = false;
            // One filter instance is reused for every service lookup in the loop below.
            var filtrePersonne = new Filtre("Personne");
            await Task.Run(() =>
            {
                /// grouper la liste par établissement
                foreach (var grp in DataSource.GroupBy(model => (model.Persistent as Personne)?.Etablissement?.Nom ?? "").OrderBy(x => !IsDemandeur ? x.Key != engine.Sync.Engine.CurrentUser?.Etablissement?.Nom : false).ThenBy(x => x.Key))
                {
                    // The empty key gathers persons without an establishment; they get no group
                    // and only control the add button.
                    if (grp.Key != "")
                    {
                        /// grouper la liste par service
                        foreach (var grpService in grp.GroupBy(model => (model.Persistent as Personne)?.ServiceEquipePreferentiel?.Libelle ?? "").OrderByDescending(x => x.Any(y => (y.Persistent as Personne)?.ServiceEquipePreferentielId == currentUserServiceId)).ThenBy(x => x.Key))
                        {
                            // Reset for each service so a previous service's result does not carry
                            // over.
                            isEnabled = false;
                            var personneModelItem = grpService.First();
                            var personne = personneModelItem?.Persistent as Personne;
                            string personneServiceId = personne?.ServiceEquipePreferentiel?.Id ?? "";
                            if (!string.IsNullOrEmpty(personneServiceId))
                            {
                                // The suffix starts at the "#": a service id "S#7" with
                                // establishment id "E1" gives the Code "E1#7", and the service is
                                // enabled when a person with that Code exists.
                                var indexSlash = personneServiceId.IndexOf("#");
                                string personneServiceCodeSuffixe = personneServiceId.Substring(indexSlash, personneServiceId.Length - indexSlash);
                                string codePersonne = personne?.EtablissementId + personneServiceCodeSuffixe;
                                filtrePersonne.AddFiltreAttribute("Code", codePersonne);
                                List<Personne> lstPersonne = DataManager.Offline.GetObjects<Personne>(filtrePersonne);
                                isEnabled = lstPersonne.Count > 0;
                            }
                            var dsEtabliss = new ServiceEtablissement
                            {
                                Id = ".",
                                Heading = grp.Key,
                                Service = grpService.Key,
                                IsEnabled = isEnabled
                            };
                            // Each item is copied property by property, so marking a displayed
                            // item does not change the ModelItem in DataSource.
                            var lst = new List<ModelItem>();
                            foreach (var m in grpService)
                            {
                                var item = new ModelItem();
                                foreach (var prop in typeof(ModelItem).GetProperties())
                                {
                                    if (prop.CanWrite)
                                    {
                                        prop.SetValue(item, prop.GetValue(m));
                                    }
                                }

                                lst.Add(item);
                            }

                            dsEtabliss.AddRange(lst);
                            listServiceEtablissement.Add(dsEtabliss);
                        }
                    }
                    else
                    {
                        /// on affiche le bouton pour ajouter une personne si et seulement si il n'y a personne dans aucun établissement
                        if (DroitManager.Authorized("personneInterlocuteur.nouveau"))
                        {
                            HasAddPersonneButton = true;
                        }
                    }
                }

                // Default group with an empty Id and service, offering a "nothing to select"
                // entry.
                var items = new ServiceEtablissement
                {
                    Id = string.Empty,
                    Heading = Trad.valeur_par_defaut.UpperFirstChar(),
                    Service = string.Empty,
                };
                items.AddRange(new List<ModelItem>()
                {
                    new ModelItem()
                    {
                        // The entry shows as selected when the base class reports that the default
                        // value is the current selection.
                        Title = Trad.rien_a_select.UpperFirstChar(),
                        Tag = null,
                        Focused = DefaultValueSelected
                    }
                });
                // Inserted at index 0 so the default group is always displayed first.
                listServiceEtablissement.Insert(0, items);

                // Two separate collections hold the same group objects, so Search can swap
                // ItemsSource without altering OfficialDataSource.
                ItemsSource = new ObservableCollectionFast<ServiceEtablissement>(listServiceEtablissement);
                OfficialDataSource = new ObservableCollectionFast<ServiceEtablissement>(listServiceEtablissement);
                ItemsSourceEmpty = ItemsSource.Count == 0;
            });
        }

        /// <summary>
        ///  Action de selectionner une personne
        /// </summary>
        private void SelectPersonne(ModelItem personneItem)
        {
            // In multiple mode a tap toggles the mark like a long press and leaves the page open.
            if (IsSelectionMultiple)
            {
                SelectLongPressPersonne(personneItem);
                return;
            }
            // The person is reloaded from the offline store by Id; a null item or non-Personne
            // payload looks up the empty id.
            Callback.Invoke(DataManager.Offline.GetObject<DomainObject>(nameof(Personne), (personneItem?.Persistent as Personne)?.Id ?? ""));
            AbstractAppManager.Instance.Back(true);
        }
        /// <summary>
        /// Returns the marked ModelItems themselves rather than reloaded domain objects.
        /// </summary>
        private void SelectMultiPersonnes(List<ModelItem> listPersonnes)
        {
            Callback.Invoke(listPersonnes);
            AbstractAppManager.Instance.Back(true);
        }

        private void SelectLongPressPersonne(ModelItem model)
        {
            // Outside intervenant mode, or when multiple selection is not allowed, a long press
            // does nothing.
            if (IsIntervenant && SelectionMultipleAllowed)
            {
                IsSelectionMultiple = true;
                // Toggles every displayed item with the same Id. Search results reuse the same
                // ModelItem instances as OfficialDataSource, so Submit sees marks made in a
                // filtered view.
                foreach (var result in ItemsSource)
                {
                    foreach (var ls in result)
                    {
                        if (ls.Id == model.Id)
                        {
                            ls.Focused = !ls.Focused;
                            HasModificationFormulaire = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Action de selectionner un service
        /// </summary>
        private void SelectService(ServiceEtablissement etablissement)
        {
            // A service is resolved through its first member; the Code is built the same way as in
            // LoadItems.
            var personneModelItem = etablissement[0];
            var personne = personneModelItem?.Persistent as Personne;
            string personneServiceId = personne?.ServiceEquipePreferentiel?.Id ?? "";
            if (!string.IsNullOrEmpty(personneServiceId))
            {
                var indexSlash = personneServiceId.IndexOf("#");
                string personneServiceCodeSuffixe = personneServiceId.Substring(indexSlash, personneServiceId.Length - indexSlash);
                string codePersonne = personne?.EtablissementId + personneServiceCodeSuffixe;
                Filtre filtrePersonne = new Filtre("Personne");
                filtrePersonne.AddFiltreAttribute("Code", codePersonne);
                var pers = DataManager.Offline.GetObject<Personne>(filtrePersonne);
                // When no person has that Code, nothing is returned and the modal stays open.
                if (pers is Personne)
                {
                    Callback.Invoke(pers);
                    AbstractAppManager.Instance.Back(true);
                }
            }
        }

        /// <summary>
        /// Action d'ajouter une personne
        /// </summary>
        public void AddPersonne()
        {
            // Replaces this page with the person form and passes it the same callback and parent
            // object.
            AbstractAppManager.Instance.PresentContentPageAndRemoveCurrentPage<FormPersonneViewModel>(null, Callback, true, _parentObject);
        }

        /// <summary>
        /// Methode permettant la recherche des personnes dans les datasources
        /// </summary>
        private bool SearchPersonne(ModelItem model, string search, string searchR)
        {
            // A null item never matches; otherwise the item matches if its Id contains the raw
            // lowercased text or its normalized title contains the normalized text.
            if (model == null)
                return false;

            else if (model.Id.Contains(search))
            {
                return true;
            }
            else if (Tools.ToSearchString(model.Title).Contains(searchR))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Methode pour filtrer la liste
        /// </summary>
        async void Search()
        {
            List<Task> tasksOnGoing = new List<Task>();
            BlockingCollection<ServiceEtablissement> blockingCollection = new BlockingCollection<ServiceEtablissement>();
            // Lowercased once here; the same value feeds the heading, service and person
            // comparisons.
            var searchContent = SearchText.ToLowerInvariant();
            if (string.IsNullOrEmpty(searchContent))
            {
                // An empty search shows the full list again without starting any task.
                ItemsSource = OfficialDataSource;
                return;
            }
            if (_searchRunning)
            {
                // Cancels the tasks of the previous search so their results are discarded.
                _tokenSource.Cancel();
                _tokenSource = new CancellationTokenSource();
            }
            // Captured locally so tasks and the final check keep using this search's token even if
            // a newer search replaces the field.
            var tokenSource = _tokenSource;
            foreach (var entry in OfficialDataSource)
            {

                // When the establishment or service name matches, the whole group is kept
                // unfiltered and no task is started for it.
                if (Tools.ToSearchString(entry.Heading.ToLowerInvariant()).Contains(Tools.ToSearchString(searchContent.ToLowerInvariant())) ||
                    Tools.ToSearchString(entry.Service.ToLowerInvariant()).Contains(Tools.ToSearchString(searchContent.ToLowerInvariant())))
                {
                    blockingCollection.Add(entry);
                    continue;
                }

                // One long-running task per remaining group; results are gathered in the
                // thread-safe collection, since several tasks add to it concurrently.
                var searchingTask = new Task<ServiceEtablissement>(() =>
                {
                    IEnumerable<ModelItem> filtresLst = null;
                    _searchRunning = true;
                    // A task that starts after cancellation returns an empty group and adds
                    // nothing.
                    if (tokenSource.IsCancellationRequested)
                    {
                        return new ServiceEtablissement();
                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(searchContent))
                        {
                            // The parallel query is lazy and only runs at Count or ToList below,
                            // where cancellation can raise an exception that the catch turns into
                            // an empty group.
                            filtresLst = entry.PersonnesModelItem
                                          .AsParallel().WithCancellation(tokenSource.Token)
                                          .Where(personne => SearchPersonne(personne, searchContent, Tools.ToSearchString(searchContent)));
                        }
                        else
                        {
                            filtresLst = entry.PersonnesModelItem.AsParallel().WithCancellation(tokenSource.Token);
                        }
                        var item = new ServiceEtablissement
                        {
                            Id = entry.Id,
                            Heading = entry.Heading,
                            Service = entry.Service
                        };
                        // Results are added only if this search has not been cancelled in the
                        // meantime.
                        if (!tokenSource.IsCancellationRequested)
                        {
                            // With zero or one match, sorting is skipped; otherwise persons are
                            // ordered by title.
                            filtresLst = filtresLst.Count() <= 1 ? filtresLst : filtresLst.OrderBy(x => x.Title);
                            item.AddRange(filtresLst.ToList());
                            // Groups with no matching person are left out of the result.
                            if (filtresLst.Count() > 0)
                                blockingCollection.Add(item);
                        }
                        return item;
                    }
                    catch (Exception)
                    {
                        return new ServiceEtablissement() { };
                    }
                }, TaskCreationOptions.LongRunning);

                tasksOnGoing.Add(searchingTask);
                searchingTask.Start();
            }
            /// problème avec le tri par titre 6 -> 9 -> 10
            await Task.WhenAll(tasksOnGoing).ConfigureAwait(false);
            // A cancelled search leaves ItemsSource to the newer search.
            if (tokenSource.IsCancellationRequested)
                return;
            // Sorting by Id puts the default group (empty Id) before data groups ("."), then
            // groups are ordered by establishment heading.
            List<ServiceEtablissement> sortedResult = blockingCollection.OrderBy(i => i.Id).ThenBy(i => i.Heading).ToList();
            try
            {
                ItemsSource = new ObservableCollectionFast<ServiceEtablissement>(sortedResult);
            }
            catch (OperationCanceledException)
            {
                Console.WriteLine("Caught cancellation exception");
            }
        }
        private void Submit()
        {
            // Marked items are taken from the full list, so marks hidden by the active search
            // filter are kept.
            List<ModelItem> listPersonnes = OfficialDataSource.SelectMany(pl => pl).Where(personne => personne.Focused).ToList();
            // With no marked person, a warning toast is shown and the modal stays open.
            if (listPersonnes.Count == 0)
            {
                Toast.Show(Toast.EBadge.Warning, Trad.select_personne_obligatoire.UpperFirstChar());
            }
            else
            {
                SelectMultiPersonnes(listPersonnes);
            }
        }

        #region cancel search
        /// <summary>
        /// Restores the unfiltered list before the base navigation, so a search filter does not
        /// remain applied.
        /// </summary>
        protected override void Back()
        {
            ItemsSource = OfficialDataSource;
            base.Back();
        }

        #endregion
    }
}
