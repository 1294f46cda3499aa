/*
 * Backs the journal screens. Error-level entries are read from the diagnostic log, and monitoring
 * records are read newest first with repeated consecutive messages collapsed. Both are exposed as
 * lists with matching emptiness flags. Logs and Monitoring are reused buffers that are cleared on
 * each load and then assigned to ListLogs or ListMonitoring on the main thread. The clear commands
 * ask for confirmation, delete the files, and reload. OpenListMonitoring binds the monitoring page
 * to this same instance, so it shares these lists and commands.
 */
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.Journal;
using evrenix.mobility.Touch.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;
using Dialogs = evrenix.mobility.UIKit.Dialogs;

namespace evrenix.mobility.Touch.ViewModels.Journal
{
    public class ListLogsViewModel : ViewModelBase
    {
        public bool IsVisibleLogException
        {
            get { return _isVisibleLogException; }
            set
            {
                SetProperty(ref _isVisibleLogException, value);
            }
        }
        bool _isVisibleLogException = false;

        public bool IsButtonMonitoringVisible
        {
            get => _isButtonMonitoringVisible;
            set => SetProperty(ref _isButtonMonitoringVisible, value);
        }
        bool _isButtonMonitoringVisible;


        public List<LogModel> ListLogs
        {
            get => _listLogs;
            set
            {
                SetProperty(ref _listLogs, value);
                // ListLogsEmpty is derived from ListLogs, so its change is raised alongside.
                RaisePropertyChange(nameof(ListLogsEmpty));
            }

        }
        List<LogModel> _listLogs = new List<LogModel>();

        public bool ListLogsEmpty => ListLogs.Count == 0;

        /// <summary>
        /// Working buffer: LoadLogs clears and refills this same instance, which ListLogs then
        /// references.
        /// </summary>
        public List<LogModel> Logs { get; private set; }

        public List<ModelItem> Monitoring { get; private set; }

        public List<ModelItem> ListMonitoring
        {
            get => _listMonitoring;
            set
            {
                SetProperty(ref _listMonitoring, value);
                RaisePropertyChange(nameof(ListMonitoringEmpty));
            }

        }
        List<ModelItem> _listMonitoring = new List<ModelItem>();

        public bool ListMonitoringEmpty => ListMonitoring.Count == 0;

        public ICommand ClearLogCommand { get; private set; }
        public ICommand ClearMonitoringCommand { get; private set; }

        public ICommand OpenListMonitoringCommand { get; private set; }

        public ListLogsViewModel()
        {
            Logs = new List<LogModel>();

            Monitoring = new List<ModelItem>();

            ClearLogCommand = new Command(ClearLog);
            ClearMonitoringCommand = new Command(ClearMonitoring);
            OpenListMonitoringCommand = new Command(OpenListMonitoring);
        }

        public Task Init(bool isMonitoringVisible)
        {
            IsButtonMonitoringVisible = isMonitoringVisible;
            return base.Init();
        }

        /// <summary>
        /// A title such as "Sync failed [Error]" splits at the first "[" into title "Sync failed"
        /// and level "Error". Only entries whose level equals the Error name are kept. A title
        /// without "[" gets an empty level and is dropped.
        /// </summary>
        public void LoadLogs()
        {
            Logs.Clear();
            List<ModelItem> list = Diagnostic.ReadLogs();
            foreach (ModelItem log in list)
            {
                string title = log.Title;
                string type = "";
                if (title.Contains("["))
                {
                    title = log.Title.Substring(0, log.Title.IndexOf("[")).Trim();
                    // Trimming '[' and ']' strips the brackets from both ends of the bracketed
                    // part.
                    type = log.Title.Substring(log.Title.IndexOf("[")).Trim().Trim(new char[] { '[', ']' });
                }
                LogModel logModel = new LogModel()
                {
                    Title = title,
                    SubTitle = log.SubTitle,
                    Description = log.Description,
                    Statut = type,
                };
                if (logModel.Statut == Diagnostic.ELevelLog.Error.ToString())
                    Logs.Add(logModel);
            }

            IsVisibleLogException = false;

            MainThread.BeginInvokeOnMainThread(() => ListLogs = Logs);
        }
        public void ClearLog()
        {
            // The confirmation is shown only if log.txt exists in BaseDirectory. When confirmed,
            // it also deletes log_* files ending in csv from SynchroDirectory.
            string logFileName = Path.Combine(AppManagerAccess.Manager.BaseDirectory, "log.txt");
            if (File.Exists(logFileName))
            {
                Dialogs.Dialog.ShowQuestion(
                    Trad.avertissement.UpperFirstChar(),
                    Trad.reinitialiser_journal + " ?",
                    () =>
                    {
                        // A failure while listing or deleting the extra files is ignored, so
                        // log.txt is still deleted and the list reloaded.
                        try
                        {
                            foreach (string fileName in Directory.GetFiles(AppManagerAccess.Manager.SynchroDirectory, "log_*"))
                            {
                                if (fileName.EndsWith("csv"))
                                {
                                    Tools.File.Delete(fileName);
                                }
                            }
                        }
                        catch
                        {

                        }

                        Tools.File.Delete(logFileName);
                        LoadLogs();

                        // LoadLogs reassigns the same list instance through a queued main-thread
                        // call, so both properties are also raised here directly.
                        RaisePropertyChange(nameof(ListLogs));
                        RaisePropertyChange(nameof(ListLogsEmpty));
                    },
                    null,
                    Trad.poursuivre,
                    Trad.annuler.UpperFirstChar());
            }

        }

        public void LoadMonitoring()
        {
            Monitoring.Clear();

            string key = "";
            int nb = 0;
            // Records are taken newest first.
            var list = Diagnostic.ReadMonitoring().OrderByDescending(x => x.Date);
            foreach (var monitoring in list)
            {
                // key holds the previous record's message, so only adjacent repeats are skipped.
                // Messages A, A, B, A give A, B, A.
                if (key != monitoring.Message)
                {
                    string titre = "";
                    string sousStatut = "";
                    // State selects the label and how the value is formatted. An unrecognised
                    // state leaves both empty, but the record is still listed.
                    if (monitoring.State.Equals("Timer", StringComparison.CurrentCultureIgnoreCase))
                    {
                        sousStatut = monitoring.TimeSpan.ToString() + "s";
                        titre = Trad.duree;
                    }
                    else if (monitoring.State.Equals("NB", StringComparison.CurrentCultureIgnoreCase))
                    {
                        sousStatut = monitoring.TimeSpan.ToString();
                        titre = "nb";
                    }
                    else if (monitoring.State.Equals("DATA", StringComparison.CurrentCultureIgnoreCase))
                    {
                        sousStatut = monitoring.TimeSpan.ToString("d") + " ko";
                        titre = "data";
                    }

                    key = monitoring.Message;

                    ModelItem logModel = new ModelItem()
                    {
                        Title = monitoring.Date.ToString("dd/MM/yyyy HH:mm:ss"),
                        SubTitle = monitoring.Message,
                        Statut = titre,
                        SousStatut = sousStatut,
                    };

                    Monitoring.Add(logModel);
                }

                // Every record read is counted, including skipped repeats, so at most 2000 records
                // are examined.
                nb++;

                if (nb >= 2000)
                {
                    break;
                }
            }

            IsVisibleLogException = false;

            MainThread.BeginInvokeOnMainThread(() => ListMonitoring = Monitoring);
        }
        public void ClearMonitoring()
        {
            // The confirmation depends on monitoring.csv existing. Monitoring_* csv files in the
            // same directory are removed too, and failures there are ignored as in ClearLog.
            string logFileName = Path.Combine(AppManagerAccess.Manager.SynchroDirectory, "monitoring.csv");
            if (File.Exists(logFileName))
            {
                Dialogs.Dialog.ShowQuestion(
                    Trad.avertissement.UpperFirstChar(),
                    Trad.reinitialiser_journal + " ?",
                    () =>
                    {
                        try
                        {
                            foreach (string fileName in Directory.GetFiles(AppManagerAccess.Manager.SynchroDirectory, "monitoring_*"))
                            {
                                if (fileName.EndsWith("csv")) Tools.File.Delete(fileName);
                            }
                        }
                        catch
                        {

                        }

                        Tools.File.Delete(logFileName);
                        LoadMonitoring();

                        RaisePropertyChange(nameof(ListMonitoring));
                        RaisePropertyChange(nameof(ListMonitoringEmpty));
                    },
                    null,
                    Trad.poursuivre,
                    Trad.annuler.UpperFirstChar());
            }
        }

        private void OpenListMonitoring()
        {
            ListMonitoringView listLogsView = new ListMonitoringView();
            // Binding to this instance lets the pushed page show ListMonitoring and use
            // ClearMonitoringCommand without another load.
            listLogsView.BindingContext = this;

            MainThread.BeginInvokeOnMainThread(() => App.CurrentPage.Navigation.PushAsync(listLogsView));
        }
    }

    /// <summary>
    /// Data holder whose flags default to false and whose Text defaults to null.
    /// </summary>
    public class ReleaseNoteInfo
    {
        public ReleaseNoteInfo()
        {
        }

        public bool IsLast { get; set; } = false;
        public bool IsInList { get; set; } = false;
        public bool IsLegend { get; set; } = false;
        public FormattedString Text { get; set; } = null;
    }
}
