using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using core;
using dao;
using data;
using service;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.Parc;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention;
using evrenix.mobility.Touch.ViewModels.Devis;
using evrenix.mobility.Touch.ViewModels.Fourniture;
using evrenix.mobility.Touch.ViewModels.Intervention;
using evrenix.mobility.Touch.ViewModels.Journal;
using evrenix.mobility.Touch.ViewModels.Parc;
using evrenix.mobility.Touch.ViewModels.ReceptionAchat;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Dashboard
{
    /// <summary>
    /// Home page after sign-in: the user, the tiles the user may open, the saved filters of the
    /// summary (bookmarked ones as shortcuts), the on-call periods under way, and logout.
    /// </summary>
    public class DashboardViewModel : ViewModelBase
    {
        /// <summary>
        /// Names of the tile views of the detail page, in their default order.
        /// </summary>
        public static readonly string[] TUILES_IDS = { "tuileAgenda", "tuileParc", "tuileFournitures", "tuileArticles", "tuileDevis", "tuileBonLivraisons" };

        /// <summary>
        /// Names of fixed shortcut views of the detail page; the shortcuts shown are the
        /// bookmarked filters, so none is fixed.
        /// </summary>
        public static readonly string[] SHORTCUTS_IDS = new string[0];

        private string _utilisateur = "";
        public string Utilisateur
        {
            get => _utilisateur;
            set => SetProperty(ref _utilisateur, value);
        }

        public bool AfficherTuileAgendaPlanification { get; private set; }
        public bool AfficherTuileParc { get; private set; }
        public bool AfficherTuileFourniture { get; private set; }
        public bool AfficherTuileArticle { get; private set; }
        public bool AfficherTuileDevis { get; private set; }
        public bool AfficherTuileBonLivraison { get; private set; }

        private bool _tuiles;
        /// <summary>
        /// Raised each time the AfficherTuile* flags are computed again.
        /// </summary>
        public bool Tuiles
        {
            get => _tuiles;
            set => SetProperty(ref _tuiles, value);
        }

        private List<(string, int)> _tuilesCollection = new List<(string, int)>();
        /// <summary>
        /// The tiles shown: view name and position.
        /// </summary>
        public List<(string, int)> TuilesCollection
        {
            get => _tuilesCollection;
            set => SetProperty(ref _tuilesCollection, value);
        }

        private List<(string, int)> _shortcutsCollection = new List<(string, int)>();
        public List<(string, int)> ShortcutsCollection
        {
            get => _shortcutsCollection;
            set => SetProperty(ref _shortcutsCollection, value);
        }

        private ObservableCollectionFast<DashboardFiltreGroup> _recapitulatifData = new ObservableCollectionFast<DashboardFiltreGroup>();
        public ObservableCollectionFast<DashboardFiltreGroup> RecapitulatifData
        {
            get => _recapitulatifData;
            set => SetProperty(ref _recapitulatifData, value);
        }

        private ObservableCollectionFast<DashboardFiltreItem> _bookMarksDataSource = new ObservableCollectionFast<DashboardFiltreItem>();
        public ObservableCollectionFast<DashboardFiltreItem> BookMarksDataSource
        {
            get => _bookMarksDataSource;
            set => SetProperty(ref _bookMarksDataSource, value);
        }

        private List<PeriodeAstreinte> _astreintesEnCours = new List<PeriodeAstreinte>();
        public List<PeriodeAstreinte> AstreintesEnCours
        {
            get => _astreintesEnCours;
            set
            {
                SetProperty(ref _astreintesEnCours, value);
                RaisePropertyChange(nameof(AvecAstreinteEnCours));
            }
        }

        public bool AvecAstreinteEnCours => AstreintesEnCours != null && AstreintesEnCours.Count > 0;

        public ICommand OpenShorcutCommand { get; private set; }
        public ICommand BookMarkCommand { get; private set; }
        public ICommand OpenInformationCommand { get; private set; }
        public ICommand LogOutCommand { get; private set; }
        public ICommand OpenAgendaCommand { get; private set; }
        public ICommand OpenParcCommand { get; private set; }
        public ICommand OpenFournituresCommand { get; private set; }
        public ICommand OpenDevisCommand { get; private set; }
        public ICommand OpenReceptionCommand { get; private set; }
        public ICommand OpenAstreintesCommand { get; private set; }

        public DashboardViewModel() : base()
        {
            OpenShorcutCommand = new Command<DashboardFiltreItem>(OpenShortcut);
            BookMarkCommand = new Command<DashboardFiltreItem>(BookMark);
            OpenInformationCommand = new Command(() => AbstractAppManager.Instance.PresentContentPage<JournalViewModel>());
            LogOutCommand = new Command(Logout);
            OpenAgendaCommand = new Command(() => AbstractAppManager.Instance.PresentContentPage<AgendaViewModel>());
            OpenParcCommand = new Command(OpenParc);
            OpenFournituresCommand = new Command(() => AbstractAppManager.Instance.PresentContentPage<ListeFournitureDashboardViewModel>());
            OpenDevisCommand = new Command(() => AbstractAppManager.Instance.PresentContentPage<ListeDevisViewModel>(EModeListDevis.MesDevis, null));
            OpenReceptionCommand = new Command(() => AbstractAppManager.Instance.PresentContentPage<ListeLivraisonAchatViewModel>());
            OpenAstreintesCommand = new Command(() => AbstractAppManager.Instance.PresentContentPage<ListeInterventionAstreinteViewModel>(Trad.interventions_astreinte.UpperFirstChar(), null, null, null));
        }

        public override Task Init()
        {
            DashBoardFactory.Factory.MAJNotifications();
            Title = DashBoardFactory.Factory.Data.Title;
            Utilisateur = DashBoardFactory.Factory.Data.Utilisateur;

            AppManagerAccess.Manager.BackgroundWork(() =>
            {
                // First start: the reference data is pulled once when none is stored, before the
                // summary is read from it.
                if (!engine.Sync.Engine.Running && EvrenixServices.CanConnect && !DataManager.Offline.Has(nameof(CodeLibelle)))
                {
                    engine.Sync.Engine.SyncAll(true);
                }

                LoadRecapitulatif();
                LoadAstreintes();
            }, null);

            return base.Init();
        }

        /// <summary>
        /// A sync ended: the summary is read again, its counts and the filters its rows hand on.
        /// </summary>
        public override void NotifyStop()
        {
            AppManagerAccess.Manager.BackgroundWork(LoadRecapitulatif, null);
        }

        /// <summary>
        /// Agenda when the user has one, stock and equipment always, quotes and deliveries with
        /// the right to add their lines.
        /// </summary>
        public void LoadTuiles()
        {
            AfficherTuileAgendaPlanification = DashBoardFactory.Factory.Data.AvecAgenda;
            AfficherTuileParc = true;
            AfficherTuileFourniture = true;
            AfficherTuileArticle = true;
            AfficherTuileDevis = DroitManager.Authorized("ligneDevis.nouveau", "devis");
            AfficherTuileBonLivraison = DroitManager.Authorized("ligneLivraisonAchat.nouveau", "livraisonAchat");

            var flags = new[] { AfficherTuileAgendaPlanification, AfficherTuileParc, AfficherTuileFourniture, AfficherTuileArticle, AfficherTuileDevis, AfficherTuileBonLivraison };
            TuilesCollection = TUILES_IDS.Select((nom, position) => (nom, position)).Where(t => flags[t.position]).ToList();
            Tuiles = !Tuiles;
        }

        public void LoadShortcuts()
        {
            ShortcutsCollection = SHORTCUTS_IDS.Select((nom, position) => (nom, position)).ToList();
        }

        /// <summary>
        /// The summary filters grouped by category; the bookmarked ones also feed the shortcuts.
        /// </summary>
        private void LoadRecapitulatif()
        {
            // A reload keeps each row where it was shown: a sync stores the summary again, which
            // lists it in another order.
            var vus = RecapitulatifData.SelectMany(g => g).Select(i => i.Filtre.Id).ToList();
            List<Filtre> filtres = DataManager.AppData.GetFiltres().FindAll(f => f.Recapitulatif).OrderBy(f => vus.IndexOf(f.Id) is int i && i >= 0 ? i : int.MaxValue).ToList();
            var favoris = LireFavoris();

            var items = filtres.Select(f => new DashboardFiltreItem
            {
                Filtre = f,
                Model = new FiltreModel { Title = f.Libelle, Tag = f.Id, ShapeType = f.ShapeType, Categorie = f.Categorie },
                Favoris = favoris.Contains(f.Id)
            }).ToList();

            foreach (var item in items)
            {
                item.Model.NBLignes = DataManager.Offline.GetObjects<DomainObject>(item.Filtre).Count;
                item.SubTitle = item.Model.NBLignes.ToString();
            }

            var groupes = items.GroupBy(i => i.Model.Categorie ?? string.Empty).Select(g =>
            {
                var groupe = new DashboardFiltreGroup { Header = g.Key, Fixed = string.IsNullOrEmpty(g.Key) };
                groupe.AddRange(g);
                return groupe;
            }).ToList();

            var bookmarks = items.Where(i => i.Favoris).ToList();
            for (int i = 0; i < bookmarks.Count; i++)
            {
                bookmarks[i].Model.IsFirst = i == 0;
                bookmarks[i].Model.IsLast = i == bookmarks.Count - 1;
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                RecapitulatifData = new ObservableCollectionFast<DashboardFiltreGroup>(groupes);
                BookMarksDataSource = new ObservableCollectionFast<DashboardFiltreItem>(bookmarks);
            });
        }

        private void LoadAstreintes()
        {
            var user = engine.Sync.Engine.CurrentUser;
            var astreintes = user != null ? DashBoardFactory.Factory.RecupererAstreintes(user, true) : new List<PeriodeAstreinte>();
            MainThread.BeginInvokeOnMainThread(() => AstreintesEnCours = astreintes);
        }

        private const string FavorisKey = "dashboard.favoris";

        /// <summary>
        /// Ids of the bookmarked filters, kept in the application's properties.
        /// </summary>
        private static List<string> LireFavoris()
        {
            return Application.Current.Properties.TryGetValue(FavorisKey, out object value)
                ? (value as string ?? string.Empty).Split('|', StringSplitOptions.RemoveEmptyEntries).ToList()
                : new List<string>();
        }

        /// <summary>
        /// A long press adds the filter to the shortcuts, or takes it out.
        /// </summary>
        private void BookMark(DashboardFiltreItem item)
        {
            if (item?.Filtre == null) return;

            var favoris = LireFavoris();
            if (favoris.Remove(item.Filtre.Id) == false) favoris.Add(item.Filtre.Id);
            Application.Current.Properties[FavorisKey] = string.Join("|", favoris);
            Application.Current.SavePropertiesAsync();

            AppManagerAccess.Manager.BackgroundWork(LoadRecapitulatif, null);
        }

        /// <summary>
        /// Opens the list of the filter's requests, or of its interventions.
        /// </summary>
        private void OpenShortcut(DashboardFiltreItem item)
        {
            if (item?.Filtre == null) return;
            if (item.Filtre.ShapeType == nameof(dao.DemandeIntervention))
                AbstractAppManager.Instance.PresentContentPage<ListeDemandeInterventionViewModel>(item.Filtre.Id, item.Model.Title, item.Filtre, false);
            else
                AbstractAppManager.Instance.PresentContentPage<ListeInterventionViewModel>(EModeListIntervention.Recap, item.Model.Title, item.Filtre, null, null, false);
        }

        /// <summary>
        /// The equipment tree from its roots, only looked at: a tapped row opens its sheet.
        /// </summary>
        private void OpenParc()
        {
            ArboParcViewModel viewModel = new ArboParcViewModel();
            viewModel.Init(debutEcranV1V2: Trad.parc.UpperFirstChar());
            ArboParcView view = new ArboParcView { BindingContext = viewModel };
            MainThread.BeginInvokeOnMainThread(() => App.CurrentPage.Navigation.PushAsync(view));
        }

        private async void Logout()
        {
            await Task.Run(() =>
            {
                AppManagerAccess.Manager.Logout();
                MainThread.BeginInvokeOnMainThread(() => Navigation.PopToRootAsync(true));
            });
        }
    }

    /// <summary>
    /// One saved filter of the summary: its model, its row count as subtitle, bookmarked or not.
    /// </summary>
    public class DashboardFiltreItem
    {
        public Filtre Filtre { get; set; }
        public FiltreModel Model { get; set; }
        public string SubTitle { get; set; }
        public bool Favoris { get; set; }
    }

    /// <summary>
    /// The filters of one category; the group without category stays fixed at the top.
    /// </summary>
    public class DashboardFiltreGroup : List<DashboardFiltreItem>
    {
        public string Header { get; set; }
        public bool Fixed { get; set; }
    }
}
