/*
 * Drives the quote detail screen. Init loads the stored offline copy of a quote and shares it
 * through DevisFactory.Factory.Persistent, so the factory's line, document and status loaders all
 * work on the same object. RefreshView then rebuilds the status sheet, contact numbers, total,
 * menus and line/document counters, mostly on background tasks that post property changes back to
 * the main thread. Status changes go through ChangeDevisStatus, which checks rights and mandatory
 * sub-statuses before it saves or, for a refusal, asks for a refusal cause. Acceptance refreshes
 * the quote online and shows a signature template or the bundled report. Once signed, the quote is
 * set to accepted, one intervention is created per parc code, and the email send is offered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using core;
using dao;
using data;
using evrenix.mobility.Engine;
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using tools;
using System.Threading;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using evrenix.mobility.Touch.ViewForms.Resources;
using Acr.UserDialogs;
using evrenix.mobility.Touch.Cultures;
using service;
using engine;
using Microsoft.AppCenter.Crashes;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.UIKit.Dialogs;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using static data.Enums;
using evrenix.mobility.Touch.ViewModels.Document;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewForms.Devis;
using evrenix.mobility.Touch.ViewForms.Devis.FormDevis;
using evrenix.mobility.Touch.ViewModels.Devis.FormDevis;

namespace evrenix.mobility.Touch.ViewModels.Devis
{
    using Article = dao.Article;
    using Personne = dao.Personne;
    using CodeLibelle = dao.CodeLibelle;
    using Devis = dao.Devis;
    using Document = dao.Document;
    using Intervention = dao.Intervention;

	/// <summary>
	/// Builds on DevisViewModel, whose Entity, Init, Back, IsLoading, Note, Montant and MontantTTC
	/// members are used throughout. Entity is the quote being shown, and most methods also reach it
	/// through DevisFactory.Factory.Persistent, which Init and RefreshView keep pointing at Entity.
	/// </summary>
	public class FicheDevisViewModel : DevisViewModel
    {
        #region Attributes

        /// <summary>
        /// The kebab menu starts visible but read-only; LoadKebabMenu clears the read-only flag
        /// only once it has produced at least one command.
        /// </summary>
        private bool _isKebabMenuVisible = true;
        private bool _isKebabMenuReadonly = true;
        private bool _isKebabMenuOpen = false;
        /// <summary>
        /// LoadKebabMenu replaces this collection as a whole on the main thread instead of editing
        /// it. Code holding the old reference therefore does not see new entries.
        /// </summary>
        private ObservableCollectionFast<ModelCommand> _kebabMenuDataSource = new ObservableCollectionFast<ModelCommand>();        

        /// <summary>
        /// Both floating menu sources stay empty until LoadFloatingActionMenus runs with a non-null
        /// Entity and ReadOnly false. After that it swaps in fresh collections.
        /// </summary>
        private ObservableCollectionFast<ModelCommand> _floatingActionMenuPhotosDataSource = new ObservableCollectionFast<ModelCommand>();
        private ObservableCollectionFast<ModelCommand> _floatingActionMenuPlusDataSource = new ObservableCollectionFast<ModelCommand>();       
        /// <summary>
        /// The open flags are mutually exclusive through their setters. The enabled flags are
        /// switched off while an acceptance is in progress, and switching one off also closes its
        /// menu.
        /// </summary>
        private bool _isFloatingActionMenuPhotoOpen = false;
        private bool _isFloatingActionMenuPhotoEnabled = true;
        private bool _isFloatingActionMenuPlusOpen = false;
        private bool _isFloatingActionMenuPlusEnabled = true;

        /// <summary>
        /// The refresh button is disabled during acceptance and during
        /// AfterAcceptationDevisProcess, and re-enabled when they finish or when
        /// CancelAccepterDevis runs.
        /// </summary>
        private bool _isRefreshButtonVisible = true;
        private bool _isRefreshButtonEnabled = true;
        private bool _isLignesVisible = false;
        private string _titleLignes = string.Empty;
        private bool _isDevisSigned = false;
        private bool _isDocumentsVisible = false;

        /// <summary>
        /// Gates LoadFloatingActionMenus and StatutReadOnly. Only this class and derived classes
        /// can change it, through the protected setter.
        /// </summary>
        private bool _readOnly = false;
        /// <summary>
        /// Stops RefreshView from starting a second pass while one is in progress, for example when
        /// Init or a loader triggers it again. It is reset in a finally block, so it covers only
        /// the synchronous part; the loaders it starts keep running afterwards.
        /// </summary>
        private bool _isRefreshing = false;

        /// <summary>
        /// Replaced at the start of each acceptance. CancelAccepterDevis cancels and disposes it,
        /// and AccepterDevisAsync checks its token before each step that would show a page. Leaving
        /// the screen or sending the quote therefore stops a pending acceptance from presenting the
        /// signature page.
        /// </summary>
        private CancellationTokenSource _acceptationCancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Holds DateTime.MinValue until BindToView copies the creation date from a non-null
        /// Entity.
        /// </summary>
        private DateTime _dateCreation = DateTime.MinValue;
        private string _isLoadingText = string.Empty;
        #endregion

        #region Properties
        /// <summary>
        /// Set by Init; a null argument becomes an empty string. Forwarded to the lines page by
        /// OpenLignes.
        /// </summary>
        public string CallerShapetype { get; private set; } = string.Empty;
        /// <summary>
        /// Starts as the value given to Init. LoadRecapButtons then replaces it with the parc of
        /// the last loaded line, and the value is passed to every new catalogue or free line.
        /// </summary>
        public string CurrentImputationParcId { get; private set; } = string.Empty;
        /// <summary>
        /// Filled by LoadStatus from the factory. When empty, StatutReadOnly becomes true and the
        /// status sheet cannot be opened.
        /// </summary>
        public List<ModelItem> DataSourceStatutsDevis { get; private set; } = new List<ModelItem>();              
        /// <summary>
        /// Both number lists are cleared and refilled in place by their loaders. Their visibility
        /// properties are derived from the count, so the loaders raise those properties by name
        /// after filling.
        /// </summary>
        public List<ModelItem> NumerosInterlocuteur { get; private set; } = new List<ModelItem>();        
        public List<ModelItem> NumerosClient { get; private set; } = new List<ModelItem>();
        /// <summary>
        /// Stays null until LoadFormulaire is called with a non-null Entity. Each call replaces it
        /// with a new instance.
        /// </summary>
        public FormDevisViewModel FormEditDevisViewModel { get; private set; }
        

        public Color ColorStatut
        {
            get
            {
                // A status without a background colour falls back to a light grey, given as its
                // hex string, so BitmapTools.GetColor always receives a value.
                var color = string.IsNullOrEmpty(Entity?.Statut?.CouleurFond) ? Colors.GrisClair3.ToHex() : Entity?.Statut?.CouleurFond;
                return BitmapTools.GetColor(color);
            }
        }
        public Color ColorTextStatut
        {
            get
            {
                // The text colour falls back to black when the status defines none.
                var color = !string.IsNullOrEmpty(Entity?.Statut?.CouleurTexte) ? Entity?.Statut?.CouleurTexte : Color.Black.ToHex();
                return BitmapTools.GetColor(color);
            }
        }
        public string StatutDevis
        {
            get
            {
                // An unset Entity or status yields an empty label rather than a null, which keeps
                // bindings blank.
                if (Entity == null || Entity.Statut == null)
                    return string.Empty;
                // With a sub-status, the label is the status label, a hyphen surrounded by spaces,
                // then the sub-status label. A status "A" with sub-status "B" gives "A - B";
                // without a sub-status it is just "A".
                var autreVisureString = Entity?.SousStatut != null ? Entity.Statut.Libelle + " - " + Entity.SousStatut.Libelle : Entity.Statut.Libelle;
                return autreVisureString;
            }
        }
        /// <summary>
        /// The status action sheet that ShowStatusDialogCommand opens. LoadStatus rebuilds it with
        /// one option per available status. EmailsComplementairesCompleted may overwrite it with
        /// only the "sent" sub-statuses and a different title, and it stays that way until
        /// LoadStatus runs again.
        /// </summary>
        private ActionSheetConfig _acrConfigStatutsDevis;

        // Visibilité des zones
        public bool IsLignesVisibles
        {
            get => _isLignesVisible;
            set => SetProperty(ref _isLignesVisible, value);
        }
        public string TitleLignes
        {
            get => _titleLignes;
            set => SetProperty(ref _titleLignes, value);
        }
        public bool IsDocumentsVisibles
        {
            get => _isDocumentsVisible;
            set => SetProperty(ref _isDocumentsVisible, value);
        }
        /// <summary>
        /// The contact button shows only when at least one phone number was found, not merely when
        /// a contact exists.
        /// </summary>
        public bool IsInterlocuteurVisible { get { return NumerosInterlocuteur != null && NumerosInterlocuteur.Count > 0; } }
        public string InterlocuteurNomComplet { get { return Entity?.Interlocuteur?.NomComplet ?? string.Empty; } }

        public bool IsClientVisible { get => NumerosClient != null && NumerosClient.Count > 0; }
        public string ClientNomComplet { get => Entity?.Client?.NomComplet ?? string.Empty; }
        // ReadOnly
        public bool ReadOnly
        {
            get => _readOnly;
            protected set => SetProperty(ref _readOnly, value);
        }
        public DateTime DateCreation
        {
            get => _dateCreation;
            set => SetProperty(ref _dateCreation, value);
        }
        public bool StatutReadOnly
        {
            // A null status list counts as zero entries, so the status is also read-only before
            // LoadStatus has run.
            get => ReadOnly || (DataSourceStatutsDevis?.Count ?? 0) == 0;
        }
        public bool IsKebabMenuVisible
        {
            get => _isKebabMenuVisible;
            set => SetProperty(ref _isKebabMenuVisible, value);
        }
        public bool IsKebabMenuReadonly
        {
            get => _isKebabMenuReadonly;
            set => SetProperty(ref _isKebabMenuReadonly, value);
        }
        public bool IsKebabMenuOpen
        {
            get => _isKebabMenuOpen;
            set
            {
                // Opening the kebab menu closes the two floating menus first, so at most one menu
                // is open. Closing it leaves the others unchanged.
                if (value == true)
                {
                    IsFloatingActionMenuPlusOpen = false;
                    IsFloatingActionMenuPhotoOpen = false;
                }
                SetProperty(ref _isKebabMenuOpen, value);
            }
        }

        public ObservableCollectionFast<ModelCommand> KebabMenuDataSource
        {
            get => _kebabMenuDataSource;
            set => SetProperty(ref _kebabMenuDataSource, value);
        }

        public ObservableCollectionFast<ModelCommand> FloatingActionMenuPhotoDataSource
        {
            get => _floatingActionMenuPhotosDataSource;
            set => SetProperty(ref _floatingActionMenuPhotosDataSource, value);
        }
        public ObservableCollectionFast<ModelCommand> FloatingActionMenuPlusDataSource
        {
            get => _floatingActionMenuPlusDataSource;
            set => SetProperty(ref _floatingActionMenuPlusDataSource, value);
        }
        public bool IsFloatingActionMenuPhotoOpen
        {
            get => _isFloatingActionMenuPhotoOpen;
            set
            {
                // The flag is stored before the other menus are closed. Those menus' setters write
                // IsMenuOpen = false, and IsMenuOpen is assigned from this value afterwards, so
                // opening this menu still leaves IsMenuOpen true.
                SetProperty(ref _isFloatingActionMenuPhotoOpen, value);
                if (value == true)
                {
                    IsFloatingActionMenuPlusOpen = false;
                    IsKebabMenuOpen = false;
                }
                // Mirrors the open state into IsMenuOpen, then raises IsMenusBackgroundVisible by
                // name because that property is computed and has no setter of its own.
                this.IsMenuOpen = value;
                RaisePropertyChange("IsMenusBackgroundVisible");
            }
        }
        public bool IsFloatingActionMenuPhotoEnabled
        {
            get => _isFloatingActionMenuPhotoEnabled;
            set
            {
                SetProperty(ref _isFloatingActionMenuPhotoEnabled, value);
                // Disabling the photo menu also closes it, so a menu that is open during an
                // acceptance cannot stay usable.
                if (value == false)
                    IsFloatingActionMenuPhotoOpen = false;
            }
        }
        public bool IsFloatingActionMenuPlusOpen
        {
            get => _isFloatingActionMenuPlusOpen;
            set
            {
                // The other menus are closed before this flag and IsMenuOpen are written. Opening
                // this menu while the photo menu is open sets IsMenuOpen to false through the
                // photo setter and then back to true here.
                if (value == true)
                {
                    IsFloatingActionMenuPhotoOpen = false;
                    IsKebabMenuOpen = false;
                }
                SetProperty(ref _isFloatingActionMenuPlusOpen, value);
                this.IsMenuOpen = value;
                RaisePropertyChange("IsMenusBackgroundVisible");
            }
        }
        public bool IsFloatingActionMenuPlusEnabled
        {
            get => _isFloatingActionMenuPlusEnabled;
            set
            {
                SetProperty(ref _isFloatingActionMenuPlusEnabled, value);
                // Disabling the plus menu also closes it, through the setter above.
                if (value == false)
                    IsFloatingActionMenuPlusOpen = false;
            }
        }
        public bool IsMenusBackgroundVisible
        {
            // True while any of the three menus is open. It is raised by hand from the open
            // setters and from HideMenu.
            get => IsFloatingActionMenuPlusOpen || IsFloatingActionMenuPhotoOpen || IsKebabMenuOpen;
        }
        public bool IsRefreshButtonVisible
        {
            get => _isRefreshButtonVisible;
            set => SetProperty(ref _isRefreshButtonVisible, value);
        }
        public bool IsRefreshButtonEnabled
        {
            get => _isRefreshButtonEnabled;
            set => SetProperty(ref _isRefreshButtonEnabled, value);
        }
        public bool IsDevisSigned
        {
            get => _isDevisSigned;
            set => SetProperty(ref _isDevisSigned, value);
        }

        /// <summary>
        /// Shown during loading. ChangeDevisStatus sets it to the generic loading text, and
        /// AfterAcceptationDevisProcess moves it through the numbered acceptance steps.
        /// </summary>
        public String IsLoadingText
        {
            get => _isLoadingText;
            set => SetProperty(ref _isLoadingText, value);
        }
        #endregion

        #region Commandes
        public ICommand BackCommand { get; set; }
        public ICommand OpenLignesCommand { get; set; }
        public ICommand OpenDocumentsCommand { get; set; }
        public ICommand AccepterDevisCommand { get; protected set; }
        public ICommand CancelAccepterDevisCommand { get; protected set; }
        public ICommand AddNewLigneDevisArticleLibreCommand { get; protected set; }
        public ICommand AddNewLigneDevisCommand { get; protected set; }
        public ICommand AddNewLigneInfoCommand { get; protected set; }
        public ICommand AddFileCommand { get; set; }
        
        public ICommand EnvoiDevisCommand { get; private set; }
        public ICommand PickPictureCommand { get; set; }
        public ICommand RefuserDevisCommand { get; private set; }
        public ICommand TakePictureCommand { get; set; }
        public ICommand TransmettreDevisCommand { get; private set; }

        public ICommand LoadRecapButtonsCommand { get; private set; }
        public ICommand LoadBlocDevisCommand { get; private set; }
        public ICommand RefreshViewCommand { get; set; }
        public ICommand SyncCommand { get; set; }
        public ICommand ContactInterlocuteurCommand { get; set; }
        public ICommand ShowStatusDialogCommand { get; set; }
        #endregion
        #region Constructor
        public FicheDevisViewModel()
        {
            // Methods that return a Task are wrapped in plain Command lambdas, so those commands
            // return as soon as the method reaches its first await. Only Back and Synchronize use
            // AsyncCommand.
            BackCommand = new AsyncCommand(Back);
            OpenLignesCommand = new Command(OpenLignes);
            OpenDocumentsCommand = new Command(OpenDocuments);
            PickPictureCommand = new Command(() => PickPicture());
            TakePictureCommand = new Command(() => TakePicture());
            AddFileCommand = new Command(() => AddFile());
            AddNewLigneDevisCommand = new Command(AddNewLigneDevis);
            AddNewLigneDevisArticleLibreCommand = new Command(AddNewLigneDevisLibre);
            AddNewLigneInfoCommand = new Command(AddNewLigneInfo);
            AccepterDevisCommand = new Command(() => AccepterDevisAsync());
            CancelAccepterDevisCommand = new Command(() => CancelAccepterDevis());
            EnvoiDevisCommand = new Command(() => EnvoiDevis());
            TransmettreDevisCommand = new Command(() => TransmettreDevis());
            RefuserDevisCommand = new Command(() => RefuserDevis());
            LoadRecapButtonsCommand = new Command(LoadRecapButtons);
            LoadBlocDevisCommand = new Command(LoadBlocDevis);
            SyncCommand = new AsyncCommand(Synchronize);
            RefreshViewCommand = new Command(RefreshView);
            ContactInterlocuteurCommand = new Command(ContactInterlocuteur);
            // Opens the cached status sheet only when the status is editable. Nothing happens
            // while ReadOnly is set or no statuses are loaded.
            ShowStatusDialogCommand = new Command(() =>
            {
                if (!StatutReadOnly)
                {
                    UserDialogs.Instance.ActionSheet(_acrConfigStatutsDevis);
                }
            });
        }
        #endregion

        #region Methods

        /// <summary>
        /// Init de l'objet
        /// </summary>
        public Task Init(Devis devis, string imputationParcId = null, string callerShapetype = null)
        {
            // Ignores the fields of the quote passed in and reloads the stored offline copy by its
            // unique id. That is why Synchronize and AccepterDevisAsync store the online result
            // with Append before calling Init.
            Devis devisOffline = DataManager.Offline.GetObject<Devis>("Devis", devis.GetUniqueId());
            // The task from base.Init is returned without being awaited here, so Load, the factory
            // link and the title run before the caller can await it.
            var task = base.Init(devisOffline);
            Load(false);
            // Points the shared factory at this quote. Line, document and status loads, EnvoiDevis
            // and the refusal methods all read DevisFactory.Factory.Persistent.
            DevisFactory.Factory.Persistent = Entity;
            this.CurrentImputationParcId = imputationParcId;
            this.CallerShapetype = callerShapetype ?? string.Empty;
            if (Entity != null)
            {
                // New quotes, and quotes whose unique id contains a hyphen, get the generic quote
                // title. Any other quote shows the number label followed by its id, so an id of
                // 1234 shows the number label then "1234".
                Title = (Entity.ToCreate || Entity.GetUniqueId().Contains("-")) ? StringExtensions.UpperFirstChar(Trad.devis) : StringExtensions.UpperFirstChar(Trad.num) + Entity.GetUniqueId();
            }
            return task;
        }

        public override void BindToView()
        {
            // Copies the creation date and refreshes the status colours once the view is bound,
            // after the base binding.
            base.BindToView();
            if (Entity != null)
                DateCreation = Entity.DateCreation;
            RaisePropertyChange("ColorStatut");
            RaisePropertyChange("ColorTextStatut");
        }

        public async Task Back()
        {
            // A quote with no lines (or lines not yet loaded) asks for confirmation before
            // leaving. If the user confirms, the pending acceptance is cancelled, the page is
            // left, and the offline copy found by Entity.Id is deleted. Declining keeps the user
            // on the screen.
            if ((DevisFactory.Factory.LignesData?.Count ?? 0) == 0)
            {
                bool confirmed = await Dialog.ShowQuestionAsync(Trad.information, StringExtensions.UpperFirstChar(Trad.confirm_devis_sans_ligne_back), StringExtensions.UpperFirstChar(Trad.continuer), Trad.annuler);
                if (confirmed)
                {
                    CancelAccepterDevis();
                    base.Back();
                    Devis devis = DataManager.Offline.GetObject<Devis>("Devis", Entity.Id);
                    if (devis != null)
                        DataManager.Offline.Delete(devis, string.Empty);
                }
            }
            else
            {
                // A quote with lines is left without a question, after any pending acceptance is
                // cancelled.
                CancelAccepterDevis();
                base.Back();
            }
        }

        private void OpenDocuments()
        {
            // The documents page receives the factory's persistent quote, which Init and
            // RefreshView keep equal to Entity.
            AbstractAppManager.Instance.PresentContentPage<ListeDocumentViewModel>(StringExtensions.UpperFirstChar(Trad.documents_attaches), DevisFactory.Factory.Persistent);
        }

        private void OpenLignes()
        {
            AbstractAppManager.Instance.PresentContentPage<ListeLignesDevisViewModel>(Entity, CallerShapetype);
        }

        /// <summary>
        /// Modifie le statut du devis
        /// </summary>
        /// <param name="statusChosen"></param>
        /// <returns></returns>
        public async Task<bool> ChangeDevisStatus(ModelItem statusChosen, bool sendEmail = true)
        {
            IsLoadingText = Trad.chargement.UpperFirstChar();
            IsLoading = true;
            // Remembered so the email prompt below fires only on a transition into "sent".
            var oldStatut = this.Entity.Statut;
            // The chosen item carries status and sub-status codes, which are resolved through the
            // offline store. An empty sub-status code means no sub-status.
            var newStatut = DataManager.Offline.GetObject<Statut>("Statut", statusChosen.Statut);
            var newSousStatut = string.IsNullOrEmpty(statusChosen.SousStatut) ? null : DataManager.Offline.GetObject<SousStatut>("SousStatut", statusChosen.SousStatut);

            // Rights are checked on the target status and, when one is given, on the sub-status.
            // On failure IsLoading is reset and false is returned with nothing saved.
            if (!DroitManager.Authorized(newStatut.Code, "statut") || (newSousStatut != null && !DroitManager.Authorized(newSousStatut.Code, "sousStatut")))
            {
                Toast.Show(Toast.EBadge.ERROR, Trad.error_droits_insuffisant.UpperFirstChar());
                IsLoading = false;
                return false;
            }
            

            // Statuses that require a sub-status are rejected when the item carries none, before
            // any dialog or save.
            if (StatutHelper.IsSousStatutObligatoire(newStatut) && newSousStatut == null)
            {
                Toast.Show(Toast.EBadge.ERROR, Trad.error_sous_statut_obligatoire.UpperFirstChar());
                IsLoading = false;
                return false;
            }

            // Refusal does not save here. After the user confirms, an action sheet lists the
            // refusal causes, and the status is written by RefuserDevis when a cause is picked.
            // The method returns true as soon as the sheet is shown, even if the user then cancels
            // it.
            if (newStatut?.Code == Referentiel.Statuts.Devis.CodeRefuse)
            {
                bool refusConfirmed = await Dialog.ShowQuestionAsync(Trad.information.UpperFirstChar(), Trad.confirm_refus_devis.UpperFirstChar() + " (" + Trad.cause_refus_obligatoire + ")", Trad.ok, Trad.annuler);
                if (refusConfirmed)
                {
                    ActionSheetConfig showCausesRefus = new ActionSheetConfig
                    {
                        Title = Trad.cause_refus.UpperFirstChar(),
                        Message = Trad.select_cause_refus.UpperFirstChar(),
                        UseBottomSheet = Device.RuntimePlatform != Device.Android,
                        Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar())
                    };

                    // Each configured refusal cause becomes one option. If the refused status
                    // requires a sub-status, the chosen one is passed along; otherwise the
                    // overload that clears the sub-status is used.
                    foreach (CodeLibelle item in Sync.GetCodesLibelle(SCodeClasse.CL_REFUS_DEVIS))
                    {
                        if (StatutHelper.IsSousStatutObligatoire(newStatut))
                            showCausesRefus.Add(item.Libelle, () => RefuserDevis(item, newSousStatut));
                        else
                            showCausesRefus.Add(item.Libelle, () => RefuserDevis(item));
                    }
                    UserDialogs.Instance.ActionSheet(showCausesRefus);
                }
                else
                {
                    IsLoading = false;
                    return false;
                }
            }
            else
            {
                // Every other status is assigned directly. The quote is saved only when something
                // actually changed, and the status sheet is rebuilt only after a successful save.
                this.Entity.Statut = newStatut;
                this.Entity.SousStatut = newSousStatut;
                if (Entity.HaveChanged)
                {
                    if (Entity.Save())
                    {
                        LoadStatus();
                    }
                }

                //if oldStatut is not "envoyé" and newStatut is "envoyé"
                if (oldStatut != null && oldStatut.Id != Referentiel.Statuts.Devis.ObjEnvoye.Id && newStatut != null && newStatut.Id == Referentiel.Statuts.Devis.ObjEnvoye.Id && sendEmail)
                {
                    Dialog.ShowQuestion(Trad.avertissement.UpperFirstChar(), Trad.ask_devis_envoye_mail.UpperFirstChar(), () => EnvoiDevis(), null, Trad.oui, Trad.non);
                }
            }
            IsLoading = false;
            return true;
        }

        private async void AddNewLigneDevis()
        {
            // Closes the menus, then opens the price catalogue picker. The selected item comes
            // back through AddNewLigneDevis_ArticleSelected.
            HideMenu();
            AbstractAppManager.Instance.PresentContentPage<SelectionCataloguePrixViewModel>(new ViewModelBase.ActionCallBack<object>(AddNewLigneDevis_ArticleSelected));
        }

        /// <summary>
        /// Called by the catalogue picker, or with null for a free line. Only an ArticleModel
        /// supplies an article code and establishment data; any other value leaves the code empty
        /// and customArticle null. Returns true at once, while the work goes on in a background
        /// task.
        /// </summary>
        public bool AddNewLigneDevis_ArticleSelected(object o)
        {
            Task.Run(() =>
            {
                string codeArticle = String.Empty;
                CustomRelArticleEtablissement customArticle = null;

                if (o is ArticleModel articleModel)
                {
                    codeArticle = articleModel.Code;
                    customArticle = articleModel.RelArticleEtablissement;
                }
                // The line view model is created off the UI thread with the current parc id, so a
                // new line is charged to the parc of the last line loaded.
                IsLoading = true;
                Article article = DataManager.Offline.GetObject<Article>("Article", codeArticle);
                ViewModels.Devis.FormLigneDevis.FormLigneDevisViewModel ligneDevisViewModel = new ViewModels.Devis.FormLigneDevis.FormLigneDevisViewModel();
                ligneDevisViewModel.Create(Entity, article, customArticle, CurrentImputationParcId);
                IsLoading = false;

                //IMPORTANT : la création des pages doit passer par le thread UI sinon l'application à un comportement non défini.
                Device.BeginInvokeOnMainThread(() =>
                {
                    ViewForms.Devis.FormLigneDevis.FormLigneDevisView formLigneDevisView = new ViewForms.Devis.FormLigneDevis.FormLigneDevisView
                    {
                        BindingContext = ligneDevisViewModel
                    };
                    Navigation.PushAsync(formLigneDevisView);
                });
            });
            return true;
        }

        private async void AddNewLigneDevisLibre()
        {
            // A free line reuses the catalogue callback with no selection, so only the form
            // differs in its source data.
            HideMenu();
            AddNewLigneDevis_ArticleSelected(null);
        }

        private async void AddNewLigneInfo()
        {
            // The info-line form is built on a background task and pushed on the main thread.
            // IsLoading is cleared right after the push is queued, so it can turn false before the
            // page appears.
            await Task.Run(() =>
            {
                IsLoading = true;
                FormLigneInfoViewModel formLigneInfoViewModel = new FormLigneInfoViewModel();
                formLigneInfoViewModel.Create(Entity);

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    FormLigneInfoView formLigneInfoView = new FormLigneInfoView
                    {
                        BindingContext = formLigneInfoViewModel
                    };
                    HideMenu();
                    Navigation.PushAsync(formLigneInfoView);
                });
                IsLoading = false;
            });
        }

        /// <summary>
        /// Propose les différents numéros de contact de l'interlocuteur
        /// </summary>
        private void ContactInterlocuteur()
        {
            ActionSheetConfig action = new ActionSheetConfig
            {
                Title = Trad.numero_contact_ask.UpperFirstChar(),
                UseBottomSheet = Device.RuntimePlatform != Device.Android,
                Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar())
            };
            // Each number becomes one option, titled with its label and number. SubTitle holds the
            // bare number, which is what gets dialled. With no numbers, only an info toast is
            // shown.
            if (NumerosInterlocuteur.Count > 0)
            {
                foreach (ModelItem item in NumerosInterlocuteur)
                {
                    action.Add(item.Title, () => AbstractAppManager.Instance.CallNumber(item.SubTitle));
                }
                UserDialogs.Instance.ActionSheet(action);
            }
            else
            {
                Toast.Show(Toast.EBadge.INFO, Trad.aucun_numero_telephone.UpperFirstChar());
            }

        }

        /// <summary>
        /// Demande un envoi par email du devis
        /// </summary>
        private void EnvoiDevis()
        {
            // Reads the shared factory quote rather than Entity; the two are kept equal by Init
            // and RefreshView.
            Devis devis = (Devis)DevisFactory.Factory.Persistent;
            //Sous-statut obligatoire lors du passage en statut envoyé
            if (devis.StatutId == Referentiel.Statuts.Devis.CodeCree)
            {
                // For a quote still in "created", which will become "sent" once the email goes
                // out: if "sent" needs a sub-status and there are lines, at least one active
                // sub-status of "sent" that the user is allowed to use must exist. Otherwise the
                // send is stopped with an error toast.
                if (StatutHelper.IsSousStatutObligatoire(Referentiel.Statuts.Devis.ObjEnvoye) && DevisFactory.Factory.LignesData?.Count > 0)
                {
                    Filtre filtreSousStatus = new Filtre("SousStatut");
                    filtreSousStatus.AddFiltreAttribute("StatutPrincipal", Referentiel.Statuts.Devis.ObjEnvoye.Id);
                    filtreSousStatus.AddFiltreAttribute("Actif", true);
                    var sousStatusAutorisesList = DataManager.Offline.GetObjects<SousStatut>(filtreSousStatus).Where(x => DroitManager.Authorized(x.Id, "sousStatut")).ToList();

                    if (sousStatusAutorisesList.Count == 0)
                    {
                        Toast.Show(Toast.EBadge.ERROR, string.Format(Trad.alert_accept_devis_no_ss_statut, Referentiel.Statuts.Devis.ObjEnvoye.Libelle.UpperFirstChar()).UpperFirstChar());
                        return;
                    }
                }
            }

            // The quote's contact, when set, is offered to the email screen as the recipient. The
            // extra addresses come back through EmailsComplementairesCompleted.
            Personne destinataire = null;
            if (devis.Interlocuteur != null)
            {
                destinataire = devis.Interlocuteur;
            }
            // Any pending acceptance is cancelled before the email screen opens, so the signature
            // page cannot appear on top of it.
            CancelAccepterDevis();
            AbstractAppManager.Instance.PresentContentPage<FormEmailsComplementairesViewModel>(new ViewModelBase.ActionCallBack<object>(EmailsComplementairesCompleted), destinataire, false);
        }

        private void TransmettreDevis()
        {
            Devis devis = (Devis)DevisFactory.Factory.Persistent;
            Personne destinataire = null;
            if (devis.Interlocuteur != null)
            {
                destinataire = devis.Interlocuteur;
            }
            string emailsComplementaire = string.Empty;
            // Sends the quote to its contact in the background without extra addresses and without
            // changing status or version index, then refreshes the screen.
            AppManagerAccess.Manager.BackgroundWork(() => Sync.Engine.SyncSendTo(devis, destinataire, null, emailsComplementaire), () => RefreshView());
        }

        private void RefuserDevis()
        {
            Devis d = (Devis)DevisFactory.Factory.Persistent;
            // A quote still in "created" is first saved as "sent" and then as refused, so it
            // passes through "sent" before the refusal is stored. That means two saves in this
            // case and one otherwise.
            if (d.StatutId == Referentiel.Statuts.Devis.CodeCree)
            {
                d.Statut = Referentiel.Statuts.Devis.ObjEnvoye;
                d.Save();
            }
            d.Statut = Referentiel.Statuts.Devis.ObjRefuse;
            d.Save();
            RefreshView();
        }

        private void RefuserDevis(CodeLibelle codeRefus)
        {
            // Same sequence, but also records the chosen refusal cause and clears any sub-status.
            Devis d = (Devis)DevisFactory.Factory.Persistent;
            if (d.StatutId == Referentiel.Statuts.Devis.CodeCree)
            {
                d.Statut = Referentiel.Statuts.Devis.ObjEnvoye;
                d.Save();
            }
            d.Statut = Referentiel.Statuts.Devis.ObjRefuse;
            d.SousStatut = null;
            d.CauseRefus = codeRefus;
            d.Save();
            RefreshView();
        }

        private void RefuserDevis(CodeLibelle codeRefus, SousStatut newSousStatut)
        {
            // Same sequence, but stores the sub-status chosen in ChangeDevisStatus together with
            // the refusal cause. It is used when the refused status requires a sub-status.
            Devis d = (Devis)DevisFactory.Factory.Persistent;
            if (d.StatutId == Referentiel.Statuts.Devis.CodeCree)
            {
                d.Statut = Referentiel.Statuts.Devis.ObjEnvoye;
                d.Save();
            }
            d.Statut = Referentiel.Statuts.Devis.ObjRefuse;
            d.SousStatut = newSousStatut;
            d.CauseRefus = codeRefus;
            d.Save();
            RefreshView();
        }

        /// <summary>
        /// A callback from the email screen: the addresses are the first of the strings it answers
        /// (an empty string when none is added). A created quote becomes sent; a quote already past
        /// created gets its version index raised by one instead.
        /// </summary>
        public bool EmailsComplementairesCompleted(object o)
        {
            string emailsComplementaire = string.Empty;
            try
            {
                // A string array gives its first entry; any other object is tried as a string and
                // becomes null if it is not one. An empty array throws at the index, and the catch
                // leaves the empty default in place.
                emailsComplementaire = o is string[] parametres ? parametres[0] : o as string;
            }
            catch { }
            Devis devis = (Devis)DevisFactory.Factory.Persistent;
            if (devis.StatutId == Referentiel.Statuts.Devis.CodeCree)
            {
                // Same mandatory sub-status check as EnvoiDevis. Here, no allowed sub-status shows
                // an alert and returns false before anything is sent.
                if (StatutHelper.IsSousStatutObligatoire(Referentiel.Statuts.Devis.ObjEnvoye) && DevisFactory.Factory.LignesData?.Count > 0)
                {
                    Filtre filtreSousStatus = new Filtre("SousStatut");
                    filtreSousStatus.AddFiltreAttribute("StatutPrincipal", Referentiel.Statuts.Devis.ObjEnvoye.Id);
                    filtreSousStatus.AddFiltreAttribute("Actif", true);
                    var sousStatutsAutorisesList = DataManager.Offline.GetObjects<SousStatut>(filtreSousStatus).Where(x => DroitManager.Authorized(x.Id, "sousStatut")).ToList();

                    if (sousStatutsAutorisesList.Count() == 0)
                    {
                        Dialog.ShowAlertAsync(Trad.error_sous_statut_obligatoire.UpperFirstChar(), string.Format(Trad.alert_accept_devis_no_ss_statut, Referentiel.Statuts.Devis.ObjEnvoye.Libelle.UpperFirstChar()).UpperFirstChar(), Trad.ok.UpperFirstChar());
                        return false;
                    }
                    else if (sousStatutsAutorisesList.Count == 1)
                    {
                        devis.Statut = Referentiel.Statuts.Devis.ObjEnvoye;
                        devis.SousStatut = sousStatutsAutorisesList.First();
                    }
                    else
                    {
                        // With several, the status sheet is rebuilt to hold only the "sent"
                        // entries, each applying its choice through ChangeDevisStatus without a
                        // second email prompt. The send below still starts right away, with the
                        // status unchanged at that point.
                        DataSourceStatutsDevis = DevisFactory.Factory.LoadStatusDevis();
                        _acrConfigStatutsDevis = new ActionSheetConfig
                        {
                            Title = Trad.select_sousstatut.UpperFirstChar(),
                            UseBottomSheet = Device.RuntimePlatform != Device.Android
                        };
                        foreach (ModelItem item in DataSourceStatutsDevis.Where(x => x.Statut == Referentiel.Statuts.Devis.CodeEnvoye).ToArray())
                        {
                            _acrConfigStatutsDevis.Add(item.Title, () => ChangeDevisStatus(item, false));
                        }
                        MainThread.BeginInvokeOnMainThread(() => UserDialogs.Instance.ActionSheet(_acrConfigStatutsDevis));
                    }
                }
                else
                {
                    devis.Statut = Referentiel.Statuts.Devis.ObjEnvoye;
                }
            }
            else
            {
                // A quote already past "created" gets a new version index instead: 2 becomes 3,
                // and LoadKebabMenu then titles the send entry with "(v 3 )".
                devis.Indice = devis.Indice + 1;
            }

            Personne destinataire = null;
            if (devis.Interlocuteur != null)
            {
                destinataire = devis.Interlocuteur;
            }
            // The send runs as background work with the contact and the extra addresses, and the
            // screen is refreshed when it ends.
            AppManagerAccess.Manager.BackgroundWork(() => engine.Sync.Engine.SyncSendTo(devis, destinataire, null, emailsComplementaire), () => RefreshView());
            return true;
        }

        private async Task<bool> CalculateMontant()
        {
            decimal montant = await Task.Run(() =>
            {
                decimal montantDevis = 0;
                // Reloads the lines inside the background task, so the total always reflects the
                // factory's current data.
                DevisFactory.Factory.LoadLignes();

                if (DevisFactory.Factory.LignesData != null && DevisFactory.Factory.LignesData.Count > 0)
                {
                    // Sums only top-level lines (no parent line). Lines of 100 and 50, plus a
                    // child line of 20 under the first, give 150; the child's amount is not
                    // counted a second time.
                    montantDevis = DevisFactory.Factory.LignesData.OfType<LigneDevis>().Where(x => x.Mere == null).Sum(x => x.Montant);
                }

                return montantDevis;
            });

            decimal montantResult = montant;
            (Entity.Model as ModelDevis).Montant = montantResult;
            DataManager.Offline.Append("Devis", (Entity.Model as ModelDevis));

            // Montant and MontantTTC are set on the main thread. MontantTTC is read back from the
            // entity after the model's total has changed.
            Device.BeginInvokeOnMainThread(() =>
            {
                Montant = montantResult;
                //Recup du montant TTC pour avoir la bonne valeur
                MontantTTC = Entity.MontantTTC;
            });
            return true;
        }

        protected async Task Synchronize()
        {
            // Runs only while the sync engine is idle; otherwise the user gets an "update already
            // running" toast.
            if (!Sync.Engine.Running)
            {
                await Task.Factory.StartNew(() =>
                {
                    EvrenixServices.ExecuteAndResult(() =>
                    {
                        //Recupération du devis en ligne
                        Filtre filtre = new Filtre("Devis");
                        filtre.AddFiltreAttribute("IdentifiantId", null, Entity.GetUniqueId());
                        Devis devisResult = DataManager.Online.GetObject<Devis>(filtre);

                        // The online copy must be stored offline before Init, because Init reloads
                        // the quote from the offline store by id.
                        DataManager.Offline.Append(filtre.ShapeType, devisResult);
                        Init(devisResult);

                        // The factory's online flag makes the line and document loads read from
                        // the server. The finally block resets it even when a load throws, so
                        // later loads go back to offline data.
                        DevisFactory.Factory.OnLine = true;
                        try
                        {
                            //Récupération des lignes
                            DevisFactory.Factory.LoadLignes();
                            DevisFactory.Factory.LoadDocuments();
                        }
                        finally
                        {
                            DevisFactory.Factory.OnLine = false;
                        }
                        return true;
                    }, true, true);
                });
                // Saving and the full refresh run on the main thread after the background work has
                // finished.
                await MainThread.InvokeOnMainThreadAsync(() =>
                {
                    Entity.Save();
                    RefreshView();
                });
            }
            else
            {
                Toast.Show(Toast.EBadge.INFO, StringExtensions.UpperFirstChar(Trad.maj_deja_encours));
            }
        }

        private async void LoadRecapButtons()
        {
            //Récupération des informations du devis
            await Task.Run(() =>
            {
                DevisFactory.Factory.GetDataSource(() => DevisFactory.Factory.LoadLignes(), true, false);
                if (DevisFactory.Factory.LignesData != null)
                {
                    // Counts every line except info lines. A quote with two product lines and one
                    // info line counts 2.
                    int nbLigneDevis = DevisFactory.Factory.LignesData.OfType<LigneDevis>()?.Where(x => x.TypeLigneId != Referentiel.CodeLibelles.TypeLigneDevis.ObjInfo.Id )?.ToList()?.Count() ?? 0;
                    if (nbLigneDevis > 0)
                        this.CurrentImputationParcId = DevisFactory.Factory.LignesData.OfType<LigneDevis>().LastOrDefault()?.ImputationParcId ?? string.Empty;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Visibility uses the total count, info lines included, while the title
                        // shows only the non-info count. Two product lines and one info line show
                        // the lines block titled "2" followed by the lines label.
                        IsLignesVisibles = DevisFactory.Factory.LignesData.Count > 0;
                        TitleLignes = string.Format("{0} {1}", nbLigneDevis.ToString(), Trad.lignes_devis);

                    });
                }

                // Documents are reloaded the same way, and the documents block is shown when at
                // least one document exists.
                DevisFactory.Factory.GetDataSource(() => DevisFactory.Factory.LoadDocuments(), false, false);
                if (DevisFactory.Factory.DocumentsData != null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsDocumentsVisibles = DevisFactory.Factory.DocumentsData.Count > 0;
                    });
                }
            });
        }

        public bool LoadFormulaire()
        {
            if (Entity != null)
            {
                // Builds a new edit form view model on each call. The method returns true even
                // when Entity is null and nothing is built.
                FormEditDevisViewModel = new FormDevisViewModel();
                FormEditDevisViewModel.Init(Entity);
            }
            return true;
        }

        public async void LoadFloatingActionMenus() 
        {
            await Task.Run(() =>
            {
                // Nothing is built for a read-only screen or a missing quote, and both menus keep
                // their previous contents.
                if (Entity != null && !ReadOnly)
                {
                    ObservableCollectionFast<ModelCommand> floatingActionMenuPlusSourceTemp = new ObservableCollectionFast<ModelCommand>();
                    ObservableCollectionFast<ModelCommand> floatingActionMenuPhotoSourceTemp = new ObservableCollectionFast<ModelCommand>();
                    
                    // The photo menu always offers the same three entries: camera, photo library
                    // and file browser.
                    floatingActionMenuPhotoSourceTemp.AddRange(new List<ModelCommand>
                    {
                        new ModelCommand()
                        {
                            Command = TakePictureCommand, Icone = FileImageExtension.Convert("photo.png"), Title = Trad.prendre_une_photo
                        },
                        new ModelCommand()
                        {
                            Command = PickPictureCommand, Icone = FileImageExtension.Convert("folder_blanc.png"), Title = Trad.phototheque
                        },
                        new ModelCommand()
                        {
                            Command = AddFileCommand, Icone = FileImageExtension.Convert("file.png"), Title = Trad.parcourir
                        }
                    });

                    // Line-adding entries need the right to create lines, and the quote must be
                    // "created", or "sent" with the personalization that allows editing sent
                    // quotes. Because && binds tighter than ||, the option applies to the "sent"
                    // case only.
                    if (DroitManager.Authorized("ligneDevis.nouveau", "devis"))
                    {
                        if (Entity.StatutId == Referentiel.Statuts.Devis.CodeCree
                            || Entity.StatutId == Referentiel.Statuts.Devis.CodeEnvoye && Convert.ToBoolean(ConfigurationManagerAccess.Manager.GetPersonnalisation("option.vente.autoriserModifDevisEnvoye")))
                        {
                            floatingActionMenuPlusSourceTemp.Add(new ModelCommand()
                            {
                                Command = AddNewLigneDevisCommand,
                                Icone = FileImageExtension.Convert("plus.png"),
                                Title = Trad.nouvelle_ligne_catalogue
                            });

                            // Free lines and info lines each need their own additional right, on
                            // top of the catalogue-line condition above.
                            if (DroitManager.Authorized("ligneDevis.creerLibre", "devis"))
                            {
                                floatingActionMenuPlusSourceTemp.Add(new ModelCommand()
                                {
                                    Command = AddNewLigneDevisArticleLibreCommand,
                                    Icone = FileImageExtension.Convert("plus.png"),
                                    Title = Trad.nouvelle_ligne_libre
                                });
                            }
                            if (DroitManager.Authorized("ligneDevis.creerInfo", "devis"))
                            {
                                floatingActionMenuPlusSourceTemp.Add(new ModelCommand()
                                {
                                    Command = AddNewLigneInfoCommand,
                                    Icone = FileImageExtension.Convert("plus.png"),
                                    Title = Trad.nouvelle_information
                                });
                            }

                        }
                    }
                    // Both sources are swapped on the main thread, so the bound views are never
                    // changed from the background task.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        this.FloatingActionMenuPlusDataSource = floatingActionMenuPlusSourceTemp;
                        this.FloatingActionMenuPhotoDataSource = floatingActionMenuPhotoSourceTemp;
                    });
                }
            });
        }

        public async void LoadKebabMenu()
        {
            await Task.Run(() => 
            {
                ObservableCollectionFast<ModelCommand> temp = new ObservableCollectionFast<ModelCommand>();
                temp.Clear();
                // Entries are offered only for quotes in "created" or "sent". Each entry also
                // needs the right on its target status and at least one loaded line.
                if (Entity != null && 
                    Entity.StatutId == Referentiel.Statuts.Devis.CodeCree
                    || Entity.StatutId == Referentiel.Statuts.Devis.CodeEnvoye)
                {
                    if (DroitManager.Authorized(Referentiel.Statuts.Devis.CodeEnvoye, "statut") && DevisFactory.Factory.LignesData?.Count > 0)
                    {
                        temp.Add(new ModelCommand()
                        {
                            Title = (Entity.Indice <= 1
                            ? Trad.envoi_par_email.UpperFirstChar()
                            : $"{Trad.envoi_par_email.UpperFirstChar()} (v {Entity.Indice} )"),
                            Icone = "fa-paper-plane",
                            Command = EnvoiDevisCommand
                        });
                    }
                    if (DroitManager.Authorized(Referentiel.Statuts.Devis.CodeAccepte, "statut") && DevisFactory.Factory.LignesData?.Count > 0)
                    {
                        temp.Add(new ModelCommand()
                        {
                            Id = "MenuCommand_Accepter",
                            Title = Trad.accepter_devis.UpperFirstChar(),
                            Icone = "fa-check",
                            Command = AccepterDevisCommand
                        });
                    }
                }
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    KebabMenuDataSource = temp;
                    // The menu becomes read-only when no entry qualified.
                    IsKebabMenuReadonly = temp == null || temp.Count == 0;
                });
            });
        }

        private void LoadBlocDevis()
        {
            // Status first, then the contact and client numbers, then the total. Only LoadStatus
            // completes before the next call; the others continue in the background and are not
            // awaited.
            this.LoadStatus();
            this.LoadNumerosInterlocuteur();
            this.LoadNumerosClient();
            this.CalculateMontant();
        }

        private void LoadStatus()
        {
            // Reloads the available statuses and raises StatutReadOnly, because that property
            // depends on this list's count.
            DataSourceStatutsDevis = DevisFactory.Factory.LoadStatusDevis();
            RaisePropertyChange("StatutReadOnly");
            _acrConfigStatutsDevis = new ActionSheetConfig
            {
                Title = Trad.devis.UpperFirstChar(),
                Message = Trad.select_statut_devis.UpperFirstChar(),
                UseBottomSheet = Device.RuntimePlatform != Device.Android,
                Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar())
            };
            foreach (ModelItem item in DataSourceStatutsDevis.ToArray())
            {
                // Each option calls ChangeDevisStatus with the default email prompt, so choosing
                // "sent" from this sheet can offer to email the quote.
                _acrConfigStatutsDevis.Add(item.Title, () => ChangeDevisStatus(item));
            }
            // The label and both colours are raised after the sheet is rebuilt, since a saved
            // status change reaches this method through ChangeDevisStatus.
            RaisePropertyChange("StatutDevis");
            RaisePropertyChange("ColorStatut");
            RaisePropertyChange("ColorTextStatut");
        }

        private async void LoadNumerosInterlocuteur()
        {
            // Without a contact the method returns at once and the previous list stays as it was.
            if (Entity.Interlocuteur == null)
                return;

            await Task.Run(() =>
            {
                if (NumerosInterlocuteur != null && Entity.Interlocuteur != null)
                {
                    // The list is cleared and refilled in a fixed order: mobile, office, home.
                    // Empty numbers are skipped, so a contact with only an office number yields
                    // one entry.
                    NumerosInterlocuteur.Clear();

                    if (!string.IsNullOrEmpty(Entity.Interlocuteur.TelephonePortable))
                    {
                        NumerosInterlocuteur.Add(new ModelItem
                        {
                            Title = Trad.portable.UpperFirstChar() + "\r\t" + Entity.Interlocuteur.TelephonePortable,
                            SubTitle = Entity.Interlocuteur.TelephonePortable
                        });
                    }

                    if (!string.IsNullOrEmpty(Entity.Interlocuteur.TelephoneBureau))
                    {
                        NumerosInterlocuteur.Add(new ModelItem
                        {
                            Title = Trad.bureau.UpperFirstChar() + "\r\t" + Entity.Interlocuteur.TelephoneBureau,
                            SubTitle = Entity.Interlocuteur.TelephoneBureau
                        });
                    }

                    if (!string.IsNullOrEmpty(Entity.Interlocuteur.TelephoneDomicile))
                    {
                        NumerosInterlocuteur.Add(new ModelItem
                        {
                            Title = Trad.domicile.UpperFirstChar() + "\r\t" + Entity.Interlocuteur.TelephoneDomicile,
                            SubTitle = Entity.Interlocuteur.TelephoneDomicile
                        });
                    }
                }
                // The visibility and name are raised on the main thread after the list has been
                // filled on the background task.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    RaisePropertyChange("IsInterlocuteurVisible");
                    RaisePropertyChange("InterlocuteurNomComplet");
                });
            });
        }

        private async void LoadNumerosClient()
        {
            // Same pattern as the contact numbers, with the client's single phone number.
            if (Entity.Client == null)
                return;

            await Task.Run( () => 
            {
                if (NumerosClient != null && Entity.Client != null)
                {
                    NumerosClient.Clear();

                    if (!string.IsNullOrEmpty(Entity.Client.Telephone))
                    {
                        NumerosClient.Add(new ModelItem
                        {
                            Title = Trad.telephone.UpperFirstChar() + "\r\t" + Entity.Client.Telephone,
                            SubTitle = Entity.Client.Telephone
                        });
                    }
                }
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    RaisePropertyChange("IsClientVisible");
                    RaisePropertyChange("ClientNomComplet");
                });
            });
        }

        #region Acceptation

        private async Task AccepterDevisAsync()
        {
            // Cancels any acceptance still pending, then creates a fresh source, so only the
            // newest run can reach the signature page.
            CancelAccepterDevis();
            
            this._acceptationCancellationTokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = this._acceptationCancellationTokenSource.Token;
            
            // Acceptance needs a connection and the right to the accepted status. Each failure
            // stops the method before any data is touched.
            if (!EvrenixServices.CanConnect)
            {
                HideMenu();
                Toast.Show(Toast.EBadge.ERROR, Trad.error_internet_required.UpperFirstChar());
                return;
            }
            if (!DroitManager.Authorized(Referentiel.Statuts.Devis.ObjAccepte.Id, "statut"))
            {
                await Dialog.ShowAlertAsync(Trad.erreur.UpperFirstChar(), Trad.error_droits_insuffisant.UpperFirstChar(), Trad.ok.UpperFirstChar());
                return;
            }
            // When "accepted" needs a sub-status, at least one active allowed sub-status must
            // exist. The user is told that the first one will be applied, and
            // SignatureCaptured_delegate picks it again when the signature arrives. This branch
            // skips the parc check and the online refresh below.
            if (StatutHelper.IsSousStatutObligatoire(Referentiel.Statuts.Devis.ObjAccepte))
            {
                String sousStatutId = String.Empty;
                var filtre = new Filtre("SousStatut");
                filtre.AddFiltreAttribute("StatutPrincipal", Referentiel.Statuts.Devis.ObjAccepte.Id);
                filtre.AddFiltreAttribute("Actif", true);
                var sousStatutsAuthorizedList = DataManager.Offline.GetObjects<SousStatut>(filtre).Where(x => DroitManager.Authorized(x.Id, "sousStatut")).ToList();
                
                if (sousStatutsAuthorizedList.Count == 0)
                {
                    IsLoading = false;
                    HideMenu();
                    await Dialog.ShowAlertAsync(Trad.error_sous_statut_obligatoire.UpperFirstChar(), string.Format(Trad.alert_accept_devis_no_ss_statut, Referentiel.Statuts.Devis.ObjAccepte.Libelle.UpperFirstChar()).UpperFirstChar(), Trad.ok.UpperFirstChar());
                    return;
                }

                sousStatutId = sousStatutsAuthorizedList.First().Id;
                HideMenu();

                //Affiche une boite de dialogue pour informer l'utilisateur que seul le premier sous status automatique est associé au devis
                await Dialog.ShowAlertAsync(Trad.information.UpperFirstChar(), string.Format(Trad.alert_accept_devis_first_ss_statut, Referentiel.Statuts.Devis.ObjAccepte.Libelle.UpperFirstChar()).UpperFirstChar(), Trad.ok.UpperFirstChar());
            }
            else
            {
                // Acceptance is blocked when there are no lines, or when any non-info line has
                // neither a parc id nor a parc object. Each line must be charged to a parc before
                // interventions can be created per parc.
                if ((DevisFactory.Factory.LignesData?.Count ?? 0) == 0 ||
                    DevisFactory.Factory.LignesData.OfType<LigneDevis>().Where(x => x.TypeLigneId != Referentiel.CodeLibelles.TypeLigneDevis.ObjInfo.Id && string.IsNullOrEmpty(x.ImputationParcId) && x.ImputationParc == null).Count() > 0)
                {
                    HideMenu();

                    await Dialog.ShowAlertAsync
                    (
                        Trad.alert_accept_devis_ligne_sans_parc_title.UpperFirstChar(),
                        Trad.alert_accept_devis_ligne_sans_parc_message.UpperFirstChar(),
                        Trad.ok.UpperFirstChar()
                    );

                    return;
                }

                // Marks the accept entry busy and disables the refresh button and both floating
                // menus while the online refresh runs. CancelAccepterDevis and the steps below
                // turn them back on.
                KebabMenuDataSource.FirstOrDefault(x => x.Id == "MenuCommand_Accepter").IsBusy = true;
                IsRefreshButtonEnabled = false;

                IsFloatingActionMenuPlusEnabled = false;
                IsFloatingActionMenuPhotoEnabled = false;

                await Task.Factory.StartNew(() => 
                {
                    EvrenixServices.ExecuteAndResult(() =>
                    {
                        //Récupération des données en ligne
                        //Recupération du devis en ligne
                        Filtre filtre = new Filtre("Devis");
                        filtre.AddFiltreAttribute("IdentifiantId", null, Entity.GetUniqueId());
                        Devis devisResult = DataManager.Online.GetObject<Devis>(filtre);

                        // The online copy is stored offline before Init reloads it by id. The
                        // factory's online flag follows the connection state for the line reload
                        // and is reset in the finally block.
                        DataManager.Offline.Append(filtre.ShapeType, devisResult);
                        DevisFactory.Factory.OnLine = EvrenixServices.CanConnect;
                        try
                        {
                            //Récupération des lignes
                            DevisFactory.Factory.LoadLignes();
                            //on nettoie la table LigneDevis online
                            //données online que l'on ne garde pas dans le projet à cause de l'environnement mono utilisateur phone
                            //la table LigneDevis online sert pour l'affichage du recap d'un devis et pour les projet bi utilisateur PC<->phone
                            Sync.Engine.SyncDeleteHistoryTrace(false, false, null, "LigneDevis");
                        }
                        finally
                        {
                            DevisFactory.Factory.OnLine = false;
                        }
                        Init(devisResult);
                        return true;
                    }, false, true);
                }, cancellationToken);
                KebabMenuDataSource.FirstOrDefault(x => x.Id == "MenuCommand_Accepter").IsBusy = false;
                HideMenu();
            }
            
            // Stops when Back, EnvoiDevis or a newer acceptance has cancelled this run while it
            // was waiting.
            if (cancellationToken.IsCancellationRequested) return;

            Filtre filtreDocumentsModeles = new Filtre("Document");
            filtreDocumentsModeles.AddFiltreAttribute("TypeDocument", Referentiel.CodeLibelles.TypeDocument.CodeTypeModeleSignatureDevis);
            // Custom signature templates of the quote-signature document type take priority over
            // the bundled report.
            List<Document> documentsModeles = DataManager.Offline.GetObjects<Document>(filtreDocumentsModeles);

            if (documentsModeles.Count > 0)
            {
                ListeModelesSignaturesViewModel vm = new ListeModelesSignaturesViewModel();
                ViewForms.Intervention.ListeModelesSignaturesView view = new ViewForms.Intervention.ListeModelesSignaturesView();
                // The template list calls back with the chosen file path, and its first parameter
                // becomes the file name. The quote is then signed on that template rather than on
                // the default one.
                vm.Init(
                    (path, parameters) =>
                    {
                        PresentSignature(path, false, parameters[0]);
                    },
                    Referentiel.CodeLibelles.TypeDocument.CodeTypeModeleSignatureDevis, 
                    StringExtensions.UpperFirstChar(Trad.devis_signature));
                view.BindingContext = vm;
                if (cancellationToken.IsCancellationRequested) return;
                // The controls are re-enabled and the list page is pushed on the main thread,
                // after a last cancellation check.
                MainThread.BeginInvokeOnMainThread(() => 
                {
                    IsRefreshButtonEnabled = true;

                    IsFloatingActionMenuPlusEnabled = true;
                    IsFloatingActionMenuPhotoEnabled = true;

                    _ = Application.Current.MainPage.Navigation.PushAsync(view);
                });
            }
            else
            {
                // With no custom template, the bundled report for the current culture is used. The
                // resource path and file name come from EvrenixUtils fields read by reflection: a
                // culture short name X reads ASSEMBLYPATH_MODELE_RAPPORT_DEVIS_X and
                // FILENAME_MODELE_RAPPORT_DEVIS_X.
                string cultureShortName = EvrenixUtils.DotxCultureAvailable();
                byte[] byteArray = EvrenixUtils.GetEmbeddedResourceBytes(GetType().Assembly, (string)typeof(EvrenixUtils).GetField($"ASSEMBLYPATH_MODELE_RAPPORT_DEVIS_{cultureShortName}").GetValue(null));
                string folder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                string fileName = Tools.Path.Combine(folder, (string)typeof(EvrenixUtils).GetField($"FILENAME_MODELE_RAPPORT_DEVIS_{cultureShortName}").GetValue(null));

                // An existing copy in the documents folder is deleted and rewritten, so the file
                // always matches the embedded resource.
                if (System.IO.File.Exists(fileName))
                    System.IO.File.Delete((fileName));
                System.IO.File.WriteAllBytes(fileName, byteArray);
                IsRefreshButtonEnabled = true;

                IsFloatingActionMenuPlusEnabled = true;
                IsFloatingActionMenuPhotoEnabled = true;

                if (cancellationToken.IsCancellationRequested) return;

                // The written report is passed as the default template, with the translated report
                // name as its file name.
                PresentSignature(
                        fileName,
                        true,
                        Trad.template_filename_rapport_devis);
            }
        }

        private void CancelAccepterDevis()
        {
            try
            {
                // The source is cancelled and disposed only if cancellation has not already been
                // requested.
                if (this._acceptationCancellationTokenSource.Token.CanBeCanceled)
                {
                    if (!this._acceptationCancellationTokenSource.Token.IsCancellationRequested)
                    {
                        this._acceptationCancellationTokenSource.Cancel();
                        this._acceptationCancellationTokenSource.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Reading Token from a source that was already disposed by an earlier call throws
                // ObjectDisposedException. That exception and OperationCanceledException are
                // ignored; any other error is logged and reported to App Center.
                if (!(ex is ObjectDisposedException || ex is OperationCanceledException))
                {
                    Diagnostic.Log(Diagnostic.ELevelLog.ERROR, nameof(CancelAccepterDevis), ex.Message, ex, true);
                    Crashes.TrackError(ex);
                }
            }
            finally
            {
                // The finally block always clears the accept entry's busy state, when the entry
                // exists, and re-enables the refresh button and floating menus, whatever happened
                // above.
                if (KebabMenuDataSource.FirstOrDefault(x => x.Id == "MenuCommand_Accepter") != null)
                KebabMenuDataSource.FirstOrDefault(x => x.Id == "MenuCommand_Accepter").IsBusy = false;
                IsRefreshButtonEnabled = true;

                IsFloatingActionMenuPlusEnabled = true;
                IsFloatingActionMenuPhotoEnabled = true;
            }
        }
        private void PresentSignature(string filePath, bool defaultTemplate, string fileName = "")
        {
            PDFViewerViewModel vm = new PDFViewerViewModel();
            try
            {
                // The PDF viewer gets the quote, the template, the signature callback and the
                // contact's name as the proposed signatory, with an empty list as the last
                // argument.
                vm.Init(Entity, filePath, fileName, defaultTemplate, SignatureCaptured_delegate, Entity.Interlocuteur?.NomComplet, new List<string>());
            }
            catch (System.IO.FileNotFoundException fnex)
            {
                Toast.Show(Toast.EBadge.ERROR, Trad.error_modele_rapport_intervention_not_found.UpperFirstChar());
                Diagnostic.Log(tools.Diagnostic.ELevelLog.ERROR, "InterventionViewModel/PresentSignature", fnex.Message, fnex, true);
                return;
            }
            catch(Exception ex)
            {
                Toast.Show(Toast.EBadge.ERROR, Trad.erreur_inconnue.UpperFirstChar());
                Diagnostic.Log(tools.Diagnostic.ELevelLog.ERROR, nameof(PDFViewerViewModel) + "/PresentSignature", ex.Message, ex, true);
                return;
            }
                
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                ViewForms.PDFViewerView view = new ViewForms.PDFViewerView();
                view.BindingContext = vm;
                await App.CurrentPage.Navigation.PushAsync(view);
                // After the viewer is pushed, the template list page is removed if it sits just
                // below, so going back from the viewer returns to the quote.
                if (App.PreviousPage is ViewForms.Intervention.ListeModelesSignaturesView) App.CurrentPage.Navigation.RemovePage(App.PreviousPage);
            });
        }

        private async void SignatureCaptured_delegate(string filePath, byte[] signature, EModeSignature modeSignature, string signataire, string fileName = "")
        {
            //Vérification des droits
            if (!DroitManager.Authorized(Referentiel.Statuts.Devis.ObjAccepte.Id, "statut"))
            {
                Toast.Show(Toast.EBadge.ERROR, Trad.error_droits_insuffisant.UpperFirstChar());
                return;
            }

            //recup du premier sous statut autorisé dans le cas d'un sous statut obligatoire
            string sousStatutId = string.Empty;
            if (StatutHelper.IsSousStatutObligatoire(Referentiel.Statuts.Devis.ObjAccepte))
            {
                var filtre = new Filtre("SousStatut");
                filtre.AddFiltreAttribute("StatutPrincipal", Referentiel.Statuts.Devis.ObjAccepte.Id);
                filtre.AddFiltreAttribute("Actif", true);
                var lst = DataManager.Offline.GetObjects<SousStatut>(filtre);
                // Walks the active sub-statuses of "accepted" and stops at the first one the user
                // may use, the same choice announced in AccepterDevisAsync. If none is allowed,
                // the signature is not recorded.
                for (int i = 0; i < lst.Count() && string.IsNullOrEmpty(sousStatutId); i++)
                {
                    if (DroitManager.Authorized(lst[i].Id, "sousStatut"))
                        sousStatutId = lst[i].Id;
                }

                if (string.IsNullOrEmpty(sousStatutId))
                {
                    Toast.Show(Toast.EBadge.ERROR, Trad.error_sous_statut_obligatoire);
                    IsLoading = false;
                    return;
                }
            }

            // Ajout d'une note au devis pour indiquer la signature électronique
            string note = StringExtensions.UpperFirstChar(string.Format(Trad.signature_effectuee_le_par, EvrenixUtils.DateTimeToString(DateTime.Now), signataire));
            // Adds a dated note naming the signatory. An empty note becomes just this text;
            // otherwise it is added on a new line.
            Entity.Note += string.IsNullOrEmpty(Entity.Note) ? note : Environment.NewLine + note;
            Note = Entity.Note;
            Entity.Save();
            // Keeps the part before the first dot and turns its spaces into underscores. A file
            // name "My model.v2.docx" stores "signature_My_model_" followed by the quote id and
            // ".pdf".
            string[] splitFileName = fileName.Split('.');
            string cleanFileName = splitFileName[0].Replace(' ', '_');
            bool isPrefCommandeAutoActive = ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.vente.creationAutomatiqueCommande", false);
            Console.WriteLine($"pref Commande : {isPrefCommandeAutoActive}");
            // Attaches the signed PDF and passes along the automatic order creation preference.
            DevisFactory.Factory.AjouterDocument(Entity, filePath, note, $"signature_{cleanFileName}_{Entity.GetUniqueId()}.pdf", null, isPrefCommandeAutoActive);
            
            // Sets the accepted status and the chosen sub-status, if any. The returned task is not
            // awaited, and no email prompt appears because the target is not "sent".
            ChangeDevisStatus(new ModelItem { Statut = Referentiel.Statuts.Devis.ObjAccepte.Id, SousStatut = sousStatutId }, true);

            // Enregistrement du devis, affichage d'un message, envoi d'email
            bool hasProcessed = await AfterAcceptationDevisProcess();
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                Entity.Save();
                RefreshView();
            });

            IsLoading = false;

            if (hasProcessed)
                await Dialog.ShowAlertAsync(Trad.information.UpperFirstChar(), StringExtensions.UpperFirstChar(Trad.acceptation_devis_succeed), Trad.ok.UpperFirstChar());
            EnvoiDevis();
        }

        /// <summary>
        /// Processus de gestion post-acceptation de devis
        /// </summary>
        /// <returns></returns>
        private async Task<bool> AfterAcceptationDevisProcess()
        {
            // Without a connection, nothing is created and false is returned.
            if (!EvrenixServices.CanConnect)
            {
                Toast.Show(Toast.EBadge.ERROR, Trad.error_internet_required.UpperFirstChar());
                return false;
            }

            IsRefreshButtonEnabled = false;
            List<Intervention> itvs = new List<Intervention>();
            IsLoading = true;

            // Collects the distinct parc codes of the non-info lines. A line without a type counts
            // as non-info here. Lines charged to parcs A, A and B give the codes A and B, which
            // leads to two interventions.
            string[] codesParcs = DevisFactory.Factory.LignesData.OfType<LigneDevis>().Where((LigneDevis ligne) =>
                                                                                                (ligne.TypeLigne?.Code ?? string.Empty) != Referentiel.CodeLibelles.TypeLigneDevis.CodeInfo
                                                                                                 )
                                                                                                 .Select((LigneDevis ligne) => (ligne as LigneDevis).CodeImputationParc).Distinct().ToArray();


            // With automatic order creation, the quote is refreshed from the server and the sales
            // order lines generated for it are fetched. No such lines gives an error toast and
            // false.
            if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.vente.creationAutomatiqueCommande", false))
            {
                IsLoadingText = Trad.acceptation_devis_step1.UpperFirstChar();
                bool res = await Task.Factory.StartNew(() =>
                {
                    return EvrenixServices.ExecuteAndResult(() =>
                    {
                        //Récupération des données en ligne
                        //Recupération du devis en ligne
                        Filtre filtre = new Filtre("Devis");
                        filtre.AddFiltreAttribute("IdentifiantId", null, Entity.GetUniqueId());
                        Devis devisResult = DataManager.Online.GetObject<Devis>(filtre);

                        DataManager.Offline.Append(filtre.ShapeType, devisResult);
                        Init(devisResult);

                        return true;
                    }, false, true);
                });

                //Génération des commandes de vente
                IsLoadingText = Trad.acceptation_devis_step2.UpperFirstChar();
                List<LigneCommandeVente> lignesCommandeVente = await DevisFactory.Factory.GetLignesCommandeVenteAssocieesAsync(Entity);

                if (lignesCommandeVente.Count > 0)
                {
                    // The loading text uses the plural form when more than one parc code was
                    // found.
                    IsLoadingText = codesParcs.Length > 1 ? Trad.acceptation_devis_step3_plural : Trad.acceptation_devis_step3.UpperFirstChar();
                    itvs = await Task.Factory.StartNew(() =>
                    {
                        List<Intervention> result = new List<Intervention>();
                        foreach (string codeParc in codesParcs)
                        {
                            //on récupère les lignes liées au code parc
                            // ImputationParcId parfois vide
                            List<LigneCommandeVente> lignesCommandeVenteByParc = lignesCommandeVente.Where(x => codeParc == string.Empty || x.ImputationParc?.CodeParc == codeParc || x.CodeImputationParc == codeParc).ToList();

                            if (lignesCommandeVenteByParc == null || lignesCommandeVenteByParc.Count == 0)
                            {
                                continue;
                            }

                            LigneCommandeVente firstLCV = lignesCommandeVenteByParc.First();

                            //Création d'une intervention
                            Intervention newItv = DomainObjectFactory.NewObject<Intervention>();
                            newItv.Libelle = Trad.libelle_itv_suite_devis.UpperFirstChar() + Entity.Id;
                            newItv.Parc = string.IsNullOrEmpty(codeParc) ? null : firstLCV.ImputationParc;
                            newItv.Demandeur = Entity.Interlocuteur;
                            newItv.SectionBudgetaire = newItv.Parc?.GetSectionBudgetaireProposee();
                            newItv.Responsable = Sync.Engine.CurrentUser;
                            newItv.TypeMaintenance = InterventionFactory.Factory.getTypeMaintenanceDefaut() ?? Referentiel.CodeLibelles.TypeMaintenance.ObjCORR;
                            newItv.Statut = Referentiel.Statuts.Intervention.ObjAFaire;
                            newItv.Save();

                            // Each matching order line is charged to the new intervention and its
                            // budget section, then saved.
                            foreach (LigneCommandeVente lcv in lignesCommandeVenteByParc)
                            {
                                lcv.ImputationSectionBudgetaire = newItv.SectionBudgetaire;
                                lcv.ImputationIntervention = newItv;
                                lcv.Save();
                            }

                            result.Add(newItv);
                        }
                        EvrenixServices.Execute(() =>
                        {
                        }, false, true);
                        return result;
                    });
                }
                else
                {
                    Toast.Show(Toast.EBadge.ERROR, Trad.error_acceptation_devis_step2.UpperFirstChar());
                    IsRefreshButtonEnabled = true;
                    return false;
                }
            }
            else
            {
                // Without automatic orders, interventions are built from the quote's non-info
                // lines grouped by the same parc codes. The lines themselves are not modified.
                IsLoadingText = codesParcs.Length > 1 ? Trad.acceptation_devis_step3_plural : Trad.acceptation_devis_step3.UpperFirstChar();
                itvs = await Task.Factory.StartNew(() =>
                {
                    List<Intervention> result = new List<Intervention>();
                    foreach (string codeParc in codesParcs)
                    {
                        List<LigneDevis> ligneDevis = DevisFactory.Factory.LignesData.OfType<LigneDevis>().Where(x => x.TypeLigneId != Referentiel.CodeLibelles.TypeLigneDevis.ObjInfo.Id && (codeParc == string.Empty || x.CodeImputationParc == codeParc))?.ToList();
                        if (ligneDevis == null || ligneDevis.Count == 0)
                        {
                            continue;
                        }

                        LigneDevis firstLigneDevis = ligneDevis.First();

                        //Création d'une intervention
                        Intervention newItv = DomainObjectFactory.NewObject<Intervention>();
                        newItv.Libelle = Trad.libelle_itv_suite_devis.UpperFirstChar() + Entity.Id;
                        newItv.Parc = string.IsNullOrEmpty(codeParc) ? null : firstLigneDevis.ImputationParc;
                        newItv.Demandeur = Entity.Interlocuteur;
                        newItv.SectionBudgetaire = newItv.Parc?.GetSectionBudgetaireProposee();
                        newItv.Responsable = Sync.Engine.CurrentUser;
                        newItv.TypeMaintenance = InterventionFactory.Factory.getTypeMaintenanceDefaut() ?? Referentiel.CodeLibelles.TypeMaintenance.ObjCORR;
                        newItv.Statut = Referentiel.Statuts.Intervention.ObjAFaire;
                        newItv.Save();

                        result.Add(newItv);
                    }
                    EvrenixServices.Execute(() =>
                    {
                    }, false, true);
                    return result;
                });
            }

            // Each created intervention gets a new time entry saved. If none was created, an error
            // toast is shown and false is returned.
            if (itvs.Count > 0)
            {
                foreach (Intervention itv in itvs)
                    LigneDepenseFactory.NewPointage(itv).Save();
            }
            else
            {
                Toast.Show(Toast.EBadge.ERROR, Trad.error_acceptation_devis_step3.UpperFirstChar());
                IsRefreshButtonEnabled = true;
                return false;
            }

            // The last step shows its loading text and runs one more EvrenixServices.Execute call
            // on a background task before the refresh button is re-enabled.
            IsLoadingText = Trad.acceptation_devis_step4.UpperFirstChar();
            await Task.Factory.StartNew(() =>
            {
                EvrenixServices.Execute(() =>
                {
                }, false, true);
            });

            IsRefreshButtonEnabled = true;
            return true;
        }

        #region Photos et documents

        private async Task<MediaFile> TakePicture()
        {
            // The photo is attached to the quote only when the camera returns a non-empty path.
            // The screen is refreshed after the capture finishes.
            MediaFile file = await CameraService.TakePhoto("Devis", "", true, (path) =>
            {
                if (!string.IsNullOrEmpty(path))
                    DevisFactory.Factory.AjouterPhoto(Entity, path);
            });
            RefreshView();
            return file;
        }

        private Task<MediaFile> PickPicture()
        {
            // Same attach rule for a library photo. Here the pick task is returned to the caller
            // without being awaited.
            var file = CameraService.PickPhoto(true, (path) =>
            {
                if (!string.IsNullOrEmpty(path))
                    DevisFactory.Factory.AjouterPhoto(Entity, path);
            });
            RefreshView();
            return file;
        }

        private void AddFile()
        {
            // The file picker runs on the main thread. A picked file is attached in the
            // background, and the screen is refreshed and the menus closed when that finishes.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var file = await FilePicker.PickAsync();
                    if (file != null)
                    {
                        AppManagerAccess.Manager.BackgroundWork(() =>
                            {
                                DevisFactory.Factory.AjouterDocument((Devis)DevisFactory.Factory.Persistent, file.FullPath);
                            },
                            () =>
                            {
                                RefreshView();
                                HideMenu();
                            });
                    }
                }
                catch
                { }
            });
        }

        #endregion
        #endregion
        #endregion

        #region Message
        /// <summary>
        /// Initialise les abonnements aux messages
        /// </summary>
        public void MessageSubscribe()
        {
            // Any DevisViewModel that sends "refreshLignes" reloads the line and document counters
            // here. MessageUnsubscribe has to be called when leaving, or the callback keeps
            // firing.
            MessagingCenter.Subscribe<DevisViewModel>(this, "refreshLignes", (sender) => LoadRecapButtons());
        }
        /// <summary>
        /// Initialise les désabonnements aux messages
        /// </summary>
        public void MessageUnsubscribe()
        {
            MessagingCenter.Unsubscribe<DevisViewModel>(this, "refreshLignes");
        }
        protected void RefreshView()
        {
            if (!_isRefreshing)
            {
                _isRefreshing = true;

                try
                {
                    // Links the factory to the current entity before the reload, so the loaders
                    // below read the same quote.
                    DevisFactory.Factory.Persistent = Entity;

                    // Remembers whether the entity had unsaved edits before the reload. If it had
                    // none, the changes recorded by Init and by copying the status are cleared, so
                    // a refresh alone does not make the quote look modified.
                    bool hasModifiedProperty = Entity.ModifiedProperty.Count() > 0;

                    // Reloads the stored copy through Init and copies its status and sub-status,
                    // keeping the caller's parc id and origin.
                    Devis devisRefreshing = DataManager.Offline.GetObject<Devis>("Devis", Entity.GetUniqueId());
                    if (devisRefreshing != null)
                    {
                        Init(devisRefreshing, CurrentImputationParcId, CallerShapetype);
                        Entity.Statut = devisRefreshing.Statut;
                        Entity.SousStatut = devisRefreshing.SousStatut;

                        if (hasModifiedProperty == false)
                            Entity.ModifiedProperty.Clear();
                    }

                    // The block, kebab menu, counters and floating menus are started in that
                    // order. Most of them finish on background tasks after this method has already
                    // reset _isRefreshing.
                    this.LoadBlocDevis();
                    this.LoadKebabMenu();
                    this.LoadRecapButtons();
                    this.LoadFloatingActionMenus();

                    MainThread.BeginInvokeOnMainThread(() => 
                    {
                        RaisePropertyChange("IsDevisSigned");
                        RaisePropertyChange("StatutDevis");
                    });
                }
                finally
                {
                    _isRefreshing = false;
                }
            }
        }

        public void HideMenu()
        {
            // Posts to the main thread, so background tasks such as AddNewLigneInfo can call it.
            // Closing each menu through its setter also resets IsMenuOpen.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                IsKebabMenuOpen = false;
                IsFloatingActionMenuPhotoOpen = false;
                IsFloatingActionMenuPlusOpen = false;
                IsFloatingActionMenuPhotoOpen = false;

                RaisePropertyChange("IsMenusBackgroundVisible");
            });
        }
        #endregion

    }
}
