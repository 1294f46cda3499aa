/*
 * Backs the detail page of an intervention request, referred to in the code as a DI. It shows the
 * request's status, priority, asset, requester phone numbers and linked interventions, and lets
 * the user change the status, add photos or files and refresh from the server. Init loads the
 * entity and makes it the factory's Persistent object. The load commands then fill the bindable
 * lists, mostly on worker threads, and hand the results to the UI on the main thread. Status
 * changes go through ChangeDemandeInterventionStatus and the dialogs, which end in
 * MajStatutDemandeIntervention or PriseEnCompte. A save followed by RefreshView re-synchronises
 * the request and runs Init and every load command again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using evrenix.mobility.Touch.Cultures;
using data;
using dao;
using core;
using engine;
using Acr.UserDialogs;
using service;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.Media.Abstractions;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.Models;
using evrenix.mobility.Touch.ViewForms.Resources;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Document;
using evrenix.mobility.Touch.ViewModels.Intervention;
using evrenix.mobility.Touch.ViewModels.Parc;
using evrenix.mobility.UIKit.Dialogs;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag;
using System.Windows.Input;

namespace evrenix.mobility.Touch.ViewModels.DemandeIntervention.EvrenixTag
{
    using CodeLibelle = dao.CodeLibelle;
    using DemandeIntervention = dao.DemandeIntervention;
    using Intervention = dao.Intervention;

    public class FicheDemandeInterventionTagViewModel : DemandeInterventionViewModel
    {
        #region fields menus
        
        /// <summary>
        /// Backing flag for the photo menu. Opening it forces MenuVisible to false, so the two
        /// menus are never open together.
        /// </summary>
        private bool _menuPhotoIsOpen = false;
        private bool _menuVisible = false;
        
        private bool _menuButtonIsVisible = true;
        private bool _menuRefreshIsVisible = true;
        
        /// <summary>
        /// Items of the top menu. LoadMenuList replaces the whole collection instead of editing it
        /// in place.
        /// </summary>
        private ObservableCollectionFast<ModelCommand> _listMenu = new ObservableCollectionFast<ModelCommand>();
        /// <summary>
        /// Photo and file actions for the contextual menu. LoadMenuBoutonsContextuels rebuilds this
        /// collection from the current status.
        /// </summary>
        private ObservableCollectionFast<ModelCommand> _menuContextualPhotosSource = new ObservableCollectionFast<ModelCommand>();

        private bool _contextualMenuIsOpen;
        #endregion menus
        
        #region property menus

        public bool MenuPhotoIsOpen
        {
            get => _menuPhotoIsOpen;
            // Setting true closes the main menu first. MenuIsOpen is always re-raised because it
            // depends on this flag, and the value is also copied to the IsMenuOpen member.
            set
            {
                SetProperty(ref _menuPhotoIsOpen, value);

                if (value)
                {
                    MenuVisible = false;
                }
                RaisePropertyChange(nameof(MenuIsOpen));
                IsMenuOpen = value;
                
            }
        }
        
        public bool ContextualMenuIsOpen
        {
            get => _contextualMenuIsOpen;
            set
            {
                SetProperty(ref _contextualMenuIsOpen, value);
            }
        }

        /// <summary>
        /// True while any of the three menus is open. Setters that change one of the flags must
        /// raise this name, as MenuPhotoIsOpen and HideMenu do.
        /// </summary>
        public bool MenuIsOpen => (MenuPhotoIsOpen || MenuVisible) || ContextualMenuIsOpen;
        
        public bool MenuVisible
        {
            get => _menuVisible;
            set
            {
                // Opening the main menu closes the photo menu. This cannot loop, because
                // MenuPhotoIsOpen only writes MenuVisible when it is set to true, and here it is
                // set to false.
                if (value)
                {
                    MenuPhotoIsOpen = false;
                }
                
                SetProperty(ref _menuVisible, value);
            }
        }

        public bool MenuButtonIsVisible
        {
            get => _menuButtonIsVisible;
            set => SetProperty(ref _menuButtonIsVisible, value);
        }

        /// <summary>
        /// Checks both that ListMenu is not null and that it has at least one entry. A null or
        /// empty list disables the top menu.
        /// </summary>
        public bool IsMenuTopEnabled => ListMenu is {Count: > 0};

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

        public ObservableCollectionFast<ModelCommand> ListMenu
        {
            get => _listMenu;
            set => SetProperty(ref _listMenu, value);
        }
        #endregion property menus
        
        #region DemandeInterventions

        #region Fields

        /// <summary>
        /// Guard used by LoadFormulaire. It stays false when no entity was available, so a later
        /// call can try again.
        /// </summary>
        private bool _isFormulaireLoaded = false;
        private bool _dataSourceStatutsDemandeInterventionEmpty = false;
        private bool _isStatutDIReadOnly = false;
        
        private ImageSource _iconeParc = null;
        private string _libelleParc = string.Empty;
        
        private bool _isAdresseVisible = false;
        private bool _isBlocParcVisible = false;

        private bool _dataSourceEmpty = false;
        private ObservableCollectionFast<ListInterventionModel> _dataSource = new ObservableCollectionFast<ListInterventionModel>();

        private bool _isDocumentsVisible = false;

        /// <summary>
        /// Set by Init from its optional argument. Only RefreshView passes false explicitly.
        /// </summary>
        private bool _justAfterCreationMode = false;
        #endregion Fields
        #region Properties
        
        public DemandeInterventionViewModel DemandeInterventionViewModel { get; set; }
        public FormEditDemandeInterventionTagViewModel FormEditDemandeInterventionTagViewModel { get; private set; } 
        /// <summary>
        /// Background colour taken from the status. BitmapTools.GetColor receives null when Entity
        /// or its Statut is missing.
        /// </summary>
        public Color ColorStatut => BitmapTools.GetColor(Entity?.Statut?.CouleurFond);
        
        public Color ColorTextStatut
        {
            get
            {
                var txtColor = BitmapTools.GetColor(Entity?.Statut?.CouleurTexte);
                // A transparent or white status background always gets black text, whatever text
                // colour the status defines. Otherwise the configured text colour is used, and
                // white replaces it when it comes back transparent.
                if (ColorStatut.Equals(Color.Transparent) || ColorStatut.Equals(Color.White))
                {
                    return Color.Black;
                }
                return txtColor == Color.Transparent ? Color.White : txtColor;
            }
        }
        
        public string StatutDemandeIntervention
        {
            get
            {
                if (Entity == null || Entity.Statut == null) return string.Empty;
                // Joins the status label and the sub-status label with " - " when a sub-status
                // exists. For example, status "A" with sub-status "B" gives "A - B"; with no
                // sub-status the result is just "A".
                var designation = Entity?.SousStatut != null
                    ? Entity.Statut.Libelle + " - " + Entity.SousStatut.Libelle
                    : Entity.Statut.Libelle;
                return designation;
            }
        }
        public bool DataSourceStatutsDemandeInterventionEmpty
        {
            get => _dataSourceStatutsDemandeInterventionEmpty;
            set => SetProperty(ref _dataSourceStatutsDemandeInterventionEmpty, value);
        }
        public bool IsStatutDIReadOnly
        {
            get => _isStatutDIReadOnly;
            set => SetProperty(ref _isStatutDIReadOnly, value);
        }
        
        public string DemandeurNomComplet => Entity?.Demandeur?.NomComplet ?? string.Empty;
        /// <summary>
        /// Depends on NumerosDemandeur, which LoadNumerosDemandeur fills. That method raises this
        /// name once the list has been rebuilt.
        /// </summary>
        public bool IsDemandeurVisible => NumerosDemandeur is {Count: > 0};
        
        public ImageSource IconeParc
        {
            get => _iconeParc;
            set => SetProperty(ref _iconeParc, value);
        }
       
        public string LibelleParc
        {
            get => _libelleParc;
            set => SetProperty(ref _libelleParc, value);
        }
        
        public bool IsBlocParcVisible
        {
            get => _isBlocParcVisible;
            set => SetProperty(ref _isBlocParcVisible, value);
        }
        
        public bool IsAdresseVisible
        {
            get => _isAdresseVisible;
            set => SetProperty(ref _isAdresseVisible, value);
        }
        public string AlerteArretParc
        {
            get
            {
                // Reads the asset from the offline store with the Parc id. When there is no id, or
                // the asset is not found locally, no alert is shown.
                if (Entity?.Parc?.Id != null)
                {
                    var elParc = DataManager.Offline.GetObject<ElementParc>(nameof(ElementParc), Entity.Parc.Id);
                    if (elParc != null)
                    {
                        // An asset at a TauxMarche of 100 whose request is finished, abandoned or
                        // archived never produces an alert.
                        if (elParc.TauxMarche == 100 && (Entity.StatutId == Referentiel.Statuts.DemandeIntervention.CodeTerminee || Entity.StatutId == Referentiel.Statuts.DemandeIntervention.CodeAbandonnee || Entity.StatutId == Referentiel.Statuts.DemandeIntervention.CodeHistorisee))
                        {
                            return string.Empty;
                        }
                        // Because && binds tighter than ||, this returns empty when the
                        // AlerteArret member is false, or when TauxMarche is non-zero and the
                        // entity's AlerteArret is false. For example, TauxMarche 50,
                        // Entity.AlerteArret true and AlerteArret true gives the factory's stop
                        // label; with Entity.AlerteArret false it gives empty.
                        return elParc.TauxMarche != 0 && !Entity.AlerteArret || !AlerteArret ? string.Empty : ParcFactory.Factory.GetLibelleParcArret(elParc);
                    }
                }

                return string.Empty;
            }
        }
        /// <summary>
        /// Statuses offered in the status sheet. LoadStatus rebuilds this list every time
        /// ShowDemandeInterventionDialog opens.
        /// </summary>
        public List<ModelItem> DataSourceStatutsDemandeIntervention { get; private set; } = new List<ModelItem>();
        /// <summary>
        /// Contact entries. Title holds the text shown to the user and SubTitle holds the raw
        /// number that ContactDemandeur dials.
        /// </summary>
        public List<ModelItem> NumerosDemandeur { get; private set; } = new List<ModelItem>();
        
        /// <summary>
        /// Without a priority, the colours fall back to black for the background and white for the
        /// text.
        /// </summary>
        public Color ColorPriorite => BitmapTools.GetColor(Entity?.Priorite?.CouleurFond ?? Colors.Black.ToHex());
        
        public Color ColorTextPriorite => BitmapTools.GetColor(Entity?.Priorite?.CouleurTexte ?? Colors.White.ToHex());

        public string PrioriteLibelle => Entity?.Priorite?.Libelle ?? string.Empty;

        public bool IsDocumentsVisibles
        {
            get => _isDocumentsVisible;
            set => SetProperty(ref _isDocumentsVisible, value);
        }
        
        public bool DataSourceEmpty
        {
            get => _dataSourceEmpty;
            set => SetProperty(ref _dataSourceEmpty, value);
        }

        public ObservableCollectionFast<ListInterventionModel> DataSource
        {
            get => _dataSource;
            set
            {
                SetProperty(ref _dataSource, value);
            }
        }

        public bool JustAfterCreationMode
        {
            get => _justAfterCreationMode;
            set => SetProperty(ref _justAfterCreationMode, value);
        }

        #endregion Properties

        #region Commands
        public ICommand LoadStatusCommand { get; set; }
        public ICommand RefreshViewCommand { get; set; }
        public ICommand ShowDemandeInterventionDialogCommand { get; set; }
        public ICommand ContactDemandeurCommand { get; set; }
        public ICommand LoadNumerosDemandeurCommand { get; set; }
        public ICommand LoadBlocParcCommand { get; set; }
        public ICommand LoadInterventionsCommand { get; private set; }
        
        public ICommand TakePictureCommand { get; set; }
        public ICommand PickPictureCommand { get; set; }
        public ICommand AddFileCommand { get; set; }
        public ICommand LoadMenuBoutonsContextuelsCommand { get; set; }
        public ICommand LoadMenuListCommand { get; set; }
        public ICommand SaveGPSCommand { get; set; }
        public ICommand OpenDocumentsCommand { get; set; }
        public ICommand LoadAffichageBoutonsCommand { get; set; }
                
        #endregion Commands
        #endregion DemandeInterventions

        #region constructors/destructors

        public FicheDemandeInterventionTagViewModel()
        {
            // Each command only wraps a method of this class. RefreshView runs most of the Load
            // commands again after a sync.
            LoadStatusCommand = new Command(LoadStatus);
            LoadNumerosDemandeurCommand = new AsyncCommand(LoadNumerosDemandeur);
            LoadBlocParcCommand = new Command(LoadBlocParc);
            
            LoadInterventionsCommand = new Command(LoadInterventions);
            
            LoadMenuBoutonsContextuelsCommand = new AsyncCommand(LoadMenuBoutonsContextuels);
            LoadMenuListCommand = new AsyncCommand(LoadMenuList);
            LoadAffichageBoutonsCommand = new AsyncCommand(LoadAffichageBoutons);
            
            ContactDemandeurCommand = new Command(ContactDemandeur);
            RefreshViewCommand = new Command(RefreshView);
            
            // Opens the attached-documents page for the factory's Persistent request, which Init
            // set to this entity, then closes any open menu.
            OpenDocumentsCommand = new Command(() =>
            {
                AbstractAppManager.Instance.PresentContentPage<ListeDocumentViewModel>(
                    Trad.documents_attaches.UpperFirstChar(), DemandeInterventionFactory.Factory.Persistent);
                HideMenu();
            });
            
            ShowDemandeInterventionDialogCommand = new Command(ShowDemandeInterventionDialog);

            PickPictureCommand = new Command(() => PickPicture());
            TakePictureCommand = new Command(() => TakePicture());
            AddFileCommand = new Command(() => AddFile());
            // Asks for confirmation first. Only on confirmation does it pass the entity to
            // LocaliserAdresse and then synchronise through RefreshView.
            SaveGPSCommand = new Command(() =>
            {
                Dialog.ShowQuestion(Trad.avertissement.UpperFirstChar(), Trad.confirm_save_gps.UpperFirstChar(), () =>
                {
                    DemandeInterventionFactory.Factory.LocaliserAdresse(Entity, null);
                    RefreshView();
                });
            });
        }
        #endregion constructors/destructors

        #region methods
        
        public Task Init(DemandeIntervention demandeIntervention, bool justAfterCreationMode = false)
        {
            // The base Init task is returned rather than awaited, so the steps below run right
            // after it starts. Persistent is set from Entity only after that call, so later
            // factory calls work on this request.
            var task = base.Init(demandeIntervention);
            Load(true);
            JustAfterCreationMode = justAfterCreationMode;
            
            DemandeInterventionFactory.Factory.Persistent = Entity;

            if (Entity != null)
            {
                // New requests, and ids that contain "-", get the plain title. A server id such as
                // "1234" instead gives Trad.demande, a space, the capitalised Trad.num and then
                // "1234".
                Title = Entity.ToCreate || Entity.GetUniqueId().Contains("-")
                    ? Trad.demande
                    : Trad.demande + " " + Trad.num.UpperFirstChar() + Entity.GetUniqueId();
            }
            // The priority properties are computed from Entity, so they must be raised once a new
            // entity is in place.
            RaisePropertyChange(nameof(ColorPriorite));
            RaisePropertyChange(nameof(ColorTextPriorite));
            RaisePropertyChange(nameof(this.PrioriteLibelle));
            return task;
        }
        
        public void MessageSubscribe()
        {
            // On a "formModified" message from any DemandeInterventionViewModel, copies the
            // response, label, priority and maintenance type from the factory's Persistent object
            // into Entity and rebinds. It must be paired with MessageUnsubscribe, because
            // MessagingCenter holds the subscription for this instance until then.
            MessagingCenter.Subscribe<DemandeInterventionViewModel>(this, "formModified", sender =>
            {
                if (DemandeInterventionFactory.Factory.Persistent is DemandeIntervention di)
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

        
        /// <summary>
        /// Creates the edit form view model the first time, using the current Entity, and returns
        /// true from then on. It returns false without setting the flag while Entity is null.
        /// </summary>
        public bool LoadFormulaire()
        {
            if (_isFormulaireLoaded == false)
            {
                if (Entity == null)
                {
                    return false;
                }

                if (FormEditDemandeInterventionTagViewModel == null)
                {
                    FormEditDemandeInterventionTagViewModel = new FormEditDemandeInterventionTagViewModel();
                    FormEditDemandeInterventionTagViewModel.Init(Entity);
                    
                }
                _isFormulaireLoaded = true;
            }
            return true;
        }
        
        public async Task LoadAffichageBoutons()
        {
            // Loads the documents through the factory off the UI thread. IsDocumentsVisibles
            // becomes true when local documents exist or an online count with the factory's
            // document filter is positive. It is never set back to false here, and an exception
            // leaves it unchanged.
            await Task.Run(() =>
            {
                try
                {
                    DemandeInterventionFactory.Factory.GetDataSource(() => DemandeInterventionFactory.Factory.LoadDocuments(), false, false, false, false);

                    if (DemandeInterventionFactory.Factory.DocumentsData.Count > 0 ||
                        DataManager.Online.GetCount(DemandeInterventionFactory.Factory.FiltreDocuments) > 0)
                    {
                        MainThread.BeginInvokeOnMainThread(() => IsDocumentsVisibles = true);
                    }
                }
                catch (Exception e)
                {
                }
            });
        }
        
        public void HideMenu()
        {
                // Marshals to the main thread because callers include worker-thread code, such as
                // the completion callback in AddFile.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    MenuVisible = false;
                    MenuPhotoIsOpen = false;
                    ContextualMenuIsOpen = false; 
                    RaisePropertyChange(nameof(MenuIsOpen));
                });
        }
        
        public async Task LoadMenuList()
        {
            // Builds a new empty collection and swaps it in on the main thread, so afterwards
            // ListMenu is empty and IsMenuTopEnabled is false.
            await Task.Run(() =>
            { 
                var temp = new ObservableCollectionFast<ModelCommand>();
                temp.Clear();
                
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ListMenu = temp;
                    RaisePropertyChange(nameof(IsMenuTopEnabled));
                });
            });
        }

        public async Task LoadMenuBoutonsContextuels()
        {
            await Task.Run(() =>
            {
                if (Entity != null)
                {
                    try
                    {
                        var menuContextualPhotoSourceTemp = new ObservableCollectionFast<ModelCommand>();

                        // Photo, gallery and file actions are offered only while the request is
                        // created or sent. For every other status the menu source becomes an empty
                        // collection.
                        if (Entity.StatutId == Referentiel.Statuts.DemandeIntervention.CodeCreee || Entity.StatutId == Referentiel.Statuts.DemandeIntervention.CodeEnvoyee)
                        {
                            menuContextualPhotoSourceTemp.AddRange(new List<ModelCommand>
                            {
                                new ModelCommand()
                                {
                                    Command = TakePictureCommand,
                                    Icone = "photo.png".Convert(),
                                    Title = Trad.prendre_une_photo
                                },
                                new ModelCommand()
                                {
                                    Command = PickPictureCommand,
                                    Icone = "folder_blanc.png".Convert(),
                                    Title = Trad.phototheque
                                },
                                new ModelCommand()
                                {
                                    Command = AddFileCommand,
                                    Icone = "file.png".Convert(),
                                    Title = Trad.parcourir
                                }
                            });
                        }

                        // The list is built off the UI thread and only the reference swap runs on
                        // the main thread, so the bound view never sees a list that is half
                        // filled.
                        MainThread.BeginInvokeOnMainThread(() =>
                            MenuContextualPhotoSource = menuContextualPhotoSourceTemp);
                    }
                    catch (Exception e)
                    {
                        // Failures are logged and leave the previous menu in place.
                        Diagnostic.Log(Diagnostic.ELevelLog.ERROR, "FicheDIVM/LoadMenuBoutonsContextuels", e.Message, e, true);
                    }
                }
            });
        }

        private Task<MediaFile> TakePicture()
        {
            // Closes the menus before the camera opens. The callback attaches the photo to Entity
            // only when a path comes back, so a cancelled capture adds nothing.
            HideMenu();
            var file = CameraService.TakePhoto("Intervention", string.Empty, true, filePath =>
            {
                if (!string.IsNullOrEmpty(filePath))
                {
                    DemandeInterventionFactory.Factory.AjouterPhoto(Entity, filePath, "", true);
                }
            });
            return file;
        }

        private Task<MediaFile> PickPicture()
        {
            HideMenu();
            // Same flow as TakePicture, but the photo is picked from the gallery.
            var file = CameraService.PickPhoto(true, filePath =>
            {
                if (!string.IsNullOrEmpty(filePath))
                {
                    DemandeInterventionFactory.Factory.AjouterPhoto(Entity, filePath, "", true);
                }
            });
            return file;
        }

        private void AddFile()
        {

            // The picker runs on the main thread. A cancelled pick returns null and nothing
            // happens. Otherwise the document is attached in the background to the factory's
            // Persistent request, cast to DemandeIntervention, and the menus close when that work
            // completes.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var file = await FilePicker.PickAsync();
                    
                    if (file != null)
                    {
                        AppManagerAccess.Manager.BackgroundWork(() =>
                            {
                                DemandeInterventionFactory.Factory.AjouterDocument(
                                    (DemandeIntervention) DemandeInterventionFactory.Factory.Persistent,
                                    file.FullPath, "", "", null, false);
                            },
                            () =>
                            {
                                HideMenu();
                            });
                    }
                }
                catch (Exception e)
                {
                }
            });
        }

        private void ShowSousTypeDialog()
        {
            // Bottom sheet on every platform except Android.
            var openDi = new ActionSheetConfig
            {
                Title = Trad.demande_intervention.UpperFirstChar(),
                Message = Trad.select_sous_type_demande_intervention.UpperFirstChar(),
                UseBottomSheet = Device.RuntimePlatform != Device.Android,
                Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar()),
            };

            try
            {
                // Passed by ref, starting as null, into the sub-type lookup for the entity's
                // maintenance type.
                Filtre filtre = null;
                openDi.Options.Clear();
                foreach (CodeLibelle item in engine.Sync.GetSousTypesMaintenance(ref filtre, Entity.TypeMaintenance))
                {
                    // Each option captures its own item, so the chosen sub-type code reaches
                    // PriseEnCompte.
                    openDi.Add(item.Libelle, () => PriseEnCompte(item.Code));
                }
                openDi.Options.Count();
            }
            catch
            {
            }
            finally
            {
                // The sheet is shown even when the lookup throws. In that case it holds only the
                // cancel option.
                UserDialogs.Instance.ActionSheet(openDi);
            }
        }
        
        private async void ShowCauseRefusDialog(string codeStatut, string codeSousStatut)
        {
            await Task.Run(() =>
            {
                // Blocks the worker thread on .Result until the user answers the prompt.
                var reasonDialog = UserDialogs.Instance.PromptAsync(new PromptConfig()
                {
                    OkText = (Trad.valider.UpperFirstChar()),
                    CancelText = (Trad.annuler.UpperFirstChar()),
                    Title = (Trad.cause_refus.UpperFirstChar()),
                    InputType = InputType.Name,
                    Placeholder = (Trad.saisir),
                }).Result;
                // OK with non-blank text stores it as the response, saves it, then applies the
                // refusal status. OK with blank text only shows a toast, so the status stays as it
                // was. Cancel does nothing.
                if (reasonDialog.Ok && !string.IsNullOrWhiteSpace(reasonDialog.Text))
                {
                    Entity.Reponse = reasonDialog.Text;
                    Entity.Save();
                    MajStatutDemandeIntervention(codeStatut, codeSousStatut);
                }
                else if (reasonDialog.Ok)
                {
                    UserDialogs.Instance.Toast(Trad.cause_refus_obligatoire.UpperFirstChar());
                }
            });
        }

        private void PriseEnCompte(string codeSousType = "")
        {
            // A non-empty sub-type code is looked up offline with the filter value set to the code
            // followed by "!". It is saved on the entity only when a match exists.
            if (!string.IsNullOrEmpty(codeSousType))
            {
                Filtre filtre = new Filtre(nameof(CodeLibelle));
                filtre.AddFiltreAttribute(nameof(CodeLibelle.Code), codeSousType + "!");
                CodeLibelle sousType = DataManager.Offline.GetObjects<CodeLibelle>(filtre).FirstOrDefault();
                if (sousType != null)
                {
                    Entity.SousTypeMaintenance = sousType;
                    Entity.Save();
                }
            }
            //Création automatique d'une nouvelle intervention après la prise en compte de la DI si paramétré
            if (ConfigurationManagerAccess.Manager.GetBoolValue("synchro.intervention.saisieLibre"))
            {
                // In this mode the request is marked as taken into account locally. An
                // intervention is then created if the Parametre record defines StatutCreationITV;
                // otherwise the view is refreshed.
                StatutDIPriseEnCompte();
                Parametre parametre = DataManager.Offline.GetObject<Parametre>(new Filtre(nameof(Parametre)));
                if (parametre?.StatutCreationITV != null)
                    InterventionUtils.Create(Entity);
                else
                    RefreshView();
            }
            else
            {
                UserDialogs.Instance.Toast(Trad.patienter_prise_encompte_demande.UpperFirstChar());
                // Otherwise the status change goes through MajStatutDemandeIntervention, which
                // saves and refreshes. Interventions are then reloaded so the user can be told
                // when a planned one was fetched.
                MajStatutDemandeIntervention(Referentiel.Statuts.DemandeIntervention.CodePriseEnCompte);
                
                DemandeInterventionFactory.Factory.LoadIntervention();
                if (DemandeInterventionFactory.Factory.InterventionData?.Count > 0)
                {
                    UserDialogs.Instance.Toast(Trad.itv_planifiee_recuperee.UpperFirstChar());
                }
            }
        }
        
        private void StatutDIPriseEnCompte()
        {
            Parametre parametre = DataManager.Offline.GetObject<Parametre>(new Filtre(nameof(Parametre)));
            // The sub-status is set only when the Parametre record has both StatutCreationITV and
            // SousStatutDIITVCreee. In the else branch the existing sub-status is kept.
            if (parametre?.StatutCreationITV != null && parametre?.SousStatutDIITVCreee != null)
            {
                Entity.Statut = StatutHelper.GetObject(Referentiel.Statuts.DemandeIntervention.CodePriseEnCompte);
                Entity.SousStatut = parametre.SousStatutDIITVCreee;
            }
            else
            {
                Entity.Statut = StatutHelper.GetObject(Referentiel.Statuts.DemandeIntervention.CodePriseEnCompte);
            }
            
            // Saves only when the entity reports a change. Flag is replaced by a new list holding
            // the single operation creationAutoItvDepuisDI set to false.
            if (Entity.HaveChanged)
            {
                Entity.Flag = new List<OperationParametre>();
                Entity.Flag.AddOperationParametre("creationAutoItvDepuisDI", false);
                Entity.Save();
            }
        }

        private void ContactDemandeur()
        {
            ActionSheetConfig @openDi = new ActionSheetConfig
            {
                Title = Trad.numero_contact_ask.UpperFirstChar(),
                UseBottomSheet = Device.RuntimePlatform != Device.Android,
                Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar()),
            };
            // Relies on NumerosDemandeur having been filled by LoadNumerosDemandeur. With no
            // numbers, an error toast is shown instead of an empty sheet.
            if (NumerosDemandeur.Count > 0)
            {
                foreach (ModelItem item in NumerosDemandeur)
                {
                    // Shows the labelled Title, but dials SubTitle, which holds only the number.
                    @openDi.Add(item.Title, () => AbstractAppManager.Instance.CallNumber(item.SubTitle));
                }

                UserDialogs.Instance.ActionSheet(@openDi);
            }
            else
            {
                Toast.Show(Toast.EBadge.ERROR, Trad.aucun_numero_telephone.UpperFirstChar());
            }
        }
        
        private async Task<bool> LoadNumerosDemandeur()
        {
            // Without a requester id, it returns at once and does not raise the visibility
            // properties.
            if (string.IsNullOrEmpty(Entity?.DemandeurId))
                return true;

            var result = await Task.Run(() =>
            {
                if (NumerosDemandeur != null && Entity?.Demandeur != null)
                {
                    // The list is cleared and refilled in place on a worker thread, with up to
                    // three entries in this order: mobile, office, home. Empty numbers are
                    // skipped.
                    NumerosDemandeur.Clear();
                    if (!string.IsNullOrEmpty(Entity.Demandeur.TelephonePortable))
                    {
                        NumerosDemandeur.Add(new ModelItem()
                        {
                            Title = Trad.portable.UpperFirstChar() + " : " + Entity.Demandeur.TelephonePortable,
                            SubTitle = Entity.Demandeur.TelephonePortable
                        });
                    }
                    if (!string.IsNullOrEmpty(Entity.Demandeur.TelephoneBureau))
                    {
                        NumerosDemandeur.Add(new ModelItem()
                        {
                            Title = Trad.bureau.UpperFirstChar() + " : " + Entity.Demandeur.TelephoneBureau,
                            SubTitle = Entity.Demandeur.TelephoneBureau
                        });
                    }
                    if (!string.IsNullOrEmpty(Entity.Demandeur.TelephoneDomicile))
                    {
                        NumerosDemandeur.Add(new ModelItem()
                        {
                            Title = Trad.domicile.UpperFirstChar() + " : " + Entity.Demandeur.TelephoneDomicile,
                            SubTitle = Entity.Demandeur.TelephoneDomicile
                        });
                    }
                }
                return true;
            });
            // Raised after the worker finishes so the view reads the rebuilt list.
            RaisePropertyChange(nameof(IsDemandeurVisible));
            RaisePropertyChange(nameof(DemandeurNomComplet));
            return result;
        }
        
        private async void LoadBlocParc()
        {
            if (Entity?.Parc != null)
            {
                // The icon is awaited first, and the label and visibility are set after it.
                ImageSource image = await ParcUtils.GetIconeParc(Entity.Parc);
                IconeParc = image;
                // Shows the label alone, or "Libelle (Appellation)" when an appellation exists.
                // For example, "Pump" with appellation "P1" gives "Pump (P1)".
                LibelleParc = string.IsNullOrEmpty(Entity.Parc?.Appellation)
                    ? Entity.Parc?.Libelle
                    : $"{Entity.Parc.Libelle} ({Entity.Parc.Appellation})";
                // The asset block is hidden when the resulting label is null or empty.
                IsBlocParcVisible = !string.IsNullOrEmpty(LibelleParc);
                // The stop alert depends on the asset, so it is recomputed now that the asset
                // block has loaded.
                RaisePropertyChange(nameof(AlerteArretParc));
            }
            else
            {
                IsBlocParcVisible = false;
            }
        }

        private void LoadStatus()
        {
            // Entity must be set. The list is replaced with the statuses the factory allows for
            // this entity.
            DataSourceStatutsDemandeIntervention.Clear();

            DataSourceStatutsDemandeIntervention =
                new List<ModelItem>(DemandeInterventionFactory.Factory.LoadStatusDemandeIntervention(Entity));

            // A created or sent request may only move to sent or to-be-validated. Every other
            // status the factory returned is filtered out.
            if (Entity.StatutId == Referentiel.Statuts.DemandeIntervention.CodeCreee || Entity.StatutId == Referentiel.Statuts.DemandeIntervention.CodeEnvoyee)
            {
                DataSourceStatutsDemandeIntervention = DataSourceStatutsDemandeIntervention.Where(x => x.Id == Referentiel.Statuts.DemandeIntervention.CodeEnvoyee || x.Id == Referentiel.Statuts.DemandeIntervention.CodeAValider).ToList();
            }

            DataSourceStatutsDemandeInterventionEmpty = DataSourceStatutsDemandeIntervention.Count == 0;
            // The status label and colours are raised here because LoadStatus is what runs after a
            // reload.
            RaisePropertyChange(nameof(this.StatutDemandeIntervention));
            RaisePropertyChange(nameof(this.ColorStatut));
            RaisePropertyChange(nameof(this.ColorTextStatut));
        }

        private void ShowDemandeInterventionDialog()
        {
            // Reloads the allowed statuses each time the sheet opens. When none remain, the sheet
            // is not shown.
            LoadStatus();

            if (DataSourceStatutsDemandeIntervention.Count == 0) return;

            var openDi = new ActionSheetConfig
            {
                Title = Trad.demande_intervention.UpperFirstChar(),
                Message = Trad.select_statut_demande_intervention.UpperFirstChar(),
                UseBottomSheet = Device.RuntimePlatform != Device.Android,
                Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar())
            };

            try
            {
                openDi.Options.Clear();
                foreach (ModelItem item in DataSourceStatutsDemandeIntervention)
                {
                    // Each option captures its own item and passes it on to
                    // ChangeDemandeInterventionStatus.
                    openDi.Add(item.Title, () => ChangeDemandeInterventionStatus(item));
                }
                openDi.Options.Count();
            }
            finally
            {
                UserDialogs.Instance.ActionSheet(openDi);
            }
        }

        private bool MajStatutDemandeIntervention(string codeStatut = "", string codeSousStatut = "")
        {
            // With no code, this falls back to Referentiel.Statuts.Intervention.ObjEnCours. With
            // no sub-status code, the sub-status is set to null, which clears any previous one.
            Statut status = Referentiel.Statuts.Intervention.ObjEnCours;
            if (!string.IsNullOrEmpty(codeStatut))
            {
                status = DomainObjectFactory.GetObject<Statut>(codeStatut);
            }

            SousStatut sousStatut = null;
            if (!string.IsNullOrEmpty(codeSousStatut))
            {
                sousStatut = DomainObjectFactory.GetObject<SousStatut>(codeSousStatut);
            }

            Entity.Statut = status;
            Entity.SousStatut = sousStatut;

            // Saves only when something changed. After a successful save, the view resyncs and a
            // "statusModified" message carries the new status. The method returns true in every
            // case.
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
            // The chosen item's Statut and SousStatut codes are read from the offline store. An
            // empty sub-status code gives null.
            var newStatus = DataManager.Offline.GetObject<Statut>(nameof(Statut), statusChosen.Statut);
            SousStatut sousStatut = string.IsNullOrEmpty(statusChosen.SousStatut)
                ? null
                : DataManager.Offline.GetObject<SousStatut>(nameof(SousStatut), statusChosen.SousStatut);

            if (newStatus == null) return;
            // Each special status needs the personnalisation right "droit.statut." followed by its
            // code. For example, choosing sent requires the right built from CodeEnvoyee, and
            // without it nothing changes.
            if (newStatus.Id == Referentiel.Statuts.DemandeIntervention.CodeEnvoyee && ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.statut." + Referentiel.Statuts.DemandeIntervention.CodeEnvoyee))
            {
                MajStatutDemandeIntervention(newStatus.Code, sousStatut?.Code ?? string.Empty);
            }
            else if (newStatus.Id == Referentiel.Statuts.DemandeIntervention.CodePriseEnCompte && ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.statut." + Referentiel.Statuts.DemandeIntervention.CodePriseEnCompte))
            {
                // Taking the request into account first asks for a maintenance sub-type when the
                // factory marks one as required.
                if (DemandeInterventionFactory.Factory.IsSousTypeMaintenanceObligatoire(Entity))
                    ShowSousTypeDialog();
                else
                    PriseEnCompte();
            }
                
            else if (newStatus.Id == Referentiel.Statuts.DemandeIntervention.CodeRefusee && ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.statut." + Referentiel.Statuts.DemandeIntervention.CodeRefusee))
            {
                // Refusing needs a response. When Entity.Reponse is empty, the cause prompt must
                // succeed before the status changes.
                if (string.IsNullOrEmpty(Entity.Reponse))
                    ShowCauseRefusDialog(newStatus.Code, sousStatut?.Code ?? string.Empty);
                else
                    MajStatutDemandeIntervention(newStatus.Code, sousStatut?.Code ?? string.Empty);
            }
            else
            {
                // Any other status is applied only when the right "droit.statut." plus its Id is
                // set.
                if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.statut." + newStatus.Id))
                    MajStatutDemandeIntervention(newStatus.Code, sousStatut?.Code ?? string.Empty);
            }
            IsLoading = false;
        }

        private async void LoadInterventions()
        {
            await Task.Run(() =>
            {
                List<Intervention> interventions = new List<Intervention>();
                // Loads the interventions through the factory on a worker thread, then reads its
                // InterventionData.
                DemandeInterventionFactory.Factory.GetDataSource(() => DemandeInterventionFactory.Factory.LoadIntervention(),
                    true, false, false, true);

                interventions = DemandeInterventionFactory.Factory.InterventionData;
                
                // Only interventions without a Mere become rows, shown in Recap mode.
                List<ListInterventionModel> temp =
                    new List<ListInterventionModel>(interventions.Where(x => x.Mere == null)
                        .Select(itv => new ListInterventionModel(new InterventionModel(itv),
                            EModeListIntervention.Recap)).ToList());

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // DataSourceEmpty counts every intervention, including the ones that have a
                    // Mere.
                    DataSourceEmpty = interventions.Count() <= 0;
                    DataSource = new ObservableCollectionFast<ListInterventionModel>(temp);
                });
            });
        }

        protected void RefreshView()
        {
            // The IsRefreshing guard drops a refresh while another is being started. The finally
            // block resets the flag once the work has been scheduled or the toast shown.
            if (IsRefreshing == false)
            {
                IsRefreshing = true;

                try
                {
                    // No refresh is queued while the sync engine is running. The user gets a toast
                    // instead.
                    if (engine.Sync.Engine.Running == false)
                    {
                        AppManagerAccess.Manager.BackgroundWork(
                            () =>
                            {
                                EvrenixServices.Execute(() =>
                                    SyncDemandeIntervention(DemandeInterventionFactory.Factory.Entity));
                            }, () =>
                            {
                                // After the sync, the request is re-read from the offline store by
                                // its unique id and then re-initialised. Every list and menu is
                                // reloaded, and the edit form, if it exists, is re-initialised
                                // with its complements marked as not loaded.
                                DemandeIntervention temp = DataManager.Offline.GetObject<DemandeIntervention>(nameof(DemandeIntervention),Entity.GetUniqueId());
                                if (temp != null)
                                {
                                    Init(temp, false);
                                    LoadStatusCommand.Execute(null);
                                    LoadBlocParcCommand.Execute(null);
                                    LoadNumerosDemandeurCommand.Execute(null);
                                    LoadInterventionsCommand.Execute(null);
                                    LoadMenuBoutonsContextuelsCommand.Execute(null);
                                    LoadMenuListCommand.Execute(null);
                                    
                                    if (FormEditDemandeInterventionTagViewModel != null)
                                    {
                                        FormEditDemandeInterventionTagViewModel?.Init(temp);
                                        FormEditDemandeInterventionTagViewModel.ComplementsLoaded = false;
                                    }
                                }
                            });
                    }
                    else
                    {
                        UserDialogs.Instance.Toast(Trad.maj_deja_encours.UpperFirstChar());
                    }
                }
                finally
                {
                    IsRefreshing = false;
                }
            }
        }
        
        private void SyncDemandeIntervention(DemandeIntervention di)
        {
            // Filters the sync to this request through IdentifiantId and its unique id.
            Filtre filtre = new Filtre(nameof(DemandeIntervention) );
            filtre.AddFiltreAttribute("IdentifiantId", null, di.GetUniqueId());
            engine.Sync.Engine.SyncDemandesInterventions(filtre, true, true);
            DemandeInterventionFactory.Factory.Persistent = di;
            // OnLine is true only during the intervention and document loads. The finally block
            // puts it back to false even if a load throws.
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
        #endregion methods
    }
}
