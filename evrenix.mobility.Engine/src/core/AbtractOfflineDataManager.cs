using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using dao;
using data;
using SQLite;
using tools;

namespace core
{
    /// <summary>
    /// base de l'offline manager, se base sur tous les offlines managers de l'api
    /// </summary>
    public abstract class AbtractOfflineDataManager : IOfflineDataManager, IDataManager
    {
        /// <summary>
        /// Drops all stored data for one shape type.
        /// </summary>
        public abstract void Reset(string shapeType);

        /// <summary>
        /// Does nothing by default; cache-based managers override it.
        /// </summary>
        public virtual void ResetCache(bool allowResetOnCurrentUser = true) { }

        public abstract int InternalGetCount(Filtre filtre);

        public abstract bool InternalHas(Filtre filtre, int nbMin);

        public abstract List<T> InternalGetObjects<T>(data.Filtre filtre, int nb = -1);

        public abstract List<T> GetObjectsById<T>(string shapType, IEnumerable<string> ids);

        public abstract void Remove(string shapetype, IEnumerable<data.ModelBase> models);

        /// <summary>
        /// By default every id is reported as missing.
        /// </summary>
        public virtual List<string> NotExists(string shapeType, IEnumerable<string> ids) => ids.ToList();

        public void Append(string shapetype, List<DomainObject> liste)
        {
            Append(shapetype, liste.Select(o => o.Model).ToList());
        }

        /// <summary>
        /// Does nothing in this base class; storage managers override it to persist the models.
        /// </summary>
        public virtual void Append(string shapetype, List<data.ModelBase> liste)
        {
        }

        /// <summary>
        /// Does nothing in this base class; the async and replace flags only matter in overrides.
        /// </summary>
        public virtual void Append(string shapetype, List<data.ModelBase> liste, bool async, bool allowReplaceIfExists)
        {
        }

        public void Append(string shapetype, List<DomainObject> liste, bool async, bool allowReplaceIfExists)
        {
            Append(shapetype, liste.Select(o => o.Model).ToList(), async, allowReplaceIfExists);
        }

        public void Append(string shapetype, DomainObject o)
        {
            Append(shapetype, o.Model);
        }

        public void Append(string shapetype, data.ModelBase model)
        {
            Append(shapetype, new List<data.ModelBase> { model });
        }

        /// <summary>
        /// supprime l'element de la base de données
        /// </summary>
        /// <param name="o">l'element a supprimer</param>
        /// <returns>si l'element a bien été supprimé</returns>
        public virtual bool Delete(DomainObject o, string operationType = "")
        {
            // Finds pending modifications that created this object: their Identifiant is null and
            // their Persistent has the object's unique id.
            var existingModifiedState = DataManager.AppData.GetSaveStates()
                .Where(s => s.Value is data.ModificationState && ((data.ModificationState)s.Value).Identifiant == null && ((data.SaveState)s.Value).Persistent?.Id == o.GetUniqueId()).Select(kvp => kvp.Value);

            // An object never sent to the server needs no server deletion: its pending creation is
            // dropped and the local copy removed.
            if (o.ToCreate || existingModifiedState.Count() > 0)
            {
                DataManager.AppData.RemoveSaveStates(existingModifiedState.ToList());
                // Objects with an existing id instead keep their local copy and queue a
                // SuppressionState for the next synchronisation.
                Remove(o.ShapeType, new data.ModelBase[] { o.Model });
            }
            else
            {
                DateTime dateTransaction = DateTime.Now;
                SuppressionState o2 = new SuppressionState
                {
                    Id = Guid.NewGuid().ToString(),
                    Identifiant = o.GetUniqueId(),
                    ShapeType = o.ShapeType,
                    DateCreation = dateTransaction,
                    OperationType = operationType
                };
                DataManager.AppData.SaveState(o2);
            }
            // Always reports success.
            return true;
        }

        /// <summary>
        /// retourne le nombre d'objet dans la base selon le filtre
        /// </summary>
        /// <param name="filtre">les conditions a respecter</param>
        /// <returns></returns>
        public int GetCount(data.Filtre filtre)
        {
            if (filtre == null)
                return 0;

            // A named filter with no known results is swapped for the stored filter of the same
            // name.
            if (!string.IsNullOrEmpty(filtre.Name) && filtre.Results == null)
            {
                data.Filtre res = DataManager.AppData.GetFiltres().Find(x => x.Name == filtre.Name);
                if (res != null)
                {
                    // The stored filter may have Results, which then give the count directly.
                    filtre = res;
                }
                else if (!filtre.Queryable)
                {
                    // An unknown name on a filter that cannot be queried counts as zero, not as an
                    // error.
                    return 0;
                }
            }
            // si le filtre a des reslutats, c'est que on sait déja ceux qu'il doit avoir et donc que l'on sait le nombre qu'il doit y avoir
            if (filtre.Results != null)
                return filtre.Results.Count();
            else
            {
                // Reached only when there are no precomputed results.
                return InternalGetCount(filtre);
            }
        }

        /// <summary>
        /// determine si un filtre a au moins nbMin resultat
        /// </summary>
        /// <param name="filtre">le filtre</param>
        /// <param name="nbMin">le nombre minimum de resultat</param>
        /// <returns></returns>
        public bool Has(data.Filtre filtre, int nbMin = 1)
        {
            // Unlike GetCount, a null filter throws here instead of returning a default.
            if (filtre == null)
                throw new ArgumentNullException(nameof(filtre));

            // nbMin of 0 is allowed and is always satisfied by the results path.
            if (nbMin < 0)
                throw new ArgumentException("nbMin ne peut être négatif");

            if (!string.IsNullOrEmpty(filtre.Name) && filtre.Results == null)
            {
                data.Filtre res = DataManager.AppData.GetFiltres().Find(x => x.Name == filtre.Name);
                if (res != null)
                {
                    filtre = res;
                }
                else if (!filtre.Queryable)
                {
                    return false;
                }
            }
            // si le filtre a des reslutats, c'est que on sait déja ceux qu'il doit avoir et donc que l'on sait le nombre qu'il doit y avoir
            if (filtre.Results != null)
                return filtre.Results.Count() >= nbMin;
            else
            {
                return InternalHas(filtre, nbMin);
            }
        }

        public bool Has(string shapeType)
        {
            if (string.IsNullOrEmpty(shapeType))
                throw new ArgumentNullException(nameof(shapeType));

            // True when at least one object of this shape type exists.
            return InternalHas(new Filtre(shapeType), 1);
        }

        /// <summary>
        /// retourne le premier element retourné par le filtre
        /// </summary>
        /// <typeparam name="T">le type d'objet attendu</typeparam>
        /// <param name="filtre">les conditions a respecter</param>
        /// <returns>retourne le premier element retourné par le filtre</returns>
        public T GetObject<T>(data.Filtre filtre) where T : DomainObject
        {
            // Fetches every match and keeps only the first, so nb is not limited to 1.
            return GetObjects<T>(filtre).FirstOrDefault();
        }

        public T GetObject<T>(string shapetype, string id) where T : DomainObject
        {
            var res = GetObjectsById<T>(shapetype, new[] { id });
            // Returns null, not an exception, when the id is not found.
            if (res != null && res.Count > 0)
                return res.FirstOrDefault();
            else
                return null;
        }

        /// <summary>
        /// retourne les elements selon le filtre
        /// </summary>
        /// <typeparam name="T">le type d'element attendu</typeparam>
        /// <param name="shapetype">le shape_type au complet</param>
        /// <param name="nb">le nombre de resultat attendu</param>
        /// <returns>retourne les elements selon le filtre</returns>
        public List<T> GetObjects<T>(string shapetype, int nb = -1) where T : DomainObject
        {
            return GetObjects<T>(new Filtre(shapetype), nb);
        }

        /// <summary>
        /// Récupance tout les ids d'une shape grace au Filtre
        /// </summary>
        /// <param name="filtre">Le filtre</param>
        /// <returns>la liste des id filtrés</returns>
        public virtual string[] GetObjectsIds(data.Filtre filtre)
        {
            // This changes the caller's filter object: its ShapeType stays cut at the first dot
            // after the call.
            if (filtre.ShapeType.Contains('.'))
            {
                filtre.ShapeType = filtre.ShapeType.Split('.')[0];
            }

            // Each shape type is stored in a SQLite table named "SQLiteModel" plus the base shape
            // type.
            string queryToValidate = filtre.QueryStatementFromFiltre("SQLiteModel" + filtre.ShapeType);
            // Depends on the generated query containing " SELECT * ": the text " * " is replaced
            // so only distinct ids are returned.
            queryToValidate = queryToValidate.Replace(" * ", " DISTINCT Id ");
            return SQLiteToolbox.Instance.GetIdsFromTable(queryToValidate);
        }

        public virtual string[] GetObjectsIds(string shapeType)
        {
            string queryToValidate = "SELECT DISTINCT Id FROM SQLiteModel" + shapeType;
            return SQLiteToolbox.Instance.GetIdsFromTable(queryToValidate);
        }

        /// <summary>
        /// retourne les elements selon le filtre
        /// </summary>
        /// <typeparam name="T">le type d'element attendu</typeparam>
        /// <param name="filtre">le filtre sur les renvoi des elements</param>
        /// <param name="nb">le nombre de resultat attendu</param>
        /// <returns>retourne les elements selon le filtre</returns>
        public List<T> GetObjects<T>(data.Filtre filtre, int nb = -1) where T : DomainObject
        {
            // Unlike GetCount, an unknown name with no results still queries with the filter as
            // given.
            if (!string.IsNullOrEmpty(filtre.Name) && filtre.Results == null)
            {
                List<data.Filtre> filtres = DataManager.AppData.GetFiltres();
                if (filtres != null)
                {
                    data.Filtre res = filtres.Find(x => x.Name == filtre.Name);
                    if (res != null)
                    {
                        filtre = res;
                    }
                }
            }

            return InternalGetObjects<T>(filtre, nb).ToList();
        }

        public List<DomainObject> GetObjects(data.Filtre filtre, int nb = -1)
        {
            return GetObjects<DomainObject>(filtre, nb);
        }

        /// <summary>
        /// Execute un appel a un web service, l'opération est horsLigne
        /// </summary>
        /// <param name="operationId">nom du service</param>
        /// <param name="parameters">les parametres du service</param>
        /// <returns>le resultat d'execution du service</returns>
        public EvrenixServiceResult RunOperation(string operationId, OperationState parameters)
        {
            // Offline, the service call is only stored as a pending state for later
            // synchronisation, and success is always reported.
            DataManager.AppData.SaveState(parameters);
            return new EvrenixServiceResult
            {
                Resultat = true
            };
        }

        public EvrenixServiceResult RunOperation(string operationId, OperationState parameters, List<string> requiredFiles)
        {
            DataManager.AppData.SaveState(parameters);
            return new EvrenixServiceResult
            {
                Resultat = true
            };
        }

        public EvrenixServiceResult RunOperation(string operationId, DomainObject persistent, OperationState parameters, List<string> requiredFiles)
        {
            DataManager.AppData.SaveState(parameters);
            return new EvrenixServiceResult
            {
                Resultat = true
            };
        }

        /// <summary>
        /// sauvegarde l'objet dans la base de données
        /// </summary>
        /// <param name="o">l'élémenet a sauvegarder</param>
        /// <returns>retourne le resultat</returns>
        public bool Save(DomainObject o)
        {
            // A null result counts as failure.
            EvrenixServiceResult res = SaveObjects(new List<DomainObject> { o });
            return res != null && res.Resultat;
        }

        /// <summary>
        /// sauvegarde les objets dans la base de données
        /// </summary>
        /// <param name="objects">les objet a sauvegarder</param>
        /// <returns>retourne le resultat</returns>
        public EvrenixServiceResult SaveObjects(List<DomainObject> objects)
        {
            // An empty list gives a default result without running any save hooks.
            if (objects.Count == 0) return new EvrenixServiceResult();

            // on gere la date de création de l'ensemble des modifications, pour retrouver les modifications des mêmes planning
            List<data.SaveState> modifStates = new List<data.SaveState>();
            var liste = new Dictionary<string, List<data.ModelBase>>();
            // on verifie tout d'abord que l'on peut sauvegarder tous les objets
            bool result = true;
            // One timestamp is shared by every state in this batch so that changes saved together
            // can be matched later.
            DateTime dateTransaction = DateTime.Now;
            foreach (DomainObject o in objects)
            {
                // Every BeforeSave runs before anything is written; the first refusal aborts the
                // whole batch with nothing saved.
                result = o.BeforeSave();
                if (!result)
                {
                    return new EvrenixServiceResult { Resultat = result };
                }
            }

            // on sauvegarde l'ensemble des objets
            foreach (DomainObject o in objects)
            {
                // Unmodified objects are skipped: they get no state and are not appended, though
                // AfterSave still runs for them.
                if (o.ModifiedProperty.Count == 0)
                    continue;

                // on construit la table des modifications pour la synchronisation
                Dictionary<string, string> modif = new Dictionary<string, string>();

                // dic is the object's own ModifiedProperty dictionary, so the entries added below
                // stay in it.
                Dictionary<string, object> dic = o.ModifiedProperty;

                // The first save of a new object sends a full snapshot. Later saves, while the
                // creation is still pending, send only the changes.
                if (o.ToCreate && !DataManager.AppData.GetSaveStates().Values.OfType<ModificationState>().Any(x => x.Persistent?.Id == o.GetUniqueId()))
                {
                    dic["UniqueId"] = o.GetUniqueId();

                    // si c'est un objet a créer, on fait une liste de ses props
                    var Values = o.Model.GetType().GetRuntimeProperties().Where(x => x.CanWrite).Select(x => x.Name).ToList();

                    foreach (var p in o.GetType().GetRuntimeProperties())
                    {
                        // Numero and UniqueId are skipped, and so is any property the model cannot
                        // write.
                        if (p.Name == "Numero")
                            continue;
                        else if (p.Name == "UniqueId")
                            continue;
                        else if (!Values.Contains(p.Name))
                            continue;
                        var val = p.GetValue(o);
                        if (val is null)
                            continue;

                        // Default values are treated as unset and left out: MinValue dates, empty
                        // strings, int 0 and decimal 0.
                        if (val is DateTime)
                        {
                            if ((DateTime)val == DateTime.MinValue)
                                continue;
                        }
                        else if (val is string)
                        {
                            if ((string)val == "")
                                continue;
                        }
                        else if (val is int)
                        {
                            if ((int)val == 0)
                                continue;
                        }
                        else if (val is decimal)
                        {
                            if ((decimal)val == decimal.Zero)
                                continue;
                        }

                        dic[p.Name] = val;
                    }
                }

                // on cree le SaveState
                foreach (var kvp in dic)
                {
                    if (kvp.Value != null)
                    {
                        // Nested models are sent only through keys ending in "DB"; nested domain
                        // objects are never sent.
                        if (kvp.Value.GetType().GetTypeInfo().IsSubclassOf(typeof(data.ModelBase)) && !kvp.Key.EndsWith("DB"))
                            continue;
                        else if (kvp.Value.GetType().GetTypeInfo().IsSubclassOf(typeof(DomainObject)))
                            continue;
                    }
                    else if (!kvp.Key.EndsWith("Id"))
                        continue;

                    string val = kvp.Value == null ? string.Empty : kvp.Value.ToString();
                    if (kvp.Value is DateTime)
                    {
                        // Dates use the sortable "s" format, for example 2020-01-31T14:05:00, and
                        // decimals use the invariant culture so "1.5" does not depend on the
                        // device locale.
                        val = ((DateTime)kvp.Value).ToString("s");
                        modif[kvp.Key] = val;
                    }
                    else if (kvp.Value is decimal)
                    {
                        val = ((decimal)kvp.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        modif[kvp.Key] = val;
                    }
                    else if (kvp.Value is byte[] v)
                    {
                        modif[kvp.Key] = Convert.ToBase64String(v);
                    }
                    else if (kvp.Value is data.ModelBase)
                    {
                        val = ((data.ModelBase)kvp.Value).Id;
                        // A model under key "ClientDB" is sent as "ClientId" with the model's
                        // transformed id.
                        modif[kvp.Key.Replace("DB", "Id")] = dao.DomainObjectFactory.TransformId(val);
                    }
                    else if (kvp.Key.EndsWith("Id"))
                    {
                        modif[kvp.Key] = dao.DomainObjectFactory.TransformId(val);
                    }
                    else
                    {
                        modif[kvp.Key] = val;
                    }
                }

                ModificationState state = new ModificationState
                {
                    Id = Guid.NewGuid().ToString(),
                    Identifiant = o.ToCreate ? null : o.Id,
                    ModifiedProperties = modif,
                    ShapeType = o.ShapeType,
                    DateCreation = dateTransaction,
                    DateModif = dateTransaction,
                    UserModifId = service.EvrenixServices.Utilisateur,
                    Persistent = o.Model
                };

                // PrepareState can alter the state before it is stored.
                o.PrepareState(ref state);

                // on met a jour la valeur partout dans l'application
                string prop = null;
                object val2 = null;
                try
                {
                    Type t = o.Model.GetType();
                    foreach (var kvp in o.ModifiedProperty)
                    {
                        if (kvp.Value != null)
                        {
                            if (kvp.Value.GetType().GetTypeInfo().IsSubclassOf(typeof(data.ModelBase)) && !kvp.Key.EndsWith("DB"))
                                continue;
                            else if (kvp.Value.GetType().GetTypeInfo().IsSubclassOf(typeof(DomainObject)))
                                continue;
                        }

                        PropertyInfo info = t.GetRuntimeProperty(kvp.Key);
                        if (info != null)
                        {
                            prop = kvp.Key;
                            val2 = kvp.Value;
                            // Copies the changes onto the model so the local store matches the
                            // queued modification.
                            info.SetValue(o.Model, kvp.Value);
                        }
                    }
                    if (!liste.ContainsKey(o.ShapeType))
                    {
                        liste[o.ShapeType] = new List<data.ModelBase>();
                    }
                    liste[o.ShapeType].Add(o.Model);
                    modifStates.Add(state);
                    // FinalizeState runs after the state is added, so it sees the batch built so
                    // far.
                    o.FinalizeState(ref state, modifStates);
                }
                catch
                {
                    Diagnostic.Log(Diagnostic.ELevelLog.Error, "SetValue", prop + "=" + (val2 != null ? val2.ToString() : null));
                    // A failed SetValue marks the batch as failed, but objects saved earlier in it
                    // are still persisted.
                    result = false;
                }
            }
            // Resets every creation date to the batch timestamp, in case PrepareState or
            // FinalizeState changed it.
            modifStates.ForEach(x => x.DateCreation = dateTransaction);
            modifStates.ForEach(x => DataManager.AppData.SaveState(x));

            foreach (DomainObject o in objects)
            {
                o.AfterSave();
            }
            foreach (var kvp in liste)
            {
                // Models are written to local storage grouped by shape type, after all states are
                // saved.
                this.Append(kvp.Key, kvp.Value);
            }

            return new EvrenixServiceResult { Resultat = result };
        }
    }
}
