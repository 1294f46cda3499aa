/*
 * Builds and filters the on-call list of interventions, grouped by on-call zone. LoadData starts a
 * background load that turns each zone's time entries into distinct intervention rows, sorts them
 * and groups them by zone label. It then publishes the zone groups on the main thread into
 * DataSource and into the OfficialDataSource snapshot. Search filters from that snapshot: zones
 * whose label matches are kept whole, other zones are narrowed to matching interventions in
 * parallel tasks, and the results replace DataSource sorted by zone. A shared cancellation source
 * lets a newer search stop an older one before it publishes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.Models;
using data;
using dao;
using tools;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    using LigneDepense = dao.LigneDepense;
    public class ListeInterventionAstreinteViewModel : ListeInterventionViewModel
    {
        /// <summary>
        /// Setting it also recomputes DataSourceEmpty, so the setter needs a non-null collection;
        /// load and search refresh the view by assigning a new instance rather than changing the
        /// current one.
        /// </summary>
        public ObservableCollectionFast<ListAstreinte> DataSource
        {
            get => _astreintesDataSource;
            set
            {
                SetProperty(ref _astreintesDataSource, value);
                DataSourceEmpty = _astreintesDataSource.Count == 0;
            }
        }

        /// <summary>
        /// Set while a non-empty search is in progress; a new search that finds it set cancels
        /// researchCts before starting.
        /// </summary>
        private bool searchRunning = false;
        private ObservableCollectionFast<ListAstreinte> _astreintesDataSource = new ObservableCollectionFast<ListAstreinte>();
        /// <summary>
        /// Unfiltered zone groups from the last load; every search reads from this and not from
        /// DataSource, so successive filters don't compound.
        /// </summary>
        public ObservableCollectionFast<ListAstreinte> OfficialDataSource = new ObservableCollectionFast<ListAstreinte>();

        public ListeInterventionAstreinteViewModel() : base() { }

        public Task Init(string pageName = "", Filtre filtre = null, dao.Intervention intervention = null, DomainObject parentEntity = null)
        {
            // Fixes the list mode to Astreintes and forwards the remaining arguments to the base
            // Init.
            return base.Init(EModeListIntervention.Astreintes, pageName, filtre, intervention, parentEntity, false);
        }

        protected override void LoadData()
        {
            // LoadAstreintes is async void, so it returns at its first await and base.LoadData
            // runs while the zone groups are still being built in the background.
            LoadAstreintes();
            base.LoadData();
        }

        private async void LoadAstreintes()
        {
            await Task.Run(() =>
            {
                ShowLoader(true);
                // Called before ZonesAstreinte is enumerated, and the loop below depends on that
                // order.
                InterventionFactory.Factory.PreparerAstreintes();
                ObservableCollectionFast<ListAstreinte> result = new ObservableCollectionFast<ListAstreinte>();
                IList<ListAstreinte> indexedResult = new List<ListAstreinte>();

                foreach (ZoneAstreinte zone in InterventionFactory.Factory.ZonesAstreinte)
                {
                    List<InterventionModel> astreintes = new List<InterventionModel>();

                    //Création de la liste des interventions associées à la zone
                    List<LigneDepense> pointages = zone.Pointages.Cast<LigneDepense>().ToList();
                    foreach (LigneDepense pointage in pointages)
                    {
                        // Several time entries can point to the same intervention; only the first
                        // one creates a model, so each intervention appears once per zone. E.g.
                        // entries on interventions 5, 5 and 8 give two rows.
                        if (!astreintes.Exists(x => x.Intervention.Id == pointage.ImputationInterventionId))
                        {
                            InterventionModel model = new InterventionModel(pointage.ImputationIntervention);
                            // The grouping below keys on this label, so every row of this zone
                            // gets the same key.
                            model.ZoneAstreinte = zone.Libelle;
                            astreintes.Add(model);
                        }
                    }

                    ObservableCollectionFast<ListInterventionModel> listInterventionCollection = new ObservableCollectionFast<ListInterventionModel>(
                        astreintes.Select(model => new ListInterventionModel(model, EModeListIntervention.Astreintes)).ToList()
                    );

                    // SortList returns null when no sort property is configured or the zone has no
                    // rows, and in that case the zone is skipped entirely.
                    List<ListInterventionModel> tempList = SortList(listInterventionCollection);

                    if (tempList != null)
                    {
                        // Every row here carries this zone's label, so this yields a single group,
                        // and the sorted order is kept inside it.
                        IEnumerable<IGrouping<string, ListInterventionModel>> listeAstreintesParZone = tempList
                          .GroupBy(x => x.Model.ZoneAstreinte);

                        foreach (IGrouping<string, ListInterventionModel> group in listeAstreintesParZone)
                        {
                            // Zones with an empty label are left out of the list.
                            if (group.Key != "")
                            {
                                ListAstreinte intervs = new ListAstreinte
                                {
                                    ZoneAstreinte = group.Key
                                };
                                intervs.AddRange(group.ToList());

                                // The boundary flags go on the first and last rows; a zone with
                                // one row gets both flags on the same item.
                                if (intervs.Count > 0)
                                {
                                    intervs.First().IsFirstOfZoneAstreinte = true;
                                    intervs.Last().IsLastOfZoneAstreinte = true;
                                }
                                
                                result.Add(intervs);
                            }
                        }
                    }

                    // Reassigned after each zone from the growing result, so after the loop it
                    // holds every kept zone ordered by label.
                    indexedResult = result.OrderBy(x => x.ZoneAstreinte).ToList();
                }

                // DataSource is bound to the UI, so it is replaced on the main thread;
                // OfficialDataSource copies the freshly set collection so that later searches
                // start from the full list.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    DataSource = new ObservableCollectionFast<ListAstreinte>(indexedResult.ToList());
                    OfficialDataSource = new ObservableCollectionFast<ListAstreinte>(_astreintesDataSource);
                    ShowLoader(false);
                });

                ShowLoader(false);
            });
        }

        /// <summary>
        /// Orders rows by reflection on the property named in the current sort setting. It first
        /// reads the property from the model's Persistent object. If that throws, for instance
        /// because GetProperty returns null there and GetValue is called on it, it retries on the
        /// model itself. ToList runs inside the try, so errors surface there. Returns null rather
        /// than an empty list when there is no property name or no rows.
        /// </summary>
        protected List<ListInterventionModel> SortList(ICollection<ListInterventionModel> liste = null)
        {
            SortingOrder sortOrder = GetTri();
            List<ListInterventionModel> result = new List<ListInterventionModel>();
            if (!string.IsNullOrEmpty(sortOrder.PropertyName) && liste != null && liste.Count > 0)
            {
                try
                {
                    if (sortOrder.Order == SortOrder.Ascending)
                    {
                        // When Persistent is null, the ?. chain gives a null key, and such rows
                        // sort first in ascending order.
                        IOrderedEnumerable<ListInterventionModel> tempList = liste.OrderBy(x => x.Model?.Persistent?.GetType()?.GetProperty(sortOrder.PropertyName).GetValue(x.Model?.Persistent, null));
                        result = tempList.ToList();
                    }
                    else
                    {
                        IOrderedEnumerable<ListInterventionModel> tempList = liste.OrderByDescending(x => x.Model?.Persistent?.GetType()?.GetProperty(sortOrder.PropertyName).GetValue(x.Model?.Persistent, null));
                        result = tempList.ToList();
                    }
                    
                    return result;
                }
                catch
                {
                    // Fallback with the same ordering, but the property is looked up on the model;
                    // an exception thrown here is not caught and reaches the caller.
                    if (sortOrder.Order == SortOrder.Ascending)
                    {
                        IOrderedEnumerable<ListInterventionModel> tempList = liste.OrderBy(x => x.Model?.GetType()?.GetProperty(sortOrder.PropertyName).GetValue(x.Model, null));
                        result = tempList.ToList();
                    }
                    else
                    {
                        IOrderedEnumerable<ListInterventionModel> tempList = liste.OrderByDescending(x => x.Model?.GetType()?.GetProperty(sortOrder.PropertyName).GetValue(x.Model, null));
                        result = tempList.ToList();
                    }

                    return result;
                }
            }
            else
            {
                return null;
            }
        }

        protected override void Search()
        {
            // Replaces the base search with the zone-grouped search.
            SearchAstreintes();
        }

        private async void SearchAstreintes()
        {
            await Task.Run(async () =>
            {
                // The text is lowercased once; zone labels and intervention fields are compared
                // through ToSearchString.
                string searchParameter = SearchText.ToLowerInvariant();
                IList<string> zonesFound = new List<string>();
                BlockingCollection<ListAstreinte> blockingCollection = new BlockingCollection<ListAstreinte>();
                IList<ListAstreinte> sortedList = new List<ListAstreinte>();
                // A search already running is cancelled and a fresh source is created, so the
                // older run drops its results at its cancellation checks instead of overwriting
                // these.
                if (searchRunning)
                {
                    researchCts.Cancel();
                    researchCts = new CancellationTokenSource();
                }
                // Captured locally so this run keeps checking its own token even after a later
                // search replaces researchCts.
                CancellationTokenSource cts = researchCts;


                if (!string.IsNullOrEmpty(searchParameter))
                {
                    try
                    {
                        searchRunning = true;
                        // First pass: zones whose label contains the text are kept with all their
                        // rows.
                        IEnumerable<ListAstreinte> query = OfficialDataSource.AsParallel().WithCancellation(cts.Token)
                            .Where(x => x.ZoneAstreinte.ToSearchString().Contains(searchParameter.ToSearchString()));

                        // Count forces the parallel query; a cancellation exception from it is
                        // swallowed by the catch below.
                        if (!cts.Token.IsCancellationRequested && query.Count() > 0)
                        {
                            foreach (ListAstreinte listAstreinte in query)
                            {
                                blockingCollection.Add(listAstreinte);
                                // Matched labels are recorded so the second pass skips those zones
                                // and no zone is added twice.
                                zonesFound.Add(listAstreinte.ZoneAstreinte);
                            }
                        }
                    }
                    catch (Exception) { }
                }
                else
                {
                    // Empty text restores the full snapshot and returns without running either
                    // pass.
                    IEnumerable<ListAstreinte> query = OfficialDataSource;
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        DataSource = new ObservableCollectionFast<ListAstreinte>(query);
                        DataSourceEmpty = DataSource.Count <= 0;
                    });
                    return;
                }

                // The second pass runs only when some zones did not match by label; e.g. with 5
                // zones and 2 label matches, 3 tasks are started.
                if (zonesFound.Count < OfficialDataSource.Count && !cts.Token.IsCancellationRequested)
                {
                    IList<Task> tasks = new List<Task>();
                    foreach (ListAstreinte listAstreinte in OfficialDataSource.Where(x => !zonesFound.Contains(x.ZoneAstreinte)))
                    {
                        Task task = new Task(() =>
                        {
                            // Each task filters a copy of its zone's rows, passing the raw text
                            // for identifier checks and its ToSearchString form for text fields.
                            IEnumerable<ListInterventionModel> query0 = listAstreinte.ToList().AsParallel().WithCancellation(cts.Token).Where(x => SearchIntervention(x.Model, searchParameter, searchParameter.ToLowerInvariant().ToSearchString()));

                            if (!cts.Token.IsCancellationRequested && query0.Count() > 0)
                            {
                                // A new group is built instead of filtering in place, so the
                                // snapshot's groups stay complete for later searches.
                                ListAstreinte result = new ListAstreinte() { ZoneAstreinte = listAstreinte.ZoneAstreinte };
                                if (!cts.IsCancellationRequested)
                                {
                                    result.AddRange(SortList(query0.ToList()));
                                    // The BlockingCollection is the thread-safe sink shared by the
                                    // first pass and all zone tasks.
                                    blockingCollection.Add(result);
                                }
                            }
                        });

                        tasks.Add(task);
                        task.Start();
                    }


                    try
                    {
                        // Waits for every zone task; faults from them, including cancellation, are
                        // swallowed here.
                        await Task.WhenAll(tasks).ConfigureAwait(false);
                    }
                    catch (Exception)
                    {
                    }
                }

                // A cancelled run stops here, so only the latest search publishes.
                if (cts.IsCancellationRequested) return;
                sortedList = new List<ListAstreinte>();
                IList<ListAstreinte> copy = new List<ListAstreinte>(blockingCollection.ToList());
                // Results arrive in task completion order, so they are sorted by zone label again
                // to match the load order.
                sortedList = copy.OrderBy(x => x.ZoneAstreinte).ToList();
                searchRunning = false;
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Checked again on the main thread, since a newer search may cancel this one
                    // while the dispatch is queued.
                    if (cts.IsCancellationRequested) return;
                    try
                    {
                        DataSource = new ObservableCollectionFast<ListAstreinte>(sortedList);
                        DataSourceEmpty = DataSource.Count <= 0;
                    }
                    catch (OperationCanceledException)
                    {
                        Console.WriteLine("Caught cancellation exception");
                    }
                });
            });
        }

        /// <summary>
        /// Returns true at the first field that contains the text. The unique id is matched with
        /// the raw text, and the section code with the uppercased text. The park name is compared
        /// with both sides uppercased. Label, park label, description, address and client go
        /// through ToSearchString. E.g. a match in Libelle returns before later fields are read.
        /// </summary>
        private bool SearchIntervention(InterventionModel model, string search, string searchR)
        {
            if (model == null) return false;
            if (model.Intervention == null) return false;

            if (model.Intervention.GetUniqueId().Contains(search))
            {
                return true;
            }

            if (model.Intervention.Libelle.ToSearchString().Contains(searchR))
            {
                return true;
            }

            if (model.Intervention.LibelleParc.ToSearchString().Contains(searchR))
            {
                return true;
            }

            if (model.Intervention.DescriptifDemande.ToSearchString().Contains(searchR))
            {
                return true;
            }

            // The text is uppercased here, but the section code itself is not case-folded.
            if (model.Intervention?.SectionBudgetaireId?.Contains(search.ToUpper()) ?? false)
            {
                return true;
            }

            if (model.Intervention.Parc?.Appellation.ToUpper().Contains(search.ToUpper()) ?? false)
            {
                return true;
            }

            // The ?. gives null when there is no address, and that null is what ToSearchString
            // receives.
            if ((model.Intervention.Adresse?.AdresseComplete).ToSearchString().Contains(searchR))
            {
                return true;
            }

            if (model.Client.ToSearchString().Contains(searchR))
            {
                return true;
            }

            return false;
        }
    }
}
