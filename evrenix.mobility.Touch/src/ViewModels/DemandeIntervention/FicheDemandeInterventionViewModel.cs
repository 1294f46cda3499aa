/*
 * Drives the detail screen of one dao.DemandeIntervention by exposing its status, priority, parc,
 * address and contact data for binding, plus commands for status changes, menus, photos, files and
 * navigation. Init stores the entity and writes it into ParcFactory.Factory and
 * DemandeInterventionFactory.Factory, where other methods here read it back as shared state. It
 * then sets the title and the plus-menu visibility. The Load* commands fill the separate blocks.
 * RefreshView syncs the request in the background when the sync engine is idle, reloads it from
 * the offline store, then runs Init and the Load* commands except LoadBlocClient. Status changes
 * go from ChangeDemandeInterventionStatus through optional dialogs to
 * MajStatutDemandeIntervention, which saves and refreshes only when the entity changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AsyncAwaitBestPractices.MVVM;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.Services;
using evrenix.mobility.Touch.ViewForms.DemandeIntervention;
using evrenix.mobility.Touch.ViewForms.Intervention;
using evrenix.mobility.Touch.ViewForms.Parc;
using evrenix.mobility.Touch.ViewForms.Resources;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention.FormDemandeIntervention;
using evrenix.mobility.Touch.ViewModels.Document;
using evrenix.mobility.Touch.ViewModels.Intervention;
using evrenix.mobility.Touch.ViewModels.Parc;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using static data.Referentiel;
using Plugin.Media.Abstractions;
using service;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;
using static evrenix.mobility.Touch.ViewModels.Common.ViewModelBase;

namespace evrenix.mobility.Touch.ViewModels.DemandeIntervention
{
    using CodeLibelle = dao.CodeLibelle;
    /// <summary>
    /// Entity, Title, IsLoading and BindToView are not declared here and come from the base types;
    /// Init overrides the base Init and calls it first.
    /// </summary>
    public class FicheDemandeInterventionViewModel : DemandeInterventionViewModel
    {
        public DemandeInterventionViewModel DemandeInterventionViewModel { get; set; }
        /// <summary>
        /// Created on demand by LoadFormulaire; RefreshView re-initialises it only once it exists.
        /// </summary>
        public FormEditDemandeInterventionViewModel FormEditDemandeInterventionViewModel { get; private set; }

        #region Statut
        public Color ColorStatut
        {
            get
            {
                // Passes the status's CouleurFond, and as second argument the hex of the
                // background Colors.GetBackgroundStatut gives for that status; both sides use
                // null-conditional access, so a missing Entity or Statut does not throw here.
                return BitmapTools.GetColor(Entity?.Statut?.CouleurFond, Touch.ViewForms.Resources.Colors.GetBackgroundStatut(Entity?.Statut).ToHex());
            }
        }

        public Color ColorTextStatut
        {
            get
            {
                // Only used in the last branch; the empty second argument gives GetColor no other
                // colour to use, and that branch then treats Transparent as "no text colour" and
                // uses white.
                var couleur = BitmapTools.GetColor(Entity?.Statut?.CouleurTexte, "");
                // The background decides first: a Transparent or White ColorStatut returns Black
                // and a Black one returns White, whatever CouleurTexte says; e.g. a transparent
                // background with a red CouleurTexte still gives black text.
                if(ColorStatut.Equals(Color.Transparent) || ColorStatut.Equals(Color.White))
                {
                    return Color.Black;
                }
                else if(ColorStatut.Equals(Color.Black))
                {
                    return Color.White;
                }
                else
                {
                    return couleur == Color.Transparent ? Color.White : couleur;
                }
            }
        }

        public string StatutDemandeIntervention
        {
            get
            {
                // Without an entity or a status the view gets an empty label rather than an
                // exception.
                if (Entity == null || Entity.Statut == null)
                    return string.Empty;

                // With a sous-statut the label joins both libellés, e.g. Statut "A" and SousStatut
                // "B" give "A - B"; otherwise only the status libellé is shown.
                var libelle = Entity?.SousStatut != null ? $"{Entity.Statut.Libelle} - {Entity.SousStatut.Libelle}" : $"{Entity.Statut.Libelle}";
                return libelle;
            }
        }

        private bool _dataSourceStatutsDemandeInterventionEmpty = false;
        /// <summary>
        /// Set by LoadStatus to true when the factory returns no selectable status.
        /// </summary>
        public bool DataSourceStatutsDemandeInterventionEmpty
        {
            get { return _dataSourceStatutsDemandeInterventionEmpty; }
            set { SetProperty(ref _dataSourceStatutsDemandeInterventionEmpty, value); }
        }

        /// <summary>
        /// Replaced by a new list on each LoadStatus; ShowDemandeInterventionDialog builds its
        /// action sheet from it.
        /// </summary>
        public List<ModelItem> DataSourceStatutsDemandeIntervention { get; private set; } = new List<ModelItem>();
        #endregion

        #region Variables contactez moi
        /// <summary>
        /// Filled by LoadNumerosDemandeur with one ModelItem per non-empty phone: Title is the
        /// displayed text and SubTitle the number that ContactDemandeur dials.
        /// </summary>
        public List<ModelItem> NumerosDemandeur { get; private set; } = new List<ModelItem>();


        /// <summary>
        /// Guards RefreshView against starting a second refresh; set inside the background work and
        /// cleared in its completion callback, with no change notification.
        /// </summary>
        public bool IsRefreshing { get; private set; } = false;
        public List<ActionComplementaireModel> ActionComplementaires { get; private set; } = new List<ActionComplementaireModel>();

        private bool _isInterventionsVisible = false;
        /// <summary>
        /// In this class it is only ever set to true, by LoadAffichageBoutons, once interventions
        /// are found locally or online.
        /// </summary>
        public bool IsInterventionsVisibles
        {
            get { return _isInterventionsVisible; }
            set { SetProperty(ref _isInterventionsVisible, value); }
        }

        private bool _isDocumentsVisible = false;
        public bool IsDocumentsVisibles
        {
            get { return _isDocumentsVisible; }
            set { SetProperty(ref _isDocumentsVisible, value); }
        }

        /// <summary>
        /// When the entity has no priority, the ?? supplies black as background and white as text
        /// before GetColor runs.
        /// </summary>
        public Color ColorPriorite { get { return BitmapTools.GetColor(Entity?.Priorite?.CouleurFond ?? Colors.Black.ToHex(), ""); } }
        public Color ColorTextPriorite { get { return BitmapTools.GetColor(Entity?.Priorite?.CouleurTexte ?? Colors.White.ToHex(), ""); } }
        public string PrioriteLibelle { get { return Entity?.Priorite?.Libelle ?? string.Empty; } }
        /// <summary>
        /// The view re-reads this only when LoadNumerosDemandeur raises it after rebuilding the
        /// list.
        /// </summary>
        public bool IsDemandeurVisible => NumerosDemandeur != null && NumerosDemandeur.Count > 0;
        public string DemandeurNomComplet => Entity?.Demandeur?.NomComplet ?? string.Empty;
        #endregion

        #region Boutons
        /// <summary>
        /// Open flags of the plus, photo and main menus; each setter closes the other two when its
        /// own menu opens, so at most one of them ends up open.
        /// </summary>
        private bool _menuPlusIsOpen = false;
        private bool _menuPhotoIsOpen = false;
        private bool _menuVisible = false;
        /// <summary>
        /// These visibility flags start true; MenuPlusIsVisible is recomputed on every Init.
        /// </summary>
        private bool _menuButtonIsVisible = true;
        private bool _menuPlusIsVisible = true;
        private bool _menuRefreshIsVisible = true;

        /// <summary>
        /// Replaced as whole collections by LoadMenuBoutonsContextuels on the main thread rather
        /// than edited in place.
        /// </summary>
        private ObservableCollectionFast<ModelCommand> _menuContextualPhotosSource = new ObservableCollectionFast<ModelCommand>();
        private ObservableCollectionFast<ModelCommand> _menuContextualPlusSource = new ObservableCollectionFast<ModelCommand>();
        private ObservableCollectionFast<ModelCommand> _listMenu = new ObservableCollectionFast<ModelCommand>();
        public ObservableCollectionFast<ModelCommand> ListMenu
        {
            get { return _listMenu; }
            set { SetProperty(ref _listMenu, value); }
        }


        /// <summary>
        /// Opening this menu closes the plus and photo menus first; those setters do not touch
        /// MenuVisible when given false, so the calls do not loop back here.
        /// </summary>
        public bool MenuVisible
        {
            get { return _menuVisible; }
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

        public bool MenuButtonIsVisible
        {
            get { return _menuButtonIsVisible; }
            set { SetProperty(ref _menuButtonIsVisible, value); }
        }

        public bool MenuRefreshIsVisible
        {
            get { return _menuRefreshIsVisible; }
            set { SetProperty(ref _menuRefreshIsVisible, value); }
        }

        public ObservableCollectionFast<ModelCommand> MenuContextualPhotoSource
        {
            get { return _menuContextualPhotosSource; }
            set { SetProperty(ref _menuContextualPhotosSource, value); }
        }

        public ObservableCollectionFast<ModelCommand> MenuContextualPlusSource
        {
            get { return _menuContextualPlusSource; }
            set { SetProperty(ref _menuContextualPlusSource, value); }
        }

        /// <summary>
        /// Stores its own flag before closing the others; because IsMenuOpen is assigned last,
        /// opening photo while plus is open ends with IsMenuOpen true even though closing plus
        /// wrote false in between.
        /// </summary>
        public bool MenuPhotoIsOpen
        {
            get { return _menuPhotoIsOpen; }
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
        /// Closes the photo and main menus before storing its flag; its final IsMenuOpen assignment
        /// overrides the false that MenuPhotoIsOpen writes during that step.
        /// </summary>
        public bool MenuPlusIsOpen
        {
            get { return _menuPlusIsOpen; }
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

        public bool MenuPlusIsVisible
        {
            get { return _menuPlusIsVisible; }
            set { SetProperty(ref _menuPlusIsVisible, value); }
        }

        /// <summary>
        /// Recomputed only when LoadMenuList raises it after replacing ListMenu.
        /// </summary>
        public bool IsMenuTopEnabled => ListMenu != null && ListMenu.Count > 0;

        private bool _contextualMenuIsOpen = false;
        /// <summary>
        /// In this class only HideMenu writes it, always to false, and its setter does not raise
        /// MenuIsOpen.
        /// </summary>
        public bool ContextualMenuIsOpen
        {
            get { return _contextualMenuIsOpen; }
            set
            {
                SetProperty(ref _contextualMenuIsOpen, value);
            }
        }
        /// <summary>
        /// Derived from the four flags; the plus and photo setters and HideMenu raise its change.
        /// </summary>
        public bool MenuIsOpen => MenuPlusIsOpen || MenuPhotoIsOpen || MenuVisible || ContextualMenuIsOpen;


        /// <summary>
        /// Each read fetches the parc from the offline store by Entity.Parc.Id; LoadBlocParc raises
        /// it once the parc block is loaded.
        /// </summary>
        public string AlerteArretParc
        {
            get
            {
                if (Entity?.Parc?.Id != null)
                {
                    var parc = DataManager.Offline.GetObject<ElementParc>("ElementParc", Entity.Parc.Id);
                    if (parc != null)
                    {
                        // No alert is shown when TauxMarche equals 100 and the request is
                        // CodeTerminee, CodeAbandonnee or CodeHistorisee.
                        if (parc.TauxMarche == 100 && (Entity.StatutId == Statuts.DemandeIntervention.CodeTerminee || Entity.StatutId == Statuts.DemandeIntervention.CodeAbandonnee || Entity.StatutId == Statuts.DemandeIntervention.CodeHistorisee))
                        {
                            return string.Empty;
                        }
                        // Otherwise the label needs the AlerteArret member to be true and either
                        // TauxMarche 0 or Entity.AlerteArret; e.g. TauxMarche 50 with
                        // Entity.AlerteArret false gives an empty string.
                        return (parc.TauxMarche == 0 || Entity.AlerteArret) && AlerteArret ? ParcFactory.Factory.GetLibelleParcArret(parc) : string.Empty;
                    }
                }
                return string.Empty;
            }
        }
        #endregion

        #region Contenu
        public string AdresseComplete
        {
            get
            {
                // Shown only in service mode, for an address whose Id differs from the current
                // user's establishment; if CurrentUser or Etablissement is null, any address with
                // a non-null Id passes that test.
                if (service.EvrenixServices.ModeService && Entity?.Adresse != null && Entity.Adresse.Id != engine.Sync.Engine.CurrentUser?.Etablissement?.Id)
                {
                    return Entity.Adresse.AdresseComplete;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Set by LoadBlocParc once the asynchronous icon lookup returns.
        /// </summary>
        public ImageSource IconeParc
        {
            get { return _iconeParc; }
            set { SetProperty(ref _iconeParc, value); }
        }

        public string LibelleParc
        {
            get { return _libelleParc; }
            set { SetProperty(ref _libelleParc, value); }
        }

        private ImageSource _iconeParc = null;
        private string _libelleParc = string.Empty;


        bool _isAdresseVisible = false;
        public bool IsAdresseVisible
        {
            get { return _isAdresseVisible; }
            set { SetProperty(ref _isAdresseVisible, value); }
        }


        public bool IsBlocParcVisible
        {
            get { return _isBlocParcVisible; }
            set { SetProperty(ref _isBlocParcVisible, value); }
        }

        public bool IsItineraryVisible
        {
            get { return _isItineraryVisible; }
            set { SetProperty(ref _isItineraryVisible, value); }
        }

        bool _isItineraryVisible = false;
        bool _isSaveGPSVisible = false;
        public bool IsSaveGPSVisible
        {
            get { return _isSaveGPSVisible; }
            set { SetProperty(ref _isSaveGPSVisible, value); }
        }

        public bool IsLocalisationVisible
        {
            get { return _isLocalisationVisible; }
            set { SetProperty(ref _isLocalisationVisible, value); }
        }
        bool _isLocalisationVisible = false;

        bool _isBlocParcVisible = false;

        /// <summary>
        /// Shows Trad.num plus the unique id only for a request that is not ToCreate and whose id
        /// has no "-"; otherwise the non-synchronised label. A null Entity also gives that label,
        /// because null == false is false.
        /// </summary>
        public string NumeroDemandeIntervention => Entity?.ToCreate == false && Entity?.GetUniqueId().Contains("-") == false ? Trad.num + Entity?.GetUniqueId() : Trad.non_synchronise.UpperFirstChar();
        #endregion

        #region Commandes
        public ICommand OpenParcCommand { get; set; }
        public ICommand OpenInterventionsCommand { get; set; }
        public ICommand OpenDocumentsCommand { get; set; }
        public ICommand RefreshViewCommand { get; set; }
        public ICommand ContactDemandeurCommand { get; set; }
        public ICommand ContactClientCommand { get; set; }
        public ICommand ItineraryCommand { get; set; }
        public ICommand SaveGPSCommand { get; set; }
        public ICommand PreciseParcCommand { get; set; }

        #region New Commands

        public ICommand ShowDemandeInterventionDialogCommand { get; set; }
        public ICommand LoadStatusCommand { get; set; }
        public ICommand LoadBlocParcCommand { get; set; }
        public ICommand LoadBlocClientCommand { get; set; }
        public ICommand LoadNumerosDemandeurCommand { get; set; }
        public ICommand LoadNumerosClientCommand { get; set; }
        public ICommand LoadMenuBoutonsContextuelsCommand { get; set; }
        public ICommand LoadAffichageBoutonsCommand { get; set; }
        public ICommand LoadMenuListCommand { get; set; }
        public ICommand TakePictureCommand { get; set; }
        public ICommand PickPictureCommand { get; set; }
        public ICommand AddFileCommand { get; set; }
        public ICommand AddInterventionCommand { get; set; }
        #endregion
        #endregion

        /// <summary>
        /// Assigns every command property; the Load* commands run from RefreshView, and most
        /// commands call private methods further down.
        /// </summary>
        public FicheDemandeInterventionViewModel()
        {
            DemandeInterventionViewModel = new DemandeInterventionViewModel();

            RefreshViewCommand = new Command(RefreshView);

            // Does nothing when the request has no parc.
            OpenParcCommand = new Command(() =>
            {
                if (Entity?.Parc == null)
                    return;
                AbstractAppManager.Instance.PresentContentPage<FicheParcViewModel>(Entity?.Parc, false);
            });
            OpenInterventionsCommand = new Command(async () =>
            {
                // Loads the interventions into the factory's shared InterventionData; exactly one
                // opens its detail page directly, while zero or several open the Panier list page.
                DemandeInterventionFactory.Factory.LoadIntervention();
                var listeItvPanier = DemandeInterventionFactory.Factory.InterventionData.OfType<dao.Intervention>().ToList();
                if (listeItvPanier.Count() == 1)
                {
                    AbstractAppManager.Instance.PresentContentPage<FicheInterventionViewModel>(listeItvPanier[0], null,false);
                }
                else
                {
                    // The list model is initialised on a worker thread, and the page push is then
                    // marshalled to the main thread.
                    var livm = await Task.Run(() =>
                    {
                        ListeInterventionViewModel livm = new ListeInterventionViewModel();

                        // Récupération de la liste des interventions de la demande d'intervention
                        livm.Init(EModeListIntervention.Panier, Trad.interventions, null, null, Entity, false);

                        return livm;
                    });
                    ListeHistoriquePanierIntervention view = new ListeHistoriquePanierIntervention()
                    {
                        BindingContext = livm
                    };
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
                }
                // Runs in both branches, after navigation has been requested.
                HideMenu();
            });
            OpenDocumentsCommand = new Command(() =>
            {
                // Reads the factory's Persistent, which Init set to this request.
                AbstractAppManager.Instance.PresentContentPage<ListeDocumentViewModel>(Trad.documents_attaches.UpperFirstChar(), DemandeInterventionFactory.Factory.Persistent);
                HideMenu();
            });

            ItineraryCommand = new Command(() =>
            {
                // Without an address, no map is opened.
                if (Entity.Adresse != null)
                    MapService.OpenMapAsync(Entity.Adresse, Entity.Adresse.NomComplet?.UpperFirstChar() ?? string.Empty);
            });

            SaveGPSCommand = new Command(() =>
            {
                // Asks for confirmation; only the yes callback geolocates the address through the
                // factory and refreshes, after which IsSaveGPSVisible can change.
                Dialog.ShowQuestion(Trad.avertissement.UpperFirstChar(), Trad.confirm_save_gps.UpperFirstChar(),
                () =>
                {
                    DemandeInterventionFactory.Factory.LocaliserAdresse(Entity);
                    RefreshView();
                },
                null,
                yes: Trad.oui, no: Trad.non);
            });

            PickPictureCommand = new Command(() => PickPicture());
            TakePictureCommand = new Command(() => TakePicture());
            AddFileCommand = new Command(() => AddFile());

            ShowDemandeInterventionDialogCommand = new Command(ShowDemandeInterventionDialog);
            LoadStatusCommand = new Command(LoadStatus);
            LoadBlocParcCommand = new Command(LoadBlocParc);
            LoadBlocClientCommand = new Command(LoadBlocClient);
            // AsyncCommand wraps the methods returning Task; the plain Command ones call void
            // methods, some of them async void.
            LoadNumerosDemandeurCommand = new AsyncCommand(LoadNumerosDemandeur);
            LoadNumerosClientCommand = new AsyncCommand(LoadNumerosClient);
            LoadMenuBoutonsContextuelsCommand = new AsyncCommand(LoadMenuBoutonsContextuels);
            LoadAffichageBoutonsCommand = new AsyncCommand(LoadAffichageBoutons);
            LoadMenuListCommand = new AsyncCommand(LoadMenuList);
            ContactDemandeurCommand = new Command(ContactDemandeur);
            ContactClientCommand = new Command(ContactClient);

            // Replaces the RefreshViewCommand created earlier in this constructor; both versions
            // call RefreshView.
            RefreshViewCommand = new Command(() =>
            {
                RefreshView();
            });
            AddInterventionCommand = new Command(AddIntervention);
            // Closes the menus, then opens ArboParcView starting from the current parc, with
            // ParcChanged as the callback for the chosen element; the push is marshalled to the
            // main thread.
            PreciseParcCommand = new Command(() =>
            {
                HideMenu();
                ArboParcViewModel vm = new ArboParcViewModel();
                vm.Init(null, null, Entity.Parc.Id, null, Entity, true, false, false, ParcChanged, null,
                        Trad.demande.ToUpper(), Trad.selection_parc.UpperFirstChar());
                ArboParcView view = new ArboParcView()
                {
                    BindingContext = vm
                };
                Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
            });
        }
        public override Task Init(dao.DemandeIntervention demandeIntervention)
        {
            // The base task is returned, not awaited; the lines below read Entity right after
            // base.Init returns.
            var result = base.Init(demandeIntervention);
            Load(true);
            // Writes the parc, its code and its address into the shared ParcFactory.Factory state;
            // a null Entity stores null parc and address and an empty code.
            ParcFactory.Factory.Persistent = Entity?.Parc;
            ParcFactory.Factory.CodeParc = Entity?.CodeParc ?? string.Empty;
            ParcFactory.Factory.Adresse = Entity?.Adresse;
            // This reads Entity.Statut.Id without a null check, so Init needs a request that has a
            // status. The plus menu is shown only in progress and taken into account, so a status
            // change (RefreshView runs Init again) shows or hides it.
            MenuPlusIsVisible = Entity.Statut.Id == Statuts.DemandeIntervention.CodeEnCours || Entity.Statut.Id == Statuts.DemandeIntervention.CodePriseEnCompte;
            // OpenDocumentsCommand, MessageSubscribe, ParcChanged and AddFile read this shared
            // Persistent, and SyncDemandeIntervention overwrites it.
            DemandeInterventionFactory.Factory.Persistent = Entity;

            if (Entity != null)
            {
                // Same rule as NumeroDemandeIntervention: e.g. unique id "1234" gives
                // Trad.demande, a space, the capitalised Trad.num and "1234", while an id
                // containing "-" gives only Trad.demande.
                Title = (Entity.ToCreate == true || Entity.GetUniqueId().Contains("-")) ? Trad.demande : Trad.demande + " " + Trad.num.UpperFirstChar() + Entity.GetUniqueId();
            }

            // These getters derive from Entity, so they are raised explicitly after it is
            // replaced.
            RaisePropertyChange(nameof(ColorPriorite));
            RaisePropertyChange(nameof(ColorTextPriorite));
            RaisePropertyChange(nameof(PrioriteLibelle));
            RaisePropertyChange(nameof(NumeroDemandeIntervention));
            return result;
        }
        #region Messages
        /// <summary>
        /// Pair with MessageUnsubscribe on the same instance; while subscribed, each "formModified"
        /// message copies Reponse, Libelle, Priorite and TypeMaintenance from the factory's
        /// Persistent into Entity and rebinds.
        /// </summary>
        public void MessageSubscribe()
        {
            MessagingCenter.Subscribe<DemandeInterventionViewModel>(this, "formModified", (sender) =>
            {
                // The sender is ignored; the data comes from the shared factory object, and a
                // Persistent that is not a request is skipped by the as cast.
                var di = DemandeInterventionFactory.Factory.Persistent as dao.DemandeIntervention;
                if (di != null)
                {
                    Entity.Reponse = di.Reponse;
                    Entity.Libelle = di.Libelle;
                    Entity.Priorite = di.Priorite;
                    Entity.TypeMaintenance = di.TypeMaintenance;
                    BindToView();
                }
            });
        }

        public void MessageUnsubscribe()
        {
            MessagingCenter.Unsubscribe<DemandeInterventionViewModel>(this, "formModified");
        }
        #endregion

        bool _isFormulaireLoaded = false;
        /// <summary>
        /// Returns false only when Entity is null before the first successful load; afterwards it
        /// returns true without initialising again, and RefreshView re-initialises the form
        /// instead.
        /// </summary>
        public bool LoadFormulaire()
        {
            if (!_isFormulaireLoaded)
            {
                if (Entity == null)
                {
                    return false;
                }
                if (FormEditDemandeInterventionViewModel == null)
                {
                    FormEditDemandeInterventionViewModel = new FormEditDemandeInterventionViewModel();
                    FormEditDemandeInterventionViewModel.Init(Entity);
                }
                _isFormulaireLoaded = true;
            }
            return true;
        }

        /// <summary>
        /// Lists the CodeLibelle items that GetSousTypesMaintenance returns for the request's
        /// TypeMaintenance; picking one runs PriseEnCompte with its Code.
        /// </summary>
        private void ShowSousTypeDialog()
        {
            ActionSheetConfig actionSheetConfig = null;

            actionSheetConfig = new ActionSheetConfig
            {
                Title = Trad.demande_intervention.UpperFirstChar(),
                Message = Trad.select_sous_type_demande_intervention.UpperFirstChar(),
                UseBottomSheet = Device.RuntimePlatform != Device.Android,
                Cancel = new ActionSheetOption(
                    Trad.annuler.UpperFirstChar(),
                    null)
            };
            try
            {
                data.Filtre filtre = null;
                actionSheetConfig.Options.Clear();
                // filtre starts null and is passed by ref, so the call may assign it.
                foreach (CodeLibelle item in engine.Sync.GetSousTypesMaintenance(ref filtre, Entity.TypeMaintenance))
                {
                    actionSheetConfig.Add(item.Libelle, () => PriseEnCompte(item.Code));
                }
                actionSheetConfig.Options.Count();
            }
            catch
            {
            }
            finally
            {
                // The sheet is shown from finally, so if listing throws it still appears, with the
                // cancel option and any options added before the failure.
                UserDialogs.Instance.ActionSheet(actionSheetConfig);
            }
        }

        /// <summary>
        /// async void: callers cannot await it, and the status change happens later on a worker
        /// thread.
        /// </summary>
        private async void ShowCauseRefusDialog(string codeStatut, string codeSousStatut)
        {
            await Task.Run(() =>
            {
                // The prompt is awaited through .Result inside Task.Run, which blocks that worker
                // thread rather than the caller's thread.
                var result = UserDialogs.Instance.PromptAsync(new PromptConfig()
                {
                    OkText = Trad.valider.UpperFirstChar(),
                    CancelText = Trad.annuler.UpperFirstChar(),
                    Title = Trad.cause_refus.UpperFirstChar(),
                    InputType = InputType.Name,
                    Placeholder = Trad.saisir
                }).Result;
                // A cause is required: OK with blank text only shows a toast and keeps the status,
                // and cancel does nothing.
                if (result.Ok && !string.IsNullOrWhiteSpace(result.Text))
                {
                    // The cause is saved on Reponse before the status update, so Entity already
                    // holds it when MajStatutDemandeIntervention saves.
                    Entity.Reponse = result.Text;
                    Entity.Save();
                    MajStatutDemandeIntervention(codeStatut, codeSousStatut);
                }
                else if (result.Ok)
                {
                    UserDialogs.Instance.Toast(Trad.cause_refus_obligatoire.UpperFirstChar());
                }

            });
        }

        /// <summary>
        /// Applies the chosen SousTypeMaintenance, if any, then takes one of two status paths
        /// depending on the synchro.intervention.saisieLibre setting.
        /// </summary>
        private void PriseEnCompte(string codeSousType = "")
        {
            if (!string.IsNullOrEmpty(codeSousType))
            {
                // Searches all offline CodeLibelle objects for the code; an unknown code leaves
                // SousTypeMaintenance unchanged and unsaved.
                var sousType = DataManager.Offline.GetObjects<CodeLibelle>("CodeLibelle", 0).Where(x => x.Code == codeSousType).FirstOrDefault();
                if (sousType != null)
                {
                    Entity.SousTypeMaintenance = sousType;
                    Entity.Save();
                }
            }

            // Le statut change selon le param ou non
            if (ConfigurationManagerAccess.Manager.GetBoolValue("synchro.intervention.saisieLibre"))
            {
                // With the setting on, the status is set locally; when a StatutCreationITV
                // parameter exists, an intervention is created through InterventionUtils instead
                // of refreshing the view.
                StatutDIPriseEnCompte();
                var parametre = DataManager.Offline.GetObject<Parametre>(new Filtre("Parametre"));
                if (parametre?.StatutCreationITV != null)
                    evrenix.mobility.Touch.ViewModels.Intervention.InterventionUtils.Create(Entity);
                else
                    RefreshView();
            }
            else
            {
                // With the setting off, the status goes through MajStatutDemandeIntervention,
                // which saves and refreshes when something changed, and a second toast appears if
                // the factory then finds interventions.
                UserDialogs.Instance.Toast(Trad.patienter_prise_encompte_demande.UpperFirstChar());

                MajStatutDemandeIntervention(Statuts.DemandeIntervention.CodePriseEnCompte);

                // Tenter de récupérer le ou les ITV créée
                DemandeInterventionFactory.Factory.LoadIntervention();
                if (DemandeInterventionFactory.Factory.InterventionData?.Count > 0)
                {
                    UserDialogs.Instance.Toast(Trad.itv_planifiee_recuperee.UpperFirstChar());
                }
            }
        }

        /// <summary>
        /// Sets CodePriseEnCompte, plus SousStatutDIITVCreee when both parameters exist; otherwise
        /// SousStatut keeps its previous value.
        /// </summary>
        void StatutDIPriseEnCompte()
        {
            var parametre = DataManager.Offline.GetObject<Parametre>(new Filtre("Parametre"));
            if (parametre?.StatutCreationITV != null && parametre?.SousStatutDIITVCreee != null)
            {
                Entity.Statut = StatutHelper.GetObject(Statuts.DemandeIntervention.CodePriseEnCompte);
                Entity.SousStatut = parametre.SousStatutDIITVCreee;
            }
            else
            {
                Entity.Statut = StatutHelper.GetObject(Statuts.DemandeIntervention.CodePriseEnCompte);
            }

            // Only a real change is saved, with a new Flag list holding the
            // creationAutoItvDepuisDI operation parameter set to false.
            if (Entity.HaveChanged)
            {
                Entity.Flag = new List<OperationParametre>();
                tools.EvrenixUtils.AddOperationParametre(Entity.Flag, "creationAutoItvDepuisDI", false);
                Entity.Save();
            }
        }

        private async void LoadBlocClient()
        {
            // Without an AdresseId it returns early and leaves the address, itinerary and GPS
            // flags as they were.
            if (Entity.AdresseId == null)
                return;

            // The address block needs a non-empty AdresseComplete and an address other than the
            // current user's establishment.
            IsAdresseVisible = Entity.AdresseId != null && !string.IsNullOrEmpty(Entity.Adresse.AdresseComplete) && engine.Sync.Engine.CurrentUser.EtablissementId != Entity?.AdresseId;
            // The itinerary also shows for a hidden address when QualiteGeocodage is at least 100;
            // a null Adresse makes that lifted comparison false.
            IsItineraryVisible = IsAdresseVisible || Entity.Adresse?.QualiteGeocodage >= 100;
            // Saving GPS is offered only when both coordinates are exactly 0; e.g. Longitude 0
            // with Latitude 0.5 hides it.
            IsSaveGPSVisible = Entity.Adresse != null ? Entity.Adresse.Longitude == 0 && Entity.Adresse.Latitude == 0 : false;

            RaisePropertyChange(nameof(AdresseComplete));
        }

        /// <summary>
        /// Afficher les numéros de téléphone du demandeur
        /// </summary>
        private void ContactDemandeur()
        {
            ActionSheetConfig actionSheet = new ActionSheetConfig()
            {
                Title = Trad.numero_contact_ask.UpperFirstChar(),
                UseBottomSheet = Device.RuntimePlatform != Device.Android,
                Cancel = new ActionSheetOption(
                    Trad.annuler.UpperFirstChar(),
                    null)
            };


            // Uses the list that LoadNumerosDemandeur filled; each option dials its SubTitle, and
            // an empty list shows an information toast instead of the sheet.
            if (NumerosDemandeur.Count > 0)
            {
                foreach (var item in NumerosDemandeur)
                {
                    actionSheet.Add(item.Title, () => AbstractAppManager.Instance.CallNumber(item.SubTitle));
                }
                UserDialogs.Instance.ActionSheet(actionSheet);

            }
            else
            {
                UIKit.Dialogs.Toast.Show(UIKit.Dialogs.Toast.EBadge.Information, Trad.aucun_numero_telephone.UpperFirstChar());
            }
        }

        /// <summary>
        /// Afficher les numéros de téléphone du client
        /// </summary>
        private void ContactClient()
        {
            ActionSheetConfig actionSheet = new ActionSheetConfig()
            {
                Title = Trad.numero_contact_ask.UpperFirstChar(),
                UseBottomSheet = Device.RuntimePlatform != Device.Android,
                Cancel = new ActionSheetOption(
                    Trad.annuler.UpperFirstChar(),
                    null)
            };


            // Same flow as ContactDemandeur, over NumerosClient, which LoadNumerosClient fills
            // with at most the address's Telephone.
            if (NumerosClient.Count > 0)
            {
                foreach (var item in NumerosClient)
                {
                    actionSheet.Add(item.Title, () => AbstractAppManager.Instance.CallNumber(item.SubTitle));
                }
                UserDialogs.Instance.ActionSheet(actionSheet);

            }
            else
            {
                UIKit.Dialogs.Toast.Show(UIKit.Dialogs.Toast.EBadge.Information, Trad.aucun_numero_telephone.UpperFirstChar());
            }
        }

        /// <summary>
        /// Charger les numéros de téléphone du demandeur
        /// </summary>
        /// <returns></returns>
        private async Task<bool> LoadNumerosDemandeur()
        {
            // A request without DemandeurId keeps the previous list, still returns true and raises
            // no property change.
            if (string.IsNullOrEmpty(Entity.DemandeurId))
                return true;

            var result = await Task.Run(() =>
            {
                // Rebuilt on a worker thread, adding only non-empty numbers in the order
                // TelephonePortable, TelephoneBureau, TelephoneDomicile; e.g. only TelephoneBureau
                // set gives a single item.
                if (NumerosDemandeur != null && Entity.Demandeur != null)
                {
                    NumerosDemandeur.Clear();

                    if (!string.IsNullOrEmpty(Entity.Demandeur.TelephonePortable))
                    {
                        NumerosDemandeur.Add(new ModelItem { Title = Trad.portable.UpperFirstChar() + " : " + Entity.Demandeur.TelephonePortable, SubTitle = Entity.Demandeur.TelephonePortable });
                    }

                    if (!string.IsNullOrEmpty(Entity.Demandeur.TelephoneBureau))
                    {
                        NumerosDemandeur.Add(new ModelItem { Title = Trad.bureau.UpperFirstChar() + " : " + Entity.Demandeur.TelephoneBureau, SubTitle = Entity.Demandeur.TelephoneBureau });
                    }

                    if (!string.IsNullOrEmpty(Entity.Demandeur.TelephoneDomicile))
                    {
                        NumerosDemandeur.Add(new ModelItem { Title = Trad.domicile.UpperFirstChar() + " : " + Entity.Demandeur.TelephoneDomicile, SubTitle = Entity.Demandeur.TelephoneDomicile });
                    }
                }
                return true;
            });

            // Raised after the rebuild because the plain list gives no change notification of its
            // own.
            RaisePropertyChange(nameof(IsDemandeurVisible));
            RaisePropertyChange(nameof(DemandeurNomComplet));

            return result;
        }

        /// <summary>
        /// Charger les numéros de téléphone du client
        /// </summary>
        /// <returns></returns>
        private async Task<bool> LoadNumerosClient()
        {
            // Same early exit as the demandeur list, keyed on AdresseId; nothing is raised
            // afterwards, and ContactClient reads the list directly when invoked.
            if (string.IsNullOrEmpty(Entity.AdresseId))
                return true;

            var result = await Task.Run(() =>
            {
                if (NumerosClient != null && Entity.Adresse != null)
                {
                    NumerosClient.Clear();

                    if (!string.IsNullOrEmpty(Entity.Adresse.Telephone))
                    {
                        NumerosClient.Add(new ModelItem { Title = Trad.societe.UpperFirstChar() + " : " + Entity.Adresse.Telephone, SubTitle = Entity.Adresse.Telephone });
                    }

                }
                return true;
            });

            return result;
        }
        public List<ModelItem> NumerosClient { get; private set; } = new List<ModelItem>();

        /// <summary>
        /// async void: awaits the icon lookup, then sets the label, the block visibility and the
        /// stop alert.
        /// </summary>
        private async void LoadBlocParc()
        {
            if (Entity?.Parc != null)
            {
                var image = await ParcUtils.GetIconeParc(Entity.Parc);
                IconeParc = image;
                // With an Appellation the label is "Libelle (Appellation)", e.g. "Pump (P1)";
                // otherwise just Libelle, and an empty label hides the block.
                LibelleParc = string.IsNullOrEmpty(Entity.Parc?.Appellation) ? Entity.Parc?.Libelle : $"{Entity.Parc.Libelle} ({Entity.Parc.Appellation})";
                IsBlocParcVisible = !string.IsNullOrEmpty(LibelleParc);
                RaisePropertyChange(nameof(AlerteArretParc));
            }
            else
            {
                // Without a parc this also clears the address, itinerary and GPS flags that
                // LoadBlocClient sets.
                IsBlocParcVisible = false;
                IsAdresseVisible = false;
                IsItineraryVisible = false;
                IsSaveGPSVisible = false;
            }
        }

        /// <summary>
        /// Callback from the parc picker: copies parc-derived fields onto the factory's request,
        /// saves it, goes back one page and refreshes. The casts require an ElementParc and a
        /// request in Persistent, and true is always returned.
        /// </summary>
        private bool ParcChanged(DomainObject elementParc)
        {
            ElementParc parc = (ElementParc)elementParc;
            dao.DemandeIntervention di = (dao.DemandeIntervention)DemandeInterventionFactory.Factory.Persistent;
            di.Parc = parc;
            di.Adresse = parc.Adresse;
            di.Destinataire = parc.GetPersonneResponsable();
            di.ParcChemin = parc.CheminString;
            di.ParcCheminCourt = parc.CheminCourtString;
            di.SectionBudgetaire = parc.GetSectionBudgetaireProposee();
            di.Save();

            AbstractAppManager.Instance.Back(true);
            RefreshView();

            return true;
        }


        #region Methodes affichage demande intervention

        private void LoadStatus()
        {
            // The old list is cleared before being replaced, so any holder of the previous
            // reference sees it empty.
            DataSourceStatutsDemandeIntervention.Clear();

            DataSourceStatutsDemandeIntervention = new List<ModelItem>(DemandeInterventionFactory.Factory.LoadStatusDemandeIntervention(this.Entity));
            DataSourceStatutsDemandeInterventionEmpty = DataSourceStatutsDemandeIntervention.Count == 0;

            // The label and both colours depend on Entity.Statut, so they are raised again with
            // every status load.
            RaisePropertyChange(nameof(StatutDemandeIntervention));
            RaisePropertyChange(nameof(ColorStatut));
            RaisePropertyChange(nameof(ColorTextStatut));
        }

        private void ShowDemandeInterventionDialog()
        {
            // Statuses are reloaded first so the sheet matches the current entity; if none are
            // available, no sheet is shown.
            LoadStatus();

            if (DataSourceStatutsDemandeIntervention.Count == 0) return;

            ActionSheetConfig actionSheetConfig = null;

            actionSheetConfig = new ActionSheetConfig
            {
                Title = Trad.demande_intervention.UpperFirstChar(),
                Message = Trad.select_statut_demande_intervention.UpperFirstChar(),
                UseBottomSheet = Device.RuntimePlatform != Device.Android,
                Cancel = new ActionSheetOption(
                    Trad.annuler.UpperFirstChar(),
                    null)
            };
            try
            {
                actionSheetConfig.Options.Clear();
                foreach (var item in DataSourceStatutsDemandeIntervention)
                {
                    // Each lambda captures its own item, since C# creates a fresh foreach variable
                    // per iteration, so a choice passes that exact ModelItem.
                    actionSheetConfig.Add(item.Title, () => ChangeDemandeInterventionStatus(item));
                }
                actionSheetConfig.Options.Count();
            }
            finally
            {
                // Shown from finally, so the sheet still appears even if adding options throws.
                UserDialogs.Instance.ActionSheet(actionSheetConfig);
            }
        }

        /// <summary>
        /// Uses Statuts.Intervention.ObjEnCours when no code is given and clears SousStatut unless
        /// a code is given; it returns true in every case, whether or not anything was saved.
        /// </summary>
        bool MajStatutDemandeIntervention(string codeStatut = "", string codeSousStatut = "")
        {
            Statut statut = Statuts.Intervention.ObjEnCours;

            if (!string.IsNullOrEmpty(codeStatut))
            {
                statut = DomainObjectFactory.GetObject<Statut>(codeStatut);
            }

            SousStatut sousStatut = null;
            if (!string.IsNullOrEmpty(codeSousStatut))
            {
                sousStatut = DomainObjectFactory.GetObject<SousStatut>(codeSousStatut);
            }

            Entity.Statut = statut;
            Entity.SousStatut = sousStatut;

            // Only a changed entity that saves successfully triggers RefreshView and the
            // "statusModified" message carrying the new Statut.
            if (Entity.HaveChanged)
            {
                if (Entity.Save())
                {

                    RefreshView();
                    MessagingCenter.Send(this, "statusModified", Entity.Statut);
                }
            }
            return true;
        }

        public async void ChangeDemandeInterventionStatus(ModelItem statusChosen)
        {
            IsLoading = true;

            Statut statut = DataManager.Offline.GetObject<Statut>("Statut", statusChosen.Statut);
            SousStatut sousStatut = string.IsNullOrEmpty(statusChosen.SousStatut) ? null : DataManager.Offline.GetObject<SousStatut>("SousStatut", statusChosen.SousStatut);

            if (statut == null) return;

            // Each named status is gated by its droit.statut.<code> personalisation, default true.
            // A denied right falls through to the last branch, which checks the same key again for
            // statut.Id, so a denied status ends with no change.
            if (statut.Id == Statuts.DemandeIntervention.CodeEnvoyee && ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.statut." + Statuts.DemandeIntervention.CodeEnvoyee, true))
                MajStatutDemandeIntervention(statut.Code, sousStatut?.Code ?? string.Empty);
            else if (statut.Id == Statuts.DemandeIntervention.CodePriseEnCompte && ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.statut." + Statuts.DemandeIntervention.CodePriseEnCompte, true))
            {
                // CodePriseEnCompte first asks for a SousTypeMaintenance when the factory requires
                // one; the sheet then calls PriseEnCompte with the chosen code.
                if (DemandeInterventionFactory.Factory.IsSousTypeMaintenanceObligatoire(Entity))
                    ShowSousTypeDialog();
                else
                    PriseEnCompte();
            }
            else if (statut.Id == Statuts.DemandeIntervention.CodeRefusee && ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.statut." + Statuts.DemandeIntervention.CodeRefusee, true))
            {
                // A refusal needs a Reponse: without one, the cause prompt runs and the status
                // changes only after a cause is entered.
                if (string.IsNullOrEmpty(Entity.Reponse))
                    ShowCauseRefusDialog(statut.Code, sousStatut?.Code ?? string.Empty);
                else
                    MajStatutDemandeIntervention(statut.Code, sousStatut?.Code ?? string.Empty);
            }
            else
            {
                if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.statut." + statut.Id, true))
                    MajStatutDemandeIntervention(statut.Code, sousStatut?.Code ?? string.Empty);
            }

            IsLoading = false;
        }

        protected void RefreshView()
        {
            // Returns silently while a refresh is running; when the sync engine is busy, it shows
            // a toast instead.
            if (!IsRefreshing)
            {
                // Any exception thrown while starting the refresh is caught and ignored.
                try
                {
                    if (!engine.Sync.Engine.Running)
                    {
                        // The first delegate runs as background work and syncs the request; the
                        // second runs afterwards, reloads it and rebuilds the screen.
                        AppManagerAccess.Manager.BackgroundWork(() =>
                        {
                            IsRefreshing = true;
                            IsLoading = true;

                            // Syncs the factory's Entity through EvrenixServices.Execute, not this
                            // view model's Entity.
                            EvrenixServices.Execute(() => SyncDemandeIntervention(DemandeInterventionFactory.Factory.Entity));
                        },
                        () =>
                        {
                            // Reloads the request from the offline store by unique id; if it is
                            // not found, only the loading flags are reset.
                            var tmp = DataManager.Offline.GetObject<dao.DemandeIntervention>("DemandeIntervention", Entity.GetUniqueId());

                            if (tmp != null)
                            {
                                // Init is not awaited; the async loaders are started without
                                // awaiting them, so they may finish in any order after both flags
                                // are reset.
                                Init(tmp);
                                
                                // Statut + bouton statut
                                LoadStatusCommand.Execute(null);

                                LoadBlocParcCommand.Execute(null);
                                LoadNumerosDemandeurCommand.Execute(null);
                                LoadNumerosClientCommand.Execute(null);
                                LoadMenuBoutonsContextuelsCommand.Execute(null);
                                LoadMenuListCommand.Execute(null);
                                LoadAffichageBoutonsCommand.Execute(null);

                                // The form model is refreshed only if LoadFormulaire created it,
                                // and its ComplementsLoaded flag is reset to false.
                                if (FormEditDemandeInterventionViewModel != null)
                                {
                                    FormEditDemandeInterventionViewModel?.Init(tmp);
                                    FormEditDemandeInterventionViewModel.ComplementsLoaded = false;
                                }                                
                            }
                            IsRefreshing = false;
                            IsLoading = false;
                        });

                    }
                    else
                    {
                        UIKit.Dialogs.Toast.Show(UIKit.Dialogs.Toast.EBadge.Information, Trad.maj_deja_encours.UpperFirstChar());
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Syncs only this request, filtered on IdentifiantId, then loads its interventions and
        /// documents into the factory with OnLine true; finally sets OnLine back to false even if a
        /// load throws.
        /// </summary>
        private void SyncDemandeIntervention(dao.DemandeIntervention di)
        {
            data.Filtre filtre = new data.Filtre("DemandeIntervention");
            filtre.AddFiltreAttribute("IdentifiantId", null, di.GetUniqueId());
            engine.Sync.Engine.SyncDemandesInterventions(filtre, true, true);

            DemandeInterventionFactory.Factory.Persistent = di;
            DemandeInterventionFactory.Factory.OnLine = true;
            try
            {
                DemandeInterventionFactory.Factory.LoadIntervention();
                DemandeInterventionFactory.Factory.LoadDocuments();
            }
            finally
            {
                DemandeInterventionFactory.Factory.OnLine = false;
            }
        }

        /// <summary>
        /// Builds new collections on a worker thread and swaps them in on the main thread, so bound
        /// views never see a half-filled list; a null Entity leaves the menus as they were.
        /// </summary>
        public async Task LoadMenuBoutonsContextuels()
        {
            await Task.Run(() =>
            {
                if (Entity != null)
                {
                    try
                    {
                        // **** Menu de sous boutons contextuels aux boutons + et photo
                        var menuContextualPlusSourceTemp = new ObservableCollectionFast<ModelCommand>();
                        var menuContextualPhotoSourceTemp = new ObservableCollectionFast<ModelCommand>();

                        // Photo menu entries, in order: camera, photo library and file picker; the
                        // plus menu has a single new-intervention entry.
                        menuContextualPhotoSourceTemp.AddRange(new List<ModelCommand>
                        {
                            new ModelCommand { Command = TakePictureCommand, Icone = "photo.png".Convert(), Title = Trad.prendre_une_photo},
                            new ModelCommand { Command = PickPictureCommand, Icone = "folder_blanc.png".Convert(), Title = Trad.phototheque},
                            new ModelCommand { Command = AddFileCommand, Icone = "file.png".Convert(), Title = Trad.parcourir}
                        });

                        menuContextualPlusSourceTemp.AddRange(new List<ModelCommand>
                        {
                            new ModelCommand { Command = AddInterventionCommand, Icone ="intervention_blanc.png".Convert() , Title = Trad.nouvelle_intervention},
                        });

                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            MenuContextualPlusSource = menuContextualPlusSourceTemp;
                            MenuContextualPhotoSource = menuContextualPhotoSourceTemp;
                        });
                    }
                    catch (Exception e)
                    {
                        // An error is logged as a warning and the previous menus stay in place.
                        Diagnostic.Log(Diagnostic.ELevelLog.WARNING, "FicheDIVM/LoadMenuBoutonsContextuels", e.Message, e, true);
                    }
                }
            });
        }

        public async Task LoadMenuList()
        {
            await Task.Run(() =>
            {
                var listMenuTemp = new ObservableCollectionFast<ModelCommand>();
                listMenuTemp.Clear();

                if (Entity != null)
                {
                    // Changing the parc is offered only for a CodeCreee request; the GPS entry
                    // reads IsSaveGPSVisible as it stands when this runs, so it appears only if
                    // LoadBlocClient has already set it.
                    if (Entity.Statut.Code == Statuts.DemandeIntervention.CodeCreee)
                    {
                        listMenuTemp.Add(new ModelCommand
                        {
                            Title = $"{Trad.changer_parc.UpperFirstChar()}",
                            Icone = (ImageSource)"fa-cog",
                            Command = PreciseParcCommand
                        });
                    }

                    if (IsSaveGPSVisible)
                    {
                        listMenuTemp.Add(new ModelCommand
                        {
                            Title = $"{Trad.save_gps.UpperFirstChar()}",
                            Icone = (ImageSource)"fa-map-marker",
                            Command = SaveGPSCommand
                        });
                    }
                }

                // An empty list still replaces the old one, which makes IsMenuTopEnabled false.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ListMenu = listMenuTemp;
                    RaisePropertyChange(nameof(IsMenuTopEnabled));
                });

            });
        }

        public async Task LoadAffichageBoutons()
        {
            await Task.Run(() =>
            {
                // Vérification si des tâches ou des photos sont attachées afin d'afficher la ligne de bouton
                try
                {
                    // IsBackgroundLoading stays true across both loads and is reset in finally,
                    // even after an error.
                    IsBackgroundLoading = true;

                    DemandeInterventionFactory.Factory.LoadIntervention();
                    // Shows the button when the factory holds loaded interventions or the online
                    // count for its filter is positive; these checks never set a flag back to
                    // false.
                    if (DemandeInterventionFactory.Factory.InterventionData?.Count > 0 || DataManager.Online.GetCount(DemandeInterventionFactory.Factory.FiltreIntervention) > 0)
                    {
                        MainThread.BeginInvokeOnMainThread(() => IsInterventionsVisibles = true);
                    }

                    DemandeInterventionFactory.Factory.LoadDocuments();
                    if (DemandeInterventionFactory.Factory.DocumentsData?.Count > 0 || DataManager.Online.GetCount(DemandeInterventionFactory.Factory.FiltreDocuments) > 0)
                    {
                        MainThread.BeginInvokeOnMainThread(() => IsDocumentsVisibles = true);
                    }
                }
                catch (Exception e)
                {
                    // Reports the error to AppCenter Crashes with both list counts, using -1 for a
                    // null list; e.g. a null InterventionData is reported as "-1".
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(e, new Dictionary<string, string>()
                    {
                        { nameof(DemandeInterventionFactory.Factory.InterventionData), $"{DemandeInterventionFactory.Factory.InterventionData?.Count ?? -1}" },
                        { "DocumentData", $"{DemandeInterventionFactory.Factory.DocumentsData?.Count ?? -1}" }
                    });
                }
                finally
                {
                    IsBackgroundLoading = false;
                }
            });
        }

        public void HideMenu()
        {
            // Marshalled to the main thread, so worker-thread callers can use it; the menus close
            // after HideMenu has already returned.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                MenuVisible = false;
                MenuPlusIsOpen = false;
                MenuPhotoIsOpen = false;
                ContextualMenuIsOpen = false;

                RaisePropertyChange(nameof(MenuIsOpen));
            });
        }


        #endregion
        /// <summary>
        /// Closes the menus, then lets CameraService take the photo; the callback stores a
        /// non-empty file path on the request through the factory and ignores an empty one.
        /// </summary>
        private async Task<MediaFile> TakePicture()
        {
            HideMenu();

            var file = await CameraService.TakePhoto("Intervention", string.Empty, true, (filePath) =>
            {
                if (!string.IsNullOrEmpty(filePath))
                {
                    // On enregistre la photo en local               
                    DemandeInterventionFactory.Factory.AjouterPhoto(Entity, filePath);
                }
            });
            return file;
        }

        /// <summary>
        /// Same as TakePicture but picks from the library; the task is returned directly instead of
        /// awaited.
        /// </summary>
        private Task<MediaFile> PickPicture()
        {
            HideMenu();      
            var file = CameraService.PickPhoto(true, (filePath) =>
            {
                if (!string.IsNullOrEmpty(filePath))
                {
                    // On enregistre la photo en local                    
                    DemandeInterventionFactory.Factory.AjouterPhoto(Entity, filePath );
                }
            });
            return file;
        }

        private void AddFile()
        {
                // The picker runs on the main thread; exceptions from picking or from starting the
                // background save are caught below.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        FileResult file = await FilePicker.PickAsync();
                        // A null result, meaning nothing was picked, does nothing.
                        if (file != null)
                         {
                            // Saves the document against the factory's Persistent request rather
                            // than Entity, then closes the menus and lets LoadAffichageBoutons
                            // re-check the documents button without awaiting it.
                            AppManagerAccess.Manager.BackgroundWork(() =>
                             {
                                // On enregistre la photo en local                    
                                DemandeInterventionFactory.Factory.AjouterDocument((dao.DemandeIntervention)DemandeInterventionFactory.Factory.Persistent,file.FullPath);
                             },
                             () =>
                             {
                                HideMenu();
                                LoadAffichageBoutons();
                             });
                         }
                    }
                    catch (Exception)
                    {
                        // The user canceled or something went wrong
                    }
                });
         }

        /// <summary>
        /// Applies the same CodeEnCours/CodePriseEnCompte rule that Init uses for
        /// MenuPlusIsVisible, so running the command in any other status has no effect.
        /// </summary>
        void AddIntervention()
        {          
            if (Entity.Statut.Id != Statuts.DemandeIntervention.CodeEnCours && Entity.Statut.Id != Statuts.DemandeIntervention.CodePriseEnCompte)
            {
                // Si la demande n'est pas en cours ou prise en compte, on ne peut pas ajouter une intervention
                return;
            }
            evrenix.mobility.Touch.ViewModels.Intervention.InterventionUtils.Create(Entity);
        }
    }
}
