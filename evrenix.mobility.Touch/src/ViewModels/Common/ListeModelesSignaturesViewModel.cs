/*
 * Lists the signature templates stored offline for one document type, grouped by template
 * document, and turns a tapped file into a local path for the caller's callback. Init must run
 * before either command, because both read the callback and the type code that it stores. Load
 * queries the offline store on a worker thread. It then swaps DataSource and DataSourceEmpty on
 * the main thread. GetFilePath syncs a missing or empty file on a worker thread, then on the main
 * thread it either calls the action or shows a toast. Each one raises IsLoading at entry and
 * clears it on the main thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using core;
using dao;
using data;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// The signature templates of one document type: one group per template document, listing its
    /// files. Tapping a file fetches it when it is not on the device yet and hands its local path
    /// and name to the caller's signature action.
    /// </summary>
    public class ListeModelesSignaturesViewModel : ViewModelBase
    {
        /// <summary>
        /// A template file of the list.
        /// </summary>
        public class ModeleSignatureItem
        {
            /// <summary>
            /// Holds the stored relation in Persistent, together with the path, display name and
            /// Ghost opacity that Load computed when it built the list.
            /// </summary>
            public RelDocumentFichierModel Model { get; set; }

            public string Description { get; set; }
        }

        /// <summary>
        /// A template document and its files.
        /// </summary>
        public class ModeleSignatureGroup : List<ModeleSignatureItem>
        {
            public string Heading { get; set; }

            public string Description { get; set; }
        }

        /// <summary>
        /// Starts empty so bindings have a collection before the first Load; Load replaces the
        /// whole instance instead of adding to it.
        /// </summary>
        private ObservableCollectionFast<ModeleSignatureGroup> _dataSource = new ObservableCollectionFast<ModeleSignatureGroup>();
        public ObservableCollectionFast<ModeleSignatureGroup> DataSource
        {
            get => _dataSource;
            set => SetProperty(ref _dataSource, value);
        }

        /// <summary>
        /// Changed only at the end of a Load, becoming true when no document had any file; it stays
        /// false while the first load runs.
        /// </summary>
        private bool _dataSourceEmpty = false;
        public bool DataSourceEmpty
        {
            get => _dataSourceEmpty;
            set => SetProperty(ref _dataSourceEmpty, value);
        }

        public ICommand LoadCommand { get; private set; }
        public ICommand GetFilePathCommand { get; private set; }

        /// <summary>
        /// Set by Init. While it is null, a tapped file is still fetched but nothing receives it,
        /// because the call goes through the null-conditional operator. The array always holds a
        /// single name.
        /// </summary>
        private Action<string, string[]> _action;
        private string _typeDocumentCode;

        public ListeModelesSignaturesViewModel()
        {
            LoadCommand = new Command<bool>(Load);
            GetFilePathCommand = new Command<DomainObject>(GetFilePath);
        }

        /// <summary>
        /// Stores the values that Load and GetFilePath later read on worker threads, so it has to
        /// be called before either command runs.
        /// </summary>
        public Task Init(Action<string, string[]> action, string typeDocumentCode, string title)
        {
            _action = action;
            _typeDocumentCode = typeDocumentCode;
            Title = title;
            return base.Init();
        }

        private void Load(bool reload)
        {
            IsLoading = true;
            Task.Run(() =>
            {
                Filtre filtre = new Filtre(nameof(dao.Document));
                filtre.AddFiltreAttribute("TypeDocument", _typeDocumentCode);
                List<dao.Document> documents = DataManager.Offline.GetObjects<dao.Document>(filtre);

                List<ModeleSignatureGroup> groups = new List<ModeleSignatureGroup>();
                foreach (dao.Document document in documents)
                {
                    Filtre filtreFichiers = new Filtre(nameof(RelDocumentFichier));
                    filtreFichiers.AddFiltreAttribute("Shapetype", null, nameof(dao.Document));
                    // Relations are matched on their owner: Shapetype names the Document type, and
                    // Identifiant is the id followed by "!", so a document with id 42 is looked up
                    // as "42!".
                    filtreFichiers.AddFiltreAttribute("Identifiant", null, document.Id + "!");

                    ModeleSignatureGroup group = new ModeleSignatureGroup { Heading = document.Libelle, Description = document.Note };
                    foreach (RelDocumentFichier rel in DataManager.Offline.GetObjects<RelDocumentFichier>(filtreFichiers))
                    {
                        // The path is computed once per file, and Ghost reflects whether the file
                        // existed at this moment, so a file synced later stays faded until the
                        // next Load.
                        string chemin = tools.EvrenixUtils.GetDocumentFilename(rel);
                        group.Add(new ModeleSignatureItem
                        {
                            Description = rel.Note,
                            Model = new RelDocumentFichierModel
                            {
                                Persistent = rel,
                                Id = rel.Id,
                                Chemin = chemin,
                                NomFichier = rel.Fichier?.Nom ?? rel.NomFichier,
                                NomDocument = document.Libelle,
                                Note = rel.Note,
                                // Files not yet on the device are shown faded.
                                Ghost = File.Exists(chemin) ? 1 : 0.5,
                                Type = RelDocumentFichierModel.ETypeDocument.Fichier
                            }
                        });
                    }
                    // Documents without any file are left out, so three documents of which one has
                    // no file give two groups.
                    if (group.Count > 0) groups.Add(group);
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Assigned on the main thread because the collection is bound; building it
                    // from the finished list gives bindings one change instead of one per group.
                    DataSource = new ObservableCollectionFast<ModeleSignatureGroup>(groups);
                    DataSourceEmpty = groups.Count == 0;
                    IsLoading = false;
                });
            });
        }

        private void GetFilePath(DomainObject persistent)
        {
            // Anything other than a RelDocumentFichier, including null, returns before IsLoading
            // is touched.
            if (!(persistent is RelDocumentFichier rel)) return;

            IsLoading = true;
            Task.Run(() =>
            {
                string chemin = tools.EvrenixUtils.GetDocumentFilename(rel);
                // A download is attempted only when a Fichier is attached and the local copy is
                // absent or zero bytes; without a Fichier the code goes straight to the check
                // below.
                if (rel.Fichier != null && (!File.Exists(chemin) || new FileInfo(chemin).Length == 0))
                {
                    engine.Sync.Engine.SyncFile(rel.Fichier);
                    chemin = tools.EvrenixUtils.GetDocumentFilename(rel);
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    // The same absent-or-empty test decides success, so a sync that left nothing
                    // usable ends in the toast instead of passing a zero-byte file to the action.
                    if (File.Exists(chemin) && new FileInfo(chemin).Length > 0)
                    {
                        // The name prefers Fichier.Nom and falls back to NomFichier, the same
                        // choice Load made for the list item.
                        _action?.Invoke(chemin, new[] { rel.Fichier?.Nom ?? rel.NomFichier });
                    }
                    else
                    {
                        UserDialogs.Instance.Toast(Trad.fichier_non_recupere.UpperFirstChar());
                    }
                });
            });
        }
    }
}
