/*
 * Runs the intervention sheet screen. Init points the shared ParcFactory, InterventionFactory and
 * ReleveCompteurFactory at the current Entity, builds the form and dashboard view models, and
 * starts several background loads (Task.Run). Each load hands its result to the main thread
 * through a property setter or RaisePropertyChange. The menus are rebuilt from the workflow action
 * list held in _actions, from DroitManager rights and from configuration keys. Status changes,
 * signature and scan-to-finish all go through FormInterventionViewModel.Submit after setting
 * ModeCompteRendu and ActionCodeStatut, so the form must be loaded first. RefreshView re-reads the
 * offline copy and rebuilds the edit model and menus, while the MessagingCenter handlers
 * "formModified" and "refreshPointages" keep the text and time-entry actions current.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewForms.Achat.FormSortieStock;
using evrenix.mobility.Touch.ViewForms.Agenda;
using evrenix.mobility.Touch.ViewForms.Article;
using evrenix.mobility.Touch.ViewForms.Intervention;
using evrenix.mobility.Touch.ViewForms.Intervention.Modals;
using evrenix.mobility.Touch.ViewForms.OperationMaintenance;
using evrenix.mobility.Touch.ViewForms.Parc;
using evrenix.mobility.Touch.ViewForms.Pointage;
using evrenix.mobility.Touch.ViewModels.Achat;
using evrenix.mobility.Touch.ViewModels.Agenda;
using evrenix.mobility.Touch.ViewModels.Article;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Document;
using evrenix.mobility.Touch.ViewModels.Parc;
using evrenix.mobility.Touch.ViewModels.Pointage;
using core;
using dao;
using data;
using service;
using tools;
using ZXing.Net.Mobile.Forms;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using AsyncAwaitBestPractices.MVVM;
using Acr.UserDialogs;
using System.Windows.Input;
using evrenix.mobility.Touch.ViewForms.Releve;
using evrenix.mobility.Touch.ViewForms.Fourniture;
using evrenix.mobility.Touch.ViewModels.Fourniture;
using evrenix.mobility.Touch.ViewForms.Facturation;
using evrenix.mobility.Touch.ViewModels.Facturation;
using evrenix.mobility.Touch.ViewForms.Document;
using Syncfusion.Pdf;
using System.Text.RegularExpressions;
using evrenix.mobility.Touch.ViewModels.Releve;
using Microsoft.AppCenter.Crashes;
using evrenix.mobility.UIKit.Dialogs;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    using Etablissement = dao.Etablissement;
    using CodeLibelle = dao.CodeLibelle;
    using LigneDepense = dao.LigneDepense;
    /// <summary>
    /// Entity, PointageAssocie, ReadOnly, ListMenu, IsMenuOpen and the photo, signature and pause
    /// commands used below are not declared in this class; they come from the InterventionViewModel
    /// chain. The constructor registers this instance as InstanceInterventionViewModel, and the
    /// form and dashboard view models receive that reference.
    /// </summary>
    public class FicheInterventionViewModel : InterventionViewModel
    {
        #region Propriétés

        /// <summary>
        /// Built by LoadFormulaireIntervention on a background thread and null until that task
        /// ends. ChangeInterventionStatus, ContinuerSignature, ChangeParc and ScanParcToFinish read
        /// it directly, so they expect Init to have run and the form load to have finished.
        /// </summary>
        public FormInterventionViewModel FormInterventionViewModel { get; private set; }

        /// <summary>
        /// Replaced by a new instance each time LoadDetailIntervention runs; the view learns of the
        /// swap through the RaisePropertyChange queued on the main thread.
        /// </summary>
        public DetailInterventionsViewModel DetailInterventionsViewModel { get; private set; }

        /// <summary>
        /// The plus menu, the photo menu and the main menu are kept mutually exclusive by the
        /// setters of MenuPlusIsOpen, MenuPhotoIsOpen and MenuVisible. Opening one closes the other
        /// two, and closing one leaves the others as they are.
        /// </summary>
        private bool _menuPlusIsOpen = false;

        private bool _menuPhotoIsOpen = false;

        private bool _menuVisible = false;

        private bool _menuButtonIsVisible = true;

        private bool _menuQRCodeIsVisible = true;

        private bool _menuSearchIsVisible = false;

        private bool _menuRefreshIsVisible = true;

        /// <summary>
        /// Both contextual sources are swapped for new collections by LoadMenuBoutonsContextuels on
        /// the main thread rather than edited in place, so a binding sees a single property change
        /// per rebuild.
        /// </summary>
        private ObservableCollectionFast<ModelCommand> _menuContextualPhotosSource = new ObservableCollectionFast<ModelCommand>();

        private ObservableCollectionFast<ModelCommand> _menuContextualPlusSource = new ObservableCollectionFast<ModelCommand>();

        /// <summary>
        /// Refilled by LoadStatus from InterventionFactory for the current Entity. Signer filters
        /// this list down to the completed statuses to build its action sheet.
        /// </summary>
        public List<ModelItem> DataSourceStatutsInterventions { get; private set; } = new List<ModelItem>();

        public List<ModelItem> DataSourceStatutsTaches { get; private set; } = new List<ModelItem>();

        /// <summary>
        /// Rebuilt by PrepareEditModel from up to four configuration entries. LoadMenuList adds one
        /// menu line for each entry, wired to ActionComplementairesCommand with the model itself as
        /// parameter.
        /// </summary>
        public List<ActionComplementaireModel> ActionComplementaires { get; private set; } = new List<ActionComplementaireModel>();

        /// <summary>
        /// Filled by LoadNumerosDemandeur with at most one entry per phone type. Title holds the
        /// label and the number for display, and SubTitle holds only the number that
        /// ContactDemandeur dials.
        /// </summary>
        public List<ModelItem> NumerosDemandeur { get; private set; } = new List<ModelItem>();

        /// <summary>
        /// Interventions in the offline store whose InterventionPrecedente points at this one,
        /// loaded by LoadItvSuivantes. An empty list hides the button through
        /// IsItvSuivantesVisible.
        /// </summary>
        public List<dao.Intervention> ItvSuivantes { get; private set; } = new List<dao.Intervention>();

        /// <summary>
        /// Repairable items under the intervention's equipment, filled by LoadReparables just
        /// before EnvoyerReparableEnAtelier builds its selection list from it.
        /// </summary>
        public List<ElementParc> ListReparables { get; private set; } = new List<ElementParc>();

        private string _subtitlePointage = "";

        private string _subtitleGeopositionnements = "";

        private bool _isFournituresVisible = false;

        private bool _isPointagesVisible = false;

        private bool _isGeopositionnementsVisible = false;

        private bool _isPrimesVisible = false;

        private bool _isDocumentsVisible = false;

        private bool _isRapportRelevesVisible = false;

        private bool _isFacturationVisible = false;

        private bool _scanButtonVisible = false;

        /// <summary>
        /// Safety instructions shown on the sheet. LoadConsignesIntervention replaces the whole
        /// collection on the main thread once it has gathered every item.
        /// </summary>
        private ObservableCollectionFast<ModelItem> _consignesIntervention = new ObservableCollectionFast<ModelItem>();

        private bool _isVisibleBadgePanier = false;

        /// <summary>
        /// The workflow actions allowed on the time entry. Null means none, and Actions then
        /// returns an empty array. PrepareEditModel and the "refreshPointages" handler reset it to
        /// null before calling AllowActions, so the list is replaced rather than added to.
        /// </summary>
        private List<string> _actions = null;

        private string _autreReleves = "";

        /// <summary>
        /// Re-entrance guard for RefreshView. A call made while a refresh is still inside its try
        /// block returns at once without doing any work.
        /// </summary>
        private bool refreshing = false;
        /// <summary>
        /// Copied from Entity in BindToView and again after a successful scan in ControlTAG.
        /// ControlTAG only opens the scanner when the QR code is mandatory and no scan has been
        /// made yet.
        /// </summary>
        private bool _qrCodeObligatoire = false;
        private bool _scanneEffectue = false;

        public bool QrCodeObligatoire { get => _qrCodeObligatoire; set => SetProperty(ref _qrCodeObligatoire, value); }
        public bool ScanneEffectue { get => _scanneEffectue; set => SetProperty(ref _scanneEffectue, value); }
        /// <summary>
        /// Store destinations for repairable items, loaded by LoadMagasins.
        /// EnvoyerReparableEnMagasin turns them into ListDestinationsReparableModelItem, clearing
        /// that same list instance first.
        /// </summary>
        public List<ElementParc> ListDestinationsReparable { get; private set; } = new List<ElementParc>();

        public List<ModelItem> ListDestinationsReparableModelItem { get; private set; } = new List<ModelItem>();
        public bool IsFournituresVisible
        {
            get
            {
                return _isFournituresVisible;
            }

            set
            {
                SetProperty(ref _isFournituresVisible, value);
            }
        }

        public bool IsRapportRelevesVisibles
        {
            get
            {
                return _isRapportRelevesVisible;
            }

            set
            {
                SetProperty(ref _isRapportRelevesVisible, value);
            }
        }

        public bool IsFacturationVisibles
        {
            get
            {
                return _isFacturationVisible;
            }

            set
            {
                SetProperty(ref _isFacturationVisible, value);
            }
        }

        public bool IsPointageVisibles
        {
            get
            {
                return _isPointagesVisible;
            }

            set
            {
                SetProperty(ref _isPointagesVisible, value);
            }
        }

        public bool IsGeopositionnementsVisibles
        {
            get
            {
                return _isGeopositionnementsVisible;
            }

            set
            {
                SetProperty(ref _isGeopositionnementsVisible, value);
            }
        }

        public bool IsPrimesVisibles
        {
            get
            {
                return _isPrimesVisible;
            }

            set
            {
                SetProperty(ref _isPrimesVisible, value);
            }
        }

        public bool IsDocumentsVisibles
        {
            get
            {
                return _isDocumentsVisible;
            }

            set
            {
                SetProperty(ref _isDocumentsVisible, value);
            }
        }

        /// <summary>
        /// Computed on each read. LoadNumerosDemandeur raises it once the numbers are in, because
        /// the list is filled in place and raises no change of its own.
        /// </summary>
        public bool IsDemandeurVisible
        {
            get
            {
                return NumerosDemandeur != null
                    && NumerosDemandeur.Count > 0;
            }
        }

        public string DemandeurNomComplet
        {
            get
            {
                return Entity?.Demandeur?.NomComplet ?? string.Empty;
            }
        }

        public bool IsItvSuivantesVisible
        {
            get => ItvSuivantes != null
                && ItvSuivantes.Count > 0 ;
        }

        /// <summary>
        /// True when the entity names a previous intervention. ItvPrecedenteCommand opens that id,
        /// and LoadItvSuivantes raises this property after its load.
        /// </summary>
        public bool IsItvPrecedenteVisible
        {
            get => Entity?.InterventionPrecedenteId != null;
        }

        /// <summary>
        /// Setting the main menu visible closes the plus and photo menus first, so only one of the
        /// three panels is open at a time. Setting it to false changes only this flag.
        /// </summary>
        public bool MenuVisible
        {
            get
            {
                return _menuVisible;
            }
            set
            {
                if (value)
                {
                    MenuPlusIsOpen = false;
                    MenuPhotoIsOpen = false;
                }

                SetProperty(ref _menuVisible, value);
            }
        }

        public string SubtitlePointage
        {
            get
            {
                return _subtitlePointage;
            }
            set
            {
                SetProperty(ref _subtitlePointage, value);
            }
        }

        public string SubtitleGeopositionnements
        {
            get
            {
                return _subtitleGeopositionnements;
            }
            set
            {
                SetProperty(ref _subtitleGeopositionnements, value);
            }
        }

        /// <summary>
        /// Reads the equipment from the offline store on every get instead of using Entity.Parc, so
        /// it reflects whatever was last stored, including the running rate. It returns the
        /// factory's stopped-equipment label when TauxMarche is 0 or when the intervention carries
        /// AlerteArret. Otherwise, or when the equipment is not in the store, it returns an empty
        /// string. RefreshParc raises it.
        /// </summary>
        public string AlerteArretParc
        {
            get
            {
                //Recherche de la dernière activité de l'équipement
                if (Entity?.Parc?.Id != null)
                {
                    ElementParc operationsParc = DataManager.Offline.GetObject<ElementParc>(nameof(ElementParc), Entity.Parc.Id);

                    if (operationsParc != null
                        && (operationsParc.TauxMarche == 0 || Entity.AlerteArret))
                    {
                        return ParcFactory.Factory.GetLibelleParcArret(operationsParc);
                    }
                }

                return string.Empty;
            }
        }

        public bool IsVisibleBadgePanier
        {
            get => _isVisibleBadgePanier;
            set => SetProperty(ref _isVisibleBadgePanier, value);
        }

        /// <summary>
        /// Queries the report-type code list each time it is read; nothing is cached here.
        /// </summary>
        public List<CodeLibelle> DataSourceRapportReleves
        {
            get
            {
                return engine.Sync.GetCodesLibelle(SCodeClasse.CL_TYPE_RAPPORT_RELEVE);
            }
        }

        public bool MenuButtonIsVisible
        {
            get => _menuButtonIsVisible;
            set => SetProperty(ref _menuButtonIsVisible, value);
        }

        public bool MenuQRCodeIsVisible
        {
            get => _menuQRCodeIsVisible;
            set => SetProperty(ref _menuQRCodeIsVisible, value);
        }

        public bool MenuSearchIsVisible
        {
            get => _menuSearchIsVisible;
            set => SetProperty(ref _menuSearchIsVisible, value);
        }

        public bool MenuRefreshIsVisible
        {
            get => _menuRefreshIsVisible;
            set => SetProperty(ref _menuRefreshIsVisible, value);
        }

        public ObservableCollectionFast<ModelCommand> MenuContextualPhotoSource
        {
            get => _menuContextualPhotosSource;
            set => SetProperty(ref _menuContextualPhotosSource, value);
        }

        public ObservableCollectionFast<ModelCommand> MenuContextualPlusSource
        {
            get => _menuContextualPlusSource;
            set => SetProperty(ref _menuContextualPlusSource, value);
        }

        /// <summary>
        /// The flag is stored before the other menus are closed. Trace for true: photo becomes
        /// true, then MenuPlusIsOpen = false runs its own setter, which sets IsMenuOpen to false.
        /// MenuVisible = false follows, and the last line sets IsMenuOpen back to true. So
        /// IsMenuOpen ends up matching the value given here.
        /// </summary>
        public bool MenuPhotoIsOpen
        {
            get
            {
                return _menuPhotoIsOpen;
            }
            set
            {
                SetProperty(ref _menuPhotoIsOpen, value);
                if (value)
                {
                    MenuPlusIsOpen = false;
                    MenuVisible = false;
                }
                RaisePropertyChange(nameof(MenuIsOpen));
                IsMenuOpen = value;
            }
        }

        /// <summary>
        /// Unlike the photo setter, the other menus are closed before this flag is stored. Setting
        /// MenuPhotoIsOpen = false inside that step triggers its own RaisePropertyChange and
        /// IsMenuOpen update, and the last line then sets IsMenuOpen to this menu's value.
        /// </summary>
        public bool MenuPlusIsOpen
        {
            get
            {
                return _menuPlusIsOpen;
            }
            set
            {
                if (value)
                {
                    MenuPhotoIsOpen = false;
                    MenuVisible = false;
                }
                SetProperty(ref _menuPlusIsOpen, value);
                RaisePropertyChange(nameof(MenuIsOpen));
                IsMenuOpen = value;
            }
        }

        /// <summary>
        /// Computed from the three local menu flags and the inherited ContextualMenuIsOpen. The
        /// menu setters and HideMenu raise it by name because it has no backing field.
        /// </summary>
        public bool MenuIsOpen
        {
            get
            {
                return MenuPlusIsOpen || MenuPhotoIsOpen || MenuVisible || ContextualMenuIsOpen;
            }
        }

        /// <summary>
        /// Shows the number only for an intervention that is not ToCreate and whose unique id has
        /// no "-"; any other id gets the not-synchronised label. Example: id 1234 gives the num
        /// prefix followed by 1234. When Entity is null, both null-propagated comparisons are
        /// false, which also gives the not-synchronised label.
        /// </summary>
        public string NumeroIntervention
        {
            get
            {
                return Entity?.ToCreate == false && Entity?.GetUniqueId()?.Contains("-") == false
                    ? $"{StringExtensions.UpperFirstChar(Trad.num)}{Entity?.GetUniqueId()}"
                    : StringExtensions.UpperFirstChar(Trad.non_synchronise);
            }
        }

        public bool ScanButtonVisible
        {
            get => _scanButtonVisible;
            set => SetProperty(ref _scanButtonVisible, value);
        }

        public ObservableCollectionFast<ModelItem> ConsignesIntervention
        {
            get => _consignesIntervention;
            set => SetProperty(ref _consignesIntervention, value);
        }

        /// <summary>
        /// Returns a new array on each read, so callers such as LoadMenuList cannot change _actions
        /// through it.
        /// </summary>
        public string[] Actions
        {
            get => _actions == null ? new string[] {} : _actions.ToArray();
        }

        /// <summary>
        /// Appends without removing duplicates; callers that need a fresh set assign null to
        /// _actions first. A null argument makes List.AddRange throw an ArgumentNullException.
        /// </summary>
        public void AllowActions(IList<string> actions)
        {
            if (_actions == null)
            {
                _actions = new List<string>();
            }

            _actions.AddRange(actions);
        }

        /// <summary>
        /// List.Remove drops only the first occurrence of each name, so an action that AllowActions
        /// added twice stays allowed once. With _actions null there is nothing to block and the
        /// call does nothing.
        /// </summary>
        public void BlockActions(IList<string> actions)
        {
            if (_actions != null)
            {
                foreach (string action in actions)
                {
                    _actions.Remove(action);
                }
            }
        }

        public string AutreReleves
        {
            get => _autreReleves;
            set => SetProperty(ref _autreReleves, value);
        }
        #endregion

        #region Commandes

        public ICommand OpenParcCommand { get; set; }

        public ICommand OpenFournituresCommand { get; set; }

        public ICommand OpenPointagesCommand { get; set; }

        public ICommand OpenGeopositionnementsCommand { get; set; }

        public ICommand OpenElementsPayesCommand { get; set; }

        public ICommand OpenDocumentsCommand { get; set; }

        public ICommand OpenFacturationCommand { get; set; }

        public ICommand OpenRapportsRelevesCommand { get; set; }

        public ICommand PreciseParcCommand { get; protected set; }

        public ICommand PlanificationCommand { get; set; }

        public ICommand AbandonCommand { get; set; }

        public ICommand RealiserCommand { get; set; }

        public ICommand AddNewPointageCommand { get; protected set; }

        public ICommand AddRessourceMaterielleCommand { get; protected set; }

        public ICommand AddPrimeCommand { get; protected set; }

        public ICommand DemandeArticleCommand { get; set; }

        public ICommand SortirArticleCommand { get; set; }

        public ICommand AchatArticleCommand { get; set; }

        public ICommand RapportReleveCommand { get; set; }

        public ICommand EnvoyerReparableAtelierCommand { get; set; }

        public ICommand EnvoyerReparableMagasinCommand { get; set; }

        public ICommand RefreshViewCommand { get; set; }

        public ICommand ContactDemandeurCommand { get; set; }

        public ICommand SuiteADonnerCommand { get; protected set; }

        public ICommand ControlTAGCommand { get; protected set; }

        public ICommand ItvSuivantesCommand { get; protected set; }

        public ICommand ItvPrecedenteCommand { get; protected set; }

        #endregion

        /// <summary>
        /// Registers itself as the shared InstanceInterventionViewModel before wiring the commands.
        /// Only ActionPointageCommand is asynchronous (AsyncCommand); the others are plain Xamarin
        /// commands that start async void methods.
        /// </summary>
        public FicheInterventionViewModel() : base()
        {
            InstanceInterventionViewModel = this;

            OpenParcCommand = new Command(OpenParc);
            OpenFournituresCommand = new Command(OpenFournitures);
            OpenPointagesCommand = new Command(OpenPointages);
            OpenGeopositionnementsCommand = new Command(OpenGeopositionnements);
            OpenElementsPayesCommand = new Command(OpenElementsPayes);
            OpenDocumentsCommand = new Command(OpenDocuments);
            OpenFacturationCommand = new Command(OpenFacturation);
            OpenRapportsRelevesCommand = new Command(OpenRapportsReleves);
            PreciseParcCommand = new Command(() => ChangeParc());
            PlanificationCommand = new Command(Planification);
            RealiserCommand = new Command<ActionPointageParametre>(Realiser);
            AddNewPointageCommand = new Command(AddNewPointage);
            AchatArticleCommand = new Command(AchatArticle);
            AddRessourceMaterielleCommand = new Command(AddRessourceMaterielle);
            AddPrimeCommand = new Command(AddPrime);
            RapportReleveCommand = new Command(AddRapportReleve);
            SortirArticleCommand = new Command(SortirArticle);
            DemandeArticleCommand = new Command(DemandeArticle);
            ActionComplementairesCommand = new Command<ActionComplementaireModel>(ActionComplementairesClicked);
            ActionPointageCommand = new AsyncCommand<ActionPointageParametre>(ActionPointage);
            RefreshCommand = new Command(Refresh);
            RefreshViewCommand = new Command(() => RefreshView(false));
            AbandonCommand = new Command(Abandon);
            ContactDemandeurCommand = new Command(ContactDemandeur);
            SuiteADonnerCommand = new Command(() => SuiteADonner());
            ControlTAGCommand = new Command(() => ControlTAG());
            ItvSuivantesCommand = new Command(OpenItvSuivantes);
            // The previous intervention id is read when the command runs, not when it is built, so
            // it follows later changes to Entity. The button is only shown when
            // IsItvPrecedenteVisible is true.
            ItvPrecedenteCommand = new Command(() => InterventionUtils.Edit(Entity.InterventionPrecedenteId, true));

            EnvoyerReparableAtelierCommand = new Command(EnvoyerReparableEnAtelier);
            EnvoyerReparableMagasinCommand = new Command(EnvoyerReparableEnMagasin);
        }

        /// <summary>
        /// Méthode d'initialisation de la fiche d'intervention
        /// </summary>
        /// <param name="intervention"></param>
        /// <param name="pointage"></param>
        public override Task Init(dao.Intervention intervention, LigneDepense pointage, bool isScanParcToFinish)
        {
            // The base always receives false for the scan-to-finish flag, so that flow runs only
            // through ScanParcToFinish below, after the form exists. The task returned to the
            // caller is the base's alone; the form, dashboard, badge and page loads are not part
            // of it.
            Task task = base.Init(intervention, pointage, false);

            Task formulaire = Task.CompletedTask;
            // The form is built only once per view model. A later Init keeps the existing form,
            // and formulaire stays a completed task.
            if (FormInterventionViewModel == null)
            {
                formulaire = LoadFormulaireIntervention();
            }

            LoadDetailIntervention();

            ParcFactory.Factory.Persistent = Entity?.Parc;  //#37020 pour avoir la localisation en mode local

            ParcFactory.Factory.CodeParc = Entity?.CodeParc ?? string.Empty;  //#37020 pour avoir la localisation en mode local

            ParcFactory.Factory.Adresse = Entity?.Adresse; //#40830 pour avoir la localisation en mode local

            // The badge, the equipment running rate and the page data load in the background. The
            // factories are set right after these calls, and PreparePage follows them.
            LoadPanierBadge();

            LoadMarcheArret();

            // InterventionFactory and ReleveCompteurFactory are shared state, and the loaders
            // started from PreparePage call InterventionFactory methods, so they are pointed at
            // this sheet's entity before PreparePage runs.
            InterventionFactory.Factory.Persistent = Entity;

            ReleveCompteurFactory.Factory.Persistent = Entity;

            InstanceInterventionViewModel.PointageAssocie = PointageAssocie;

            if (Entity != null)
            {
                // A new intervention, or one whose id contains "-", gets the generic title; any
                // other gets the num prefix plus its id, the same rule as NumeroIntervention.
                Title = Entity.ToCreate || Entity.GetUniqueId().Contains("-")
                    ? StringExtensions.UpperFirstChar(Trad.intervention)
                    : StringExtensions.UpperFirstChar(Trad.num) + Entity.GetUniqueId();
            }
            else if (PointageAssocie?.Activite != null)  //#44440
            {
                // Without an intervention but with a time entry linked to an activity, the title
                // falls back to the activity type's label, or to the activity id when there is no
                // type.
                Title = PointageAssocie.Activite.TypeActivite?.Libelle.UpperFirstChar() ?? PointageAssocie?.Activite.Id;
            }

            PreparePage();

            // ScanParcToFinish is async void and is not awaited; Init returns while the finish
            // sequence is still running.
            if (isScanParcToFinish) ScanParcToFinish(formulaire);

            return task;
        }

        /// <summary>
        /// Order matters. First wait for the form, then move the workflow to the in-progress state,
        /// then submit the form as a report with the completed status. If the form had not loaded,
        /// FormInterventionViewModel could still be null when the submit runs.
        /// </summary>
        private async void ScanParcToFinish(Task formulaire)
        {
            await formulaire;
            await ActionPointage(new ActionPointageParametre() { State = EWorkFlowInterventionState.EnCoursIntervention });
            FormInterventionViewModel.InstanceInterventionViewModel = InstanceInterventionViewModel;
            FormInterventionViewModel.ModeCompteRendu = true;
            // The substatus is cleared so that a code left by an earlier status change is not sent
            // with the completion.
            FormInterventionViewModel.ActionCodeStatut = Referentiel.Statuts.Intervention.CodeTerminee;
            FormInterventionViewModel.ActionCodeSoutStaut = null;
            await FormInterventionViewModel.Submit();
        }

        /// <summary>
        /// Loads the shared basket on a worker thread, then takes the current intervention out of
        /// it so the badge only counts other items. The comparison is false when PanierData is
        /// null, which hides the badge.
        /// </summary>
        private async void LoadPanierBadge()
        {
            await Task.Run(() => {
                ParcFactory.Factory.LoadPanier();
                ParcFactory.Factory.PanierData?.Remove(Entity);
                MainThread.BeginInvokeOnMainThread(() => IsVisibleBadgePanier = ParcFactory.Factory.PanierData?.Count > 0);
            });
        }

        private async void LoadMarcheArret()
        {
            // An intervention with no equipment (one created from the list) has no running rate.
            if (Entity.Parc == null)
                return;
            // The online read is wrapped in an unstarted Task and handed to
            // EvrenixServices.ExecuteAndResultAsync, which is not awaited. The fetched object is
            // returned to that service and is not read here. The visible effect is RefreshParc,
            // which makes the header re-read ParcLibelle, ImageParc and AlerteArretParc.
            await Task.Run(() =>
            {
                //Asynchrone car bloque l'affichage quelques instants
                var task = new Task<ElementParc>(() =>
                {
                    // Only the running-rate fields are fetched online. The task is run through
                    // EvrenixServices so the page is not blocked while it waits.
                    var locElementParc = DataManager.Online.GetObjectProperty<ElementParc>(nameof(ElementParc),
                            Entity.Parc.GetUniqueId(), nameof(ElementParc.TauxMarche),
                            nameof(ElementParc.DateTauxMarche)
                    );
                    RefreshParc();

                    return locElementParc;
                });
                EvrenixServices.ExecuteAndResultAsync<ElementParc>(task);
            });
        }

        /// <summary>
        /// Méthode appelée lors de la détection d'un code barre ou QR code de parc
        /// </summary>
        /// <param name="elementParc"></param>
        protected override void OnScannerElementParc(ElementParc elementParc, DomainObject o)
        {
            // Works on the intervention held by InterventionFactory rather than on Entity; Init
            // and PrepareModel point that factory at this sheet.
            dao.Intervention intervention = InterventionFactory.Factory.Entity;

            // Cas où l'intervention en cours n'est pas terminée ou n'est pas encore historisée
            if (intervention.Statut.Code != Referentiel.Statuts.Intervention.CodeHistorisee
                && intervention.Statut.Code != Referentiel.Statuts.Intervention.CodeTerminee
                && string.IsNullOrEmpty(intervention.OperationMaintenanceId)
                && intervention.Parc?.Id != elementParc.Id)
            {
                // Reached when the intervention is not historised or completed, has no maintenance
                // operation, and the scanned equipment differs from its own. Example: an open
                // intervention on equipment A with no maintenance id, and a scan of B, asks
                // whether to assign B; confirming calls ParcChanged(B).
                Dialog.ShowQuestion(StringExtensions.UpperFirstChar(Trad.ask_affecter_parc), elementParc.Libelle, () => ParcChanged(elementParc));
            }
            // Other cases, as in InterventionViewModel: the intervention's own asset, a child's asset
            // on a parent work order, or else the asset sheet
            else
            {
                //#9273
                dao.Intervention interventionToEdit = o as dao.Intervention;
                // When the scan context is not an intervention, the workflow's current activity
                // supplies one. If neither gives an intervention, the code goes straight to
                // opening the equipment sheet.
                if (interventionToEdit == null && WorkflowIntervention.Instance.ActiviteCourante != null)
                {
                    interventionToEdit = WorkflowIntervention.Instance.ActiviteCourante.Intervention;
                }

                if (interventionToEdit != null && elementParc != null)
                {
                    // The factory is set back to the sheet's intervention before any branch,
                    // because the mother-intervention branch below may switch it to a child.
                    InterventionFactory.Factory.Persistent = intervention;

                    // Scanning the intervention's own equipment starts the intervention through
                    // the workflow command and goes no further.
                    if (intervention.Parc?.Id == elementParc.Id)
                    {
                        ActionPointageCommand.Execute(new ActionPointageParametre() { State = EWorkFlowInterventionState.EnCoursIntervention });
                        return;
                    }
                    else 
                    {
                        // For a mother intervention, the child interventions are searched for the
                        // scanned equipment. Exactly one match makes that child the factory's
                        // Persistent and starts it. Zero or several matches (for example two
                        // children on the same equipment) fall through to the equipment sheet.
                        if (InterventionFactory.Factory.SousInterventionsData != null && InterventionFactory.Factory.SousInterventionsData.Count > 0)
                        {
                            //cas d'une itv mère
                            var sousItvsConcernees = from dao.Intervention arg in InterventionFactory.Factory.SousInterventionsData where arg.Parc?.Id == elementParc.Id select arg;
                            if (sousItvsConcernees.Count() == 1)
                            {
                                intervention = sousItvsConcernees.First();

                                InterventionFactory.Factory.Persistent = intervention;
                                ActionPointageCommand.Execute(new ActionPointageParametre() { State = EWorkFlowInterventionState.EnCoursIntervention });
                                return;
                            }                              
                        }
                    }
                }

                if (elementParc is not null)
                    OuvrirParc(elementParc);
            }
        }

        protected override async void Back()
        {
            // pageIndex starts at the page just under the top of the stack. The loop below never
            // touches the top page, which is this sheet.
            var pileNavigation = Application.Current.MainPage.Navigation;
            int pageIndex = pileNavigation.NavigationStack.Count -2;
            try
            {
                //Recherche de la page qui a connu l'appel d'un plan en pile de navigation

                var pageSelectionGammeInPileNavigation = pileNavigation.NavigationStack.OfType<SelectionOperationMaintenanceView>().LastOrDefault();
                // Only when a maintenance-plan selection page is somewhere in the stack are the
                // pages under this sheet removed, walking down until an agenda or dashboard page
                // is found. Example: [Dashboard, List, Selection, Sheet] removes Selection and
                // then List, and the later base.Back returns to Dashboard.
                if (pageSelectionGammeInPileNavigation != null)
                {
                    //Retour jusqu'à l'écran agenda ou accueil (en unwind)
                    while (pageIndex >= 0 && !(Application.Current.MainPage.Navigation.NavigationStack[pageIndex] is AgendaView) && !(Application.Current.MainPage.Navigation.NavigationStack[pageIndex] is ViewForms.Dashboard.DashboardView))
                    {
                        //pop de la fiche d'itv

                        //ne pas utiliser pileNavigation.PopAsync(true) qui fait un retour de un écran vraiment -
                        //il faut enlever l'écran du milieu en fonction de son index.
                        pileNavigation.RemovePage(pileNavigation.NavigationStack[pageIndex]);
                        pageIndex--;
                    }
                }
            }
            catch (Exception ex)
            {
                // A navigation failure is logged and reported with the stack size, the index
                // reached and the intervention id. The back navigation still goes ahead
                // afterwards.
                Diagnostic.Log(Diagnostic.ELevelLog.Warn, nameof(Back), ex.Message, ex);
                Crashes.TrackError(ex, new Dictionary<string,string>()
                    {
                        { "NavigationStackCount", Application.Current.MainPage.Navigation.NavigationStack.Count.ToString() }, 
                        { "CrashedPageIndex", pageIndex.ToString() }, 
                        { "Id Intervention", Entity?.Id ?? "NA" }
                    }
                );
            }
            // Unsaved complements or form changes need a confirmation; base.Back runs only if the
            // user chooses to continue. Without a form there is nothing to lose, so it goes
            // straight back.
            if (FormInterventionViewModel != null && (FormInterventionViewModel.HasModificationComplements || FormInterventionViewModel.HasModificationFormulaire))
            {
                bool backAuthorized = await Dialog.ShowQuestionAsync(StringExtensions.UpperFirstChar(Trad.alert_modifications_en_cours_title), StringExtensions.UpperFirstChar(Trad.alert_modifications_en_cours_message), StringExtensions.UpperFirstChar(Trad.continuer), StringExtensions.UpperFirstChar(Trad.annuler));
                if (backAuthorized)
                    base.Back();
            }
            else
                base.Back();

        }

        public override void BindToView()
        {
            base.BindToView();
            // The QR flags are copied from the entity, and the four colour properties are raised
            // by name because they are computed from Entity.Statut and Entity.Priorite and have no
            // backing fields.
            QrCodeObligatoire = Entity?.QrCodeObligatoire ?? false;
            ScanneEffectue = Entity?.ScanneEffectue ?? false;
            RaisePropertyChange(nameof(ColorStatut));
            RaisePropertyChange(nameof(ColorTextStatut));
            RaisePropertyChange(nameof(ColorPriorite));
            RaisePropertyChange(nameof(ColorTextPriorite));
        }

        /// <summary>
        /// Méthode de rafraîchissement de la fiche d'intervention
        /// </summary>
        /// <param name="fromSynchro"></param>
        protected override void RefreshView(bool fromSynchro = false)
        {
            // The guard is released in the finally block, so an exception in any step still lets
            // the next refresh run.
            if (!refreshing)
            {
                refreshing = true;
                try
                {
                    PrepareModel();

                    // Whether the entity already had edits is taken before the offline values are
                    // copied, because those assignments add entries to ModifiedProperty
                    // themselves.
                    bool hasModifications = Entity.ModifiedProperty.Count() > 0;
                    // The offline copy holds the status last written by the workflow or by a time
                    // entry. Statut and SousStatut are copied onto the entity, and the ids on its
                    // ModelIntervention are kept in step, since the object and the model id are
                    // stored separately.
                    dao.Intervention interventionOffline = DataManager.Offline.GetObject<dao.Intervention>(nameof(dao.Intervention), Entity.GetUniqueId());
                    if (interventionOffline != null)
                    {
                        Entity.Statut = interventionOffline.Statut;
                        ((data.ModelIntervention)Entity.Model).StatutId = interventionOffline.Statut?.Id;
                        Entity.SousStatut = interventionOffline.SousStatut;
                        ((data.ModelIntervention)Entity.Model).SousStatutId = interventionOffline.SousStatut?.Id;
                        // A time entry opened from the list saves the descriptions on its own copy.
                        Entity.DescriptifDemande = interventionOffline.DescriptifDemande;
                        Entity.DescriptifCompteRendu = interventionOffline.DescriptifCompteRendu;
                        // When there were no prior edits, the change flags raised by these copies
                        // are cleared.
                        if (!hasModifications)
                        {
                            Entity.ModifiedProperty.Clear();
                        }
                    }

                    // PrepareEditModel runs after the offline copy so that the allowed actions and
                    // ReadOnly are worked out from the refreshed status.
                    PrepareEditModel();
                    LoadStatus();

                    // The property raises and menu rebuilds are queued on the main thread.
                    // LoadAffichageBoutons, LoadMenuList and LoadMenuBoutonsContextuels each start
                    // their own background task, so the refreshing flag is usually cleared before
                    // they finish.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        RaisePropertyChange(nameof(ColorStatut));
                        RaisePropertyChange(nameof(ColorTextStatut));
                        RaisePropertyChange(nameof(ColorPriorite));
                        RaisePropertyChange(nameof(ColorTextPriorite));
                        RaisePropertyChange("Libelle");
                        RaisePropertyChange("PrioriteLibelle");
                        RaisePropertyChange(nameof(StatutIntervention));
                        RaisePropertyChange(nameof(NumeroIntervention));
                        RaisePropertyChange(nameof(IsFournituresVisible));
                        RaisePropertyChange(nameof(IsPointageVisibles));
                        RaisePropertyChange("Intervention");
                        RaisePropertyChange("IsInterventionSigned");
                        RaisePropertyChange("PointageAssocie");
                        RefreshParc();
                        LoadAffichageBoutons();
                        LoadMenuList();
                        LoadMenuBoutonsContextuels();
                    });

                    // Other screens subscribed to "refreshStatut" are told the status may have
                    // changed.
                    MessagingCenter.Send<InterventionViewModel>(this, "refreshStatut");

                    // After a synchronisation the form is initialised again from the factory's
                    // entity and its ComplementsLoaded flag is reset. Otherwise only the
                    // descriptions are taken back into the form.
                    if (fromSynchro && FormInterventionViewModel != null)
                    {
                        FormInterventionViewModel.Init(InterventionFactory.Factory.Entity);
                        FormInterventionViewModel.ComplementsLoaded = false;
                    }
                    // Otherwise the form takes the descriptions a time entry saved meanwhile.
                    else
                        FormInterventionViewModel?.TakeDescriptifs();
                }
                finally
                {
                    refreshing = false;
                }
            }
        }

        protected override void RefreshPage()
        {
            base.RefreshPage();
            RefreshView(false);
            // The form keeps its own copy of the equipment, which its save writes back: it takes
            // the one the sheet holds now (a changed equipment).
            if (FormInterventionViewModel != null)
            {
                FormInterventionViewModel.Parc = Entity.ParcId;
                FormInterventionViewModel.ParcLibelle = Entity.Parc?.Libelle ?? "";
            }
        }

        /// <summary>
        /// Méthode de préparation de la page
        /// </summary>
        private async void PreparePage()
        {
            // Load, LoadStatus, LoadNumerosDemandeur and LoadItvSuivantes are started on one
            // worker task. The last two are async void and start tasks of their own, so the await
            // only waits for the first two and for those two to begin. LoadConsignesIntervention
            // then starts back on the caller's context.
            await Task.Run(() =>
            {
                Load(false);
                LoadStatus();
                LoadNumerosDemandeur();
                LoadItvSuivantes();
            });

            LoadConsignesIntervention();
        }

        /// <summary>
        /// Méthode de chargement de la visibilité des boutons de la fiche d'intervention
        /// </summary>
        public async void LoadAffichageBoutons()
        {
            // Each section decides whether a tab is shown: first from offline data, and only when
            // that finds nothing, from an online count. The flags are set on the main thread. An
            // exception in any step ends the remaining checks for this run, and finally still
            // clears IsBackgroundLoading.
            await Task.Run(() =>
            {
                try
                {
                    IsBackgroundLoading = true;
                    // Resources and documents are loaded into the factory first, because the
                    // fournitures and documents checks below read RessourcesData and
                    // DocumentsData.
                    InterventionFactory.Factory.LoadRessources();
                    InterventionFactory.Factory.LoadDocuments();
                    WorkflowIntervention.Instance.PointagesDivers.SetIntervention((dao.Intervention)InterventionFactory.Factory.Persistent);
                    // The miscellaneous time entries are loaded for the workflow's current date;
                    // the primes check near the end of this method reads their Primes list.
                    WorkflowIntervention.Instance.PointagesDivers.Charger(WorkflowIntervention.Instance.DateCourante, null, null, null, null, true, true, false, false);

                    // This method only turns the time-entry, geoposition and document tabs on; a
                    // later run that finds no data leaves them as they were. The relevés,
                    // fournitures and facturation tabs are set both ways.
                    if (DataManager.Offline.Has(InterventionFactory.Factory.FiltrePointages, 1) || DataManager.Online.GetCount(InterventionFactory.Factory.FiltrePointages) > 0)
                    {
                        MainThread.BeginInvokeOnMainThread(() => IsPointageVisibles = true);
                    }

                    if (DataManager.Offline.Has(InterventionFactory.Factory.FiltreGeoPositionnements, 1) || DataManager.Online.GetCount(InterventionFactory.Factory.FiltreGeoPositionnements) > 0)
                    {
                        // The geoposition tab also depends on a customisation setting that
                        // defaults to true; the positions are loaded whatever that setting is,
                        // since the subtitle below needs them.
                        MainThread.BeginInvokeOnMainThread(() => IsGeopositionnementsVisibles = ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("affichage.onglet.intervention.ListeGeoPositions", true));
                        InterventionFactory.Factory.LoadGeopositionnements();

                        if (InterventionFactory.Factory.GeoPositionnementsData?.Any() == true)
                        {
                            // The last position in the list gives the subtitle. Its note is used
                            // when there is one; otherwise latitude and longitude are rounded to 7
                            // decimals in the current culture's format. Example: 45.123456789
                            // becomes 45.1234568.
                            GeoPositionnement dernierGeopositionnement = InterventionFactory.Factory.GeoPositionnementsData.Last();
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                SubtitleGeopositionnements = !string.IsNullOrEmpty(dernierGeopositionnement.Note)
                                    ? dernierGeopositionnement.Note
                                    : Math.Round(dernierGeopositionnement.Latitude, 7).ToString() + " / " + Math.Round(dernierGeopositionnement.Longitude, 7).ToString();
                            });
                        }
                    }

                    if (DataManager.Offline.Has(InterventionFactory.Factory.FiltreRapportReleves, 1) || DataManager.Online.GetCount(InterventionFactory.Factory.FiltreRapportReleves) > 0)
                    {
                        InterventionFactory.Factory.LoadReleves();
                        if (InterventionFactory.Factory.RapportRelevesData != null)
                        {
                            // Distinct report types are found by grouping on Code and keeping the
                            // first of each group. Example: reports of types A, A and B give two
                            // types, so the label becomes the generic "other readings" text;
                            // reports all of type A give A's own label.
                            List<CodeLibelle> types = InterventionFactory.Factory.RapportRelevesData.Cast<RapportReleve>().Select(x => x.TypeRapportReleve).GroupBy(y => y.Code).Select(g => g.First()).ToList();
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                AutreReleves = types.Count == 1
                                    ? StringExtensions.UpperFirstChar(types.First().Libelle)
                                    : StringExtensions.UpperFirstChar(Trad.autre_releves);
                                IsRapportRelevesVisibles = true;
                            });
                        }
                    }
                    else
                    {
                        MainThread.BeginInvokeOnMainThread(() => IsRapportRelevesVisibles = false);
                    }

                    // Fournitures are visible with local resources, or, when there are none (or
                    // RessourcesData is null), with a positive online count of material resources.
                    bool fournituresVisible = InterventionFactory.Factory.RessourcesData?.Count > 0
                        || DataManager.Online.GetCount(InterventionFactory.Factory.FiltreRessourcesMaterielles) > 0;
                    MainThread.BeginInvokeOnMainThread(() => IsFournituresVisible = fournituresVisible);

                    if (InterventionFactory.Factory.DocumentsData?.Count > 0 || DataManager.Online.GetCount(InterventionFactory.Factory.FiltreDocuments) > 0)
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            IsDocumentsVisibles = true;
                            if (InterventionFactory.Factory.DocumentsData != null)
                            {
                                // The intervention counts as signed when any attached document's
                                // note contains the customer-signature text, compared in upper
                                // case. The menu is then rebuilt so that the Renvoyer entry, whose
                                // visibility follows IsInterventionSigned, appears.
                                IsInterventionSigned = InterventionFactory.Factory.DocumentsData.Cast<RelDocumentFichier>().Any(x => x.Note?.ToUpper().Contains(Trad.signe_client.ToUpper()) == true);
                                if (IsInterventionSigned)
                                {
                                    LoadMenuList();
                                }
                            }
                        });
                    }

                    // The primes tab is only updated when the Primes list exists; if it is null,
                    // the previous value stays.
                    if (WorkflowIntervention.Instance.PointagesDivers.Primes != null)
                    {
                        MainThread.BeginInvokeOnMainThread(() => IsPrimesVisibles = WorkflowIntervention.Instance.PointagesDivers.Primes.Count > 0);
                    }

                    // Facturation needs the configuration flag, service mode, a client
                    // establishment on the address, and a status other than to-do, in progress or
                    // prepared.
                    bool facturationVisible = ConfigurationManagerAccess.Manager.GetBoolValue("affichage.onglet.facturation", false)
                        && EvrenixServices.ModeService
                        && Entity?.Adresse?.EtablissementClient != null
                        && Entity.Statut != Referentiel.Statuts.Intervention.ObjAFaire
                        && Entity.Statut != Referentiel.Statuts.Intervention.ObjEnCours
                        && Entity.Statut != Referentiel.Statuts.Intervention.ObjPreparee;
                    MainThread.BeginInvokeOnMainThread(() => IsFacturationVisibles = facturationVisible);
                }
                catch
                {
                }
                finally
                {
                    IsBackgroundLoading = false;
                }
            });
        }

        /// <summary>
        /// Raises the three equipment-bound properties so the header reads them again;
        /// AlerteArretParc goes back to the offline store each time.
        /// </summary>
        private void RefreshParc()
        {
            RaisePropertyChange(nameof(ParcLibelle));
            RaisePropertyChange(nameof(ImageParc));
            RaisePropertyChange(nameof(AlerteArretParc));
        }

        #region Getters Color header avec mise à jour du statut

        /// <summary>
        /// The status background colour comes from CouleurFond. A second argument, the status's
        /// default background converted to hex by the Colors resource, is also passed to GetColor.
        /// </summary>
        public Color ColorStatut
        {
            get => BitmapTools.GetColor(Entity?.Statut?.CouleurFond, ViewForms.Resources.Colors.GetBackgroundStatut(Entity?.Statut).ToHex());
        }

        /// <summary>
        /// On a transparent or white background the text is black, whatever colour is configured.
        /// Otherwise the configured text colour is used, or white when it resolves to Transparent.
        /// Example: a white background with red text configured still gives black.
        /// </summary>
        public Color ColorTextStatut
        {
            get
            {
                Color colorTextStatut = BitmapTools.GetColor(Entity?.Statut?.CouleurTexte);
                if (ColorStatut.Equals(Color.Transparent) || ColorStatut.Equals(Color.White))
                {
                    return Color.Black;
                }

                return colorTextStatut == Color.Transparent ? Color.White : colorTextStatut;
            }
        }
        #endregion

        #region Getters Color header

        /// <summary>
        /// No entity gives Transparent. No priority colour, or one that resolves to white or
        /// transparent, gives Black, so the badge is never invisible against a light background.
        /// </summary>
        public Color ColorPriorite
        {
            get
            {
                if (Entity == null) return Color.Transparent;

                if (string.IsNullOrEmpty(Entity?.Priorite?.CouleurFond)) return Color.Black;
                Color result = BitmapTools.GetColor(Entity.Priorite.CouleurFond);
                if (result == Color.White || result == Color.Transparent)
                {
                    return Color.Black;
                }

                return result;
            }
        }

        /// <summary>
        /// A missing or transparent priority text colour gives white.
        /// </summary>
        public Color ColorTextPriorite
        {
            get
            {
                Color colorTextPriorite = BitmapTools.GetColor(Entity?.Priorite?.CouleurTexte);

                return colorTextPriorite == Color.Transparent ? Color.White : colorTextPriorite;
            }
        }
        #endregion
        #region Getters Affichage

        /// <summary>
        /// Joins the status and substatus labels with " - ", for example "A - B"; with no substatus
        /// only the status label appears, and without an entity or status the result is empty.
        /// </summary>
        public string StatutIntervention
        {
            get
            {
                if (Entity == null || Entity.Statut == null) return "";

                string result = Entity?.SousStatut != null ? Entity.Statut.Libelle + " - " + Entity.SousStatut.Libelle : Entity.Statut.Libelle;

                return result;
            }
        }

        /// <summary>
        /// The image name is "typeElementParc_" followed by the equipment type code. "_PREF" is
        /// added when the equipment is the preferred tech machine or the preferred sur-tech
        /// (&amp;&amp; binds before ||). Example: code X with the preferred flag gives
        /// "typeElementParc_X_PREF". The string is converted to an ImageSource implicitly, and on
        /// UWP ".png" is added and Convert is applied.
        /// </summary>
        public ImageSource ImageParc
        {
            get
            {
                ElementParc parc = Entity?.Parc;
                if (parc?.TypeElementParc != null)
                {
                    string result = "typeElementParc_" + parc?.TypeElementParc.Code;
                    if (parc.TechPreferentiel && parc?.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeTechMachine ||
                        parc.SurTechPreferentiel && parc?.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeSurTech)
                    {
                        result += "_PREF";
                    }

                    //Spécial UWP
                    //Le fichier est suffixé PNG qui doit être suffiée de PNG aussi
                    if (Xamarin.Forms.Device.RuntimePlatform.Equals("UWP"))
                    {
                        return (result + ".png").Convert();
                    }
                    else
                        return result;
                }

                return "";
            }
        }

        #endregion

        #region méthodes et commandes

        #region ouvertures d'une autre vue
        private void OpenParc()
        {
            AbstractAppManager.Instance.PresentContentPage<FicheParcViewModel>(Entity?.Parc, false);
        }

        private void OpenFournitures()
        {
            AbstractAppManager.Instance.PresentContentPage<ListeFournitureViewModel>(Trad.fournitures);
        }

        private void OpenDocuments()
        {
            AbstractAppManager.Instance.PresentContentPage<ListeDocumentViewModel>(StringExtensions.UpperFirstChar(Trad.documents_attaches), InterventionFactory.Factory.Persistent);
        }

        private void OpenFacturation()
        {
            AbstractAppManager.Instance.PresentContentPage<ListeFacturationViewModel>();
        }

        private void OpenRapportsReleves()
        {
            // Report types are made distinct by Code, as in LoadAffichageBoutons. One type opens
            // its list directly, several show a sheet sorted by label, and none does nothing.
            List<CodeLibelle> typeRapports = InterventionFactory.Factory.RapportRelevesData.Cast<RapportReleve>().Select(x => x.TypeRapportReleve).GroupBy(y => ((CodeLibelle)y).Code).Select((g) => g.First()).ToList();
            if (typeRapports.Count == 1)
            {
                OpenListeRapportsReleves(typeRapports[0].Code);
            }
            else if (typeRapports.Count > 0)
            {
                var configMenuTypes = new ActionSheetConfig
                {
                    Title = StringExtensions.UpperFirstChar(Trad.autre_releves),
                    UseBottomSheet = Xamarin.Forms.Device.RuntimePlatform != "Android",
                    Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar())
                };
                // Each loop pass captures its own item, so every sheet option opens the list for
                // its own type code.
                foreach (CodeLibelle item in typeRapports?.OrderBy(x => ((CodeLibelle)x).Libelle))
                {
                    configMenuTypes.Add(((CodeLibelle)item).Libelle, () => OpenListeRapportsReleves(item.Code));
                }

                UserDialogs.Instance.ActionSheet(configMenuTypes);
            }
        }

        private void OpenListeRapportsReleves(string codeTypeRapport)
        {
            // The view model is initialised with the type code before the view is built, and the
            // push is queued on the main thread.
            ListeRapportRelevesViewModel vm = new ListeRapportRelevesViewModel();
            vm.Init(codeTypeRapport);
            ListeRapportRelevesView view = new ListeRapportRelevesView
            {
                BindingContext = vm
            };
            MainThread.BeginInvokeOnMainThread(() => App.CurrentPage.Navigation.PushAsync(view));
        }

        private void OpenElementsPayes()
        {
            AbstractAppManager.Instance.PresentContentPage<ListePrimeViewModel>(Entity);
        }

        private void OpenPointages()
        {
            AbstractAppManager.Instance.PresentContentPage<ListePointageViewModel>(Entity);
        }

        private void OpenGeopositionnements()
        {
            AbstractAppManager.Instance.PresentContentPage<ListeGeolocalisationViewModel>(Entity);
        }

        #endregion

        public async void ChangeInterventionStatus(ModelItem statusChosen)
        {
            IsLoading = true;
            // The chosen item carries ids; the Statut and optional SousStatut are read from the
            // offline store, and an empty substatus id gives null.
            Statut statut = DataManager.Offline.GetObject<Statut>(nameof(Statut), statusChosen.Statut);
            SousStatut sousStatut = string.IsNullOrEmpty(statusChosen.SousStatut) ? null : DataManager.Offline.GetObject<SousStatut>(nameof(SousStatut), statusChosen.SousStatut);

            // Completing or abandoning needs a confirmation; an in-progress request is checked by
            // the factory; any other status is applied at once by MajIntervention.
            if (statut.Id == Referentiel.Statuts.Intervention.CodeTerminee || statut.Id == Referentiel.Statuts.Intervention.CodeAbandonnee)
            {
                string detailMessage = string.Empty;
                // The extra warning is added only when an unrealised time entry other than a
                // travel entry exists and the option that realises time entries on closing is on.
                // Example: one entry with Realise false and no EtatId gives the warning text; an
                // empty text otherwise fills the {0} slot.
                if (Entity.Pointages?.Count > 0 && Entity.Pointages.FirstOrDefault(x => x.Realise == false && (x.EtatId == null || x.EtatId != EtatPointage.EtatTrajet?.Id)) != null)
                    detailMessage = ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.intervention.realiserPointagesCloture", false) ? StringExtensions.UpperFirstChar(Trad.warn_option_realisation_auto_enabled) + "." : string.Empty;

                string message = statut.Id == Referentiel.Statuts.Intervention.CodeTerminee ? string.Format(StringExtensions.UpperFirstChar(Trad.ask_terminer_intervention), detailMessage) : string.Format(StringExtensions.UpperFirstChar(Trad.ask_abandonner_intervention), detailMessage);
                bool resultQuestion = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig { Title = statut.Libelle + (sousStatut != null ? " - " + sousStatut.Libelle : ""), Message = message, OkText = Trad.valider.UpperFirstChar(), CancelText = Trad.annuler.UpperFirstChar() });

                if (resultQuestion)
                {
                    // Abandoning is refused with an error toast when the maintenance operation has
                    // Recalage set; no status change is made in that case.
                    if (statut.Id == Referentiel.Statuts.Intervention.CodeAbandonnee && Entity.OperationMaintenance != null && Entity.OperationMaintenance.Recalage)
                    {
                        //Cela possède une gamme de maintenance qui impacte les maintenances préventives d'un parc.
                        //l'abandon de l'intervention est donc interdit
                        Toast.Show(Toast.EBadge.Error, StringExtensions.UpperFirstChar(Trad.gamme_abandon_interdit));
                    }
                    else
                    {
                        ElementParc parc = Entity?.Parc;
                        // Completing an intervention whose equipment is itself a repairable item,
                        // at an address with ControleReparable, shows a reminder toast first; the
                        // completion still goes ahead.
                        if (statut.Id == Referentiel.Statuts.Intervention.CodeTerminee && parc != null && Entity.Adresse?.ControleReparable == true)
                        {
                            //Cas d'une Intervention terminée avec au moins un Objet réparable dans ses parcs parents,
                            // afficher une popup d'information avertissant l'utilisateur d'effectuer les opérations de déplacements avant de se rendre sur une autre intervention.
                            if (parc.TypeElementParc == Referentiel.CodeLibelles.TypeElementParc.ObjReparable)
                            {
                                Toast.Show(Toast.EBadge.Warning, StringExtensions.UpperFirstChar(Trad.warn_rappel_deplacement_reparable));
                            }
                        }

                        // The status change goes through the form in report mode, so the form's
                        // own save rules and complements apply. A false result from Submit stops
                        // here.
                        this.FormInterventionViewModel.InstanceInterventionViewModel = InstanceInterventionViewModel;
                        this.FormInterventionViewModel.ModeCompteRendu = true;
                        this.FormInterventionViewModel.ActionCodeStatut = statut.Id;
                        this.FormInterventionViewModel.ActionCodeSoutStaut = sousStatut?.Id;
                        bool resultSubmit = await this.FormInterventionViewModel.Submit();
                        if (resultSubmit)
                        {
                            if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.intervention.creerItvSuiteReserve", false)
                                && Entity.Reserve
                                && !Entity.LeveeDeReserve
                                && EvrenixServices.VersionEvrenix.Build > 8382) //7.0.42026.1 (8382) ou superieure
                            {
                                // After a successful completion with reserves not lifted, and with
                                // the option on, a follow-up intervention is created from this one
                                // and saved.
                                dao.Intervention itvSuiteDefaut = InterventionUtils.CreateSuite(Entity, false, true);
                                itvSuiteDefaut.Save();
                            }
                        }
                    }
                }
            }
            else if (statut.Id == Referentiel.Statuts.Intervention.CodeEnCours)
            {
                // Moving back to in progress is only applied when the factory allows it; otherwise
                // nothing happens and no message is shown here.
                if (InterventionFactory.Factory.AllowInterventionStatusEnCours(Entity))
                {
                    MajIntervention(statut.Id, sousStatut?.Id);
                }
            }
            else
            {
                MajIntervention(statut.Id, sousStatut?.Id);
            }

            // Reached on every path, including a cancelled confirmation, so the status list is
            // reloaded, "refreshStatut" is sent and the loading flag is cleared each time.
            LoadStatus();
            MessagingCenter.Send<InterventionViewModel>(this, "refreshStatut");
            IsLoading = false;
        }

        protected override async void Signer()
        {
            HideMenu();
            string detailMessage = string.Empty;

            // Unlike ChangeInterventionStatus, any unrealised time entry triggers the warning
            // here, travel entries included.
            if (Entity.Pointages?.Any(x => x.Realise == false) == true)
                detailMessage = ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.intervention.realiserPointagesCloture", false) ? StringExtensions.UpperFirstChar(Trad.warn_option_realisation_auto_enabled) + "." : string.Empty;

            // An intervention not yet completed is first offered completion. "Yes" shows a sheet
            // of the completed statuses, each of which continues the signature with that status.
            // "No" signs without a status change. If no completed status exists, the sheet only
            // has Cancel.
            if (Entity.StatutId != Referentiel.Statuts.Intervention.CodeTerminee)
            {
                string message = string.Format(StringExtensions.UpperFirstChar(Trad.ask_terminer_intervention_avant_signature), detailMessage);
                bool resultQuestionTermineeItv = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig { Title = StringExtensions.UpperFirstChar(Trad.intervention), Message = message, OkText = StringExtensions.UpperFirstChar(Trad.oui), CancelText = StringExtensions.UpperFirstChar(Trad.non) });
                if (resultQuestionTermineeItv)
                {
                    await Task.Run(() =>
                    {
                        var configMenuStatutsInterventions = new ActionSheetConfig
                        {
                            Title = StringExtensions.UpperFirstChar(Trad.intervention),
                            Message = StringExtensions.UpperFirstChar(Trad.select_statut_intervention),
                            UseBottomSheet = Xamarin.Forms.Device.RuntimePlatform != "Android",
                            Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar()),
                            Options = DataSourceStatutsInterventions.Where(x => x.Statut == Referentiel.Statuts.Intervention.CodeTerminee).Select(x => new ActionSheetOption(x.Title, () => ContinuerSignature(x))).ToList()
                        };

                        // The sheet is built on a worker thread but shown on the main thread.
                        MainThread.BeginInvokeOnMainThread(() => UserDialogs.Instance.ActionSheet(configMenuStatutsInterventions));
                    });
                }
                else
                {
                    ContinuerSignature();
                }
            }
            else
            {
                ContinuerSignature();
            }

        }

        private async void ContinuerSignature(ModelItem statusChosen = null)
        {
            if (statusChosen != null)
            {
                // Only a plain Autorise result lets the status be applied here; NonVerifie or a
                // warning result skips the submit and goes on to the signature. A failed submit
                // ends the signature.
                var result = InterventionFactory.Factory.AutoriserStatutTerminee(Entity, false, true);
                if (result == InterventionFactory.EAutorisationStatut.Autorise)
                {
                    Statut statut = DataManager.Offline.GetObject<Statut>(nameof(Statut), statusChosen.Statut);
                    SousStatut sousStatut = string.IsNullOrEmpty(statusChosen.SousStatut) ? null : DataManager.Offline.GetObject<SousStatut>(nameof(SousStatut), statusChosen.SousStatut);
                    this.FormInterventionViewModel.InstanceInterventionViewModel = InstanceInterventionViewModel;
                    this.FormInterventionViewModel.ModeCompteRendu = true;
                    this.FormInterventionViewModel.ActionCodeStatut = statut.Id;
                    this.FormInterventionViewModel.ActionCodeSoutStaut = sousStatut?.Id;
                    bool resultSubmit = await this.FormInterventionViewModel.Submit();
                    if (!resultSubmit) return;
                }
            }

            // Signature templates in the offline store take priority. With at least one, a
            // template list opens with ActionSignature as callback; with none, the built-in report
            // template is used.
            Filtre filtreDocumentsModeles = new Filtre(nameof(dao.Document));
            filtreDocumentsModeles.AddFiltreAttribute(nameof(dao.Document.TypeDocument), Referentiel.CodeLibelles.TypeDocument.CodeTypeModeleSignatureItv);
            List<dao.Document> documentsModeles = DataManager.Offline.GetObjects<dao.Document>(filtreDocumentsModeles, 0);

            if (documentsModeles.Count > 0)
            {
                ListeModelesSignaturesViewModel vm = new ListeModelesSignaturesViewModel();
                ListeModelesSignaturesView view = new ListeModelesSignaturesView();
                vm.Init(ActionSignature, Referentiel.CodeLibelles.TypeDocument.CodeTypeModeleSignatureItv, StringExtensions.UpperFirstChar(Trad.modeles_signature));
                view.BindingContext = vm;
                MainThread.BeginInvokeOnMainThread(() => Application.Current.MainPage.Navigation.PushAsync(view));
            }
            else
            {
                // récupération du ewb
                string cultureShortName = EvrenixUtils.DotxCultureAvailable();
                // The embedded resource path and file name are read by reflection from
                // EvrenixUtils fields whose names end with the culture short name. A field must
                // exist for every value DotxCultureAvailable can return, or GetField gives null
                // and the call throws.
                byte[] byteArray = EvrenixUtils.GetEmbeddedResourceBytes(GetType().Assembly, typeof(EvrenixUtils).GetField("ASSEMBLYPATH_MODELE_RAPPORT_INTERVENTION_" + cultureShortName).GetValue(null).ToString());
                string folder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

                string filePath = Tools.Path.Combine(folder, typeof(EvrenixUtils).GetField("FILENAME_MODELE_RAPPORT_INTERVENTION_" + cultureShortName).GetValue(null).ToString());

                string[] splitFilePath = filePath.Split('/');
                // The file's own name, the path's last "/" segment (the seventh on Android,
                // wherever the documents folder sits).
                string[] splitFileName = splitFilePath[splitFilePath.Length - 1].Split('.');

                string fileName = splitFileName[0].Replace(' ', '_');

                // The template is written fresh into the documents folder on each signature,
                // replacing any previous copy, and its path goes to PresentSignature.
                if (File.Exists(filePath))
                    File.Delete(filePath);

                File.WriteAllBytes(filePath, byteArray);

                PresentSignature(filePath, true, Trad.template_filename_rapport_intervention);
            }

        }

        /// <summary>
        /// Méthode de création d'un nouveau rapport de relevé
        /// </summary>
        private void AddRapportReleve()
        {
            HideMenu();

            // One report type opens its form directly, several show a sheet, and none does
            // nothing.
            var dataSourceReleves = engine.Sync.GetCodesLibelle(SCodeClasse.CL_TYPE_RAPPORT_RELEVE);
            if (dataSourceReleves.Count == 1)
            {
                TypeRapportSelected(dataSourceReleves[0]);
            }
            else if (dataSourceReleves.Count > 0)
            {
                var configMenuTypes = new ActionSheetConfig
                {
                    Title = StringExtensions.UpperFirstChar(Trad.rapports_releves),
                    UseBottomSheet = Device.RuntimePlatform != "Android",
                    Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar())
                };
                foreach (var item in dataSourceReleves)
                {
                    configMenuTypes.Add(item.Libelle, () => TypeRapportSelected(item));
                }

                UserDialogs.Instance.ActionSheet(configMenuTypes);
            }
        }

        /// <summary>
        /// Méthode d'ouverture de la page des rapports de relevés
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public bool TypeRapportSelected(object o)
        {
            try
            {
                // Returns false for anything that is not a CodeLibelle and for any exception while
                // creating the view model or view. True only means the push was queued; a failure
                // during the push itself is not reported back.
                if (o == null || !(o is CodeLibelle)) return false;
                FormRapportReleveViewModel vm = new FormRapportReleveViewModel();
                vm.Create(Entity, (CodeLibelle)o);
                FormRapportReleveView formRapportReleveView = new FormRapportReleveView
                {
                    BindingContext = vm
                };

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await App.CurrentPage.Navigation.PushAsync(formRapportReleveView);
                });
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Méthode d'achat d'article
        /// </summary>
        private async void AchatArticle()
        {
            // The form is built on a worker thread and pushed on the main thread. The expense is
            // created for the workflow's current activity intervention, which can be null or
            // differ from Entity.
            await Task.Run(() =>
            {
                IsLoading = true;
                HideMenu();
                FormDepenseViewModel vm = new FormDepenseViewModel();
                vm.Create(WorkflowIntervention.Instance.ActiviteCourante?.Intervention);
                ViewForms.Achat.FormDepense.FormDepenseView page = new ViewForms.Achat.FormDepense.FormDepenseView
                {
                    BindingContext = vm
                };

                IsLoading = false;
                MainThread.BeginInvokeOnMainThread(async () => await Navigation.PushAsync(page, true));
            });
        }

        /// <summary>
        /// Méthode de navigation vers la page des actions complémentaires
        /// </summary>
        /// <param name="obj"></param>
        private void ActionComplementairesClicked(ActionComplementaireModel obj)
        {
            #region remplacement des paramètres dans l'action
            HideMenu();
            // Placeholders written @@NAME@@ in the configured action are replaced. The
            // intervention values come from the workflow's selected intervention, not from Entity.
            // Example: "viewer @@PARC@@" with equipment id P1 becomes "viewer P1".
            string action = obj.Action;

            dao.Intervention currentItv = WorkflowIntervention.Instance.InterventionSelectionnee;
            if (currentItv != null)
            {
                // The address values come from the equipment the factory finds by searching from
                // the intervention's equipment; when none is found they are replaced with empty
                // text.
                ElementParc parc = ParcFactory.Factory.RechercheParcAdresse(currentItv.Parc);

                action = action.Replace("@@ADRESSE@@", parc?.Adresse?.Id ?? "");

                action = action.Replace("@@NOMADRESSE@@", parc?.Adresse?.Nom ?? "");

                action = action.Replace("@@APPELLATIONADRESSE@@", parc?.Appellation ?? "");


                action = action.Replace("@@PARC@@", currentItv.Parc.GetUniqueId());

                action = action.Replace("@@APPELLATIONPARC@@", currentItv.Parc.Appellation);

                action = action.Replace("@@CHEMINPARC@@", currentItv.Parc.CheminCourtString);

                action = action.Replace("@@ITV@@", currentItv.GetUniqueId());


            }
            else
            {
                action = action.Replace("@@ADRESSE@@", "");

                action = action.Replace("@@APPELLATIONADRESSE@@", "");

                action = action.Replace("@@FICHIERSADRESSE@@", "");

                action = action.Replace("@@PARC@@", "");

                action = action.Replace("@@APPELLATIONPARC@@", "");

                action = action.Replace("@@CHEMINPARC@@", "");

                action = action.Replace("@@ITV@@", "");
            }

            action = action.Replace("@@UTILISATEUR@@", EvrenixServices.Utilisateur);

            action = action.Replace("@@URL@@", EvrenixServices.SessionUser?.Url);

            // The session token is kept in a local so it can be masked with "***" in the error log
            // below.
            string sessionId = AbstractAppManager.GetTokenForUserSynchroDirectory(EvrenixServices.SessionUser);
            action = action.Replace("@@SESSIONID@@", sessionId);

            // A backslash is added after the documents and download folders so that a file name
            // can follow the placeholder directly.
            action = action.Replace("@@DOSSIERDOCUMENTS@@", AppManagerAccess.Manager.DocumentsDirectory + "\\");

            action = action.Replace("@@DOSSIERDOWNLOAD@@", AppManagerAccess.Manager.DownloadDirectory + "\\");
            #endregion

            // Runs on a background worker and picks one branch, in order: the two @@ICORIM…@@
            // markers, then web addresses, then executables or commands with spaces. An action
            // holding both "http" and ".exe" takes the browser branch.
            AppManagerAccess.Manager.BackgroundWork(() =>
            {
                if (!string.IsNullOrEmpty(action))
                {
                    string filename = null;
                    string error = null;
                    try
                    {
                        if (action.Contains("@@ICORIMADRESSE@@"))
                        {
                            action = action.Replace("@@ICORIMADRESSE@@", "").Trim();
                            // After the marker is removed, the text is split on ',' or ';'. The
                            // first two parts go to IEvrenix, and an optional third part is
                            // decoded as query settings. Fewer than two parts does nothing.
                            string[] values = action.Split(new[] { ',', ';' });
                            if (values.Length >= 2)
                            {
                                IDictionary<string, string> locSettings = EvrenixUtils.DecodeQuery(values.Length >= 3 ? values[2] : string.Empty);
                                AppManagerAccess.Manager.IEvrenix(values[0], values[1], locSettings);
                            }
                        }
                        else if (action.Contains("@@ICORIMNAVIGATEUR@@"))
                        {
                            //Specifie le navigateur interne pour l'exécution
                            action = action.Replace("@@ICORIMNAVIGATEUR@@", "").Trim();
                            string[] values = action.Split(new[] { ',', ';' });
                            if (values.Length >= 2)
                            {
                                IDictionary<string, string> locSettings = EvrenixUtils.DecodeQuery(values.Length >= 3 ? values[2] : string.Empty);

                                AppManagerAccess.Manager.IEvrenixNavigateur(values[0], values[1], locSettings);
                            }
                        }
                        else if (action.ToLower().Contains("iexplore") || action.ToLower().Contains("http") || action.ToLower().Contains("www"))
                        {
                            //ouvre une page web
                            action = Regex.Replace(action, "iexplore.exe", "", RegexOptions.IgnoreCase);
                            // "iexplore.exe" is removed in any case, and backslashes become
                            // slashes before the browser opens.
                            action = action.Trim().Replace("\\", "/");
                            ViewModelBase.LauncherAppService.OpenBrowserAsync(action);
                        }
                        else if (action.Contains(".exe") || action.Contains(" "))
                        {
                            // ouvre une application
                            //Split le chemin de l'application et les éventuels paramètres de lancements
                            if (action.Contains(".exe"))
                            {
                                filename = action.Substring(0, action.IndexOf(".exe") + 4);
                                error = action.Substring(action.IndexOf(".exe") + 4).Trim();
                            }
                            else
                            {
                                string[] zones = action.Split(' ');
                                // The application is the quoted part, quotes included, when the
                                // action starts with a quote, otherwise the first word. Everything
                                // after it is parsed as command-line arguments. Example: "\"my
                                // app\" -x 1" gives the application "\"my app\"" and the arguments
                                // "-x 1".
                                string application = action.StartsWith("\"") ? action.Substring(0, action.IndexOf("\"", 1) + 1) : zones[0];
                                string remains = action.Replace(application, "").Trim();
                                
                                string[] lst = Arguments.SplitCommandLine(remains);
                                Arguments parameters = new Arguments(lst);
                                ViewModelBase.LauncherAppService.OpenSharedApp(application, parameters.Parameters);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The log shows the split file name and arguments when they were set, else
                        // the whole action, with the session token masked.
                        string message = error != null ? $"{filename} {error}" : action;
                        if (!string.IsNullOrEmpty(sessionId))
                        {
                            message = message.Replace(sessionId, "***");
                        }
                        Diagnostic.Log(Diagnostic.ELevelLog.Error, message, ex.Message);
                    }
                }
            });

        }

        /// <summary>
        /// Méthode d'ajout de pointage
        /// </summary>
        private async void AddNewPointage()
        {
            // The form is built on a worker thread and pushed on the main thread; the time entry
            // is created for Entity.
            await Task.Run(() =>
            {
                IsLoading = true;
                HideMenu();
                FormPointageViewModel vm = new FormPointageViewModel();
                vm.Create(Entity);
                FormPointageView page = new FormPointageView
                {
                    BindingContext = vm
                };

                IsLoading = false;
                MainThread.BeginInvokeOnMainThread(() => Navigation.PushAsync(page, true));
            });
        }

        /// <summary>
        /// Méthode d'ajout de prime
        /// </summary>
        private async void AddPrime()
        {
            await Task.Run(() =>
            {
                IsLoading = true;
                HideMenu();
                FormPrimeViewModel vm = new FormPrimeViewModel();
                vm.Create(Entity);
                FormPrimeView page = new FormPrimeView
                {
                    BindingContext = vm
                };
                IsLoading = false;
                MainThread.BeginInvokeOnMainThread(() => Navigation.PushAsync(page, true));
            });
        }
        /// <summary>
        /// Méthode d'ajout de ressources matérielles
        /// </summary>
        private void AddRessourceMaterielle()
        {
            // The selection page calls RessourceMaterielleSelected back with the chosen resource.
            AbstractAppManager.Instance.PresentContentPage<SelectionRessourcesMateriellesViewModel>(Entity, new ActionCallBack(RessourceMaterielleSelected));
        }

        /// <summary>
        /// Méthode de transition de la page de liste des ressources matérielles à la page dédiée aux ressources matérielles sélectionnées
        /// </summary>
        /// <param name="o"></param>
        public bool RessourceMaterielleSelected(object o)
        {
            // Non-resource arguments are ignored. The return value is false on every path.
            if (o is Ressource)
            {
                IsLoading = true;

                FormRessourcesMateriellesViewModel vm = new FormRessourcesMateriellesViewModel();
                vm.Create((Ressource)o);
                FormRessourcesMateriellesView page = new FormRessourcesMateriellesView
                {
                    BindingContext = vm
                };

                IsLoading = false;
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // After the form is pushed, App.PreviousPage is removed from the stack so that
                    // going back from the form skips the page recorded there.
                    Navigation.PushAsync(page, true);
                    Navigation.RemovePage(App.PreviousPage);
                });
            }

            return false;
        }
        /// <summary>
        /// Méthode de demande d'article
        /// </summary>
        private void DemandeArticle()
        {
            // The article picker calls DemanderArticle_CallBack with the chosen item.
            AbstractAppManager.Instance.PresentContentPage<SelectionArticleViewModel>(InterventionFactory.Factory.Persistent, true, "DemandeAchat", new ActionCallBack(DemanderArticle_CallBack), false);
            HideMenu();
        }


        /// <summary>
        /// Rappel de demande d'article avec réception de l'article sélectionné
        /// </summary>
        /// <param name="article"></param>
        /// <returns></returns>
        public bool DemanderArticle_CallBack(object article)
        {
            HideMenu();

            if (article is dao.Article || article is CustomArticle)
            {
                // A stored article leads to a store-exit request and an unstored one to a purchase
                // request. Each needs its own right, and a stored article without the store-exit
                // right does not fall back to a purchase request. Returns true only when a form
                // was opened; otherwise the not-allowed message is shown.
                var isStored = StockFactory.Factory.IsStored(article as dao.Article);
                if (isStored && DroitManager.Authorized("demandeSortieMagasin.nouveau", "intervention", false, true))
                {
                    FormDemandeSortieMagasinViewModel vm = new FormDemandeSortieMagasinViewModel();
                    vm.Create(Entity, article as dao.Article, true);
                    ViewForms.Achat.FormDemandeArticle.FormDemandeArticleView view = new ViewForms.Achat.FormDemandeArticle.FormDemandeArticleView
                    {
                        BindingContext = vm
                    };
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await App.CurrentPage.Navigation.PushAsync(view);
                    });
                    return true;
                }
                
                if(!isStored && DroitManager.Authorized("demandeAchat.nouveau", "intervention", false, true))
                {
                    FormDemandeAchatViewModel vm = new FormDemandeAchatViewModel();
                    vm.Create(Entity, article as dao.Article, true);
                    ViewForms.Achat.FormDemandeArticle.FormDemandeArticleView view = new ViewForms.Achat.FormDemandeArticle.FormDemandeArticleView
                    {
                        BindingContext = vm
                    };
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await App.CurrentPage.Navigation.PushAsync(view);
                    });
                    return true;
                }

                DroitManager.NotAllowedMessage();
            }

            return false;
        }


        /// <summary>
        /// Méthode de sortie d'article
        /// </summary>
        private void SortirArticle()
        {
            AbstractAppManager.Instance.PresentContentPage<SelectionArticleViewModel>(InterventionFactory.Factory.Persistent, false, "LigneDepense", new ActionCallBack(SortirArticle_CallBack), false);
        }

        /// <summary>
        /// Méthode de sortie d'article avec réception de l'article sélectionné
        /// </summary>
        /// <param name="article"></param>
        /// <returns></returns>
        public bool SortirArticle_CallBack(object article)
        {
            FormSortieStockViewModel vm = new FormSortieStockViewModel();
            bool result = true;
            // A plain article is taken out with no store code. A quantity-per-store line loads its
            // article from the offline store by id and passes its store code. The form is pushed
            // only when Create succeeds, and the callback returns true in every case.
            if (article is dao.Article articleResult) result = vm.Create(Entity, articleResult, string.Empty, true);
            else if (article is CustomRelQteArticleMagasin relQteArticleMagasinResult) result = vm.Create(Entity, DataManager.Offline.GetObject<dao.Article>(nameof(dao.Article), relQteArticleMagasinResult.ArticleId), relQteArticleMagasinResult.MagasinCode, true);

            FormSortieStockView view = new FormSortieStockView
            {
                BindingContext = vm
            };
            if (result) Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
            HideMenu();
            return true;
        }

        /// <summary>
        /// Méthode de masquage de menu intervention
        /// </summary>
        public override void HideMenu()
        {
            // Run on the main thread because the menu flags are bound to the view. The setters
            // cascade into one another, and MenuIsOpen is raised once at the end.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                MenuVisible = false;
                ContextualMenuIsOpen = false;
                MenuPlusIsOpen = false;
                MenuPhotoIsOpen = false;
                RaisePropertyChange(nameof(MenuIsOpen));
            });
        }

        #region Méthodes utiles au chargement de la fiche d'intervention

        /// <summary>
        /// Méthode de chargement du tableau de bord d'intervention
        /// </summary>
        public async void LoadDetailIntervention()
        {
            await Task.Run(() =>
            {
                if (Entity != null)
                {
                    string statutITV = "";
                    // A sub-intervention (MereId set) uses the sub-intervention filter, any other
                    // the intervention filter. The status string joins the three filter attributes
                    // with "|", for example "a|b|c"; it stays empty when the filter is missing.
                    string filtreItvId = string.IsNullOrEmpty(Entity.MereId) ? FiltreInterventionViewModel.ID_FILTRE_ITV : FiltreInterventionViewModel.ID_FILTRE_SOUS_ITV;
                    var filtre = DomainObjectFactory.GetLocalFiltre(filtreItvId);
                    if (filtre != null)
                    {
                        statutITV += filtre.Attributes["intervention_statuts"].Value + "|";
                        statutITV += filtre.Attributes["taches_statuts"].Value + "|";
                        statutITV += filtre.Attributes["releves_statuts"].Value;
                    }

                    DetailInterventionsViewModel = new DetailInterventionsViewModel();
                    DetailInterventionsViewModel.InstanceInterventionViewModel = InstanceInterventionViewModel;
                    DetailInterventionsViewModel.Init(Entity, InstanceInterventionViewModel, statutITV);
                    MainThread.BeginInvokeOnMainThread(() => RaisePropertyChange(nameof(DetailInterventionsViewModel)));
                }
            });
        }

        /// <summary>
        /// Méthode de chargement du formulaire d'intervention
        /// </summary>
        public async Task LoadFormulaireIntervention()
        {
            // ScanParcToFinish awaits this task. InstanceInterventionViewModel is this instance,
            // set in the constructor, so the form is initialised with the sheet's own Entity.
            await Task.Run(() =>
            {
                if (Entity != null)
                {
                    FormInterventionViewModel = new FormInterventionViewModel(InstanceInterventionViewModel);
                    this.FormInterventionViewModel.Init(InstanceInterventionViewModel.Entity);
                    MainThread.BeginInvokeOnMainThread(() => RaisePropertyChange(nameof(FormInterventionViewModel)));
                }
            });
        }

        /// <summary>
        /// Méthode de chargement des boutons contextuels d'intervention
        /// </summary>
        public async void LoadMenuBoutonsContextuels()
        {
            await Task.Run(() =>
            {
                //Chargement des boutons de la colonne de droite d'ajout
                if (Entity != null && !ReadOnly)
                {
                    ObservableCollectionFast<ModelCommand> menuContextualPlusSourceTemp = new ObservableCollectionFast<ModelCommand>();
                    ObservableCollectionFast<ModelCommand> menuContextualPhotoSourceTemp = new ObservableCollectionFast<ModelCommand>();

                    // The photo menu always offers camera, photo library and file picker.
                    menuContextualPhotoSourceTemp.AddRange(new List<ModelCommand>
                    {
                        new ModelCommand() { Command = TakePictureCommand, Icone = "photo.png".Convert(), Title = Trad.prendre_une_photo },
                        new ModelCommand() { Command = PickPictureCommand, Icone = "folder_blanc.png".Convert(), Title = Trad.phototheque },
                        new ModelCommand() { Command = AddFileCommand, Icone = "file.png".Convert(), Title = Trad.parcourir }
                    });

                    // Sending a repairable item to the workshop needs equipment, an address with
                    // ControleReparable, a connection and a server product version of at least
                    // 460. The branches below then decide from the equipment's type and its
                    // ancestors or descendants.
                    bool envoyerReparableEnAtelierPossible = false;
                    ElementParc parc = Entity?.Parc;
                    if (parc != null && Entity.Adresse?.ControleReparable == true && EvrenixServices.CanConnect && EvrenixServices.ProductVersionEvrenix >= 460)
                    {
                        ///Un Objet réparable affecté par l'utilisateur à l'Intervention possédant un déplacement de type « Aller » est en attente de traitement
                        ////  => condition pour reprendre un objet réparable en atelier

                        if (parc.TypeElementParc == Referentiel.CodeLibelles.TypeElementParc.ObjReparable)
                        {
                            if (!IsParcCompatibleTypeElementParcArboAscendante(parc.Pere, Referentiel.CodeLibelles.TypeElementParc.ObjMagasin)
                                && !IsParcCompatibleTypeElementParcArboAscendante(parc.Pere, Referentiel.CodeLibelles.TypeElementParc.ObjAtelierReparation))
                            {
                                //Si DI == null, c'est un Objet réparable ayant son Parc parent n'étant pas de type AtelierDeReparation
                                //  => condition pour renvoyer un objet réparable en atelier
                                envoyerReparableEnAtelierPossible = true;
                            }
                            else
                            {
                                //Si DI != null, c'est un Objet réparable ayant son Parc parent de type Magasin/AtelierDeReparation => 
                                //  => envoyerReparableEnAtelierPossible == false
                                envoyerReparableEnAtelierPossible = false;
                            }
                        }
                        else if (parc.TypeElementParc != null) //l'adresse est déjà connue
                        {
                            if (parc.TypeElementParc == Referentiel.CodeLibelles.TypeElementParc.ObjAtelierReparation || parc.TypeElementParc == Referentiel.CodeLibelles.TypeElementParc.ObjMagasin)
                            {
                                //Si DI == null et que c'est un atelier ou un magasin
                                //  => pas de condition pour renvoyer un objet réparable en atelier
                                envoyerReparableEnAtelierPossible = false;
                            }
                            else
                            {
                                //Si DI == null, c'est un Parc de type Société, Site, salle, Dépôt, etc. (n'importe quoi sauf atelier ou magasin)
                                //Condition :
                                //Un descendant direct ou indirect du Parc Parc réparable. Ce descendant doit être en état
                                //de Totalement opérationnel et ne doit pas être sur tech et doit posséder un descendant de
                                //type Objet réparable en état technique Totalement opérationnel et ne doit pas être sur tech
                                //Pour rappel, les états technique possibles sont Totalement opérationnel, Fonctionnement
                                //détérioré, Arrêt pour révision, et Hors service.
                                envoyerReparableEnAtelierPossible = IsParcCompatibleTypeElementParcArboDescendante(parc, Referentiel.CodeLibelles.TypeElementParc.ObjReparable);
                            }
                        }
                    }

                    // Sending back to a store also needs a completed intervention, and the
                    // equipment must be a repairable item with a workshop somewhere above it.
                    bool envoyerReparableEnMagasinPossible = false;
                    parc = Entity?.Parc;
                    if (parc != null && Entity.Adresse?.ControleReparable == true && Entity.StatutId == Referentiel.Statuts.Intervention.CodeTerminee && EvrenixServices.CanConnect && EvrenixServices.ProductVersionEvrenix >= 460)
                    {
                        ///Un Objet réparable affecté par l'utilisateur à l'Intervention possédant un déplacement de type « Retour » est en attente de traitement
                        ///OU
                        ///Un Objet réparable appartenant à l'Intervention possède un déplacement de type « Retour » est en attente de traitement
                        if (parc.TypeElementParc == Referentiel.CodeLibelles.TypeElementParc.ObjReparable)
                        {
                            envoyerReparableEnMagasinPossible = IsParcCompatibleTypeElementParcArboAscendante(parc.Pere, Referentiel.CodeLibelles.TypeElementParc.ObjAtelierReparation);
                        }
                    }

                    if (envoyerReparableEnAtelierPossible)
                    {
                        menuContextualPlusSourceTemp.Add(new ModelCommand { Command = EnvoyerReparableAtelierCommand, Icone = "typeElementParc_REPARABLE_blanc.png".Convert(), Title = Trad.envoyer_reparable_atelier });
                    }
                    if (envoyerReparableEnMagasinPossible)
                    {
                        menuContextualPlusSourceTemp.Add(new ModelCommand { Command = EnvoyerReparableMagasinCommand, Icone = "typeElementParc_REPARABLE_blanc.png".Convert(), Title = Trad.envoyer_reparable_magasin });
                    }

                    // Each add entry below needs its right, and most also need a configuration
                    // flag or data in the offline store.
                    if (DroitManager.Authorized("rapport.nouveau", "intervention", false, true))
                    {
                        //ajouter temps passé
                        if (ConfigurationManagerAccess.Manager.GetBoolValue("workflow.intervention.autoriserAjoutPointage"))
                        {
                            menuContextualPlusSourceTemp.Add(new ModelCommand { Command = AddNewPointageCommand, Icone = "pointage_blanc.png".Convert(), Title = Trad.renseigner_temps });
                        }
                    }

                    if (DroitManager.Authorized("ressourcePlanifiee.nouveau", "intervention", false, true))
                    {
                        //ajouter ressource matérielle
                        if (DataManager.Offline.Has(engine.Filtres.GetRessourcesMateriellesFiltre()))
                        {
                            menuContextualPlusSourceTemp.Add(new ModelCommand { Command = AddRessourceMaterielleCommand, Icone = "cartAdd.png".Convert(), Title = Trad.ajouter_materiel });
                        }
                    }
                    
                    if (DroitManager.Authorized("elementPaye.nouveau", "intervention", false, true))
                    {
                        //ajouter prime ou astreinte
                        if (DataManager.Offline.Has(engine.Filtres.GetElementsPayesFiltre()) &&
                            (!EvrenixServices.IsValid("AA82") || PointageAssocie?.Pointage?.Astreinte == true))
                        {
                            menuContextualPlusSourceTemp.Add(new ModelCommand { Command = AddPrimeCommand, Icone = "cartAdd.png".Convert(), Title = Trad.ajouter_prime });
                        }
                    }

                    // All three article entries depend on article synchronisation being active.
                    if (ConfigurationManagerAccess.Manager.GetBoolValue("synchro.article.actif"))
                    {
                        //Sortir article
                        if (DroitManager.Authorized("mouvement.nouveau", "intervention", false))
                        {
                            menuContextualPlusSourceTemp.Add(new ModelCommand { Command = SortirArticleCommand, Icone = "article.png".Convert(), Title = Trad.sortir_article });
                        }

                        //Demande article
                        if (DroitManager.Authorized("demandeAchat.nouveau", "intervention", false, true)
                            || DroitManager.Authorized("demandeSortieMagasin.nouveau", "intervention", false, true))
                        {
                            menuContextualPlusSourceTemp.Add(new ModelCommand { Command = DemandeArticleCommand, Icone = "article.png".Convert(), Title = Trad.demander_article });
                        }

                        //Pointer dépense
                        if (DroitManager.Authorized("depense.nouveau", "intervention", false, true))
                        {
                            menuContextualPlusSourceTemp.Add(new ModelCommand { Command = AchatArticleCommand, Icone = "depense.png".Convert(), Title = Trad.saisir_une_depense });
                        }
                    }

                    // The scan button is hidden once the intervention is completed.
                    ScanButtonVisible = (Entity?.Statut?.Code ?? string.Empty) != Referentiel.Statuts.Intervention.CodeTerminee;

                    //Ajouter releve
                    if (DroitManager.Authorized("rapportReleves.nouveau", "intervention", false, true) && DroitManager.Authorized("releveLibre.nouveau", "intervention", false, true))
                    {
                        if (engine.Sync.Engine.GestionRapportReleve)
                        {
                            var dataSourceReleves = engine.Sync.GetCodesLibelle(SCodeClasse.CL_TYPE_RAPPORT_RELEVE);
                            // With a single report type, the entry is titled with that type's
                            // label; otherwise the generic "other reading" title is used.
                            // AddRapportReleve follows the same rule when clicked.
                            menuContextualPlusSourceTemp.Add(new ModelCommand { Command = RapportReleveCommand, Icone = "compteur.png".Convert(), Title = dataSourceReleves.Count == 1 ? dataSourceReleves[0].Libelle.UpperFirstChar() : StringExtensions.UpperFirstChar(Trad.ajouter_autre_releve) });
                        }
                    }

                    // Both collections are swapped on the main thread in one step.
                    MainThread.BeginInvokeOnMainThread(() => {
                        MenuContextualPlusSource = menuContextualPlusSourceTemp;
                        MenuContextualPhotoSource = menuContextualPhotoSourceTemp;
                    });
                }
            });
        }

        private async void LoadReparables()
        {
            CodeLibelle typeElementParcReparable = Referentiel.CodeLibelles.TypeElementParc.ObjReparable;

            // Collects the codes of every repairable item in the equipment's subtree, the
            // equipment included, then reads those items from the offline store.
            List<string> codesParcARecuperer = GetElementParcReparableCodeParc(Entity.Parc, typeElementParcReparable);
            ListReparables = DataManager.Offline.GetObjects<ElementParc>(engine.Filtres.GetReparables(codesParcARecuperer));
        }

        private async void LoadMagasins()
        {
            ListDestinationsReparable = DataManager.Offline.GetObjects<ElementParc>(engine.Filtres.GetDestinationsMagasinsReparables());
        }

        /// <summary>
        /// Depth-first walk: a node's code comes before its children's. Example: site S with child
        /// R1 (repairable), which has child R2 (repairable), gives [R1, R2].
        /// </summary>
        private List<string> GetElementParcReparableCodeParc(ElementParc elementParc, CodeLibelle typeElementParc)
        {
            List<string> liste = new List<string>();
            if (elementParc.TypeElementParc == typeElementParc)
            {
                liste.Add(elementParc.CodeParc);
            }

            foreach (ElementParc pere in elementParc?.Fils)
            {
                liste.AddRange(GetElementParcReparableCodeParc(pere, typeElementParc));
            }

            return liste;
        }

        /// <summary>
        /// Wraps each item in a ModelItem keyed by its unique id, unfocused, for the selection
        /// views.
        /// </summary>
        private List<ModelItem> ConstructModelItemsListFromElementParcReparable(List<ElementParc> listReparables)
        {
            List<ModelItem> list = new List<ModelItem>();
            foreach (ElementParc elementParcReparable in listReparables)
            {
                list.Add(new ModelItem()
                {
                    Persistent = elementParcReparable,
                    Id = elementParcReparable.Id,
                    Tag = elementParcReparable.GetUniqueId(),
                    Title = elementParcReparable.Libelle,
                    Focused = false
                });
            }

            return list;
        }

        private void EnvoyerReparableEnAtelier()
        {
            //Menu
            //Affichage couleur uniquement
            MenuPlusIsOpen = false;
            LoadReparables();


            List<ModelItem> listReparablesSourceModelItem = new List<ModelItem>();
            listReparablesSourceModelItem = ConstructModelItemsListFromElementParcReparable(ListReparables);

            SelectionReparableViewModel viewModel = new SelectionReparableViewModel();
            viewModel.Init(StringExtensions.UpperFirstChar(Trad.reparables), null, listReparablesSourceModelItem, null, null, Entity);

            SelectionReparableView view = new SelectionReparableView
            {
                BindingContext = viewModel
            };

            Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
        }

        private void EnvoyerReparableEnMagasin()
        {
            //Menu
            //Affichage couleur uniquement
            MenuPlusIsOpen = false;
            LoadMagasins();
            
            ListDestinationsReparableModelItem.Clear();

            List<string> parcsARecupérer = new List<string>();
            // The source items are the repairable items found by the intervention's own equipment
            // code. The same list is passed both as the source and as the repairable list.
            parcsARecupérer.Add(Entity?.CodeParc);
            
            List<ElementParc> list = DataManager.Offline.GetObjects<ElementParc>(engine.Filtres.GetReparables(parcsARecupérer));

            List<ModelItem> listSource = ConstructModelItemsListFromElementParcReparable(list);
            List<ModelItem> listSourceReparables = listSource;

            // Every store destination gets the store icon name as Description for the list
            // display.
            foreach (ElementParc elementParc in ListDestinationsReparable)
            {
                ListDestinationsReparableModelItem.Add(new ModelItem()
                {
                    Persistent = elementParc,
                    Id = elementParc.Id,
                    Tag = elementParc.GetUniqueId(),
                    Title = elementParc.Libelle,
                    Description = "typeElementParc_MAGASIN.png",
                    Focused = false
                });
            }

            FormDeplacementReparableViewModel viewModel = new FormDeplacementReparableViewModel();
            viewModel.Init(StringExtensions.UpperFirstChar(Trad.deplacements), listSource, ListDestinationsReparableModelItem, listSourceReparables, Entity, false);

            FormDeplacementReparableView view = new FormDeplacementReparableView
            {
                BindingContext = viewModel
            };

            Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
        }

        /// <summary>
        /// Méthode de recherche de la compatibilité d'un type d'élément parc grâce à la recherche de descendants posibles acceptant la compatibilité
        /// </summary>
        /// <param name="elementParc"></param>
        /// <param name="typeElementParc"></param>
        /// <returns></returns>
        private bool IsParcCompatibleTypeElementParcArboDescendante(ElementParc elementParc, CodeLibelle typeElementParc)
        {
            if (elementParc.TypeElementParc == typeElementParc)
            {
                return true;
            }

            foreach (ElementParc pere in elementParc?.Fils)
            {
                if (IsParcCompatibleTypeElementParcArboDescendante(pere, typeElementParc))
                {
                    //Dès qu'au moins 1 descendants est parmi la liste des descendants, on retourne vrai
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when the node or any ancestor up the Pere chain has the wanted type. Example:
        /// repairable R under workshop W under site S, checked from W for the workshop type,
        /// returns true at once.
        /// </summary>
        private bool IsParcCompatibleTypeElementParcArboAscendante(ElementParc elementParc, CodeLibelle typeElementParc)
        {
            if (elementParc.TypeElementParc == typeElementParc)
            {
                return true;
            }
            else if (elementParc?.Pere != null && IsParcCompatibleTypeElementParcArboAscendante(elementParc?.Pere, typeElementParc))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Méthode de chargement de la liste des éléments du menu de la fiche d'intervention
        /// </summary>
        public async void LoadMenuList()
        {
            await Task.Run(() =>
            {
                // The menu is built in a local collection off the main thread and assigned to
                // ListMenu on the main thread, so the view never sees a half-built list.
                ObservableCollectionFast<ModelCommand> temp = new ObservableCollectionFast<ModelCommand>();
                temp.Clear();

                // The workflow entries follow the allowed actions in _actions and appear only when
                // there is a linked time entry.
                if (PointageAssocie != null)
                {
                    if (Actions.Contains("EnTrajet"))
                    {
                        temp.Add(new ModelCommand
                        {
                            Title = StringExtensions.UpperFirstChar(Trad.partir_trajet),
                            Icone = "fa-car",
                            Command = ActionPointageCommand,
                            CommandParameter = new ActionPointageParametre { State = EWorkFlowInterventionState.EnTrajetIntervention }
                        });
                    }

                    if (Actions.Contains("Accepter"))
                    {
                        temp.Add(new ModelCommand
                        {
                            Title = StringExtensions.UpperFirstChar(Trad.accepter),
                            Icone = "fa-check",
                            Command = ActionPointageCommand,
                            CommandParameter = new ActionPointageParametre { State = EWorkFlowInterventionState.EnTrajetProgramme }
                        });
                    }

                    if (Actions.Contains("Terminer"))
                    {
                        temp.Add(new ModelCommand
                        {
                            Title = StringExtensions.UpperFirstChar(Trad.realiser),
                            Icone = "fa-stop",
                            Command = RealiserCommand,
                            CommandParameter = new ActionPointageParametre
                            {
                                State = EWorkFlowInterventionState.EnCoursIntervention
                            }
                        });
                        // After Réaliser, a follow-up entry is added when the factory lists at
                        // least one follow-up.
                        List<dao.DomainObject> suitesADonner = InterventionFactory.Factory.SuitesADonner;
                        if (suitesADonner.Count > 0)
                        {
                            temp.Add(new ModelCommand
                            {
                                Title = StringExtensions.UpperFirstChar(Trad.suite_donner),
                                Icone = "fa-cog",
                                Command = SuiteADonnerCommand
                            });
                        }
                    }

                    if (Actions.Contains("SurSite"))
                    {
                        temp.Add(new ModelCommand
                        {
                            Title = StringExtensions.UpperFirstChar(Trad.demarrer),
                            Icone = "fa-play",
                            Command = ActionPointageCommand,
                            CommandParameter = new ActionPointageParametre
                            {
                                State = EWorkFlowInterventionState.EnIntervention
                            }
                        });
                    }

                    if (Actions.Contains("Abandonner"))
                    {
                        // An active time entry offers Abandonner, an inactive one Refuser, each
                        // with its own icon; the local named icone holds the title.
                        string icone = PointageAssocie?.Actif ?? false
                            ? Trad.abandonner.UpperFirstChar()
                            : Trad.refuser.UpperFirstChar();
                        temp.Add(new ModelCommand
                        {
                            Title = icone,
                            Icone = PointageAssocie?.Actif ?? false ? "fa-times-circle-o" : "fa-minus-circle",
                            Command = AbandonCommand
                        });
                    }

                    if (Actions.Contains("RePlanification"))
                    {
                        temp.Add(new ModelCommand
                        {
                            Title = StringExtensions.UpperFirstChar(Trad.replanifier),
                            Icone = "fa-calendar-check-o",
                            Command = PlanificationCommand
                        });
                    }

                    if (Actions.Contains("Planification"))
                    {
                        temp.Add(new ModelCommand
                        {
                            Title = StringExtensions.UpperFirstChar(Trad.planifier),
                            Icone = "fa-calendar-check-o",
                            Command = PlanificationCommand
                        });
                    }

                    if (Actions.Contains("EnPause"))
                    {
                        temp.Add(new ModelCommand
                        {
                            Title = StringExtensions.UpperFirstChar(Trad.mettre_pause),
                            Icone = "fa-pause",
                            Command = PauseCommand
                        });
                    }
                }

                if (Entity != null)
                {
                    // Sign and resend are offered on completed or in-progress interventions whose
                    // linked time entry exists and is neither working nor active. Resend is
                    // visible only once IsInterventionSigned is true.
                    if (Entity.StatutId == Referentiel.Statuts.Intervention.CodeTerminee || Entity.StatutId == Referentiel.Statuts.Intervention.CodeEnCours)
                    {
                        //Cas où l'intervention a un rapport et où l'intervention n'est pas en trajet
                        if (PointageAssocie != null && PointageAssocie?.Pointage != null && PointageAssocie?.Working == false && PointageAssocie?.Actif != true)
                        {
                            temp.Add(new ModelCommand
                            {
                                Title = StringExtensions.UpperFirstChar(Trad.signer),
                                Icone = "signature_noir.png",
                                IconType = IconType.ImageSource,
                                Command = SignatureCommand
                            });

                            temp.Add(new ModelCommand
                            {
                                Title = StringExtensions.UpperFirstChar(Trad.renvoyer),
                                Icone = "fa-envelope-o",
                                Command = RenvoyerCommand,
                                Visible = IsInterventionSigned
                            });
                        }
                    }

                    foreach (ActionComplementaireModel action in ActionComplementaires)
                    {
                        temp.Add(new ModelCommand
                        {
                            Title = action.Title,
                            Icone = "fa-external-link",
                            Command = action.Command,
                            CommandParameter = action
                        });
                    }

                    if (!ReadOnly)
                    {
                        // Changing the equipment follows the same rule as a scan in
                        // OnScannerElementParc: not read-only, not historised or completed, and no
                        // maintenance operation.
                        if (Entity.StatutId != Referentiel.Statuts.Intervention.CodeHistorisee && Entity.StatutId != Referentiel.Statuts.Intervention.CodeTerminee
                            && string.IsNullOrEmpty(Entity.OperationMaintenanceId))
                        {
                            temp.Add(new ModelCommand
                            {
                                Title = StringExtensions.UpperFirstChar(Trad.changer_parc),
                                Icone = "fa-cog",
                                Command = PreciseParcCommand
                            });
                        }
                    }

                    if (ModeSaisieLibre && DroitManager.Authorized("interventionDeSuite.nouveau", null, false, true))
                    {
                        temp.Add(new ModelCommand
                        {
                            Title = StringExtensions.UpperFirstChar(Trad.intervention_de_suite),
                            Icone = "fa-cog",
                            Command = CreateSuiteCommand
                        });
                    }

                    if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("affichage.onglet.intervention.ListeGeoPositions", true))
                    {
                        temp.Add(new ModelCommand
                        {
                            Title = StringExtensions.UpperFirstChar(Trad.save_gps),
                            Icone = "fa-map-marker",
                            Command = GeolocaliserCommand
                        });
                    }
                    
                }
                MainThread.BeginInvokeOnMainThread(() => ListMenu = temp);
            });
        }

        /// <summary>
        /// Méthode de chargement de la liste des consignes d'intervention
        /// </summary>
        public async void LoadConsignesIntervention()
        {
            await Task.Run(() =>
            {
                List<ModelItem> result = new List<ModelItem>();
                if (InterventionFactory.Factory.LoadConsignes())
                {
                    if (InterventionFactory.Factory.ConsignesData != null)
                    {
                        foreach (ConsigneIntervention consigneIntervention in InterventionFactory.Factory.ConsignesData)
                        {
                            string pictoPath = consigneIntervention.PictogrammePath;
                            // A missing pictogram path with a connection available triggers an
                            // online read. The result is added to the offline store and its path
                            // used, and any error is ignored, which leaves the path empty.
                            if (string.IsNullOrEmpty(pictoPath) && EvrenixServices.CanConnect)
                            {
                                //Cas où on s'est déjà authentifié depuis le mobile mais le pictogramme n'a pas encore été téléchargée
                                try
                                {
                                    ConsigneIntervention itvOnline = DataManager.Online.GetObject<ConsigneIntervention>(nameof(ConsigneIntervention), consigneIntervention.Id);
                                    if (itvOnline != null)
                                    {
                                        DataManager.Offline.Append(nameof(ConsigneIntervention), itvOnline);
                                        pictoPath = itvOnline.PictogrammePath;
                                    }
                                }
                                catch
                                {
                                }
                            }

                            result.Add(new ModelItem(consigneIntervention)
                            {
                                Title = consigneIntervention.Libelle,
                                Description = consigneIntervention.Note ?? "",
                                SubTitle = File.Exists(pictoPath) ? pictoPath : string.Empty //Devient le chemin du pictogramme si existant
                            });
                        }
                    }
                }

                MainThread.BeginInvokeOnMainThread(() => ConsignesIntervention = new ObservableCollectionFast<ModelItem>(result));
            });
        }

        /// <summary>
        /// Méthode de chargement du parc courant
        /// </summary>
        private async void ChangeParc()
        {
            //Condition vérifiant si plusieurs parcs sont présents dans le formulaire d'intervention
            bool confirmed = true;

            // Unsaved form complements need confirmation, since a new equipment affects them.
            if (FormInterventionViewModel.HasModificationComplements)
            {
                confirmed = await Dialog.ShowQuestionAsync(StringExtensions.UpperFirstChar(Trad.information)
                , StringExtensions.UpperFirstChar(Trad.changement_parc_complements), StringExtensions.UpperFirstChar(Trad.confirmer), StringExtensions.UpperFirstChar(Trad.annuler));
            }
            
            if (confirmed)
            {
                await Task.Run(() =>
                {
                    HideMenu();

                    //Le parc est différent de null et de pas encore synchro et pas encore DI
                    bool changeParcAutorise = Entity != null && string.IsNullOrEmpty(Entity.OperationMaintenanceId) && Entity.DI == null;

                    ArboParcViewModel viewModel = new ArboParcViewModel();
                    viewModel.Init(null, null, Entity.Parc?.Id, Entity, null, changeParcAutorise, false, false
                        , PreciseParcSelected, null, Trad.demande.ToUpper()
                        , StringExtensions.UpperFirstChar(Trad.selection_parc));

                    ArboParcView view = new ArboParcView
                    {
                        BindingContext = viewModel
                    };
                    Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
                });
            }
        }

        /// <summary>
        /// Méthode de suite à donner de l'intervention en cours
        /// </summary>
        private void SuiteADonner()
        {
            SuiteADonnerViewModel viewModel = new SuiteADonnerViewModel(this);
            viewModel.Init();

            SuiteADonnerView page = new SuiteADonnerView(viewModel);

            MainThread.BeginInvokeOnMainThread(() => App.CurrentPage.Navigation.PushModalAsync(page));
        }

        /// <summary>
        /// Méthode de retour du changement du parc sélectionné
        /// </summary>
        /// <param name="elementParc"></param>
        /// <returns></returns>
        public bool PreciseParcSelected(DomainObject elementParc)
        {
            // ParcChanged from the base applies the new equipment. On success the header is
            // refreshed and the tree page is closed.
            var result = ParcChanged(elementParc);

            if (result)
            {
                RefreshParc();
                AbstractAppManager.Instance.Back(true);
            }
            return result;
        }

        /// <summary>
        /// Méthode de chargement des statuts d'intervention
        /// </summary>
        private void LoadStatus()
        {
            // The old lists are emptied before new instances are assigned, so any holder of the
            // old list sees it cleared.
            DataSourceStatutsInterventions.Clear();
            DataSourceStatutsTaches.Clear();
            DataSourceStatutsInterventions = new List<ModelItem>(InterventionFactory.Factory.LoadStatusIntervention(Entity));
            DataSourceStatutsTaches = new List<ModelItem>(InterventionFactory.Factory.LoadStatusTache());
        }

        /// <summary>
        /// Méthode de préparation du model de modification du statut
        /// </summary>
        private void PrepareEditModel()
        {
            #region model intervention

            // A current activity that is no longer in progress after being reloaded is cleared
            // from the workflow.
            if (WorkflowIntervention.Instance.ActiviteCourante != null)
            {
                WorkflowIntervention.Instance.ActiviteCourante.Reload();
                if (!WorkflowIntervention.Instance.ActiviteCourante.EnCours)
                {
                    WorkflowIntervention.Instance.DefinirActiviteCourante(null);
                }
            }

            if (Entity != null)
            {
                if (Entity.Parc == null)
                {
                    ParcLibelle = "";
                }
                else
                {
                    // The label is the short path, with the appellation in parentheses when it is
                    // set and not already part of the label. Example: label "Pump P3" with
                    // appellation "P3" gives the path alone; appellation "A7" gives "path (A7)".
                    ParcLibelle = string.IsNullOrEmpty(Entity.Parc.Appellation) || Entity.Parc.Libelle.Contains(Entity.Parc.Appellation)
                        ? Entity?.ParcCheminCourt ?? ""
                        : $"{Entity.ParcCheminCourt} ({Entity.Parc.Appellation})";
                }
            }
            #endregion

            #region model pointage

            // Without a time entry, the actions come from the workflow for the intervention alone.
            // With one, the subtitle and the actions come from the entry.
            if (PointageAssocie == null || PointageAssocie.Persistent == null)
            {
                _actions = null;
                AllowActions(WorkflowIntervention.Instance.ActionsSurPointage(null, Entity));

                SubtitlePointage = "";
            }
            else
            {
                string dateVente = EvrenixUtils.DateToString(PointageAssocie.DateAchatVente);
                string heureVente = EvrenixUtils.TimeToString(PointageAssocie.DateAchatVente.TimeOfDay);
                string heureReelle = EvrenixUtils.TimeToString(PointageAssocie.DateAchatVente.Add(EvrenixUtils.DecimalToTime(PointageAssocie.QuantiteAchatVente)).TimeOfDay);

                //  Déplacement des dates prévues pour pointage avant d'autres modif.
                if (PointageAssocie.DateAchatVente.Date != DateTime.Today
                    && PointageAssocie.DateAchatVente.Date != WorkflowIntervention.Instance.DateCourante)
                {
                    SubtitlePointage = Trad.prevu_le + " " + EvrenixUtils.DateToString(PointageAssocie.DateAchatVente.Date);
                }
                else
                {
                    if (PointageAssocie.DateAchatVente.TimeOfDay != TimeSpan.Zero)
                    {
                        SubtitlePointage = Trad.prevu_a + " " + heureVente;
                    }
                    else
                    {
                        SubtitlePointage = Trad.prevu_a + " " + Trad.non_defini;
                    }
                }

                WorkflowIntervention.Instance.DefinirActivite(PointageAssocie.Pointage);

                //Définition de la liste des actions disponibles dans les boutons statut
                List<string> actions = WorkflowIntervention.Instance.ActionsSurPointage(PointageAssocie.Pointage);
                _actions = null;
                AllowActions(actions);
            }
            #endregion

            ReadOnly = false;
            // Any read-only level other than Not makes the sheet read-only. With a time entry, the
            // modifying workflow actions are then removed from _actions.
            if (Entity != null && InterventionFactory.Factory.IsReadOnly(Entity) !=  InterventionFactory.InterventionReadOnly.Not)
            {
                ReadOnly = true;
            }
            if (ReadOnly && PointageAssocie != null)
            {
                BlockActions(WorkflowIntervention.MODIFICATION_ACTIONS);
            }

            #region chargement de actions complémentaires
            // Up to four configured actions. A value needs exactly three "|"-separated parts,
            // title|description|action, or it is skipped. Tag is the key's number, 1 to 4.
            // Example: "Plan|Open plan|viewer %%PARC%%" in prog2 gives Tag 2 and the action
            // "viewer @@PARC@@", since "%%" becomes "@@".
            string[] prog = new string[] { "workflow.intervention.prog1", "workflow.intervention.prog2", "workflow.intervention.prog3", "workflow.intervention.prog4" };
            this.ActionComplementaires.Clear();
            for (int i = 1; i <= prog.Length; i++)
            {
                if (!string.IsNullOrEmpty(ConfigurationManagerAccess.Manager.GetValue(prog[i - 1], "")))
                {
                    string[] lst = ConfigurationManagerAccess.Manager.GetValue(prog[i - 1], "").Split('|');
                    if (lst.Length == 3)
                    {
                        ActionComplementaireModel action = new ActionComplementaireModel
                        {
                            Tag = i,
                            Title = lst[0],
                            Description = lst[1],
                            Action = lst[2].Replace("%%", "@@"),
                            Command = ActionComplementairesCommand
                        };
                        ActionComplementaires.Add(action);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Méthode de préparation du model de modification
        /// </summary>
        private void PrepareModel()
        {
            // Points the workflow and the shared factories at this sheet again, since another
            // screen may have changed them.
            WorkflowIntervention.Instance.DefinirActivite(PointageAssocie?.Pointage);
            ParcFactory.Factory.Persistent = Entity?.Parc;
            ParcFactory.Factory.CodeParc = Entity?.CodeParc ?? string.Empty;
            ParcFactory.Factory.Adresse = Entity?.Adresse;
            InterventionFactory.Factory.Persistent = Entity;
            ReleveCompteurFactory.Factory.Persistent = Entity;

            // An intervention in progress keeps its workflow state. Otherwise the state becomes
            // selected, or not initialised without an entity.
            if (WorkflowInterventionFactory.Factory.State != EWorkFlowInterventionState.EnCoursIntervention)
            {
                WorkflowInterventionFactory.Factory.State = Entity != null ? EWorkFlowInterventionState.InterventionSelectionnee : EWorkFlowInterventionState.NonInitialise;
            }
        }
        
        /// <summary>
        /// Méthode de planification d'intervention
        /// </summary>
        private void Planification()
        {
            HideMenu();
            base.Planification();
        }

        /// <summary>
        /// Méthode d'abandon d'intervention
        /// </summary>
        private void Abandon()
        {
            HideMenu();
            base.Abandon();
        }

        /// <summary>
        /// Méthode de réalisation du pointage après confirmation
        /// </summary>
        /// <param name="parametre"></param>
        private void Realiser(ActionPointageParametre parametre)
        {
            InterventionFactory.EAutorisationStatut autorisation = InterventionFactory.EAutorisationStatut.Autorise;
            // The completion check runs only with the real-time report option. Without it,
            // realising is always allowed to proceed to the confirmation.
            if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.rapport.tempsReel", false))
            {
                autorisation = InterventionFactory.Factory.AutoriserStatutTerminee(Entity, false, true);
            }

            // Any other result, such as a refusal, does nothing here and shows no message.
            bool realisationPossible = autorisation == InterventionFactory.EAutorisationStatut.Autorise
                || autorisation == InterventionFactory.EAutorisationStatut.NonVerifie
                || autorisation == InterventionFactory.EAutorisationStatut.AutoriseAvecAvertissement;

            if (realisationPossible)
            {
                Dialog.ShowQuestion(StringExtensions.UpperFirstChar(Trad.realisation_pointage), StringExtensions.UpperFirstChar(Trad.ask_realisation_pointage), () => ActionPointageCommand.Execute(parametre));
            }
        }

        #endregion
        #endregion

        #region rappels sur messagingcenter
        public override void MessageSubscribe()
        {
            base.MessageSubscribe();

            // When the form changes, the report text and label are copied from the factory's
            // intervention, if it holds one, and the sheet is rebound.
            MessagingCenter.Subscribe<InterventionViewModel>(this, "formModified", (InterventionViewModel sender) =>
            {
                if (InterventionFactory.Factory.Persistent is dao.Intervention i)
                {
                    Entity.DescriptifCompteRendu = i.DescriptifCompteRendu;
                    Entity.Libelle = i.Libelle;

                    BindToView();
                }
            });

            MessagingCenter.Subscribe<InterventionViewModel>(this, "refreshPointages", (InterventionViewModel sender) =>
            {
                // Reloads the time entries. When exactly one exists it becomes the linked entry;
                // with several, the current link is kept. The action and subtitle rules below are
                // the same as in PrepareEditModel and should be changed together.
                InterventionFactory.Factory.LoadPointages();
                IsPointageVisibles = InterventionFactory.Factory.PointagesData?.Count > 0;

                if (IsPointageVisibles)
                {
                    if (InterventionFactory.Factory.PointagesData?.Count == 1)
                        PointageAssocie = new PointageModel(InterventionFactory.Factory.PointagesData.First());

                    #region mise à jour des boutons de statut
                    if (PointageAssocie == null || PointageAssocie.Persistent == null)
                    {
                        _actions = null;
                        AllowActions(WorkflowIntervention.Instance.ActionsSurPointage(null, Entity));

                        SubtitlePointage = "";

                    }
                    else
                    {
                        string dateVente = EvrenixUtils.DateToString(PointageAssocie.DateAchatVente);
                        string heureVente = EvrenixUtils.TimeToString(PointageAssocie.DateAchatVente.TimeOfDay);
                        string heureReelle = EvrenixUtils.TimeToString(PointageAssocie.DateAchatVente.Add(EvrenixUtils.DecimalToTime(PointageAssocie.QuantiteAchatVente)).TimeOfDay);

                        //  Déplacement des dates prévues pour pointage avant d'autres modif.
                        if (PointageAssocie.DateAchatVente.Date != DateTime.Today
                            && PointageAssocie.DateAchatVente.Date != WorkflowIntervention.Instance.DateCourante)
                        {
                            SubtitlePointage = Trad.prevu_le + " " + EvrenixUtils.DateToString(PointageAssocie.DateAchatVente.Date);
                        }
                        else
                        {
                            if (PointageAssocie.DateAchatVente.TimeOfDay != TimeSpan.Zero)
                            {
                                SubtitlePointage = Trad.prevu_a + " " + heureVente;
                            }
                            else
                            {
                                SubtitlePointage = Trad.prevu_a + " " + Trad.non_defini;
                            }
                        }

                        WorkflowIntervention.Instance.DefinirActivite(PointageAssocie.Pointage);

                        //Définition de la liste des actions disponibles dans les boutons statut
                        List<string> actions = WorkflowIntervention.Instance.ActionsSurPointage(PointageAssocie.Pointage);
                        _actions = null;
                        AllowActions(actions);
                    }
                    #endregion
                }
            });
        }
        public override void MessageUnsubscribe()
        {
            // Both handlers added in MessageSubscribe are removed so that a closed sheet no longer
            // reacts.
            base.MessageUnsubscribe();

            MessagingCenter.Unsubscribe<InterventionViewModel>(this, "formModified");
            MessagingCenter.Unsubscribe<InterventionViewModel>(this, "refreshPointages");
        }
        #endregion
        #region Rappels

        public override async Task<bool> ActionPointage(ActionPointageParametre parameter)
        {
            // The menus are closed before the workflow step runs in the base.
            HideMenu();
            return await base.ActionPointage(parameter);
        }

        public override void SyncPointage(DomainObject persistent)
        {
            // After the base syncs the time entry, the factories, actions and subtitle are rebuilt
            // from it.
            base.SyncPointage(persistent);
            PrepareModel();
            PrepareEditModel();
        }
        #endregion

        #region Demandeur

        private void ContactDemandeur()
        {
            var configMenuTypes = new ActionSheetConfig
            {
                Title = StringExtensions.UpperFirstChar(Trad.numero_contact_ask),
                UseBottomSheet = Device.RuntimePlatform != "Android",
                Cancel = new ActionSheetOption(StringExtensions.UpperFirstChar(Trad.annuler))
            };

            // Each sheet option dials the raw number held in SubTitle; without numbers, an
            // information toast is shown instead.
            if (NumerosDemandeur.Count > 0)
            {
                foreach (ModelItem item in NumerosDemandeur)
                {
                    configMenuTypes.Add(item.Title, () => AbstractAppManager.Instance.CallNumber(item.SubTitle));
                }

                UserDialogs.Instance.ActionSheet(configMenuTypes);
            }
            else
            {
                Toast.Show(Toast.EBadge.Info, StringExtensions.UpperFirstChar(Trad.aucun_numero_telephone));
            }
        }

        private async void LoadNumerosDemandeur()
        {
            // Without a demandeur nothing is loaded, including the establishment fallback below.
            if (Entity.Demandeur == null)
                return;

            await Task.Run(() =>
            {
                if (NumerosDemandeur != null && Entity.Demandeur != null)
                {
                    NumerosDemandeur.Clear();
                    // Mobile, office and home numbers are added in that order, each only when set.
                    if (!string.IsNullOrEmpty(Entity.Demandeur.TelephonePortable))
                    {
                        NumerosDemandeur.Add(new ModelItem()
                        {
                            Title = $"{StringExtensions.UpperFirstChar(Trad.portable)}\r\t{Entity.Demandeur.TelephonePortable}",
                            SubTitle = Entity.Demandeur.TelephonePortable
                        });
                    }

                    if (!string.IsNullOrEmpty(Entity.Demandeur.TelephoneBureau))
                    {
                        NumerosDemandeur.Add(new ModelItem()
                        {
                            Title = $"{StringExtensions.UpperFirstChar(Trad.bureau)}\r\t{Entity.Demandeur.TelephoneBureau}",
                            SubTitle = Entity.Demandeur.TelephoneBureau
                        });
                    }

                    if (!string.IsNullOrEmpty(Entity.Demandeur.TelephoneDomicile))
                    {
                        NumerosDemandeur.Add(new ModelItem()
                        {
                            Title = $"{StringExtensions.UpperFirstChar(Trad.domicile)}\r\t{Entity.Demandeur.TelephoneDomicile}",
                            SubTitle = Entity.Demandeur.TelephoneDomicile
                        });
                    }
                }

                // In service mode with no demandeur number, the phone of the establishment found
                // from the equipment is offered.
                if (EvrenixServices.ModeService && NumerosDemandeur.Count == 0)
                {
                    //Cas où l'intervention ne contient pas le téléphone du demandeur mais qu'il existe un téléphone du parc
                    Etablissement etablissement = ParcFactory.Factory.RechercheAdresse(Entity.Parc);
                    if (etablissement != null && !string.IsNullOrEmpty(etablissement.Telephone))
                    {
                        NumerosDemandeur.Add(new ModelItem()
                        {
                            Title = $"{StringExtensions.UpperFirstChar(Trad.societe)}\r\t{etablissement.Telephone}",
                            SubTitle = etablissement.Telephone
                        });
                    }
                }

                MainThread.BeginInvokeOnMainThread(() => {
                    RaisePropertyChange(nameof(IsDemandeurVisible));
                    RaisePropertyChange(nameof(DemandeurNomComplet));
                });
            });
        }
        #endregion

        #region InterventionsSuivantes

        private async void LoadItvSuivantes()
        {
            await Task.Run(() =>
            {
                // Follow-up interventions are those whose InterventionPrecedente equals this one's
                // id, read from the offline store only.
                Filtre filtreItv = new Filtre("Intervention");
                filtreItv.AddFiltreAttribute("InterventionPrecedente", Entity.Id);
                ItvSuivantes = DataManager.Offline.GetObjects<dao.Intervention>(filtreItv);

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    RaisePropertyChange(nameof(IsItvSuivantesVisible));
                    RaisePropertyChange(nameof(IsItvPrecedenteVisible));
                });
            }); ;
        }

        /// <summary>
        /// Méthode d'ouverture des interventions suivantes
        /// </summary>
        private void OpenItvSuivantes()
        {
            // A single follow-up opens directly. Otherwise a selection list is shown; the button
            // is only visible with at least one follow-up.
            if (ItvSuivantes.Count == 1)
            {
                InterventionUtils.Edit(ItvSuivantes.First().Id, true);
            }
            else
            {
                List<ModelItem> source = new List<ModelItem>();
                foreach (dao.Intervention itv in ItvSuivantes)
                {
                    // The client label is the address name, or an address worked out from the
                    // equipment paths when the name is empty.
                    string adresse = !string.IsNullOrEmpty(itv.Adresse?.Nom) ? itv.Adresse.Nom : ParcFactory.Factory.AdresseParc(itv.ParcChemin, itv.ParcCheminCourt);
                    source.Add(new ModelIntervention
                    {
                        Persistent = itv,
                        Tag = itv.GetUniqueId(),
                        Title = itv.Libelle,
                        Description = itv.DescriptifDemande,
                        ClientLibelle = adresse,
                        ParcLibelle = ParcUtils.LibelleParc(itv.ParcCheminCourt),
                        Date = itv.DebutPrevu,
                        Focused = false
                    });
                }

                SelectionInterventionViewModel viewmodel = new SelectionInterventionViewModel();
                viewmodel.Init(StringExtensions.UpperFirstChar(Trad.interventions), source, SelectITvSuivante_CallBack, false, false);
                SelectionInterventionView view = new SelectionInterventionView
                {
                    BindingContext = viewmodel
                };

                Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
            }
        }
        /// <summary>
        /// The page just under the top of the stack (the sheet under the selection list) is removed
        /// before the chosen intervention opens, so going back skips it.
        /// </summary>
        private bool SelectITvSuivante_CallBack(object o)
        {
            bool validate = false;
            /// charge l'intervention et le premier pointage concerné
            if (o != null && o is dao.Intervention)
            {
                //enlève la page
                Application.Current.MainPage.Navigation.RemovePage(Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 2]);
                dao.Intervention iSelected = (dao.Intervention)o;
                InterventionUtils.Edit(iSelected.Id, true);
                validate = true;
            }
            return validate;
        }
        #endregion

        /// <summary>
        /// Méthode de controlld de tag
        /// </summary>
        private void ControlTAG()
        {
            // The scanner opens only when the QR code is mandatory and no scan has been recorded.
            // OnControlTagResult from the base judges the code, and on success the flags are
            // copied from the entity on the main thread.
            if (QrCodeObligatoire && !this.ScanneEffectue)
            {
                /// la mise en asynchrone permettre d'attendre la fermeture de la page
                /// sinon la méthode sera appelée lors de la 1ere validation de formulaire
                /// Cette condition ne doit arriver de toutes façons jamais

                AppManagerAccess.Manager.BackgroundWork(() =>
                {
                    AppManagerAccess.Manager.Scanner((string content, string barcodeFormat) => {
                        if(OnControlTagResult(Entity, content, barcodeFormat, "")) {
                            //Car attend la page d'être fermée pour ordonner le refresh du compteur de scan
                            MainThread.BeginInvokeOnMainThread(() => {
                                ScanneEffectue = Entity.ScanneEffectue;
                                QrCodeObligatoire = Entity.QrCodeObligatoire;
                            });
                        }
                    }, null);
                });
            }
        }
    }
}
