/*
 * Holds one user's client-side synchronization state as a single serializable object: local
 * preferences, synchronization dates and results, per-type traces, the list of server files to
 * fetch, per-element sync states and time-stamped actions and states. Most collections start
 * empty, but the methods that touch RemoteFiles or ElementsSyncState first recreate the list if it
 * is null. RemoteFiles is changed through UpdateRemoteFile and AddRemoteFile, both matching
 * entries by FileId. ElementsSyncState is changed through AddElementSyncState and read through
 * GetElementSyncState, both keyed on the pair of shape type and element id.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Runtime.Serialization;

namespace data
{
 /// <summary>
 /// Serializác par Xml
 /// </summary>
    [Serializable, DataContract]
    public class ModelContextState : ModelBase
    {
        [DataMember]
        public LocalPreference LocalPreference { get; set; } = new LocalPreference();

        [DataMember]
        public string[] MesMagasins { get; set; } = new string[0];
        [DataMember]
        [Obsolete]
        public List<bool> JourneesValidees { get; private set; } = new List<bool>();

        [DataMember]
        public List<DeleteHistoryTrace> DeleteHistoryTraces { get; set; } = new List<DeleteHistoryTrace>();

        /// <summary>
        /// Traces per shape type; Running tells whether the update for that type is still in
        /// progress.
        /// </summary>
        [DataMember]
        public List<UpdateTrace> DateTraces { get; set; } = new List<UpdateTrace>();
        [DataMember]
        public DateTime LastSynchroDate { get; set; }

        [DataMember]
        public DateTime DateSynchro { get; set; }

        [DataMember]
        public DateTime DateSynchroComplete { get; set; }

        [DataMember]
        public List<InfosAction> Actions { get; private set; } = new List<InfosAction>();

        /// <summary>
        ///  Liste des fichiers trouvés sur le serveur concernés par cet utilisateur
        /// </summary>
        [DataMember]
        public List<RemoteFile> RemoteFiles { get; private set; } = new List<RemoteFile>();

        /// <summary>
        /// Liste des états d'une intervention
        /// </summary>
        [DataMember]
        public List<InfosEtat> Etats { get; private set; } = new List<InfosEtat>();

        [DataMember]
        [Obsolete]
        public List<InfosEnvoi> Envois { get; private set; } = new List<InfosEnvoi>();

        [DataMember]
        /// <summary>
        /// Liste des éléments de contenus récupués
        /// </summary>
        public List<InfosContent> Contents { get; private set; } = new List<InfosContent>();
        [DataMember]
        /// <summary>
        /// Encode les shéma syndicatuin des élément
        /// </summary>
        public List<ElementSyncState> ElementsSyncState { get; private set; } = new List<ElementSyncState>();
        /// <summary>
        /// Paired with DeleteHistoryTraces, which records a date for each shape type.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Date du dernier suppression historique local
        /// </summary>
        public DateTime LastDeleteHistoryTrace { get; set; }
        [DataMember]
        /// <summary>
        /// Résultat de la synchronisation
        /// </summary>
        public bool LastSynchroResult { get; set; }
        [DataMember]
        /// <summary>
        /// Message d'information de la synchronisation
        /// </summary>
        public string LastSynchroMessage { get; set; }
        /// <summary>
        /// Keeps one entry per FileId. When a match exists, it copies Downloaded, DateDownloaded,
        /// ContentSize, Priority and FileName onto it, so that entry keeps its own DateInvoked.
        /// When there is no match, the passed object itself is added to the list rather than a copy
        /// of it.
        /// </summary>
        public void UpdateRemoteFile(RemoteFile file)
        {
            if (RemoteFiles == null)
            {
                RemoteFiles = new List<RemoteFile>();
            }
            var rf = RemoteFiles.Find(x => x.FileId == file.FileId);
            if (rf != null)
            {
                rf.Downloaded = file.Downloaded;
                rf.DateDownloaded = file.DateDownloaded;
                rf.ContentSize = file.ContentSize;
                rf.Priority = file.Priority;
                rf.FileName = file.FileName;
            }
            else
            {
                RemoteFiles.Add(file);
            }
        }
        /// <summary>
        /// Sync progress of one element, identified by the pair ElementShapeType and ElementId.
        /// </summary>
        [Serializable]
        public class ElementSyncState
        {
            /// <summary>
            /// None is the default value and is what GetElementSyncState reports for an unknown
            /// element; AddElementSyncState never stores Partial.
            /// </summary>
            public enum ESyncState
            {
                None,
                Partial,
                Complete,
                Error,
                Simple,
                WithChildsOrParents,
                Failed
            }
            public ESyncState SyncState { get; set; }
            /// <summary>
            /// Type d'élément, défini le schéma en base
            /// </summary>
            public string ElementShapeType { get; set; }
            /// <summary>
            /// Identifiant de forme liée à cet état
            /// </summary>
            public string ElementId { get; set; }
            public DateTime Date { get; set; }
        }
        /// <summary>
        /// Registers a file the user needs, or flags an existing entry again for download. A file
        /// already marked as downloaded is left unchanged in two cases. When enBase is false, it is
        /// left alone if its download date falls on today or later. When enBase is true, it is left
        /// alone if it was downloaded at or after dateModif.
        /// </summary>
        public void AddRemoteFile(string fileId, bool enBase, DateTime dateModif, string fileName, int priority = 0, bool downloaded = false)
        {
            if (RemoteFiles == null)
            {
                RemoteFiles = new List<RemoteFile>();
            }
            var rf = RemoteFiles.Find(x => x.FileId == fileId);
            if (rf != null)
            {
                if (rf.Downloaded)
                {
                    if (!enBase)
                    {
                        if (rf.DateDownloaded.Date >= DateTime.Today)
                        {
                            return;
                        }
                    }
                    if (enBase)
                    {
                        // Example: downloaded at 10:00 and modified at 11:00, so the check fails
                        // and the entry is flagged again below.
                        if (rf.DateDownloaded >= dateModif)
                        {
                            return;
                        }
                    }
                }
                // Priority only rises: an existing 2 stays 2 when 1 is passed and becomes 5 when 5
                // is passed.
                if (priority > rf.Priority)
                {
                    rf.Priority = priority;
                }
                // Overwritten with the argument, which defaults to false, so a call without it
                // marks the file as still to download; fileName is not applied to an existing
                // entry.
                rf.Downloaded = downloaded;
                rf.DateInvoked = DateTime.Now;
            }
            else
            {
                // DateDownloaded is left at its default until UpdateRemoteFile copies in a value.
                RemoteFiles.Add(new RemoteFile { FileId = fileId, FileName = fileName, Priority = priority, Downloaded = downloaded, DateInvoked = DateTime.Now });
            }
        }
        /// <summary>
        /// Partial deletes every entry for the pair instead of storing it, so a later
        /// GetElementSyncState reports None. Any other state updates the existing entry or adds
        /// one. Its date is the given value, or the current time when none is passed.
        /// </summary>
        public void AddElementSyncState(string shapeType, string id, ElementSyncState.ESyncState syncState, DateTime? date = null)
        {
            if (ElementsSyncState == null)
            {
                ElementsSyncState = new List<ElementSyncState>();
            }
            if (syncState == ElementSyncState.ESyncState.Partial)
            {
                //A supprimer
                ElementsSyncState.RemoveAll(arg=>arg.ElementShapeType==shapeType && arg.ElementId==id);
            }
            else
            {
                var ess = ElementsSyncState.FirstOrDefault(arg => arg.ElementShapeType == shapeType && arg.ElementId == id);
                if (ess == null)
                {
                    ess = new ElementSyncState { ElementShapeType = shapeType, ElementId = id };
                    ElementsSyncState.Add(ess);
                }
                ess.SyncState = syncState;
                ess.Date = date != null ? date.Value : DateTime.Now;
            }
        }
        /// <summary>
        /// Returns the stored entry itself, so changing it changes the list. For an unknown pair it
        /// returns a new detached entry with None and DateTime.MinValue, and that entry is not
        /// added to the list.
        /// </summary>
        public ElementSyncState GetElementSyncState(string shapeType, string id)
        {
            if (ElementsSyncState == null)
            {
                ElementsSyncState = new List<ElementSyncState>();
            }
            var ess = ElementsSyncState.FirstOrDefault(arg => arg.ElementShapeType == shapeType && arg.ElementId == id);
            if (ess == null)
            {
                ess = new ElementSyncState { ElementId = id, ElementShapeType = shapeType, Date = DateTime.MinValue, SyncState = ElementSyncState.ESyncState.None };
            }
            return ess;
        }
        [Serializable]
        public class InfosAction
        {
            [DataMember]
            public string Action { get; set; }
            [DataMember]
            public DateTime Date { get; set; }
            /// <summary>
            /// Static fields belong to the type and are not serialized with each instance.
            /// </summary>
            public static string ACTION_LOG = "LOG";
        }
        [Serializable]
        public class DeleteHistoryTrace
        {
            [DataMember]
            public string ShapeType { get; set; }
            [DataMember]
            public DateTime Date { get; set; }
        }
        [Serializable]
        public class UpdateTrace
        {
            [DataMember]
            public string ShapeType { get; set; }
            [DataMember]
            public DateTime Date { get; set; }
            [DataMember]
            public bool Running { get; set; }
            
        }
        [Serializable]
        public class InfosContent

        {
            [DataMember]
            public DateTime Date { get; set; }
            [DataMember]
            public string ContentId { get; set; }
            [DataMember]
            public string File { get; set; }
        }
        [Serializable]
        public class InfosEnvoi
        {
            [DataMember]
            public string Intervention { get; set; }
            [DataMember]
            public string Devis { get; set; }
            [DataMember]
            public DateTime Date { get; set; }
            [DataMember]
            public EPulledState Etat { get; set; }
            /// <summary>
            /// None is the default value of Etat on a new InfosEnvoi.
            /// </summary>
            public enum EPulledState { None, Local, Server }
        }
        [Serializable]
        public class InfosEtat
        {
            [DataMember]
            public string Action { get; set; }
            /// <summary>
            /// These static strings are shared by the type and are not part of each instance's
            /// serialized data.
            /// </summary>
            public static string ACTION_VALIDATION = "VALIDATION_JOURNEE";
            public static string ACTION_DEJEUNER = "DEJEUNER";
            public static string ACTION_PAUSE = "PAUSE";
            public static string ACTION_DIAGNOSTIQUE = "DIAGNOSTIQUE";
            [DataMember]
            public string Intervention { get; set; }
            [DataMember]
            public DateTime Debut { get; set; }
            [DataMember]
            public DateTime Fin { get; set; }
        }
    }
}
