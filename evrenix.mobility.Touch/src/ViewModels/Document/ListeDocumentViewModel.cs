/*
 * Lists the documents attached to a parent domain object (a park element, an intervention, an
 * intervention request, a quote or an article) and lets the user open, download, delete, rename or
 * add them. Init stores the parent, and LoadData then reads the link records through the factory
 * matching the parent's type on a background task. Each record becomes a DocumentModel whose
 * numeric State later decides whether a tap opens or downloads the file. Results and menu changes
 * are marshalled to the main thread. Search filters the full list in OfficialDataSource into
 * DocumentsDataSource, and every change ends with RefreshList reloading everything.
 */
#region Using Directives...

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Serialization;

using Acr.UserDialogs;

using AsyncAwaitBestPractices.MVVM;

using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewModels.Common;
using core;

using dao;

using static engine.Sync;
using Plugin.Media.Abstractions;
using service;
using ZXing.QrCode.Internal;
using Xamarin.Essentials;
using Xamarin.Forms;
using data;

#endregion

namespace evrenix.mobility.Touch.ViewModels.Document
{
    using Article = dao.Article;
    using DemandeIntervention = dao.DemandeIntervention;
    using Devis = dao.Devis;
    using Intervention = dao.Intervention;
    public partial class ListeDocumentViewModel : ViewModelBase, IPageRefreshable
    {
        /// <summary>
        /// Backing field for MenuPhotoIsOpen, false until the photo menu is opened.
        /// </summary>
        bool _menuPhotoIsOpen = false;

        /// <summary>
        /// Get or set the value indicating the photo menu opening status
        /// </summary>
        public bool MenuPhotoIsOpen
        {
            get { return _menuPhotoIsOpen; }
            set
            {
                // Also mirrors the value into the base IsMenuOpen and closes the document menu
                // when the photo menu opens. MenuIsOpen has no setter, so its change must be
                // raised by hand.
                SetProperty(ref _menuPhotoIsOpen, value);
                IsMenuOpen = value;
                if (value) MenuVisible = false;
                RaisePropertyChange("MenuIsOpen");
            }
        }

        bool _menuVisible = false;

        /// <summary>
        /// Get or set the value indicating the document menu opening status
        /// </summary>
        public bool MenuVisible
        {
            get { return _menuVisible; }
            set
            {
                // Opening the document menu closes the photo menu first. MenuIsOpen is raised once
                // the backing field holds the new value, so the combined state is read afresh.
                if (value) MenuPhotoIsOpen = false;

                // The backing field is written after the photo menu is closed, so both flags are
                // false for a moment before the document menu shows.
                SetProperty(ref _menuVisible, value);
                RaisePropertyChange("MenuIsOpen");
            }
        }

        /// <summary>
        /// Filled by LoadMenuBoutonsContextuels and replaced as a whole rather than edited in
        /// place.
        /// </summary>
        private ObservableCollectionFast<ModelCommand> _menuContextualPhotosSource = new ObservableCollectionFast<ModelCommand>();

        /// <summary>
        /// Get or set the buttons menu displayed when pressed in the photo gallery
        /// </summary>
        public ObservableCollectionFast<ModelCommand> MenuContextualPhotoSource
        {
            get { return _menuContextualPhotosSource; }
            set
            {
                SetProperty(ref _menuContextualPhotosSource, value);
            }
        }

        /// <summary>
        /// Get a value indicating whether the opening of the menu takes place according to the status of the photo's opening or that of the document
        /// </summary>
        public bool MenuIsOpen
        {
            // Computed from the two flags, which is why both setters and HideMenu raise its change
            // themselves.
            get { return MenuPhotoIsOpen || MenuVisible; }
        }

        /// <summary>
        /// Get the source of the documents
        /// </summary>
        public ObservableCollectionFast<DocumentModel>? OfficialDataSource { get; private set; }

        /// <summary>
        /// Starts as the same instance as OfficialDataSource after a load. Each search replaces it
        /// with a new filtered collection and leaves OfficialDataSource untouched.
        /// </summary>
        private ObservableCollectionFast<DocumentModel>? _documentsDataSource;

        /// <summary>
        /// Get or set the source of the documents after filtering
        /// </summary>
        public ObservableCollectionFast<DocumentModel>? DocumentsDataSource
        {
            get { return _documentsDataSource; }
            set { SetProperty(ref _documentsDataSource, value); }
        }

        /// <summary>
        /// Get the selected document, not null when a document is tapped
        /// </summary>
        public DocumentModel? SelectedDocument { get; private set; } = null;

        /// <summary>
        /// True when the displayed collection has no items; set after each load and each search.
        /// </summary>
        private bool _dataSourceEmpty = false;

        /// <summary>
        /// Get or set the value indicating whether the document list page is empty or not
        /// </summary>
        public bool DataSourceEmpty
        {
            get { return _dataSourceEmpty; }
            set { SetProperty(ref _dataSourceEmpty, value); }
        }

        /// <summary>
        /// Set once a non-empty search runs, so each later search cancels the previous token and
        /// creates a new one.
        /// </summary>
        private bool searchRunning = false;
        private string searchParameter = string.Empty;

        /// <summary>
        /// Token passed to the parallel queries in Search; a new one is created after each
        /// cancellation because a cancelled source cannot be reused.
        /// </summary>
        CancellationTokenSource tokenSource = new CancellationTokenSource();

        // Take a photo by the camera and add it to the folder
        public ICommand TakePictureCommand { get; set; }

        // Pick a photo from the gallery and add it to the folder
        public ICommand PickPictureCommand { get; set; }

        // Add File
        public ICommand AddFileCommand { get; set; }

        /// <summary>
        /// Bound to the search text; the parameter is the typed string.
        /// </summary>
        public ICommand SearchCommand { get; private set; }

        /// <summary>
        /// Receives the tapped DocumentModel; OpenDocument reads its State.
        /// </summary>
        public ICommand OpenDocumentCommand { get; private set; }

        /// <summary>
        /// Get the command associated with the action on the menu button that follows a press on the element
        /// </summary>
        public ICommand PressedMenuCommand { get; set; }

        /// <summary>
        /// Wires each command to its handler. The two photo commands are asynchronous because their
        /// handlers return tasks, while file adding schedules its own work.
        /// </summary>
        public ListeDocumentViewModel()
        {
            SearchCommand = new Command<string>(Search);

            OpenDocumentCommand = new Command<DocumentModel>(OpenDocument);

            PressedMenuCommand = new Command<DocumentModel>(PressedMenu);

            //Photos and Files
            PickPictureCommand = new AsyncCommand(PickPicture);
            TakePictureCommand = new AsyncCommand(TakePicture);
            AddFileCommand = new Command(AddFile);
        }

        /// <summary>
        /// Initialisation de la page
        /// </summary>
        public Task Init(string pageName, DomainObject parentPersistent)
        {
            // The parent must be stored before LoadData, because both the document loading and the
            // photo menu read it.
            Title = pageName;

            _parentPersistent = parentPersistent;

            return base.Init();
        }

        /// <summary>
        /// The object whose documents are shown; null until Init and replaced by a fresh copy on
        /// background refresh.
        /// </summary>
        private DomainObject? _parentPersistent;

        /// <summary>
        /// Chargement des boutons du menu contextuel
        /// </summary>
        public async void LoadMenuBoutonsContextuels()
        {
            // Built on a worker thread and assigned on the main thread. Only an intervention
            // parent changes the menu; for any other parent the current collection is left as it
            // is.
            await Task.Run(() =>
            {
                ObservableCollectionFast<ModelCommand> MenuContextualPhotoSourceBkgrnrd = new ObservableCollectionFast<ModelCommand>();

                Intervention intervention = _parentPersistent as Intervention;

                if (intervention != null)
                {
                    MenuContextualPhotoSourceBkgrnrd.Clear();

                    ObservableCollectionFast<ModelCommand> menuContextualPhotoSourceTemp = new ObservableCollectionFast<ModelCommand>();

                    // A historised intervention gets an empty collection, so no photo or file
                    // buttons are offered for it.
                    if (intervention.Statut.GetUniqueId() != Referentiel.Statuts.Intervention.CodeHistorisee)
                    {
                        menuContextualPhotoSourceTemp.AddRange(new List<ModelCommand>()
                        {
                            new ModelCommand() { Command = TakePictureCommand, Icone = "photo.png".Convert(), Title = Trad.prendre_une_photo } ,
                            new ModelCommand() { Command = PickPictureCommand, Icone = "folder_blanc.png".Convert(), Title = Trad.phototheque },
                            new ModelCommand() { Command = AddFileCommand, Icone = "file.png".Convert(), Title = Trad.parcourir },
                        });
                    }

                    // The property is replaced on the UI thread so the binding never sees a
                    // collection built on another thread.
                    MainThread.BeginInvokeOnMainThread(() => MenuContextualPhotoSource = menuContextualPhotoSourceTemp);
                }
                
            });
        }

        /// <summary>
        /// Ferme les menus ouverts
        /// </summary>
        public virtual void HideMenu()
        {
            // Both flags are cleared on the main thread because callers such as the photo handlers
            // may run elsewhere.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                MenuVisible = false;
                MenuPhotoIsOpen = false;
                RaisePropertyChange("MenuIsOpen");
            });
        }

        /// <summary>
        /// Chargement des données
        /// </summary>
        public void LoadData()
        {
            // The document load is started without waiting, so the photo menu is built alongside
            // it.
            LoadDocuments();

            //Chargement du menu Contextuel des photos
            //Menu Contextuel
            MainThread.BeginInvokeOnMainThread(LoadMenuBoutonsContextuels);
        }

        /// <summary>
        /// Reloads the parent by its shape type and id so that changes made elsewhere, such as a
        /// new status, are seen. Only the documents are reloaded, not the photo menu.
        /// </summary>
        void IPageRefreshable.DoBackgroundRefresh()
        {
            if (_parentPersistent != null) _parentPersistent = DomainObjectFactory.GetObject(_parentPersistent.ShapeType, _parentPersistent.GetUniqueId());

            LoadDocuments();
        }

        /// <summary>
        /// Chargement des documents à afficher
        /// </summary>
        /// <returns>Une valeur indiquant si la tache s'est correctement executée</returns>
        private async Task<bool> LoadDocuments()
        {
            // Runs entirely on a worker task and hands the finished list to the main thread. The
            // task resolves to true once the loop ends.
            var res = await Task.Run(() =>
            {
                ShowLoader(true);

                List<DomainObject>? lstDocument = null;

                // Each branch sets the factory's current object before loading, and the list is
                // then read from that factory's DocumentsData. A null parent or an unlisted type
                // leaves the list null, which gives an empty page.
                if (_parentPersistent is ElementParc)
                {
                    ParcFactory.Factory.Persistent = _parentPersistent;
                    ParcFactory.Factory.GetDataSource(() => ParcFactory.Factory.LoadDocuments());

                    lstDocument = ParcFactory.Factory.DocumentsData;
                }
                else if (_parentPersistent is Intervention)
                {
                    InterventionFactory.Factory.Persistent = _parentPersistent;
                    InterventionFactory.Factory.LoadDocuments();

                    lstDocument = InterventionFactory.Factory.DocumentsData;
                }
                else if (_parentPersistent is DemandeIntervention)
                {
                    DemandeInterventionFactory.Factory.Persistent = _parentPersistent;
                    DemandeInterventionFactory.Factory.GetDataSource(() => DemandeInterventionFactory.Factory.LoadDocuments(), true, false, false, true);

                    lstDocument = DemandeInterventionFactory.Factory.DocumentsData;
                }
                else if (_parentPersistent is Devis)
                {
                    DevisFactory.Factory.Persistent = _parentPersistent;
                    DevisFactory.Factory.LoadDocuments();

                    lstDocument = DevisFactory.Factory.DocumentsData;
                }
                else if (_parentPersistent is Article)
                {
                    ArticleFactory.Factory.Persistent = _parentPersistent;
                    ArticleFactory.Factory.LoadDocuments();
                    lstDocument = ArticleFactory.Factory.DocumentsData;
                }

                //List of all documents
                List<DocumentModel> lstModel = new List<DocumentModel>();

                // These values are declared outside the loop and overwritten for each record; only
                // state is reset at the start of each pass.
                DocumentModel.ETypeDocument type = DocumentModel.ETypeDocument.Inconnu;
                string subTitle = string.Empty;
                string title = string.Empty;
                string filePath = string.Empty;

                int state = 0;

                if (lstDocument != null)
                {
                    // Every item is cast to RelDocumentFichier, the link between the parent and a
                    // document or file.
                    foreach (RelDocumentFichier rel in lstDocument)
                    {
                        // Signature files and records not flagged VuEnDeporte are never listed.
                        if (rel.EstFichierSignature) continue;

                        if (!rel.VuEnDeporte) continue;

                        state = 0;

                        // A link to a document keeps state 0, and its path is the document's URL,
                        // which LoadContent opens in the browser.
                        if (rel.Document != null)
                        {
                            subTitle = rel.Document.Id;
                            title = rel.Document.Libelle;
                            filePath = rel.Document.Url;
                            type = DocumentModel.ETypeDocument.Document;
                        }
                        else if (rel.Fichier != null)
                        {
                            // A file whose own name contains "cc_" is not listed while "AA82" is
                            // valid.
                            if (EvrenixServices.IsValid("AA82") && (rel.Fichier.Nom ?? rel.NomFichierLocal ?? string.Empty).ToLower().Contains("cc_")) continue;

                            // The title prefers the file's own name over the local file name. Type
                            // is Depose when the file is already stored in the base, else
                            // DeposerLeFichier.
                            subTitle = rel.Fichier.Id;
                            title = rel.Fichier.Nom != null ? rel.Fichier.Nom : rel.NomFichierLocal;
                            filePath = tools.EvrenixUtils.GetDocumentFilename(rel);
                            type = rel.Fichier.EnBase ? DocumentModel.ETypeDocument.Depose : DocumentModel.ETypeDocument.DeposerLeFichier;

                            // State encodes who created the file and whether a path is known. Own
                            // file with a path gives 1, own without a path gives 3, another user's
                            // with a path gives 4, without a path gives 2. For example, another
                            // user's file with an empty path gets 2, so a tap downloads it first.
                            if (rel.UserCreationId == EvrenixServices.Utilisateur)
                            {
                                if (!string.IsNullOrEmpty(filePath)) state = 1;
                                else state = 3;
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(filePath)) state = 4;
                                else state = 2;
                            }
                        }
                        else if (!string.IsNullOrEmpty(rel.NomFichierLocal))
                        {
                            // A record with only a local name is looked for in the update
                            // directory. Combining with a non-empty name never gives an empty
                            // path, so this branch yields state 1.
                            subTitle = "?";
                            title = rel.NomFichierLocal;
                            filePath = Path.Combine(AppManagerAccess.Manager.UpdateDirectory, rel.NomFichierLocal);
                            type = DocumentModel.ETypeDocument.Fichier;
                            if (!string.IsNullOrEmpty(filePath)) state = 1;
                            else state = 3;
                        }
                        else
                        {
                            // A record with neither a document, a file nor a local name is still
                            // listed with empty texts and state 0.
                            subTitle = string.Empty;
                            title = string.Empty;
                            type = DocumentModel.ETypeDocument.Inconnu;
                        }

                        // Tag holds the link id that the open, delete and rename handlers use to
                        // fetch the record again. Description is "Note: text" only when a note
                        // exists.
                        lstModel.Add(new DocumentModel()
                        {
                            Persistent = rel,
                            Tag = rel.GetUniqueId(),
                            Title = title,
                            SubTitle = subTitle,
                            Description = !string.IsNullOrEmpty(rel.Note) ? $"{Trad.note.UpperFirstChar()}{Trad.pct_colon}{rel.Note}" : string.Empty,
                            Chemin = filePath,
                            Type = type,
                            State = state
                        });
                    }
                }

                // Sorted by creation date, oldest first. Both sources point to the same new
                // collection until the next search.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    //New list object
                    OfficialDataSource = new ObservableCollectionFast<DocumentModel>(lstModel.OrderBy(x => x.Persistent.DateCreation).ToList());

                    //First fill datasource
                    DocumentsDataSource = OfficialDataSource;

                    //UI Update
                    DataSourceEmpty = DocumentsDataSource.Count <= 0;

                    ShowLoader(false);
                });

                return true;
            });
            return res;
        }

        /// <summary>
        /// Returns the list already held by the factory matching the parent's type, without loading
        /// it again. Any other case gives a new empty list.
        /// </summary>
        private List<DomainObject> GetDocuments()
        {
            if (_parentPersistent == null) return new List<DomainObject>();
            else if (_parentPersistent is ElementParc) return ParcFactory.Factory.DocumentsData;
            else if (_parentPersistent is Intervention) return InterventionFactory.Factory.DocumentsData;
            else if (_parentPersistent is DemandeIntervention) return DemandeInterventionFactory.Factory.DocumentsData;
            else if (_parentPersistent is Devis) return DevisFactory.Factory.DocumentsData;
            else if (_parentPersistent is Article) return ArticleFactory.Factory.DocumentsData;
            else return new List<DomainObject>();
        }

        /// <summary>
        /// Ouvre le menu contextuel
        /// </summary>
        /// <param name="document">Document</param>
        private void PressedMenu(DocumentModel? document)
        {
            // A null document becomes -1, so the menu only appears for files with a known path
            // (states 1 and 4).
            var state = document?.State ?? -1;

            if (state == 1 || state == 4)
            {
                SelectedDocument = document;

                // A bottom sheet is used on every platform except Android.
                var config = new ActionSheetConfig()
                {
                    Title = Trad.document.UpperFirstChar(),
                    UseBottomSheet = Device.RuntimePlatform != Device.Android,
                    Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar()),
                };

                // On iOS delete is shown as the destructive option; elsewhere it is an ordinary
                // entry.
                if (Device.RuntimePlatform.Equals(Xamarin.Essentials.DevicePlatform.iOS))
                {
                    config.Destructive = new ActionSheetOption(Trad.supprimer.UpperFirstChar(), () => DeleteDocument());
                }
                else
                {
                    config.Add(Trad.supprimer.UpperFirstChar(), () => DeleteDocument());
                }
                
                // Here ?? binds looser than ||, so when a file is attached its EnBase flag alone
                // decides. Otherwise rename needs ToCreate or an id containing "-". Example: no
                // file, ToCreate false, id "12-3" offers rename.
                RelDocumentFichier rel = document.Persistent as RelDocumentFichier;

                if (BaseAvecDocumentsFactory<RelDocumentFichier>.IsServerCanRename &&
                    DroitManager.Authorized("relDocumentFichier.renommer") && (rel.Fichier?.EnBase ?? rel.ToCreate || rel.GetUniqueId().Contains("-")))
                {
                    config.Add(Trad.renommer.UpperFirstChar(), () => RenameDocument());
                }

                UserDialogs.Instance.ActionSheet(config);
            }
        }

        /// <summary>
        /// Ouverture d'un document
        /// </summary>
        /// <param name="document">Document</param>
        private void OpenDocument(DocumentModel? document)
        {
            // State 100 does nothing. States 2 and 3 download the file first, and 0, 1 and 4 open
            // the stored path. A null document gives -1 and matches no case.
            SelectedDocument = document;

            var state = document?.State ?? -1;
            switch (state)
            {
                case 100:
                    return;
                case 2:
                case 3:
                    DownloadContent(SelectedDocument.Tag.ToString());
                    break;
                case 0:
                case 1:
                case 4:
                    LoadContent(SelectedDocument.Tag.ToString(), SelectedDocument.Chemin);
                    break;
            }
        }

        /// <summary>
        /// Suppression d'un document
        /// </summary>
        private void DeleteDocument()
        {
            // The record is fetched again by its Tag. A record not yet created on the server loses
            // its local file and record, and a document link is refused. A file unchanged and not
            // created by the current user is also refused; anything else is deleted with its local
            // file. The list reloads in every case except a missing record.
            if (SelectedDocument != null)
            {
                var relId = SelectedDocument?.Tag.ToString() ?? string.Empty;

                if (!string.IsNullOrEmpty(relId))
                {
                    RelDocumentFichier rel = BaseAvecDocumentsFactory<dao.Document>.GetDocument(relId);
                    if (rel == null)
                    {
                        UserDialogs.Instance.Toast($"{Trad.le_fichier.UpperFirstChar()}" + $" {relId} " + Trad.pas_pu_recupere);
                        return;
                    }

                    string sourcepath = tools.EvrenixUtils.GetDocumentFilename(rel);

                    if (rel.ToCreate)
                    {
                        if (File.Exists(sourcepath)) { File.Delete(sourcepath); }

                        rel.Delete();
                    }
                    else if (rel.Document != null)
                    {
                        UserDialogs.Instance.Toast(Trad.document_evrenix_ne_peutetre_supprime.UpperFirstChar());
                    }
                    else if (rel.Fichier != null && !rel.HaveChanged && (rel.UserCreationId == null || rel.UserCreationId != EvrenixServices.Utilisateur))
                    {
                        UserDialogs.Instance.Toast(Trad.fichier_evrenix_ne_peutetre_supprime.UpperFirstChar());
                    }
                    else
                    {
                        if (File.Exists(sourcepath)) { File.Delete(sourcepath); }

                        rel.Delete();
                    }

                    RefreshList();
                }
            }
        }

        /// <summary>
        /// Asks for the selected file's new name (without its extension) and renames it through
        /// the documents factory, which keeps the extension; the list is then reloaded.
        /// </summary>
        private async void RenameDocument()
        {
            var relId = SelectedDocument?.Tag?.ToString() ?? string.Empty;
            RelDocumentFichier rel = BaseAvecDocumentsFactory<dao.Document>.GetDocument(relId);
            if (rel == null) return;

            // The extension is stripped for the placeholder; the factory receives this old name
            // alongside the new one.
            string oldName = Path.GetFileNameWithoutExtension(rel.Fichier?.Nom ?? rel.NomFichierLocal ?? string.Empty);
            PromptResult result = await UserDialogs.Instance.PromptAsync(new PromptConfig()
            {
                OkText = Trad.valider.UpperFirstChar(),
                CancelText = Trad.annuler.UpperFirstChar(),
                Title = Trad.renommer.UpperFirstChar(),
                Placeholder = oldName,
                InputType = InputType.Name
            });
            // A cancelled prompt or blank text leaves the file unchanged.
            if (!result.Ok || string.IsNullOrWhiteSpace(result.Text)) return;

            BaseAvecDocumentsFactory<RelDocumentFichier>.RenameDocument(rel.GetUniqueId(), result.Text.Trim(), oldName);
            RefreshList();
        }

        /// <summary>
        /// Téléchargement du fichier pas en base
        /// </summary>
        /// <param name="relId">Identifiant de liaison documment/ficchier</param>
        private async void DownloadFile(string relId)
        {
            // Runs inside DownloadContent's background work. The file is synced first, then opened
            // only if it exists and is not empty; a zero-byte result shows a toast instead.
            RelDocumentFichier current = BaseAvecDocumentsFactory<dao.Document>.GetDocument(relId);

            if (current?.Fichier != null)
            {
                engine.Sync.Engine.SyncFile(current.Fichier);
            }

            var file = tools.EvrenixUtils.GetDocumentFilename(current);

            if (File.Exists(file) && new FileInfo(file).Length > 0)
            {
                LoadContent(relId, file);
            }
            else
            {
                UserDialogs.Instance.Toast(Trad.fichier_non_recupere.UpperFirstChar());
            }
        }

        /// <summary>
        /// Ouvre le fichier spécifié par le tag du document
        /// </summary>
        /// <param name="relId">Identifiant de liaison documment/ficchier</param>
        private async void LoadContent(string relId, string file)
        {
            // The content type comes from the file name, but a record with a document URL is
            // opened in the browser instead.
            EApplicationContentType type = tools.EvrenixUtils.GetApplicationContentType(file);

            RelDocumentFichier document = BaseAvecDocumentsFactory<dao.Document>.GetDocument(relId);

            if (!string.IsNullOrEmpty(document?.Document?.Url ?? string.Empty))
            {
                //lien externe
                type = EApplicationContentType.Url;

                await LauncherAppService.OpenBrowserAsync(document.Document.Url);
            }
            else {

                // Text, Word and audio content is reported to the sync engine before being opened;
                // other types are only opened.
                if (type == EApplicationContentType.Text || type == EApplicationContentType.Word ||
                    type == EApplicationContentType.Audio)
                {
                    if (document != null)
                    {
                        engine.Sync.Engine.ContentLoaded(document, file);
                    }
                }

                await LauncherAppService.OpenFileAsync(file, type, document?.NomFichier);

            }
        }

        /// <summary>
        /// Téléchargement du contenu
        /// </summary>
        private void DownloadContent(string relId)
        {
            // The download is skipped with a toast when the signal is below the configured
            // minimum, which defaults to Poor.
            AppManagerAccess.Manager.BackgroundWork(() =>
            {
                //Telechargement impossible
                if (AppManagerAccess.Manager.SignalStrenght() < ConfigurationManagerAccess.Manager.GetEnumValue(ZenriVan.Service.EvrenixWsInfo.KEY_SYNHCRO_FICHIERS_QUALITESIGNAL, ESignalStrength.Poor))
                {
                    UserDialogs.Instance.Toast(Trad.connexion_permet_pas_recuperer_fichier.UpperFirstChar());
                    return;
                }

                DownloadFile(relId);

            });
        }

        /// <summary>
        /// Gestion de l'affichage du loader
        /// </summary>
        /// <param name="showLoader">True to display false to hide</param>
        private void ShowLoader(bool showLoader = true)
        {
            // Callable from any thread, as LoadDocuments does from its worker task.
            MainThread.BeginInvokeOnMainThread(() => IsLoading = showLoader);
        }

        /// <summary>
        /// Rafraîchissement de la liste sur le thread principal
        /// </summary>
        private void RefreshList()
        {
            // Reloads both the documents and the photo menu on the main thread.
            Device.BeginInvokeOnMainThread(() => LoadData());
        }

        /// <summary>
        /// Recherche de document
        /// </summary>
        /// <param name="searchContent">Contenu de la recherche</param>
        private void Search(string searchContent)
        {
            // Matching is case-insensitive because both the query and each title are lowered.
            searchContent = searchContent.ToLowerInvariant();

            searchParameter = searchContent;

            IEnumerable<DocumentModel> query = new List<DocumentModel>();

            // A previous query still running is cancelled before the new one is built.
            if (searchRunning)
            {
                tokenSource.Cancel();
                tokenSource = new CancellationTokenSource();
            }

            if (!string.IsNullOrEmpty(searchContent))
            {
                searchRunning = true;
                // The filter is deferred and only runs at ToList on the main thread, so a
                // cancellation surfaces there and is caught below.
                query = OfficialDataSource.AsParallel().WithCancellation(tokenSource.Token).Where(x => x.Title.ToLowerInvariant().Contains(searchContent));
            }
            else
            {
                // An empty search copies the whole list at once, which restores every document.
                query = OfficialDataSource.AsParallel().WithCancellation(tokenSource.Token).ToList();
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    DocumentsDataSource = new ObservableCollectionFast<DocumentModel>(query.ToList());

                    DataSourceEmpty = DocumentsDataSource.Count <= 0;
                }
                catch (OperationCanceledException e)
                {
                    Console.WriteLine("Caught cancellation exception");
                }
            });
        }

        /// <summary>
        /// Take a photo trough the camera
        /// </summary>
        /// <returns>Returns the photo file</returns>
        async Task<MediaFile> TakePicture()
        {
            // The callback adds the photo to the intervention held by InterventionFactory, which
            // LoadDocuments sets when the parent is an intervention. Menu and list are updated
            // after the capture ends.
            MediaFile file = await CameraService.TakePhoto("Intervention", d: (filePath) =>
            {
                if (!string.IsNullOrEmpty(filePath))
                {
                    InterventionFactory.Factory.AjouterPhoto(InterventionFactory.Factory.Persistent as Intervention, filePath, "");
                }
            });

            HideMenu();

            RefreshList();

            return file;
        }

        /// <summary>
        /// Open the picture gallery
        /// </summary>
        /// <returns>Returns the photo file</returns>
        Task<MediaFile> PickPicture()
        {
            // The picker's task is returned without awaiting, so the menu closes and the list
            // reload is queued as soon as the picker starts.
            var task = CameraService.PickPhoto(d: (filePath) =>
            {
                if (!string.IsNullOrEmpty(filePath))
                {
                    InterventionFactory.Factory.AjouterPhoto(InterventionFactory.Factory.Persistent as Intervention, filePath, "");
                }
            });

            HideMenu();

            RefreshList();

            return task;
        }

        /// <summary>
        /// Add a file to the list
        /// </summary>
        private void AddFile()
        {
            // The picker runs on the main thread. The chosen file is added to the intervention in
            // background work, whose completion reloads the list and closes the menu. Any
            // exception here is caught and ignored, so nothing is shown.
            MainThread.BeginInvokeOnMainThread(async () => {

                    try
                    {
                        var result = await Xamarin.Essentials.FilePicker.PickAsync();
                        if (result != null)
                        {
                            AppManagerAccess.Manager.BackgroundWork(() =>
                            {
                                InterventionFactory.Factory.AjouterDocument((Intervention)InterventionFactory.Factory.Persistent, result.FullPath, "");
                            },
                            () =>
                            {
                                RefreshList();
                                HideMenu();
                            });
                        }
                    }
                    catch
                    {
                    }
                
            });

            
        }
    }
}
