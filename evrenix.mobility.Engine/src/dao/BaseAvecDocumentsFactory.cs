/*
 * Manages the files attached to an entity of type T, such as documents, photos and signatures, as
 * RelDocumentFichier records in the offline store, with a copy of each file kept in the update
 * directory. LoadDocuments first pulls the entity's documents from the server when that is needed,
 * then fills DocumentsData from local records. The adding methods set Persistent and PersistentId,
 * which clears the cached filter and list through ResetPersistent, and most of them then reload
 * the list. They copy the file, save the record, and may start a background sync. RenameDocument
 * handles server-stored files and locally created ones differently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using service;
using data;
using core;
using tools;
using static engine.Sync;
using static data.Enums;
using engine;
using SQLite;
using System.IO;
using evrenix.mobility.UIKit;
using evrenix.mobility.UIKit.Dialogs;
using evrenix.mobility.Engine.Cultures;

namespace dao {
    /// <summary>
    /// Document state is cached for one entity at a time and depends on ResetPersistent clearing it
    /// whenever the target entity changes.
    /// </summary>
    public abstract class BaseAvecDocumentsFactory<T>: BaseEntityFactory<T> where T : DomainObject {
        /// <summary>
        /// RenameDocument looks for this operation name in pending save states so it can rewrite
        /// the operation's "nomFichier" parameter.
        /// </summary>
        public static readonly string OP_ENREGISTRER = "operation.RelDocumentFichier.enregistrer";
        /// <summary>
        /// Oldest server version that allows renaming; RenameDocument throws when IsServerCanRename
        /// is false.
        /// </summary>
        public static readonly Version MIN_VERSION_RENOMMER = new Version(4, 50, 8127);

        /// <summary>
        /// Null until LoadDocuments runs and again after a reset; the adding methods append to it
        /// only when it is not null.
        /// </summary>
        private List<DomainObject> documentsData;
        private Filtre filtreDocuments = null;

        /// <summary>
        /// Version compares each component in turn, so 4.50.8126 gives false and 4.51.0 gives true.
        /// </summary>
        public static bool IsServerCanRename { get => EvrenixServices.VersionEvrenix >= MIN_VERSION_RENOMMER; }
        /// <summary>
        /// The base class calls this when Persistent or PersistentId changes, so a filter built
        /// with the old id and the old entity's list are not reused.
        /// </summary>
        protected override void ResetPersistent() {
            filtreDocuments = null;
            documentsData = null;
        }

        /// <summary>
        /// Built on first access and then cached, so it holds the PersistentId from that moment. It
        /// matches records that are VuEnDeporte, belong to this ShapeType, and whose Identifiant
        /// equals the id followed by "!". For example, id "42" gives the value "42!".
        /// </summary>
        public Filtre FiltreDocuments {
            get {
                if (filtreDocuments == null) {
                    filtreDocuments = new Filtre("RelDocumentFichier");
                    filtreDocuments.AddFiltreAttribute("VuEnDeporte", null, true);
                    filtreDocuments.AddFiltreAttribute("Shapetype", null, ShapeType);
                    filtreDocuments.AddFiltreAttribute("Identifiant", null, PersistentId + "!");
                }
                return filtreDocuments;
            }
        }

        public List<DomainObject> DocumentsData {
            get { return documentsData; }
        }

        /// <summary>
        /// Always replaces the list, and returns true only if at least one record ends up in it.
        /// </summary>
        public bool LoadDocuments() {
            documentsData = new List<DomainObject>();

            //Charger les 'données' qui sont des documents binaires déportés en photos, signature
            //Vérifier s'il existe des documents déportés non entièrement synchronisé
            if ((OnLine || (EvrenixServices.CanConnect && SQLLocalManager.IsExpiredSyncTrail(60, ShapeType, PersistentId, ESyncTrailName.Document.ToString())))) {
                // Reaching here needs OnLine, which GetDataSource sets, or a connection plus an
                // expired document sync trail for this entity (checked with 60). After the fetch,
                // the trail is appended so that later loads skip the server until it expires
                // again.
                Engine.RecupererDocumentFichier(ShapeType, new[] { PersistentId }.ToList());

                // Deletion history is synced only for RelDocumentFichier, and a Complete event is
                // raised so that listeners see the end of this partial sync.
                Engine.SyncDeleteHistoryTrace(false, true, null, new[] { "RelDocumentFichier" });
                Engine.RaiseSynchroEvent(-1, string.Empty, string.Empty, engine.SynchroEventArgs.EState.Complete);

                SQLLocalManager.AppendSyncTrail(ShapeType, PersistentId, ESyncTrailName.Document.ToString());
            }

            // A record linked to a Document with an empty Url is replaced by the records attached
            // to that Document. Any other record is kept as it is.
            foreach (RelDocumentFichier aDoc in DataManager.Offline.GetObjects<RelDocumentFichier>(FiltreDocuments)) {
                if ((aDoc.Document != null && string.IsNullOrEmpty(aDoc.Document.Url))) {
                    //Le document est en liaison avec un 'Document' qui n'a pas le champ URL rempli, il faut aller chercher le fichier sur le serveur
                    if (OnLine) {
                        // Fetching the Document's files first lets the query below find them
                        // locally.
                        Engine.RecupererDocumentFichier("Document", new[] { aDoc.DocumentId }.ToList());
                    }

                    // Mirrors FiltreDocuments but targets the "Document" shape type and the linked
                    // document's id.
                    Filtre filtre = new Filtre("RelDocumentFichier");
                    filtre.AddFiltreAttribute("Shapetype", null, "Document"); //On ne recupère que ceux des 'Document'
                    filtre.AddFiltreAttribute("VuEnDeporte", null, true);
                    filtre.AddFiltreAttribute("Identifiant", null, aDoc.DocumentId + "!");
                    foreach (RelDocumentFichier doc in DataManager.Offline.GetObjects<RelDocumentFichier>(filtre)) {
                        // A child whose own Document has an empty Url is dropped, not expanded, so
                        // expansion goes only one level deep.
                        if (doc.Document == null || !string.IsNullOrEmpty(doc.Document.Url)) {
                            documentsData.Add(doc);
                        }
                    }
                } else {
                    documentsData.Add(aDoc);
                }
            }

            return documentsData.Count > 0;
        }

        /// <summary>
        /// Returns false, and changes nothing on disk, when the path is empty or the file is
        /// missing; otherwise returns true.
        /// </summary>
        public async Task<bool> AjouterDocument(T itv, string file, string note = "", string documentName = "", RelDocumentFichier fromGamme = null, bool avoidBgSync = false) {
            Persistent = itv;
            PersistentId = itv.GetUniqueId();

            if (!string.IsNullOrEmpty(file) && Tools.File.Exists(file)) {
                if (fromGamme != null) {
                    // Copies the source into the update directory under the template's Fichier
                    // name, or "(1)" plus its NomFichier. From here on that copy is the file and
                    // its name is the default document name.
                    string duplicateFile = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, fromGamme.Fichier?.Nom ?? ("(1)" + fromGamme.NomFichier));
                    Tools.File.WriteAllBytes(duplicateFile, Tools.File.ReadAllBytes(file));
                    file = duplicateFile;
                }

                string fileName = Tools.Path.GetFileName(file);

                RelDocumentFichier rel = null;

                //Vérifier que le fichier n'est pas déjà référencé
                LoadDocuments();
                // A record whose NomFichierLocal or Fichier.Nom equals the file name is reused and
                // updated, so adding "a.pdf" twice does not create a second record.
                if (DocumentsData != null) {
                    foreach (RelDocumentFichier relDocumentFichier in DocumentsData) {
                        if ((relDocumentFichier.NomFichierLocal == fileName) || ((relDocumentFichier.Fichier != null) && (relDocumentFichier.Fichier.Nom == fileName))) {
                            rel = relDocumentFichier;
                            break;
                        }
                    }
                }

                // A new record is tied to the entity through Shapetype and the unique id, as
                // FiltreDocuments expects.
                if (rel == null) {
                    rel = DomainObjectFactory.NewObject<RelDocumentFichier>();
                    rel.Shapetype = ShapeType;
                    rel.Identifiant = itv.GetUniqueId();
                    rel.Persistent = itv;
                }
                // NomFichierLocal follows NomFichier, so documentName also becomes the name of the
                // copy in the update directory.
                rel.NomFichier = string.IsNullOrEmpty(documentName) ? Tools.Path.GetFileName(fileName) : documentName;
                rel.NomFichierLocal = rel.NomFichier;
                rel.VuEnDeporte = true;
                rel.Note = note;
                if (DocumentsData != null) {
                    DocumentsData.Add(rel);
                }
                // The copy replaces any file with that name, and is skipped when the source
                // already is that path, so the source is never deleted before being read.
                string toFileUpdate = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, rel.NomFichierLocal);
                if (toFileUpdate != file) {
                    if (Tools.File.Exists(toFileUpdate)) {
                        Tools.File.Delete(toFileUpdate);
                    }
                    Tools.File.WriteAllBytes(toFileUpdate, Tools.File.ReadAllBytes(file));
                }
                // Clearing ToDelete brings back a reused record that had been marked for deletion.
                rel.ToDelete = false;
                DataManager.Offline.Save(rel);

                // A background sync runs only when it is not suppressed, a connection is possible,
                // and the server build is 8215 or higher; it is awaited on the thread pool.
                if (!avoidBgSync && EvrenixServices.CanConnect) if (EvrenixServices.VersionEvrenix.Build >= 8215) await Task.Run(() => { EvrenixServices.Execute(null, false, true, true); });
                Toast.Show(Toast.EBadge.S, Trad.document_ajoute.UpperFirstChar());
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates a new record for the entity that copies Note, Tag, State and the Fichier and
        /// Document references of an existing record. No file is copied and Persistent is not
        /// changed. It throws ArgumentNullException naming the first null argument and returns the
        /// result of Save; a sync is attempted only when the save succeeds.
        /// </summary>
        public async Task<bool> AjouterDocument(T entity, RelDocumentFichier fileToBeAdded) {
            if (entity == null || fileToBeAdded == null) throw new ArgumentNullException(entity == null ? "entity" : "fileToBeAdded");
            RelDocumentFichier rel = DomainObjectFactory.NewObject<RelDocumentFichier>();
            rel.Shapetype = entity.ShapeType;
            rel.Identifiant = entity.GetUniqueId();
            rel.Persistent = entity;
            rel.Note = fileToBeAdded.Note;
            rel.VuEnDeporte = true;
            rel.ToDelete = false;
            rel.Fichier = fileToBeAdded.Fichier;
            rel.Document = fileToBeAdded.Document;
            rel.Tag = fileToBeAdded.Tag;
            rel.State = fileToBeAdded.State; //Bien conserver ce champ lors de la sauvegarde
            if (DocumentsData != null) DocumentsData.Add(rel);
            bool res = DataManager.Offline.Save(rel);
            if (res) {
                if (EvrenixServices.CanConnect) if (EvrenixServices.VersionEvrenix.Build >= 8215) await Task.Run(() => { EvrenixServices.Execute(null, false, true, true); });
            }
            return res;
        }

        /// <summary>
        /// Returns the new record, or null when the path is empty or the file is missing.
        /// </summary>
        public async Task<RelDocumentFichier> AjouterPhoto(T itv, string file, string note = "", bool showMessage = true, bool instantPull = true) {
            if (!string.IsNullOrEmpty(file) && Tools.File.Exists(file)) {
                Persistent = itv;
                PersistentId = itv.GetUniqueId();

                string racine = Tools.GetValideFileName("photo");
                int nbSnapShot = 0;
                LoadDocuments();
                if (DocumentsData != null) {
                    foreach (RelDocumentFichier relDocumentFichier in DocumentsData) {
                        if (((relDocumentFichier.NomFichierLocal != null) && relDocumentFichier.NomFichierLocal.StartsWith(racine)) || ((relDocumentFichier.Fichier != null) && (relDocumentFichier.Fichier.Nom != null) && relDocumentFichier.Fichier.Nom.StartsWith(racine))) {
                            nbSnapShot++;
                        }
                    }
                }
                RelDocumentFichier rel = DomainObjectFactory.NewObject<RelDocumentFichier>();
                rel.Shapetype = ShapeType;
                rel.Identifiant = itv.GetUniqueId();
                rel.Persistent = itv;
                rel.Note = note;

                // The name is a timestamp down to milliseconds plus the source file's extension,
                // so photos taken in different milliseconds get different names.
                rel.NomFichierLocal = string.Format(DateTime.Now.ToString("yyyyMMdd_HHmmss.fff")+ Tools.Path.GetExtension(file));
                rel.NomFichier = rel.NomFichierLocal;
                rel.VuEnDeporte = true;
                if (DocumentsData != null) {
                    DocumentsData.Add(rel);
                }
                string toFileUpdate = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, rel.NomFichierLocal);
                if (toFileUpdate != file) {
                    if (Tools.File.Exists(toFileUpdate)) Tools.File.Delete(toFileUpdate);
                    Tools.File.WriteAllBytes(toFileUpdate, Tools.File.ReadAllBytes(file));
                }
                rel.ToDelete = false;
                DataManager.Offline.Save(rel);
                // instantPull lets a caller save several photos before one later sync.
                if ((EvrenixServices.CanConnect) && instantPull) {
                    if (EvrenixServices.VersionEvrenix.Build >= 8215)
                        await Task.Run(() => { EvrenixServices.Execute(null, false, true, true); });
                }
                // The caller's source file is removed after the copy, so callers must not reuse
                // that path.
                if (Tools.File.Exists(file)) Tools.File.Delete(file);
                if (showMessage) Toast.Show(Toast.EBadge.S, Trad.document_ajoute.UpperFirstChar());

                return rel;
            }
            return null;
        }

        /// <summary>
        /// Writes the encoded signature to a temporary GUID-named .sec file in the base directory,
        /// copies it into the update directory, saves the record, then removes the temporary file.
        /// It does not change Persistent or DocumentsData and starts no sync.
        /// </summary>
        public bool AjouterSignature(T entity, byte[] signature, string signataire = "", DateTime? dateSignature = null) {
            //Sauver le fichier sur le device
            string file = Tools.Path.Combine(AppManagerAccess.Manager.BaseDirectory, Tools.GetValideFileName(Guid.NewGuid().ToString() + ".sec"));
            byte[] crypto = AppManagerAccess.Manager.Encode(signature);//Remarque il faut charger la signature avec le meme encrypt
            Tools.File.WriteAllBytes(file, crypto);

            // The default is the current time; it appears only in the note.
            if (dateSignature == null) {
                dateSignature = DateTime.Now;
            }
            if (!string.IsNullOrEmpty(file) && Tools.File.Exists(file)) {
                RelDocumentFichier f = DomainObjectFactory.NewObject<RelDocumentFichier>();
                f.Shapetype = ShapeType;
                f.Identifiant = entity.GetUniqueId();
                f.Persistent = entity;
                f.VuEnDeporte = true;
                // An entity not yet created uses its unique id and an existing one uses Id. A
                // second signature for the same entity therefore reuses the name and replaces the
                // earlier file in the update directory.
                f.NomFichierLocal = String.Format("signature{0}.sec", entity.ToCreate ? entity.GetUniqueId() : entity.Id);
                f.NomFichier = f.NomFichierLocal;
                // The note is the "Signature", the shape type, the translated number label and the
                // id, then a dashed line holding the signer, if given, and the date.
                f.Note = "Signature " + entity.ShapeType + " " + Trad.num.UpperFirstChar() + entity.GetUniqueId();
                if (!string.IsNullOrEmpty(signataire)) {
                    f.Note += Environment.NewLine + "---- " + signataire + " " + EvrenixUtils.DateToString(dateSignature) + " ----";
                } else {
                    f.Note += Environment.NewLine + "---- " + EvrenixUtils.DateToString(dateSignature) + " ----";
                }
                string toFileUpdate = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, f.NomFichierLocal);
                if (Tools.File.Exists(toFileUpdate)) {
                    Tools.File.Delete(toFileUpdate);
                }
                Tools.File.WriteAllBytes(toFileUpdate, Tools.File.ReadAllBytes(file));
                f.ToDelete = false;
                DataManager.Offline.Save(f);

                if (Tools.File.Exists(file)) Tools.File.Delete(file);
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Tries the object factory cache first, then the offline store only when an intervention,
        /// request or quote factory has a current Persistent; returns null if nothing is found.
        /// </summary>
        public static RelDocumentFichier GetDocument(string id) {
            RelDocumentFichier doc = DomainObjectFactory.GetObject<RelDocumentFichier>(id);
            if (doc != null) {
                return doc;
            }
            if (InterventionFactory.Factory.Persistent != null) {
                doc = DataManager.Offline.GetObject<RelDocumentFichier>("RelDocumentFichier", id);
                if (doc != null) {
                    return doc;
                }
            }
            if (DemandeInterventionFactory.Factory.Persistent != null) {
                doc = DataManager.Offline.GetObject<RelDocumentFichier>("RelDocumentFichier", id);
                if (doc != null) {
                    return doc;
                }
            }
            if (DevisFactory.Factory.Persistent != null) {
                doc = DataManager.Offline.GetObject<RelDocumentFichier>("RelDocumentFichier", id);
                if (doc != null) {
                    return doc;
                }
            }
            return doc;
        }

        // Méthode qui renomme un document (soit un document distant, soit un document en base avec les correctifs en mémoires)
        public static string RenameDocument(string id, string newName, string oldName = null) {
            // An empty id returns an empty string before the version check, so the
            // NotImplementedException can only come from a real rename request.
            if (string.IsNullOrEmpty(id)) return string.Empty;
            if (!IsServerCanRename) throw new NotImplementedException($"La version du serveur n'est pas supérieur ou égale à {MIN_VERSION_RENOMMER}. (Version serv: {EvrenixServices.VersionEvrenix}");

            RelDocumentFichier doc = DataManager.Offline.GetObject<RelDocumentFichier>("RelDocumentFichier", id);       
            if ((doc != null) && (doc.Fichier!= null)) { 
                // The old extension is kept and lowercased, so "Report.PDF" renamed to "final"
                // becomes "final.pdf".
                string ext = Path.GetExtension(doc.Fichier.Nom).ToLower();
                doc.Fichier.Nom = newName + ext;
                doc.Fichier.Save();
                doc.Save();
                //ajout d'une opération de renommage du fichier en base
                if (!doc.ToCreate && doc.Fichier.EnBase) {
                    OperationState opState = new OperationState("operation.fichier.renommer");
                    EvrenixUtils.AddPersistentParametre(opState, "fichier", doc.Fichier);
                    EvrenixUtils.AddParametre(opState, "nouveauNom", doc.Fichier.Nom);                 
                    EvrenixUtils.AddParametre(opState, "ancienNom", oldName + ext);
                    DataManager.Offline.RunOperation(opState.Operation, opState);
                }
                return doc.Fichier.Nom;
            } else if ((doc != null) && doc.GetUniqueId().Contains("-")) { //Fichier créé en local
                string FromfileUpdate = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, doc.NomFichierLocal);
                string ext = Path.GetExtension(FromfileUpdate).ToLower();
                string localOldName = doc.NomFichierLocal;
                string localNewName = newName + ext;
                ((ModelRelDocumentFichier)doc.Model).NomFichierLocal = localNewName;
                doc.NomFichierLocal = localNewName;
                doc.ToDelete = false;
                DataManager.Offline.Append("RelDocumentFichier", doc);                //attention le document a déjà nécessairement été ajouté
                DomainObjectFactory.ReplaceCreatedObject(doc.ShapeType, doc.GetUniqueId(), doc);

                //On regarde les save states en cours pour chercher la création du document pour modifier le nom du nomFichierLocal en base mémoire
                Dictionary<string, ModificationState> listModifs = DataManager.AppData.GetSaveStates().Where(kvp => kvp.Value is ModificationState)
               .ToDictionary(kvp => kvp.Key, kvp => (ModificationState)kvp.Value);
                // Scans the pending modification states for a RelDocumentFichier whose recorded
                // NomFichierLocal equals the old local name, and stops at the first match.
                ModificationState modifData = null;
                int i = 0;
                while ((i < listModifs.Count) && (modifData == null)) {
                    ModificationState test = listModifs.ElementAt(i).Value;
                    if (test.ShapeType == "RelDocumentFichier") {
                        if (test.Operations?.Count > 0) //Il y a forcément une opération 'op.data.enregistrer'
                        {
                            if (test.ModifiedProperties?.Count > 0) //Seule la propriété NomFichierLocal est modifiée
                            {
                                string test2;
                                if (test.ModifiedProperties.TryGetValue("NomFichierLocal", out test2)) {
                                    //test2 = ancien nom avant la modification non sauvée
                                    if (test2 == localOldName) {
                                        modifData = test;
                                        // Each matching save operation's "nomFichier" is set to
                                        // the new name, and the state is removed and saved again
                                        // so that the change is persisted.
                                        foreach (OperationState op in modifData.Operations)
                                            if (op.Operation == OP_ENREGISTRER
                                               && op.Parametres != null && op.Parametres.Count > 0 && op.Parametres.Exists((x) => x.Nom == "nomFichier"))
                                                op.Parametres.FirstOrDefault((param) => param.Nom == "nomFichier").Value = doc.NomFichierLocal;
                                        DataManager.AppData.RemoveSaveStates(new List<SaveState>() { (SaveState)test });
                                        DataManager.AppData.SaveState(modifData);
                                    }
                                }
                            }
                        }
                    }
                    i++;
                }

                // The physical file is moved only if it exists under the old name, replacing any
                // file that already has the new name.
                if (Tools.File.Exists(FromfileUpdate)) {
                    string toFileUpdate = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, doc.NomFichierLocal);
                    if (toFileUpdate != FromfileUpdate) {
                        if (Tools.File.Exists(toFileUpdate)) {
                            Tools.File.Delete(toFileUpdate);
                        }
                        Tools.File.WriteAllBytes(toFileUpdate, Tools.File.ReadAllBytes(FromfileUpdate));
                        if (Tools.File.Exists(FromfileUpdate)) Tools.File.Delete(FromfileUpdate);
                    }
                }
                // Callers get the new local name with its extension.
                return doc.NomFichierLocal;
            }
            return string.Empty;
        }
    }
}
