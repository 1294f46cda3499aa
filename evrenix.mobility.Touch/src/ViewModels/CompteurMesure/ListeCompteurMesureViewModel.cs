/*
 * Loads meters, plus the latest free reading per property description when free readings are
 * enabled, into a searchable list from which the user opens a record or starts a new reading. Init
 * stores the optional Filtre and captures the factory's park entity. LoadCompteurs hands off to
 * LoadCompteursFromFiltre when a filter is set; otherwise it loads through ParcFactory. Both paths
 * build CompteurModel rows on a background task, sort them, store them in OfficialDataSource and
 * CompteursDataSource, then call Search. Search rebuilds CompteursDataSource from
 * OfficialDataSource, so OfficialDataSource stays the unfiltered master list and Filtre must be
 * set by Init before loading.
 */
using core;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using engine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;
using static evrenix.mobility.Touch.Cultures.Trad;
using static evrenix.mobility.UIKit.Dialogs.Toast;

namespace evrenix.mobility.Touch.ViewModels.CompteurMesure
{
    /// <summary>
    /// Classe ListeCompteurMesureViewModel.
    /// </summary>
    public class ListeCompteurMesureViewModel : Common.ViewModelBase
    {
        #region Properties, Indexers

        /// <summary>
        /// Master list of every loaded row; Search reads it but never changes it, so clearing
        /// SearchText brings back the full list.
        /// </summary>
        public Common.ObservableCollectionFast<CompteurModel> OfficialDataSource { get => _officialDataSource; set => SetProperty(ref _officialDataSource, value); }
        /// <summary>
        /// Bound list that Search replaces with the filtered and reordered rows.
        /// </summary>
        public Common.ObservableCollectionFast<CompteurModel> CompteursDataSource { get => _compteursDataSource; set => SetProperty(ref _compteursDataSource, value); }
        public bool DataSourceEmpty { get => _dataSourceEmpty; set => SetProperty(ref _dataSourceEmpty, value); }
        public string SearchText { get => _searchText; set => SetProperty(ref _searchText, value); }
        public Filtre Filtre { get; set; }
        /// <summary>
        /// Park entity captured in Init and put back into the factory by RefreshFactoryEntity.
        /// </summary>
        private ElementParc CurrentParc { get; set; }

        #endregion


        #region Commands

        /// <summary>
        /// Obtient la commande SearchCommand.
        /// </summary>
        /// <value>Command</value>
        public ICommand SearchCommand { get; }
        /// <summary>
        /// Obtient la commande OpenCompteurCommand.
        /// </summary>
        /// <value>Command</value>
        public ICommand OpenCompteurCommand { get; }
        /// <summary>
        /// Obtient la commande LoadCompteursCommand.
        /// </summary>
        /// <value>Command</value>
        public ICommand LoadCompteursCommand { get; }
        /// <summary>
        /// Obtient la commande AddNewReadingCommand.
        /// </summary>
        /// <value>Command</value>
        public ICommand AddNewReadingCommand { get; }


        #endregion


        #region Membres

        private Common.ObservableCollectionFast<CompteurModel> _officialDataSource = new Common.ObservableCollectionFast<CompteurModel>();
        private Common.ObservableCollectionFast<CompteurModel> _compteursDataSource = new Common.ObservableCollectionFast<CompteurModel>();
        private bool _dataSourceEmpty = false;

        /// <summary>
        /// Becomes true at the first non-empty search and is never reset, so every later Search
        /// cancels the previous token before building its query.
        /// </summary>
        private bool _isSearchRunning = false;
        private string _searchText = string.Empty;
        /// <summary>
        /// Shared by the deferred parallel queries; it is replaced after Cancel because a cancelled
        /// source stays cancelled.
        /// </summary>
        private CancellationTokenSource _tokenSource = new CancellationTokenSource();

        #endregion


        #region Constructeurs

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="ListeCompteurMesureViewModel"/>.
        /// </summary>
        public ListeCompteurMesureViewModel()
        {
            SearchCommand = new Command(Search);
            LoadCompteursCommand = new Command(LoadCompteurs);
            // These two commands receive the tapped CompteurModel as their parameter.
            OpenCompteurCommand = new Command<CompteurModel>(OpenCompteur);
            AddNewReadingCommand = new Command<CompteurModel>(AddNewReading);
        }

        #endregion


        #region Methodes

        /// <summary>
        /// Méthode Init.
        /// </summary>
        public Task Init(Filtre filtre = null)
        {
            // A null filter selects the ParcFactory path in LoadCompteurs.
            Filtre = filtre;

            // Keeps the park captured earlier when the factory currently has none.
            if (ParcFactory.Factory.Entity is not null)
                CurrentParc = ParcFactory.Factory.Entity;

            return base.Init();
        }

        /// <summary>
        /// Méthode RefreshFactoryEntity.
        /// </summary>
        public void RefreshFactoryEntity()
        {
            // Restores the captured park only when the factory entity's Id differs from it, for
            // example after another screen changed it; does nothing if no park was captured.
            if (CurrentParc is not null && ParcFactory.Factory.Entity?.Id != CurrentParc?.Id)
                 ParcFactory.Factory.Entity = CurrentParc;
        }

        /// <summary>
        /// Méthode OpenCompteur.
        /// </summary>
        private void OpenCompteur(CompteurModel model)
        {
            // A null model skips both branches and ends at the error toast.
            if (model is not null)
            {
                // Ouvrir le compteur
                if (model.Compteur is not null)
                {
                    // Meter rows open the meter sheet; Init is not awaited, so navigation starts
                    // while it runs.
                    var viewmodel = new FicheCompteurMesureViewModel();
                    _ = viewmodel.Init(model.Compteur);
                    var view = new ViewForms.CompteurMesure.FicheCompteurMesureView { BindingContext = viewmodel };

                    _ = App.CurrentPage.Navigation.PushAsync(view);
                    return;
                }

                // Ouvrir l'historique du relevé libre
                ProprieteDesc propertyDesc = DomainObjectFactory.GetObject<ProprieteDesc>(model.Tag?.ToString() ?? string.Empty);
                if (propertyDesc is not null)
                {
                    var viewmodel = new ListeHistoriqueReleveLibreViewModel();
                    viewmodel.Init(propertyDesc);
                    var view = new ViewForms.CompteurMesure.ListeHistoriqueReleveLibreView() { BindingContext = viewmodel };

                    _ = App.CurrentPage.Navigation.PushAsync(view);
                    return;
                }
            }

            // Reached for a null model or when neither the meter nor the property description was
            // found.
            _ = Toast.Show(EBadge.Error, erreur_inconnue.UpperFirstChar());
        }

        /// <summary>
        /// Méthode AddNewReading.
        /// </summary>
        private void AddNewReading(CompteurModel model)
        {
            // Only meter rows get a new reading; free-reading rows carry a ProprieteDesc and are
            // ignored, consistent with their IsSwipable being false.
            if (model is null || model.Persistent is null || model.Persistent is ProprieteDesc)
                return;

            var viewmodel = new Releve.FormReleveCompteurViewModel();
            // The as-cast yields null if Persistent is some other type.
            viewmodel.Create(model.Persistent as dao.CompteurMesure);

            var releveView = new ViewForms.Releve.FormReleveCompteurView()
            {
                BindingContext = viewmodel,
            };

            // Navigation is queued on the main thread instead of being pushed from the calling
            // thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                _ = App.CurrentPage.Navigation.PushAsync(releveView);
            });
        }


        #region Sources de donnees

        /// <summary>
        /// Méthode LoadCompteurs.
        /// </summary>
        public async void LoadCompteurs()
        {
            // With a filter set, the filtered path fully replaces this one.
            if (Filtre is not null)
            {
                LoadCompteursFromFiltre();
                return;
            }

            IsLoading = true;

            // Loading and row building run off the UI thread; the code after await resumes on the
            // captured context to update the bound collections.
            var result = await Task.Run(() =>
            {
                var compteurData = new List<CompteurModel>();

                // The loader delegate returns true only if meters and, when enabled, free readings
                // both load, because the results are combined with &=.
                ParcFactory.Factory.GetDataSource(() =>
                {
                    var result = ParcFactory.Factory.LoadCompteurs();

                    if (Sync.Engine.GestionReleveLibre)
                    {
                        result &= ParcFactory.Factory.LoadRelevesLibres();
                    }

                    return result;
                },
                true,
                false,
                true,
                true);

                List<DomainObject> compteurDO = ParcFactory.Factory.CompteurData;
                List<DomainObject>ilotDO = ParcFactory.Factory.RelevesLibreData;
                // A null free-reading list becomes empty, so grouping below sees no items.
                List<HistoriqueCompteurMesure> releveData = ilotDO?.Cast<HistoriqueCompteurMesure>().ToList() ?? new List<HistoriqueCompteurMesure>();

                List<HistoriqueCompteurMesure> lastReadingData = new List<HistoriqueCompteurMesure>();
                if (releveData.Count() > 0)
                {
                    // Keeps one reading per ProprieteDescId, the one with the latest DateHeure;
                    // e.g. readings for the same id at 10:00 and 12:00 keep the 12:00 one, and
                    // equal latest dates keep the first in list order.
                    foreach (var group in releveData.GroupBy(x => x.ProprieteDescId))
                    {
                        lastReadingData.Add(group.First(x => x.DateHeure == group.Max(y => y.DateHeure)));
                    }
                }

                compteurData.AddRange(BuildCompteursData(compteurDO));
                if (Sync.Engine.GestionReleveLibre)
                {
                    compteurData.AddRange(BuildRelevesLibreData(lastReadingData));
                }
                // Sorted by Title with culture-sensitive comparison; Search then reorders by
                // Libelle.
                compteurData.Sort((x, y) => x.Title.CompareTo(y.Title));

                return compteurData;
            });

            // Both properties get separate collection instances with the same items, so filtering
            // one leaves the master intact.
            OfficialDataSource = new Common.ObservableCollectionFast<CompteurModel>(result);
            CompteursDataSource = new Common.ObservableCollectionFast<CompteurModel>(result);
            // Empty flag reflects the unfiltered count.
            DataSourceEmpty = CompteursDataSource.Count == 0;

            // Reapplies the current SearchText so a reload keeps the active filter.
            Search();

            IsLoading = false;
        }

        /// <summary>
        /// Méthode LoadCompteursFromFiltre.
        /// </summary>
        public async void LoadCompteursFromFiltre()
        {
            IsLoading = true;

            var result = await Task.Run(() =>
            {
                if (Filtre is not null)
                {
                    // The cache is used only when the filter does not refresh automatically and
                    // local data exists; otherwise a sync runs first.
                    bool useCache = !Filtre.RaffraichirAutomatiquement && DomainObjectFactory.HaveLocalData(Filtre);

                    if (!useCache)
                        SyncCompteursFiltre();
                }

                var result = new List<CompteurModel>();

                // Reads the filter's objects from the offline store even when the sync was skipped
                // for lack of connection.
                var compteurDO = DataManager.Offline.GetObjects<DomainObject>(Filtre);

                result.AddRange(BuildCompteursData(compteurDO));
                // This path adds no free-reading rows.
                result.Sort((x, y) => x.Title.CompareTo(y.Title));

                return result;
            });

            OfficialDataSource = new Common.ObservableCollectionFast<CompteurModel>(result);
            CompteursDataSource = new Common.ObservableCollectionFast<CompteurModel>(result);
            DataSourceEmpty = CompteursDataSource.Count == 0;

            Search();

            IsLoading = false;
        }

        private void SyncCompteursFiltre()
        {
            // Without a connection, an information toast is shown and the caller continues with
            // whatever local data exists.
            if (!service.EvrenixServices.CanConnect)
            {
                _ = Toast.Show(EBadge.Information, $"{connexion_impossible.UpperFirstChar()} : {attention_filtre_non_ajour.UpperFirstChar()}");
                return;
            }

            service.EvrenixServices.Execute(()
                => Sync.Engine.SyncFiltre(Filtre),
                true,
                true);

            // Signals synchronisation completion after the filter sync returns.
            Sync.Engine.RaiseSynchroEvent(-1, string.Empty, string.Empty, SynchroEventArgs.EState.Complete, true);
        }

        #endregion


        #region Recherche

        /// <summary>
        /// Méthode SearchCompteur
        /// </summary>
        private bool SearchCompteur(CompteurModel model, string searchR)
        {
            // Returns true at the first field containing the normalised text, checked in order:
            // Id, title, previous-reading label, previous value text, formatted reading date; each
            // field goes through ToSearchString like the search text.
            if (model is null)
                return false;

            if (model.Persistent?.Id?.ToSearchString().Contains(searchR) ?? false)
            {
                return true;
            }
            else if (model.Title.ToSearchString().Contains(searchR))
            {
                return true;
            }
            else if (model.InfosRelevePrecedent.ToSearchString().Contains(searchR))
            {
                return true;
            }
            else if (model.InfosValeurRelevePrecedent.ToSearchString().Contains(searchR))
            {
                return true;
            }
            else if (EvrenixUtils.DateTimeToString(model.DateHeureReleve).ToSearchString().Contains(searchR))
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
            // Lower-cased here and normalised again by ToSearchString inside the Where clause.
            string searchContent = SearchText.ToLowerInvariant();

            IEnumerable<CompteurModel> query = OfficialDataSource;

            // Queries are deferred until the main-thread callback, so cancelling here makes a
            // still-pending earlier callback throw and drop its result.
            if (_isSearchRunning)
            {
                _tokenSource.Cancel();
                _tokenSource = new CancellationTokenSource();
            }

            if (!string.IsNullOrEmpty(searchContent))
            {
                _isSearchRunning = true;

                // Filters in parallel and orders by Libelle, not by the Title used when loading.
                query = OfficialDataSource.AsParallel()
                    .WithCancellation(_tokenSource.Token)
                    .Where(x => SearchCompteur(x, searchContent.ToSearchString()))
                    .OrderBy(x => x.Libelle);
            }
            else
            {
                // An empty search still rebuilds the list, restoring every row in Libelle order.
                query = OfficialDataSource.AsParallel()
                    .WithCancellation(_tokenSource.Token)
                    .OrderBy(x => x.Libelle);
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // ToList is the point where the parallel query actually runs, here on the main
                    // thread.
                    CompteursDataSource = new Common.ObservableCollectionFast<CompteurModel>(query.ToList());
                    RaisePropertyChange(nameof(DataSourceEmpty));
                }
                catch (OperationCanceledException)
                {
                    // A newer Search cancelled this query's token; its result is dropped and the
                    // newer callback supplies the list.
                    Console.WriteLine("Caught cancellation exception");
                }
            });
        }

        #endregion


        /// <summary>
        /// Builds one row per latest free reading, skipping readings without a ProprieteDesc; Tag
        /// is set for OpenCompteur lookup, and rows are not swipable, so no new reading can be
        /// started from them.
        /// </summary>
        public List<CompteurModel> BuildRelevesLibreData(List<HistoriqueCompteurMesure> compteurs)
        {
            List<CompteurModel> result = new List<CompteurModel>();

            foreach (HistoriqueCompteurMesure item in compteurs)
            {
                if (item.ProprieteDesc is null)
                    continue;

                CompteurModel compteurModel = new CompteurModel
                {
                    Persistent = item.ProprieteDesc,
                    Tag = item.ProprieteDesc.Id,
                    Title = item.Title(true),
                    IconeName = "releves_libres.png",
                    IsReleveLibre = true,
                    IsSwipable = false,
                };

                // The value text uses ValeurInfos when the reading was done, otherwise the
                // no-value text.
                string infosDernierReleve = item.ReleveFait ? $"{valeur_lue.UpperFirstChar()} {item.ValeurInfos(false, false, false)}" : pas_valeur_relevee.UpperFirstChar();

                // A DateTime.MinValue date means no reading, giving empty value text and, below,
                // no previous-reading label.
                compteurModel.InfosValeurRelevePrecedent = item.DateHeure != DateTime.MinValue ? infosDernierReleve : string.Empty;

                compteurModel.DateHeureReleve = item.DateHeure;
                if (!string.IsNullOrEmpty(compteurModel.InfosValeurRelevePrecedent))
                {
                    compteurModel.InfosRelevePrecedent = releve_precedent.UpperFirstChar();
                }

                result.Add(compteurModel);
            }

            return result;
        }

        /// <summary>
        /// The new-reading right is checked once for the whole list and becomes IsSwipable on every
        /// meter row.
        /// </summary>
        public List<CompteurModel> BuildCompteursData(List<DomainObject> compteurs)
        {
            var autAjoutReleve = DroitManager.Authorized("releveCompteur.nouveau", "compteurMesure");
            var tempData = new List<CompteurModel>();

            // The foreach casts every element to dao.CompteurMesure; null entries are skipped
            // below.
            foreach (dao.CompteurMesure item in compteurs)
            {
                if (item is null)
                    continue;

                string clientLabel = "";

                if (item.ElementParc is not null)
                {
                    // Libelle alone, or Libelle with an upper-case first letter followed by the
                    // Appellation in brackets; e.g. "pompe" and "P1" give "Pompe (P1)".
                    clientLabel += string.IsNullOrEmpty(item.ElementParc.Appellation) ? item.ElementParc.Libelle : $"{item.ElementParc.Libelle.UpperFirstChar()} ({item.ElementParc.Appellation})";
                }

                var compteurModel = new CompteurModel
                {
                    Persistent = item,
                    ShapeType = item.ShapeType,
                    Tag = item.GetUniqueId(),
                    Title = item.Libelle,
                    Client = clientLabel,
                    IconeParc = ParcFactory.GetIconeParc(item.ElementParc),
                    DateHeureReleve = item.DateHeureReleve,
                    IconeName = "compteurBleu.png",
                    IsReleveLibre = false,
                    InfosRelevePrecedent = string.Empty,
                    IsSwipable = autAjoutReleve,
                };

                // Added before its text is filled; the branches below complete the same object.
                tempData.Add(compteurModel);

                // A meter with no type is handled as a counter.
                if (item.TypeCompteur is null || item.TypeCompteur.Code == Referentiel.CodeLibelles.TypeCompteur.CodeCompteur)
                {
                    string infosDernierReleve = EvrenixUtils.DecimalTostring(item.ValeurLue, 4, true, 2);
                    string infosUniteDernierReleve = item.UniteComptageMesureLibelle;

                    compteurModel.InfosValeurRelevePrecedent = item.DateHeureReleve != DateTime.MinValue ? $"{valeur_lue.UpperFirstChar()} {infosDernierReleve} {infosUniteDernierReleve}" : string.Empty;
                    if (!string.IsNullOrEmpty(compteurModel.InfosValeurRelevePrecedent))
                    {
                        // Appends the last nature's Libelle when one is known.
                        compteurModel.InfosRelevePrecedent = $"{releve_precedent.UpperFirstChar()}{(item.DerniereNatureRelevee is not null ? $" {item.DerniereNatureRelevee.Libelle}" : string.Empty)}";
                    }
                }
                else if (item.TypeCompteur.Code == Referentiel.CodeLibelles.TypeCompteur.CodeMesure)
                {
                    compteurModel.InfosValeurRelevePrecedent = item.DateHeureReleve != DateTime.MinValue ? $"{valeur_lue.UpperFirstChar()} {EvrenixUtils.DecimalTostring(item.ValeurLue, 4, true, 2)} {item.UniteComptageMesureLibelle}" : string.Empty;
                    if (!string.IsNullOrEmpty(compteurModel.InfosValeurRelevePrecedent))
                    {
                        compteurModel.InfosRelevePrecedent = $"{mesure_precedent.UpperFirstChar()}{(item.DerniereNatureRelevee is not null ? $" {item.DerniereNatureRelevee.Libelle}" : string.Empty)}";
                    }
                }
                else if (item.TypeCompteur.Code == Referentiel.CodeLibelles.TypeCompteur.CodeEtat)
                {
                    // For state meters, a read value of 0 shows the "non" text and any other value
                    // the "oui" text.
                    string infosDernierReleve = item.ValeurLue == 0 ? non.UpperFirstChar() : oui.UpperFirstChar();

                    compteurModel.InfosValeurRelevePrecedent = item.DateHeureReleve != DateTime.MinValue ? $"{valeur_lue.UpperFirstChar()} {infosDernierReleve}" : string.Empty;
                    if (!string.IsNullOrEmpty(compteurModel.InfosValeurRelevePrecedent))
                    {
                        compteurModel.InfosRelevePrecedent = $"{etat_precedent.UpperFirstChar()}{(item.DerniereNatureRelevee is not null ? $" {item.DerniereNatureRelevee.Libelle}" : string.Empty)}";
                    }
                }
            }

            return tempData;
        }

        #endregion
    }
}
