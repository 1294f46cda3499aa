/*
 * Builds a page that reports the state of data synchronization and runs the actions around it.
 * LoadInfoSynchro puts the last synchronization result, today's failed save states, document
 * download progress and the local database size into a SynchronisationModel and a set of display
 * strings. It is also the page's refresh command. The commands start full, reset or pull
 * synchronizations, send a support log, zip the sync directory, copy a session link, and show
 * release notes or documentation. The sync actions first check Sync.Engine.Running and
 * connectivity, then hand the work to the app manager's ServiceWork or BackgroundWork. Long work
 * runs inside Task.Run and switches IsLoading on the main thread through ShowLoader.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AsyncAwaitBestPractices.MVVM;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.Journal;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.UIKit.Dialogs;
using core;
using dao;
using data;
using engine;
using Xamarin.Essentials;
using Xamarin.Forms;
using static evrenix.mobility.UIKit.Dialogs.Toast;
using EvrenixUtils = tools.EvrenixUtils;
using CoreStringExtensions = core.StringExtensions;

namespace evrenix.mobility.Touch.ViewModels.Journal
{
    public class JournalViewModel : ViewModelBase
    {
        #region attributs
        /// <summary>
        /// Starts false. In this class only LoadInfoSynchro writes it, and only to set it to true,
        /// so it stays true until some other code sets the property.
        /// </summary>
        private bool _hasFilesSynchronizationFailed = false;
        /// <summary>
        /// Replaced as a whole on each LoadInfoSynchro, never modified in place, so bindings see
        /// one consistent snapshot.
        /// </summary>
        private SynchronisationModel _synchroModel;
        private string _infosLastSynchro;
        private string _infosDocDownloaded;
        private string _infosDocDownloading;
        private string _infosTailleBase;
        private bool _hasFilesToSync;
        private bool _isDownloadingFile;
        private ObservableCollection<string> _prerequisitesDataSource = new ObservableCollection<string>();
        private ObservableCollection<ReleaseNoteInfo> _releaseNotesDataSource = new ObservableCollection<ReleaseNoteInfo>();
        private string _loaderMessage;
        #endregion

        #region properties
        /// <summary>
        /// Views bind through this to the snapshot. IsQrCodeVisible reads it too, so assigning it
        /// here does not notify that property and LoadInfoSynchro raises it by hand.
        /// </summary>
        public SynchronisationModel SynchroModel { get => _synchroModel; set => SetProperty(ref _synchroModel, value); }

        public string Version => $"{evrenix.mobility.Touch.Cultures.Trad.version.UpperFirstChar()} {AppManagerAccess.Manager.Version}";

        /// <summary>
        /// Builds a short "major.minor" title. Example: version "3.05.1234" splits into "3", "05",
        /// "1234"; decimal.Parse("05") is 5 and G29 prints it as "5", giving "3.5". The version
        /// needs at least two dot-separated parts with a numeric second part, or this getter
        /// throws. IsTouchDI picks which of the two product titles is used.
        /// </summary>
        public string RealeasNoteTitle
        {
            get
            {
                string[] arr = AppManagerAccess.Manager.Version.Split('.');
                string shortVersion = $"{arr[0]}.{decimal.Parse(arr[1]):G29}";
                return IsTouchDI ? $"Evrenix Tag {shortVersion}" : $"Evrenix Touch {shortVersion}";
            }
        }

        /// <summary>
        /// The null-conditional chain means a missing model, session or URL all hide the QR code.
        /// </summary>
        public bool IsQrCodeVisible => !string.IsNullOrEmpty(SynchroModel?.Session?.Url);

        public bool IsDocumentionEnabled => service.EvrenixServices.CanConnect;

        /// <summary>
        /// Turns the ';'-separated localized text into a dash list, so "a;b" becomes "- a",
        /// newline, "- b".
        /// </summary>
        public string ReleasePrerequis => "- " + evrenix.mobility.Touch.Cultures.Trad.release_prerequis.Replace(";", "\r\n- ");

        public string ReleaseNote
        {
            get
            {
                // The application name decides which localized release note is used.
                // LoadReleaseNotes makes the same choice for the structured list.
                if (AppManagerAccess.Manager.ApplicationName == "EVRENIXTouchDI")
                {
                    return "- " + evrenix.mobility.Touch.Cultures.Trad.release_note_di.Replace(";", "\r\n- ");
                }
                else
                {
                    return "- " + evrenix.mobility.Touch.Cultures.Trad.release_note.Replace(";", "\r\n- ");
                }
            }
        }

        public bool IsEvrenixTouch => AppManagerAccess.Manager.ApplicationName == "EVRENIXTouch";

        public string InfosLastSynchro { get => _infosLastSynchro; set => SetProperty(ref _infosLastSynchro, value); }

        public string InfosDocDownloaded { get => _infosDocDownloaded; set => SetProperty(ref _infosDocDownloaded, value); }

        public string InfosDocDownloading { get => _infosDocDownloading; set => SetProperty(ref _infosDocDownloading, value); }

        public string InfosTailleBase { get => _infosTailleBase; set => SetProperty(ref _infosTailleBase, value); }

        public bool HasFilesToSync { get => _hasFilesToSync; set => SetProperty(ref _hasFilesToSync, value); }

        public bool HasFilesSynchronizationFailed { get => _hasFilesSynchronizationFailed; set => SetProperty(ref _hasFilesSynchronizationFailed, value); }
        
        /// <summary>
        /// Counts only entries flagged in error and created today. ModificationState entries whose
        /// ShapeType is "HistoryTrace" are left out; other types always count. A null list gives 0.
        /// The value is computed on each read, and this class raises no change notification for it.
        /// </summary>
        public int HasFilesSynchronizationFailedCount => DashBoardFactory.Factory.Data.FichiersASynchroniser?.FindAll(args => args.Erreur && args.DateCreation.Date == DateTime.Today && (!(args is ModificationState) || (args as ModificationState).ShapeType != "HistoryTrace")).Count ?? 0;
     
        public bool IsDownloadingFile { get => _isDownloadingFile; set => SetProperty(ref _isDownloadingFile, value); }
        
        /// <summary>
        /// Both the API build and the server build must be strictly above 7945. If either one
        /// equals 7945, sending is disabled.
        /// </summary>
        public bool IsSendLogEnabled => service.EvrenixServices.VersionEvrenixApi.Build > 7945
                                        && service.EvrenixServices.VersionEvrenix.Build > 7945;

        public ObservableCollection<string> PrerequisitesDataSource { get => _prerequisitesDataSource; set => SetProperty(ref _prerequisitesDataSource, value); }

        public ObservableCollection<ReleaseNoteInfo> ReleaseNotesDataSource { get => _releaseNotesDataSource; set => SetProperty(ref _releaseNotesDataSource, value); }

        public string LoaderMessage { get => _loaderMessage; set => SetProperty(ref _loaderMessage, value); }
        /// <summary>
        /// Sharing is offered only when the runtime platform is Android.
        /// </summary>
        public bool IsEnableShareDatabase { get => Device.RuntimePlatform == Device.Android; }

        #endregion

        #region commands

        public ICommand OpenReleaseNoteCommand { get; private set; }

        public ICommand OpenListLogsCommand { get; private set; }

        public ICommand ResetAndSyncAllCommand { get; private set; }

        public ICommand SyncAllCommand { get; private set; }

        public ICommand SyncPullCommand { get; private set; }

        public ICommand GenerateSessionTokenCommand { get; private set; }

        public ICommand LoadPrerequisitesCommand { get; private set; }

        public ICommand LoadReleaseNotesCommand { get; private set; }

        public ICommand SendLogCommand { get; private set; }

        public ICommand ShareDatabaseCommand { get; private set; }

        public ICommand OpenDocumentationTouchCommand { get; private set; }

        #endregion

        #region methodes
        /// <summary>
        /// Each command is bound once, here. Sending a log asks for confirmation only when a
        /// connection is possible; otherwise it shows an error toast. Sharing always asks first.
        /// RefreshPageCommand, defined on the base class, is pointed at LoadInfoSynchro so a page
        /// refresh rebuilds all the sync information.
        /// </summary>
        public JournalViewModel() : base()
        {
            OpenReleaseNoteCommand = new Command(OpenReleaseNote);
            OpenDocumentationTouchCommand = new AsyncCommand(OpenDocumentationTouch);
            OpenListLogsCommand = new Command(OpenListLogs);
            ResetAndSyncAllCommand = new Command(ResetAndSyncAll);
            SyncAllCommand = new Command(SyncAll);
            SyncPullCommand = new Command(SyncPull);
            GenerateSessionTokenCommand = new Command(GenerateSessionToken);
            LoadPrerequisitesCommand = new Command(LoadPrerequisites);
            LoadReleaseNotesCommand = new Command(LoadReleaseNotes);
            SendLogCommand = new Command(() =>
            {
                if (service.EvrenixServices.CanConnect)
                {
                    // The Task returned by SendLogMobilite is not awaited here. That method
                    // catches its own failures and reports them with a toast.
                    Dialog.ShowQuestion(Trad.information.UpperFirstChar(), Trad.confirm_send_log.UpperFirstChar(), () => SendLogMobilite(), null, Trad.oui, Trad.non);
                }
                else
                {
                    Toast.Show(EBadge.Error, Trad.error_internet_required.UpperFirstChar());
                }
            });
            ShareDatabaseCommand = new Command(() =>
            {
                Dialog.ShowQuestion(Trad.information.UpperFirstChar(), Trad.confirm_share_database.UpperFirstChar(), () => ShareDatabase(), null, Trad.oui, Trad.non);
            });
            RefreshPageCommand = new Command(LoadInfoSynchro);
        }

        /// <summary>
        /// Hides the base Init with new and only forwards to it, so callers holding this type reach
        /// the base initialization.
        /// </summary>
        public new Task Init()
        {
            return base.Init();
        }

        /// <summary>
        /// Produces one list item per ';'-separated part. Empty parts are kept, so "a;;b" gives
        /// three items, one of them empty.
        /// </summary>
        private void LoadPrerequisites()
        {
            string data = evrenix.mobility.Touch.Cultures.Trad.release_prerequis;
            string[] arrReleasePrerequis = data.Split(';');
            PrerequisitesDataSource = new ObservableCollection<string>(arrReleasePrerequis);
        }

        /// <summary>
        /// Splits the release note on ';' and sorts each piece into one of three kinds. A piece
        /// with '*' that does not start with it is a starred info line. A piece that starts with
        /// '*' is a legend. Anything else is plain text. The literal two-character sequence
        /// backslash-t marks indented list entries and is stripped from the shown text. IsLast is
        /// true only for the final split piece.
        /// </summary>
        private void LoadReleaseNotes()
        {
            string data = AppManagerAccess.Manager.ApplicationName == "EVRENIXTouchDI" ? evrenix.mobility.Touch.Cultures.Trad.release_note_di : evrenix.mobility.Touch.Cultures.Trad.release_note;
            string[] arrReleaseNote = data.Split(';');
            List<ReleaseNoteInfo> releaseNotes = new List<ReleaseNoteInfo>();

            int index = 0;
            foreach (var txt in arrReleaseNote)
            {
                // For "abc*def" the spans are "Abc", "*" and "Def". The prefix is cut at the '*'
                // position found after "\t" has been removed.
                if (txt.Contains('*') && !txt.StartsWith("*"))//info
                {
                    // The star position is taken from the unstripped text, so postText is cut from
                    // the original. Example: for "\tabc*def" (with a literal backslash-t)
                    // symbolIndex is 5, preText becomes "abc" and postText is "def".
                    int symbolIndex = txt.IndexOf('*');
                    string preText = txt.Replace("\\t", string.Empty);
                    preText = preText.Substring(0, preText.IndexOf('*'));
                    // When the '*' is the last character, the tail is empty rather than sliced
                    // past the end.
                    string postText = symbolIndex < txt.Length - 1 ? txt.Substring(symbolIndex + 1) : string.Empty;

                    releaseNotes.Add(new ReleaseNoteInfo()
                    {
                        Text = new FormattedString()
                        {
                            Spans =
                            {
                                new Span() { Text = preText.Length > 0 ? preText.UpperFirstChar() : string.Empty, ForegroundColor = Color.Black },
                                new Span() { Text = "*", ForegroundColor = (Color)App.GetResourceValue("BlueElectriqueEvrenix") },
                                new Span() { Text = postText.UpperFirstChar(), ForegroundColor = Color.Black }
                            }
                        },
                        IsLast = index == arrReleaseNote.Length - 1,
                        IsInList = txt.Contains("\\t"),
                        IsLegend = false
                    }
                    );
                }
                else if (txt.StartsWith("*"))//legend
                {
                    // A legend is shown whole, star included, in the accent colour, and never
                    // counts as a list entry.
                    releaseNotes.Add(new ReleaseNoteInfo()
                    {
                        Text = new FormattedString()
                        {
                            Spans =
                            {
                                new Span() { Text = txt, ForegroundColor = (Color)App.GetResourceValue("BlueElectriqueEvrenix") },
                            }
                        },
                        IsLast = index == arrReleaseNote.Length - 1,
                        IsInList = false,
                        IsLegend = true
                    }
                    );
                }
                else//text
                {
                    // Plain text leaves IsLegend at its default, and it counts as a list entry
                    // only when the backslash-t marker was present.
                    releaseNotes.Add(new ReleaseNoteInfo()
                    {
                        Text = new FormattedString()
                        {
                            Spans =
                            {
                                new Span() { Text = txt.Replace("\\t", string.Empty), ForegroundColor = Color.Black },
                            }
                        },
                        IsLast = index == arrReleaseNote.Length - 1,
                        IsInList = txt.Contains("\\t")
                    }
                    );
                }
                index++;
            }
            // A new collection is assigned rather than filling the old one, so SetProperty raises
            // one change and bound lists rebind.
            ReleaseNotesDataSource = new ObservableCollection<ReleaseNoteInfo>(releaseNotes);
        }

        /// <summary>
        /// Rebuilds the whole sync snapshot and then the display strings from it. The model must be
        /// assigned before the strings are formatted, because they read SynchroModel.
        /// </summary>
        public void LoadInfoSynchro()
        {
            SessionUserState user = service.EvrenixServices.SessionUser;
            SynchronisationModel result = null;
            SynchroInfo synchroInfos = Sync.GetLastSynchroInfo();
            if (synchroInfos != null)
            {
                // When both are present, the exception text overwrites the message and is the one
                // shown.
                string infos = "";
                if (!string.IsNullOrEmpty(synchroInfos.Message))
                {
                    infos = synchroInfos.Message;
                }
                if (!string.IsNullOrEmpty(synchroInfos.Exception))
                {
                    infos = synchroInfos.Exception;
                }
                result = new SynchronisationModel()
                {
                    Resultat = synchroInfos.Resultat,
                    DateDerniereSyncho = synchroInfos.Date,
                    Informations = infos,
                    Session = user != null ? new SessionModel(user) : null
                };
            }
            else
            {
                // With no recorded sync, the result counts as successful and DateTime.MinValue is
                // used as the "never" marker that is tested further down.
                result = new SynchronisationModel()
                {
                    Resultat = true,
                    DateDerniereSyncho = DateTime.MinValue,
                    Informations = evrenix.mobility.Touch.Cultures.Trad.aucune_synchronisation_disponible.UpperFirstChar(),
                    Session = user != null ? new SessionModel(user) : null
                };
            }

            // The notifications are refreshed first so that the pending list read on the next line
            // is current. A null list counts as 0.
            DashBoardFactory.Factory.MAJNotifications();
            // Pending files flagged in error are not counted here. They appear in the failed list
            // built below.
            result.NbFichiersASynchroniser = DashBoardFactory.Factory.Data.FichiersASynchroniser?.Where(s => !s.Erreur).Count() ?? 0;
            HasFilesToSync = result.NbFichiersASynchroniser > 0;
            // The failed entries come from the engine, not from the pending list. They are read
            // only when that list exists and are filtered to today's creation date.
            if (DashBoardFactory.Factory.Data.FichiersASynchroniser != null)
            {
                foreach (SaveState ss in engine.Sync.GetFailedSyncData().Where(x => x.DateCreation.Date == DateTime.Today))
                {
                    HasFilesSynchronizationFailed = true;
                    SaveStateModel saveStateModel = new SaveStateModel();

                    // The subtitle is the runtime type name without "State", for example
                    // OperationState gives "Operation".
                    saveStateModel.SubTitle = ss.GetType().Name.Replace("State", "");
                    if (ss is OperationState)
                    {
                        // Keeps only the last dotted segment of the operation name, so "a.b.Close"
                        // becomes "Close".
                        string[] arr = (ss as OperationState).Operation.Split('.');
                        saveStateModel.Title = arr[arr.Length - 1];
                    }
                    else if (ss is ModificationState)
                    {
                        saveStateModel.Title = (ss as ModificationState).ShapeType;
                    }

                    // HTML line breaks become CRLF. A null description becomes a blank two-line
                    // placeholder, so each card keeps its height.
                    saveStateModel.Description = ss.DesriptionErreur?.Replace("<br/>", "\r\n") ?? " \r\n ";
                    saveStateModel.Date = ss.DateCreation.ToShortDateString();
                    // Error entries use the Candy2 colour and the others use Marine, converted to
                    // hex strings for binding.
                    saveStateModel.BackColor = ss.Erreur ? ViewForms.Resources.Colors.Candy2.ToHex() : ViewForms.Resources.Colors.Marine.ToHex();
                    result.FichiersASynchroniser.Add(saveStateModel);
                }
            }

            result.DownloadFilesPending = DownloadFileManager.Pending;
            result.DownloadFilesTotalBytes = DownloadFileManager.ContentTotalBytes;
            result.DownloadFilesCount = DownloadFileManager.ContentCount;
            result.DownloadFilesProgressValue = DownloadFileManager.ProgressValue;
            // True only strictly between 1 and 100. A progress of 50 is downloading, while 1 or
            // exactly 100 is not.
            IsDownloadingFile = (DownloadFileManager.ProgressValue > decimal.One && DownloadFileManager.ProgressValue != 100);
            result.LastDownloadFile = DownloadFileManager.LastDownloadFile;


            SynchroModel = result;
            // IsQrCodeVisible is computed from SynchroModel, so it must be raised after the
            // assignment above.
            RaisePropertyChange(nameof(IsQrCodeVisible));

            if (SynchroModel.DateDerniereSyncho == DateTime.MinValue)
            {
                InfosLastSynchro = evrenix.mobility.Touch.Cultures.Trad.aucune_synchronisation_disponible.UpperFirstChar();
            }
            else
            {
                // Example result: the localized "last sync" label plus the date, then the failure
                // word if Resultat is false, then the information text on a new line.
                InfosLastSynchro = $"{evrenix.mobility.Touch.Cultures.Trad.derniere_synchro_date.UpperFirstChar()} {EvrenixUtils.DateTimeToString(SynchroModel.DateDerniereSyncho)}";
                if (!SynchroModel.Resultat)
                {
                    InfosLastSynchro += $" {evrenix.mobility.Touch.Cultures.Trad.en_echec}";
                }
                if (!string.IsNullOrEmpty(SynchroModel.Informations))
                {
                    InfosLastSynchro += $"\r\n{SynchroModel.Informations}";
                }
            }
            // Read once here and shown in the size line below with the megabyte unit.
            int dbSize = SQLite.SQLLocalManager.DatabaseSize();
            // While the background download runs, its in-progress text replaces the count and
            // size, which may still be changing.
            if (DownloadFileManager.BgSyncRunning)
            {
                InfosDocDownloaded = $"{evrenix.mobility.Touch.Cultures.Trad.documents_telecharges.UpperFirstChar()}{evrenix.mobility.Touch.Cultures.Trad.pct_colon}{evrenix.mobility.Touch.Cultures.Trad.telechargement_en_cours.UpperFirstChar()}";
            }
            else
            {
                // The total is printed with one decimal, so 12.345 shows as "12.3".
                InfosDocDownloaded = $"{evrenix.mobility.Touch.Cultures.Trad.documents_telecharges.UpperFirstChar()}{evrenix.mobility.Touch.Cultures.Trad.pct_colon}{SynchroModel.DownloadFilesCount} - {SynchroModel.DownloadFilesTotalBytes.ToString("0.0")}{evrenix.mobility.Touch.Cultures.Trad.megaoctets}";
            }
            // The P0 format multiplies by 100 and rounds, so a value of 0.42 appears as 42
            // percent. The symbol placement depends on the culture.
            InfosDocDownloading = $"{evrenix.mobility.Touch.Cultures.Trad.telechargement_en_cours.UpperFirstChar()}{evrenix.mobility.Touch.Cultures.Trad.pct_colon}{SynchroModel.DownloadFilesProgressValue.ToString("P0")}";
            InfosTailleBase = $"{evrenix.mobility.Touch.Cultures.Trad.taille_base.UpperFirstChar()}{dbSize.ToString()} {evrenix.mobility.Touch.Cultures.Trad.megaoctets}";
        }

        /// <summary>
        /// Asks for confirmation first, and cancelling does nothing. On confirmation, the engine
        /// must be idle and the server must be both reachable and answering a ping before
        /// ResetAndAll is queued on ServiceWork. Any exception from these checks, such as a failing
        /// ping, is reported as a connection failure.
        /// </summary>
        private void ResetAndSyncAll()
        {
            Dialog.ShowQuestion(evrenix.mobility.Touch.Cultures.Trad.avertissement.UpperFirstChar(), evrenix.mobility.Touch.Cultures.Trad.ask_reinitialisation_donnees_recup, () =>
            {
                if (!Sync.Engine.Running)
                {
                    try
                    {
                        if (service.EvrenixServices.CanConnect && service.EvrenixServices.Ping())
                        {
                            AppManagerAccess.Manager.ServiceWork(() => ResetAndAll());
                        }
                        else if (!service.EvrenixServices.CanConnect && service.EvrenixServices.CanConnect)
                        {
                            UserDialogs.Instance.Toast(evrenix.mobility.Touch.Cultures.Trad.notification_connexion_faible.UpperFirstChar());
                        }
                        else if (!service.EvrenixServices.CanConnect && !service.EvrenixServices.CanConnect)
                        {
                            UserDialogs.Instance.Toast(evrenix.mobility.Touch.Cultures.Trad.relancer_operation.UpperFirstChar());
                        }
                    }
                    catch (Exception)
                    {
                        UserDialogs.Instance.Toast(evrenix.mobility.Touch.Cultures.Trad.connexion_impossible_serveur.UpperFirstChar());
                    }
                }
                else
                {
                    UserDialogs.Instance.Toast(evrenix.mobility.Touch.Cultures.Trad.maj_deja_encours.UpperFirstChar());
                }
            }, null, evrenix.mobility.Touch.Cultures.Trad.poursuivre, evrenix.mobility.Touch.Cultures.Trad.annuler);
        }

        /// <summary>
        /// Runs in a fixed order: notify, pull server data, reset the synchro state without the
        /// true flag, then run the full sync through All.
        /// </summary>
        private void ResetAndAll()
        {
            UserDialogs.Instance.Toast(evrenix.mobility.Touch.Cultures.Trad.notification_lancement_synchro_complete.UpperFirstChar());
            Sync.Engine.Pull();
            Sync.Engine.ResetSynchro(false);
            All();
        }

        /// <summary>
        /// Starts a full sync only when the engine is idle and a connection is possible. The work
        /// goes through ServiceWork, and any other case only shows a toast.
        /// </summary>
        public void SyncAll()
        {
            if (!Sync.Engine.Running)
            {
                if (service.EvrenixServices.CanConnect)
                {
                    AppManagerAccess.Manager.ServiceWork(() => All());
                }
                else if (!service.EvrenixServices.CanConnect && service.EvrenixServices.CanConnect)
                {
                    UserDialogs.Instance.Toast(evrenix.mobility.Touch.Cultures.Trad.notification_connexion_faible.UpperFirstChar());
                }
                else if (!service.EvrenixServices.CanConnect && !service.EvrenixServices.CanConnect)
                {
                    UserDialogs.Instance.Toast(evrenix.mobility.Touch.Cultures.Trad.relancer_operation.UpperFirstChar());
                }
            }
            else
            {
                UserDialogs.Instance.Toast(evrenix.mobility.Touch.Cultures.Trad.maj_deja_encours.UpperFirstChar());
            }
        }

        /// <summary>
        /// Clears the local sync trail before the full sync. If anything throws, the backup is
        /// restored, and IsLoading is reset in every case. The background action is cleared after
        /// the try block, so an exception from RestoreBackup itself would skip that step.
        /// </summary>
        private void All()
        {
            try
            {
                IsLoading = true;
                SQLite.SQLLocalManager.RemoveAllSyncTrail();
                Sync.Engine.SyncAll(false);
            }
            catch
            {
                AbstractSQLOfflineDataManager.Instance.ToolBox.RestoreBackup();
            }
            finally
            {
                IsLoading = false;
            }
            ((AbstractAppManager)AppManagerAccess.Manager).ClearBackgroundAction();
        }

        /// <summary>
        /// Same guards as SyncAll, but the pull is queued with BackgroundWork instead of
        /// ServiceWork.
        /// </summary>
        public void SyncPull()
        {
            if (!Sync.Engine.Running)
            {
                if (service.EvrenixServices.CanConnect)
                {
                    AppManagerAccess.Manager.BackgroundWork(() => Pull());
                }
                else if (!service.EvrenixServices.CanConnect && service.EvrenixServices.CanConnect)
                {
                    UserDialogs.Instance.Toast(evrenix.mobility.Touch.Cultures.Trad.notification_connexion_faible.UpperFirstChar());
                }
                else if (!service.EvrenixServices.CanConnect && !service.EvrenixServices.CanConnect)
                {
                    UserDialogs.Instance.Toast(evrenix.mobility.Touch.Cultures.Trad.relancer_operation.UpperFirstChar());
                }
            }
            else
            {
                UserDialogs.Instance.Toast(evrenix.mobility.Touch.Cultures.Trad.maj_deja_encours.UpperFirstChar());
            }
        }

        /// <summary>
        /// Connectivity is checked again because this runs later on the background queue, when the
        /// state may have changed. Without a connection nothing is pulled and a toast explains that
        /// data was not sent.
        /// </summary>
        private void Pull()
        {
            if (service.EvrenixServices.CanConnect == true)
            {
                IsLoading = true;
                Sync.Engine.Pull();
                // Signals an Updated state through the engine once the pull returns.
                Sync.Engine.RaiseSynchroEvent(0, "Updated", "80e65c9c-353f-44c6-8747-ca217f0851b6", SynchroEventArgs.EState.Updated, true, false);
                IsLoading = false;
            }
            else
            {
                UserDialogs.Instance.Toast($"{evrenix.mobility.Touch.Cultures.Trad.connexion_impossible.UpperFirstChar()}{evrenix.mobility.Touch.Cultures.Trad.pct_colon}{evrenix.mobility.Touch.Cultures.Trad.donnees_pas_remontees.UpperFirstChar()}");
            }
        }

        public void GenerateSessionToken()
        {
            if (service.EvrenixServices.SessionUser != null)
            {
                string user = service.EvrenixServices.SessionUser.Url.Contains(":") ? service.EvrenixServices.SessionUser.Url.Split(':')[0] : "";
                string username = service.EvrenixServices.SessionUser.Url.Contains(":") ? (service.EvrenixServices.SessionUser.Url.Substring(user.Length + 1)).Trim('/') : service.EvrenixServices.SessionUser.Url;

                // The token holds the user name and password from the session in plain key=value
                // pairs. It is then passed through Encode and Encode64 and placed behind the app's
                // custom link scheme.
                string sessionToken = $"SchemeUrl={user}" + $"&Url={ username }" + $"&User={ service.EvrenixServices.SessionUser.User }" + $"&Pwd={ service.EvrenixServices.SessionUser.Mdp }";
                string text = $"corimtouch://OpenSession?Token=" + EvrenixUtils.Encode64(EvrenixUtils.Encode(sessionToken));

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // The clipboard call is not awaited. The one-second vibration confirms the
                    // copy to the user.
                    Clipboard.SetTextAsync(text);
                    Vibration.Vibrate(1000);
                });
            }
        }

        /// <summary>
        /// Does its work on a worker thread. It attaches log.txt and monitoring.csv, adds a readme
        /// holding a device and data report, and sends all of it through the online data manager.
        /// On success or failure it shows a toast and returns the result.
        /// </summary>
        private async Task<bool> SendLogMobilite()
        {
            bool res;
            try
            {
            res = await Task.Run(() =>
            {
                LoaderMessage = evrenix.mobility.Touch.Cultures.Trad.envoi_par_email;
                ShowLoader();

                List<EvrenixLogFile> files = new List<EvrenixLogFile>();

                string log = Path.Combine(AppManagerAccess.Manager.BaseDirectory, "log.txt");
                // A missing file gives an empty array, so the attachment is still added with no
                // content.
                byte[] log_content = tools.Tools.File.Exists (log) ? File.ReadAllBytes(log) : new byte[0];
                if (log_content != null) files.Add(new EvrenixLogFile() { Name = "log.txt", Content = log_content });

                string monitoring = Path.Combine(AppManagerAccess.Manager.SynchroDirectory, "monitoring.csv");
                byte[] monitoring_content = tools.Tools.File.Exists (monitoring) ? File.ReadAllBytes(monitoring) : new byte[0];
                if (monitoring_content != null) files.Add(new EvrenixLogFile() { Name = "monitoring.csv", Content = monitoring_content });

                decimal taillebasefichier = 0;
                try
                {
                    var context = DataManager.AppData.LoadContext();
                    // Converts bytes to megabytes by two divisions by 1024, so 5,242,880 bytes
                    // give 5. Only OverflowException is swallowed, leaving the size at 0. Any
                    // other exception reaches the outer catch.
                    taillebasefichier = (decimal)(context.RemoteFiles?.Sum(x => x.ContentSize) ?? 0) / 1024 / 1024;
                }
                catch (OverflowException)
                { }

                StringBuilder report = new StringBuilder();
                report.AppendLine("Utilisateur : " + service.EvrenixServices.Utilisateur);
                report.AppendLine("Url de synchronisation : " + (service.EvrenixServices.SessionUser?.Url ?? string.Empty));
                report.AppendLine();
                report.AppendLine("Version Touch : " + AppManagerAccess.Manager.Version);
                report.AppendLine($"Version API : {service.EvrenixServices.VersionEvrenixApi}");
                report.AppendLine($"Version Progress/Business : {service.EvrenixServices.VersionEvrenix}");
                report.AppendLine();
                report.AppendLine("Modele appareil : " + DeviceInfo.Model);
                report.AppendLine($"Plateforme : {DeviceInfo.Platform}");
                report.AppendLine("Version OS : " + DeviceInfo.VersionString);
                report.AppendLine();
                report.AppendLine($"Taille de la base : {SQLite.SQLLocalManager.DatabaseSize()} Mo");
                report.AppendLine($"Taille de la base de fichiers : {taillebasefichier} Mo");
                report.AppendLine($"Espace sur l'appareil : {AppManagerAccess.Manager.FreeStorageRemaining} Mo");
                report.AppendLine("Ram disponible : " + AppManagerAccess.Manager.AvailableRamMemory + " Mo");
                report.AppendLine("CPU disponible : TODO");
                report.AppendLine();
                string[] tables = { "Intervention", "ProprieteValeur", "ElementParc", "RelQteArticleMagasin", "PropositionPreparation" };
                foreach (var table in tables)
                {
                    // Each count queries a table named "SQLiteModel" followed by the entry name,
                    // for example SQLiteModelIntervention.
                    report.AppendLine($"Nombre {table} : {SQLite.SQLiteToolbox.Instance.GetDatabaseGenericValue<int>("SELECT COUNT(1) FROM SQLiteModel" + table)}");
                }
                List<Filtre> filters = data.DataManager.AppData.GetFiltres();
                if (filters != null) report.AppendLine($"Nombre de filtres : {filters.Count}");

                // ASCII encoding replaces each non-ASCII character, such as accented letters, with
                // '?' in the attached readme. The message body below uses the original string.
                byte[] report_content = Encoding.ASCII.GetBytes(report.ToString());
                files.Add(new EvrenixLogFile() { Name = "readme.txt", Content = report_content });

                bool isOk = data.DataManager.Online.SendLogMobilite("support@helpdesk.example", "",
                    "EVRENIX Touch log", report.ToString(), service.EvrenixServices.Licence, files);


                // The loader is hidden here on success. If an exception is thrown above, the
                // catch below hides it.
                ShowLoader(false);
                return isOk;
            });
            }
            catch
            {
                // Hides the loader on any failure, including a thrown send, and treats the send as
                // failed.
                ShowLoader(false);
                res = false;
            }

            Toast.Show(res ? EBadge.Info : EBadge.Error, res ? evrenix.mobility.Touch.Cultures.Trad.envoi_mail_realise.UpperFirstChar() : evrenix.mobility.Touch.Cultures.Trad.erreur_envoi.UpperFirstChar());
            return res;
        }

        /// <summary>
        /// IsLoading is bound to the UI and this is called from Task.Run bodies, so the change is
        /// posted to the main thread. The change is applied later, not before this method returns.
        /// </summary>
        private void ShowLoader(bool showLoader = true)
        {
            MainThread.BeginInvokeOnMainThread(() => IsLoading = showLoader);
        }

        private void OpenReleaseNote()
        {
            // The view is bound to this view model so it can use ReleaseNotesDataSource, the title
            // and the load commands.
            ReleaseNoteView releaseNoteView = new ReleaseNoteView();
            releaseNoteView.BindingContext = this;
            MainThread.BeginInvokeOnMainThread(() => App.CurrentPage.Navigation.PushAsync(releaseNoteView));
        }

        private async Task OpenDocumentationTouch()
        {
            string cultureName = EvrenixUtils.CurrentCulture.Name;
            // Documentation en anglais si la culture actuelle ne correspond pas à une traduction existante
            if (cultureName != "fr-FR" && cultureName != "en-US") cultureName = "en-US";

            // Documentation Touch à la version actuelle
            Version version = new Version(AppManagerAccess.Manager.Version);
            // Keeps only major and minor, with a trailing '0' dropped, so version 3.50 gives
            // "3.5".
            string versionTouch = $"{version.Major}.{version.Minor}";
            if (versionTouch.EndsWith('0')) versionTouch = versionTouch.Remove(versionTouch.Length - 1, 1);

            string urlCorimtouch = $"https://help.docs.example/YOUR_DOCUMENTATION_KEY/Touch/{versionTouch}/{cultureName}/Default.htm";

            // Opens the help page for that version and culture in the browser.
            await LauncherAppService.OpenBrowserAsync(urlCorimtouch).ConfigureAwait(true);
        }

        private void OpenListLogs()
        {
            // Opens the log list page through the app manager with the ListLogsViewModel.
            AbstractAppManager.Instance.PresentContentPage<ListLogsViewModel>(true);
        }

        /// <summary>
        /// Zips the whole synchronization directory into the download directory under a name that
        /// includes the user. A success alert shows that file name, and any failure hides the
        /// loader and shows a warning toast.
        /// </summary>
        private async Task ShareDatabase()
        {
            try
            {
                var res = await Task.Run(() =>
                {
                    LoaderMessage = evrenix.mobility.Touch.Cultures.Trad.share_database_ongoing.UpperFirstChar();
                    ShowLoader();
                    string destinationPath = Path.Combine(AppManagerAccess.Manager.DownloadDirectory, "EVRENIX_Touch_" + service.EvrenixServices.Utilisateur + ".zip");
                    // ZipFile.CreateFromDirectory throws if the destination already exists, so an
                    // earlier archive is deleted first.
                    if (File.Exists(destinationPath)) File.Delete(destinationPath);
                    ZipFile.CreateFromDirectory(AppManagerAccess.Manager.SynchroDirectory, destinationPath);
                    ShowLoader(false);
                    return true;
                });
                if (res) Dialog.ShowAlert(evrenix.mobility.Touch.Cultures.Trad.information.UpperFirstChar(), string.Format(evrenix.mobility.Touch.Cultures.Trad.share_database_success.UpperFirstChar(), ("EVRENIX_Touch_" + service.EvrenixServices.Utilisateur + ".zip")), evrenix.mobility.Touch.Cultures.Trad.ok.UpperFirstChar());
            }
            catch
            {
                ShowLoader(false);
                Toast.Show(EBadge.Warning, evrenix.mobility.Touch.Cultures.Trad.share_database_failed.UpperFirstChar());
            }
        }
        #endregion
    }
}
