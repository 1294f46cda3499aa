/*
 * Removes from the local store the objects that the server's history trace lists as deleted. It
 * also downloads document relations, files, documents and the basket and history interventions of
 * equipment sites into the offline store. SyncDeleteHistoryTrace works out a pivot date from the
 * saved context, asks the server for deleted identifiers of each shape type from that date,
 * deletes them locally and writes the run's start time back into the context.
 * RecupererDocumentFichier fetches relations in chunks of 500 identifiers, then the files and
 * documents they point to, and registers downloadable files in the context.
 * RecupererPanierEtHistorique maps interventions to their parent and passes their site codes to
 * RecupererPanier and RecupererHistorique, which save their filters, write sync trails and append
 * the results offline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using core;
using evrenix.mobility.Engine;
using dao;
using data;
using static data.Enums;
using service;
using SQLite;
using tools;
using static data.ModelContextState;

using Cultures = evrenix.mobility.Engine.Cultures;

namespace engine
{ 
    public partial class Sync
    {
        /// <summary>
        /// Nettoyage de l'historique.
        /// </summary>
        public void SyncDeleteHistoryTrace(bool notifeFinish=false, bool transparent=false, DateTime? datePivot=null, params string[] shapeTypesReset){
            // When transparent is true no progress event is raised, neither here nor at the end of
            // the method.
            if (!transparent)
            {
                RaiseSynchroEvent(0, StringExtensions.UpperFirstChar(Cultures.Trad.donnees_a_supprimer), "",
                    SynchroEventArgs.EState.OnGoing, true);
            }

            bool fullHistoryReset = false;
            // The filter targets HistoryTrace entries; the date and shape type criteria are added
            // further down once they are known.
            Filtre filtre = new Filtre("HistoryTrace");
            filtre.AddFiltreAttribute("TypeAction", "D!");
            // The context holds the dates of earlier resets: one global date and a list with one
            // entry per shape type.
            ModelContextState context = DataManager.AppData.LoadContext();

            // A pivot supplied by the caller skips every context-based date and forces the default
            // shape type list (see the outer else).
            if (datePivot is null)
            {
                datePivot = context.LastDeleteHistoryTrace;

                // Dans certains cas on enregistre une date de synchro sans avoir réinitialisé l'historique, C-4471396066
                if (context.DateSynchro > datePivot)
                {
                    datePivot = context.DateSynchro;
                }

                // Vérification de la date de dernière suppression de l'historique.
                if (shapeTypesReset != null && shapeTypesReset.Length> 0 && context.DeleteHistoryTraces?.Count>0)
                {
                    // If any requested shape type has no entry yet in DeleteHistoryTraces, the
                    // pivot stays at the global date, so that type is scanned from the earlier
                    // point.
                    if (shapeTypesReset.ToList().Exists(x =>
                        !context.DeleteHistoryTraces.Select(y => y?.ShapeType).Contains(x)))
                    {
                        // Une DI n'a pas encore de trace. 
                    }
                    else
                    {
                        // Starting from MaxValue lets the first date found always replace it; the
                        // loop keeps the oldest per-type date.
                        DateTime lastDeleteHistoryTraceTmp = DateTime.MaxValue;

                        foreach (string shapeType in shapeTypesReset)
                        {
                            // Takes the first entry for the type; this branch is reached only when
                            // each requested type appeared in the list.
                            DateTime dateForShapetype = context.DeleteHistoryTraces.Find(x => x.ShapeType == shapeType).Date;

                            if (dateForShapetype < lastDeleteHistoryTraceTmp)
                            {
                                lastDeleteHistoryTraceTmp= dateForShapetype;
                            }
                        }

                        // Example: global pivot day 12 after applying DateSynchro, per-type dates
                        // day 15 and day 13; the minimum, day 13, is later than day 12, so the
                        // pivot moves to day 13. A minimum earlier than the global pivot is
                        // ignored.
                        if (lastDeleteHistoryTraceTmp > datePivot)
                            datePivot= lastDeleteHistoryTraceTmp;
                    }
                }
                else
                {
                    // Reached when no shape types were requested or the context has no per-type
                    // entries; the default list is used and the pivot stays at the global date.
                    shapeTypesReset = DEFAULT_SHAPETYPES_RESET.ToArray();
                }
            }
            else
            {
                shapeTypesReset = DEFAULT_SHAPETYPES_RESET.ToArray();
            }

            // Neither extreme can serve as a lower bound, so the method stops before any query and
            // leaves the context unchanged.
            if(datePivot == DateTime.MaxValue || datePivot == DateTime.MinValue)
            {
                return;
            }    

            // L'historique de suppression ne peut pas avoir été initialisé avant N jours donc on prend NB_DAYS_HISTORY jours au maximum.
            if (datePivot <= DateTime.Today.AddDays(-NB_DAYS_HISTORY_TRACE))
            {
                // The pivot is raised to midnight today minus NB_DAYS_HISTORY_TRACE days whenever
                // it falls on or before that boundary.
                datePivot = DateTime.Today.AddDays(-NB_DAYS_HISTORY_TRACE);
            }

            // The final pivot becomes the DateAction criterion used by every shape type query
            // below.
            filtre.AddFiltreAttribute("DateAction", datePivot);

            // La date du démarrage de la synchro est utilisé à la fin comme date de dernier reset pour ne prendre rien au delà.
            DateTime date = DateTime.Now;
            // Any exception in the query, delete or save steps is swallowed, so the context keeps
            // its old dates and the next run starts again from the same pivot.
            try
            {
                // On récupère la liste des shapetypes/id qui on été supprimés.
                foreach (string shapeType in shapeTypesReset)
                {
                    // The same filter object is reused for every shape type; each pass adds the
                    // Shapetype criterion for the current type on top of the TypeAction and
                    // DateAction criteria.
                    filtre.AddFiltreAttribute("Shapetype", shapeType+"!");

                    List<string> traces;

                    // With product version 450 or above and build 7922 or above, only the
                    // Identifiant column is requested through GetObjectsIds; otherwise full
                    // HistoryTrace objects are fetched and their identifiers projected.
                    if (EvrenixServices.ProductVersionEvrenix >= 450 && EvrenixServices.VersionEvrenix.Build >= 7922)
                    {
                        filtre.Select = new[] { "Identifiant" };
                        traces = DataManager.Online.GetObjectsIds(filtre).ToList();
                    }
                    else
                    {
                        traces = DataManager.Online.GetObjects(filtre, 10000).Cast<HistoryTrace>().Select(x => x.Identifiant).ToList();
                    }

                    // The local delete is skipped when the server returned nothing for this shape
                    // type.
                    if (traces.Count() > 0)
                    {
                        // The returned identifiers are removed from the local SQLite table of this
                        // shape type.
                        SQLiteToolbox.Instance.DeleteRows(traces, shapeType);
                    }
                }

                // Sauvegarde de la date de dernière suppression des DI.
                context = DataManager.AppData.LoadContext();
                // The dates are written into a freshly loaded context rather than the copy read at
                // the start of the method.
                if (fullHistoryReset)
                {
                    context.LastDeleteHistoryTrace = date;
                }
                else
                {
                    // The list is created when the context has none yet.
                    if (context.DeleteHistoryTraces == null)
                    {
                        context.DeleteHistoryTraces = new List<DeleteHistoryTrace>();
                    }

                    foreach (string shapeType in shapeTypesReset)
                    {
                        // Null or empty shape types are not recorded.
                        if(string.IsNullOrEmpty(shapeType))
                            continue;

                        // An existing entry is updated in place, otherwise a new one is appended,
                        // so repeated runs do not add a second entry for the same type.
                        DeleteHistoryTrace existingEntry =
                            context.DeleteHistoryTraces.Find(x => x?.ShapeType == shapeType);

                        if (existingEntry is not null)
                        {
                            // The run's start time is stored, not the end time.
                            existingEntry.Date = date;
                        }
                        else
                        {
                            context.DeleteHistoryTraces.Add(new DeleteHistoryTrace() {ShapeType=shapeType, Date = date});
                        }
                    }
                }
                // One save persists either the global date or the updated per-type list.
                DataManager.AppData.SaveContext(context);
            }
            catch // On prend pas en compte les erreurs.
            {
            }

            if (!transparent)
            {
                // Success is reported only when notifeFinish is set; otherwise the closing event
                // carries state None.
                RaiseSynchroEvent(0, "", "", notifeFinish?SynchroEventArgs.EState.Success : SynchroEventArgs.EState.None, false, true);
            }
        }

        /// <summary>
        /// Adds the shape type to _downloadedShapeTypes; RecupererDocumentFichier calls it first,
        /// including in its nested call for documents.
        /// </summary>
        private void RecensementShapetypesSynchro(string shapeType)
        {
            _downloadedShapeTypes.Add(shapeType);
        }

        /// <summary>
        /// Récupère le dernier état en date de tous les fichiers liés aux objets qui sont dans ids : vis synchro_doc dans syncConfig.
        /// </summary>
        /// <param name="shapeType">Type des documents parents.</param>
        /// <param name="ids">Identifiants des parents. Optionnel.</param>
        /// <param name="lastSyncEntity">Date de mise à jour.</param>
        /// <param name="downloadPriority"></param>
        public void RecupererDocumentFichier(string shapeType, List<string> ids, DateTime? lastSyncEntity = null,
            int? downloadPriority=null)
        {
            RecensementShapetypesSynchro(shapeType);

            // Si la synchro est complète, on n'affiche pas le message d'information.
            if (!lastSyncEntity.HasValue || lastSyncEntity.Value == DateTime.MinValue)
            {
                // The progress message appears only on a full sync, when no date or MinValue is
                // passed.
                RaiseSynchroEvent(0, StringExtensions.UpperFirstChar(Cultures.Trad.synchro_doc), "", SynchroEventArgs.EState.OnGoing, true);
            }

            // The relations gathered here drive the file and document queries further down.
            List<DomainObject> rels = new List<DomainObject>();
            Filtre fichierDocFilter = new Filtre("RelDocumentFichier");
            fichierDocFilter.AddFiltreAttribute("Shapetype", shapeType);
            int chunkSize = 500;
            int i = 0;
            int currentElementNb = 0;

            // With no ids, every relation of the shape type is loaded through GetObjects using
            // lastSyncEntity, and no sync trail is written.
            if (ids == null)
            {
                rels = DomainObject.FromModels<DomainObject>(fichierDocFilter.ShapeType,
                    GetObjects(fichierDocFilter, true, lastSyncEntity));
            }
            else
            {
                // On limite la requête à 'chunkSize' relation à la fois.
                do
                {
                    // Example with 1200 ids: passes start at 0, 500 and 1000 and take 500, 500 and
                    // 200 ids; after the third pass 1500 is not below 1200, so the loop ends.
                    currentElementNb = i * chunkSize;

                    // Ids are joined with "!|" and a final "!" is appended, so one id "A" gives
                    // "A!" and two ids give "A!|B!".
                    string idToAdd = String.Join("!|",
                        ids.GetRange(i * chunkSize, chunkSize > (ids.Count - currentElementNb) ? (ids.Count - currentElementNb) : chunkSize)) +
                        "!";
                    i++;
                    // An empty id list yields just "!", of length 1, so no query is sent; the loop
                    // condition 500 < 0 then ends the loop after one pass.
                    if (idToAdd.Length > 1)
                    {
                        fichierDocFilter.AddFiltreAttribute("Identifiant", idToAdd);

                        // When this setting equals "JAMAIS", an extra Fichier criterion with "()"
                        // is added to each chunk's query.
                        if (ConfigurationManagerAccess.Manager.GetValue("synchro.fichier.recuperation", "") == "JAMAIS")
                        {
                            fichierDocFilter.AddFiltreAttribute("Fichier", "()");
                        }

                        rels.AddRange(DataManager.Online.GetObjects(fichierDocFilter, 0));
                    }
                } while (i * chunkSize < ids.Count);

                // One Document sync trail is written for each parent id, whether or not any
                // relation came back for it.
                foreach (string id in ids)
                    SQLLocalManager.AppendSyncTrail(shapeType, id, ESyncTrailName.Document.ToString());
            }

            // All relations are appended offline in one call before their files and documents are
            // fetched.
            DataManager.Offline.Append("RelDocumentFichier", rels);

            // The counters are reset because the same chunking loop runs again, this time over
            // file ids.
            chunkSize = 500;
            i = 0;
            currentElementNb = 0;

            // Récupérer les fichiers pour les relations précédentes.
            List<string> fichiersIds =
                (from rel in rels where ((RelDocumentFichier)rel).VuEnDeporte && !string.IsNullOrEmpty(((RelDocumentFichier)rel).FichierId) select ((RelDocumentFichier) rel).FichierId)
                .ToList();
            // File ids come only from relations flagged VuEnDeporte with a non-empty FichierId;
            // every element of rels is cast to RelDocumentFichier.
            List<DomainObject> fichiersReceived = new List<DomainObject>();

            do
            {
                currentElementNb = i * chunkSize;

                string idToAdd = String.Join("!|",
                    fichiersIds.GetRange(i * chunkSize, chunkSize > (fichiersIds.Count - currentElementNb) ? (fichiersIds.Count - currentElementNb) : chunkSize)) +
                    "!";
                ;
                i++;

                if (idToAdd.Length > 1)
                {
                    // A new filter is built for each chunk, so chunks share no criteria.
                    Filtre fichierFilter = new Filtre("Fichier");
                    fichierFilter.AddFiltreAttribute("IdentifiantId", idToAdd);
                    fichiersReceived.AddRange(DataManager.Online.GetObjects(fichierFilter, 0));
                }

            } while (i * chunkSize < fichiersIds.Count);

            DataManager.Offline.Append("Fichier", fichiersReceived);

            chunkSize = 500;
            i = 0;
            currentElementNb = 0;

            // Récupérer les docs pour les relations précédentes.
            List<string> undocsIds =
                (from rel in rels where !string.IsNullOrEmpty(((RelDocumentFichier)rel).DocumentId) select ((RelDocumentFichier) rel).DocumentId)
                .ToList();
            // Document ids come from every relation with a DocumentId, without the VuEnDeporte
            // condition applied to files.
            List<DomainObject> undocsReceived = new List<DomainObject>();

            do
            {

                currentElementNb = i * chunkSize;

                string idToAdd = String.Join("!|",
                                    undocsIds.GetRange(i * chunkSize,
                                    chunkSize > (undocsIds.Count - currentElementNb) ? (undocsIds.Count - currentElementNb) : chunkSize)) + "!";
                ;
                i++;

                if (idToAdd.Length > 1)
                {
                    Filtre undocFilter = new Filtre("Document");
                    undocFilter.AddFiltreAttribute("IdentifiantId", idToAdd);
                    undocsReceived.AddRange(DataManager.Online.GetObjects(undocFilter, 0));
                }
            } while (i * chunkSize < undocsIds.Count);

            DataManager.Offline.Append("Document", undocsReceived);

            // Si d'autres docs sont liées, on les resynchro.
            if (shapeType != ZenriVan.Data.ShapeType.DOCUMENT.ToString() && undocsIds.Count>0 && ids != null)
            {
                // The nesting goes at most one level deep, because the nested call uses the
                // DOCUMENT shape type and fails the first condition; it runs only when ids were
                // supplied. No downloadPriority is passed, so the nested call looks up the
                // DOCUMENT entry in DownloadPriority.
                RecupererDocumentFichier(ZenriVan.Data.ShapeType.DOCUMENT.ToString(), undocsIds, lastSyncEntity);
            }

            // Mettre à jour le manager de fichiers.
            var fichiers = fichiersReceived.Cast<Fichier>().Where(fichier => fichier.EnBase).ToList();
            // Only received files whose EnBase is set are registered for download.
            if (fichiers.Count > 0)
            {
                // An explicit priority wins; otherwise the DownloadPriority entry whose key equals
                // the shape type is used, the last one if several match.
                if(downloadPriority is null)
                {
                    // On cherche dans la conf si la priorité de récupération a été configurée
                    foreach (KeyValuePair<string, int> item in DownloadPriority)
                    {
                        if (shapeType.Equals(item.Key))
                        {
                            downloadPriority = item.Value;
                        }
                    }
                }

                // Each file is recorded with its id, EnBase, modification date, the name built by
                // GetDocumentFilename and the priority, or -1 when none was found; the context is
                // saved once after the loop.
                ModelContextState contextState = DataManager.AppData.LoadContext();
                foreach (Fichier doc in fichiers)
                {
                    // On enregistre le nom de fichier selon ce qui est prévu par la synchronisation.
                    contextState.AddRemoteFile(doc.Id, doc.EnBase, doc.DateModif,
                        tools.EvrenixUtils.GetDocumentFilename(doc, false), downloadPriority is null ? -1 : (int) downloadPriority);
                }
                DataManager.AppData.SaveContext(contextState);
            }
        }

        /// <summary>
        /// Checks an intervention's technical nature, maintenance type and maintenance subtype
        /// codes against three settings in turn. An empty setting sets no condition, so with all
        /// three empty the result is true. For a non-empty setting, a missing reference passes only
        /// if the setting contains "()", and a present code must satisfy Tools.Match. Once a check
        /// fails, the later ones are skipped and false is returned.
        /// </summary>
        private static bool ITVAvecPuits(Intervention intervention)
        {
            bool condition = true;
            string natureTechniqueSourceConf = ConfigurationManagerAccess.Manager.GetValue("synchro.parc.natureSourcePuitsITV", "");
            string typeMaintenanceConf = ConfigurationManagerAccess.Manager.GetValue("synchro.parc.typePuitsITV", "");
            string sousTypeMaintenanceConf = ConfigurationManagerAccess.Manager.GetValue("synchro.parc.sousTypeSourcePuitsITV", "");

            if (condition && !string.IsNullOrEmpty(natureTechniqueSourceConf))
            {
                if (intervention.NatureTechnique == null)
                {
                    condition = natureTechniqueSourceConf.Contains("()");
                }
                else
                {
                    condition = Tools.Match(intervention.NatureTechnique.Code, natureTechniqueSourceConf);
                }
            }

            if (condition && !string.IsNullOrEmpty(typeMaintenanceConf))
            {
                if (intervention.TypeMaintenance == null)
                {
                    condition = typeMaintenanceConf.Contains("()");
                }
                else
                {
                    condition = Tools.Match(intervention.TypeMaintenance.Code, typeMaintenanceConf);
                }
            }
            if (condition && !string.IsNullOrEmpty(sousTypeMaintenanceConf))
            {
                if (intervention.SousTypeMaintenance == null)
                {
                    condition = sousTypeMaintenanceConf.Contains("()");
                }
                else
                {
                    condition = Tools.Match(intervention.SousTypeMaintenance.Code, sousTypeMaintenanceConf);
                }
            }
            return condition;
        }

        /// <summary>
        /// From LOD_BO_SYNC_PANIER_HISTO_RENAMED_VERSION on, the basket depends on a boolean
        /// setting that defaults to true; on older servers it is enabled when the configured count
        /// is above zero.
        /// </summary>
        public static bool IsSyncPanierAllow()
        {
            if (EvrenixServices.VersionEvrenix >= LOD_BO_SYNC_PANIER_HISTO_RENAMED_VERSION)
            {
                return ConfigurationManagerAccess.Manager.GetBoolValue("synchro.parc.puitsITV.actif", true);
            }
            return ConfigurationManagerAccess.Manager.GetIntValue("synchro.parc.nbPuitsITV") > 0;
        }

        /// <summary>
        /// Same rule as IsSyncPanierAllow, read from the history settings.
        /// </summary>
        public static bool IsSyncHistoriqueAllow()
        {
            if (EvrenixServices.VersionEvrenix >= LOD_BO_SYNC_PANIER_HISTO_RENAMED_VERSION)
            {
                return ConfigurationManagerAccess.Manager.GetBoolValue("synchro.parc.historiqueITV.actif", true);
            }
            return ConfigurationManagerAccess.Manager.GetIntValue("synchro.parc.nbHistoriqueITV") > 0;
        }

        private void RecupererPanierEtHistorique(List<string> idITVRecupComplete, List<string> idITVRecupPanier, List<Filtre> filtres)
        {
            // Interventions are read from the offline store, so the ids in idITVRecupPanier must
            // already have been downloaded.
            var puitsITVOffline = DataManager.Offline.GetObjectsById<Intervention>("Intervention", idITVRecupPanier);
            var linkedEntry = from x in puitsITVOffline
                              select x.Mere == null ? x : x.Mere;

            // Each intervention is replaced by its Mere when it has one, so the sites come from
            // parent interventions; linkedEntry is a deferred query evaluated again for each use.
            // Basket sites are limited to interventions passing ITVAvecPuits, while history uses
            // every site, and Distinct keeps a site from being queried twice.
            if (IsSyncPanierAllow()) RecupererPanier(linkedEntry.Where(x => ITVAvecPuits(x)).Select(m => m.CodeParc).Distinct(), idITVRecupComplete, filtres);

            if (IsSyncHistoriqueAllow()) RecupererHistorique(linkedEntry.Select(x => x.CodeParc).Distinct(), idITVRecupComplete, filtres);
        }

        /// <summary>
        /// Null arguments are replaced by empty lists; a null idITVRecupComplete then collects ids
        /// in a local list that the caller does not see.
        /// </summary>
        public void RecupererPanier(IEnumerable<string> codeSitesPuits, List<string> idITVRecupComplete, List<Filtre> filtres = null)
        {
            if (codeSitesPuits == null)
                codeSitesPuits = new List<string>();
            if (idITVRecupComplete == null)
                idITVRecupComplete = new List<string>();
            List<DomainObject> itvs = new List<DomainObject>();
            RaiseSynchroEvent(0, StringExtensions.UpperFirstChar(Cultures.Trad.synchro_panier), "",
                SynchroEventArgs.EState.OnGoing, true);

            foreach (string codeSite in codeSitesPuits)
            {
                Filtre filtrePanier = ParcFactory.Factory.ConstruireFiltrePanier(null, codeSite);
                // At or below this version the row count comes from synchro.parc.nbPuitsITV; above
                // it the count is fixed at 10.
                if (EvrenixServices.VersionEvrenix <= LOD_BO_SYNC_PANIER_HISTO_RENAMED_VERSION)
                {
                    int nbPuitITV = ConfigurationManagerAccess.Manager.GetIntValue("synchro.parc.nbPuitsITV");
                    filtrePanier.NumRow = (nbPuitITV);
                }
                else {
                    filtrePanier.NumRow = 10;
                }

                var results = DataManager.Online.GetObjects(filtrePanier, 0);
                itvs.AddRange(results);
                // Each result id is added to idITVRecupComplete unless already present, so sites
                // that share interventions do not duplicate ids.
                results.ForEach(m => { if (!idITVRecupComplete.Contains(m.Id)) idITVRecupComplete.Add(m.Id); });
                // The filter is saved with its result ids and, when a list was given, handed back
                // to the caller through filtres.
                filtrePanier.SetResults(results.Select(p => p.Id).ToList());
                DataManager.AppData.SaveFiltre(filtrePanier);
                filtres?.Add(filtrePanier);
                SQLLocalManager.AppendSyncTrail(ZenriVan.Data.ShapeType.ELEMENTPARC.ToString(), codeSite, ESyncTrailName.Panier.ToString());
            }

            // All sites' interventions are appended in one call after the loop, so an exception
            // inside the loop leaves none of them offline.
            DataManager.Offline.Append(ZenriVan.Data.ShapeType.INTERVENTION.ToString(), itvs);
        }

        /// <summary>
        /// Follows RecupererPanier for history interventions, with the same handling of ids,
        /// filters and sync trails; codesParcs is enumerated without a null check.
        /// </summary>
        public void RecupererHistorique(IEnumerable<string> codesParcs, List<string> idITVRecupComplete, List<Filtre> filtres = null)
        {
            List<DomainObject> itvs = new List<DomainObject>();
            RaiseSynchroEvent(0, StringExtensions.UpperFirstChar(Cultures.Trad.synchro_historique), "",
                SynchroEventArgs.EState.OnGoing, true);
            if (idITVRecupComplete == null)
                idITVRecupComplete = new List<string>();

            foreach (string codeSite in codesParcs)
            {
                Filtre filtre = ParcFactory.Factory.ConstruireFiltreHistorique(null, codeSite);
                // Row count rule as for the basket: the configured count up to this version, 10
                // above it. The history's own count setting is used here.
                if (EvrenixServices.VersionEvrenix <= LOD_BO_SYNC_PANIER_HISTO_RENAMED_VERSION)
                {
                    int nbPuitITV = ConfigurationManagerAccess.Manager.GetIntValue("synchro.parc.nbHistoriqueITV");
                    filtre.NumRow = (nbPuitITV);
                }
                else
                {
                    filtre.NumRow = 10;
                }

                var results = DataManager.Online.GetObjects(filtre, 0);
                itvs.AddRange(results);
                results.ForEach(m => { if (!idITVRecupComplete.Contains(m.Id)) idITVRecupComplete.Add(m.Id); });
                filtre.SetResults(results.Select(p => p.Id).ToList());
                DataManager.AppData.SaveFiltre(filtre);
                if (filtres != null)
                    filtres.Add(filtre);
                SQLLocalManager.AppendSyncTrail(ZenriVan.Data.ShapeType.ELEMENTPARC.ToString(), codeSite, ESyncTrailName.Historique.ToString());
            }

            DataManager.Offline.Append(ZenriVan.Data.ShapeType.INTERVENTION.ToString(), itvs);
        }
        /// <summary>
        /// Récupérer les puits de la DI.
        /// </summary>
        public void RecupererPanierDI(DemandeIntervention di)
        {
            // A null request is ignored.
            if (di == null)
                return;

            // The filter from DemandeInterventionFactory is limited to 10 rows before it is handed
            // to SyncInterventions.
            Filtre filtre = DemandeInterventionFactory.Factory.FiltreIntervention;
            filtre.NumRow = 10;

            // On fait une synchro du puits de la DI.
            SyncInterventions(filtre, true, true, true);
        }
    }
}
