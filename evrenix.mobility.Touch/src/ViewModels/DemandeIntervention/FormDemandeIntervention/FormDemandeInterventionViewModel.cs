/*
 * Drives the intervention-request form. Start, end and stop date-times are split into separate
 * date and time fields for the pickers and recombined on every change. Pick lists (maintenance
 * type with sub-types, nature, priority, speciality, requester, recipient) are filled from synced
 * code tables or offline person records. Each list is shown on a selection page whose callback
 * writes the chosen value back and sets HasModificationFormulaire. Init must run before the form
 * is used: it calls the base Init, Load and BindToView, then presets the stop alert for a new
 * request from the fleet element's rate. Complements are built once and cached behind
 * ComplementsLoaded, and Submit validates, saves and then attaches the taken photos.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AsyncAwaitBestPractices.MVVM;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.CodeLibelle;
using evrenix.mobility.Touch.ViewForms.Personne;
using evrenix.mobility.Touch.ViewModels.CodeLibelle;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Complements;
using evrenix.mobility.Touch.ViewModels.Personne;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using engine;
using service;
using tools;
using Application = Xamarin.Forms.Application;
using Device = Xamarin.Forms.Device;
using ImageSource = Xamarin.Forms.ImageSource;
using MainThread = Xamarin.Essentials.MainThread;
using MediaFile = Plugin.Media.Abstractions.MediaFile;

namespace evrenix.mobility.Touch.ViewModels.DemandeIntervention.FormDemandeIntervention
{
    /// <summary>
    /// Layers picker-friendly fields, list sources and commands over the request properties exposed
    /// by DemandeInterventionViewModel, such as DebutDemande, TypeMaintenance, Priorite and Entity.
    /// </summary>
    public class FormDemandeInterventionViewModel : DemandeInterventionViewModel
    {
        #region Properties
        
        /// <summary>
        /// Icon of the request's fleet element; set by LoadParc and left unchanged when Parc is
        /// empty or the element is not found offline.
        /// </summary>
        private ImageSource _parcIcone = null;
        public ImageSource ParcIcone { get => _parcIcone; set => SetProperty(ref _parcIcone, value); }
        
        /// <summary>
        /// Backing fields for the split date and time pickers. A date equal to DateTime.MinValue,
        /// the default, is how an unset date is held.
        /// </summary>
        private DateTime _dateDebutDemandeView = default(DateTime);
        private DateTime _dateFinDemandeView = default(DateTime);
        private TimeSpan _heureDebutDemandeView = default(TimeSpan);
        private TimeSpan _heureFinDemandeView = default(TimeSpan);
        /// <summary>
        /// Start date as shown in the date picker; writing it rebuilds DebutDemande from this date
        /// plus the current start hour.
        /// </summary>
        public DateTime DateDebutDemandeView
        {
            get => _dateDebutDemandeView;
            set
            {
                SetProperty(ref _dateDebutDemandeView, value);
                // The hour is reset before the sum below so that an unset date yields exactly
                // DateTime.MinValue rather than MinValue plus a stale time.
                if (value.Equals(DateTime.MinValue)) HeureDebutDemandeView = TimeSpan.Zero;
                // Example: a date at midnight with HeureDebutDemandeView of 09:30 gives
                // DebutDemande at 09:30 on that day.
                DebutDemande = value.Add(HeureDebutDemandeView);
            }
        }
        public TimeSpan HeureDebutDemandeView
        {
            get => _heureDebutDemandeView;
            set
            {
                // The guard skips the rebuild when the hour is unchanged. When it runs,
                // DebutDemande keeps its day and takes the new time of day, so date and hour can
                // be edited in either order.
                if (value != _heureDebutDemandeView)
                {
                    SetProperty(ref _heureDebutDemandeView, value);
                    DebutDemande = DebutDemande.Date.Add(value);
                }
            }
        }
        /// <summary>
        /// Treats any date at or before the 1900 cutoff as unset, which includes DateTime.MinValue.
        /// </summary>
        public Boolean IsDateDebutDemandeNull => DateDebutDemandeView <= new DateTime(1900, 1, 1);

        /// <summary>
        /// End-date counterpart of DateDebutDemandeView: writing it rebuilds FinDemande from this
        /// date plus HeureFinDemandeView, with MinValue forcing the hour to zero first.
        /// </summary>
        public DateTime DateFinDemandeView
        {
            get => _dateFinDemandeView;
            set
            {
                SetProperty(ref _dateFinDemandeView, value);
                if (value.Equals(DateTime.MinValue)) HeureFinDemandeView = TimeSpan.Zero;
                FinDemande = value.Add(HeureFinDemandeView);
            }
        }
        public TimeSpan HeureFinDemandeView
        {
            get => _heureFinDemandeView;
            set
            {
                // Same guard as the start hour: only a changed value replaces the time of day of
                // FinDemande, keeping its date.
                if (value != _heureFinDemandeView)
                {
                    SetProperty(ref _heureFinDemandeView, value);
                    FinDemande = FinDemande.Date.Add(value);
                }
            }
        }
        public Boolean IsDateFinDemandeNull => DateFinDemandeView <= new DateTime(1900, 1, 1);

        /// <summary>
        /// Items shown by the nature selection page; replaced on the main thread by
        /// LoadNaturesTechnique.
        /// </summary>
        private List<ModelItem> _natureTechniqueDataSource = new List<ModelItem>();
        public List<ModelItem> NatureTechniqueDataSource { get => _natureTechniqueDataSource; set => SetProperty(ref _natureTechniqueDataSource, value); }
        
        /// <summary>
        /// Selected position in TypeMaintenanceDataSource; -1 means nothing is selected and clears
        /// both maintenance codes.
        /// </summary>
        private int _typeMaintenanceIndex = -1;
        public int TypeMaintenanceIndex
        {
            get => _typeMaintenanceIndex;
            set
            {
                SetProperty(ref _typeMaintenanceIndex, value);
                if (value >= 0)
                {
                    // The index must lie inside TypeMaintenanceDataSource, so the data source has
                    // to be assigned before the index; a larger value throws.
                    var modelItem = TypeMaintenanceDataSource[value];

                    // Parent items carry an empty SubTitle, so TypeMaintenance takes their Tag and
                    // SousTypeMaintenance becomes null. Sub-items carry the parent Id in SubTitle.
                    // Example: a sub-item with Tag "S" and SubTitle "T" gives TypeMaintenance "T"
                    // and SousTypeMaintenance "S".
                    TypeMaintenance = string.IsNullOrEmpty(modelItem.SubTitle) ? modelItem.Tag.ToString() : modelItem.SubTitle;
                    SousTypeMaintenance = string.IsNullOrEmpty(modelItem.SubTitle) ? null : modelItem.Tag.ToString();
                }
                else
                {
                    TypeMaintenance = null;
                    SousTypeMaintenance = null;
                }
                // Clearing the cache flag makes the next LoadComplements call rebuild the
                // complements instead of returning early.
                ComplementsLoaded = false;
            }
        }

        /// <summary>
        /// Flat list with each parent maintenance type followed directly by its sub-types; filled
        /// by LoadTypesMaintenance.
        /// </summary>
        private List<ModelItem> _typeMaintenanceDataSource = new List<ModelItem>();
        public List<ModelItem> TypeMaintenanceDataSource { get => _typeMaintenanceDataSource; set => SetProperty(ref _typeMaintenanceDataSource, value); }

        /// <summary>
        /// Selected position in PrioriteDataSource; -1 clears Priorite.
        /// </summary>
        private int _prioriteIndex = -1;
        public int PrioriteIndex
        {
            get => _prioriteIndex;
            set
            {
                SetProperty(ref _prioriteIndex, value);
                if (value >= 0)
                {
                    var modelItem = PrioriteDataSource[value];

                    // An item whose Id is "CLEAR_PICKER" acts as the empty choice and sets
                    // Priorite to null; any other item contributes its Tag.
                    Priorite = modelItem.Id != "CLEAR_PICKER" ? modelItem.Tag.ToString() : null;
                }
                else
                {
                    Priorite = null;
                }
                ComplementsLoaded = false;
            }
        }

        private List<ModelItem> _prioriteDataSource = new List<ModelItem>();
        public List<ModelItem> PrioriteDataSource { get => _prioriteDataSource; set => SetProperty(ref _prioriteDataSource, value); }

        /// <summary>
        /// Rebuilt by LoadSpecialites each time the speciality page opens and passed to that page.
        /// </summary>
        private List<ModelItem> _listSpecialites = new List<ModelItem>();

        /// <summary>
        /// Rebuilt by LoadDestinataires each time the recipient page opens, ordered by Title.
        /// </summary>
        private List<ModelItem> _listDestinataires = new List<ModelItem>();

        private bool _isComplementsLoading = false;
        /// <summary>
        /// Spinner for the complements list; left off during a pull-to-refresh, see
        /// LoadComplements.
        /// </summary>
        public bool IsComplementsLoading { get => _isComplementsLoading; set => SetProperty(ref _isComplementsLoading, value); }

        private string _title = Trad.complements;

        private bool _hasModificationComplements = false;
        /// <summary>
        /// Raised by the "saveComplements" message from a complement row and reset to false each
        /// time the complements list is rebuilt.
        /// </summary>
        public bool HasModificationComplements { get => _hasModificationComplements; set => SetProperty(ref _hasModificationComplements, value); }

        /// <summary>
        /// Holds header rows (IsHeader true, only Header set) interleaved with field rows, one
        /// header before each property category.
        /// </summary>
        private ObservableCollectionFast<FormComplementsViewModel> _complementsDataSource = new();
        public ObservableCollectionFast<FormComplementsViewModel> ComplementsDataSource
        {
            get { return _complementsDataSource; }
            set { SetProperty(ref _complementsDataSource, value); }
        }
        /// <summary>
        /// A null collection counts as empty.
        /// </summary>
        public bool ComplementsDataSourceEmpty => (ComplementsDataSource?.Count ?? 0) == 0;
        /// <summary>
        /// Cache flag for LoadComplements: set on the main thread once the list is published, and
        /// cleared by changes to type, priority or nature and by RefreshComplements.
        /// </summary>
        public bool ComplementsLoaded { get; set; } = false;

        private bool _hasModificationFormulaire = false;
        /// <summary>
        /// Set by every selection callback; Cancel resets it.
        /// </summary>
        public bool HasModificationFormulaire { get => _hasModificationFormulaire; set => SetProperty(ref _hasModificationFormulaire, value); }

        private bool _isFormulaireLoading = false;
        public bool IsFormulaireLoading { get => _isFormulaireLoading; set => SetProperty(ref _isFormulaireLoading, value); }
        
        /// <summary>
        /// Terms read offline in Init from RelTerme links; links without a Terme are dropped.
        /// </summary>
        public List<DomainObject> TermesDataSource { get; private set; } = new List<DomainObject>();
        

        /// <summary>
        /// Returns false unless overridden. Init presets the stop alert from the fleet element only
        /// when it is true.
        /// </summary>
        public virtual bool CreationMode { get; }

        /// <summary>
        /// Local photo paths waiting to be attached. Submit adds them to the request only after a
        /// successful save and then clears the list.
        /// </summary>
        private ObservableCollection<MediaModel> _takenPicturesDataSource = new ObservableCollection<MediaModel>();
        public ObservableCollection<MediaModel> TakenPicturesDataSource { get => _takenPicturesDataSource; set => SetProperty(ref _takenPicturesDataSource, value); }

        private bool _isAlerteArretVisible = false;
        public bool IsAlerteArretVisible { get => _isAlerteArretVisible; set => SetProperty(ref _isAlerteArretVisible, value); }

        /// <summary>
        /// Init switches this off when the stop date and time are taken from a fleet element
        /// already at a zero rate.
        /// </summary>
        private bool _isAlerteArretDateHeureEnabled = true;
        public bool IsAlerteArretDateHeureEnabled { get => _isAlerteArretDateHeureEnabled; set => SetProperty(ref _isAlerteArretDateHeureEnabled, value); }

        private bool _isAlerteArretDateHeureVisible = false;
        public bool IsAlerteArretDateHeureVisible { get => _isAlerteArretDateHeureVisible; set => SetProperty(ref _isAlerteArretDateHeureVisible, value); }

        private bool _alerteArretParc = false;
        public bool AlerteArretParc { get => _alerteArretParc; set => SetProperty(ref _alerteArretParc, value); }

        /// <summary>
        /// Stop time recorded on the fleet element; Submit rejects a stop time earlier than this on
        /// the same day.
        /// </summary>
        private TimeSpan _heureArretParc;
        public TimeSpan HeureArretParc
        {
            get => _heureArretParc;
            set
            {
                if (value != _heureArretParc)
                {
                    SetProperty(ref _heureArretParc, value);
                }
            }
        }
        /// <summary>
        /// Stop date recorded on the fleet element and the lower bound for DateArretView in Submit;
        /// MinValue resets HeureArretParc to zero.
        /// </summary>
        private DateTime _dateArretParc;
        public DateTime DateArretParc
        {
            get => _dateArretParc;
            set
            {
                SetProperty(ref _dateArretParc, value);
                if (value.Equals(DateTime.MinValue)) HeureArretParc = TimeSpan.Zero;
            }
        }

        private TimeSpan _heureArret;
        /// <summary>
        /// Stop time entered on the form; Submit adds it to DateArretView to build
        /// DateHeureMarcheArret.
        /// </summary>
        public TimeSpan HeureArretView
        {
            get => _heureArret;
            set
            {
                if (value != _heureArret)
                {
                    SetProperty(ref _heureArret, value);
                }
            }
        }

        private DateTime _dateArret;
        /// <summary>
        /// Stop date entered on the form; MinValue means no stop date, and Submit then stamps the
        /// current time instead.
        /// </summary>
        public DateTime DateArretView
        {
            get => _dateArret;
            set
            {
                SetProperty(ref _dateArret, value);
                if (value.Equals(DateTime.MinValue)) HeureArretView = TimeSpan.Zero;
            }
        }
        
        /// <summary>
        /// Requester items for the selection page. LoadDemandeurs rebuilds them in the backing
        /// field.
        /// </summary>
        private List<ModelItem> _listDemandeurs = new List<ModelItem>();
        public List<ModelItem> ListDemandeurs { get => _listDemandeurs; set => SetProperty(ref _listDemandeurs, value); }
        
        public ICommand SubmitCommand { get; protected set; }

        public ICommand CancelCommand { get; protected set; }

        public ICommand RefreshComplementsCommand { get; private set; }

        public ICommand LoadParcCommand { get; private set; }

        public ICommand LoadTypesMaintenanceCommand { get; private set; }

        public ICommand LoadNaturesTechniqueCommand { get; private set; }

        public ICommand SelectNatureCommand { get; private set; }

        public ICommand SelectPrioriteCommand { get; set; }

        public ICommand LoadDemandeursCommand { get; private set; }

        public ICommand LoadDestinatairesCommand { get; private set; }

        public ICommand SelectDestinataireCommand { get; private set; }

        public ICommand SelectDemandeurCommand { get; private set; }

        public ICommand SelectSpecialiteCommand { get; set; }

        public ICommand ShowDialogAddPictureCommand { get; set; }

        public ICommand ShowDialogRemovePictureCommand { get; set; }

        public ICommand OpenPictureCommand { get; set; }

        #endregion
        
        #region Contructors
        /// <summary>
        /// Task-returning methods are wrapped in AsyncCommand and void ones in Xamarin.Forms
        /// Command; the picture commands receive the tapped MediaModel as parameter.
        /// </summary>
        public FormDemandeInterventionViewModel()
        {
            SubmitCommand = new AsyncCommand(Submit);
            CancelCommand = new Xamarin.Forms.Command(Cancel);
            RefreshComplementsCommand = new Xamarin.Forms.Command(RefreshComplements);
            LoadParcCommand = new Xamarin.Forms.Command(LoadParc);
            LoadTypesMaintenanceCommand = new Xamarin.Forms.Command(LoadTypesMaintenance);
            LoadNaturesTechniqueCommand = new AsyncCommand(LoadNaturesTechnique);
            SelectNatureCommand = new Xamarin.Forms.Command(SelectNature);
            SelectPrioriteCommand = new AsyncCommand(SelectPriorite);
            SelectSpecialiteCommand = new AsyncCommand(SelectSpecialite);
            LoadDemandeursCommand = new Xamarin.Forms.Command(LoadDemandeurs);
            LoadDestinatairesCommand = new Xamarin.Forms.Command(LoadDestinataires);
            SelectDestinataireCommand = new Xamarin.Forms.Command(SelectDestinataire);
            SelectDemandeurCommand = new Xamarin.Forms.Command(SelectDemandeur);

            OpenPictureCommand = new Xamarin.Forms.Command<MediaModel>(OpenPicture);
            ShowDialogAddPictureCommand = new Xamarin.Forms.Command(ShowDialogAddPicture);
            ShowDialogRemovePictureCommand = new Xamarin.Forms.Command<MediaModel>(ShowDialogRemovePicture);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Requires the request to load; a null argument is passed through to the base class. Only
        /// fleet elements of new requests get the stop-alert preset below.
        /// </summary>
        public virtual Task Init(dao.DemandeIntervention demandeIntervention = null)
        {
            // The base Init is started here and its task is returned at the end; the steps in
            // between do not wait for it.
            var t = base.Init(demandeIntervention);
            Load(false);
            BindToView();

            // Filtre.GetRelTermesDIFiltre selects the term links; the 0 argument is passed through
            // to the offline store.
            List<RelTerme> termes = DataManager.Offline
                .GetObjects<RelTerme>(Filtres.GetRelTermesDIFiltre(), 0)
                .Where(x => x.Terme != null).ToList();

            TermesDataSource = termes.Select(x => x.Terme).Cast<DomainObject>().ToList();

            if (demandeIntervention?.Parc != null)
            {
                if (CreationMode)
                {
                    // When a connection is possible, the market rate and its date are refreshed
                    // from the server element by CodeParc; otherwise the values already on the
                    // Parc are used.
                    if (EvrenixServices.CanConnect)
                    {
                        Filtre filtreElement = new Filtre("ElementParc");
                        filtreElement.AddFiltreAttribute("CodeParc", demandeIntervention.Parc.CodeParc);
                        dao.ElementParc element = DataManager.Online.GetObject<dao.ElementParc>(filtreElement);
                        if (element != null)
                        {
                            demandeIntervention.Parc.TauxMarche = element.TauxMarche;
                            demandeIntervention.Parc.DateTauxMarche = element.DateTauxMarche;
                        }
                    }

                    // A rate of exactly zero means the element is stopped. Example: TauxMarche 0
                    // turns the alert on, while 100 leaves it off; Submit writes back 0 or 100
                    // accordingly.
                    AlerteArretParc = demandeIntervention.Parc.TauxMarche==decimal.Zero;
                    AlerteArret = AlerteArretParc;
                             
                    if (AlerteArret) 
                    {
                        // The recorded stop date-time is split into the form's date and time.
                        DateArretView = demandeIntervention.Parc.DateTauxMarche.Date;
                        HeureArretView = demandeIntervention.Parc.DateTauxMarche.TimeOfDay;
                        // The same values are copied to the Parc fields so that Submit can reject
                        // a stop entered before the one already recorded. The fields are shown but
                        // locked.
                        DateArretParc = DateArretView;
                        HeureArretParc = HeureArretView;
                        IsAlerteArretDateHeureVisible = true;
                        IsAlerteArretDateHeureEnabled = false;
                    }
                }

            }

            return t;
        }

        /// <summary>
        /// Pushes entity values to the split pickers and sets placeholder labels for empty codes;
        /// Cancel calls it again to discard form edits.
        /// </summary>
        public override void BindToView()
        {
            base.BindToView();
            // The date is set before the hour: the date setter first recombines with the previous
            // hour, then the hour setter replaces the time of day. A null Entity gives MinValue
            // and zero.
            DateDebutDemandeView = Entity?.DebutDemande.Date ?? DateTime.MinValue;
            HeureDebutDemandeView = Entity?.DebutDemande.TimeOfDay ?? TimeSpan.Zero;
            DateFinDemandeView = Entity?.FinDemande.Date ?? DateTime.MinValue;
            HeureFinDemandeView = Entity?.FinDemande.TimeOfDay ?? TimeSpan.Zero;
            // When no requester code is set but a free-text interlocutor exists, that name is
            // shown as the requester label.
            if (string.IsNullOrEmpty(Demandeur) && !string.IsNullOrEmpty(Interlocuteur)) DemandeurLibelle = Interlocuteur;
            DestinataireLibelle = string.IsNullOrEmpty(Destinataire) ? Trad.saisir_destinataire.UpperFirstChar() : DestinataireLibelle;
            NatureTechniqueLibelle = string.IsNullOrEmpty(NatureTechnique) ? Trad.select_nature_technique.UpperFirstChar() : NatureTechniqueLibelle;
            PrioriteLibelle = string.IsNullOrEmpty(Priorite) ? Trad.select_priorite.UpperFirstChar() : PrioriteLibelle;
            SpecialiteLibelle = string.IsNullOrEmpty(Specialite) ? Trad.select_competence.UpperFirstChar() : SpecialiteLibelle;
        }
        
        /// <summary>
        /// Opens the photo library while IsLoading is on. The callback adds a MediaModel for each
        /// non-empty path it receives; the returned file is not used.
        /// </summary>
        private async void PickPicture()
        {
            IsLoading = true;
            var file = await CameraService.PickPhoto(true,
                filePath =>
                {
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        var model = new MediaModel(filePath);
                        TakenPicturesDataSource.Add(model);
                    }
                });
            IsLoading = false;
        }

        /// <summary>
        /// Camera counterpart of PickPicture: each non-empty path from the callback is queued in
        /// TakenPicturesDataSource.
        /// </summary>
        private async void TakePicture()
        {
            IsLoading = true;
            var file = await CameraService.TakePhoto("DemandeIntervention", "", true,
                filePath =>
                {
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            var model = new MediaModel(filePath);
                            TakenPicturesDataSource.Add(model);
                        }
                    }
                });
            IsLoading = false;
        }
        
        /// <summary>
        /// Hands the photo's local path to the platform launcher to open it in an external viewer.
        /// </summary>
        private async void OpenPicture(MediaModel model)
        {
            await LauncherAppService.OpenFileAsync(model.Path);
        }
        
        /// <summary>
        /// A null model is ignored; otherwise the photo is only dropped from the pending list.
        /// </summary>
        private void RemovePicture(MediaModel model)
        {
            if (model == null) return;
            TakenPicturesDataSource.Remove(model);
        }

        /// <summary>
        /// Builds the action sheet on a worker task and shows it through BeginInvokeOnMainThread,
        /// since dialogs must be raised on the UI thread. The cancel option has no action.
        /// </summary>
        private async void ShowDialogAddPicture()
        {
            await Task.Run(() =>
            {
                var cfg = new ActionSheetConfig
                {
                    Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar(), null)
                };

                cfg.Add(Trad.prendre_une_photo.UpperFirstChar(), () => { TakePicture(); });
                cfg.Add(Trad.phototheque.UpperFirstChar(), () => { PickPicture(); });

                MainThread.BeginInvokeOnMainThread(() => UserDialogs.Instance.ActionSheet(cfg));
            });
        }
        
        /// <summary>
        /// The photo is removed only when the user answers yes.
        /// </summary>
        private void ShowDialogRemovePicture(MediaModel model)
        {
            Dialog.ShowQuestion(Trad.avertissement.UpperFirstChar(), Trad.ask_confirmer_suppression_image.UpperFirstChar(),
                () => RemovePicture(model), yes: Trad.oui, no: Trad.non);
        }
        
        /// <summary>
        /// Rebuilds field visibility, required and read-only flags for the given status, falling
        /// back to Entity.Statut when none is given. One of the two must be non-null, because
        /// statutDI.Id is read directly.
        /// </summary>
        protected virtual async Task<bool> LoadPersonnalisation(Statut statutDI = null)
        {
            if (statutDI == null) statutDI = Entity.Statut;

            Personnalisation.ReadOnly = false;
            // Refused, historised, in-progress, finished and acknowledged requests start fully
            // read-only. The status-specific rules further down can reopen single fields.
            if (statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeRefusee ||
                statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeHistorisee ||
                statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeEnCours ||
                statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeTerminee ||
                statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodePriseEnCompte)
            {
                Personnalisation.ReadOnly = true;
            }

            return await Task.Run(() =>
            {
                var dico = new Dictionary<string, string>();

                // Builds a name-to-text map of ModelDemandeIntervention properties taken from
                // Entity.Model and feeds it to the personalisation rules.
                foreach (var prop in typeof(ModelDemandeIntervention).GetRuntimeProperties())
                {
                    var key = prop.Name;
                    if (key.EndsWith("Id"))
                    {
                        // A trailing "Id" is cut from the key, so "ParcId" becomes "Parc". If both
                        // "Parc" and "ParcId" exist, the later one processed overwrites the other.
                        key = key.Substring(0, key.Length - 2);
                    }
                    // Null values become "", and all values are "" when Entity is null.
                    dico[key] = Entity != null ? prop.GetValue(Entity.Model)?.ToString() ?? "" : "";
                }

                List<PersonnalisationModel> list = LoadPersonnalisation("DemandeIntervention", dico);
                Personnalisation.Load(list);
                // After the generic rules, the sub-type is forced optional and editable, and its
                // visibility follows only the "option.di.sousTypeMaintenance" setting.
                Personnalisation.SousTypeMaintenance.Required = false;
                Personnalisation.SousTypeMaintenance.ReadOnly = false;

                if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.di.sousTypeMaintenance", false))
                {
                    Personnalisation.SousTypeMaintenance.Visible = true;
                }
                else
                {
                    Personnalisation.SousTypeMaintenance.Visible = false;
                }
                // These values override whatever the loaded rules said: Parc is always read-only
                // and optional, and TypeMaintenance is always required.
                Personnalisation.Parc.ReadOnly = true;
                Personnalisation.Parc.Required = false;

                Personnalisation.TypeMaintenance.Required = true;

                // The internal comment field gets a fresh view model from its matching rule, or
                // from null when no rule names "CommentaireInterne".
                PersonnalisationModel commentaire = list.FirstOrDefault(x => x.Property == "CommentaireInterne");
                Personnalisation.CommentaireInterne = new PersonnalisationViewModel(commentaire);

                // The stop-alert block is shown only when online and the personalisation makes
                // AlerteArret visible.
                if (EvrenixServices.CanConnect && Personnalisation.AlerteArret.Visible) 
                {
                    IsAlerteArretVisible = true;
                }
                else
                {
                    IsAlerteArretVisible = false; 
                }


                // Only the first matching branch applies. For a refused request on Touch, this
                // reopens the request fields that the global read-only flag above locked.
                if (statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeCreee)
                {
                    Personnalisation.Reponse.ReadOnly = true;
                }
                else if (statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeValidee)
                {
                    Personnalisation.Libelle.ReadOnly = true;
                    Personnalisation.DescriptifDemande.ReadOnly = true;
                }
                else if (IsTouchDI && statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeEnvoyee)
                {
                    Personnalisation.Reponse.ReadOnly = true;
                }
                else if (IsTouchDI && statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeRefusee)
                {
                    Personnalisation.DescriptifDemande.ReadOnly = false;
                    Personnalisation.Demandeur.ReadOnly = false;
                    Personnalisation.Destinataire.ReadOnly = false;
                    Personnalisation.AlerteArret.ReadOnly = false;
                    Personnalisation.Priorite.ReadOnly = false;
                    Personnalisation.DebutDemande.ReadOnly = false;
                    Personnalisation.FinDemande.ReadOnly = false;
                }
                else if (!IsTouchDI && (statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeEnCours ||
                                        statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeTerminee ||
                                        statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodePriseEnCompte))
                {
                    Personnalisation.Reponse.ReadOnly = false;
                }

                return true;
            });
        }

        /// <summary>
        /// True only when a type is chosen without a sub-type, the sub-type option is on, and the
        /// type's code has "&lt;SousTypeMaintenanceObligatoire/&gt;" in its Note,
        /// case-insensitively. A null Note is matched as an empty string and gives false.
        /// </summary>
        private bool SousTypeMaintenceObligatoire()
        {
            if (TypeMaintenance != null
                && SousTypeMaintenance == null
                && ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.di.sousTypeMaintenance", false))
            {
                var objCodeLibelle = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeMaintenance);
                if (objCodeLibelle != null)
                {
                    var match = System.Text.RegularExpressions.Regex.Match(objCodeLibelle.Note ?? string.Empty, "<SousTypeMaintenanceObligatoire/>", 
                        System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    return match.Success;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks up the element offline by its Parc code on a worker task and sets the icon after
        /// the await. An empty Parc leaves the icon unchanged.
        /// </summary>
        private async void LoadParc()
        {
            if (!string.IsNullOrEmpty(Parc))
            {
                ParcIcone = await Task.Run(() =>
                {
                    var parcObj = DataManager.Offline.GetObject<dao.ElementParc>("ElementParc", Parc);
                    if (parcObj != null)
                    {
                        return ViewModels.Parc.ParcUtils.GetIconeParc(parcObj);
                    }
                    return null;
                });
            }
        }

        /// <summary>
        /// Builds the nature items from the CL_NATURE code table. The current nature is marked
        /// Focused, and the list is published through BeginInvokeOnMainThread. Always returns true.
        /// </summary>
        private async Task<bool> LoadNaturesTechnique()
        {
            return await Task.Run(() =>
            {
                int index = -1;
                List<ModelItem> listeNaturesTechnique = new List<ModelItem>();

                foreach (dao.CodeLibelle item in Sync.GetCodesLibelle(SCodeClasse.CL_NATURE))
                {
                    listeNaturesTechnique.Add(new ModelItem
                    {
                        SortKey = "",
                        Tag = item.GetUniqueId(),
                        Title = item.Libelle,
                        Id = item.Id,
                        Focused = !string.IsNullOrEmpty(NatureTechnique) && NatureTechnique == item.Id
                    });

                    if (NatureTechnique == item.Id) index = listeNaturesTechnique.Count - 1;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    NatureTechniqueDataSource = listeNaturesTechnique;
                });

                return true;
            });

        }

        /// <summary>
        /// Reads Entity.TypeMaintenance and Entity.SousTypeMaintenance, so Entity must be set. The
        /// current entity type is appended when the synced table lacks its Code, so an obsolete
        /// type can still be shown.
        /// </summary>
        private async void LoadTypesMaintenance()
        {
            await Task.Run(() =>
            {
                var typesMaintenances = Sync.GetCodesLibelle(SCodeClasse.CL_TYPE_MAINTENANCE);
                if (Entity.TypeMaintenance != null && !typesMaintenances.Exists(x => x.Code == Entity.TypeMaintenance.Code) ) typesMaintenances.Add(Entity.TypeMaintenance);
                
                int index = -1;
                List<ModelItem> listeTypesMaintenance = new List<ModelItem>();

                foreach (dao.CodeLibelle item in typesMaintenances)
                {
                    // Ajouter les éléments parents aux dataSource
                    listeTypesMaintenance.Add(new ModelItem
                                              {
                                                  SortKey = string.Empty,
                                                  Tag = item.Id,
                                                  Title = item.Libelle,
                                                  Id = item.GetUniqueId(),
                                                  SubTitle = string.Empty
                                              });
                    // A parent is preselected only when it matches TypeMaintenance and no sub-type
                    // is in play. Example: with the option on, type "T" and sub-type "S", parent
                    // "T" is skipped and sub-item "S" is chosen below. Later matches override
                    // earlier ones.
                    if (item.Id == TypeMaintenance &&
                        (!ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.di.sousTypeMaintenance", false) || string.IsNullOrEmpty(SousTypeMaintenance)))
                    {
                        index = listeTypesMaintenance.Count - 1;
                    }
                    if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.di.sousTypeMaintenance", false))
                    {
                        // Affichage des sous-types de maintenances dans la liste de choix
                        Filtre filtre = null;
                        // Each parent's sub-types follow it directly, titled "parent - sub" and
                        // tagged with the parent Id in SubTitle, which TypeMaintenanceIndex uses
                        // to tell them apart.
                        foreach (var subItem in Sync.GetSousTypesMaintenance(ref filtre, item))
                        {
                            listeTypesMaintenance.Add(new ModelItem
                            {
                                SortKey = string.Empty,
                                Tag = subItem.Id,
                                Title = $"{item.Libelle} - {subItem.Libelle}",
                                Id = subItem.GetUniqueId(),
                                SubTitle = item.Id
                            });
                            
                            // The sub-item match compares with the entity's saved sub-type, not
                            // with the SousTypeMaintenance form value.
                            if (subItem.Id == Entity.SousTypeMaintenance?.Id)
                            {
                                index = listeTypesMaintenance.Count - 1;
                            }
                        }
                    }
                }
                // The data source is assigned before the index, because the index setter reads the
                // item at that position.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    TypeMaintenanceDataSource = listeTypesMaintenance;
                    TypeMaintenanceIndex = index;
                });
            });
        }

        /// <summary>
        /// Reads the CL_PRIORITE_ITV code table on a worker task; SelectPriorite passes the raw
        /// codes to the selection page.
        /// </summary>
        public async Task<List<dao.CodeLibelle>> LoadPriorites()
        {
            return await Task.Run(() =>
            {
                return Sync.GetCodesLibelle(SCodeClasse.CL_PRIORITE_ITV);
            });
        }

        /// <summary>
        /// Reloads the nature items, then presents the code selection page with its title, the
        /// items, the callback and a flag telling whether a nature is already set.
        /// </summary>
        private async void SelectNature()
        {
            await LoadNaturesTechnique();
            await Task.Run(() =>
            {
                IsLoading = true;
                AbstractAppManager.Instance.PresentContentPage<SelectionCodeLibelleViewModel>(
                    new object[] { Trad.nature, NatureTechniqueDataSource, (ViewModelBase.ActionCallBack<object>)SelectNature_Callback, string.IsNullOrEmpty(NatureTechnique), true });
                IsLoading = false;
            });

        }

        /// <summary>
        /// A null argument clears the nature. An argument of another type makes the cast throw; the
        /// error is logged and the freshly created CodeLibelle is used instead.
        /// </summary>
        public bool SelectNature_Callback(object o)
        {
            dao.CodeLibelle selectNature = DomainObjectFactory.NewObject<dao.CodeLibelle>();
            try
            {
                selectNature = (dao.CodeLibelle)o;
            }
            catch(Exception ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.ERROR, nameof(SelectNature_Callback), ex.Message, ex);
            }

            NatureTechnique = selectNature?.Id;
            // A missing or empty label falls back to the localised placeholder.
            NatureTechniqueLibelle = (selectNature?.Libelle ?? String.Empty) == String.Empty ? Trad.select_nature_technique.UpperFirstChar() : selectNature?.Libelle;
            // The nature change clears the complements cache, so they are rebuilt on next display.
            ComplementsLoaded = false;
            HasModificationFormulaire = true;
            return true;
        }

        /// <summary>
        /// Rebuilds the speciality items from CL_SPECIALITE. The entity's own speciality is
        /// appended when no synced code shares its Code, and the current one is marked Focused.
        /// Entity must be set.
        /// </summary>
        public void LoadSpecialites()
        {
            List<dao.CodeLibelle> specialites = Sync.GetCodesLibelle(SCodeClasse.CL_SPECIALITE);
            _listSpecialites.Clear();
            if (Entity.Specialite != null && !specialites.Exists(x => x.Code == Entity.Specialite.Code))
            {
                specialites.Add(Entity.Specialite);
            }
            foreach (dao.CodeLibelle item in specialites)
            {
                _listSpecialites.Add(new ModelItem(item)
                {
                    Tag = item.GetUniqueId(),
                    Title = item.Libelle,
                    Focused = item?.Id == Specialite
                });
            }
        }

        /// <summary>
        /// Reloads the specialities on each opening, then presents the selection page with a flag
        /// telling whether one is already set.
        /// </summary>
        private async Task SelectSpecialite()
        {
            await Task.Run(() =>
            {
                IsLoading = true;
                LoadSpecialites();
                AbstractAppManager.Instance.PresentContentPage<SelectionCodeLibelleViewModel>(
                    new object[] { Trad.competence, _listSpecialites, (ViewModelBase.ActionCallBack<object>)SelectSpecialite_Callback,
                                   string.IsNullOrEmpty(Specialite), true });
                IsLoading = false;
            });
           

        }

        /// <summary>
        /// A null argument clears the speciality and restores the placeholder label. Another type
        /// is logged and replaced by a new CodeLibelle.
        /// </summary>
        public bool SelectSpecialite_Callback(object o)
        {
            dao.CodeLibelle specialite = DomainObjectFactory.NewObject<dao.CodeLibelle>();
            try
            {
                specialite = (dao.CodeLibelle)o;
            }
            catch (Exception ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.ERROR, "SpecialiteSelected", ex.Message, ex);
            }

            Specialite = specialite?.Id;
            SpecialiteLibelle = (specialite?.Libelle == null || specialite?.Libelle == "") ? Trad.select_competence.UpperFirstChar() : specialite?.Libelle;
            HasModificationFormulaire = true;
            return true;
        }


        /**
     * Priorité **
     */
        private async Task SelectPriorite()
        {
            // Unlike the other selectors, this one builds the page and its view model directly and
            // pushes it on the current navigation stack. The current Priorite is passed in, and
            // the last argument is true only when priority is optional.
            IsLoading = true;
            var priorites = await LoadPriorites();
            var viewModel = new SelectionCodeLibelleViewModel();
            viewModel.Init(Trad.priorite, priorites, SelectPriorite_Callback, Priorite, string.IsNullOrEmpty(Priorite), !Personnalisation.Priorite.Required);
            var view = new SelectionCodeLibelleView()
            {
                BindingContext = viewModel
            };

            await App.CurrentPage.Navigation.PushAsync(view);
            IsLoading = false;
        }

        /// <summary>
        /// Null clears the priority to an empty string, so the label falls back to the placeholder.
        /// A CodeLibelle sets its Id and label. Any other type leaves Priorite unchanged.
        /// </summary>
        public bool SelectPriorite_Callback(object o)
        {
            if (o == null)
                Priorite = String.Empty;

            dao.CodeLibelle code = DomainObjectFactory.NewObject<dao.CodeLibelle>();
            if (o is dao.CodeLibelle)
            {
                code = o as dao.CodeLibelle;
                Priorite = code.Id;
            }
            PrioriteLibelle = String.IsNullOrEmpty(Priorite) ? Trad.select_priorite.UpperFirstChar() : code.Libelle;
            HasModificationFormulaire = true;

            return true;
        }


        /** Demandeur **/
        public void LoadDemandeurs()
        {

            // Keeps only the people of the establishments the engine links to the request's Parc,
            // passed as one "|"-joined filter value. Entity must be set.
            Filtre filtre = new Filtre("Personne");
            string[] etablissements = Sync.Engine.GetEtablissementsDemandeurs(Entity.Parc).ToArray();
            string etablissementsFiltre = string.Join("|", etablissements);
            filtre.AddFiltreAttribute("Etablissement", null, etablissementsFiltre, null, false);
            List<dao.Personne> personnes = DataManager.Offline.GetObjects<dao.Personne>(filtre, 0);

            // Groups are ordered as follows: the Parc's address establishment first, then its
            // group establishment, then the rest. OrderBy is stable, so the remaining groups and
            // each group's members keep their query order.
            IEnumerable<dao.Personne> listPersonne = personnes
                .GroupBy(p => p.EtablissementId)
                .OrderBy(g => g.Key == Entity.Parc?.AdresseId ? 0 : g.Key == Entity.Parc?.Adresse?.EtablissementGroupeId ? 1 : 2)
                .SelectMany(g => g);

            _listDemandeurs.Clear();
            foreach (dao.Personne item in listPersonne)
            {
                // SubTitle and SortKey start with "1#" for people of the current user's
                // establishment and "0#" otherwise. Description holds both name orders, so a
                // search on either one matches.
                _listDemandeurs.Add(new ModelItem(item)
                                    {
                                        Tag = item.GetUniqueId(),
                                        Title = item.NomComplet,
                                        SubTitle = $"{(item.EtablissementId == Sync.Engine.CurrentUser?.EtablissementId ? 1 : 0)}#{item.Etablissement?.Nom}",
                                        SortKey = $"{(item.EtablissementId == Sync.Engine.CurrentUser?.EtablissementId ? 1 : 0)}#{item.NomComplet}",
                                        Focused = item?.Id == Demandeur,
                                        Statut = item.Nom + " " + item.Prenom,
                                        SousStatut = item.Etablissement?.Nom,
                                        Description = item.Nom + " " + item.Prenom + "," + item.Prenom + " " + item.Nom
                                    });
            }
            // The field is replaced by a copy of itself, so a caller holding the earlier list
            // instance does not see the insert below.
            List<ModelItem> currentList = _listDemandeurs;
            _listDemandeurs = currentList.ToList();

            // Ajout d'une ligne permettant de saisir un autre demandeur non référencé
            String typeSaisiePersonne = "operation.personne.enregistrerPersonneAdresseLivraisonIntervention";
            // Picks the permission that allows a free-text requester. The default is the
            // delivery-address key. The site key is used when the request address is the user's
            // own establishment, and the client key when the address is its own client
            // establishment.
            if (DemandeInterventionFactory.Factory.Entity?.Adresse != null)
            {
                if (DemandeInterventionFactory.Factory.Entity.Adresse.Id == Sync.Engine.CurrentUser?.EtablissementId)
                {
                    typeSaisiePersonne = "operation.personne.enregistrerPersonneSite";
                }
                else if (DemandeInterventionFactory.Factory.Entity.Adresse.EtablissementClientId == DemandeInterventionFactory.Factory.Entity.Adresse.Id)
                {
                    typeSaisiePersonne = "operation.personne.enregistrerPersonneClient";
                }
            }
            if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation(typeSaisiePersonne))
            {
                // The extra row carries the Tag "..." and sits at the top of the list.
                _listDemandeurs.Insert(0, new ModelItem { Tag = "...", Title = Trad.autre_interlocuteur.UpperFirstChar() });
            }
        }

        /// <summary>
        /// Reads the people marked as recipients offline. When any are found, only those of the
        /// user's establishment, the request address or its group are kept, and subcontractors not
        /// already present by Id are added. The final list is then ordered by Title.
        /// </summary>
        private void LoadDestinataires()
        {
            Filtre filtre = new Filtre("Personne", "Destinataire");
            List<dao.Personne> temp = DataManager.Offline.GetObjects<dao.Personne>(filtre, 0);
            if (temp.Count > 0)
            {
                // Restreindre sur les adresses de l'utilisateur et du client, puis ajouter les sous-traitants
                temp = temp.Where(x => (x.EtablissementId == Sync.Engine.CurrentUser?.EtablissementId) ||
                                          x.EtablissementId == DemandeInterventionFactory.Factory.Entity?.Adresse?.Id ||
                                          x.EtablissementId == DemandeInterventionFactory.Factory.Entity?.Adresse?.EtablissementGroupeId).ToList();
                List<dao.Personne> sousTraitants = Sync.GetSousTraitant();
                sousTraitants.RemoveAll(x => temp.Exists(y => y.Id == x.Id));
                temp.AddRange(sousTraitants);
                // Sort uses dao.Personne's own ordering. The OrderBy on Title below sets the order
                // actually shown.
                temp.Sort();
            }

            _listDestinataires.Clear();
            foreach (dao.Personne item in temp)
            {
                _listDestinataires.Add(new ModelItem(item)
                {
                    Tag = item.GetUniqueId(),
                    Title = item.NomComplet,
                    SubTitle = item.ServiceEquipe ? "" : item.ServiceEquipePreferentiel == null ? "1#" : "0#" + item.ServiceEquipePreferentiel.Libelle,
                    Focused = item?.Id == Destinataire
                });
            }
            List<ModelItem> currentList = _listDestinataires;
            _listDestinataires = currentList.OrderBy(x => x.Title).ToList();
        }

        /// <summary>
        /// Presents _listDemandeurs as it stands; it does not reload it, so LoadDemandeurs must
        /// already have run.
        /// </summary>
        public async void SelectDemandeur()
        {
            await Task.Run(() =>
            {
                IsLoading = true;
                AbstractAppManager.Instance.PresentContentPage<SelectionPersonneViewModel>(
                    new object[] { Trad.demandeur, _listDemandeurs, (ViewModelBase.ActionCallBack<object>)SelectDemandeur_Callback, string.IsNullOrEmpty(Demandeur), Entity, true, false, false });
                IsLoading = false;
            });
            
        }
        /// <summary>
        /// Reloads the recipients on every opening before presenting the person selection page.
        /// </summary>
        public async void SelectDestinataire()
        {
            await Task.Run(() =>
            {
                IsLoading = true;
                LoadDestinataires();
                AbstractAppManager.Instance.PresentContentPage<SelectionPersonneViewModel>(
                    new object[] { Trad.destinataire, _listDestinataires, (ViewModelBase.ActionCallBack<object>)SelectDestinataire_Callback, 
                        string.IsNullOrEmpty(Destinataire), Entity, false, false, false });
                IsLoading = false;
            });
        }
        /// <summary>
        /// A valid person sets the label to "Nom Prenom", or to an empty string when NomComplet is
        /// empty. The unique id becomes the requester code, and Interlocuteur is overwritten with
        /// the same name.
        /// </summary>
        public bool SelectDemandeur_Callback(object o)
        {
            dao.Personne demandeur = DomainObjectFactory.NewObject<dao.Personne>();
            try
            {
                demandeur = (dao.Personne)o;
            }
            catch(Exception ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.ERROR, "DemandeurSelected", ex.Message, ex);
            }

            DemandeurLibelle = (demandeur?.NomComplet == null || demandeur?.NomComplet == "") ? string.Empty : demandeur?.Nom + " " + demandeur?.Prenom;
            Demandeur = demandeur?.GetUniqueId();

            // With a null person the concatenation yields a single space rather than null.
            Interlocuteur = demandeur?.Nom + " " + demandeur?.Prenom;
            HasModificationFormulaire = true;
            return true;
        }

        /// <summary>
        /// The "as" cast gives null instead of throwing for another type. A null person clears the
        /// recipient and restores the placeholder label.
        /// </summary>
        public bool SelectDestinataire_Callback(object o)
        {
            dao.Personne destinataire = DomainObjectFactory.NewObject<dao.Personne>();
            try
            {
                destinataire = o as dao.Personne;
            }
            catch(Exception ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.ERROR, "DestinataireSelected", ex.Message, ex);
            }

            Destinataire = destinataire?.GetUniqueId();
            DestinataireLibelle = (destinataire?.NomComplet == null || destinataire?.NomComplet == "") ? Trad.saisir_destinataire.UpperFirstChar() : destinataire?.NomComplet;
            HasModificationFormulaire = true;
            return true;
            }
        
        /// <summary>
        /// Loops over a snapshot of the list, skipping headers, and binds each field before testing
        /// it. It stops at the first required empty field, so later fields are left unbound. An
        /// empty list returns true.
        /// </summary>
        public bool CheckMandatoryComplements(bool showToast = false)
        {
            foreach (FormComplementsViewModel item in ComplementsDataSource.ToList())
            {
                if (item.IsHeader)
                {
                    continue;
                }

                item.BindToEntity();

                if (item.Required && item.IsEmpty())
                {
                    if (showToast)
                    {
                        Toast.Show(Toast.EBadge.Danger, Trad.erreur_validation_complements_message.UpperFirstChar());
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns at once while the cache flag is set. Otherwise the complements are rebuilt on a
        /// worker task and published on the main thread.
        /// </summary>
        public virtual async Task LoadComplements()
        {
            if (ComplementsLoaded)
            {
                return;
            }

            await Task.Run(() =>
            {
            // During a pull-to-refresh, IsRefreshing is already true, so the separate complements
            // spinner stays off.
            IsComplementsLoading = !IsRefreshing;
          
            // The factory loads the complement definitions first, then fetches property values
            // through an online-only data source call.
            DemandeInterventionFactory.Factory.LoadComplements();
            DemandeInterventionFactory.Factory.GetDataSource(() =>
            {
                DemandeInterventionFactory.Factory.LoadProprietes();
                    return true;
                }, onlyOnline: true);

            List<FormComplementsViewModel> models = new List<FormComplementsViewModel>();
            // Sorted by category order number, category label, relation order, then property
            // label; missing categories sort as 0 and "".
            IOrderedEnumerable<RelPropriete> datasource = DemandeInterventionFactory.Factory.ComplementsData
                .OrderBy(r => r.Propriete?.CategoriePropriete?.NumeroOrdre ?? 0)
                .ThenBy(r => r.Propriete?.CategoriePropriete?.Libelle ?? "")
                .ThenBy(r => r.NumeroOrdre)
                .ThenBy(r => r.Propriete?.Libelle);

            string keyComplements = "droit.demandeIntervention.cmd.enregistrer";
            // Without the save right, which defaults to true, every complement becomes read-only.
            bool canModifyComplements = ConfigurationManagerAccess.Manager.GetBoolPersonnalisation(keyComplements, true);

                foreach (RelPropriete relPropriete in datasource)
                {
                    if (relPropriete?.Propriete == null)
                    {
                        continue;
                    }

                    if (!relPropriete.Visible)
                    {
                        continue;
                    }

                    // An existing value is matched to the relation by comparing its Description
                    // with the relation's Propriete. Without a match, the row starts from the bare
                    // definition.
                    var p = (ProprieteValeur)DemandeInterventionFactory.Factory.ProprietesData.Find(x => ((ProprieteValeur)x).Description == relPropriete.Propriete);
                    FormComplementsViewModel model = new FormComplementsViewModel();
                    if (p != null)
                    {
                        model.Init(p);
                    }
                    else
                    {
                        model.Init(relPropriete.Propriete);
                    }

                    model.Required = relPropriete.Obligatoire;
                    // A row is read-only when its relation says so, when the save right is
                    // missing, or when the whole form is read-only.
                    model.ReadOnly = (relPropriete.LectureSeule || !canModifyComplements) || Personnalisation.ReadOnly;
                    model.BindToView();
                    // Owner points to the flat list of field rows, which does not include the
                    // header rows added later.
                    model.Owner = models;
                    models.Add(model);
                }

            // GroupBy keeps the order of first appearance, so categories stay in sorted order;
            // rows without a category share one header with an empty label.
            var items = models.GroupBy(a => a.DescriptionModel.Entity.CategoriePropriete?.Libelle ?? "");
            var itemList = new List<FormComplementsViewModel>();

            foreach (var item in items)
            {
                itemList.Add(new FormComplementsViewModel
                {
                    IsHeader = true,
                    Header = item.Key
                });
                itemList.AddRange(item.ToList());
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                // Publishing, the cache flag and the reset of HasModificationComplements all
                // happen in one main-thread step.
                ComplementsDataSource = new ObservableCollectionFast<FormComplementsViewModel>(itemList);
                RaisePropertyChange(nameof(ComplementsDataSourceEmpty));
                ComplementsLoaded = true;
                IsComplementsLoading = false;
                HasModificationComplements = false;
            });
                                 
            });
          

        }

        /// <summary>
        /// Forces a rebuild by clearing the cache flag. IsRefreshing stays on for the whole reload
        /// and suppresses the separate spinner.
        /// </summary>
        private async void RefreshComplements()
        {
            IsRefreshing = true;
            ComplementsLoaded = false;
            await LoadComplements();
            IsRefreshing = false;
        }

        /// <summary>
        /// Pair with MessageUnsubscribe. A saved complement marks the complements as modified, and
        /// a status change sent by FicheDemandeInterventionViewModel reruns LoadPersonnalisation
        /// with the new status, without awaiting it.
        /// </summary>
        public void MessageSubscribe()
        {
            Xamarin.Forms.MessagingCenter.Subscribe<FormComplementsViewModel>(this, "saveComplements", (sender) =>
            {
                HasModificationComplements = true;
            });

            Xamarin.Forms.MessagingCenter.Subscribe<FicheDemandeInterventionViewModel, Statut>(this, "statusModified", (sender, arg) =>
            {
                LoadPersonnalisation(arg);
            });
        }

        public void MessageUnsubscribe()
        {
            Xamarin.Forms.MessagingCenter.Unsubscribe<FormComplementsViewModel>(this, "saveComplements");
            Xamarin.Forms.MessagingCenter.Unsubscribe<FicheDemandeInterventionViewModel, Statut>(this, "statusModified");
        }

        /// <summary>
        /// Detaches every field row from its own messages; header rows are skipped and an empty
        /// list returns at once.
        /// </summary>
        public void UnsubscribeComplements()
        {
            if (ComplementsDataSource.Count <= 0)
            {
                return;
            }

            foreach (FormComplementsViewModel viewModel in ComplementsDataSource)
            {
                if (viewModel.IsHeader)
                {
                    continue;
                }

                viewModel.MessageUnsubscribe();
            }
        }

        /// <summary>
        /// Checks run in order: mandatory fields, start before end, required sub-type, then stop
        /// not before the recorded one. Each failure shows a toast and returns false before
        /// anything is saved.
        /// </summary>
        protected virtual async Task<bool> Submit()
        {
            IsLoading = true;
            try
            {
                if (!CheckMandatory())
                {
                    Toast.Show(Toast.EBadge.Danger, Trad.erreur_validation_message.UpperFirstChar());
                    return false;
                }
                // Start after end is rejected only when both dates are set.
                if (!EvrenixUtils.IsEmpty(DateDebutDemandeView) && !EvrenixUtils.IsEmpty(DateFinDemandeView))
                {
                    if ((DateDebutDemandeView > DateFinDemandeView) && (!EvrenixUtils.IsEmpty(DateFinDemandeView)))
                    {
                        Toast.Show(Toast.EBadge.Danger, Trad.erreur_date_debut_superior_date_fin.UpperFirstChar());
                        return false;
                    }
                }

                if(TypeMaintenance != null)
                {
                    if (SousTypeMaintenceObligatoire())
                    {
                        Toast.Show(Toast.EBadge.Danger, Trad.sous_type_maintenance_obligatoire.UpperFirstChar());
                        return false;
                    }
                }
               
                // Example: with the Parc stopped at 10:00 on day D, a stop at 09:00 on D is
                // rejected, while 08:00 on the next day passes because that date is later.
                if (!EvrenixUtils.IsEmpty(DateArretView) && !EvrenixUtils.IsEmpty(DateArretParc))
                {
                    if (DateArretView < DateArretParc)
                    {
                        Toast.Show(Toast.EBadge.Danger, Trad.erreur_date_arret_superior_date_arret_bo.UpperFirstChar());
                        return false;
                    }
                    if (DateArretView == DateArretParc)
                    {
                        if (HeureArretView < HeureArretParc)
                        {
                            Toast.Show(Toast.EBadge.Danger, Trad.erreur_date_arret_superior_date_arret_bo.UpperFirstChar());
                            return false;
                        }
                    }
                }

                // A new entity is first saved with the Creee status. Its intended status is kept
                // aside and reapplied by a second save below.
                BindToEntity();
                Statut statut = null;
                if (Entity.ToCreate)
                {
                    statut = Entity.Statut;
                    Entity.Statut = Referentiel.Statuts.DemandeIntervention.ObjCreee;
                }

                // Without a stop date, the current time is stamped on the request and on the Parc.
                // The Parc rate becomes 0 when the alert is on and 100 otherwise.
                if (DateArretView <= DateTime.MinValue)
                {
                    Entity.DateHeureMarcheArret = DateTime.Now;
                    if (Entity.Parc != null)
                    {
                        Entity.Parc.DateTauxMarche = DateTime.Now;
                        Entity.Parc.TauxMarche = Entity.AlerteArret ? decimal.Zero : new decimal(100);
                    }
                }
                else
                {
                    Entity.DateHeureMarcheArret = DateArretView;
                    // The stop date and hour are recombined the same way as the start and end
                    // pickers.
                    Entity.DateHeureMarcheArret = Entity.DateHeureMarcheArret.Date.Add(HeureArretView);
                    if (Entity.Parc != null)
                    {
                        Entity.Parc.DateTauxMarche = Entity.DateHeureMarcheArret;
                        Entity.Parc.TauxMarche = Entity.AlerteArret ? decimal.Zero : new decimal(100);
                    }
                }

                if (Entity.Save())
                {
                    // Photos are attached only after a successful save and then cleared; after a
                    // failed save they stay queued.
                    foreach (MediaModel model in TakenPicturesDataSource)
                    {
                        DemandeInterventionFactory.Factory.AjouterPhoto(Entity, model.Path, string.Empty);
                    }
                    TakenPicturesDataSource.Clear();

                    if (statut != null && statut.Id != Referentiel.Statuts.DemandeIntervention.CodeCreee)
                    {
                        Entity.Statut = statut;
                        Entity.Save();
                    }
                }
                else if (statut != null)
                {
                    Entity.Statut = statut;
                }
            }
            finally
            {
                // Runs on every exit, including the early validation returns.
                IsLoading = false;
            }

            // Returns true once validation passes, whatever Save returned.
            return true;
        }

        /// <summary>
        /// Drops the modification flag and reloads the fields from the entity, discarding unsaved
        /// edits to the values BindToView covers.
        /// </summary>
        private void Cancel()
        {
            HasModificationFormulaire = false;
            BindToView();
        }
        #endregion
    }
}
