/*
 * Runs a background refresh on a one-minute timer. When the sync engine is idle and a session can
 * connect, it refreshes options, summaries and reference entities, each skipped when already done
 * today. It then refreshes the parc file list and downloads pending remote files. All state is
 * static and shared: _stop ends the timer and interrupts downloads, and Pending keeps
 * DownloadFiles from overlapping itself. staticContext, loaded on each tick, is where
 * MajFichiersParc and VerifyUpdateEntity read their daily traces, so Start has to have ticked
 * before they can see any trace.
 */
using core;
using dao;
using data;
using engine;
using service;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;
using static engine.Sync;

namespace evrenix.mobility.Touch
{
    public abstract class DownloadFileManager
    {
        /// <summary>
        /// Fraction from 0 to 1 of the current download queue that succeeded. It starts at 1 and
        /// Stop sets it back to 1.
        /// </summary>
        public static decimal ProgressValue { get; private set; } = decimal.One;

        public static string LastDownloadFile { get; private set; }

        /// <summary>
        /// Holds megabytes: the sum of every ContentSize divided by 1024 twice.
        /// </summary>
        public static decimal ContentTotalBytes { get; private set; }
        /// <summary>
        /// Counts only entries already downloaded, not the whole list.
        /// </summary>
        public static int ContentCount { get; private set; }

        /// <summary>
        /// Set by Stop and cleared by Start. It is read by the timer callback, DownloadFiles and
        /// VerifyUpdateEntity.
        /// </summary>
        private static bool _stop = false;
        /// <summary>
        /// Reloaded on each tick of the EVRENIXTouch branch. Readers therefore see the traces as
        /// they were when the tick began, not those written later in the same pass.
        /// </summary>
        private static ModelContextState staticContext = null;

        /// <summary>
        /// Re-entrancy guard for DownloadFiles. It is set before the queue is read and cleared on
        /// an empty queue or in the finally block.
        /// </summary>
        public static bool Pending { get; private set; } = false;
        public static bool BgSyncRunning { get; private set; } = false;

        public static event EventHandler<RemoteFile> FileDownloaded = null;

        /// <summary>
        /// Démarre le traitement de mise à jour des données
        /// </summary>
        public static void Start()
        {
            // A tick that returns false ends the timer, so clearing _stop here is what lets a
            // restarted timer keep running.
            _stop = false;

            BgSyncRunning = true;
            // The first tick comes one minute after Start. Returning !_stop keeps the timer going
            // until Stop is called.
            Xamarin.Forms.Device.StartTimer(TimeSpan.FromMinutes(1), () =>
            {
                // The whole tick is skipped while the sync engine reports Running.
                if (!engine.Sync.Engine.Running)
                {
                    if (EvrenixServices.SessionUser != null && EvrenixServices.CanConnect)
                    {
                        // The application name picks the work: EVRENIXTouch does the full refresh,
                        // EVRENIXTouchDI only downloads files.
                        if (core.AppManagerAccess.Manager.ApplicationName == "EVRENIXTouch")
                        {

                            staticContext = DataManager.AppData.LoadContext();
                            // BgSyncInProgress is checked and set before the work is handed off,
                            // so later ticks do not start a second background run. It is cleared
                            // once the work finishes.
                            if (!engine.Sync.Engine.BgSyncInProgress)
                            {
                                engine.Sync.Engine.BgSyncInProgress = true;
                                core.AppManagerAccess.Manager.NativeBackgroundWork(() =>
                                {
                                    engine.Sync.Engine.RaiseBackgroundSynchronizationEvent(true);
                                    // Each check is skipped when its trace shows a run after
                                    // midnight today. The two actions run first, then the entity
                                    // refreshes, in this order.
                                    VerifyUpdateAction("OPTIONS", (DateTime dt) => { engine.Sync.Engine.SyncOptions(false); }, BackgroundCheckOptions, (bool flag) => BackgroundCheckOptions = flag);
                                    VerifyUpdateAction("RECAP", (DateTime dt) => { engine.Sync.Engine.GetRecapitulatif(dt); }, BackgroundCheckRecapitulatif, (bool flag) => BackgroundCheckRecapitulatif = flag);
                                    VerifyUpdateEntity("CodeLibelle", (DateTime dt) => { return engine.Sync.Engine.SyncReferentiel(dt); }, BackgroundCheckReferentiels, (bool flag) => BackgroundCheckReferentiels = flag);
                                    VerifyUpdateEntity("ElementParc", (DateTime dt) => { return engine.Sync.Engine.SyncParc(dt); }, BackgroundCheckParcs, (bool flag) => BackgroundCheckParcs = flag);
                                    VerifyUpdateEntity("CompteurMesure", (DateTime dt) => { return engine.Sync.Engine.SyncCompteurs(dt); }, BackgroundCheckCompteurs, (bool flag) => BackgroundCheckCompteurs = flag);
                                    VerifyUpdateEntity("RelPropriete", (DateTime dt) => { return engine.Sync.Engine.UpdateRelPropriete(dt); }, BackgroundCheckComplements, (bool flag) => BackgroundCheckComplements = flag);
                                    VerifyUpdateEntity("RelFournisseur", (DateTime dt) => { return engine.Sync.Engine.SyncSousTraitant(dt); }, BackgroundCheckFournisseurComptoir, (bool flag) => BackgroundCheckFournisseurComptoir = flag);

                                    // Stocks refresh only with article management. The price
                                    // catalogue also needs quote or invoicing management.
                                    if (engine.Sync.Engine.GestionArticle)
                                    {
                                        VerifyUpdateEntity("RelQteArticleMagasin", (DateTime dt) => { return engine.Sync.Engine.SyncStock(dt); }, BackgroundCheckStocks, (bool flag) => BackgroundCheckStocks = flag);

                                        if (engine.Sync.Engine.GestionDevis || engine.Sync.Engine.GestionFacturation)
                                        {
                                            VerifyUpdateEntity("RelArticleEtablissement", (DateTime dt) => { return engine.Sync.Engine.SyncCataloguePrix(dt); }, BackgroundCheckCataloguePrix, (bool flag) => BackgroundCheckCataloguePrix = flag);
                                        }
                                    }

                                    engine.Sync.Engine.RaiseBackgroundSynchronizationEvent(false);

                                    // The parc file list is refreshed before downloading, so files
                                    // it marks as not downloaded are fetched again in the same
                                    // pass.
                                    MajFichiersParc();
                                    DownloadFiles();

                                    engine.Sync.Engine.BgSyncInProgress = false;
                                    SQLite.SQLLocalManager.ClearObsoleteData();
                                }, null, true);
                            }
                        }
                        else if (core.AppManagerAccess.Manager.ApplicationName == "EVRENIXTouchDI")
                        {
                            if (!engine.Sync.Engine.BgSyncInProgress)
                            {
                                engine.Sync.Engine.BgSyncInProgress = true;
                                core.AppManagerAccess.Manager.NativeBackgroundWork(() =>
                                {
                                    DownloadFiles();
                                    engine.Sync.Engine.BgSyncInProgress = false;
                                    SQLite.SQLLocalManager.ClearObsoleteData();
                                }, null, true);
                            }
                        }
                    }
                }

                // Cleared at the end of every tick, whichever branch ran.
                BgSyncRunning = false;
                return !_stop;
            });

            // DownloadFiles raises FileDownloaded for each downloaded file. Each call to Start
            // adds one more subscription of the app update notifier.
            FileDownloaded += Core.AppVersionManager.NotifyAppUpdate;
        }


        /// <summary>
        /// The timer ends at its next tick. A running download loop breaks after its current file
        /// and skips saving its results.
        /// </summary>
        public static void Stop()
        {
            _stop = true;
            ProgressValue = 1;
            LastDownloadFile = "";
        }

        #region Polling des fichiers à télécharger
        /// <summary>
        /// Polling du download Stream des fichiers en attente, par ordre de date d'invocation
        /// </summary>
        public static bool DownloadFiles()
        {
            // Returns false only when stopped or without a session user. In every other case it
            // returns true, including after a logged error.
            try
            {
                if (_stop)
                    return false;

                if (EvrenixServices.SessionUser == null)
                    return false;

                ModelContextState context = DataManager.AppData.LoadContext();

                // Missing RemoteFiles counts as zero files and zero bytes.
                ContentCount = context.RemoteFiles?.Count(x => x.Downloaded) ?? 0;
                try
                {
                    // Enumerable.Sum throws OverflowException when the total exceeds its numeric
                    // type. The total is then capped at int.MaxValue bytes, about 2048 MB.
                    var total = (context.RemoteFiles?.Sum(x => x.ContentSize)) ?? 0;
                    ContentTotalBytes = ((decimal)total / 1024) / 1024;
                }
                catch (OverflowException)
                {
                    ContentTotalBytes = ((decimal)int.MaxValue / 1024) / 1024;
                }

                // Above 1024 MB, files downloaded more than a month ago are deleted from disk and
                // from the list. For example, a 40-day-old file goes and a week-old one stays.
                if (ContentTotalBytes >= 1024 && context.RemoteFiles != null)
                {
                    List<RemoteFile> files = context.RemoteFiles.FindAll(x => x.Downloaded && x.DateDownloaded <= DateTime.Today.AddMonths(-1));
                    if (files.Count > 0)
                    {
                        foreach (RemoteFile file in files)
                        {
                            tools.Tools.File.Delete(file.FileName);
                            context.RemoteFiles.Remove(file);
                        }

                        // The removal is applied to a freshly loaded context before saving, and
                        // that reloaded context then feeds the download queue.
                        context = DataManager.AppData.LoadContext();
                        context.RemoteFiles.RemoveAll(obj => files.Exists(x => x.FileId == obj.FileId));
                        DataManager.AppData.SaveContext(context);
                    }
                }

                if (!Pending && EvrenixServices.CanConnect)
                {
                    Pending = true;

                    List<RemoteFile> tempFiles = new List<RemoteFile>();
                    // Not-downloaded files are ordered by ascending Priority, newest DateInvoked
                    // first within a priority. Priorities 10, 30, 10 give both 10s first, the more
                    // recently invoked one leading.
                    RemoteFile[] files = context.RemoteFiles == null ? Array.Empty<RemoteFile>() : context.RemoteFiles.FindAll(x => !x.Downloaded).OrderBy(arg => arg.Priority).ThenByDescending(arg => arg.DateInvoked).ToArray();
                    if (files.Length == 0)
                    {
                        Pending = false;
                        return true;
                    }

                    try
                    {
                        DateTime tempDate = DateTime.Now;
                        Diagnostic.Log(Diagnostic.ELevelLog.DEBUG, "DownloadFileManager", $"Début du téléchargement de {files.Length} fichiers...");

                        int ibis = 0;
                        foreach (RemoteFile sample in files)
                        {
                            ibis++;

                            // Check download conditions - passer sur les fichiers peu prioritaires dans certaines conditions (pas de wifi, espace physique insuffisant)
                            if (sample.Priority >= 30)
                            {
                                // Files at priority 30 or above are skipped without Wi-Fi, or on a
                                // real device with FreeStorageRemaining under 2048. They stay not
                                // downloaded and are retried on a later pass.
                                if (!EvrenixUtils.IsWifiEnabled())
                                    continue;
                                if (core.AppManagerAccess.Manager.FreeStorageRemaining < 2048 && !(DeviceInfo.DeviceType == DeviceType.Virtual))
                                    continue;
                            }

                            Diagnostic.Log(Diagnostic.ELevelLog.DEBUG, "DownloadFileManager", $"{ibis}/{files.Length} : DL - {Path.GetFileName(sample.FileName)}...");

                            // Only files that GetFile reports as Downloaded are counted and saved.
                            // A null or failed result leaves the entry queued.
                            RemoteFile file = DataManager.Online.GetFile(sample.FileId, sample.FileName);
                            if (file?.Downloaded ?? false)
                            {
                                // Size is logged in kilobytes, ContentSize divided by 1024.
                                Diagnostic.Monitoring(sample.FileId + " / " + sample.FileName, "DATA", file.ContentSize / 1024, false);
                                FileDownloaded.Invoke(null, file);
                                tempFiles.Add(file);
                                Diagnostic.Log(Diagnostic.ELevelLog.DEBUG, "DownloadFileManager", $"{ibis}/{files.Length} : {Path.GetFileName(sample.FileName)} - {sample.ContentSize}o");
                            }

                            //Notifier le pourcentage au dashboard
                            ProgressValue = (decimal)tempFiles.Count / (decimal)files.Length;

                            // Progress divides successes by the whole queue, so skipped or failed
                            // files keep it below 1: 3 successes out of 12 give 0.25. The loop
                            // stops on Stop or after 6 minutes, and the remaining files wait for a
                            // later tick.
                            if (_stop)
                                break;
                            if ((DateTime.Now.Subtract(tempDate)).TotalMinutes >= 6)
                                break;
                        }
                    }
                    finally
                    {
                        // Results are saved only when not stopped. The context is reloaded first,
                        // so anything stored during the long loop is kept when each result is
                        // applied.
                        if (!_stop)
                        {
                            context = DataManager.AppData.LoadContext();
                            tempFiles.ForEach(obj => context.UpdateRemoteFile(obj));
                            DataManager.AppData.SaveContext(context);
                        }
                        // Cleared even when the loop throws, so the next call can download again.
                        Pending = false;
                    }
                }
            }
            catch (Exception exception)
            {
                // The error is logged and the method still returns true.
                Diagnostic.Log(Diagnostic.ELevelLog.ERROR, nameof(DownloadFiles), exception.Message, exception);
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Met à jour la liste des fichiers des parcs
        /// </summary>
        public static void MajFichiersParc()
        {
            // Sends the server the ids and download times of parc-priority files downloaded before
            // today. Files whose ids come back are marked not downloaded, so DownloadFiles fetches
            // them again. The whole step is skipped when the Fichier trace shows a run after
            // midnight today.
            string entityShapeType = "Fichier";

            try
            {
                // Reads staticContext, which a Start tick loads. Any error in this check, such as
                // a null staticContext, is ignored and the current BackgroundCheckFichiers
                // decides.
                if (staticContext.DateTraces != null)
                {
                    ModelContextState.UpdateTrace trace = staticContext.DateTraces.Find(x => x.ShapeType == entityShapeType);
                    if (trace != null && trace.Date > DateTime.Today)
                    {
                        BackgroundCheckFichiers = true;
                    }
                }
            }
            catch { }

            if (!BackgroundCheckFichiers)
            {
                // The flag is set before working, so a second call skips. It is reset on a failed
                // ping or an error, so a later tick retries.
                BackgroundCheckFichiers = true;
                try
                {
                    if (EvrenixServices.Ping())
                    {
                        ModelContextState context = DataManager.AppData.LoadContext();
                        List<RemoteFile> files = context.RemoteFiles;
                        EvrenixServiceResult result = null;
                        // Initial capacity is 10485760 characters.
                        StringBuilder sb = new StringBuilder(10485760); // 10 Mo (10 * 1024 * 1024)
                        DateTime currentDateTime = DateTime.Now;
                        DateTime dateModification = context.DateSynchro;
                        if (context.DateTraces != null)
                        {
                            ModelContextState.UpdateTrace trace = context.DateTraces.Find(x => x.ShapeType == entityShapeType);
                            if (trace != null)
                            {
                                dateModification = trace.Date;
                            }
                        }

                        // With neither a Fichier trace nor a synchro date, nothing is sent. The
                        // flag stays set and no trace is written.
                        if (dateModification == DateTime.MinValue)
                            return;

                        foreach (RemoteFile fichier in files)
                        {
                            // Only files whose priority equals the ElementParc download priority,
                            // downloaded on an earlier day, are reported.
                            if (Sync.DownloadPriority["ElementParc"] == fichier.Priority)
                            {
                                if (fichier.Downloaded && fichier.DateDownloaded.Date != DateTime.Today)
                                {
                                    // Each entry is the FileId, a bar, the download time in
                                    // sortable "s" format, and a semicolon.
                                    sb.Append(fichier.FileId + "|" + fichier.DateDownloaded.ToString("s") + ";");
                                }
                            }
                        }

                        string req = sb.ToString();
                        if (!string.IsNullOrEmpty(req))
                        {
                            // "a;b;" becomes "a;b".
                            req = req.Remove(req.Length - 1, 1); // to remove the last separator ";"
                            OperationState opState = new OperationState("operation.fichier.majMobilite");
                            EvrenixUtils.AddParametre(opState, "remoteFiles", req, "evrenix.antenna.batch.CStringBatchParam,evrenix.antenna.business");

                            result = ((IDataManager)DataManager.Online).RunOperation(opState.Operation, opState);
                        }

                        // The reply is a bar-separated list of file ids. Each id matching a known
                        // file clears its Downloaded flag, and unknown ids are ignored.
                        string fileids = result?.GetValeurRetour() ?? string.Empty;
                        List<string> lstFileids = new List<string>();
                        if (!string.IsNullOrEmpty(fileids))
                        {
                            lstFileids = fileids.Split('|').Cast<string>().ToList();
                            foreach (string fileId in lstFileids)
                            {
                                RemoteFile ef = files.Where(id => id.FileId.Equals(fileId)).FirstOrDefault();
                                if (ef != null)
                                {
                                    ef.Downloaded = false;
                                }
                            }
                        }
                        else
                        {
                            // An empty reply while the server is unreachable is treated as a
                            // failure: the exception reaches the catch, which clears the flag. An
                            // empty reply from a reachable server counts as success.
                            if (!EvrenixServices.Ping())
                            {
                                throw new ArgumentNullException("Online Files List", "The application couldn't communicate properly with the server (network was probably lost during the operation)");
                            }
                        }

                        // The Fichier trace is stamped with the time taken before the request.
                        // Saving this context also persists the Downloaded changes, since files
                        // belongs to it.
                        if (context.DateTraces == null)
                            context.DateTraces = new List<ModelContextState.UpdateTrace>();
                        ModelContextState.UpdateTrace tempTrace = context.DateTraces.Find(x => x.ShapeType == entityShapeType);
                        if (tempTrace != null)
                        {
                            tempTrace.Date = currentDateTime;
                        }
                        else
                        {
                            context.DateTraces.Add(new ModelContextState.UpdateTrace { ShapeType = entityShapeType, Date = currentDateTime });
                        }

                        DataManager.AppData.SaveContext(context);
                    }
                    else
                    {
                        BackgroundCheckFichiers = false;
                    }
                }
                catch (Exception ex)
                {
                    for (Exception innerEx = ex; innerEx.InnerException != null; innerEx = innerEx.InnerException) { }

                    // Clearing the flag lets a later tick retry.
                    BackgroundCheckFichiers = false;
                }
            }
        }

        /// <summary>
        /// Runs update for a named action unless a recorded run is dated after midnight today.
        /// update receives the latest recorded run date, or DateSynchro when there is none, and a
        /// new run is recorded afterwards. currentFlag is the caller's daily flag, and flag writes
        /// it back.
        /// </summary>
        private static void VerifyUpdateAction(string action, Action<DateTime> update, bool currentFlag, Action<bool> flag, bool executeInNativeBackground = false)
        {
            ModelContextState context = DataManager.AppData.LoadContext();
            DateTime currentDateTime = context.DateSynchro;
            try
            {
                // When Actions is null the caller's flag is kept as passed. Errors in this check
                // are ignored.
                if (context.Actions != null)
                {
                    List<ModelContextState.InfosAction> actions = context.Actions.FindAll(x => x.Action == action);
                    if (actions.Count > 0)
                    {
                        currentDateTime = actions.Max(x => x.Date);
                    }

                    // A run at 08:00 today is after midnight today, so the action is skipped. A
                    // run at 23:00 yesterday lets it run.
                    if (currentDateTime > DateTime.Today)
                    {
                        currentFlag = true;
                        flag(true);
                    }
                    else
                    {
                        currentFlag = false;
                    }
                }
            }
            catch { }

            if (!currentFlag && !engine.Sync.Engine.Running)
            {
                // Setting the flag first makes concurrent checks skip while this one runs.
                flag(true);

                // To avoid that several threads try to update sync information
                EvrenixServices.SuspendNotify();
                try
                {
                    DateTime timeCheck = DateTime.Now;

                    if (EvrenixServices.Ping())
                    {
                        // Returning here still runs the finally block, which resumes notifications
                        // and raises END, but the flag stays true.
                        if (currentDateTime == DateTime.MinValue)
                            return;

                        // The time is taken before update runs, so the next run's start date also
                        // covers changes made during this one.
                        DateTime newDateTime = DateTime.Now;
                        update(currentDateTime);
                        context = DataManager.AppData.LoadContext();
                        // Each run adds an entry, and the next check takes the maximum date among
                        // the entries.
                        context.Actions.Add(new ModelContextState.InfosAction { Action = action, Date = newDateTime });
                        DataManager.AppData.SaveContext(context);
                        Diagnostic.Monitoring("Mise à jour " + action, "Timer", DateTime.Now.Subtract(timeCheck), true);
                    }
                    else
                    {
                        // Clearing the flag lets a later tick retry.
                        flag(false);
                    }
                }
                catch (Exception ex)
                {
                    for (Exception innerEx = ex; innerEx.InnerException != null; innerEx = innerEx.InnerException) { }

                    flag(false);
                }
                finally
                {
                    EvrenixServices.ResumeNotify();
                    // The END event at 100 is raised after every attempt, whether it succeeded or
                    // not.
                    engine.Sync.Engine.RaiseSynchroEvent(100, "", "", SynchroEventArgs.EState.END, true);
                }
            }
        }

        /// <summary>
        /// Same daily check as VerifyUpdateAction, but it reads staticContext's trace for the shape
        /// type. The update itself and any flag handling after it are left to Engine.UpdateEntity.
        /// </summary>
        private static void VerifyUpdateEntity(string entityShapeType, Func<DateTime, IList<string>> update, bool currentFlag, Action<bool> flag, bool executeInNativeBackground = false)
        {
            // Does nothing once Stop has been called.
            if (_stop)
                return;

            try
            {
                // When DateTraces is null the caller's flag is kept as passed. Errors here are
                // ignored.
                if (staticContext.DateTraces != null)
                {
                    ModelContextState.UpdateTrace trace = staticContext.DateTraces.Find(x => x.ShapeType == entityShapeType);
                    if (trace != null && trace.Date > DateTime.Today)
                    {
                        currentFlag = true;
                        flag(true);
                    }
                    else
                    {
                        currentFlag = false;
                    }
                }
            }
            catch { }


            if (!currentFlag && !engine.Sync.Engine.Running)
            {
                // The flag is marked before handing off, so other checks of this entity skip
                // meanwhile.
                flag(true);
                engine.Sync.Engine.UpdateEntity(entityShapeType, update, flag);
            }
        }
    }
}
