/*
 * Moves data between the online service and the local stores for the Sync class. On the reading
 * side, GetObjects counts the matching objects and picks a page size. It then splits the pages
 * into four contiguous ranges, each read by a parallel task through performPages, which can also
 * append pages to the offline store. Pull runs InternalPull on a worker thread: it first
 * reconciles local document files with the saved context, then sends pending save states to the
 * online service grouped by creation date and records a history trace. ResetSynchro clears save
 * states, filters and local tables, and the remaining methods read the saved context, code lists
 * and sort settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using core;
using dao;
using data;
using service;
using tools;
using evrenix.mobility.Engine.Cultures;
using static engine.SynchroEventArgs;

namespace engine
{
    public partial class Sync
    {
        /// <summary>
        /// Reads nb objects from the online service, page by page, starting at object offset start.
        /// start is expected to be a multiple of taillePage because integer division turns it into
        /// a page number: start 4000 with pages of 2000 gives page 2. The returned list may hold
        /// fewer than nb objects if pages come back empty. With dbCommit and clearResultAferCommit
        /// both set, the list ends up empty, because every batch is appended offline and then
        /// cleared.
        /// </summary>
        private List<ModelBase> performPages(Filtre filtre, int taillePage, int start, int nb, NotifyCaller notify, bool dbCommit = false, bool clearResultAferCommit = false)
        {
            List<ModelBase> ret = new List<ModelBase>();
            List<ModelBase> retAppend = new List<ModelBase>();
            // With nb zero no request is made, which happens when GetObjects gives a range no
            // pages.
            if (nb == 0) return ret;
            int nbRestant = nb;
            int currentPage = start / taillePage;
            try
            {
                #region taille pages >1000 etablir priorité temps de réponse sur les pages
                string requeteId = null;
                // For pages of 2000 or more, when the service build is 0 or at least 7517, the
                // query is first announced as operation.synchro.requetePaginee under a new request
                // id with its page size, first page and count. The id is then carried in the
                // filter's extended properties so every page call refers to it.
                if (taillePage >= 2000 && (EvrenixServices.VersionEvrenix.Build == 0 || EvrenixServices.VersionEvrenix.Build >= 7517))
                {
                    requeteId = Guid.NewGuid().ToString();
                    OperationState operationState = new OperationState();
                    operationState.AddParametre("requeteId", requeteId);
                    operationState.AddParametre("taillePage", taillePage);
                    operationState.AddParametre("page", currentPage);
                    operationState.AddParametre("nb", nb);
                    data.DataManager.Online.RunOperation("operation.synchro.requetePaginee", operationState);
                    filtre = filtre.ToDataServiceFiltre();
                    // Dictionary.Add throws on a key already present, which the catch below logs
                    // and rethrows.
                    if (filtre.ExtendedProperties == null) { filtre.ExtendedProperties = new Dictionary<string, string>(); }
                    filtre.ExtendedProperties.Add("RequeteId", requeteId);
                }
                #endregion


                // Counts consecutive empty answers; any non-empty page resets it to zero.
                int nbErreurCumule = 0;
                DateTime dateCommit = DateTime.Now;
                while (nbRestant > 0)
                {

                    List<ModelBase> list = data.DataManager.Online.GetObjectsPage(filtre, currentPage, taillePage);
                    // A null or empty page is asked for again with the same page number, since
                    // currentPage is not advanced. After the third consecutive empty answer the
                    // loop stops and logs how many objects are still missing, such as "Reste 1500
                    // sur 4000".
                    if (list == null || list.Count == 0)
                    {
                        nbErreurCumule++;
                        //Realisation de 3 tentatives si aucun résultat
                        if (nbErreurCumule < 3) { continue; }

                        if (nbRestant > 0)
                        {
                            Diagnostic.Log(Diagnostic.ELevelLog.Warn, "Récupération incomplète des pages " + filtre.ShapeType, "Reste " + nbRestant + " sur " + nb, null, true);
                        }
                        break;
                    }
                    else nbErreurCumule = 0;

                    ret.AddRange(list);
                    // Objects go into the second buffer only when they are to be committed to the
                    // offline store.
                    if (dbCommit) { retAppend.AddRange(list); }
                    // Progress is counted in objects, not pages; from GetObjects the same notifier
                    // is called by four tasks at once.
                    notify?.Notify(list.Count);
                    nbRestant -= list.Count;
                    currentPage++;

                    // Commits to the offline store each time the buffer holds at least 24000
                    // objects, so a large read is written in chunks; with pages of 4000 that is
                    // every six pages.
                    if (retAppend.Count >= 24000 & dbCommit)
                    {
                        data.DataManager.Offline.Append(filtre.ShapeType, retAppend);
                        // Clearing ret drops objects already written, so they are not held in
                        // memory for the rest of the read.
                        if (clearResultAferCommit) { ret.Clear(); }
                        retAppend.Clear();
                        dateCommit = DateTime.Now;
                    }
                }

                // Writes what is left below the 24000 threshold once the loop has ended.
                if (retAppend.Count > 0 & dbCommit)
                {
                    data.DataManager.Offline.Append(filtre.ShapeType, retAppend);
                    if (clearResultAferCommit) { ret.Clear(); }
                }

                #region Liberation ressources
                // Releases the paginated request announced above; reached only when the loop ended
                // without an exception.
                if (!string.IsNullOrEmpty(requeteId))
                {
                    OperationState operationState = new OperationState();
                    operationState.AddParametre("requeteId", requeteId);
                    data.DataManager.Online.RunOperation("operation.synchro.libererRequetePaginee", operationState);
                }
                #endregion
            }
            catch (Exception e)
            {
                // Logs the shape type, then rethrows the exception unchanged to the caller.
                Diagnostic.Log(Diagnostic.ELevelLog.Error, "Récupération des pages " + filtre.ShapeType, "Erreur fatale", e, true);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Fetches objects whose attribut matches one of ids, in nbPage pages of taillePage
        /// identifiers starting at page pageStart; count is the total number of ids. Each page
        /// builds its own filter, and progress is reported as one unit per page.
        /// </summary>
        private List<DomainObject> getObjectsByIdPages(Filtre filtre, System.Collections.ObjectModel.ReadOnlyCollection<string> ids,
            string attribut, bool strict, int taillePage, int pageStart, int nbPage, int count, NotifyCaller notify)
        {
            List<DomainObject> ret = new List<DomainObject>();
            // Index in ids of the first identifier of the current page.
            int currentAdd = pageStart * taillePage;
            // With strict, ids are separated by "!|" and the string also gets a trailing "!", so
            // a, b, c become "a!|b!|c!"; otherwise they become "a|b|c".
            string dilimiteur = strict ? "!|" : "|";
            for (int i = 0; i < nbPage; i++)
            {
                // The last page takes only what remains: with count 450, pages of 200 and
                // pageStart 2, currentAdd is 400 and 50 ids are taken.
                string id = string.Join(dilimiteur, ids.Skip(currentAdd).Take(count - currentAdd <= taillePage ? count - currentAdd : taillePage));
                if (strict) id += "!";
                // The attribute dictionary is copied so the criteria added below go into the copy
                // and not into the caller's filter.
                Filtre f = new Filtre(filtre.ShapeType)
                {
                    Attributes = new Dictionary<string, FilterAttribute>(filtre.Attributes)
                };
                // Joins are rebuilt with copies of their own attribute dictionaries for the same
                // reason.
                if (filtre.Joins != null)
                {
                    foreach (Join join in filtre.Joins)
                    {
                        f.Join(join.Property, new Filtre(join.Filtre.ShapeType) { Attributes = new Dictionary<string, FilterAttribute>(join.Filtre.Attributes) }, join.Kind, join.ForeignKey);
                    }
                }
                // An attribut such as "Join.Attr" puts the ids on the joined filter whose Property
                // is the part before the dot; if no join has that property, no id criterion is
                // added for this page.
                if (attribut.Contains("."))
                {
                    f.Joins.Find(obj => obj.Property == attribut.Split('.')[0])?.Filtre
                        .AddFiltreAttribute(attribut.Split('.')[1], id);
                }
                else
                {
                    f.AddFiltreAttribute(attribut, id);
                }
                f.AddFiltreAttribute("Actif", null);
                // Queries on IdentifiantId pass 0 as the size argument; every other attribute
                // passes the page size.
                if (attribut != "IdentifiantId")
                {
                    ret.AddRange(data.DataManager.Online.GetObjects(f, taillePage));
                }
                else
                {
                    ret.AddRange(data.DataManager.Online.GetObjects(f, 0));
                }

                notify?.Notify(1);

                // pageStart is a parameter copy, so advancing it does not affect the caller.
                pageStart++;
                currentAdd = pageStart * taillePage;

            }
            return ret;
        }


        /// <summary>
        /// Récupère les objets d'un shapetype en fonction du filtre et de la date de dernière synchro
        /// Les pages sont récupérées en quatre lots en parallèle
        /// </summary>
        private List<ModelBase> GetObjects(Filtre filtre, bool partiel, DateTime? dt = null, NotifyCaller notify = null, bool dbCommit = false, bool clearResultAfterCommit = true, int? taillePage = null, bool useFieldForNotify = false, bool bDateAsTimeStamp = false, bool recuperationFiltres = true)
        {

            // The notifier is kept only when no background synchronisation is in progress or when
            // Running is set; otherwise it is dropped and nothing is reported. Init(0) resets it
            // before the count is known.
            if (notify != null && (!BgSyncInProgress || Running))
            {
                notify.Init(0);
            }
            else
            {
                notify = null;
            }

            // For a partial read with a real last date, a DateModif criterion is added to the
            // caller's own filter, so both the count and every page read see only objects changed
            // since that date.
            if (partiel && dt.HasValue && dt.Value != DateTime.MinValue) { filtre.AddFiltreAttribute("DateModif", dt); }


            int count = data.DataManager.Online.GetCount(filtre);

            // A zero or negative count returns an empty list without starting any task.
            if (count <= 0) { return new List<ModelBase>(); }

            // The default page size grows with the count: below 8000 it is 1000, from 8000 to
            // 23999 it is 2000, and from 24000 up it is 4000. A nonzero service build of 7507 or
            // lower caps it at 2000.
            if (!taillePage.HasValue)
            {
                taillePage = 1000;
                if (count >= 24000) { taillePage = 4000; }
                else if (count >= 8000) { taillePage = 2000; }
                if (taillePage > 2000 && EvrenixServices.VersionEvrenix.Build != 0 && EvrenixServices.VersionEvrenix.Build <= 7507) { taillePage = 2000; }
            }
            // Fractional number of pages per quarter: 10000 objects in pages of 2000 give 1.25.
            float nbPage = ((float)count / taillePage.Value) / 4;

            if (notify != null) { notify.Init(count); }
            try
            {
                // The three boundaries are rounded to whole pages so that each task starts on a
                // page edge. With 1.25 pages per quarter and round-half-to-even, the values 1.25,
                // 2.5 and 3.75 become 1, 2 and 4, giving offsets 2000, 4000 and 8000. The tasks
                // then read 2000, 2000, 4000 and 2000 objects.
                int step1 = (int)Math.Round(nbPage, 0, MidpointRounding.ToEven) * taillePage.Value;
                int step2 = (int)Math.Round(nbPage * 2, 0, MidpointRounding.ToEven) * taillePage.Value;
                int step3 = (int)Math.Round(nbPage * 3, 0, MidpointRounding.ToEven) * taillePage.Value;

                // The four tasks share the filter, the notifier and the commit flags, and each
                // reads its own page range.
                var t1 = new Task<List<ModelBase>>(() => performPages(filtre, taillePage.Value, 0, step1, notify, dbCommit, clearResultAfterCommit));
                var t2 = new Task<List<ModelBase>>(() => performPages(filtre, taillePage.Value, step1, step2 - step1, notify, dbCommit, clearResultAfterCommit));
                var t3 = new Task<List<ModelBase>>(() => performPages(filtre, taillePage.Value, step2, step3 - step2, notify, dbCommit, clearResultAfterCommit));
                var t4 = new Task<List<ModelBase>>(() => performPages(filtre, taillePage.Value, step3, count - step3, notify, dbCommit, clearResultAfterCommit));
                t1.Start(); t2.Start(); t3.Start(); t4.Start();
                // Reading Result blocks until each task ends. An exception inside a task comes out
                // here as an AggregateException and is passed on to the caller.
                var list1 = t1.Result; var list2 = t2.Result; var list3 = t3.Result; var list4 = t4.Result;
                // Results are joined in task order, so the list follows page order across the four
                // ranges.
                return list1.Concat(list2).ToList().Concat(list3.Concat(list4).ToList()).ToList();
            }
            catch (Exception e)
            {
                // When a task failed, e is the AggregateException raised by Result; it is logged
                // and rethrown.
                Diagnostic.Log(Diagnostic.ELevelLog.Error, "GetObjects", e.Message, e, true);
                throw;
            }
        }

        private List<DomainObject> GetObjectsByIds(string shapetype, List<string> ids,
            string attribut = "IdentifiantId", bool strict = true, int nb = 200)
        {
            // Builds a filter holding only the shape type and forwards to the overload taking a
            // Filtre, passing false and a null notifier.
            return GetObjectsByIds(new Filtre(shapetype), ids, attribut, strict, nb, false, null);
        }

        /// <summary>
        /// Créer une trace vouée au back office qui indique le succès ou non d'une connexion
        /// </summary>
        public void CreateLogHistoryTrace(bool connectionSuccess, string motif)
        {
            // Writes nothing unless the synchro.tracabilite.actif setting is true. The trace is
            // filed under the current user on the Personne shape type, with "C" for a successful
            // connection, "X" for a failed one, and the online token as machine.
            if (ConfigurationManagerAccess.Manager.GetBoolValue("synchro.tracabilite.actif"))
            {
                HistoryTrace trace = DomainObjectFactory.NewObject<HistoryTrace>();
                trace.Shapetype = "Personne";
                trace.Identifiant = EvrenixServices.Utilisateur;
                trace.TypeAction = connectionSuccess ? "C" : "X";
                trace.DateAction = DateTime.Now;
                trace.Machine = DataManager.Online.Token;
                trace.MotifModification = motif;
                trace.Save();
            }
        }

        /// <summary>
        /// Créer une trace voué au back office qui indique les statistiques d'une session de synchronisation
        /// </summary>
        public void CreateSyncHistoryTrace(bool successs, DateTime date, string motif)
        {
            // Same layout as the connection trace, with "P" for a successful session and "E" for a
            // failed one; the action date is the one passed in, not the current time.
            if (ConfigurationManagerAccess.Manager.GetBoolValue("synchro.tracabilite.actif"))
            {
                HistoryTrace trace = DomainObjectFactory.NewObject<HistoryTrace>();
                trace.Shapetype = "Personne";
                trace.Identifiant = EvrenixServices.Utilisateur;
                trace.TypeAction = successs ? "P" : "E";
                trace.DateAction = date;
                trace.Machine = DataManager.Online.Token;
                trace.MotifModification = motif;
                trace.Save();
            }
        }

        /// <summary>
        /// Sends pending local changes through InternalPull and returns true when no save state
        /// remains stored afterwards. A call made while a pull is already running does no work and
        /// only returns that status.
        /// </summary>
        public bool Pull(bool all = false, bool? onlyDocuments = null, bool? notify = null)
        {
            if (!_pulling)
            {
                // all makes InternalPull also resend save states flagged in error; InternalPull
                // resets it to false when it ends.
                _pullAllSaveState = all;
                _pulling = true;

                try
                {
                    // The pull runs on a thread-pool task and this call blocks until it ends; an
                    // exception from it leaves Pull as an AggregateException once the flag below
                    // is cleared.
                    Task.Run(() => InternalPull(onlyDocuments, notify)).Wait();

                }
                finally
                {
                    // Cleared in finally so that a failed pull does not block every later one.
                    _pulling = false;

                }


            }

            var result = DataManager.AppData.GetSaveStates().Count == 0;

            return result;
        }


        /// <summary>
        /// Pushes pending local changes to the online service in three stages. It reconciles the
        /// local document files with the saved context, sends the save states grouped by creation
        /// date, then records and sends the history traces. A PullCompleted event is raised whether
        /// or not the sending succeeded.
        /// </summary>
        protected virtual void InternalPull(bool? onlyDocuments = null, bool? notify = null)
        {
            DateTime now = DateTime.Now;
            #region verification contenu en local
            try
            {
                // Each content entry links a local file to a RelDocumentFichier id and a recorded
                // date.
                ModelContextState state = DataManager.AppData.LoadContext();
                List<ModelContextState.InfosContent> contentsObsoletes = new List<ModelContextState.InfosContent>();
                foreach (ModelContextState.InfosContent content in state.Contents)
                {
                    // Entries whose file is gone are logged and collected, then removed in one
                    // pass after the loop, since the list cannot change while it is enumerated.
                    if (!System.IO.File.Exists(content.File))
                    {
                        Diagnostic.Log(Diagnostic.ELevelLog.Error, "Pull", "Le fichier " + content.File + " n'est plus disponible en local");
                        contentsObsoletes.Add(content);
                    }
                    else
                    {
                        //le fichier a t'il été modifié et possède une date de modif plus récente que la date d'enregistrement du content
                        //on met a jour la date de modif du doc
                        if (Tools.File.LastWriteTime(content.File) > content.Date)
                        {
                            // A file written after its recorded date marks its document as
                            // modified and to be re-uploaded, and saves it.
                            RelDocumentFichier doc = DataManager.Offline.GetObject<RelDocumentFichier>("RelDocumentFichier", content.ContentId);
                            if (doc != null)
                            {
                                doc.DateModif = DateTime.Now;
                                doc.UpdateFichier = true;
                                doc.Save();
                                content.Date = doc.DateModif; //requis pour eviter la creation de plusieurs saveStates pour le doc
                            }
                            else
                            {
                                Diagnostic.Log(Diagnostic.ELevelLog.Error, "Pull", "le document associé au fichier " + System.IO.Path.GetFileName(content.File) + " n'a pas été trouvé");
                            }
                        }
                    }
                }

                // Saving the context keeps both the removals and the updated dates.
                state.Contents.RemoveAll(x => contentsObsoletes.Contains(x));
                DataManager.AppData.SaveContext(state);
            }

            catch (Exception e)
            {
                // Any failure in this check is shown to the user and logged as a warning, and the
                // sending below still runs.
                string notification = "Des fichiers n'ont pas été enregistrés sur le serveur : " + e.Message;
                SetSynchroInfos(null, notification);
                ConfigurationManagerAccess.Manager.Save();
                Diagnostic.Log(Diagnostic.ELevelLog.Warn, "InternalPull", e.Message, e);
            }
            #endregion

            bool error = false;
            DateTime dateSync = DateTime.Now;
            // States flagged in error are kept only when the caller asked for all. HistoryTrace
            // modifications are left out here and sent at the end, after this session's trace has
            // been written.
            List<KeyValuePair<string, SaveState>> saveStates = DataManager.AppData.GetSaveStates().Where(arg => arg.Value.Erreur == false || _pullAllSaveState)
               .Where(arg => !(arg.Value is ModificationState) || (arg.Value as ModificationState)?.ShapeType != "HistoryTrace").ToList();
            if (onlyDocuments.HasValue && onlyDocuments.Value)
            {
                // A documents-only pull keeps just the RelDocumentFichier modifications.
                saveStates = saveStates.FindAll(x => (x.Value is ModificationState) && (x.Value as ModificationState).ShapeType == "RelDocumentFichier");
            }
            int nbStates = saveStates.Count();

            //Creation d'un buffer pour le cache le temps du pull
            if (DataManager.AppData is AbstractCacheDataManager)
            {
                (DataManager.AppData as AbstractCacheDataManager).StartBuffer();
            }

            try
            {
                if (nbStates > 0)
                {
                    // keepCurrentValue is true unless notify is explicitly true.
                    RaiseSynchroEvent(0, Trad.enregistrements.UpperFirstChar() + "...", "", EState.OnGoing, showProgress: true, keepCurrentValue: !notify.HasValue || !notify.Value);
                    // On regroupe les enregistrements par date de création
                    List<IGrouping<DateTime, SaveState>> listGrp = saveStates.Select(kvp => kvp.Value).Where(v => v != null)
                        .GroupBy(arg => arg.DateCreation).ToList();
                    // Groups are sent oldest first, so changes reach the server in the order they
                    // were recorded; all states of one group go in a single SaveObjects call.
                    listGrp.Sort((x, y) => x.Key.CompareTo(y.Key));
                    int nbSynchro = 1;
                    foreach (IGrouping<DateTime, SaveState> grp in listGrp)
                    {
                        var saveStateList = grp.ToList();
                        if (nbSynchro > 1) // on met a jour les statut pour éviter les doublons (création update ..)
                        {
                            // From the second group on, each state is replaced by the copy now
                            // stored under the same Id, because sending earlier groups may have
                            // changed it.
                            var saveStatesC = DataManager.AppData.GetSaveStates();
                            foreach (SaveState aJour in saveStatesC.Values)
                            {
                                var index = saveStateList.FindIndex(obj => obj.Id == aJour.Id);
                                if (index >= 0) saveStateList[index] = aJour;
                            }
                        }

                        try
                        {
                            RaiseSynchroEvent(0, Trad.enregistrements.UpperFirstChar() + "...", "(" + nbSynchro + "/" + listGrp.Count + ")", EState.OnGoing, showProgress: true, keepCurrentValue: !notify.HasValue || !notify.Value);
                            var r = DataManager.Online.SaveObjects(saveStateList);
                            // A false result or an exception marks the whole pull as failed, but
                            // the remaining groups are still sent.
                            if (r?.Resultat == false) { error = true; }

                        }
                        catch (Exception e)
                        {
                            error = true;
                            Diagnostic.Log(Diagnostic.ELevelLog.Error, "InternalPull", e.Message, e);
                        }
                        finally
                        {
                            nbSynchro++;
                        }
                    }

                    if (error)
                    {
                        string notificationError = Trad.error_donnees_non_enregistrees.UpperFirstChar();
                        SetSynchroInfos(null, notificationError);
                    }

                    // Each entry of CollectionToUpdate, with the key used as id and the value as
                    // shape type, is read back from the online service and appended offline, then
                    // the list is emptied. This runs only when there was something to send.
                    foreach (KeyValuePair<string, string> toUpdate in CollectionToUpdate)
                    {
                        DomainObject obj = DataManager.Online.GetObject<DomainObject>(toUpdate.Value, toUpdate.Key);
                        if (obj != null)
                            DataManager.Offline.Append(obj.ShapeType, obj);
                    }
                    CollectionToUpdate.Clear();
                    var elementName = onlyDocuments.HasValue && onlyDocuments.Value ? "document(s)" : "element(s)";
                    Diagnostic.Monitoring($"Pull de {nbStates} {elementName} vers le back office", "NB", nbStates, false);
                    // A duration is reported only for pulls of three seconds or more.
                    if (DateTime.Now.Subtract(now).TotalSeconds >= 3)
                        Diagnostic.Monitoring("Pull de " + elementName + " d'une durée de " + DateTime.Now.Subtract(now).TotalSeconds.ToString("0.00") + " secondes", "Timer", DateTime.Now.Subtract(now), true);
                }
            }
            finally
            {
                // Runs even when sending threw, so the next pull starts without the all flag and
                // the cache buffer is flushed.
                _pullAllSaveState = false;
                //Appel Flush + désactivation buffer. Utile en cas de plantage
                if (DataManager.AppData is AbstractCacheDataManager)
                {
                    (DataManager.AppData as AbstractCacheDataManager).Flush();
                }
                // The motif ends with the number of save states still stored over the number
                // selected for sending, for example "(2/5)" when two remain after five were
                // selected.
                string motifTrace = error ? Trad.error_donnees_non_enregistrees.UpperFirstChar() : Trad.success_synchro.UpperFirstChar();
                motifTrace += $" ({DataManager.AppData.GetSaveStates().Count}/{nbStates})";

                CreateSyncHistoryTrace(!error, dateSync, motifTrace);
                RaiseSynchroEvent(0, string.Empty, string.Empty, EState.PullCompleted, showProgress: true, keepCurrentValue: false);
            }

            // HistoryTrace modifications, skipped by the selection above, are sent together in one
            // call.
            var listTraces = DataManager.AppData.GetSaveStates().Select(x => x.Value)
                 .Where(arg => arg is ModificationState && (arg as ModificationState).ShapeType == "HistoryTrace").ToList();
            if (listTraces.Count > 0)
                DataManager.Online.SaveObjects(listTraces);
            // On recommence si on a fait un pull des documents (attention aux boucles infinies !!!)
            if (onlyDocuments.HasValue && onlyDocuments.Value && AppManagerAccess.Manager.IsBackgroundMode() && EvrenixServices.CanConnect)
            {
                // Runs only after a documents-only pull in background mode with a connection
                // available. The nested call has no arguments, so its onlyDocuments is null and it
                // cannot recurse again.
                InternalPull();
            }

        }

        /// <summary>
        /// Clears save states and filters. With all, it wipes the whole local database; otherwise
        /// it empties only the ALIVE_DATA tables and sets a resync date. It then resets the dates
        /// and element states of the saved context.
        /// </summary>
        public void ResetSynchro(bool all = false)
        {
            DateTime now = System.DateTime.Now;
            Diagnostic.Monitoring("Réinitialisation de la synchro", "NB", DataManager.AppData.GetSaveStates().Count(), true);

            DataManager.AppData.ResetSaveStates();
            DataManager.AppData.ResetFiltres(all);

            // Running is set during the reset; GetObjects keeps its notifier while Running is
            // true.
            Running = true;
            if (all)
            {
                _reset = true;
                _resyncToDate = null;

                var tb = AbstractSQLOfflineDataManager.Instance.ToolBox;
                tb.ResetDatabase();

            }
            else
            {
                _reset = false;
                // Without a recorded complete synchronisation date, the resync date falls back to
                // 30 days before today.
                _resyncToDate = GetDateSynchroComplete();
                if (!_resyncToDate.HasValue || _resyncToDate == DateTime.MinValue)
                {
                    _resyncToDate = DateTime.Today.AddDays(-30);
                }

                var i = 0;
                foreach (var collection in DomainObject.ALIVE_DATA) //on ne vide pas les tables de back office
                {
                    // The percentage is computed before each table is emptied, so with four tables
                    // it shows 0, 25, 50 and 75.
                    RaiseSynchroEvent(0, Trad.notification_lancement_synchro_complete + " " + (i * 100 / DomainObject.ALIVE_DATA.Length),
                        "", EState.OnGoing, showProgress: false, keepCurrentValue: false);


                    AbstractSQLOfflineDataManager.Instance.ToolBox.TruncateTable(collection);

                    i++;
                }
            }

            Running = false;

            // Reset timestamp sur le state
            #region Reset timestamp sur le state
            ModelContextState state = DataManager.AppData.LoadContext();
            state.LastSynchroDate = DateTime.MinValue;
            state.DateCreation = DateTime.MinValue;
            state.ElementsSyncState?.Clear();
            DataManager.AppData.SaveContext(state);
            #endregion

            Diagnostic.Monitoring("Durée réinitialisation de la synchro", "Timer", DateTime.Now.Subtract(now), true);

        }

        /// <summary>
        /// True only when a validation state both starts and ends on the given date. Debut and Fin
        /// are reduced to their date but today is not, so a value with a time part never matches.
        /// </summary>
        public bool DayIsValidated(DateTime today)
        {
            ModelContextState state = DataManager.AppData.LoadContext();
            return state.Etats.Exists(x => x.Action == ModelContextState.InfosEtat.ACTION_VALIDATION && x.Debut.Date == today && x.Fin.Date == today);
        }


        /// <summary>
        /// Adds a one-day validation state for dateCourante unless one already covers it. If a
        /// validation state starting that day exists with a different end date, nothing is added or
        /// changed.
        /// </summary>
        public void ValidateDay(DateTime dateCourante)
        {
            //verifie si le jour courant est déjà validé
            bool isValid = DayIsValidated(dateCourante);
            if (!isValid)
            {
                ModelContextState state = DataManager.AppData.LoadContext();
                ModelContextState.InfosEtat etat = state.Etats.Find(x => x.Action == ModelContextState.InfosEtat.ACTION_VALIDATION && x.Debut.Date == dateCourante);
                if (etat == null)
                {
                    state.Etats.Add(new ModelContextState.InfosEtat() { Action = ModelContextState.InfosEtat.ACTION_VALIDATION, Debut = dateCourante, Fin = dateCourante });
                    DataManager.AppData.SaveContext(state);
                }
            }
        }

        /// <summary>
        /// Always refreshes from the online service, and the date argument does not affect the
        /// result; raises Complete once the recap is built.
        /// </summary>
        public List<CategorieFiltre> GetRecapitulatif(DateTime lastSyncEntity)
        {
            List<CategorieFiltre> ret = GetRecapitulatif(true);
            RaiseSynchroEvent(0, string.Empty, string.Empty, EState.Complete, showProgress: true, keepCurrentValue: false);
            return ret;
        }

        /// <summary>
        /// With online, the recap data is fetched first. Either way, the stored filters flagged
        /// Recapitulatif are grouped by category, giving one CategorieFiltre per category.
        /// </summary>
        public List<CategorieFiltre> GetRecapitulatif(bool online)
        {
            if (online)
            {
                RecupererDonneesRecap(default(DateTime), true, true, null);
            }

            List<Filtre> filtresRecap = DataManager.AppData.GetFiltres().FindAll(x => x.Recapitulatif);

            var groups = filtresRecap.GroupBy(m => m.Categorie);
            var data = groups.Select(grp => new CategorieFiltre(grp.Key, grp.ToList())).ToList();
            return data;
        }


        /// <summary>
        /// Retourne l'ensemble des sous-statut noLock et actifs, null renverra l'ensemble des sous-statut
        /// </summary>
        public List<DomainObject> GetSousStatuts(Statut statut = null)
        {
            // Every sub-status is read from the offline store; when a statut is given, only those
            // whose main statut has the same Code are kept.
            List<DomainObject> ret = DataManager.Offline.GetObjects<DomainObject>(Filtres.GetSousStatutsFiltre(false));

            if (statut == null)
            {
                return ret;
            }
            else
            {
                List<DomainObject> sousStatuts = new List<DomainObject>();

                foreach (SousStatut current in ret)
                {
                    if (current.StatutPrincipal.Code == statut.Code)
                    {
                        sousStatuts.Add(current);
                    }
                }
                return sousStatuts;
            }
        }

        public static List<CodeLibelle> GetCodesLibelle(SCodeClasse classe)
        {
            // Drops entries whose visibility condition is hidden and orders the rest by
            // NumeroOrdre, then by Libelle for equal numbers.
            var elements = DataManager.Offline.GetObjects<CodeLibelle>(Filtres.GetCodeLibelleFiltre(classe)).FindAll(x => x.EvrenixVisibilityCondition == null || !x.EvrenixVisibilityCondition.Hidden).OrderBy(x => x.NumeroOrdre).ThenBy(x => x.Libelle)
                .ToList();
            return elements;
        }

        /// <summary>
        /// Builds the intervention basket sort from the synchro.parc.triPuits setting: a list of
        /// property names, each optionally followed by ASC or DESC.
        /// </summary>
        public static List<SortingOrder> GetTriPanierInterventions()
        {
            List<SortingOrder> result = new List<SortingOrder>();

            // Tri sur les puits
            string panierInterventionsTrier = ConfigurationManagerAccess.Manager.GetValue("synchro.parc.triPuits");
            // An empty setting or "()" falls back to DateButee.
            if (string.IsNullOrEmpty(panierInterventionsTrier) || panierInterventionsTrier.Equals("()")) panierInterventionsTrier = "DateButee";

            // Numero is appended as the last criterion unless the text already contains it
            // anywhere, even inside a longer name.
            if (!panierInterventionsTrier.Contains("Numero")) panierInterventionsTrier += ",Numero";

            // Items may be separated by commas, semicolons or pipes. "DateButee DESC;Code" gives
            // DateButee descending, then Code ascending, then Numero ascending.
            foreach (var item in panierInterventionsTrier.Split(new char[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                SortOrder sortOrder = SortOrder.Ascending;
                var local = item.Trim().Split(' ');
                // The direction is read only when the item has exactly two words and ends with ASC
                // or DESC; otherwise it stays ascending.
                if (local.Length == 2 && (item.EndsWith("ASC") || item.EndsWith("DESC")))
                    sortOrder = local[1] == "ASC" ? SortOrder.Ascending : SortOrder.Descending;
                // The property is the first non-empty word, or Numero when there is none.
                SortingOrder so = new SortingOrder { PropertyName = local.FirstOrDefault(x => !string.IsNullOrEmpty(x)) ?? "Numero", Order = sortOrder };
                result.Add(so);
            }
            return result;
        }

    }
}
