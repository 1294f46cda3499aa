/*
 * Drives the touch form used to enter or edit an intervention request. Init runs the base setup,
 * binds entity values onto the view properties and, for a new request on an equipment item,
 * prepares the stop alert. Commands open the pickers for equipment, nature, maintenance type,
 * priority, speciality, requester and recipient, and each choice comes back through a callback or
 * the type index and is written to the view model. Start, end and stop moments are edited as
 * separate date and time properties whose setters rebuild the combined values. Extra fields are
 * built on a worker thread and published on the main thread, and the ComplementsLoaded flag
 * decides when they are rebuilt. Submit validates in a fixed order, copies the form to the entity,
 * saves, and only then attaches photos.
 */
using core;
using dao;
using engine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using Command = AsyncAwaitBestPractices.MVVM.AsyncCommand;
using data;
using evrenix.mobility.Touch.ViewForms.CodeLibelle;
using evrenix.mobility.Touch.ViewModels.Parc;
using evrenix.mobility.Touch.ViewForms.Parc;
using Plugin.Media.Abstractions;
using evrenix.mobility.UIKit.Dialogs;
using Acr.UserDialogs;
using tools;
using service;
using evrenix.mobility.Touch.ViewModels.Complements;
using System.Text.RegularExpressions;
using evrenix.mobility.Touch.ViewModels.CodeLibelle;
using evrenix.mobility.Touch.ViewModels.Personne;

namespace evrenix.mobility.Touch.ViewModels.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag
{
    public class FormDemandeInterventionTagViewModel : DemandeInterventionViewModel
    {
        /// <summary>
        /// Icon of the selected equipment. LoadParc sets it, and it is cleared when the equipment
        /// id is not found offline.
        /// </summary>
        private ImageSource _parcIcone = null;
        /// <summary>
        /// Date part of the start, edited apart from _heureDebutDemandeView. The property setters
        /// combine the two into DebutDemande.
        /// </summary>
        private DateTime _dateDebutDemandeView = default(DateTime);
        private DateTime _dateFinDemandeView = default(DateTime);
        private TimeSpan _heureDebutDemandeView = default(TimeSpan);
        private TimeSpan _heureFinDemandeView = default(TimeSpan);
        /// <summary>
        /// Rows for the nature picker. LoadNaturesTechnique replaces the whole list on the main
        /// thread.
        /// </summary>
        private List<ModelItem> _natureTechniqueDataSource = new List<ModelItem>();
        /// <summary>
        /// -1 means no row is selected, and TypeMaintenance and SousTypeMaintenance are then both
        /// null.
        /// </summary>
        private int _typeMaintenanceIndex = -1;

        /// <summary>
        /// One flat list that mixes type rows and sub-type rows. TypeMaintenanceIndex indexes into
        /// it, so the list must be set before the index.
        /// </summary>
        private List<ModelItem> _typeMaintenanceDataSource = new List<ModelItem>();
        /// <summary>
        /// Speciality rows. LoadSpecialites clears and refills this list before each picker opens.
        /// </summary>
        private List<ModelItem> _listSpecialites = new List<ModelItem>();
        /// <summary>
        /// Requester rows. LoadDemandeurs replaces this field with a new list each time it runs.
        /// </summary>
        private List<ModelItem> _listDemandeurs = new List<ModelItem>();
        /// <summary>
        /// Recipient rows. LoadDestinataires replaces this field with a list ordered by title.
        /// </summary>
        private List<ModelItem> _listDestinataires = new List<ModelItem>();
        private bool _isComplementsLoading = false;

        /// <summary>
        /// Set by a saveComplements message from a field. Cleared when LoadComplements publishes a
        /// fresh list.
        /// </summary>
        private bool _hasModificationComplements = false;

        /// <summary>
        /// Extra fields with one header row in front of each category group.
        /// </summary>
        private ObservableCollectionFast<FormComplementsViewModel> _complementsDataSource = new ObservableCollectionFast<FormComplementsViewModel>();
        /// <summary>
        /// Raised by each picker callback and by an equipment change. Cancel clears it.
        /// </summary>
        private bool _hasModificationFormulaire = false;
        private bool _isFormulaireLoading = false;
        /// <summary>
        /// Photos taken or picked but not yet attached. Submit attaches them and clears this list
        /// only after a successful save.
        /// </summary>
        private ObservableCollection<MediaModel> _takenPicturesDataSource = new ObservableCollection<MediaModel>();
        private bool _isAlerteArretVisible = false;
        private bool _isAlerteArretDateHeureEnabled = true;
        private bool _isAlerteArretDateHeureVisible = false;
        /// <summary>
        /// True when the equipment's running rate was 0 at Init of a new request.
        /// </summary>
        private bool _alerteArretParc = false;

        /// <summary>
        /// Liste des termes de la DI
        /// </summary>
        public List<DomainObject> TermesDataSource { get; private set; } = new List<DomainObject>();

        public ImageSource ParcIcone
        {
            get => _parcIcone;
            set => SetProperty(ref _parcIcone, value);
        }

        /// <summary>
        /// Setting the date rebuilds DebutDemande from this date plus the current time picker.
        /// MinValue also resets the time to zero, so an empty date never keeps a stale time.
        /// </summary>
        public DateTime DateDebutDemandeView
        {
            get => _dateDebutDemandeView;
            set
            {
                SetProperty(ref _dateDebutDemandeView, value);
                if (value.Equals(DateTime.MinValue))
                {
                    HeureDebutDemandeView = TimeSpan.Zero;
                }
                // Example: date 12 March with time 08:15 gives DebutDemande 12 March 08:15. For
                // MinValue the time has just been reset to zero, so DebutDemande becomes MinValue.
                DebutDemande = value.Add(HeureDebutDemandeView);
            }
        }

        /// <summary>
        /// Setting the same value again is skipped, so DebutDemande is not rebuilt for nothing.
        /// Only the time part of DebutDemande changes. Its date stays the same.
        /// </summary>
        public TimeSpan HeureDebutDemandeView
        {
            get => _heureDebutDemandeView;
            set
            {
                if (value != _heureDebutDemandeView)
                {
                    SetProperty(ref _heureDebutDemandeView, value);
                    // Example: DebutDemande 12 March 08:15 and a new time of 10:00 gives 12 March
                    // 10:00.
                    DebutDemande = DebutDemande.Date.Add(value);
                }
            }
        }

        /// <summary>
        /// Dates on or before 1 January 1900 count as not entered.
        /// </summary>
        public bool IsDateDebutDemandeNull => DateDebutDemandeView <= new DateTime(1900, 1, 1);

        /// <summary>
        /// Works like DateDebutDemandeView but for the end. Setting the date rebuilds FinDemande
        /// from it plus HeureFinDemandeView, and MinValue zeroes the time first.
        /// </summary>
        public DateTime DateFinDemandeView
        {
            get => _dateFinDemandeView;
            set
            {
                SetProperty(ref _dateFinDemandeView, value);
                if (value.Equals(DateTime.MinValue))
                {
                    HeureFinDemandeView = TimeSpan.Zero;
                }
                FinDemande = value.Add(HeureFinDemandeView);
            }
        }

        /// <summary>
        /// Replaces only the time part of FinDemande and keeps its date. A value equal to the
        /// current one is skipped.
        /// </summary>
        public TimeSpan HeureFinDemandeView
        {
            get => _heureFinDemandeView;
            set
            {
                if (value != _heureFinDemandeView)
                {
                    SetProperty(ref _heureFinDemandeView, value);
                    this.FinDemande = this.FinDemande.Date.Add(value);
                }
            }
        }

        /// <summary>
        /// Same rule as the start: an end date on or before 1 January 1900 counts as not entered.
        /// </summary>
        public bool IsDateFinDemandeNull => DateFinDemandeView <= new DateTime(1900, 1, 1);

        public List<ModelItem> NatureTechniqueDataSource
        {
            get => _natureTechniqueDataSource;
            set
            {
                SetProperty(ref _natureTechniqueDataSource, value);
            }
        }

        /// <summary>
        /// Types and sub-types share one list. A row with an empty SubTitle is a type, and its Tag
        /// is the type id. A sub-type row has the parent type id in SubTitle and its own id in Tag.
        /// Example: for a row with Tag "S1" and SubTitle "T1", TypeMaintenance is "T1" and
        /// SousTypeMaintenance is "S1". -1 clears both. Any change marks the extra fields for
        /// reload, because they depend on the type.
        /// </summary>
        public int TypeMaintenanceIndex
        {
            get => _typeMaintenanceIndex;
            set
            {
                SetProperty(ref _typeMaintenanceIndex, value);
                if (value >= 0)
                {
                    // The index must point into TypeMaintenanceDataSource as it is now, so a list
                    // must never be replaced by a shorter one while a larger index is still set.
                    var item = TypeMaintenanceDataSource[value];
                    this.TypeMaintenance = string.IsNullOrEmpty(item.SubTitle) ? item.Tag.ToString() : item.SubTitle;
                    this.SousTypeMaintenance = string.IsNullOrEmpty(item.SubTitle) ? null : item.Tag.ToString();
                }
                else
                {
                    this.TypeMaintenance = null;
                    this.SousTypeMaintenance = null;
                }

                ComplementsLoaded = false;
            }
        }

        public List<ModelItem> TypeMaintenanceDataSource
        {
            get => _typeMaintenanceDataSource;
            set
            {
                SetProperty(ref _typeMaintenanceDataSource, value);
            }
        }

        /// <summary>
        /// Shown while LoadComplements builds the fields. It stays false during pull-to-refresh.
        /// </summary>
        public bool IsComplementsLoading
        {
            get => _isComplementsLoading;
            set
            {
                SetProperty(ref _isComplementsLoading, value);
            }
        }

        public ObservableCollectionFast<FormComplementsViewModel> ComplementsDataSource
        {
            get => _complementsDataSource;
            set
            {
                SetProperty(ref _complementsDataSource, value);
            }
        }


        /// <summary>
        /// A null collection counts as empty.
        /// </summary>
        public bool ComplementsDataSourceEmpty => (ComplementsDataSource?.Count ?? 0) == 0;

        /// <summary>
        /// While true, LoadComplements returns at once. It is set true after a list is published. A
        /// type, nature or equipment change clears it, and RefreshComplements clears it too.
        /// </summary>
        public bool ComplementsLoaded { get; set; }

        /// <summary>
        /// Set only by the saveComplements message subscription. LoadComplements resets it after
        /// publishing.
        /// </summary>
        public bool HasModificationComplements
        {
            get => _hasModificationComplements;
            set
            {
                SetProperty(ref _hasModificationComplements, value);
            }
        }

        public bool HasModificationFormulaire
        {
            get
            {
                return _hasModificationFormulaire;
            }
            set
            {
                SetProperty(ref _hasModificationFormulaire, value);
            }
        }

        public bool IsFormulaireLoading
        {
            get
            {
                return _isFormulaireLoading;
            }
            set
            {
                SetProperty(ref _isFormulaireLoading, value);
            }
        }

        /// <summary>
        /// No setter and no initializer here, so it is false unless a derived form overrides it.
        /// Init runs the stop-alert setup only when it is true.
        /// </summary>
        public virtual bool CreationMode { get; }

        /// <summary>
        /// Liste des photos de la DI
        /// </summary>

        public ObservableCollection<MediaModel> TakenPicturesDataSource
        {
            get => _takenPicturesDataSource;
            set
            {
                SetProperty(ref _takenPicturesDataSource, value);
            }
        }

        public bool IsAlerteArretVisible
        {
            get => _isAlerteArretVisible;
            set
            {
                SetProperty(ref _isAlerteArretVisible, value);
            }
        }

        public bool IsAlerteArretDateHeureEnabled
        {
            get => _isAlerteArretDateHeureEnabled;
            set
            {
                SetProperty(ref _isAlerteArretDateHeureEnabled, value);
            }
        }

        public bool IsAlerteArretDateHeureVisible
        {
            get => _isAlerteArretDateHeureVisible;
            set
            {
                SetProperty(ref _isAlerteArretDateHeureVisible, value);
            }
        }

        public bool AlerteArretParc
        {
            get => _alerteArretParc;
            set
            {
                SetProperty(ref _alerteArretParc, value);
            }
        }

        /// <summary>
        /// Stop time entered on the form. Submit adds it to the date part of DateArretView.
        /// </summary>
        private TimeSpan _heureArret;

        /// <summary>
        /// A value equal to the current one is skipped, so no change is raised.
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
        /// Stop date entered on the form. MinValue also zeroes the stop time. Submit treats a date
        /// at or below MinValue as no stop entered.
        /// </summary>
        public DateTime DateArretView
        {
            get => _dateArret;
            set
            {
                SetProperty(ref _dateArret, value);
                if (value.Equals(DateTime.MinValue))
                {
                    HeureArretView = TimeSpan.Zero;
                }
            }
        }

        /// <summary>
        /// Time of the stop already recorded on the equipment, copied in Init. Submit uses it as
        /// the lower bound when the dates are equal.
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
        /// Date of the equipment's recorded stop, copied in Init. Submit compares DateArretView
        /// against it first.
        /// </summary>
        private DateTime _dateArretParc;

        /// <summary>
        /// Setting MinValue also zeroes HeureArretParc, so a cleared bound never keeps a stale
        /// time.
        /// </summary>
        public DateTime DateArretParc
        {
            get => _dateArretParc;
            set
            {
                SetProperty(ref _dateArretParc, value);
                if (value.Equals(DateTime.MinValue))
                {
                    HeureArretParc = TimeSpan.Zero;
                }
            }
        }

        /// <summary>
        /// Commandes
        /// </summary>

        public ICommand SubmitCommand { get; protected set; }

        public ICommand CancelCommand { get; protected set; }

        public ICommand RefreshComplementsCommand { get; private set; }

        public ICommand LoadParcCommand { get; private set; }

        public ICommand LoadTypesMaintenanceCommand { get; private set; }

        public ICommand LoadPrioritesCommand { get; private set; }

        public ICommand LoadNaturesTechniqueCommand { get; private set; }

        public ICommand SelectNatureCommand { get; private set; }

        public ICommand SelectParcCommand { get; set; }

        public ICommand SelectPrioriteCommand { get; set; }

        public ICommand LoadDemandeursCommand { get; private set; }

        public ICommand LoadDestinatairesCommand { get; private set; }

        public ICommand SelectDestinataireCommand { get; private set; }

        public ICommand SelectDemandeurCommand { get; private set; }

        public ICommand SelectSpecialiteCommand { get; set; }

        public ICommand ShowDialogAddPictureCommand { get; set; }

        public ICommand ShowDialogRemovePictureCommand { get; set; }

        public ICommand OpenPictureCommand { get; set; }

        /// <summary>
        /// Commands built with the AsyncCommand alias wrap Task-returning methods. The
        /// Xamarin.Forms commands call void handlers, and some of these are async void, so the
        /// command does not wait for them to finish.
        /// </summary>
        public FormDemandeInterventionTagViewModel()
        {
            SubmitCommand = new Command(this.Submit);
            CancelCommand = new Xamarin.Forms.Command(this.Cancel);
            RefreshComplementsCommand = new Xamarin.Forms.Command(this.RefreshComplements);
            LoadParcCommand = new Xamarin.Forms.Command(LoadParc);
            LoadTypesMaintenanceCommand = new Xamarin.Forms.Command(LoadTypesMaintenance);

            LoadNaturesTechniqueCommand = new Command(this.LoadNaturesTechnique);
            SelectNatureCommand = new Xamarin.Forms.Command(this.SelectNature);
            SelectPrioriteCommand = new Command(this.SelectPriorite);

            LoadDemandeursCommand = new Xamarin.Forms.Command(this.LoadDemandeurs);
            LoadDestinatairesCommand = new Xamarin.Forms.Command(this.LoadDestinataires);
            SelectDestinataireCommand = new Xamarin.Forms.Command(this.SelectDestinataire);
            SelectDemandeurCommand = new Xamarin.Forms.Command(this.SelectDemandeur);

            SelectSpecialiteCommand = new Command(this.SelectSpecialite);
            // The generic command passes the tapped MediaModel as the handler's parameter. The
            // remove command works the same way.
            OpenPictureCommand = new Xamarin.Forms.Command<MediaModel>(this.OpenPicture);
            ShowDialogAddPictureCommand = new Xamarin.Forms.Command(this.ShowDialogAddPicture);
            ShowDialogRemovePictureCommand = new Xamarin.Forms.Command<MediaModel>(this.ShowDialogRemovePicture);
            SelectParcCommand = new Xamarin.Forms.Command(this.SelectParc);
        }

        /// <summary>
        /// Loads the entity, binds fields and loads the request's terms. For a new request on an
        /// equipment item, the running rate is refreshed from the server when a connection is
        /// available. A rate of 0 turns on the stop alert, and the date and time are then locked to
        /// the equipment's recorded stop. demandeIntervention is dereferenced here, so a null
        /// argument throws even though the parameter defaults to null.
        /// </summary>
        public virtual Task Init(dao.DemandeIntervention demandeIntervention = null)
        {
            // The base task is returned as it is, not awaited, so the steps below run at once on
            // the caller's thread before the task is handed back.
            var ret = base.Init(demandeIntervention);

            Load(false);
            BindToView();
            // Only relations that carry a Terme are kept, so TermesDataSource holds no null
            // entries.
            var termes = DataManager.Offline.GetObjects<RelTerme>(Filtres.GetRelTermesDIFiltre()).Where(x => x.Terme != null).ToList();
            TermesDataSource = termes.Select(x => x.Terme).Cast<DomainObject>().ToList();

            if (demandeIntervention.Parc!=null)
            {

                if (CreationMode)
                {
                    // Without a connection, the rate and date already stored on the equipment are
                    // used as they are.
                    if (EvrenixServices.CanConnect)
                    {
                        Filtre filtre = new Filtre("ElementParc");
                        filtre.AddFiltreAttribute("CodeParc", demandeIntervention.Parc.CodeParc);
                        // The online lookup by CodeParc copies the current rate and its date onto
                        // the request's equipment. A null result leaves the stored values
                        // unchanged.
                        ElementParc elementParc = DataManager.Online.GetObject<ElementParc>(filtre);
                        if (elementParc != null)
                        {
                            demandeIntervention.Parc.TauxMarche = elementParc.TauxMarche;
                            demandeIntervention.Parc.DateTauxMarche = elementParc.DateTauxMarche;
                        }
                    }

                    // A rate of exactly 0 means the equipment is stopped. The form's alert starts
                    // from the equipment state.
                    AlerteArretParc = (demandeIntervention.Parc.TauxMarche == 0);
                    // The request's own stop alert starts with the same value as the equipment's
                    // state.
                    AlerteArret = AlerteArretParc;
                    if (AlerteArret)
                    {
                        DateArretView = demandeIntervention.Parc.DateTauxMarche.Date;
                        HeureArretView = demandeIntervention.Parc.DateTauxMarche.TimeOfDay;
                        // A copy of the stop is kept in DateArretParc and HeureArretParc as the
                        // lower bound that Submit checks against.
                        DateArretParc = DateArretView;
                        HeureArretParc = HeureArretView;
                        IsAlerteArretDateHeureVisible = true;
                        // The stop date and time are shown but cannot be edited, because they were
                        // taken from the equipment's recorded stop.
                        IsAlerteArretDateHeureEnabled = false;
                    }
                }


            }


            return ret;
        }

        public override void BindToView()
        {
            base.BindToView();
            // The date is bound before the time, so the time setter only adjusts the time part
            // that the date setter built. A null entity gives MinValue and zero.
            DateDebutDemandeView = Entity?.DebutDemande.Date ?? DateTime.MinValue;
            HeureDebutDemandeView = Entity?.DebutDemande.TimeOfDay ?? TimeSpan.Zero;
            DateFinDemandeView = Entity?.FinDemande.Date ?? DateTime.MinValue;
            HeureFinDemandeView = Entity?.FinDemande.TimeOfDay ?? TimeSpan.Zero;


            // Each label falls back to its picker prompt when no value is selected. Otherwise the
            // current label is kept.
            DemandeurLibelle = string.IsNullOrEmpty(this.Demandeur) ? Trad.saisir_demandeur.UpperFirstChar() : DemandeurLibelle;
            DestinataireLibelle = string.IsNullOrEmpty(this.Destinataire) ? Trad.saisir_destinataire.UpperFirstChar() : DestinataireLibelle;
            NatureTechniqueLibelle = string.IsNullOrEmpty(NatureTechnique) ? Trad.select_nature_technique.UpperFirstChar() : NatureTechniqueLibelle;
            PrioriteLibelle = string.IsNullOrEmpty(this.Priorite) ? Trad.select_priorite.UpperFirstChar() : PrioriteLibelle;
            SpecialiteLibelle = string.IsNullOrEmpty(this.Specialite) ? Trad.select_competence.UpperFirstChar() : SpecialiteLibelle;
        }

        /// <summary>
        /// Each non-empty path returned by the gallery callback becomes a MediaModel in
        /// TakenPicturesDataSource. IsLoading stays on until PickPhoto completes.
        /// </summary>
        private async void PickPicture()
        {
            IsLoading = true;
            MediaFile file = await CameraService.PickPhoto(true, new CameraCapturedDelegate(filePath =>
            {
                if (!string.IsNullOrEmpty(filePath))
                {
                    MediaModel pictureModel = new MediaModel(filePath);

                    TakenPicturesDataSource.Add(pictureModel);
                }
            }));



            IsLoading = false;
        }

        /// <summary>
        /// Captured photos are added through the callback in the same way as picked ones. An empty
        /// path adds nothing.
        /// </summary>
        private async void TakePicture()
        {
            IsLoading = true;

            MediaFile file = await CameraService.TakePhoto("DemandeIntervention", "", true, new CameraCapturedDelegate(filePath =>
            {
                if (!string.IsNullOrEmpty(filePath))
                {
                    if (!string.IsNullOrEmpty(filePath))
                    {

                        MediaModel pictureModel = new MediaModel(filePath);

                        TakenPicturesDataSource.Add(pictureModel);
                    }
                }
            }));

            IsLoading = false;
        }

        /// <summary>
        /// Hands the photo's file path to LauncherAppService as image content so the device opens
        /// it.
        /// </summary>
        private async void OpenPicture(MediaModel model)
        {
            await LauncherAppService.OpenFileAsync(model.Path, EApplicationContentType.Image, "");
        }

        /// <summary>
        /// A null model is ignored. Otherwise the matching entry is removed from the pending
        /// photos.
        /// </summary>
        private void RemovePicture(MediaModel model)
        {
            if (model == null)
                return;
            TakenPicturesDataSource.Remove(model);
        }

        /// <summary>
        /// The sheet offers the camera or the photo library. It is built on a worker thread, but
        /// ActionSheet is called on the main thread because dialogs are shown from there.
        /// </summary>
        private async void ShowDialogAddPicture()
        {
            await Task.Run(() =>
            {
                ActionSheetConfig cfg = new ActionSheetConfig()
                {
                    Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar())
                };

                cfg.Add(Trad.prendre_une_photo.UpperFirstChar(), () =>
                {
                    TakePicture();
                });

                cfg.Add(Trad.phototheque.UpperFirstChar(), () =>
                {
                    PickPicture();
                });

                MainThread.BeginInvokeOnMainThread(() => UserDialogs.Instance.ActionSheet(cfg));

            });
        }


        /// <summary>
        /// Only the yes answer removes the photo. The no answer has no action.
        /// </summary>
        private void ShowDialogRemovePicture(MediaModel model)
        {
            Dialog.ShowQuestion(Trad.avertissement,
                                Trad.ask_confirmer_suppression_image.UpperFirstChar(),
                                () => RemovePicture(model),
                                null,
                                Trad.oui,
                                Trad.non);
        }

        /// <summary>
        /// Sets which fields are read-only, required or visible for the given status, or for the
        /// entity's own status when none is passed. Refused, archived, in-progress, finished and
        /// acknowledged requests start read-only. The per-property setup then runs off the UI
        /// thread.
        /// </summary>
        protected virtual async Task<bool> LoadPersonnalisation(Statut statutDI=null)
        {
            // With no status given, the entity's own status is used, so Entity must be set before
            // this is called.
            if (statutDI == null)
                statutDI = this.Entity.Statut;
            // The global lock is reset on every call and set again only for the five statuses
            // listed below.
            Personnalisation.ReadOnly = false;
            if (statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeRefusee ||
            statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeHistorisee ||
            statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeEnCours ||
            statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeTerminee ||
            statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodePriseEnCompte)
            {
                Personnalisation.ReadOnly = true;
            }

            // The rest of the setup runs on a worker thread. The returned task completes with true
            // when it ends.
            return await Task.Run(() =>
        {
            Dictionary<string, string> dico = new Dictionary<string, string>();
            // Every model property value is passed under its name, with a trailing "Id" dropped.
            // Example: "PrioriteId" becomes "Priorite". Null values, or a missing entity, give "".
            foreach (System.Reflection.PropertyInfo p in typeof(ModelDemandeIntervention).GetRuntimeProperties())
            {
                string nomPropriete = p.Name;
                if (nomPropriete.EndsWith("Id"))
                {
                    nomPropriete = nomPropriete.Substring(0, nomPropriete.Length - 2);
                }
                dico[nomPropriete] = this.Entity == null ? "" : p.GetValue(this.Entity.Model)?.ToString() ?? "";
            }

            // The rules loaded here are then changed by the assignments below. Those run after
            // Load, so they win over what it set.
            var personnalisations = LoadPersonnalisation("DemandeIntervention", dico, "");
            Personnalisation.Load(personnalisations);

            //compléter les personnalisations
                Personnalisation.SousTypeMaintenance.Required = false;
                Personnalisation.SousTypeMaintenance.ReadOnly = false;
            // The sub-type is always left optional and editable. Its visibility depends only on
            // the option.di.sousTypeMaintenance setting, whatever the loaded rules said.
            if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.di.sousTypeMaintenance"))
            {
                Personnalisation.SousTypeMaintenance.Visible = true;
            }
            else
            {
                Personnalisation.SousTypeMaintenance.Visible = false;
            }

            // On touch requests past creation, the equipment is locked and required.
            if (IsTouchDI &&(
                statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeValidee ||
                statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodePriseEnCompte ||
                statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeRefusee ||
                statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeEnCours ||
                statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeTerminee ||
                statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeHistorisee))
            {
                Personnalisation.Parc.ReadOnly = true;
                Personnalisation.Parc.Required = true;
            }

            // The response field is always read-only in this form, and a maintenance type is
            // always required.
            Personnalisation.Reponse.ReadOnly = true;

            Personnalisation.TypeMaintenance.Required = true;
            // The stop alert needs a connection because its state is refreshed from the server.
            if (EvrenixServices.CanConnect && Personnalisation.AlerteArret.Visible)
            {
                IsAlerteArretVisible = true;
            }
            else
            {
                IsAlerteArretVisible = false;
            }

            // A validated request keeps its title and description locked. A refused touch request
            // reopens its description, requester, recipient, stop alert, priority and both dates.
            if (statutDI.Id==Referentiel.Statuts.DemandeIntervention.CodeValidee)
            {
                Personnalisation.Libelle.ReadOnly = true;
                Personnalisation.DescriptifDemande.ReadOnly = true;
            }
            else if(IsTouchDI && statutDI.Id == Referentiel.Statuts.DemandeIntervention.CodeRefusee)
                {
                    Personnalisation.DescriptifDemande.ReadOnly = false;
                    Personnalisation.Demandeur.ReadOnly = false;
                    Personnalisation.Destinataire.ReadOnly = false;
                    Personnalisation.AlerteArret.ReadOnly = false;
                    Personnalisation.Priorite.ReadOnly = false;
                    Personnalisation.DebutDemande.ReadOnly = false;
                    Personnalisation.FinDemande.ReadOnly=false;
                }
                return true;
        });
    }

        /// <summary>
        /// True when a type is chosen without a sub-type, the sub-type option is on, and that
        /// type's Note contains the &lt;SousTypeMaintenanceObligatoire/&gt; marker (case ignored).
        /// </summary>
        private bool SousTypeMaintenceObligatoire()
        {
            if ((TypeMaintenance != null) && (SousTypeMaintenance == null) && ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.di.sousTypeMaintenance"))
            {
                // The type is looked up by its id to read its Note. An unknown id returns false.
                dao.CodeLibelle typeMaintenance = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeMaintenance);
                if (typeMaintenance != null)
                {
                    Match match = Regex.Match(typeMaintenance.Note ?? string.Empty, @"<SousTypeMaintenanceObligatoire/>", RegexOptions.IgnoreCase);
                    return match.Success;
                }
            }
            return false;
        }


        /// <summary>
        /// Looks up the equipment offline on a worker thread and shows its icon. An empty Parc
        /// leaves the current icon, and an unknown id sets it to null.
        /// </summary>
        private async void LoadParc()
        {
            if (!string.IsNullOrEmpty(Parc))
            {
                ParcIcone = await Task.Run(() =>
                {
                    ElementParc elementParc = DataManager.Offline.GetObject<ElementParc>("ElementParc", Parc);
                    if (elementParc != null)
                    {
                        return ParcUtils.GetIconeParc(elementParc);
                    }

                    return null;
                });
            }
        }


        /// <summary>
        /// Opens the equipment tree with the current equipment id and SelectParc_Callback as the
        /// selection handler. The page is pushed on the main thread, and IsLoading is cleared
        /// without waiting for the push.
        /// </summary>
        private async void SelectParc()
        {
            IsLoading = true;
            ArboParcViewModel vm = new ArboParcViewModel();
            vm.Init(null, null, Entity?.Parc?.Id, null, Entity, true, false, false, SelectParc_Callback, null, Trad.demande.ToUpper(), Trad.selection_parc.UpperFirstChar());

            ArboParcView view = new ArboParcView() { BindingContext = vm };

            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.CurrentPage.Navigation.PushAsync(view);
            });

            IsLoading = false;
        }

        /// <summary>
        /// The cast to ElementParc throws for any other DomainObject. The choice clears
        /// ComplementsLoaded so the extra fields are rebuilt on the next load. It also refreshes
        /// the icon and navigates back.
        /// </summary>
        public bool SelectParc_Callback(DomainObject elementParc)
        {
            ParcLibelle = elementParc.Libelle;
            Parc = ((ElementParc)elementParc).Id;
            ComplementsLoaded = false;
            HasModificationFormulaire = true;
            LoadParc();
            AbstractAppManager.Instance.Back(true);

            return true;
        }

        /// <summary>
        /// Builds the rows on a worker thread and returns true. The list is assigned on the main
        /// thread because the view is bound to it.
        /// </summary>
        private async Task<bool> LoadNaturesTechnique()
        {
            return await Task.Run(() =>
            {
                var natures = Sync.GetCodesLibelle(SCodeClasse.CL_NATURE);
                // The entity's current value is added when the synced list lacks it, so an old or
                // inactive code can still be shown.
                if (Entity.NatureTechnique != null)
                {
                    if (!natures.Exists(x => x.Code == Entity.NatureTechnique.Code))
                    {
                        natures.Add(Entity.NatureTechnique);
                    }
                }
                var selected = -1;
                var listeNaturesTechnique = new List<ModelItem>();
                foreach (var nature in natures)
                {
                    // Focused marks the row whose id matches the current NatureTechnique. An empty
                    // NatureTechnique focuses none.
                    listeNaturesTechnique.Add(new ModelItem
                    {
                        SortKey = "",
                        Tag = nature.GetUniqueId(),
                        Title = nature.Libelle,
                        Id = nature.Id,
                        Focused = !string.IsNullOrEmpty(NatureTechnique) && NatureTechnique == nature.Id
                    });
                    if (NatureTechnique == nature.Id)
                        selected = listeNaturesTechnique.Count - 1;


                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    NatureTechniqueDataSource = listeNaturesTechnique;
                });

                return true;
            });
        }


        /// <summary>
        /// Builds the type list on a worker thread. When the sub-type option is on, each type row
        /// is followed by its sub-types, labelled "Type - SubType". A type row is preselected only
        /// if no sub-type is set. A matching sub-type row takes the index instead. The list and the
        /// index are set together on the main thread, because the index setter reads from that
        /// list.
        /// </summary>
        private async void LoadTypesMaintenance()
        {
            await Task.Run(() =>
            {
                var types = Sync.GetCodesLibelle(SCodeClasse.CL_TYPE_MAINTENANCE);
                if (Entity.TypeMaintenance != null)
                {
                    if (!types.Exists(x => x.Code == Entity.TypeMaintenance.Code))
                    {
                        types.Add(Entity.TypeMaintenance);
                    }
                }
                var index = -1;
                List<ModelItem> listeTypesMaintenance = new List<ModelItem>();

                foreach (var type in types)
                {
                    // Type rows have an empty SubTitle and their id in Tag. The
                    // TypeMaintenanceIndex setter relies on this to tell types from sub-types.
                    listeTypesMaintenance.Add(new ModelItem
                    {
                        SortKey = string.Empty,
                        Tag = type.Id,
                        Title = type.Libelle,
                        Id = type.GetUniqueId(),
                        SubTitle = string.Empty
                    });

                    // Example: with the option off and type T1 set, the T1 row is chosen. With the
                    // option on and a sub-type set, the T1 row is not chosen, and the loop below
                    // picks the row of the entity's sub-type.
                    if ((type.Id == this.TypeMaintenance) && (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.di.sousTypeMaintenance") ? string.IsNullOrEmpty(SousTypeMaintenance) : true))
                    {
                        index = listeTypesMaintenance.Count - 1;
                    }
                    if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.di.sousTypeMaintenance"))
                    {
                        Filtre filtre = null;
                        var lstSousTypes = Sync.GetSousTypesMaintenance(ref filtre, type);
                        foreach (var sousType in lstSousTypes)
                        {
                            // Example: type "Preventive" with sub-type "Annual" gives the title
                            // "Preventive - Annual", SubTitle set to the type id and Tag set to
                            // the sub-type id.
                            listeTypesMaintenance.Add(new ModelItem
                            {
                                SortKey = string.Empty,
                                Tag = sousType.Id,
                                Title = $"{type.Libelle} - {sousType.Libelle}",
                                Id = sousType.GetUniqueId(),
                                SubTitle = type.Id,
                            });

                            if (sousType.Id == Entity.SousTypeMaintenance?.Id)
                            {
                                index = listeTypesMaintenance.Count - 1;
                            }
                        }

                    }
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    TypeMaintenanceDataSource = listeTypesMaintenance;
                    TypeMaintenanceIndex = index;
                });
            });
        }

        /// <summary>
        /// Priority codes are read on a worker thread and passed to the picker as CodeLibelle
        /// objects, not as ModelItem rows.
        /// </summary>
        private async Task<List<dao.CodeLibelle>> LoadPriorites()
        {
            return await Task.Run(() => Sync.GetCodesLibelle(SCodeClasse.CL_PRIORITE_ITV));
        }

        /// <summary>
        /// The nature rows are rebuilt first so the picker reflects the current selection. The page
        /// is then opened from a worker thread.
        /// </summary>
        private async void SelectNature()
        {
            await LoadNaturesTechnique();

            await Task.Run(() =>
            {
                IsLoading = true;
                AbstractAppManager.Instance.PresentContentPage<SelectionCodeLibelleViewModel>(Trad.nature,
                                                                                             NatureTechniqueDataSource,
                                                                                             new ActionCallBack<object>(SelectNature_Callback),
                                                                                             string.IsNullOrEmpty(NatureTechnique),
                                                                                             true);
                // IsLoading is cleared at once. The selection page is opened, not awaited.
                IsLoading = false;

            });
        }

        /// <summary>
        /// Null clears the nature and restores the prompt. A value that is not a CodeLibelle is
        /// logged, and the blank object's id and label are used. Any change marks the extra fields
        /// for reload.
        /// </summary>
        public virtual bool SelectNature_Callback(Object o)
        {
            var nature = DomainObjectFactory.NewObject<dao.CodeLibelle>();

            try { nature = (dao.CodeLibelle)o; }
            catch (Exception ex)
            {
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.ERROR, "SelectNature_Callback", ex.Message, ex);
            }
            this.NatureTechnique = nature?.Id;
            NatureTechniqueLibelle = string.IsNullOrEmpty(nature?.Libelle ?? string.Empty) ? Trad.select_nature_technique.UpperFirstChar() : nature?.Libelle;
            ComplementsLoaded = false;
            HasModificationFormulaire = true;

            return true;
        }


        /// <summary>
        /// Rebuilds the speciality rows in place. The entity's speciality is added when the synced
        /// list lacks its code, and the row matching the current Specialite id is focused. It reads
        /// Entity.Specialite, so Entity must be set.
        /// </summary>
        public void LoadSpecialites()
        {
            var competences = Sync.GetCodesLibelle(SCodeClasse.CL_SPECIALITE);
            _listSpecialites.Clear();
            if (Entity.Specialite != null)
            {
                if (!competences.Exists(x => x.Code == Entity.Specialite.Code))
                {
                    competences.Add(Entity.Specialite);
                }
            }
            foreach (var size in competences)
            {
                _listSpecialites.Add(new ModelItem(size)
                {
                    Tag = size.GetUniqueId(),
                    Title = size.Libelle,
                    Focused = size?.Id == this.Specialite
                });
            }

        }
        /// <summary>
        /// The list is built and the picker opened on a worker thread. IsLoading covers only that
        /// work, not the user's choice.
        /// </summary>
        private async Task SelectSpecialite()
        {
            await Task.Run(() =>
            {
                IsLoading = true;
                LoadSpecialites();
                AbstractAppManager.Instance.PresentContentPage<SelectionCodeLibelleViewModel>(Trad.competence,
                                                                                             _listSpecialites,
                                                                                             new ActionCallBack<object>(SelectSpecialite_Callback),
                                                                                             string.IsNullOrEmpty(Specialite),
                                                                                             true);
                IsLoading = false;

            });

        }

        /// <summary>
        /// Null clears the speciality and restores the prompt. A value that is not a CodeLibelle is
        /// logged and the blank object is used. Unlike type, nature and equipment, this change does
        /// not mark the extra fields for reload.
        /// </summary>
        public bool SelectSpecialite_Callback(Object o)
        {
            var spec = DomainObjectFactory.NewObject<dao.CodeLibelle>();

            try
            {
                spec = (dao.CodeLibelle)o;
            }
            catch (Exception ex)
            {
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.ERROR, "SpecialiteSelected", ex.Message, ex);
            }

            this.Specialite = spec?.Id;
            SpecialiteLibelle = spec?.Libelle != null && spec?.Libelle != "" ? (spec as dao.CodeLibelle)?.Libelle : Trad.select_competence.UpperFirstChar();

            HasModificationFormulaire = true;

            return true;
        }

        /// <summary>
        /// The picker page is built and pushed here and the push is awaited, so IsLoading stays on
        /// until the page is shown. The last argument is the inverse of whether priority is
        /// required.
        /// </summary>
        private async Task SelectPriorite()
        {
            IsLoading = true;

            var prios = await LoadPriorites();
            var vm = new SelectionCodeLibelleViewModel();
            vm.Init(Trad.priorite, prios, SelectPriorite_Callback, Priorite,  string.IsNullOrEmpty(Priorite), !Personnalisation.Priorite.Required);

            var view = new SelectionCodeLibelleView() { BindingContext = vm };

            await App.CurrentPage.Navigation.PushAsync(view);

            IsLoading = false;
        }

        /// <summary>
        /// A null argument clears the priority. The label falls back to the prompt when no id is
        /// left. prio stays a new blank object if o is not a CodeLibelle.
        /// </summary>
        public virtual bool SelectPriorite_Callback(object o)
        {
            if (o == null)
                this.Priorite = string.Empty;

            // When o is not a CodeLibelle and not null, Priorite keeps its previous id, and a
            // non-empty id takes its label from this blank object.
            var prio = DomainObjectFactory.NewObject<dao.CodeLibelle>();
            if (o is dao.CodeLibelle)
            {
                prio = o as dao.CodeLibelle;
                this.Priorite = prio.Id;
            }

            PrioriteLibelle = string.IsNullOrEmpty(this.Priorite) ? Trad.select_priorite.UpperFirstChar() : prio.Libelle;
            HasModificationFormulaire = true;

            return true;
        }

        /// <summary>
        /// Requesters come from the establishments linked to the equipment. They are grouped with
        /// the equipment's address first, then its group establishment, then the rest. A "1#" or
        /// "0#" prefix marks whether the person belongs to the current user's establishment.
        /// </summary>
        private void LoadDemandeurs()
        {
            Filtre filtre = new Filtre("Personne");
            // The establishment ids are joined with "|" into one value for the Etablissement
            // filter.
            var strEtablissements = engine.Sync.Engine.GetEtablissementsDemandeurs(Entity.Parc).ToArray();
            var strEtabs = string.Join("|", strEtablissements);
            filtre.AddFiltreAttribute("Etablissement", null, strEtabs);
            var lstPersonnes = DataManager.Offline.GetObjects<dao.Personne>(filtre);
            // Example: people of the equipment's address get key 0, people of its group
            // establishment key 1, and everyone else key 2. OrderBy is stable, so each group keeps
            // its first-seen order.
            var orderedPers = lstPersonnes.GroupBy(p => p.EtablissementId)
                .OrderBy(g => g.Key == Entity.Parc?.AdresseId ? 0 : (g.Key == Entity.Parc?.Adresse?.EtablissementGroupeId ? 1 : 2))
                .SelectMany(g => g);
            _listDemandeurs.Clear();
            foreach (dao.Personne personne in orderedPers)
            {
                // Description holds both name orders joined by a comma, for example "Nom
                // Prenom,Prenom Nom". Focused marks the current requester.
                _listDemandeurs.Add(new ModelItem(personne)
                {
                    Tag = personne.GetUniqueId(),
                    Title = personne.NomComplet,
                    SubTitle = personne.EtablissementId == engine.Sync.Engine.CurrentUser?.EtablissementId ? "1#" + personne.Etablissement?.Nom : "0#" + personne.Etablissement?.Nom,
                    SortKey = personne.EtablissementId == engine.Sync.Engine.CurrentUser?.EtablissementId ? "1#" + personne.NomComplet : "0#" + personne.NomComplet,
                    Focused = personne?.Id == Demandeur,
                    Statut = personne.Nom + " " + personne.Prenom,
                    SousStatut = personne.Etablissement?.Nom,
                    Description = personne.Nom + " " + personne.Prenom + "," + personne.Prenom + " " + personne.Nom
                });
            }
            // ToList leaves _listDemandeurs pointing at a new copy of the rows just built. The
            // "other contact" row below is inserted into that copy.
            var lstTemp = _listDemandeurs;
            _listDemandeurs = lstTemp.ToList();


            // Which option allows adding another contact depends on the request address: the
            // user's own site, a client, or a delivery address by default. When allowed, an "other
            // contact" row with Tag "..." is placed at the top.
            string propOpGestionActe = "operation.personne.enregistrerPersonneAdresseLivraisonIntervention";
            // Example: an address whose id equals the user's establishment id gets the site
            // option, even if that address is also its own client establishment, because that case
            // is tested first.
            if (DemandeInterventionFactory.Factory.Entity?.Adresse != null)
            {
                if (DemandeInterventionFactory.Factory.Entity.Adresse.Id == engine.Sync.Engine.CurrentUser?.EtablissementId)
                {
                    propOpGestionActe = "operation.personne.enregistrerPersonneSite";
                }
                else if (DemandeInterventionFactory.Factory.Entity.Adresse.EtablissementClientId == DemandeInterventionFactory.Factory.Entity.Adresse.Id)
                {
                    propOpGestionActe = "operation.personne.enregistrerPersonneClient";
                }
            }

            if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation(propOpGestionActe))
            {

                this._listDemandeurs.Insert(
                    0,
                    new ModelItem()
                    {
                        Tag = "...",
                        Title = Trad.autre_interlocuteur.UpperFirstChar()
                    });
            }
        }

        private void LoadDestinataires()
        {
            Filtre filtre = new Filtre("Personne", "Destinataire");
            var personnes = DataManager.Offline.GetObjects<dao.Personne>(filtre);
            if (personnes.Count > 0)
            {
                // The filter runs only on a non-empty list. It keeps people of the current user's
                // establishment or of the request's address. The result is then ordered by
                // displayed name.
                personnes = personnes.Where(x => x.EtablissementId == engine.Sync.Engine.CurrentUser?.EtablissementId ||
                                                 x.EtablissementId == DemandeInterventionFactory.Factory.Entity?.Adresse?.Id).ToList<dao.Personne>();
            }
            // Sort uses the Personne comparison. The rows are reordered by Title afterwards, so
            // that order is what the picker gets.
            personnes.Sort();
            _listDestinataires.Clear();
            foreach (dao.Personne personne in personnes)
            {
                // A team gets an empty SubTitle. Otherwise the SubTitle is "1#" when there is no
                // preferred team, or "0#" followed by the preferred team's label.
                _listDestinataires.Add(new ModelItem(personne)
                {
                    Tag = personne.GetUniqueId(),
                    Title = personne.NomComplet,
                    SubTitle = personne.ServiceEquipe ? "" : (personne.ServiceEquipePreferentiel == null ? "1#" : "0#" + personne.ServiceEquipePreferentiel.Libelle),
                    Focused = personne?.Id == Destinataire
                });
            }
            var lstTemp = _listDestinataires;
            _listDestinataires = lstTemp.OrderBy(x => x.Title).ToList();

        }


        /// <summary>
        /// LoadDemandeurs reads Entity.Parc, so Entity must be set. The list is built and the
        /// person picker opened on a worker thread.
        /// </summary>
        public async void SelectDemandeur()
        {
            await Task.Run(() =>
            {
                IsLoading = true;
                LoadDemandeurs();

                AbstractAppManager.Instance.PresentContentPage<SelectionPersonneViewModel>(Trad.demandeur,
                                                                                           _listDemandeurs,
                                                                                           new ActionCallBack<object>(SelectDemandeur_Callback),
                                                                                           string.IsNullOrEmpty(Demandeur),
                                                                                           Entity,
                                                                                           true);
                IsLoading = false;
            });
        }
        /// <summary>
        /// Builds the recipient rows and opens the same person picker as for requesters, with the
        /// last argument false instead of true.
        /// </summary>
        public async void SelectDestinataire()
        {
            await Task.Run(() =>
            {
                IsLoading = true;

                LoadDestinataires();
                AbstractAppManager.Instance.PresentContentPage<SelectionPersonneViewModel>(Trad.destinataire,
                                                                                           _listDestinataires,
                                                                                           new ActionCallBack<object>(SelectDestinataire_Callback),
                                                                                           string.IsNullOrEmpty(Destinataire),
                                                                                           Entity, false);
                IsLoading = false;
            });
        }

        /// <summary>
        /// Demandeur stores the person's GetUniqueId, not its Id. Null clears the requester and
        /// restores the prompt. A value that is not a Personne is logged and the blank object is
        /// used.
        /// </summary>
        public bool SelectDemandeur_Callback(object o)
        {
            var pers = DomainObjectFactory.NewObject<dao.Personne>();

            try
            {
                pers = (dao.Personne)o;
            }
            catch (Exception ex)
            {
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.ERROR, "DemandeurSelected", ex.Message, ex);
            }

            this.Demandeur = pers?.GetUniqueId();

            DemandeurLibelle = pers?.NomComplet != null && pers?.NomComplet != "" ? pers?.NomComplet : Trad.saisir_demandeur.UpperFirstChar();

            HasModificationFormulaire = true;

            return true;
        }

        /// <summary>
        /// Same handling as the requester callback: GetUniqueId is stored, null restores the
        /// prompt, and any other type is logged and falls back to the blank object.
        /// </summary>
        public bool SelectDestinataire_Callback(object o)
        {
            var pers = DomainObjectFactory.NewObject<dao.Personne>();

            try
            {
                pers = (dao.Personne)o;
            }
            catch (Exception ex)
            {
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.ERROR, "DestinataireSelected", ex.Message, ex);
            }

            this.Destinataire = pers?.GetUniqueId();

           DestinataireLibelle = pers?.NomComplet != null && pers?.NomComplet != "" ? pers?.NomComplet : Trad.saisir_destinataire.UpperFirstChar();

            HasModificationFormulaire = true;
            return true;
        }


        /// <summary>
        /// BindToEntity runs on each field before the emptiness check, so the check sees the
        /// current input. Headers are skipped, and the first required empty field returns false.
        /// </summary>
        public bool CheckMandatoryComplements(bool showToast = false)
        {
            // ToList iterates over a snapshot, so changes to ComplementsDataSource made during
            // BindToEntity do not affect this loop.
            foreach (var modelComplement in ComplementsDataSource.ToList())
            {
                if (modelComplement.IsHeader)
                {
                    continue;
                }
                modelComplement.BindToEntity();
                if (modelComplement.Required && modelComplement.IsEmpty())
                {
                    if (showToast)
                    {
                        Toast.Show(Toast.EBadge.Warning, Trad.erreur_validation_complements_message.UpperFirstChar());
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Skipped while ComplementsLoaded is true. Fields are ordered by category order and label,
        /// then by field order and label. Hidden or orphan properties are dropped. Each field
        /// starts from its saved value when one exists. A header row is placed before each category
        /// group, and the empty label is used for fields without a category.
        /// </summary>
        public virtual async Task LoadComplements()
        {
            if (this.ComplementsLoaded)
            {
                return;
            }
            // Everything below runs on a worker thread. Only the final publication goes back to
            // the main thread.
            await Task.Run(() =>
            {
                // The loading indicator stays hidden during pull-to-refresh, which shows its own
                // indicator.
                IsComplementsLoading = !IsRefreshing;

                // The factory's load steps run before ComplementsData and ProprietesData are read
                // below.
                DemandeInterventionFactory.Factory.LoadComplements();
                DemandeInterventionFactory.Factory.GetDataSource(() =>
                {
                    DemandeInterventionFactory.Factory.LoadProprietes();
                    return true;
                }, true);

                List<FormComplementsViewModel> complements = new List<FormComplementsViewModel>();

                // Example: a category with order 1 comes before one with order 2. A field without
                // a category sorts as order 0 with label "". Inside a category, fields follow
                // their NumeroOrdre and then their label.
                var data = from r in DemandeInterventionFactory.Factory.ComplementsData
                           orderby r.Propriete?.CategoriePropriete?.NumeroOrdre ?? 0, r.Propriete?.CategoriePropriete?.Libelle ?? "", r.NumeroOrdre, r.Propriete?.Libelle
                           select r;

                foreach (RelPropriete relPropriete in data)
                {
                    if (relPropriete?.Propriete == null)
                        continue;
                    if (!relPropriete.Visible)
                        continue;

                    // The saved value is the one whose Description equals this field's Propriete.
                    // Without a match, the field is initialised from the definition with no value.
                    ProprieteValeur bean = (ProprieteValeur)DemandeInterventionFactory.Factory.ProprietesData.Find(x => ((ProprieteValeur)x).Description == relPropriete.Propriete);

                    FormComplementsViewModel formComplementsViewModel = new FormComplementsViewModel();

                    if (bean != null)
                    {
                        formComplementsViewModel.Init(bean);
                    }
                    else
                    {
                        formComplementsViewModel.Init(relPropriete.Propriete, null);

                    }


                    // Required and ReadOnly come from the relation to this form. They are set
                    // before BindToView so the view starts with them.
                    formComplementsViewModel.Required = relPropriete.Obligatoire;
                    formComplementsViewModel.ReadOnly = relPropriete.LectureSeule;

                    formComplementsViewModel.BindToView();
                    formComplementsViewModel.Owner = complements;
                    complements.Add(formComplementsViewModel);
                }
                //attention new FormComplementsViewModel est reconnu comme header grace à IsHeader
                var groups = from a in complements group a by (a.DescriptionModel.Entity.CategoriePropriete)?.Libelle ?? "";

                // GroupBy keeps keys in first-seen order, so headers follow the sorted category
                // order, and fields keep their order inside each group.
                var complementsAvecCategories = new List<FormComplementsViewModel>();
                foreach (var key in groups)
                {
                    complementsAvecCategories.Add(new FormComplementsViewModel() { IsHeader = true, Header = key.Key });
                    complementsAvecCategories.AddRange(key.ToList());
                }

                // The list, the empty flag, the loaded flag and both indicators are set together
                // on the main thread. ComplementsDataSourceEmpty is computed, so its change is
                // raised by hand.
                Device.BeginInvokeOnMainThread(() =>
                {
                    ComplementsDataSource = new ObservableCollectionFast<FormComplementsViewModel>(complementsAvecCategories);
                    RaisePropertyChange(nameof(ComplementsDataSourceEmpty));
                    ComplementsLoaded = true;
                    IsComplementsLoading = false;
                    HasModificationComplements = false;
                });
            });
        }

        /// <summary>
        /// Clearing ComplementsLoaded forces a rebuild. IsRefreshing keeps the separate loading
        /// indicator hidden while it runs.
        /// </summary>
        private async void RefreshComplements()
        {
            IsRefreshing = true;
            ComplementsLoaded = false;
            await LoadComplements();
            IsRefreshing = false;
        }

        /// <summary>
        /// Any saveComplements message from a field marks the extra fields as modified for this
        /// instance.
        /// </summary>
        public void MessageSubscribe()
        {
            MessagingCenter.Subscribe<FormComplementsViewModel>(this, "saveComplements", (sender) =>
            {
                HasModificationComplements = true;
            });
            // A status change from the request sheet recomputes the field rules for that status.
            MessagingCenter.Subscribe<FicheDemandeInterventionViewModel, Statut>(this, "statusModified", (sender, arg) =>
            {
                LoadPersonnalisation(arg);
            });

        }

        public void MessageUnsubscribe()
        {
            MessagingCenter.Unsubscribe<FormComplementsViewModel>(this, "saveComplements");
            MessagingCenter.Unsubscribe<FormComplementsViewModel, Statut>(this, "statusModified");
        }

        /// <summary>
        /// Header rows are skipped. Each other field unsubscribes its own messages.
        /// </summary>
        public void UnsubscribeComplements()
        {
            if (ComplementsDataSource.Count > 0)
            {
                foreach (var modelComplement in ComplementsDataSource)
                {
                    if (modelComplement.IsHeader)
                    {
                        continue;
                    }
                    modelComplement.MessageUnsubscribe();
                }
            }
        }

        /// <summary>
        /// Validates the form, writes it to the entity and saves it. Checks run in order: mandatory
        /// fields, start date not after end date, required sub-type, then the stop date not earlier
        /// than the equipment's recorded stop. The first failure shows a warning toast and returns
        /// false. A failed save still returns true, so true does not prove the request was stored.
        /// </summary>
        protected virtual async Task<bool> Submit()
        {
            IsLoading = true;
            try
            {
                // The first failed check shows a toast and returns before the entity is touched.
                if (!CheckMandatory())
                {
                    Toast.Show(Toast.EBadge.Warning, Trad.erreur_validation_message.UpperFirstChar());
                    return false;
                }

                // The order check runs only when both dates are filled in. An empty end date never
                // blocks the save.
                if (!tools.EvrenixUtils.IsEmpty(DateDebutDemandeView) && !tools.EvrenixUtils.IsEmpty(DateFinDemandeView))
                {
                    if (DateDebutDemandeView > DateFinDemandeView && !tools.EvrenixUtils.IsEmpty(DateFinDemandeView))
                    {
                        Toast.Show(Toast.EBadge.Warning, Trad.erreur_date_debut_superior_date_fin.UpperFirstChar());
                        return false;
                    }
                }

                if (TypeMaintenance != null)
                {
                    // This is only evaluated when a type is set.
                    if (SousTypeMaintenceObligatoire())
                    {
                        Toast.Show(Toast.EBadge.Warning, Trad.sous_type_maintenance_obligatoire.UpperFirstChar());
                        return false;
                    }
                }

                // The stop entered on the form may not come before the stop already recorded on
                // the equipment. The date is compared first, and the time only when the dates are
                // equal.
                if (!tools.EvrenixUtils.IsEmpty(DateArretView) && !tools.EvrenixUtils.IsEmpty(DateArretParc))
                {
                    if (DateArretView < DateArretParc)
                    {
                        Toast.Show(Toast.EBadge.Warning, Trad.erreur_date_arret_superior_date_arret_bo.UpperFirstChar());
                        return false;
                    }
                    else if (DateArretView == DateArretParc)
                    {
                        if (HeureArretView < HeureArretParc)
                        {
                            Toast.Show(Toast.EBadge.Warning, Trad.erreur_date_arret_superior_date_arret_bo.UpperFirstChar());
                            return false;
                        }
                    }
                }
                // The view is written to the entity only after every check has passed, so a
                // rejected submit leaves the entity unchanged.
                BindToEntity();




                // A new request is saved with the "created" status first. After a successful save,
                // any other status it held is put back with a second save. If the save fails, the
                // previous status is restored on the entity so the form keeps what the user had.
                Statut statutTemp = null;

                if (Entity.ToCreate)
                {
                    statutTemp = Entity.Statut;
                    Entity.Statut = data.Referentiel.Statuts.DemandeIntervention.ObjCreee;
                }

                // With no stop date entered, the stop time and the equipment's running-rate date
                // are set to now. The rate is 0 when a stop alert is set and 100 otherwise.
                // Example: AlerteArret true gives TauxMarche 0 dated now.
                if (DateArretView <= DateTime.MinValue)
                {
                    Entity.DateHeureMarcheArret = DateTime.Now;
                    if (Entity.Parc != null)
                    {
                        Entity.Parc.DateTauxMarche = DateTime.Now;
                        Entity.Parc.TauxMarche = Entity.AlerteArret ? 0 : 100;
                    }
                }
                else
                {
                    Entity.DateHeureMarcheArret = DateArretView;
                    // Date and time come from two pickers, so the time of day is added onto the
                    // date part. Example: 12 March plus 14:30 gives 12 March 14:30.
                    Entity.DateHeureMarcheArret = Entity.DateHeureMarcheArret.Date.Add(HeureArretView);
                    if (Entity.Parc != null)
                    {
                        Entity.Parc.DateTauxMarche = Entity.DateHeureMarcheArret;
                        Entity.Parc.TauxMarche = Entity.AlerteArret ? 0 : 100;
                    }
                }

                // Photos are attached only after a successful save, because AjouterPhoto is given
                // the saved entity. The list is then cleared so a second submit does not attach
                // the same files again.
                if (Entity.Save())
                {
                    foreach (MediaModel model in TakenPicturesDataSource)
                    {
                        DemandeInterventionFactory.Factory.AjouterPhoto(Entity, model.Path, string.Empty, false, true);
                    }
                    TakenPicturesDataSource.Clear();

                    // The second save runs only when the saved status was something other than
                    // created.
                    if (statutTemp != null && (statutTemp.Id != data.Referentiel.Statuts.DemandeIntervention.CodeCreee))
                    {
                        Entity.Statut = statutTemp;
                        Entity.Save();
                    }
                }
                else
                {
                    // on remet l'ancien statut
                    if (statutTemp != null)
                        Entity.Statut = statutTemp;
                }
            }
            finally
            {
                // IsLoading is cleared on every path, including the early returns and exceptions.
                IsLoading = false;
            }

            return true;
        }
        /// <summary>
        /// Drops unsaved edits by binding the entity back onto the view and reloading the equipment
        /// icon.
        /// </summary>
        private void Cancel()
        {
            HasModificationFormulaire = false;
            BindToView();
            LoadParc();
        }
    }
}
