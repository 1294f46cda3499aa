/*
 * Drives the detail sheet for one parc element record. Init reads the record from the offline
 * store, refreshes it from the server either in full or for its running state only, passes it to
 * the base class as Entity, and points the shared ParcFactory at it. Each Load… method fills one
 * block of bindable properties: header and tree, picture, running state, address and contacts,
 * instructions, recap buttons, contract, article, and the plus and photo menus. Many of them work
 * off the UI thread and post their property changes back through MainThread. The commands built in
 * the constructor open related lists and forms. RefreshView syncs the record and then runs Init
 * and every loader again, and MessageSubscribe is undone by MessageUnsubscribe, which Back calls.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using core;
using evrenix.mobility.Touch.ViewForms;
using Resources = evrenix.mobility.Touch.ViewForms.Resources;
using evrenix.mobility.Touch.ViewModels.Article;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention.FormDemandeIntervention;
using evrenix.mobility.Touch.ViewModels.Document;
using evrenix.mobility.Touch.ViewModels.Intervention;
using evrenix.mobility.Touch.ViewModels.Parc.FormParc;
using evrenix.mobility.Touch.ViewModels.Personne;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
#pragma warning disable 618

namespace evrenix.mobility.Touch.ViewModels.Parc
{
    /// <summary>
    /// Fiche parc view model.
    /// </summary>
    public class FicheParcViewModel : EntityViewModel<dao.ElementParc>
    {
        #region Accessors

        /// <summary>
        /// Backs ModelParc. Within this class it is only read, by LoadDeplacementParc, through a
        /// null-conditional access, so an unset value hides the move block instead of throwing.
        /// </summary>
        private FicheParcModel _modelParc;

        public FicheParcModel ModelParc
        {
            get => _modelParc;
            set
            {
                SetProperty(ref _modelParc, value);
            }
        }

        private FormEditParcViewModel _formParcViewModel;
        /// <summary>
        /// The setter is private. LoadFormulaireParc builds the form off the UI thread and assigns
        /// it through MainThread, Init builds it only while it is null, and RefreshView
        /// re-initialises the existing instance with the synced record.
        /// </summary>
        public FormEditParcViewModel FormParcViewModel { get => _formParcViewModel; private set => SetProperty(ref _formParcViewModel, value); }

        private bool _contextualMenuIsOpen;
        /// <summary>
        /// One of the three flags that MenuIsOpen combines. Its setter raises only its own change,
        /// so HideMenu raises MenuIsOpen by hand after clearing it.
        /// </summary>
        public bool ContextualMenuIsOpen
        {
            get
            {
                return _contextualMenuIsOpen;
            }
            set
            {
                SetProperty(ref _contextualMenuIsOpen, value);
            }
        }

        public ObservableCollectionFast<ModelCommand> ListMenu
        {
            get => _listMenu;
            set => SetProperty(ref _listMenu, value);
        }

        public ObservableCollectionFast<ModelCommand> ListBoutonsContextuels
        {
            get => _listBoutonsContextuels;
            set => SetProperty(ref _listBoutonsContextuels, value);
        }

        /// <summary>
        /// LoadMenuBoutonsContextuels replaces this collection as a whole with the take-photo and
        /// pick-from-library actions. It does not add items to the existing instance.
        /// </summary>
        public ObservableCollectionFast<ModelCommand> MenuContextualPhotoSource
        {
            get => _menuContextualPhotosSource;
            set => SetProperty(ref _menuContextualPhotosSource, value);
        }

        /// <summary>
        /// LoadMenuBoutonsContextuels replaces this collection as a whole on the main thread.
        /// ShowPlusButtonMenu then reads it to decide whether the plus button appears.
        /// </summary>
        public ObservableCollectionFast<ModelCommand> MenuContextualPlusSource
        {
            get => _menuContextualPlusSource;
            set
            {
                SetProperty(ref _menuContextualPlusSource, value);
            }
        }

        /// <summary>
        /// Unlike the menus, this collection is edited in place by LoadRecapButtons. Each button is
        /// found again by its Tag string, with an exact, case-sensitive Equals. The tags are
        /// "DEMANDE", "PANIER", "HISTORIQUE", "RELEVES", "DOCUMENTS" and "Devis", so changing a tag
        /// in one place breaks its later removal.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ModelCommand> RecapButtonsList
        {
            get => _recapButtonsList;
            set => SetProperty(ref _recapButtonsList, value);
        }

        /// <summary>
        /// Each flag matches one tagged recap button. It is set to true inside the main-thread
        /// callback that inserts the button and set back to false inside the callback that removes
        /// it, so it follows what is actually in RecapButtonsList.
        /// </summary>
        private bool _demandsAdded = false;
        private bool _basketAdded = false;
        private bool _historyAdded = false;
        private bool _metersAdded = false;
        private bool _documentsAdded = false;
        private bool _devisAdded = false;
        /// <summary>
        /// The recap list starts empty, so the first inserts at slots 1 to 6 fall into the catch
        /// and are appended. The final order then depends on which buttons qualify and on the order
        /// of the callbacks.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ModelCommand> _recapButtonsList = new System.Collections.ObjectModel.ObservableCollection<ModelCommand>();

        /// <summary>
        /// The initial value 0 converts implicitly to an absolute GridLength of zero, so the
        /// itinerary column takes no space until IsItineraryVisible switches it to Star.
        /// </summary>
        private Xamarin.Forms.GridLength _itineraryGridLength = 0;
        public Xamarin.Forms.GridLength ItineraryGridLength
        {
            get => _itineraryGridLength;
            set => SetProperty(ref _itineraryGridLength, value);
        }

        /// <summary>
        /// Zero-width at first, this column widens to Star only through the IsSaveGPSVisible
        /// setter, when that flag actually changes.
        /// </summary>
        private Xamarin.Forms.GridLength _saveGPSGridLength = 0;
        public Xamarin.Forms.GridLength SaveGPSGridLength
        {
            get => _saveGPSGridLength;
            set => SetProperty(ref _saveGPSGridLength, value);
        }

        /// <summary>
        /// LoadBlocAdresse sets this column to Star only when the responsible person is visible
        /// after the phone numbers load. Otherwise it stays at zero.
        /// </summary>
        private Xamarin.Forms.GridLength _contactGridLength = 0;
        public Xamarin.Forms.GridLength ContactGridLength
        {
            get => _contactGridLength;
            set => SetProperty(ref _contactGridLength, value);
        }

        /// <summary>
        /// Init copies its isNew argument here, and RefreshArboLogistique passes it to every
        /// breadcrumb item as CurrentParcIsNew.
        /// </summary>
        private bool _isNew = false;
        /// <summary>
        /// Starts as true so that the first LoadBlocParc builds the tree. RefreshArboLogistique
        /// clears it after a build, and the refresh_ELEMENT_PARC message or RefreshView sets it
        /// again.
        /// </summary>
        private bool _arboLogistiqueNeedRefresh = true;

        private bool _menuPhotoIsOpen = false;
        private bool _menuPlusIsOpen = false;
        private bool _menuVisible = false;
        private bool _menuButtonIsVisible = true;
        private bool _menuRefreshIsVisible = true;
        private bool _menuQRCodeIsVisible = true;
        private bool _scanButtonVisible = false;
        private bool _plusButtonVisible = false;
        private bool _editButtonVisible = false;
        private bool _editTextVisible = false;

        private ObservableCollectionFast<ModelCommand> _menuContextualPhotosSource = new ObservableCollectionFast<ModelCommand>();
        private ObservableCollectionFast<ModelCommand> _menuContextualPlusSource = new ObservableCollectionFast<ModelCommand>();
        private ObservableCollectionFast<ModelCommand> _listBoutonsContextuels = new ObservableCollectionFast<ModelCommand>();
        private ObservableCollectionFast<ModelCommand> _listMenu = new ObservableCollectionFast<ModelCommand>();

        /// <summary>
        /// Opening this menu closes the plus menu first. The MenuPlusIsOpen setter does the same in
        /// the other direction, so at most one of the two stays open. Each setter only forces the
        /// other to false, and a false value does not write back, so the two setters cannot
        /// recurse.
        /// </summary>
        public bool MenuVisible
        {
            get => _menuVisible;
            set
            {
                if (value)
                {
                    MenuPlusIsOpen = false;
                }
                SetProperty(ref _menuVisible, value);
            }
        }

        public bool MenuButtonIsVisible
        {
            get => _menuButtonIsVisible;
            set
            {
                SetProperty(ref _menuButtonIsVisible, value);
            }
        }

        public bool MenuRefreshIsVisible
        {
            get => _menuRefreshIsVisible;
            set
            {
                SetProperty(ref _menuRefreshIsVisible, value);
            }
        }

        public bool MenuQRCodeIsVisible
        {
            get => _menuQRCodeIsVisible;
            set
            {
                SetProperty(ref _menuQRCodeIsVisible, value);
            }
        }

        public bool MenuPhotoIsOpen
        {
            get => _menuPhotoIsOpen;
            set
            {
                SetProperty(ref _menuPhotoIsOpen, value);
            }
        }

        /// <summary>
        /// Besides its own field, the setter copies the value into the base IsMenuOpen and raises
        /// MenuIsOpen, because MenuIsOpen is computed and would not notify by itself.
        /// </summary>
        public bool MenuPlusIsOpen
        {
            get => _menuPlusIsOpen;
            set
            {
                if (value)
                {
                    MenuVisible = false;
                }

                SetProperty(ref _menuPlusIsOpen, value);
                IsMenuOpen = value;
                RaisePropertyChange("MenuIsOpen");
            }
        }

        /// <summary>
        /// These are plain auto-properties that raise no change notification, so a binding sees a
        /// new value only when it reads the property again.
        /// </summary>
        public bool EditModeIsOpen { get; set; }
        public bool FormEditParcAccueilActive { get; set; }
        public bool FormEditAccesActive { get; set; }
        public bool FormEditContactsActive { get; set; }
        public bool FormEditConsignesActive { get; set; }
        public bool FormEditHorairesActive { get; set; }

        /// <summary>
        /// This value has no backing field and is rebuilt from the three open flags on each read.
        /// Change notifications for it are raised by hand in the MenuPlusIsOpen setter and in
        /// HideMenu.
        /// </summary>
        public bool MenuIsOpen
        {
            get
            {
                return MenuPlusIsOpen || MenuVisible || ContextualMenuIsOpen;
            }
        }

        public bool ScanButtonVisible
        {
            get => _scanButtonVisible;
            set => SetProperty(ref _scanButtonVisible, value);
        }

        public bool PlusButtonVisible
        {
            get => _plusButtonVisible;
            set => SetProperty(ref _plusButtonVisible, value);
        }

        public bool EditButtonVisible
        {
            get => _editButtonVisible;
            set => SetProperty(ref _editButtonVisible, value);
        }

        public bool EditTextVisible
        {
            get => _editTextVisible;
            set => SetProperty(ref _editTextVisible, value);
        }

        /// <summary>
        /// The comparison is strict and is evaluated on every read, so a back office exactly at
        /// BO_EDITION_ILLUSTRATION_PARC_VERSION does not yet allow illustration editing.
        /// </summary>
        public bool IsVersionBOSuffisante => service.EvrenixServices.VersionEvrenix > engine.Sync.BO_EDITION_ILLUSTRATION_PARC_VERSION;

        private bool _isParcCreationVisible = false;
        public bool IsParcCreationVisible
        {
            get => _isParcCreationVisible;
            set => SetProperty(ref _isParcCreationVisible, value);
        }

        private string _couleurEtatParc;
        public string CouleurEtatParc
        {
            get => _couleurEtatParc;
            set => SetProperty(ref _couleurEtatParc, value);
        }

        private string _labelEtatParc;
        public string LabelEtatParc
        {
            get => _labelEtatParc;
            set => SetProperty(ref _labelEtatParc, value);
        }

        private string _labelPickerEtatParc;
        public string LabelPickerEtatParc
        {
            get => _labelPickerEtatParc;
            set => SetProperty(ref _labelPickerEtatParc, value);
        }

        private bool _isEtatParcVisible
;
        /// <summary>
        /// Only LoadMarcheArret sets this, and only when a state date exists. It is not reset on a
        /// reload without a state.
        /// </summary>
        public bool IsEtatParcVisible
        {
            get => _isEtatParcVisible;
            set => SetProperty(ref _isEtatParcVisible, value);
        }

        private bool _isImageParcVisible = false;
        public bool IsImageParcVisible
        {
            get => _isImageParcVisible;
            set => SetProperty(ref _isImageParcVisible, value);
        }

        private ImageSource _imageParc = null;
        public ImageSource ImageParc
        {
            get => _imageParc;
            set => SetProperty(ref _imageParc, value);
        }

        /// <summary>
        /// A plain property holding the path that ParcUtils.GetImageParc returned in LoadImageParc.
        /// OpenImageParc passes it to the launcher, and it raises no change notification.
        /// </summary>
        public string ImageParcPath { get; set; }

        private bool _isImageParcLoading = false;
        public bool IsImageParcLoading
        {
            get => _isImageParcLoading;
            set => SetProperty(ref _isImageParcLoading, value);
        }

        private ImageSource _iconeParc = null;
        public ImageSource IconeParc
        {
            get => _iconeParc;
            set => SetProperty(ref _iconeParc, value);
        }

        private string _libelleParc = string.Empty;
        public string LibelleParc
        {
            get => _libelleParc;
            set => SetProperty(ref _libelleParc, value);
        }

        private bool _isBlocParcVisible = false;
        public bool IsBlocParcVisible
        {
            get => _isBlocParcVisible;
            set { SetProperty(ref _isBlocParcVisible, value); }
        }

        /// <summary>
        /// This is a plain List, so the tree updates only when RefreshArboLogistique assigns a new
        /// list on the main thread. Adding items to the current instance would not refresh the
        /// binding.
        /// </summary>
        private List<ArborescenceParcViewModel> _arboLogistiqueDataSource = new();
        public List<ArborescenceParcViewModel> ArboLogistiqueDataSource
        {
            get => _arboLogistiqueDataSource;
            set => SetProperty(ref _arboLogistiqueDataSource, value);
        }

        private List<string> _arboGeographique = new List<string>();
        public List<string> ArboGeographique
        {
            get => _arboGeographique;
            set => SetProperty(ref _arboGeographique, value);
        }


        private bool _visibleDeplacementParc;

        /// <summary>
        /// Set by LoadDeplacementParc from the "0000" suffix of the code. The same suffix is
        /// written by DeplacementPhysiqueEquipement onto a moved record.
        /// </summary>
        public bool IsDeplacementParcVisible
        {
            get => _visibleDeplacementParc;
            set
            {
                SetProperty(ref _visibleDeplacementParc, value);
            }
        }

        private void LoadDeplacementParc()
        {
            // Only records whose CodeParc ends with "0000" show the move block; a null ModelParc
            // yields false.
            IsDeplacementParcVisible = ModelParc?.CodeParc.EndsWith("0000") ?? false;
        }

        /// <summary>
        /// Init calls this right after base.Init, and RefreshView runs it again through its
        /// command. ShowPlusButtonMenu reads the resulting IsParcCreationVisible.
        /// </summary>
        private void LoadParcCreation()
        {
            // A record that exists but has no CodeParc yet is treated as one still to be created.
            IsParcCreationVisible = Entity != null && Entity.CodeParc == null;
        }

        /// <summary>
        /// LoadMenuBoutonsContextuels calls this inside its main-thread callback, after the new
        /// plus menu has been swapped in, so the Any() check sees the new list.
        /// </summary>
        private void ShowPlusButtonMenu()
        {
            // The plus button is shown only when there is something to offer; it is never hidden
            // again here, so a later empty menu leaves it visible.
            if (IsParcCreationVisible || MenuContextualPlusSource.Any())
            {
                PlusButtonVisible = true;
            }
        }

        /// <summary>
        /// LoadImageParc calls this with the stored image path, and AjouterPhoto calls it with the
        /// newly chosen file. For example, with a sufficient version, registration allowed and url
        /// "a.jpeg", the result is EditTextVisible false and EditButtonVisible true. With
        /// registration refused, both are false whatever the url.
        /// </summary>
        public void ShowEditIllustrationButtons(string url)
        {
            // Illustration editing depends on the back-office version being above
            // BO_EDITION_ILLUSTRATION_PARC_VERSION; below it, both flags keep their previous
            // values.
            if (IsVersionBOSuffisante)
            {
                // The "add" text shows only while there is no picture; with a picture, the edit
                // button alone remains.
                if (url is not null && !string.IsNullOrEmpty(url))
                {
                    EditTextVisible = false;
                }
                else
                {
                    EditTextVisible = true;
                }

                if (IsRegistrationAllowed)
                {
                    EditButtonVisible = true;
                }
                else
                {
                    EditButtonVisible = false;
                    EditTextVisible = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Runs synchronously through LoadMarcheArretCommand, and MarcheArret runs it again after a
        /// successful change. For example, TauxMarche 0.5 with a recorded date gives the Jade2
        /// colour, the factory's running label and the picker word for running.
        /// </summary>
        private void LoadMarcheArret()
        {
            // The running/stopped block is driven entirely by this setting; when it is off, colour
            // and labels keep their previous values.
            if (!core.ConfigurationManagerAccess.Manager.GetBoolValue("affichage.intervention.action.marcheArret"))
                return;

            // Neutral values are written before the state check, so a reload over a record whose
            // state date is unset clears the previous colour and labels.
            CouleurEtatParc = Resources.Colors.Azur1.ToHex();
            LabelEtatParc = "";
            LabelPickerEtatParc = "";
            // DateTauxMarche equal to MinValue means no state has ever been recorded, so the
            // neutral colour and empty labels are kept.
            if (Entity != null && Entity.DateTauxMarche != DateTime.MinValue)
            {
                // TauxMarche 0 means stopped; any other value, including a partial rate, is shown
                // as running.
                CouleurEtatParc = Entity.TauxMarche == 0 ? Resources.Colors.Candy2.ToHex() : Resources.Colors.Jade2.ToHex();
                LabelEtatParc = Entity.TauxMarche == 0 ? dao.ParcFactory.Factory.GetLibelleParcArret(Entity) : dao.ParcFactory.Factory.GetLibelleParcMarche(Entity);
                LabelPickerEtatParc = Entity.TauxMarche == 0 ? Trad.arret.UpperFirstChar() : Trad.marche.UpperFirstChar();
                // Visibility follows the factory label, not the rate, so an empty label from
                // ParcUtils hides the block even when a state is recorded.
                IsEtatParcVisible = !string.IsNullOrEmpty(LabelEtatParc);
            }
        }

        /// <summary>
        /// Fills the header: the type icon, the label with its appellation, the logistic tree and
        /// the location, then shows the block. For example, Libelle "Pompe" with Appellation "P1"
        /// gives "Pompe (P1)", and an empty Appellation gives "Pompe" alone.
        /// </summary>
        private async Task LoadBlocParc()
        {
            try
            {
                // A failure to load the icon is ignored so that the label and tree below still
                // load.
                var executeTask = ParcUtils.GetIconeParc(Entity);

                // WhenAll over a single task works like a plain await, and Result then reads an
                // already completed task without blocking. Any exception from GetIconeParc comes
                // out at the await and lands in the empty catch.
                await Task.WhenAll(executeTask);

                var image = executeTask.Result;

                MainThread.BeginInvokeOnMainThread(() => IconeParc = image);
            }
            catch { }

            MainThread.BeginInvokeOnMainThread(() => 
            {
                // This lambda runs later on the main thread, so LibelleParc is not set yet when
                // the tree and location loads below begin.
                LibelleParc = string.IsNullOrEmpty(Entity.Appellation) ? Entity.Libelle : $"{Entity.Libelle} ({Entity.Appellation})";
            });

            // Tree and location are awaited one after the other, before the block is shown.
            _ = await LoadArboLogistique();
            _ = await LoadLocalisation();
            // The half-second delay lets the main-thread label assignment above run before
            // LibelleParc is read for visibility.
            await Task.Delay(500);
            // The block is shown only when a label exists. An entity with neither Libelle nor
            // Appellation keeps the whole block hidden.
            MainThread.BeginInvokeOnMainThread(() => IsBlocParcVisible = !string.IsNullOrEmpty(LibelleParc));
        }

        /// <summary>
        /// Each section follows the same pattern. It checks whether related data exists, either
        /// offline through Has with a limit of 1 (at least one row) or online through GetCount, and
        /// then adds the tagged button once, or removes it if it is present and the data is gone.
        /// Because of the || order, the online count is queried only when the offline store has
        /// nothing.
        /// </summary>
        private async Task LoadRecapButtons()
        {
            try
            {
                // Counts are read off the UI thread; every change to RecapButtonsList is posted
                // back to the main thread.
                await Task.Run(() =>
                {
                    // The flag is set from the worker thread inside Task.Run, and the finally
                    // block below clears it.
                    IsBackgroundLoading = true;

                    //DI
                    if (core.ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.di.afficher", true) && (data.DataManager.Offline.Has(dao.ParcFactory.Factory.FiltreDemandeIntervention, 1) || data.DataManager.Online.GetCount(dao.ParcFactory.Factory.FiltreDemandeIntervention) > 0))
                    {
                        // The _xxxAdded flags prevent a second insert when this runs again, for
                        // example after a refresh.
                        if (!_demandsAdded)
                        {
                            // The command is built on the worker thread, while the insert and the
                            // flag change are posted together so that they happen on the main
                            // thread.
                            ModelCommand demandsCommand = new ModelCommand
                            {
                                Title = Trad.demandes.UpperFirstChar(),
                                Command = OpenDemandesInterventionCommand,
                                Icone = Extensions.FileImageExtension.Convert("liste_di.png"),
                                Tag = "DEMANDE"
                            };

                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    // Target slots are 1 to 6; while earlier buttons are missing,
                                    // the index can be past the end and the button is appended
                                    // instead.
                                    RecapButtonsList.Insert(1, demandsCommand);
                                }
                                catch (ArgumentOutOfRangeException)
                                {
                                    RecapButtonsList.Add(demandsCommand);
                                }

                                _demandsAdded = true;
                            });
                        }
                    }
                    else if (RecapButtonsList.ToList().Where(x => x.Tag.Equals("DEMANDE")).FirstOrDefault() is ModelCommand item)
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            RecapButtonsList.Remove(item);
                            _demandsAdded = false;
                        });
                    }

                    //PANIER
                    if (engine.Sync.IsSyncPanierAllow() && Entity?.TypeElementParc?.Code != data.Referentiel.CodeLibelles.TypeElementParc.CodeSurAdresse &&
                        (data.DataManager.Offline.Has(dao.ParcFactory.Factory.ConstruireFiltrePanier(Entity), 1) || data.DataManager.Online.GetCount(dao.ParcFactory.Factory.FiltrePanier) > 0))
                    {
                        if (!_basketAdded)
                        {
                            ModelCommand basketCommand = new ModelCommand
                            {
                                Title = Trad.panier_itvs.UpperFirstChar(),
                                Command = OpenPanierInterventionsCommand,
                                Icone = Extensions.FileImageExtension.Convert("panier.png"),
                                Tag = "PANIER"
                            };

                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    // Target slot 2, just after the demands button. Like the other
                                    // inserts, it falls back to Add when the list is too short.
                                    RecapButtonsList.Insert(2, basketCommand);
                                }
                                catch (ArgumentOutOfRangeException)
                                {
                                    RecapButtonsList.Add(basketCommand);
                                }

                                _basketAdded = true;
                            });
                        }
                    }
                    else if (RecapButtonsList.ToList().Where(x => x.Tag.Equals("PANIER")).FirstOrDefault() is ModelCommand item)
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            RecapButtonsList.Remove(item);
                            _basketAdded = false;
                        });
                    }

                    //Historique
                    if (engine.Sync.IsSyncHistoriqueAllow() && Entity?.TypeElementParc?.Code != data.Referentiel.CodeLibelles.TypeElementParc.CodeSurAdresse &&
                        (data.DataManager.Offline.Has(dao.ParcFactory.Factory.ConstruireFiltreHistorique(Entity), 1) || data.DataManager.Online.GetCount(dao.ParcFactory.Factory.FiltreHistorique) > 0))
                    {
                        if (!_historyAdded)
                        {
                            ModelCommand historyCommand = new ModelCommand
                            {
                                Title = Trad.historique_interventions.UpperFirstChar(),
                                Command = OpenHistoriqueInterventionsCommand,
                                Icone = Extensions.FileImageExtension.Convert("historique.png"),
                                Tag = "HISTORIQUE"
                            };

                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    // Target slot 3. On a short list the button is appended, so
                                    // its final position depends on which buttons were added
                                    // before it.
                                    RecapButtonsList.Insert(3, historyCommand);
                                }
                                catch (ArgumentOutOfRangeException)
                                {
                                    RecapButtonsList.Add(historyCommand);
                                }

                                _historyAdded = true;
                            });
                        }
                    }
                    else if (RecapButtonsList.ToList().Where(x => x.Tag.Equals("HISTORIQUE")).FirstOrDefault() is ModelCommand item)
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            RecapButtonsList.Remove(item);
                            _historyAdded = false;
                        });
                    }

                    //Devis
                    if (core.ConfigurationManagerAccess.Manager.GetBoolValue("synchro.devis.actif"))
                    {
                        if (data.DataManager.Offline.Has(dao.ParcFactory.Factory.FiltreDevis, 1) || data.DataManager.Online.GetCount(dao.ParcFactory.Factory.FiltreDevis) > 0)
                        {
                            if (!_devisAdded)
                            {
                                ModelCommand devisCommand = new ModelCommand
                                {
                                    Title = Trad.devis.UpperFirstChar(),
                                    Command = OpenDevisCommand,
                                    Icone = Extensions.FileImageExtension.Convert("devis_bleu_old.png"),
                                    Tag = "Devis"
                                };

                                MainThread.BeginInvokeOnMainThread(() =>
                                {
                                    try
                                    {
                                        // Slot 6 is the highest target. It is reached only when
                                        // six buttons already precede it, and otherwise the button
                                        // is appended.
                                        RecapButtonsList.Insert(6, devisCommand);
                                    }
                                    catch (ArgumentOutOfRangeException)
                                    {
                                        RecapButtonsList.Add(devisCommand);
                                    }

                                    _devisAdded = true;
                                });
                            }
                        }
                        else if (RecapButtonsList.ToList().Where(x => x.Tag.Equals("Devis")).FirstOrDefault() is ModelCommand item)
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                RecapButtonsList.Remove(item);
                                _devisAdded = false;
                            });
                        }
                    }

                    //DOCUMENTS
                    if (data.DataManager.Offline.Has(dao.ParcFactory.Factory.FiltreDocuments, 1) || data.DataManager.Online.GetCount(dao.ParcFactory.Factory.FiltreDocuments) > 0)
                    {
                        if (!_documentsAdded)
                        {
                            ModelCommand documentsCommand = new ModelCommand
                            {
                                Title = Trad.documents.UpperFirstChar(),
                                Command = OpenDocumentsCommand,
                                Icone = Extensions.FileImageExtension.Convert("documents.png"),
                                Tag = "DOCUMENTS"
                            };

                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    // Target slot 5, before the quote button's slot 6.
                                    RecapButtonsList.Insert(5, documentsCommand);
                                }
                                catch (ArgumentOutOfRangeException)
                                {
                                    RecapButtonsList.Add(documentsCommand);
                                }

                                _documentsAdded = true;
                            });
                        }
                    }
                    else if (RecapButtonsList.ToList().Where(x => x.Tag.Equals("DOCUMENTS")).FirstOrDefault() is ModelCommand item)
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            RecapButtonsList.Remove(item);
                            _documentsAdded = false;
                        });
                    }

                    //RELEVES
                    int nbCompteurs = data.DataManager.Offline.GetCount(dao.ParcFactory.Factory.FiltreCompteurs);
                    int nbReleves = data.DataManager.Offline.GetCount(dao.ParcFactory.Factory.FiltreRelevesLibres);
                    if (nbCompteurs + nbReleves > 0 || (service.EvrenixServices.CanConnect && (data.DataManager.Online.GetCount(dao.ParcFactory.Factory.FiltreCompteurs) > 0 || (engine.Sync.Engine.GestionReleveLibre && data.DataManager.Online.GetCount(dao.ParcFactory.Factory.FiltreRelevesLibres) > 0))))
                    {
                        if (!_metersAdded)
                        {
                            ModelCommand metersCommand = new ModelCommand
                            {
                                Title = Trad.compteurs.UpperFirstChar(),
                                Command = OpenCompteursCommand,
                                Icone = Extensions.FileImageExtension.Convert("compteurBleu.png"),
                                Tag = "RELEVES"
                            };
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    // Target slot 4, between history at slot 3 and documents at
                                    // slot 5.
                                    RecapButtonsList.Insert(4, metersCommand);
                                }
                                catch (ArgumentOutOfRangeException)
                                {
                                    RecapButtonsList.Add(metersCommand);
                                }

                                _metersAdded = true;
                            });
                        }
                    }
                    else if (RecapButtonsList.ToList().Where(x => x.Tag.Equals("RELEVES")).FirstOrDefault() is ModelCommand item)
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            RecapButtonsList.Remove(item);
                            _metersAdded = false;
                        });
                    }
                });
            }
            catch (Exception e)
            {
                // The error is logged and not rethrown, so the AsyncCommand wrapping this method
                // completes normally. Any buttons already queued before the failure still get
                // inserted.
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Error, "FicheParcVM/LoadRecapButtons", e.Message, e, true);
            }
            finally
            {
                // This runs as soon as the Task.Run body ends, possibly before the queued
                // main-thread inserts have been applied.
                IsBackgroundLoading = false;
            }
        }

        /// <summary>
        /// Fetches the illustration path, updates the edit buttons and shows the picture.
        /// IsImageParcLoading is set true at the start and false at the end, including when the
        /// image was already loaded and nothing is fetched.
        /// </summary>
        private async Task LoadImageParc()
        {
            IsImageParcLoading = true;

            // The picture is fetched only once per view model; a later refresh keeps the image
            // already loaded.
            if (_imageParc is null)
            {
                var executeTask = ParcUtils.GetImageParc(Entity);

                // Awaiting the single task and then reading Result does not block. Unlike in
                // LoadBlocParc, there is no catch here, so a failure ends up in the AsyncCommand
                // that runs this method.
                await Task.WhenAll(executeTask);

                var imageParc = executeTask.Result;
                ImageParcPath = imageParc;
                ShowEditIllustrationButtons(imageParc);
                // With no picture path, the image stays hidden, but the edit buttons are still
                // updated above.
                if (imageParc != null) {
                    // The ImageSource is built from the fetched path on the main thread, and the
                    // visibility flag is set in the same callback, so the picture and its
                    // container appear together.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        ImageParc = ImageSource.FromFile(imageParc);
                        IsImageParcVisible = true;
                    });
                }
            }

            IsImageParcLoading = false;
        }

        /// <summary>
        /// The launcher call is not awaited, so this returns as soon as the viewer open has been
        /// requested.
        /// </summary>
        void OpenImageParc()
        {
            // The viewer is opened only when a picture is displayed; it uses ImageParcPath, not
            // the ImageSource.
            if (ImageParc is null)
                return;

            ViewModelBase.LauncherAppService.OpenFileAsync(ImageParcPath, core.EApplicationContentType.Image, "");
        }
        /// <summary>
        /// The menus are closed before the camera opens. The callback passes a non-empty file path
        /// to AjouterPhoto with the current Entity, and the returned MediaFile is ignored by the
        /// command that calls this method.
        /// </summary>
        private async Task<MediaFile> TakePictureIllustrationParc()
        {
            HideMenu();

            MediaFile file = await CameraService.TakePhoto("Parc", string.Empty, true, (filePath) => {
                if (!string.IsNullOrEmpty(filePath))
                {
                    AjouterPhoto(Entity, filePath);
                }
            });

            return file;
        }

        /// <summary>
        /// Works like TakePictureIllustrationParc, but picks from the photo library. The task is
        /// returned without awaiting it, so the command that calls this method ends before the
        /// picker closes.
        /// </summary>
        private Task<MediaFile> PickPictureIllustrationParc()
        {
            HideMenu();

            return CameraService.PickPhoto(true, (filePath) => {
                if (!string.IsNullOrEmpty(filePath))
                {
                    AjouterPhoto(Entity, filePath);
                }
            });
        }

        /// <summary>
        /// The file is copied into UpdateDirectory/ElementParc as "{Id}_Image.jpeg", so a new photo
        /// replaces the previous one for the same Id. The parc argument only names the file; the
        /// path and bytes are stored on Entity.
        /// </summary>
        public async void AjouterPhoto(dao.ElementParc parc, string filePath, string note = "", bool showMessage = true, bool instantPull = true) {
            // A missing or empty path does nothing at all, so the menu stays open.
            if (!string.IsNullOrEmpty(filePath) && System.IO.File.Exists(filePath)) {
                MainThread.BeginInvokeOnMainThread(() => {
                    // The file is read, copied and saved inside the main-thread callback. HideMenu
                    // and ShowEditIllustrationButtons below run right after the callback is
                    // posted, possibly before the copy exists.
                    byte[] fileContent = System.IO.File.ReadAllBytes(filePath);

                    string path = tools.Tools.Path.Combine(core.AppManagerAccess.Manager.UpdateDirectory, "ElementParc");
                    // For example, parc.Id "42" gives "42_Image.jpeg" under
                    // UpdateDirectory/ElementParc.
                    string pathImage = tools.Tools.Path.Combine(path, parc.Id + "_Image.jpeg");
                    tools.Tools.File.WriteAllBytes(pathImage, fileContent);

                    // The entity keeps both the copied file's path and the raw bytes, and Save
                    // persists them.
                    Entity.ImagePath = pathImage;
                    Entity.Image = fileContent;

                    // The preview changes only if saving succeeds; the copied file is written
                    // either way.
                    if (Entity.Save()) {
                        // The preview is built from the original filePath, not from the copied
                        // pathImage.
                        ImageParc = ImageSource.FromFile(filePath);
                        IsImageParcVisible = true;
                    }

                });

                HideMenu();
                // The chosen file path is not empty, so the add text is hidden and only the edit
                // button state depends on IsRegistrationAllowed.
                ShowEditIllustrationButtons(filePath);
            }
        }

        /// <summary>
        /// Fills the contract block from the entity. For example, in normal mode a contract whose
        /// FinValidite is tomorrow gives a black, visible date. A contract with no end date gives
        /// MinValue, which hides the date row while IsContratVisible stays true.
        /// </summary>
        private void LoadContract()
        {
            // The contract is read from the offline store only when the Id is set and the object
            // is not loaded yet; the loaded object is then kept on the entity.
            if (!string.IsNullOrEmpty(Entity.ContratMaintenanceId) && Entity.ContratMaintenance == null)
            {
                dao.Contrat contrat = data.DataManager.Offline.GetObject<dao.Contrat>("Contrat", Entity.ContratMaintenanceId);

                if (contrat != null)
                    Entity.ContratMaintenance = contrat;
            }

            // Contrat is assigned even when it is null, so IsContratVisible below becomes false
            // for a record without a contract.
            Contrat = Entity.ContratMaintenance;

            // Service mode shows the sales validity end date; otherwise the contract validity end
            // date is used.
            if (service.EvrenixServices.ModeService)
            {
                DateFinContrat = Entity.ContratMaintenance?.FinValiditeVente ?? DateTime.MinValue;
            }
            else
            {
                DateFinContrat = Entity.ContratMaintenance?.FinValidite ?? DateTime.MinValue;
            }

            // An end date equal to now or earlier is shown in red. A missing contract gives
            // MinValue, which is red as well but hidden by the next line.
            CouleurDateFinContrat = DateFinContrat > DateTime.Now ? "Black" : "Red";
            // Dates on or before 1 January 1950 count as unset, so the date row is hidden.
            IsDateContratVisible = DateFinContrat > new DateTime(1950, 1, 1);
            IsContratVisible = Contrat != null;
        }

        /// <summary>
        /// Fills the article label and quantity. When there is neither an Article object nor an
        /// ArticleId, the label and quantity keep their previous values and IsArticleVisible below
        /// hides them.
        /// </summary>
        private void LoadArticle()
        {
            if (Entity.Article != null)
            {
                // The label joins the article Id and the label with a space, for example "A100
                // Filtre".
                ArticleLibelle = $"{Entity.Article.Id} {Entity.Article.Libelle}";
                // "G29" drops trailing zeros from the decimal; for example 2.500 is shown as
                // "2.5".
                ArticleQuantiteInstallee = Entity.QuantiteInstallee.ToString("G29");
            }
            else if (!string.IsNullOrEmpty(Entity.ArticleId))
            {
                // When the article object is not loaded, only its Id is shown.
                ArticleLibelle = Entity.ArticleId;
                ArticleQuantiteInstallee = Entity.QuantiteInstallee.ToString("G29");
            }

            // Visibility depends only on ArticleId, so a loaded Article whose ArticleId is empty
            // stays hidden.
            IsArticleVisible = !string.IsNullOrEmpty(Entity.ArticleId);
            // The installed quantity is hidden only for repairable objects.
            IsQuantiteInstalleeVisible = Entity.TypeElementParc != data.Referentiel.CodeLibelles.TypeElementParc.ObjReparable;
        }

        #region Commands
        /// <summary>
        /// All of these are assigned in the constructor. RefreshView executes the Load… commands
        /// again in a fixed order after a sync.
        /// </summary>
        public ICommand RefreshViewCommand { get; set; }
        public ICommand AfficherQRCodeCommand { get; protected set; }
        public ICommand BackCommand { get; set; }
        public ICommand ScanCommand { get; set; }
        public ICommand OpenImageParcCommand { get; set; }
        public ICommand PickPictureIllustrationParcCommand { get; set; }
        public ICommand TakePictureIllustrationParcCommand { get; set; }
        public ICommand AddFileIllustrationParcCommand { get; set; }
        public ICommand OpenDemandesInterventionCommand { get; set; }
        public ICommand OpenPanierInterventionsCommand { get; set; }
        public ICommand OpenHistoriqueInterventionsCommand { get; set; }
        public ICommand OpenCompteursCommand { get; set; }
        public ICommand OpenDocumentsCommand { get; set; }
        public ICommand OpenDevisCommand { get; set; }
        public ICommand AddNewDemandeInterventionCommand { get; set; }
        public ICommand AddNewInterventionCommand { get; set; }
        public ICommand AddNewInterventionModeleCommand { get; set; }
        public ICommand AddNewSortieArticleCommand { get; set; }
        public ICommand AddNewContactCommand { get; set; }
        public ICommand AddNewDevisCommand { get; set; }
        public ICommand DeclarerParcCommand { get; set; }
        public ICommand DeplacerEquipementCommand { get; set; }
        public ICommand MarcheArretCommand { get; set; }
        public ICommand SheetMarcheArretCommand { get; set; }
        public ICommand ItineraryCommand { get; set; }
        public ICommand SaveGPSCommand { get; set; }
        public ICommand ContactResponsableCommand { get; set; }
        public ICommand ContactUsagerCommand { get; set; }
        public ICommand OpenContactCommand { get; set; }

        public ICommand LoadRecapButtonsCommand { get; set; }
        public ICommand LoadImageParcCommand { get; set; }
        public ICommand LoadContractCommand { get; set; }
        public ICommand LoadArticleCommand { get; set; }
        public ICommand LoadConsignesCommand { get; set; }
        public ICommand LoadBlocAdresseCommand { get; set; }
        public ICommand LoadMarcheArretCommand { get; set; }
        public ICommand LoadContactsCommand { get; set; }
        public ICommand LoadBlocParcCommand { get; set; }
        public ICommand LoadParcCreationCommand { get; set; }
        public ICommand LoadDeplacementParcCommand { get; set; }
        public ICommand LoadLocalisationCommand { get; set; }
        public ICommand LoadMenuBoutonsContextuelsCommand { get; set; }
        #endregion

        #region Contract
        public bool IsContratVisible { get => _isContratVisible; set => SetProperty(ref _isContratVisible, value); }
        public bool IsDateContratVisible { get => _isDateContratVisible; set => SetProperty(ref _isDateContratVisible, value); }
        public DateTime DateFinContrat { get => _dateFinContrat; set => SetProperty(ref _dateFinContrat, value); }
        public string CouleurDateFinContrat { get => _couleurDateFinContrat; set => SetProperty(ref _couleurDateFinContrat, value); }
        public dao.Contrat Contrat { get => _contrat; set => SetProperty(ref _contrat, value); }

        /// <summary>
        /// The defaults match a record without a contract: hidden block, hidden date row, MinValue
        /// date and black text.
        /// </summary>
        private bool _isContratVisible = false;
        private bool _isDateContratVisible = false;
        private DateTime _dateFinContrat = DateTime.MinValue;
        private string _couleurDateFinContrat = "Black";
        private dao.Contrat _contrat = null;
        #endregion

        #region Articles
        public string ArticleLibelle { get => _articleLibelle; set => SetProperty(ref _articleLibelle, value); }
        public string ArticleQuantiteInstallee { get => _articleQuantiteInstallee; set => SetProperty(ref _articleQuantiteInstallee, value); }
        public bool IsArticleVisible { get => _isArticleVisible; set => SetProperty(ref _isArticleVisible, value); }
        public bool IsQuantiteInstalleeVisible { get => _isQuantiteInstalleeVisible; set => SetProperty(ref _isQuantiteInstalleeVisible, value); }

        /// <summary>
        /// Empty strings and hidden flags until LoadArticle runs.
        /// </summary>
        private string _articleLibelle = "";
        private string _articleQuantiteInstallee = "";
        private bool _isArticleVisible = false;
        private bool _isQuantiteInstalleeVisible = false;
        #endregion

        #region Consignes
        /// <summary>
        /// LoadConsignes sets this from the count of the list it receives, and only when that load
        /// succeeds.
        /// </summary>
        private bool _IsConsignesVisibles;
        public bool IsConsignesVisibles { get => _IsConsignesVisibles; set => SetProperty(ref _IsConsignesVisibles, value); }

        private List<core.ModelItem> _consignesDataSource;
        public List<core.ModelItem> ConsignesDataSource
        {
            get
            {
                return _consignesDataSource;
            }
            set
            {
                SetProperty(ref _consignesDataSource, value);
            }
        }
        #endregion
        #region BlocAdresse
        /// <summary>
        /// Holds the first geopositioning that LoadBlocAdresse found for the record, or null.
        /// ItineraryCommand prefers it over any other source, and SaveGPSCommand passes it to
        /// LocaliserAdresse.
        /// </summary>
        private dao.GeoPositionnement GeopositionnementEquipement;

        private bool _isAdresseVisible = false;
        public bool IsAdresseVisible { get => _isAdresseVisible; set => SetProperty(ref _isAdresseVisible, value); }

        private bool _isBlocAdresseVisible = false;
        public bool IsBlocAdresseVisible { get => _isBlocAdresseVisible; set => SetProperty(ref _isBlocAdresseVisible, value); }

        private bool _isItineraryVisible = false;
        /// <summary>
        /// SetProperty returns true only when the value changes, so the grid column is resized only
        /// on a real change. A repeated false leaves a column set elsewhere unchanged.
        /// </summary>
        public bool IsItineraryVisible
        {
            get => _isItineraryVisible;
            set
            {
                if (SetProperty(ref _isItineraryVisible, value))
                {
                    ItineraryGridLength = value ? Xamarin.Forms.GridLength.Star : 0;
                }
            }
        }

        private bool _isSaveGPSVisible = false;
        /// <summary>
        /// Same pattern as IsItineraryVisible: a change to true widens SaveGPSGridLength to Star,
        /// and a change to false collapses it to 0.
        /// </summary>
        public bool IsSaveGPSVisible
        {
            get => _isSaveGPSVisible;
            set
            {
                if (SetProperty(ref _isSaveGPSVisible, value))
                {
                    SaveGPSGridLength = value ? Xamarin.Forms.GridLength.Star : 0;
                }
            }
        }

        private bool _isLocalisationVisible = false;
        public bool IsLocalisationVisible
        {
            get => _isLocalisationVisible;
            set
            {
                SetProperty(ref _isLocalisationVisible, value);
            }
        }

        private string _localisation = "";
        public string Localisation
        {
            get => _localisation;
            set
            {
                SetProperty(ref _localisation, value);
            }
        }

        private string _adresseComplete = "";
        public string AdresseComplete { get => _adresseComplete; set => SetProperty(ref _adresseComplete, value); }
        #endregion

        #region Contacts
        private dao.Personne _personneResponsable = null;
        public dao.Personne PersonneResponsable { get => _personneResponsable; set => SetProperty(ref _personneResponsable, value); }

        private bool _isPersonneResponsableVisible = false;
        public bool IsPersonneResponsableVisible { get => _isPersonneResponsableVisible; set => SetProperty(ref _isPersonneResponsableVisible, value); }

        /// <summary>
        /// A plain list with no change notification. LoadNumerosResponsable clears and refills it
        /// on a worker thread, and ContactResponsable reads it when the user asks to call.
        /// </summary>
        public List<core.ModelItem> NumerosResponsable { get; set; } = new List<core.ModelItem>();

        /// <summary>
        /// LoadContacts replaces this collection as a whole, capped at ten people plus an optional
        /// "all contacts" row.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<UsagerModel> _contactsDataSource = new();
        public System.Collections.ObjectModel.ObservableCollection<UsagerModel> ContactsDataSource { get => _contactsDataSource; set => SetProperty(ref _contactsDataSource, value); }

        private string _contactsDataSourceCount = "";
        public string ContactsDataSourceCount { get => _contactsDataSourceCount; set => SetProperty(ref _contactsDataSourceCount, value); }

        private bool _isUsagersVisible = false;
        public bool IsContactsVisible { get => _isUsagersVisible; set => SetProperty(ref _isUsagersVisible, value); }

        /// <summary>
        /// The permission is read once, when the view model is constructed, and defaults to true
        /// when it is not configured. ShowEditIllustrationButtons reads it.
        /// </summary>
        private bool _isRegistrationAllowed = core.ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.ElementParc.cmd.enregistrer", true);
        public bool IsRegistrationAllowed
        {
            get => _isRegistrationAllowed;
            set => SetProperty(ref _isRegistrationAllowed, value);
        }


        #endregion

        /// <summary>
        /// Only wires commands; no data is loaded here. Loaders that are already async are wrapped
        /// in AsyncCommand, and the synchronous ones in Command.
        /// </summary>
        public FicheParcViewModel()
        {
            RefreshViewCommand = new Command(RefreshView);
            AfficherQRCodeCommand = new Command(() => AfficherQRCode());
            BackCommand = new Command(Back);
            SheetMarcheArretCommand = new Command(SheetMarcheArret);
            LoadRecapButtonsCommand = new AsyncCommand(LoadRecapButtons);
            LoadImageParcCommand = new AsyncCommand(LoadImageParc);
            LoadContractCommand = new Command(LoadContract);
            LoadArticleCommand = new Command(LoadArticle);
            LoadConsignesCommand = new AsyncCommand(LoadConsignes);
            LoadBlocAdresseCommand = new AsyncCommand(LoadBlocAdresse);
            LoadMarcheArretCommand = new Command(LoadMarcheArret);
            LoadContactsCommand = new AsyncCommand(LoadContacts);
            LoadBlocParcCommand = new AsyncCommand(LoadBlocParc);
            LoadParcCreationCommand = new Command(LoadParcCreation);
            LoadDeplacementParcCommand = new Command(LoadDeplacementParc);
            LoadLocalisationCommand = new AsyncCommand(LoadLocalisation);
            LoadMenuBoutonsContextuelsCommand = new AsyncCommand(LoadMenuBoutonsContextuels);

            // Scanner comes from the base class, and a scanned record reaches
            // OnScannerElementParc, which opens that record.
            ScanCommand = new Command(() =>
            {
                Scanner();
                HideMenu();
            });

            // The demands list is opened with the factory's demand filter and its unique id, so
            // the list shows the demands that this filter selects.
            OpenDemandesInterventionCommand = new Command(() =>
            {
                AbstractAppManager.Instance.PresentContentPage<ListeDemandeInterventionViewModel>(new object[] { dao.ParcFactory.Factory.FiltreDemandeIntervention.GetUniqueId(), string.Empty, dao.ParcFactory.Factory.FiltreDemandeIntervention, false });
                HideMenu();
            });

            // OpenPanier sets the workflow state on the shared factory before building the list,
            // so it is wrapped as an async command.
            OpenPanierInterventionsCommand = new AsyncCommand(OpenPanier);

            OpenHistoriqueInterventionsCommand = new Command(() =>
            {
                // The history list is initialised synchronously with Entity as its parent, and
                // only the page push is posted to the main thread.
                ListeInterventionViewModel historiqueViewModel = new ListeInterventionViewModel();
                historiqueViewModel.Init(EModeListIntervention.Historique, Trad.historique, null, null, Entity, false);
                var view = new Touch.ViewForms.Intervention.ListeHistoriquePanierIntervention { BindingContext = historiqueViewModel };
                HideMenu();
                MainThread.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
            });

            OpenCompteursCommand = new Command(() =>
            {
                // The counters list is initialised with null, and the menus stay as they are
                // because this command does not call HideMenu.
                var compteursViewModel = new Touch.ViewModels.CompteurMesure.ListeCompteurMesureViewModel();
                compteursViewModel.Init(null);
                var view = new Touch.ViewForms.CompteurMesure.ListeCompteurMesureView { BindingContext = compteursViewModel };
                MainThread.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
            });

            OpenDocumentsCommand = new Command(() =>
            {
                // The documents list receives the factory's Persistent, which Init set to this
                // record.
                AbstractAppManager.Instance.PresentContentPage<ListeDocumentViewModel>(new object[] { Trad.documents_attaches.UpperFirstChar(), dao.ParcFactory.Factory.Persistent });
                HideMenu();
            });

            OpenDevisCommand = new Command(() =>
            {
                // The quotes list opens in filter mode with the factory's FiltreDevis, the same
                // filter that LoadRecapButtons uses to decide whether the button exists.
                AbstractAppManager.Instance.PresentContentPage<Touch.ViewModels.Devis.ListeDevisViewModel>(new object[] { Touch.ViewModels.Devis.EModeListDevis.Filtre, dao.ParcFactory.Factory.FiltreDevis });
                HideMenu();
            });

            OpenImageParcCommand = new Command(OpenImageParc);
            PickPictureIllustrationParcCommand = new Command(() => PickPictureIllustrationParc());
            TakePictureIllustrationParcCommand = new Command(() => TakePictureIllustrationParc());

            AddNewDemandeInterventionCommand = new Command(() =>
            {
                // The demand form is created for this record before its page is built, and the
                // push is posted to the main thread after the menus are closed.
                FormCreateDemandeInterventionViewModel demandeViewModel = new FormCreateDemandeInterventionViewModel();
                demandeViewModel.Create(Entity);
                var view = new Touch.ViewForms.DemandeIntervention.FormDemandeIntervention.FormCreateDemandeInterventionView { BindingContext = demandeViewModel };
                HideMenu();
                MainThread.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
            });

            AddNewInterventionCommand = new Command(() =>
            {
                InterventionUtils.Create(Entity);
                HideMenu();
            });

            AddNewInterventionModeleCommand = new Command(() =>
            {
                HideMenu();
                ParcUtils.AjouterInterventionDepuisModele();
            });

            AddNewSortieArticleCommand = new Command(() =>
            {
                AbstractAppManager.Instance.PresentContentPage<SelectionArticleViewModel>(new object[] { Entity, true, "LigneDepense", null, false });
                HideMenu();
            });

            // The quote form is created for this record, and the push is posted without being
            // awaited.
            AddNewDevisCommand = new Command(() =>
            {
                var devisViewModel = new Touch.ViewModels.Devis.FormDevisViewModel();
                devisViewModel.Create(Entity);
                var formDevisView = new Touch.ViewForms.Devis.FormDevis.FormDevisView { BindingContext = devisViewModel };
                MainThread.BeginInvokeOnMainThread(() => App.CurrentPage.Navigation.PushAsync(formDevisView));
                HideMenu();
            });

            AddNewContactCommand = new Command(() =>
            {
                AbstractAppManager.Instance.PresentContentPage<FormPersonneViewModel>(new object[] { null, null, true, Entity });
                HideMenu();
            });

            DeclarerParcCommand = new Command(DeclarerParc);

            // The factory's current Entity is saved as Origine before the picker opens.
            // DeplacementPhysiqueEquipement reads Origine later, so nothing may change it while
            // the picker is open.
            DeplacerEquipementCommand = new Command(() =>
            {
                dao.ParcFactory.Factory.Origine = dao.ParcFactory.Factory.Entity;
                ArboParcViewModel arboParc = new ArboParcViewModel();
                arboParc.Init(null, null, null, null, null, true, false, false, DeplacementPhysiqueEquipement, null, Trad.deplacement.ToUpper(), Trad.selectionner_nouvelle_destination.UpperFirstChar());
                var view = new Touch.ViewForms.Parc.ArboParcView { BindingContext = arboParc };
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => {
                    await App.CurrentPage.Navigation.PushAsync(view);
                });
                HideMenu();
            });

            // Destinations are tried in order: the stored geoposition, then the ancestors'
            // coordinates, then the address for geocoding, and finally an error alert. For
            // example, ancestor coordinates (45.7, 0) count as missing because either coordinate
            // being zero rejects them.
            ItineraryCommand = new Command(async () =>
            {
                if (GeopositionnementEquipement != null)
                {
                    MapService.OpenMapAsync(GeopositionnementEquipement, Entity.Libelle.UpperFirstChar(), Xamarin.Essentials.NavigationMode.None);
                }
                else
                {
                    var geoLoc = await dao.ParcFactory.GetAncestorsCoordinatesFromParc(Entity);

                    if (geoLoc.Item1 != 0 && geoLoc.Item2 != 0)
                    {
                        MapService.OpenMapAsync(geoLoc.Item1, geoLoc.Item2, Entity.Libelle?.UpperFirstChar(), Xamarin.Essentials.NavigationMode.None);
                    }
                    else if (!string.IsNullOrEmpty(Entity.AdresseComplete))
                    {
                        MapService.OpenMapAsync(Entity.Adresse.GeocodingAddress, Entity.Libelle.UpperFirstChar(), Xamarin.Essentials.NavigationMode.None);
                    }
                    else
                    {
                        evrenix.mobility.UIKit.Dialogs.Dialog.ShowAlert(Trad.erreur, Trad.erreur_itineraire_aucune_destination.UpperFirstChar(), Trad.ok.UpperFirstChar(), null);
                    }
                }
            });

            // The location is recorded only when the user confirms, and RefreshPage then reloads
            // the sheet.
            SaveGPSCommand = new Command(() =>
            {
                evrenix.mobility.UIKit.Dialogs.Dialog.ShowQuestion(Trad.avertissement.UpperFirstChar(), Trad.confirm_save_gps.UpperFirstChar(), () =>
                {
                    dao.ParcFactory.Factory.LocaliserAdresse(Entity.Adresse, Entity, GeopositionnementEquipement, null);
                    RefreshPage();
                }, null, Trad.oui, Trad.non);
            });

            // The usager and contact commands are typed as Command<dao.Personne>, so the binding
            // must pass a person or null as their parameter.
            ContactResponsableCommand = new Command(ContactResponsable);
            ContactUsagerCommand = new Command<dao.Personne>(ContactUsager);
            OpenContactCommand = new Command<dao.Personne>(OpenContact);
        }

        /// <summary>
        /// Loads and prepares the record for display. elementParc only supplies its unique id, and
        /// the offline copy read here is the one that gets refreshed and shown.
        /// </summary>
        public virtual Task Init(dao.ElementParc elementParc, bool isNew = false)
        {
            if (elementParc != null)
            {
                dao.ElementParc parc = data.DataManager.Offline.GetObject<dao.ElementParc>("ElementParc", elementParc.GetUniqueId());

                // Records older than 10080 minutes (seven days) are replaced wholesale from the
                // server; fresher ones only pull TauxMarche and DateTauxMarche so the running
                // state stays current without a full reload.
                if (SQLite.SQLLocalManager.IsExpiredSyncTrail(10080, "ElementParc", parc.Id))
                {
                    service.EvrenixServices.Execute(() =>
                    {
                        var elementParcSync = data.DataManager.Online.GetObject<dao.ElementParc>("ElementParc", parc.Id);

                        if (elementParcSync != null)
                        {
                            // The fetched record is written back to the offline store so later
                            // reads on this device see the refreshed version.
                            data.DataManager.Offline.Append("ElementParc", elementParcSync);
                            // The closure reassigns the local parc, so base.Init below receives
                            // whichever version the server call produced, or the offline copy if
                            // the call returned null.
                            parc = elementParcSync;
                        }
                    });
                }
                else
                {
                    service.EvrenixServices.Execute(() =>
                    {
                        var elementParcSync = data.DataManager.Online.GetObjectProperty<dao.ElementParc>("ElementParc", parc.GetUniqueId(), "TauxMarche", "DateTauxMarche");

                        if (elementParcSync != null)
                            parc = elementParcSync;
                    });
                }

                // Entity is only available after base.Init, so every step below that reads Entity
                // must stay after this call.
                var result = base.Init(parc);
                // Load(false) comes from the base class and runs before _isNew is set and before
                // the factory is pointed at this record.
                Load(false);
                _isNew = isNew;

                // The factory's Persistent is set to this record because the factory filters used
                // by the recap buttons and commands are taken from it.
                dao.ParcFactory.Factory.Persistent = Entity;
                Title = Entity?.TypeElementParc?.Libelle?.UpperFirstChar();

                LoadParcCreation();

                // Falls back to the client or parc wording when the type has no label, depending
                // on service mode.
                if (string.IsNullOrEmpty(Title))
                {
                    // ModeService true gives the client wording and false gives the parc wording,
                    // both with a capital first letter.
                    Title = (service.EvrenixServices.ModeService ? Trad.client : Trad.parc).UpperFirstChar();
                }

                // The edit form is built only for the first Init. RefreshView re-initialises the
                // existing form instead of calling LoadFormulaireParc again.
                if (FormParcViewModel == null)
                {
                    LoadFormulaireParc();
                }

                return result;
            }

            // A null argument still initialises the base class, but none of the loading steps
            // above run.
            return base.Init();
        }

        /// <summary>
        /// Compares Id values, not references, so a different object for the same record leaves the
        /// factory as it is.
        /// </summary>
        public void RefreshFactoryEntity()
        {
            // Re-points the factory only when it currently holds a different record, for example
            // after another screen opened a different parc.
            if (Entity != null && dao.ParcFactory.Factory.Entity?.Id != Entity.Id)
            {
                dao.ParcFactory.Factory.Persistent = Entity;
            }
        }

        /// <summary>
        /// Opens the stock-exit form for this record and the chosen article. The flag passed to
        /// Create is the negation of _interventionLibre, and the page is pushed only when Create
        /// reports success.
        /// </summary>
        protected override void AjouterSortie(dao.DomainObject article, bool _interventionLibre = false)
        {
            Touch.ViewModels.Achat.FormSortieStockViewModel viewModel = new Touch.ViewModels.Achat.FormSortieStockViewModel();
            bool initSuccess = viewModel.Create(Entity, article as dao.Article, string.Empty, !_interventionLibre);
            var view = new Touch.ViewForms.Achat.FormSortieStock.FormSortieStockView() { BindingContext = viewModel };

            if (initSuccess)
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
        }

        /// <summary>
        /// The counter is set as the factory's Persistent before the reading form is created, so
        /// the form works on this counter.
        /// </summary>
        protected override void AjouterReleve(dao.CompteurMesure compteur)
        {
            dao.ReleveCompteurFactory.Factory.Persistent = compteur;
            Touch.ViewModels.Releve.FormReleveCompteurViewModel releveVM = new Touch.ViewModels.Releve.FormReleveCompteurViewModel();
            releveVM.Create(compteur);
            Touch.ViewForms.Releve.FormReleveCompteurView releveView = new Touch.ViewForms.Releve.FormReleveCompteurView { BindingContext = releveVM };
            MainThread.BeginInvokeOnMainThread(() => App.CurrentPage.Navigation.PushAsync(releveView));
        }

        protected override void OnScannerElementParc(dao.ElementParc elementParc, dao.DomainObject o)
        {
            OuvrirParc(elementParc);
        }

        /// <summary>
        /// Callers pass true to start and false to stop. For example, stopping a record with
        /// TauxMarche 0.8 proceeds, while stopping one with TauxMarche 0 does nothing.
        /// LoadMarcheArret runs only when ParcUtils.MarcheArret returns true.
        /// </summary>
        private async void MarcheArret(bool miseEnMarche = true)
        {
            // Nothing happens when the requested state is already current: starting something
            // already running, or stopping something already stopped.
            if ((miseEnMarche && Entity.TauxMarche == 0) || (!miseEnMarche && Entity.TauxMarche != 0))
            {
                if (core.ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.parc.demanderDateArretDemarrageEquipement", false))
                {
                    // A null date means the user cancelled, and the state is left unchanged.
                    DateTime? resultDate = await ParcUtils.AskDateMarcheArret(Entity.TauxMarche, Entity.DateTauxMarche);

                    if (resultDate.HasValue)
                    {
                        bool result = await ParcUtils.MarcheArret(Entity, resultDate.Value);

                        if (result)
                            LoadMarcheArret();
                    }
                }
                else
                {
                    // Without the date prompt, the current time is used as the change date.
                    bool result = await ParcUtils.MarcheArret(Entity, DateTime.Now);

                    if (result)
                        LoadMarcheArret();
                }
            }
        }

        /// <summary>
        /// The first explicit decision wins: parc, then the user's establishment, then the global
        /// parameter. -1 forbids, 1 allows, and any other value defers to the next level. When
        /// nothing answers, imputation is refused.
        /// </summary>
        private bool AutoriserImputationParc()
        {
            if (Entity != null)
            {
                if (Entity.ImputationDirecteAutorisee == -1) return false;
                if (Entity.ImputationDirecteAutorisee == 1) return true;
            }

            // The current user's person record is read from the offline store by the user id, and
            // it supplies the establishment-level setting.
            dao.Personne personne = data.DataManager.Offline.GetObject<dao.Personne>("Personne", service.EvrenixServices.Utilisateur);

            if (personne != null && personne.Etablissement != null)
            {
                if (personne.Etablissement.ImputationDirecteParcAutorisee == -1) return false;
                if (personne.Etablissement.ImputationDirecteParcAutorisee == 1) return true;
            }

            // A filter with no condition returns one Parametre row from the offline store, and
            // that row's boolean is the final answer.
            dao.Parametre parametre = data.DataManager.Offline.GetObject<dao.Parametre>(new data.Filtre("Parametre"));

            if (parametre != null)
                return parametre.ImputationDirecteParcAutorisee;
            else
                return false;
        }

        /// <summary>
        /// For example, 14 contacts show the count "14" and a list of 11 rows: the first ten people
        /// and the "all contacts" row. Failures are logged as warnings, and the contacts block then
        /// keeps its previous state.
        /// </summary>
        private async Task LoadContacts()
        {
            try
            {
                List<UsagerModel> result = await ParcUtils.GetContactsParc(Entity);
                // The count shown is the full count, taken before the list is cut to 10.
                ContactsDataSourceCount = result.Count.ToString();

                // Above 10 contacts, the first 10 are kept and an extra "all contacts" row is
                // added. That row has no person, and OpenContact opens the full list for a null
                // contact.
                if (result != null && result.Count > 10)
                {
                    result = result.GetRange(0, 10);
                    result.Add(new UsagerModel { NomComplet = Trad.tous_les_contacts.UpperFirstChar() });
                }

                ContactsDataSource = new System.Collections.ObjectModel.ObservableCollection<UsagerModel>(result);
                // Visibility reads the backing field that the assignment above has just updated.
                IsContactsVisible = _contactsDataSource.Count > 0;
            }
            catch (Exception e)
            {
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Warning, "FicheParcVM/LoadContacts", e.Message, e, true);
            }
        }

        /// <summary>
        /// The picker is opened in model-selection mode with DeclarerParc wording, and the menus
        /// close once the push is posted.
        /// </summary>
        private void DeclarerParc()
        {
            ArboParcViewModel arboParc = new ArboParcViewModel();
            // The tree picker calls GoToFormDeclarerParc with the model the user chooses.
            arboParc.Init(null, null, null, null, null, true, false, true, GoToFormDeclarerParc, null, Trad.declarer.ToUpper(), Trad.selection_modele.UpperFirstChar());
            var view = new Touch.ViewForms.Parc.ArboParcView { BindingContext = arboParc };
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => {
                await App.CurrentPage.Navigation.PushAsync(view);
            });
            HideMenu();
        }

        /// <summary>
        /// Returns false after showing a failure toast, and true after the declaration form has
        /// been queued. The checks run in order: the chosen record's own type code, then its
        /// parent's type code, which must start with CodeSurTech, "STECHTYPEU" or "DESCTYPE".
        /// </summary>
        private bool GoToFormDeclarerParc(dao.DomainObject parentObject)
        {
            try
            {
                var parc = parentObject as dao.ElementParc;

                // Codes starting with "STECHTYPEU" or "DESCTYPE" cannot be declared. A missing
                // type code also matches, because ?? true turns a null into a refusal.
                if (parc != null && (parc.TypeElementParc?.Code?.StartsWith("STECHTYPEU") ?? true))
                {
                    evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Failed, Trad.erreur_declarer_parc_classement.UpperFirstChar());
                    return false;
                }
                else if (parc != null && (parc.TypeElementParc?.Code?.StartsWith("DESCTYPE") ?? true))
                {
                    evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Failed, Trad.erreur_declarer_parc_racine.UpperFirstChar());
                    return false;
                }
                else if (parc.Pere != null &&
                    parc.Pere.TypeElementParc?.Code?.StartsWith(data.Referentiel.CodeLibelles.TypeElementParc.CodeSurTech) != true &&
                    parc.Pere.TypeElementParc?.Code?.StartsWith("STECHTYPEU") != true &&
                    parc.Pere.TypeElementParc?.Code?.StartsWith("DESCTYPE") != true)
                {
                    evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Failed, Trad.erreur_declarer_parc_modele_non_autorise.UpperFirstChar());
                    return false;
                }
            }
            catch
            {
                // Any exception while checking the selection gives a generic failure toast and
                // refuses the selection.
                evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Failed, "Erreur à la sélection du modèle");
                return false;
            }

            // The declaration form is created from the chosen record, which is passed as
            // parentObject.
            FormDeclarerParcViewModel formParcViewModel = new FormDeclarerParcViewModel();
            formParcViewModel.Create(parentObject);
            var view = new Touch.ViewForms.Parc.FormParc.FormDeclarerParcView { BindingContext = formParcViewModel };

            MainThread.BeginInvokeOnMainThread(() =>
            {
                App.CurrentPage.Navigation.PushAsync(view);
                // The picker page is removed once the form is pushed, so going back from the form
                // skips the picker.
                App.CurrentPage.Navigation.RemovePage(App.PreviousPage);
            });

            return true;
        }

        /// <summary>
        /// With a person, that person's form opens with Entity passed along. The null case comes
        /// from the extra row that LoadContacts adds.
        /// </summary>
        private void OpenContact(dao.Personne contact)
        {
            if (contact != null)
                AbstractAppManager.Instance.PresentContentPage<FormPersonneViewModel>(new object[] { contact, null, false, Entity });
            else
                AbstractAppManager.Instance.PresentContentPage<ListeContactViewModel>(new object[] { Entity });
        }

        /// <summary>
        /// Returns true straight away so the picker closes; the move itself happens only if the
        /// user confirms in the dialog.
        /// </summary>
        public bool DeplacementPhysiqueEquipement(dao.DomainObject elementParcDestination)
        {
            // For example, a parent "Site A" and an origin "Pompe" give "Site A/Pompe". With no
            // parent the result is "/Pompe", because Trim removes only whitespace.
            string cheminOrigine = (dao.ParcFactory.Factory.Origine.Pere?.Libelle + "/" + dao.ParcFactory.Factory.Origine.Libelle).Trim();
            string cheminDestination = ((dao.ElementParc)elementParcDestination).CheminCourtString;
            // The message lists, in order, the confirmation text, the origin path, the origin
            // label and the destination path, separated by blank lines.
            string message = string.Format("{0} \r\n{1}\r\n\r\n{2}\r\n\r\n{3}", Trad.confirmez_deplacement_parc.UpperFirstChar(), cheminOrigine, Trad.origine.UpperFirstChar(), cheminDestination);

            evrenix.mobility.UIKit.Dialogs.Dialog.ShowQuestion(Trad.information, message, () =>
            {
                // When DeplacerParc returns false, nothing below runs: no flags are cleared, no
                // success toast is shown and the page is not popped.
                if (dao.ParcFactory.Factory.DeplacerParc(dao.ParcFactory.Factory.Origine, elementParcDestination as dao.ElementParc))
                {
                    // The FilsLoaded flags are cleared on both the old and new parents and
                    // grandparents, so their child lists are reloaded.
                    if (dao.ParcFactory.Factory.Origine.Pere != null)
                    {
                        dao.ParcFactory.Factory.Origine.Pere.FilsLoaded = false;

                        if (dao.ParcFactory.Factory.Origine.Pere.Pere != null)
                        {
                            dao.ParcFactory.Factory.Origine.Pere.Pere.FilsLoaded = false;
                        }
                    }

                    // The stored model of the moved record is edited directly and appended to the
                    // offline store under the record's ShapeType.
                    data.ModelElementParc model = (data.ModelElementParc)dao.ParcFactory.Factory.Origine.Model;
                    model.PereId = elementParcDestination.Id;
                    // The moved record gets its old parent's CodeParc followed by "0000". That
                    // suffix is what LoadDeplacementParc and the menu checks look for.
                    model.CodeParc = dao.ParcFactory.Factory.Origine.Pere.CodeParc + "0000";
                    data.DataManager.Offline.Append(dao.ParcFactory.Factory.Origine.ShapeType, model);
                    // The factory's filters were built on the old code: clearing its id makes the
                    // next sheet of this record rebuild them.
                    dao.ParcFactory.Factory.PersistentId = null;

                    // The destination and its own parent also lose their loaded child lists, so
                    // the moved record appears under them on the next load.
                    var destination = (dao.ElementParc)elementParcDestination;
                    destination.FilsLoaded = false;

                    if (destination.Pere != null)
                    {
                        destination.Pere.FilsLoaded = false;
                    }

                    evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Success, Trad.deplacement_effectue.UpperFirstChar());
                    // The pop is not awaited and runs right after the success toast.
                    App.CurrentPage.Navigation.PopAsync();
                }
            }, null, Trad.oui, Trad.non);

            return true;
        }

        /// <summary>
        /// On success, visibility follows the list count, so an empty list hides the block. On an
        /// exception the error is logged and the previous list stays.
        /// </summary>
        private async Task LoadConsignes()
        {
            try
            {
                List<core.ModelItem> consignes = await ParcUtils.GetConsignesParc(Entity);
                ConsignesDataSource = consignes;
                IsConsignesVisibles = ConsignesDataSource.Count > 0;
            }
            catch (Exception ex)
            {
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Error, "FicheParcViewModel/LoadConsignes", ex.Message, ex, true);
            }
        }

        private async Task LoadBlocAdresse()
        {
            // On récupère l'adresse
            string adresse = Entity?.AdresseComplete?.Replace(Entity.Libelle, string.Empty)?.Trim() ?? string.Empty;
            // An empty result leaves AdresseComplete with its previous value.
            if (!string.IsNullOrEmpty(adresse))
                AdresseComplete = adresse;

            var geoPos = await dao.ParcFactory.GetGeopositionnementsFromParc(Entity);
            // The first geopositioning in the result is kept, and a null or empty result leaves
            // GeopositionnementEquipement null.
            GeopositionnementEquipement = geoPos?.FirstOrDefault();
            if (Entity?.PersonneResponsable != null)
            {
                // The responsible person's numbers are loaded first. LoadNumerosResponsable always
                // returns true, so the person is shown whenever the entity has one.
                var executeTask = LoadNumerosResponsable();

                await Task.WhenAll(executeTask);
                var result = executeTask.Result;

                if (result)
                {
                    // The responsible contact is shown only once the phone numbers are loaded.
                    PersonneResponsable = Entity.PersonneResponsable;
                    IsPersonneResponsableVisible = _personneResponsable != null;
                    ContactGridLength = _isPersonneResponsableVisible ? Xamarin.Forms.GridLength.Star : 0;
                }
            }

            // On définie la visibilité de l'adresse
            IsAdresseVisible = Entity?.AdresseId != null && !string.IsNullOrEmpty(Entity.AdresseComplete) && engine.Sync.Engine.CurrentUser?.EtablissementId != Entity?.AdresseId;

            //On détermine les visibilités de l'itinéraire
            IsItineraryVisible = ((GeopositionnementEquipement != null && GeopositionnementEquipement.Latitude != 0 && GeopositionnementEquipement.Longitude != 0)
                || (Entity?.Adresse != null && Entity.Adresse.Longitude != 0 && Entity.Adresse.Latitude != 0) || IsAdresseVisible || Entity?.Adresse?.QualiteGeocodage >= 100);
            // Saving GPS coordinates is offered only when no geoposition exists and the address
            // has no coordinates, with both values equal to 0.
            IsSaveGPSVisible = GeopositionnementEquipement == null && (Entity?.Adresse != null && Entity.Adresse.Longitude == 0 && Entity.Adresse.Latitude == 0);

            //On détermine la visibilité du bloc adresse complet
            IsBlocAdresseVisible = IsAdresseVisible || IsPersonneResponsableVisible;
        }

        /// <summary>
        /// Rebuilds the responsible person's phone list on a worker thread and always returns true.
        /// Clearing first means repeated loads do not duplicate entries. With no
        /// PersonneResponsableId, the method returns at once and keeps the previous list.
        /// </summary>
        private async Task<bool> LoadNumerosResponsable()
        {
            if (string.IsNullOrEmpty(Entity.PersonneResponsableId))
                return true;

            bool result = await Task.Run(() =>
            {
                if (NumerosResponsable != null && Entity.PersonneResponsable != null)
                {
                    NumerosResponsable.Clear();

                    if (!string.IsNullOrEmpty(Entity.PersonneResponsable.TelephonePortable))
                    {
                        // Title holds the label shown in the action sheet, and SubTitle holds the
                        // bare number that ContactResponsable dials.
                        NumerosResponsable.Add(new core.ModelItem { Title = Trad.portable.UpperFirstChar() + " : " + Entity.PersonneResponsable.TelephonePortable, SubTitle = Entity.PersonneResponsable.TelephonePortable });
                    }

                    if (!string.IsNullOrEmpty(Entity.PersonneResponsable.TelephoneBureau))
                    {
                        NumerosResponsable.Add(new core.ModelItem { Title = Trad.bureau.UpperFirstChar() + " : " + Entity.PersonneResponsable.TelephoneBureau, SubTitle = Entity.PersonneResponsable.TelephoneBureau });
                    }

                    if (!string.IsNullOrEmpty(Entity.PersonneResponsable.TelephoneDomicile))
                    {
                        NumerosResponsable.Add(new core.ModelItem { Title = Trad.domicile.UpperFirstChar() + " : " + Entity.PersonneResponsable.TelephoneDomicile, SubTitle = Entity.PersonneResponsable.TelephoneDomicile });
                    }
                }

                // In service mode, when the person has no phone number, the establishment phone is
                // used instead.
                if (service.EvrenixServices.ModeService && NumerosResponsable.Count == 0)
                {
                    // In service mode the record's Adresse is read as an establishment, and its
                    // telephone becomes the only entry when the person has none.
                    dao.Etablissement etablissement = Entity.Adresse;

                    if (etablissement != null && !string.IsNullOrEmpty(etablissement.Telephone))
                    {
                        // This title uses "\r\t" as its separator, unlike the " : " used for the
                        // person's numbers.
                        NumerosResponsable.Add(new core.ModelItem { Title = Trad.societe.UpperFirstChar() + "\r\t" + etablissement.Telephone, SubTitle = etablissement.Telephone });
                    }
                }

                return true;
            });

            return result;
        }

        /// <summary>
        /// Runs RefreshArboLogistique on a worker thread. It returns false when the tree did not
        /// need a rebuild and true otherwise.
        /// </summary>
        private async Task<bool> LoadArboLogistique()
        {
            return await Task.Run(() => RefreshArboLogistique());
        }

        /// <summary>
        /// The location text is computed by ParcUtils, and an empty string hides the location row.
        /// </summary>
        private async Task<bool> LoadLocalisation()
        {
            Localisation = await ParcUtils.GetLocalisationParcString(Entity);
            IsLocalisationVisible = !string.IsNullOrEmpty(Localisation);
            return true;
        }

        /// <summary>
        /// Declared async void, so Init cannot await it. The form's Init runs off the UI thread,
        /// and only the property assignment goes back to the main thread.
        /// </summary>
        public async void LoadFormulaireParc()
        {
            await Task.Run(() =>
            {
                if (Entity != null)
                {
                    var formParcViewModel = new FormEditParcViewModel();
                    formParcViewModel.Init(Entity);
                    MainThread.BeginInvokeOnMainThread(() => FormParcViewModel = formParcViewModel);
                }
            });
        }

        /// <summary>
        /// Builds the plus and photo menus in temporary lists on a worker thread. The photo menu
        /// always gets its two entries, even when the record fails the main test. ScanButtonVisible
        /// is set from the worker thread and is only ever set to true here.
        /// </summary>
        public async Task LoadMenuBoutonsContextuels()
        {
            await Task.Run(() =>
            {
                if (Entity != null)
                {
                    try
                    {
                        ObservableCollectionFast<ModelCommand> menuContextualPhotoSourceTemp = new ObservableCollectionFast<ModelCommand>();
                        ObservableCollectionFast<ModelCommand> menuContextualPlusSourceTemp = new ObservableCollectionFast<ModelCommand>();

                        // Scan and creation actions are offered only for active, coded records
                        // that are not the address or spare-part type, whose code does not start
                        // with "0001" or "0002", and does not end with "0000".
                        if (Entity != null && Entity.CodeParc != null && Entity.TypeElementParc != data.Referentiel.CodeLibelles.TypeElementParc.ObjSurAdresse &&
                        Entity.TypeElementParc != data.Referentiel.CodeLibelles.TypeElementParc.ObjPieceRechange && !Entity.CodeParc.StartsWith("0001") && !Entity.CodeParc.StartsWith("0002") &&
                        !Entity.CodeParc.EndsWith("0000") && Entity.Actif)
                        {
                            ScanButtonVisible = true;

                            // Each action needs both a DroitManager permission and a configuration
                            // setting, and the record may block demands or interventions through
                            // InterdireSaisieDI and InterdireSaisieITV.
                            if (core.DroitManager.Authorized("di.nouveau", "elementParc", false, true))
                            {
                                if (core.ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.di.nouveau", true) &&
                                core.ConfigurationManagerAccess.Manager.GetBoolValue("synchro.demandeIntervention.saisieLibre") &&
                                !Entity.InterdireSaisieDI)
                                {
                                    menuContextualPlusSourceTemp.Add(new ModelCommand() { Command = AddNewDemandeInterventionCommand, Icone = Extensions.FileImageExtension.Convert("di_blanc_plein.png"), Title = Trad.creer_demande_di });
                                }
                            }

                            if (core.DroitManager.Authorized("intervention.nouveau", "elementParc", false, true))
                            {
                                if (core.ConfigurationManagerAccess.Manager.GetBoolValue("synchro.intervention.saisieLibre") && !Entity.InterdireSaisieITV)
                                {
                                    menuContextualPlusSourceTemp.Add(new ModelCommand() { Command = AddNewInterventionCommand, Icone = Extensions.FileImageExtension.Convert("intervention_blanc.png"), Title = Trad.nouvelle_intervention });

                                    // The model-based intervention entry appears only when at
                                    // least one OperationMaintenance row exists offline, and only
                                    // together with the plain intervention entry.
                                    if (data.DataManager.Offline.Has(new data.Filtre("OperationMaintenance"), 1))
                                    {
                                        menuContextualPlusSourceTemp.Add(new ModelCommand() { Command = AddNewInterventionModeleCommand, Icone = Extensions.FileImageExtension.Convert("intervention_blanc.png"), Title = Trad.nouvelle_intervention_gamme });
                                    }
                                }
                            }

                            if (core.DroitManager.Authorized("mouvement.nouveau", "elementParc", false, false))
                            {
                                // The article-exit entry also needs AutoriserImputationParc, which
                                // walks from the record to the user's establishment to the global
                                // parameter.
                                if (core.ConfigurationManagerAccess.Manager.GetBoolValue("synchro.article.actif") && AutoriserImputationParc())
                                {
                                    menuContextualPlusSourceTemp.Add(new ModelCommand() { Command = AddNewSortieArticleCommand, Icone = Extensions.FileImageExtension.Convert("article.png"), Title = Trad.sortir_article });
                                }
                            }

                            // A quote can be created only for records that have a Client and whose
                            // type code is one of the four listed. A missing type counts as an
                            // empty code and matches none of them.
                            if (core.ConfigurationManagerAccess.Manager.GetBoolValue("synchro.devis.actif") && Entity.Client != null && (
                                (Entity.TypeElementParc?.Code ?? string.Empty) == data.Referentiel.CodeLibelles.TypeElementParc.CodeAdresse ||
                                (Entity.TypeElementParc?.Code ?? string.Empty) == data.Referentiel.CodeLibelles.TypeElementParc.CodeSurTech ||
                                (Entity.TypeElementParc?.Code ?? string.Empty) == data.Referentiel.CodeLibelles.TypeElementParc.CodeReparable ||
                                (Entity.TypeElementParc?.Code ?? string.Empty) == data.Referentiel.CodeLibelles.TypeElementParc.CodeTechMachine))
                            {
                                menuContextualPlusSourceTemp.Add(new ModelCommand() { Command = AddNewDevisCommand, Icone = Extensions.FileImageExtension.Convert("parc_ajouter_devis.png"), Title = Trad.creer_devis });
                            }

                            if (core.ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("operation.declarerElementParc.enregistrer", true) && core.DroitManager.Authorized("creerDepuisModeleEquipement", "parc", false, true))
                            {
                                // The query stops at 2 rows because only "more than one model"
                                // matters here.
                                int nbModele = SQLite.SQLiteToolbox.Instance.GetDatabaseGenericValue<int>("SELECT COUNT(1) FROM (SELECT 1 FROM SQLiteModelElementParc WHERE CodeParc like '0002%' LIMIT 2)");

                                // Model declaration is offered only when at least two records with
                                // codes starting with "0002" exist. The query returns 0, 1 or 2.
                                if (nbModele > 1)
                                {
                                    menuContextualPlusSourceTemp.Add(new ModelCommand() { Command = DeclarerParcCommand, Icone = Extensions.FileImageExtension.Convert("parc_declarer_equipement.png"), Title = Trad.creer_equipement_modele });
                                }
                            }

                            // Moving is allowed for machine-type records, and for repairable
                            // records whose parent is not a repair workshop. Entity.Pere is read
                            // only in the repairable case.
                            if (core.ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("operation.ElementParc.deplacer", true) && core.DroitManager.Authorized("deplacerEquipement", "parc", false, true) &&
                                (Entity.TypeElementParc == data.Referentiel.CodeLibelles.TypeElementParc.ObjTechMachine || (Entity.TypeElementParc == data.Referentiel.CodeLibelles.TypeElementParc.ObjReparable &&
                                Entity.Pere.TypeElementParc != data.Referentiel.CodeLibelles.TypeElementParc.ObjAtelierReparation)))
                            {
                                menuContextualPlusSourceTemp.Add(new ModelCommand() { Command = DeplacerEquipementCommand, Icone = Extensions.FileImageExtension.Convert("parc_deplacer_equipement.png"), Title = Trad.deplacer_equipement });
                            }

                            if (core.ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("operation.personne.enregistrerPersonneSite", false))
                            {
                                if ((Entity.TypeElementParc?.Code ?? string.Empty) == data.Referentiel.CodeLibelles.TypeElementParc.CodeAdresse)
                                {
                                    menuContextualPlusSourceTemp.Add(new ModelCommand() { Command = AddNewContactCommand, Icone = Extensions.FileImageExtension.Convert("ajouter_contact.png"), Title = Trad.creer_contact.UpperFirstChar() });
                                }
                            }
                        }

                        menuContextualPhotoSourceTemp.AddRange(
                        new List<ModelCommand>
                        {
                            new ModelCommand
                            {
                                Command = TakePictureIllustrationParcCommand,
                                Icone = Extensions.FileImageExtension.Convert("photo_black.png"),
                                Title = Trad.prendre_une_photo
                            },
                            new ModelCommand
                            {
                                Command = PickPictureIllustrationParcCommand,
                                Icone = Extensions.FileImageExtension.Convert("folder_black.png"),
                                Title = Trad.phototheque
                            }
                        });

                        // Both menus are swapped in at once on the main thread, so the bindings
                        // never see a half-built list.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            MenuContextualPhotoSource = menuContextualPhotoSourceTemp;
                            MenuContextualPlusSource = menuContextualPlusSourceTemp;
                            ShowPlusButtonMenu();
                        });
                    }
                    catch (Exception e)
                    {
                        // The error is logged as a warning. The menus then keep their previous
                        // contents because the swap is never posted.
                        tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Warning, "FicheParcVM/LoadMenuBoutonsContextuels", e.Message, e, true);
                    }
                }
            });
        }

        /// <summary>
        /// The three flags are cleared together on the main thread. Clearing MenuPlusIsOpen also
        /// resets the base IsMenuOpen, and MenuIsOpen is raised explicitly because
        /// ContextualMenuIsOpen does not raise it.
        /// </summary>
        public void HideMenu()
        {
            MainThread.BeginInvokeOnMainThread(() => 
            {
                MenuVisible = false;
                ContextualMenuIsOpen = false;
                MenuPlusIsOpen = false;
                RaisePropertyChange("MenuIsOpen");
            });
        }

        /// <summary>
        /// Each call adds subscriptions for this instance, so it must be paired with
        /// MessageUnsubscribe. Back does that unsubscribing.
        /// </summary>
        public void MessageSubscribe()
        {
            // Any InterventionViewModel sending "refresh" triggers a full RefreshView, including a
            // server sync when a connection is available.
            Xamarin.Forms.MessagingCenter.Subscribe<InterventionViewModel>(this, "refresh", (sender) =>
            {
                RefreshView();
            });

            // Only flags the tree for rebuild; it is rebuilt on the next LoadBlocParc.
            MessagingCenter.Subscribe<ViewModelBase>(this, "refresh_ELEMENT_PARC", (sender) => { _arboLogistiqueNeedRefresh = true; service.EvrenixServices.ExecuteAndResult(() => true, true, true); });
        }

        public void MessageUnsubscribe()
        {
            Xamarin.Forms.MessagingCenter.Unsubscribe<InterventionViewModel>(this, "refresh");
            MessagingCenter.Unsubscribe<ViewModelBase>(this, "refresh_ELEMENT_PARC");
        }

        /// <summary>
        /// Builds the breadcrumb list from Entity.Chemin off the UI thread. Icons are read with
        /// .Result, which blocks this worker thread, not the UI thread. It returns true after an
        /// attempted build even if it failed, and a failure leaves the flag set so the next call
        /// tries again.
        /// </summary>
        private bool RefreshArboLogistique()
        {
            try
            {
                // Returns false when nothing changed, skipping the rebuild.
                if (!_arboLogistiqueNeedRefresh) return false;

                bool thereIsEquipementFils = false;
                // Child equipment is loaded from the server only, and the factory exposes it
                // through EquipementsData.
                dao.ParcFactory.Factory.GetDataSource(() => dao.ParcFactory.Factory.LoadEquipements(), onlyOnline: true);
                var equipements = dao.ParcFactory.Factory.EquipementsData;

                if (equipements.Count > 0 || data.DataManager.Online.GetCount(dao.ParcFactory.Factory.FiltreEquipements) > 0)
                {
                    thereIsEquipementFils = true;
                }

                List<ArborescenceParcViewModel> temp = new();

                int i = 0;

                // The path is reset before it is read, so a parent that changed, for example after
                // a move, shows up in the breadcrumbs.
                Entity.ResetCheminParc();
                foreach (var parc in Entity.Chemin)
                {
                    // For a 3-level path: index 0 is IsFirst, index 1 is IsParent, and index 2 is
                    // IsLast.
                    ArborescenceParcViewModel newObject = new ArborescenceParcViewModel
                    {
                        Persistent = parc,
                        Icone = ParcUtils.GetIconeParc(parc).Result,
                        IsFirst = i == 0,
                        IsLast = i == Entity.Chemin.Count - 1,
                        CurrentParcIsNew = _isNew,
                        IsParent = i == Entity.Chemin.Count - 2
                    };

                    // Opacity rises along the path: for a 4-level path it is 0.25, 0.5, 0.75 and
                    // 1.
                    double alpha = Math.Min(((1d / ((double)Entity.Chemin.Count)) * ((double)(i + 1))), 1);
                    newObject.Color = Resources.Colors.Azur1.MultiplyAlpha(alpha);
                    i++;

                    temp.Add(newObject);
                }

                if (thereIsEquipementFils)
                {
                    // An extra row for the record itself, marked IsChildren, stands for its child
                    // equipment below the path.
                    temp.Add(new ArborescenceParcViewModel
                    {
                        Persistent = Entity,
                        Icone = ParcUtils.GetIconeParc(Entity).Result,
                        IsChildren = true
                    });
                }
                else
                {
                    // With no child equipment, the last path item has no bottom bar; this throws
                    // on an empty path, and the catch below swallows it.
                    temp.Last().IsBottomBarVisible = false;
                }

                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                    ArboLogistiqueDataSource = temp
                );


                // The flag is cleared only when the build reaches this point, so an exception
                // above leaves it true.
                _arboLogistiqueNeedRefresh = false;
            }
            catch
            {
            }

            return true;
        }


        protected void RefreshView()
        {
            // The refreshing flag is cleared in the finally block as soon as the background work
            // is started, so it does not cover the whole sync.
            if (!refreshing)
            {
                try
                {
                    refreshing = true;

                    if (!engine.Sync.Engine.Running)
                    {
                        // With no connection, the method returns silently, and the finally block
                        // still clears refreshing.
                        if (!service.EvrenixServices.CanConnect)
                            return;

                        // The closures capture newId, so the completion callback reads the value
                        // that the sync produced.
                        string newId = string.Empty;

                        core.AppManagerAccess.Manager.BackgroundWork(() =>
                        {
                            IsLoading = true;

                            service.EvrenixServices.Execute(() =>
                            {
                                // When the factory has no current Entity, a full parc sync runs
                                // instead of syncing this single record.
                                if (dao.ParcFactory.Factory.Entity == null)
                                {
                                    engine.Sync.Engine.SyncParc();
                                }
                                else
                                {
                                    // The sync can return a new Id, and the record is reloaded
                                    // under that Id. After a full parc sync newId stays empty.
                                    newId = engine.Sync.Engine.SyncElementParc(Entity);
                                }
                            }, true, true);
                        }, () =>
                        {
                            // The completion callback runs every loader again in the same order as
                            // the first display, after Init has replaced Entity.
                            var parc = data.DataManager.Offline.GetObject<dao.ElementParc>("ElementParc", newId);
                            Init(parc);
                            _arboLogistiqueNeedRefresh = true;
                            LoadParcCreationCommand.Execute(null);
                            LoadBlocParcCommand.Execute(null);
                            LoadImageParcCommand.Execute(null);
                            LoadMarcheArretCommand.Execute(null);
                            LoadBlocAdresseCommand.Execute(null);
                            LoadMenuBoutonsContextuelsCommand.Execute(null);
                            LoadConsignesCommand.Execute(null);
                            LoadContactsCommand.Execute(null);
                            LoadRecapButtonsCommand.Execute(null);
                            LoadContractCommand.Execute(null);
                            LoadArticleCommand.Execute(null);

                            // The edit form is re-initialised with the synced record, and
                            // ComplementsLoaded is reset so that its additional data loads again.
                            if (FormParcViewModel != null)
                            {
                                FormParcViewModel?.Init(parc);
                                FormParcViewModel.ComplementsLoaded = false;
                            }
                            IsLoading = false;
                        });
                    }
                    else
                    {
                        evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Warning, Trad.maj_deja_encours.UpperFirstChar());
                    }

                }
                finally
                {
                    refreshing = false;
                }
            }
        }

        /// <summary>
        /// Guards against starting a second RefreshView while the first one is still in its setup
        /// part.
        /// </summary>
        private bool refreshing = false;

        private void AfficherQRCode()
        {
            try
            {
                // For example, ShapeType "ElementParc", Id "42" and CodeParc "00030001" give
                // "ShapeType=ElementParc&Id=42&CodeParc=00030001" as the QR content.
                var qrCodePopupView = new Touch.ViewForms.QRCodePopupView("ShapeType=" + Entity.ShapeType + "&Id=" + Entity.Id + "&CodeParc=" + Entity.CodeParc, Trad.scanner_ouvrir_fiche.UpperFirstChar());
                Navigation.ShowPopup(qrCodePopupView);
            }
            catch (Exception)
            {
                // Any failure while building or showing the popup gives a generic failure toast
                // and is not logged.
                evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Failed, Trad.erreur_inconnue.UpperFirstChar());
            }
        }

        /// <summary>
        /// The sheet title is the current state label. The running option calls MarcheArret with
        /// its default true, and the stopped option calls it with false, so a choice that matches
        /// the current state does nothing.
        /// </summary>
        private void SheetMarcheArret()
        {
            var config = new Acr.UserDialogs.ActionSheetConfig()
            {
                Title = LabelEtatParc,
                UseBottomSheet = Xamarin.Forms.Device.RuntimePlatform != Xamarin.Forms.Device.Android,
                Cancel = new Acr.UserDialogs.ActionSheetOption(Trad.annuler.UpperFirstChar())
            };

            config.Add(Trad.marche.UpperFirstChar(), () => {
                MarcheArret();
            });

            config.Add(Trad.arret.UpperFirstChar(), () => {
                MarcheArret(false);
            });

            Acr.UserDialogs.UserDialogs.Instance.ActionSheet(config);
        }

        /// <summary>
        /// The numbers come from NumerosResponsable as LoadBlocAdresse filled them. Each option
        /// dials the SubTitle, and an empty list gives a warning toast instead of an empty sheet.
        /// </summary>
        private void ContactResponsable()
        {
            var config = new Acr.UserDialogs.ActionSheetConfig()
            {
                Title = Trad.numero_contact_ask.UpperFirstChar(),
                UseBottomSheet = Xamarin.Forms.Device.RuntimePlatform != Xamarin.Forms.Device.Android,
                Cancel = new Acr.UserDialogs.ActionSheetOption(Trad.annuler.UpperFirstChar())
            };

            if (NumerosResponsable.Count > 0)
            {
                foreach (var item in NumerosResponsable)
                {
                    // Each lambda captures its own item from the foreach, so every option dials
                    // its own number.
                    config.Add(item.Title, () => AbstractAppManager.Instance.CallNumber(item.SubTitle));
                }
                Acr.UserDialogs.UserDialogs.Instance.ActionSheet(config);
            }
            else
            {
                evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Warning, Trad.aucun_numero_telephone.UpperFirstChar());
            }
        }

        /// <summary>
        /// Offers up to three numbers for the given person: mobile, office and home. A null person
        /// or one with no numbers gives the warning toast.
        /// </summary>
        private void ContactUsager(dao.Personne usager)
        {
            var config = new Acr.UserDialogs.ActionSheetConfig()
            {
                Title = Trad.numero_contact_ask.UpperFirstChar(),
                UseBottomSheet = Xamarin.Forms.Device.RuntimePlatform != Xamarin.Forms.Device.Android,
                Cancel = new Acr.UserDialogs.ActionSheetOption(Trad.annuler.UpperFirstChar())
            };
            bool atLeastOneValidPhone = false;

            if (usager != null)
            {
                if (!string.IsNullOrEmpty(usager.TelephonePortable))
                {
                    config.Add(Trad.portable.UpperFirstChar() + " : " + usager.TelephonePortable, () => AbstractAppManager.Instance.CallNumber(usager.TelephonePortable));
                    atLeastOneValidPhone = true;
                }

                if (!string.IsNullOrEmpty(usager.TelephoneBureau))
                {
                    config.Add(Trad.bureau.UpperFirstChar() + " : " + usager.TelephoneBureau, () => AbstractAppManager.Instance.CallNumber(usager.TelephoneBureau));
                    atLeastOneValidPhone = true;
                }

                if (!string.IsNullOrEmpty(usager.TelephoneDomicile))
                {
                    config.Add(Trad.domicile.UpperFirstChar() + " : " + usager.TelephoneDomicile, () => AbstractAppManager.Instance.CallNumber(usager.TelephoneDomicile));
                    atLeastOneValidPhone = true;
                }
            }

            if (atLeastOneValidPhone)
            {
                Acr.UserDialogs.UserDialogs.Instance.ActionSheet(config);
            }
            else
            {
                evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Warning, Trad.aucun_numero_telephone.UpperFirstChar());
            }
        }

        /// <summary>
        /// Leaves the sheet and stops the message subscriptions that MessageSubscribe added.
        /// </summary>
        public void Back()
        {
            // Unsubscribing first keeps MessagingCenter callbacks from reaching this view model
            // after the page is left.
            MessageUnsubscribe();
            base.Back();
        }

        /// <summary>
        /// The list view model is built on a worker thread with Entity as its parent. The page is
        /// created and pushed on the main thread, and HideMenu runs once that push has been posted.
        /// </summary>
        public async Task OpenPanier()
        {
            // The basket shows transferred and postponed work orders; this state is set on the
            // shared factory before the list is built.
            dao.WorkflowInterventionFactory.Factory.State = dao.EWorkFlowInterventionState._TransfertRealise | dao.EWorkFlowInterventionState._Reporte;

            var viewModel = await Task.Run(() =>
                {
                    var viewModel = new ListeInterventionViewModel();
                    viewModel.Init(EModeListIntervention.Panier, Trad.panier,
                        parentEntity: Entity);

                    return viewModel;
                }
            );

            MainThread.BeginInvokeOnMainThread(async () =>
            {
                var view = new Touch.ViewForms.Intervention.ListeHistoriquePanierIntervention { BindingContext = viewModel };

                await App.CurrentPage.Navigation.PushAsync(view);
            });


            HideMenu();
        }
#pragma warning restore 618
    }
}
