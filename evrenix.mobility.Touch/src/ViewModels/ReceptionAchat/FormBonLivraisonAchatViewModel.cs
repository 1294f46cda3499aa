/*
 * Drives the form for one purchase delivery receipt: it builds a new receipt from chosen order
 * lines and purchase requests, or reopens a stored one, then lets the user adjust received
 * quantities, add or remove receipt lines and photos, change the status and save. Init (or Create,
 * which ends in Init) must run first; it sets IsReadOnly from the status and starts several
 * async-void loaders (lines, personalisation, floating menu, pictures), which keep running after
 * it returns. IsReadOnly gates every editing command, and HasModifications tracks unsaved changes.
 * Photos are staged in TakenPicturesDataSource and DeletePicturesDataSource and written only by
 * Submit, which saves the entity, its lines and pictures, then starts Synchro to push the receipt
 * online and reload the lines.
 */
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewForms.ReceptionAchat;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using static engine.Sync;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;
using static evrenix.mobility.UIKit.Dialogs.Toast;

namespace evrenix.mobility.Touch.ViewModels.ReceptionAchat
{
    using Etablissement = dao.Etablissement;
    using Personne = dao.Personne;
    /// <summary>
    /// View model for the receipt form; Entity, Statut, SousStatut, ReferenceBL, Personnalisation,
    /// IsLoading, IsRefreshing, IsMenuOpen and the Init, BindToView, BindToEntity and
    /// CheckMandatory members come from the LivraisonAchatViewModel base class.
    /// </summary>
    public class FormBonLivraisonAchatViewModel : LivraisonAchatViewModel
    {
        #region PROPERTIES
        #region Not NotifyPropertyChanged

        /// <summary>
        /// Set to true at the end of the first LoadPersonnalisation run; any later call returns at
        /// once, including the one made from ValidateBL.
        /// </summary>
        private bool _persoLoaded = false;

        #endregion

        #region NotifyPropertyChanged

        /// <summary>
        /// Usually replaced as a whole (LoadReceiptLines, the add-line callback) rather than edited
        /// in place, so SetProperty raises one change for the view; the in-memory Init overload can
        /// set it to null.
        /// </summary>
        private ObservableCollectionFast<LigneLivraisonAchatViewModel> _listeLignesLivraison = new ObservableCollectionFast<LigneLivraisonAchatViewModel>();
        public ObservableCollectionFast<LigneLivraisonAchatViewModel> ListeLignesLivraison { get => _listeLignesLivraison; set => SetProperty(ref _listeLignesLivraison, value); }

        /// <summary>
        /// Pictures shown on the form: entries whose Persistent is set came from stored documents
        /// (LoadPicture), entries without it are new captures that Submit uploads.
        /// </summary>
        private ObservableCollection<MediaModelBL> _takenPicturesDataSource = new ObservableCollection<MediaModelBL>();

        public ObservableCollection<MediaModelBL> TakenPicturesDataSource
        {
            get => _takenPicturesDataSource;
            set => SetProperty(ref _takenPicturesDataSource, value);
        }

        /// <summary>
        /// Stored pictures the user removed; RemovePicture adds only entries with a Persistent
        /// document, and Submit deletes those documents once the entity saves.
        /// </summary>
        private ObservableCollection<MediaModelBL> _deletePicturesDataSource = new ObservableCollection<MediaModelBL>();
        public ObservableCollection<MediaModelBL> DeletePicturesDataSource
        {
            get => _deletePicturesDataSource;
            set => SetProperty(ref _deletePicturesDataSource, value);
        }

        private bool _hasModifications = false;

        /// <summary>
        /// Contains pending modifications
        /// </summary>
        public bool HasModifications
        {
            // A read-only receipt always reports no pending modifications, whatever the stored
            // flag holds.
            get => !IsReadOnly && _hasModifications;
            set => SetProperty(ref _hasModifications, value);
        }

        private string _texteStatut = string.Empty;

        public string TexteStatut
        {
            get => _texteStatut;
            set => SetProperty(ref _texteStatut, value);
        }

        public Color ColorStatut
        {
            get
            {
                // A null status passes null to GetColor; nothing raises a change for this property
                // when StatutObj is set, so status changes raise it by hand.
                return BitmapTools.GetColor(StatutObj?.CouleurFond);
            }
        }

        public Color ColorTextStatut
        {
            get
            {

                // Text color rule: on a transparent or white background the text is black;
                // otherwise the configured text color is used, or white when that color resolves
                // to transparent, e.g. a dark background with no text color gives white text.
                Color color = BitmapTools.GetColor(StatutObj?.CouleurTexte);
                if (ColorStatut.Equals(Color.Transparent) || ColorStatut.Equals(Color.White))
                {
                    return Color.Black;
                }
                else
                {
                    return color.Equals(Color.Transparent) ? Color.White : color;
                }
            }
        }

        /// <summary>
        /// Current status and sub-status chosen on the form, held apart from Entity; Submit copies
        /// their ids into Statut and SousStatut before BindToEntity, while ChangeStatut writes them
        /// straight to Entity.
        /// </summary>
        public dao.Statut StatutObj { get; set; } = null;
        public dao.SousStatut SousStatutObj { get; set; } = null;

        private bool _isReadOnly = false;

        /// <summary>
        /// Inform whether the current BL is readonly or not
        /// </summary>
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set => SetProperty(ref _isReadOnly, value);
        }


        private ObservableCollectionFast<ModelCommand> _floatingActionMenuPlusDataSource = new ObservableCollectionFast<ModelCommand>();

        /// <summary>
        /// Datasource of the floating action button menu
        /// </summary>
        public ObservableCollectionFast<ModelCommand> FloatingActionMenuPlusDataSource
        {
            get => _floatingActionMenuPlusDataSource;
            set
            {
                SetProperty(ref _floatingActionMenuPlusDataSource, value);
            }
        }

        private bool _isFloatingActionMenuPlusOpen = false;

        /// <summary>
        /// Inform whether the floating action menu plus is open or not
        /// </summary>
        public bool IsFloatingActionMenuPlusOpen
        {
            get => _isFloatingActionMenuPlusOpen;
            set
            {
                SetProperty(ref _isFloatingActionMenuPlusOpen, value);
                // IsMenuBackgroundVisible only mirrors this flag, so its change has to be raised
                // here for the overlay binding to update.
                RaisePropertyChange("IsMenuBackgroundVisible");
                IsMenuOpen = value;
            }
        }

        private bool _isFloatingActionButtonVisible = true;

        public bool IsFloatingActionButtonVisible
        {
            get => _isFloatingActionButtonVisible;
            set => SetProperty(ref _isFloatingActionButtonVisible, value);
        }

        private bool _isKeyboardShown = false;

        /// <summary>
        /// Defines whether the keyboard is shown or not
        /// </summary>
        public bool IsKeyboardShown
        {
            get => _isKeyboardShown;
            set
            {
                SetProperty(ref _isKeyboardShown, value);
                // Hides the floating button while the keyboard is up and keeps it hidden on a
                // read-only receipt; when the keyboard closes on an editable receipt the button is
                // shown again.
                IsFloatingActionButtonVisible = !IsReadOnly && !value;
            }
        }

        /// <summary>
        /// Inform whether the föating action menu background should be visible or not
        /// </summary>
        public bool IsMenuBackgroundVisible
        {
            get => IsFloatingActionMenuPlusOpen;
        }

        /// <summary>
        /// Result of CheckRefBL: false when the entered delivery reference was found on another
        /// receipt, true when it is empty or not found.
        /// </summary>
        private bool _isReferenceBLValide = true;

        public bool IsReferenceBLValide
        {
            get => _isReferenceBLValide;
            set => SetProperty(ref _isReferenceBLValide, value);
        }
        #endregion

        #region Command
        public System.Windows.Input.ICommand DecrementQuantiteReceptionneeCommand { get; set; }
        public System.Windows.Input.ICommand IncrementQuantiteReceptionneeCommand { get; set; }
        public System.Windows.Input.ICommand AddNewDeliveryLineCommand { get; set; }
        public System.Windows.Input.ICommand DeleteDeliveryLineCommand { get; private set; }
        public System.Windows.Input.ICommand ShowDialogAddPictureCommand { get; set; }
        public System.Windows.Input.ICommand ShowDialogRemovePictureCommand { get; set; }
        public System.Windows.Input.ICommand OpenPictureCommand { get; set; }
        public System.Windows.Input.ICommand LoadPicturesCommand { get; set; }
        public System.Windows.Input.ICommand SubmitCommand { get; set; }
        public System.Windows.Input.ICommand ShowDialogStatutCommand { get; set; }
        public System.Windows.Input.ICommand CheckRefBLCommand { get; set; }


        #endregion
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Binds every command to its handler and hooks the keyboard service events so
        /// IsKeyboardShown follows the keyboard state.
        /// </summary>
        public FormBonLivraisonAchatViewModel()
        {
            DecrementQuantiteReceptionneeCommand = new Command<LigneLivraisonAchatViewModel>(DecrementQuantiteReceptionnee);
            IncrementQuantiteReceptionneeCommand = new Command<LigneLivraisonAchatViewModel>(IncrementQuantiteReceptionnee);
            AddNewDeliveryLineCommand = new Command(AddNewDeliveryLine);
            DeleteDeliveryLineCommand = new Command<LigneLivraisonAchatViewModel>(DeleteDeliveryLine);
            OpenPictureCommand = new Command<MediaModelBL>(OpenPicture);
            ShowDialogAddPictureCommand = new Command(ShowDialogAddPicture);
            ShowDialogRemovePictureCommand = new Command<MediaModelBL>(ShowDialogRemovePicture);
            LoadPicturesCommand = new Command(LoadPicture);
            SubmitCommand = new Command(() => Submit());
            ShowDialogStatutCommand = new Command(() =>
            {
                // The status sheet opens only while the services report a connection; otherwise an
                // error toast asks for internet access.
                if (service.EvrenixServices.CanConnect)
                {
                    ShowDialogStatut();
                }
                else
                {
                    UIKit.Dialogs.Toast.Show(EBadge.Error, Trad.error_internet_required.UpperFirstChar());
                }
                    
            });
            KeyboardService.KeyboardIsShown += (sender, e) =>
            {
                IsKeyboardShown = true;
            };
            KeyboardService.KeyboardIsHidden += (sender, e) =>
            {
                IsKeyboardShown = false;
            };
            CheckRefBLCommand = new Command(CheckRefBL);
        }
        #endregion

        #region METHOD
        /// <summary>
        /// Opens a stored receipt: the base Init task is returned without being awaited, the form
        /// becomes read-only when the status code equals the validated code, and lines,
        /// personalisation, menu and pictures are loaded.
        /// </summary>
        public virtual Task Init(LivraisonAchat bonLivraison)
        {
            var task = base.Init(bonLivraison);
            // A null receipt or status makes the comparison false, so the form stays editable.
            IsReadOnly = bonLivraison?.Statut?.Code == data.Referentiel.Statuts.LivraisonAchat.CodeValidee;
            if (IsReadOnly)
            {
                IsFloatingActionButtonVisible = false;
            }
            BindToView();
            // LoadReceiptLines, LoadPersonnalisation and LoadFloatingActionMenus are async void,
            // so they keep running after Init returns and finish in any order.
            LoadReceiptLines();
            LoadPersonnalisation();
            LoadFloatingActionMenus();
            StatutObj = bonLivraison?.Statut;
            SousStatutObj = bonLivraison?.SousStatut;

            // Status label is the status text, plus " - " and the sub-status text when a
            // sub-status exists, e.g. "A" and "B" give "A - B".
            TexteStatut = StatutObj?.Libelle ?? string.Empty;

            if (SousStatutObj != null)
            {
                TexteStatut = $"{TexteStatut} - {SousStatutObj?.Libelle}";
            }
            LoadPicture();
            return task;
        }

        /// <summary>
        /// Opens a receipt whose lines are only in memory, as built by Create: lines are taken from
        /// the argument instead of the store, HasModifications starts true because nothing is saved
        /// yet, and the floating button starts hidden.
        /// </summary>
        public virtual Task Init(LivraisonAchat bonLivraison, List<LigneLivraisonAchatViewModel> listeLigneLivraisonAchat)
        {
            var task = base.Init(bonLivraison);
            IsReadOnly = bonLivraison?.Statut?.Code == data.Referentiel.Statuts.LivraisonAchat.CodeValidee;
            IsFloatingActionButtonVisible = false;
            HasModifications = true;
            BindToView();
            // The passed list is copied into a new collection; a null list leaves
            // ListeLignesLivraison null.
            ListeLignesLivraison = listeLigneLivraisonAchat == null ? null : new ObservableCollectionFast<LigneLivraisonAchatViewModel>(listeLigneLivraisonAchat.ToList()); 
            LoadPersonnalisation();
            LoadFloatingActionMenus();
            StatutObj = bonLivraison?.Statut;
            SousStatutObj = bonLivraison?.SousStatut;

            TexteStatut = StatutObj?.Libelle ?? string.Empty;

            if (SousStatutObj != null)
            {
                TexteStatut = $"{TexteStatut} - {SousStatutObj?.Libelle}";
            }
            LoadPicture();
            return task;
        }
        /// <summary>
        /// Create receipt entity for given order line (new viewmodel init)
        /// </summary>
        public void Create(List<LigneCommandeAchat> lignesCmdeAchat, List<DemandeAchat> das, Etablissement fournisseur)
        {
            // The current user's Personne is read through the online data manager using the
            // service's user identifier.
            Personne currentUser = DataManager.Online.GetObject<Personne>("Personne", service.EvrenixServices.Utilisateur);
            LivraisonAchat entity = DomainObjectFactory.NewObject<LivraisonAchat>();
            entity.Fournisseur = fournisseur;
            entity.DateLivraison = DateTime.Now;
            entity.LIVAVALIDEE_Quand = DateTime.Now;
            entity.Receptionneur = currentUser;
            entity.Statut = data.Referentiel.Statuts.LivraisonAchat.ObjCreee;
            List<LigneLivraisonAchatViewModel> listeLignesLivraisonTemp = new List<LigneLivraisonAchatViewModel>();
            foreach (LigneCommandeAchat ligneCmdeAchat in lignesCmdeAchat)
            {
                LigneLivraisonAchat _receiptLine = NewLLivAchat(ligneCmdeAchat, entity, currentUser);
                listeLignesLivraisonTemp.Add(new LigneLivraisonAchatViewModel(_receiptLine));
            }
            foreach (DemandeAchat da in das)
            {
                LigneLivraisonAchat _receiptLine = NewLLivAchat(da, entity, currentUser);
                listeLignesLivraisonTemp.Add(new LigneLivraisonAchatViewModel(_receiptLine));
            }
            Init(entity, listeLignesLivraisonTemp);
        }


        /// <summary>
        /// Return a newly filled Receipt line
        /// </summary>
        public LigneLivraisonAchat NewLLivAchat(LigneCommandeAchat lcmdeachat, LivraisonAchat entete, Personne currentUser)
        {
            LigneLivraisonAchat _receiptLine = DomainObjectFactory.NewObject<LigneLivraisonAchat>();
            _receiptLine.LigneCommande = lcmdeachat;
            _receiptLine.ImputationIntervention = lcmdeachat.ImputationIntervention;
            _receiptLine.Commande = lcmdeachat.Entete;
            _receiptLine.Libelle = lcmdeachat.Libelle;
            _receiptLine.Entete = entete;
            // Quantity still to receive is ordered minus already received, e.g. 10 ordered with 4
            // received gives a line of 6.
            _receiptLine.QuantiteAchatVente = lcmdeachat.QuantiteAchatVente - lcmdeachat.QuantiteReceptionnee;
            _receiptLine.ImputationPersonne = currentUser;
            _receiptLine.Statut = data.Referentiel.Statuts.LigneLivraisonAchat.ObjCreee;
            return _receiptLine;
        }

        /// <summary>
        /// Same as the order-line overload, but links the purchase request instead of an order line
        /// and order, and takes its quantities from the request.
        /// </summary>
        public LigneLivraisonAchat NewLLivAchat(DemandeAchat da, LivraisonAchat entete, Personne currentUser)
        {
            LigneLivraisonAchat _receiptLine = DomainObjectFactory.NewObject<LigneLivraisonAchat>();
            _receiptLine.DemandeAchat = da;
            _receiptLine.ImputationIntervention = da.ImputationIntervention;
            _receiptLine.Libelle = da.Libelle;
            _receiptLine.Entete = entete;
            _receiptLine.QuantiteAchatVente = da.QuantiteAchatVente - da.QuantiteReceptionnee;
            _receiptLine.ImputationPersonne = currentUser;
            _receiptLine.Statut = data.Referentiel.Statuts.LigneLivraisonAchat.ObjCreee;
            return _receiptLine;
        }

        /// <summary>
        /// Load receipt personalisation
        /// </summary>
        public async void LoadPersonnalisation()
        {
            // Runs once per instance; the work below runs on a background thread.
            if (_persoLoaded) return;
            await Task.Run(() =>
            {
                Personnalisation.ReadOnly = IsReadOnly;
                Dictionary<string, string> parametres = new Dictionary<string, string>();
                // Builds the lookup parameters from every runtime property of the receipt model,
                // one value per name, read from Entity.Model as text.
                foreach (PropertyInfo prop in typeof(data.ModelLivraisonAchat).GetRuntimeProperties())
                {
                    string name = prop.Name;
                    if (name.EndsWith("Id"))
                    {
                        // A trailing "Id" is trimmed, e.g. "StatutId" becomes "Statut"; when both
                        // "X" and "XId" exist, whichever comes later in the enumeration overwrites
                        // the other.
                        name = name.Substring(0, name.Length - 2);
                    }
                    // With no Entity, or a null property value, the parameter is an empty string.
                    parametres[name] = Entity != null ? prop.GetValue(Entity.Model)?.ToString() ?? string.Empty : string.Empty;
                }
                List<PersonnalisationModel> perso = LoadPersonnalisation("LivraisonAchat", parametres);
                Personnalisation.Load(perso);
                // The delivery reference is forced to required whatever the loaded personalisation
                // says.
                Personnalisation.ReferenceBL.Required = true;
                _persoLoaded = true;
            });
        }

        /// <summary>
        /// Load lines of receipt
        /// </summary>
        private async void LoadReceiptLines()
        {
            // Lines are read on a background thread and published to ListeLignesLivraison only
            // after the task completes, with IsLoading covering the whole load.
            IsLoading = true;
            List<LigneLivraisonAchatViewModel> lines = new List<LigneLivraisonAchatViewModel>();
            await Task.Run(() =>
            {
                Filtre filterOrderLinesLocal = new Filtre("LigneLivraisonAchat");
                // Offline lines whose header is this receipt; with no Entity the filter uses an
                // empty id.
                filterOrderLinesLocal.AddFiltreAttribute("EnteteId", Entity?.Id ?? string.Empty);
                List<LigneLivraisonAchat> deliveryLines = DataManager.Offline.GetObjects<LigneLivraisonAchat>(filterOrderLinesLocal);
                // When lines exist and a connection is available, the order lines they point to
                // are fetched online and appended to the offline store.
                if (deliveryLines.Any() && service.EvrenixServices.CanConnect)
                {
                    List<string> ids = deliveryLines.Where(x => x.LigneCommandeId != null).Select(x => x.LigneCommandeId).Distinct().ToList();
                    if (ids.Any())
                    {
                        Filtre orderLinesFilter = new Filtre("LigneCommandeAchat");
                        // Ids are joined with "|", e.g. ["a", "b"] becomes "a|b"; the Any check
                        // above keeps Aggregate from running on an empty sequence.
                        orderLinesFilter.AddFiltreAttribute("IdentifiantId", ids.Aggregate((a, b) => a + "|" + b));
                        service.EvrenixServices.Execute(() =>
                        {
                            List<DomainObject> objs;
                            objs = DataManager.Online.GetObjects(orderLinesFilter);
                            DataManager.Offline.Append("LigneCommandeAchat", objs);
                        });
                    }
                }
                List<DomainObject> deliveryObjs = new List<DomainObject>();
                if (deliveryLines.Count > 0)
                {
                    // Recomputes the received quantity of each linked purchase request by summing
                    // the quantities of offline receipt lines with the validated status that point
                    // to any of these requests.
                    if (deliveryLines.Any(x => x.DemandeAchat != null))
                    {
                        string ids = deliveryLines.Where(x => x.DemandeAchat != null).Select(x => x.DemandeAchat.GetUniqueId()).Aggregate((a, b) => a + "|" + b);
                        Filtre filterDeliveryFilter = new Filtre("LigneLivraisonAchat");
                        filterDeliveryFilter.AddFiltreAttribute("Statut", data.Referentiel.Statuts.LigneLivraisonAchat.CodeValidee);
                        filterDeliveryFilter.AddFiltreAttribute("DemandeAchat", ids);
                        deliveryObjs = DataManager.Offline.GetObjects<DomainObject>(filterDeliveryFilter);
                    }
                    // When no validated lines are found, each request keeps the received quantity
                    // it was loaded with; otherwise it is reset to zero before summing.
                    if (deliveryObjs != null && deliveryObjs.Count() > 0)
                    {
                        foreach (LigneLivraisonAchat deliveryLine in deliveryLines)
                        {
                            if (deliveryLine.DemandeAchat == null) continue;
                            deliveryLine.DemandeAchat.QuantiteReceptionnee = 0;
                            foreach (LigneLivraisonAchat deliveryLineReceived in deliveryObjs)
                            {
                                if (deliveryLine.DemandeAchatId == deliveryLineReceived.DemandeAchatId)
                                {
                                    // Example: two validated lines of 3 and 2 for the same request
                                    // give a received quantity of 5.
                                    deliveryLine.DemandeAchat.QuantiteReceptionnee += deliveryLineReceived.QuantiteAchatVente;
                                }
                            }
                        }
                    }
                }

                foreach (LigneLivraisonAchat deliveryLine in deliveryLines)
                {
                    lines.Add(new LigneLivraisonAchatViewModel(deliveryLine));
                }
            });

            // Replacing the whole collection raises one change for the bound list.
            ListeLignesLivraison = new ObservableCollectionFast<LigneLivraisonAchatViewModel>(lines);
            IsLoading = false;
        }

        /// <summary>
        /// Increment reception quantity
        /// </summary>
        private void IncrementQuantiteReceptionnee(LigneLivraisonAchatViewModel deliveryLine)
        {
            // An increase needs at least one unit left between ordered and received, and the new
            // value must not exceed QuantiteResteAReceptionner, e.g. 5 ordered with 4 received
            // passes the first test and becomes 5 only if 5 is within the remaining amount.
            if (deliveryLine != null && (deliveryLine.QuantiteCommandee - deliveryLine.QuantiteReceptionnee) >= 1 && (deliveryLine.QuantiteReceptionnee + 1) <= deliveryLine.QuantiteResteAReceptionner && !IsReadOnly)
            {
                deliveryLine.QuantiteReceptionnee = deliveryLine.QuantiteReceptionnee + 1;
                HasModifications = true;
            }
        }

        /// <summary>
        /// Decrement reception quantity
        /// </summary>
        private void DecrementQuantiteReceptionnee(LigneLivraisonAchatViewModel deliveryLine)
        {
            // Only acts at 1 or more, so the received quantity cannot drop below zero.
            if (deliveryLine != null && deliveryLine.QuantiteReceptionnee >= 1 && !IsReadOnly)
            {
                deliveryLine.QuantiteReceptionnee = deliveryLine.QuantiteReceptionnee >= 1 ? deliveryLine.QuantiteReceptionnee = deliveryLine.QuantiteReceptionnee - 1 : 0;
                HasModifications = true;
            }
        }

        /// <summary>
        /// Add new reception lines
        /// </summary>
        private void AddNewDeliveryLine()
        {
            // No new lines on a read-only receipt or when Statut holds the validated status id.
            if (IsReadOnly || Statut == (data.Referentiel.Statuts.LivraisonAchat.ObjValidee).Id) return;
            List<LigneCommandeAchat> selectedOrderLines = new List<LigneCommandeAchat>(); ;
            List<DemandeAchat> selectedDem = new List<DemandeAchat>();
            // The order lines and purchase requests already on the receipt are passed to the
            // selection page so they appear as already chosen.
            if (ListeLignesLivraison.Count > 0)
            {
                selectedOrderLines = ListeLignesLivraison.Where(x => x.LigneLivraison?.LigneCommande != null).Select(x => x.LigneLivraison?.LigneCommande).ToList();
                selectedDem = ListeLignesLivraison.Where(x => x.LigneLivraison?.DemandeAchat != null).Select(x => x.LigneLivraison?.DemandeAchat).ToList();
            }

            ListeCommandeAchatViewModel listeCmdeAchatViewModel = new ListeCommandeAchatViewModel();
            // The selection page returns its choice through AddNewDeliveryLine_Callback.
            listeCmdeAchatViewModel.Init(Entity, new ViewModelBase.ActionCallBack<object>(AddNewDeliveryLine_Callback), selectedOrderLines,selectedDem);
            ListeCommandeAchatView listeCmdeAchatView = new ListeCommandeAchatView() { BindingContext = listeCmdeAchatViewModel };
            App.CurrentPage.Navigation.PushAsync(listeCmdeAchatView);
            IsFloatingActionMenuPlusOpen = false;
            RaisePropertyChange("IsMenuBackgroundVisible");
        }

        /// <summary>
        /// Checks that the entered delivery reference is not already on another receipt: an empty
        /// reference is valid, and an unchanged reference that matches Entity returns early,
        /// leaving IsReferenceBLValide as it was.
        /// </summary>
        private void CheckRefBL()
        {
            if (!string.IsNullOrEmpty(ReferenceBL))
            {
                if (Entity != null && Entity.ReferenceBL == ReferenceBL)
                    return;
                bool exist = false;
                Filtre filter = new Filtre("LivraisonAchat");
                // The filter value is the reference with "!" appended, used for both the offline
                // and the online lookup.
                filter.AddFiltreAttribute("ReferenceBL", ReferenceBL + "!");

                DomainObject result = DataManager.Offline.GetObject<DomainObject>(filter);

                exist = result != null;

                // The online lookup runs only when nothing was found offline and a connection is
                // available.
                if (!exist && service.EvrenixServices.CanConnect)
                {
                    // Call an OnLine Service
                    try
                    {
                        if (service.EvrenixServices.CanConnect)
                        {
                            // use the service class
                            exist = DataManager.Online.GetObject<DomainObject>(filter) != null;
                        }
                        else
                        {
                            exist = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An online failure is logged and leaves exist false, so the reference is
                        // treated as unused.
                        Diagnostic.Log(Diagnostic.ELevelLog.Error, "CheckRefBL", ex.Message, ex);
                    }
                }

                if (exist)
                {
                    // A duplicate shows a warning and marks the reference invalid, but does not
                    // clear it.
                    Dialog.ShowAlert(Trad.avertissement.UpperFirstChar(), Trad.reference_bl_existante.UpperFirstChar(), Trad.fermer.UpperFirstChar());
                }
                IsReferenceBLValide = !exist;
            }
            else
            {
                IsReferenceBLValide = true;
            }
        }


        /// <summary>
        /// Callback called once new reception lines are added
        /// </summary>
        public bool AddNewDeliveryLine_Callback(object parameter)
        {
            App.CurrentPage.Navigation.PopAsync();
            IsLoading = true;
            List<LigneCommandeAchat> selectedOrderLines = new List<LigneCommandeAchat>();
            List<DemandeAchat> selectedDemandeAchat = new List<DemandeAchat>();
            List<LigneLivraisonAchatViewModel> listeLignesLivraisonTemp = new List<LigneLivraisonAchatViewModel>();
            Personne currentUser = DataManager.Online.GetObject<Personne>("Personne", service.EvrenixServices.Utilisateur);
            // Any parameter other than the expected tuple of order lines and purchase requests
            // leaves both selections empty, which removes every current line below.
            if (parameter is Tuple<List<LigneCommandeAchat>, List<DemandeAchat>>)
            {
                selectedOrderLines = ((Tuple<List<LigneCommandeAchat>, List<DemandeAchat>>)parameter).Item1;
                selectedDemandeAchat = ((Tuple<List<LigneCommandeAchat>, List<DemandeAchat>>)parameter).Item2;
            }
            foreach (LigneCommandeAchat ligneCommandeAchat in selectedOrderLines)
            {
                // A selected order line that already has a receipt line keeps that view model; a
                // new one gets a fresh receipt line that is saved at once.
                if (ListeLignesLivraison.Any(x => x.LigneLivraison?.LigneCommandeId == ligneCommandeAchat.Id))
                {
                    LigneLivraisonAchatViewModel ligneLivraisonAchatViewModel = ListeLignesLivraison.FirstOrDefault(x => x.LigneLivraison?.LigneCommandeId == ligneCommandeAchat.Id);
                    if (ligneLivraisonAchatViewModel != null)
                    {
                        listeLignesLivraisonTemp.Add(ligneLivraisonAchatViewModel);
                        // Taking kept lines out of ListeLignesLivraison leaves only the deselected
                        // ones there once both loops finish.
                        ListeLignesLivraison.Remove(ligneLivraisonAchatViewModel);
                    }
                }
                else
                {
                    LigneLivraisonAchat _lLivAchat = NewLLivAchat(ligneCommandeAchat, Entity, currentUser);
                    listeLignesLivraisonTemp.Add(new LigneLivraisonAchatViewModel(_lLivAchat));
                    _lLivAchat.Save();
                }
            }

            foreach(DemandeAchat demandeAchat in selectedDemandeAchat)
            {
                if (ListeLignesLivraison.Any(x => x.LigneLivraison?.DemandeAchatId == demandeAchat.Id))
                {
                    LigneLivraisonAchatViewModel ligneLivraisonAchatViewModel = ListeLignesLivraison.FirstOrDefault(x => x.LigneLivraison?.DemandeAchatId == demandeAchat.Id);
                    if (ligneLivraisonAchatViewModel != null)
                    {
                        listeLignesLivraisonTemp.Add(ligneLivraisonAchatViewModel);
                        ListeLignesLivraison.Remove(ligneLivraisonAchatViewModel);
                    }
                }
                else
                {
                    LigneLivraisonAchat _lLivAchat = NewLLivAchat(demandeAchat, Entity, currentUser);
                    listeLignesLivraisonTemp.Add(new LigneLivraisonAchatViewModel(_lLivAchat));
                    _lLivAchat.Save();
                }
            }

            // Every line still in the old list was deselected, so its receipt line is deleted.
            foreach(LigneLivraisonAchatViewModel toDelete in ListeLignesLivraison)
            {
                toDelete.LigneLivraison?.Delete();
            }

            // The success toast depends on the entity save, but the rebuilt list is published
            // either way.
            if (Entity.Save())
            {
                Toast.Show(EBadge.Success, Trad.modifications_enregistrees.UpperFirstChar());
            }
            ListeLignesLivraison = new ObservableCollectionFast<LigneLivraisonAchatViewModel>(listeLignesLivraisonTemp);
            IsLoading = false;
            return true;
        }

        /// <summary>
        /// Delete given reception line
        /// </summary>
        public void DeleteDeliveryLine(LigneLivraisonAchatViewModel lineToDelete = null)
        {
            // Does nothing on a read-only receipt or with no line; the line leaves the list before
            // Delete is called, so a failed delete still removes it from the screen, just without
            // the toast.
            if (lineToDelete != null && !IsReadOnly)
            {
                ListeLignesLivraison.Remove(lineToDelete);
                if (lineToDelete.LigneLivraison.Delete())
                {
                    Toast.Show(EBadge.Success, Trad.ligne_reception_supprimee.UpperFirstChar());
                }
            }
        }

        private void LoadPicture()
        {
            // The factory is a shared instance, so its Persistent must point to this receipt
            // before LoadDocuments fills DocumentsData.
            LivraisonAchatFactory.Factory.Persistent = Entity;
            LivraisonAchatFactory.Factory.LoadDocuments();
            // Rebuilds only the shown pictures; DeletePicturesDataSource is left as it is.
            TakenPicturesDataSource.Clear();
            foreach (RelDocumentFichier picture in LivraisonAchatFactory.Factory.DocumentsData)
            {
                // define picture name (i know that the right way to read the name would be to read the filename in the xref table 
                string fileName = picture.Fichier == null ? Path.Combine(AppManagerAccess.Manager.UpdateDirectory, picture.NomFichierLocal) : Path.Combine(AppManagerAccess.Manager.UpdateDirectory, "in_" + (picture.Fichier?.GetUniqueId() ?? string.Empty) + Path.GetExtension(picture.Fichier?.Nom));
                if (!string.IsNullOrEmpty(fileName))
                {
                    MediaModelBL photo = new MediaModelBL(fileName) { Persistent = picture };
                    TakenPicturesDataSource.Add(photo);
                }
            }
        }

        /// <summary>
        /// Adds the picked photo as a new picture without a Persistent document, so Submit uploads
        /// it, and marks the form modified.
        /// </summary>
        private async void PickPicture()
        {
            IsLoading = true;

            var file = await CameraService.PickPhoto(true, (string filePath) =>
            {
                if (!string.IsNullOrEmpty(filePath))
                {
                    MediaModelBL model = new MediaModelBL(filePath);
                    TakenPicturesDataSource.Add(model);
                    HasModifications = true;
                }
            });
            IsLoading = false;
        }

        private async void TakePicture()
        {
            IsLoading = true;
            // Captures a photo with the camera service and adds it as a new, not yet uploaded
            // picture, as PickPicture does.
            var file = await CameraService.TakePhoto("LigneLivraisonAchat", string.Empty, true, (string filePath) =>
            {
                if (!string.IsNullOrEmpty(filePath))
                {
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        MediaModelBL model = new MediaModelBL(filePath);
                        TakenPicturesDataSource.Add(model);
                        HasModifications = true;
                    }
                }
            });
            IsLoading = false;
        }

        /// <summary>
        /// Opens the picture file in an external app as an image.
        /// </summary>
        private async void OpenPicture(MediaModelBL model)
        {
            await LauncherAppService.OpenFileAsync(model.Path, EApplicationContentType.Image);
        }

        /// <summary>
        /// A stored picture is queued for deletion and marks the form modified; a picture not yet
        /// uploaded is only dropped from the list.
        /// </summary>
        private void RemovePicture(MediaModelBL model)
        {
            if (model == null) return;
            if (model?.Persistent != null)
            {
                DeletePicturesDataSource.Add(model);
                HasModifications = true;
            }
            TakenPicturesDataSource.Remove(model);
        }

        private async void ShowDialogAddPicture()
        {
            // The action sheet is built on a background thread but must be shown on the main
            // thread; each option starts TakePicture or PickPicture.
            await Task.Run(() =>
            {
                Acr.UserDialogs.ActionSheetConfig cfg = new Acr.UserDialogs.ActionSheetConfig
                {
                    Cancel = new Acr.UserDialogs.ActionSheetOption(Trad.annuler.UpperFirstChar())
                };
                cfg.Add(Trad.prendre_une_photo.UpperFirstChar(), () =>
                {
                    TakePicture();
                });
                cfg.Add(Trad.phototheque.UpperFirstChar(), () =>
                {
                    PickPicture();
                });
                MainThread.BeginInvokeOnMainThread(new Action(() => Acr.UserDialogs.UserDialogs.Instance.ActionSheet(cfg)));
            });
        }

        private void ShowDialogRemovePicture(MediaModelBL model)
        {
            if (!IsReadOnly)
            {
                // Removal asks for confirmation and is not offered on a read-only receipt.
                evrenix.mobility.UIKit.Dialogs.Dialog.ShowQuestion(Trad.avertissement.UpperFirstChar(), Trad.ask_confirmer_suppression_image.UpperFirstChar(), () => RemovePicture(model), null, Trad.oui, Trad.non);

            }
        }

        /// <summary>
        /// Saves the form: checks mandatory fields, copies the status into the entity, saves the
        /// entity, then its lines, new photos and photo deletions, and starts a sync; nothing is
        /// saved when the mandatory check fails.
        /// </summary>
        private async void Submit(bool showMessage = true)
        {
            IsLoading = true;

            bool result = await Task.Run(() =>
            {
                if (!CheckMandatory())
                {
                    Toast.Show(EBadge.Error, Trad.erreur_validation_message.UpperFirstChar());
                    return false;
                }

                // Keeps the current Statut when no status object is set; the sub-status becomes
                // empty when none is chosen.
                Statut = StatutObj?.Id ?? Statut;
                SousStatut = SousStatutObj?.Id ?? string.Empty;

                BindToEntity();
                // Only lines with a received quantity above zero are saved; lines at zero are left
                // as they are in the store.
                List<LigneLivraisonAchat> list = ListeLignesLivraison.Where(x => x.QuantiteReceptionnee > 0).Select(x => x.LigneLivraison).ToList();
                // Lines, photos and deletions are written only after the entity save succeeds.
                if (Entity.Save())
                {
                    foreach (LigneLivraisonAchat model in list)
                    {
                        model.Save();
                    }
                    foreach (MediaModelBL photo in TakenPicturesDataSource)
                    {
                        if (photo.Persistent == null)
                        {
                            // It's a new Photo -> add
                            LivraisonAchatFactory.Factory.AjouterPhoto(Entity, photo.Path, "");
                        }
                    }
                    foreach (MediaModelBL photo in DeletePicturesDataSource)
                    {
                        if (photo.Persistent != null)
                        {
                            // It's a picture to remove -> delete
                            photo.Persistent.Delete();
                        }
                    }
                    if (showMessage) Toast.Show(EBadge.Success, Trad.modifications_enregistrees.UpperFirstChar());
                    HasModifications = false;
                    // Synchro is async void, so it starts here and Submit completes without
                    // waiting for it.
                    Synchro();
                    return true;
                }
                else
                {
                    Toast.Show(EBadge.Error, Trad.erreur_enregistrement.UpperFirstChar());
                    return false;
                }
            });
            IsLoading = false;
        }

        /// <summary>
        /// Pushes receipts online, refreshes the referenced order lines in the offline store and
        /// reloads the lines, but only when connected and no sync is already running; otherwise it
        /// shows a toast that saving is not possible.
        /// </summary>
        private async void Synchro()
        {
            IsRefreshing = true;
            bool res = await Task.Run(() =>
            {
                if (service.EvrenixServices.CanConnect && !engine.Sync.Engine.Running)
                {
                    service.EvrenixServices.ExecuteAndResult<bool>(() =>
                    {
                        engine.Sync.Engine.SyncLivraisonAchat(true);

                        List<string> commandLinesIds = ListeLignesLivraison.Where(l => l.LigneLivraison.LigneCommandeId != null).Select(l => l.LigneLivraison.LigneCommandeId).Distinct().ToList();
                        if (commandLinesIds.Any())
                        {
                            Filtre commandLinesFilter = new Filtre("LigneCommandeAchat");
                            // Order line ids are joined with "|", e.g. "a|b", and the fetched
                            // order lines are appended to the offline store.
                            commandLinesFilter.AddFiltreAttribute("IdentifiantId", string.Join("|", commandLinesIds));
                            DataManager.Offline.Append("LigneCommandeAchat", DataManager.Online.GetObjects<DomainObject>(commandLinesFilter));
                        }

                        LoadReceiptLines();
                        return true;
                    }, true, true, false);
                    return true;
                }
                else
                {
                    Acr.UserDialogs.UserDialogs.Instance.Toast(Trad.enregistrement_impossible.UpperFirstChar());
                    return false;
                }
            });
            IsRefreshing = false;
        }

        /// <summary>
        /// Removes the order selection page and the receiving list page from the stack, the first
        /// match of each, before the base Back runs, so going back skips them.
        /// </summary>
        protected override void Back()
        {
            Page page = App.CurrentPage.Navigation.NavigationStack.FirstOrDefault(x => x is ListeCommandeAchatView);
            if (page != null)
            {
                App.CurrentPage.Navigation.RemovePage(page);
            }
            Page page2 = App.CurrentPage.Navigation.NavigationStack.FirstOrDefault(x => x is ListeReceptionnerAchatView);
            if (page2 != null)
            {
                App.CurrentPage.Navigation.RemovePage(page2);
            }
            base.Back();
        }

        /// <summary>
        /// Validates the receipt: applies the chosen status, saves, marks every line validated,
        /// refreshes status text and colors, reloads lines and locks the form.
        /// </summary>
        private void ValidateBL(core.ModelItem item)
        {
            StatutObj = StatutHelper.GetObject(item.Statut);
            SousStatutObj = SousStatutHelper.GetObject(item.SousStatut);

            // Submit runs as async void and is not awaited, so the line updates below start while
            // it is still working.
            Submit(false);
            foreach (LigneLivraisonAchatViewModel line in ListeLignesLivraison)
            {
                if(line.LigneLivraison != null)
                {
                    LigneLivraisonAchat l = line.LigneLivraison;
                    l.Statut = data.Referentiel.Statuts.LigneLivraisonAchat.ObjValidee;
                    l.Save();
                }
            }
            TexteStatut = StatutObj?.Libelle ?? string.Empty;
            if (SousStatutObj != null)
            {
                TexteStatut = $"{TexteStatut} - {SousStatutObj?.Libelle}";
            }
            RaisePropertyChange("ColorStatut");
            RaisePropertyChange("ColorTextStatut");
            LoadReceiptLines();
            IsReadOnly = true;
            IsFloatingActionButtonVisible = false;
            // The read-only flags are set directly on these personalisation fields, since
            // LoadPersonnalisation returns at once after its first run.
            Personnalisation.ReferenceBL.ReadOnly = true;
            Personnalisation.Note.ReadOnly = true;
            LoadPersonnalisation();
            Toast.Show(EBadge.Success, Trad.confirm_bl_termine.UpperFirstChar());
        }

        private void ShowDialogStatut()
        {
            // Status picker: a bottom sheet on every platform except Android, with one option per
            // status item from the factory.
            Acr.UserDialogs.ActionSheetConfig cfg = new Acr.UserDialogs.ActionSheetConfig
            {
                Title = Trad.bon_reception.UpperFirstChar(),
                Message = Trad.select_statut_br.UpperFirstChar(),
                UseBottomSheet = Device.RuntimePlatform != Device.Android,
                Cancel = new Acr.UserDialogs.ActionSheetOption(Trad.annuler.UpperFirstChar())
            };

            foreach (core.ModelItem item in LivraisonAchatFactory.LoadStatuts())
            {
                cfg.Add(item.Title, () => ChangeStatut(item));
            }

            Acr.UserDialogs.UserDialogs.Instance.ActionSheet(cfg);
        }

        private async void ChangeStatut(core.ModelItem item)
        {
            // The validation path runs only when the chosen status is the validated status and the
            // "droit.statut." setting for the validated code is true (false by default); choosing
            // it without that setting goes to the else branch and is stored like any other status.
            if (item.Statut == (data.Referentiel.Statuts.LivraisonAchat.ObjValidee?.Id ?? string.Empty) && ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.statut." + data.Referentiel.Statuts.LivraisonAchat.CodeValidee, false))
            {
                // Changes are saved before the confirmation question; cancelling keeps that save
                // but does not validate.
                Submit(false);
                bool result = await Dialog.ShowQuestionAsync(Trad.ask_valider_br_title.UpperFirstChar(), Trad.ask_valider_br_message.UpperFirstChar(), Trad.ok, Trad.annuler);

                if (result)
                {
                    ValidateBL(item);
                }
            }
            else
            {
                // Other statuses are applied straight to the entity and saved without Submit, so
                // pending line quantities and pictures are not written here.
                StatutObj = StatutHelper.GetObject(item.Statut);
                SousStatutObj = SousStatutHelper.GetObject(item.SousStatut);

                TexteStatut = StatutObj?.Libelle ?? string.Empty;

                if (SousStatutObj != null)
                {
                    TexteStatut = $"{TexteStatut} - {SousStatutObj?.Libelle}";
                }
                RaisePropertyChange("ColorStatut");
                RaisePropertyChange("ColorTextStatut");
                Entity.Statut = StatutObj;
                Entity.SousStatut = SousStatutObj;
                Entity.Save();
            }
        }

        /// <summary>
        /// Builds the floating menu on a background thread, only for an editable receipt: the
        /// new-line entry is added when the user holds the "ligneLivraisonAchat.nouveau" right and
        /// the receipt status is created.
        /// </summary>
        public async void LoadFloatingActionMenus()
        {
            await Task.Run(() =>
            {
                if (Entity != null && !IsReadOnly)
                {
                    ObservableCollectionFast<ModelCommand> floatingActionMenuPlusSourceTemp = new ObservableCollectionFast<ModelCommand>();
                    if (DroitManager.Authorized("ligneLivraisonAchat.nouveau", "livraisonAchat"))
                    {
                        if (Entity.Statut?.Code == data.Referentiel.Statuts.LivraisonAchat.CodeCreee)
                        {
                            floatingActionMenuPlusSourceTemp.Add(new ModelCommand() { Command = AddNewDeliveryLineCommand, Icone = Extensions.FileImageExtension.Convert("plus.png"), Title = Trad.nouvelle_ligne_reception.UpperFirstChar() });
                        }
                    }

                    MainThread.BeginInvokeOnMainThread(new Action(() =>
                    {
                        // The menu is assigned on the main thread; an empty menu hides the
                        // floating button.
                        FloatingActionMenuPlusDataSource = floatingActionMenuPlusSourceTemp;
                        if (floatingActionMenuPlusSourceTemp.Count <= 0)
                        {
                            IsFloatingActionButtonVisible = false;
                        }
                    })); //Obligatoire sur Android
                }

            });
        }

        #endregion
    }
}
