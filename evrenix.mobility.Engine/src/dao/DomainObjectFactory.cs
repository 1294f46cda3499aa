/*
 * Static creation and lookup service for domain objects. NewObject builds the data model and its
 * dao wrapper by reflection from the type name, gives it a GUID temporary id and keeps it in a
 * pending cache keyed "ShapeType.id". When the object is persisted, ReleaseCreatedObject records
 * the mapping from temporary id to real id and removes the cache entry. The GetObject overloads
 * search the offline store (or the online one when there is no offline store), then the pending
 * cache, then the id mapping, so a temporary id still resolves after release. The same static
 * state is shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using data;

namespace dao {
public abstract class DomainObjectFactory {

    /// <summary>
    /// Objets créés en attente, conservés dans le cache.
    /// </summary>
    private static Dictionary<string, DomainObject> createdObjects = new Dictionary<string, DomainObject>();

    /// <summary>
    /// Transforme les nouveaux id dans les vrais id.
    /// </summary>
    private static Dictionary<string, string> tranformedNewId = new Dictionary<string, string>();
    public static string TransformId(string id) {
        // A null id gives an empty string; an unmapped id is returned unchanged.
        if (id == null)
            return string.Empty;
        if (tranformedNewId.ContainsKey(id)) {
            return tranformedNewId[id];
        }
        return id;
    }

    public static void RemoveLocalFiltre(string filtreId) {
        // Removes every stored filter whose unique id matches, not just the first one.
        List<Filtre> previousFiltre = DataManager.AppData.GetFiltres().FindAll(x => x.GetUniqueId() == filtreId);
        DataManager.AppData.RemoveFiltres(previousFiltre);
    }

    public static Filtre GetLocalFiltre(string filtreId) {
        List<Filtre> previousFiltre = DataManager.AppData.GetFiltres();
        // Returns the first match, or null when none exists.
        Filtre filtre = previousFiltre.Find(x => x.GetUniqueId() == filtreId);
        return filtre;
    }

    /// <summary>
    /// Transforme une chaine contenant les données du business Object en un vrai business object.
    /// ex: [ShapeType=Client&Id=CLIENT01]
    /// </summary>
    public static DomainObject GetObject(string data) {
        DomainObject dataObj = null;
        try {
            string shapeType = null;
            string id = null;
            Dictionary<string, string> dicoIdData = new Dictionary<string, string>();
            // Example: "ShapeType=Client&Id=CLIENT01" gives shapeType "Client", id "CLIENT01", and
            // both pairs in the dictionary. A pair without '=' throws on objData[1], and the catch
            // makes the whole call return null.
            string[] datas = data.Split('&');
            foreach (string s in datas) {
                string[] objData = s.Split(new char[] { '=' });
                if (objData[0].Equals("ShapeType", StringComparison.CurrentCultureIgnoreCase)) {
                    shapeType = objData[1];
                } else if (objData[0].Equals("Id", StringComparison.CurrentCultureIgnoreCase)) {
                    id = objData[1];
                }
                // A repeated key keeps its last value.
                dicoIdData[objData[0]] = objData[1];
            }
            if (!string.IsNullOrEmpty(shapeType)) {
                // Only the part before the first '.' names the type, so "Client.X" builds
                // data.ModelClient from the ZenriVan assembly. An unknown type makes
                // CreateInstance throw, which the catch turns into null.
                Type objDataType = Type.GetType("data.Model" + (shapeType.Contains(".") ? shapeType.Substring(0, shapeType.IndexOf('.')) : shapeType) + ", ZenriVan");
                ModelBase obj = (ModelBase)Activator.CreateInstance(objDataType);
                foreach (string key in dicoIdData.Keys) {
                    // Property lookup by key is case-sensitive, even though ShapeType and Id are
                    // recognized above in any case. Only string properties are set.
                    PropertyInfo propertyInfo = objDataType.GetRuntimeProperty(key);

                    if (propertyInfo != null && propertyInfo.PropertyType == typeof(string)) {
                        propertyInfo.SetValue(obj, dicoIdData[key]);
                    }
                }


                Type objFactory = Type.GetType("dao." + (shapeType.Contains(".") ? shapeType.Substring(0, shapeType.IndexOf('.')) : shapeType) + ", evrenix.mobility.Engine");
                // The dao wrapper is built with its constructor that takes the model instance.
                dataObj = (DomainObject)Activator.CreateInstance(objFactory, obj);
            }
        } catch {
        }

        return dataObj;
    }

    public static T NewObject<T>() where T : DomainObject, new() {
        string shapeType = typeof(T).Name;

        Type objDataType = Type.GetType("data.Model" + (shapeType.Contains(".") ? shapeType.Substring(0, shapeType.IndexOf('.')) : shapeType) + ", ZenriVan");
        ModelBase obj = (ModelBase)Activator.CreateInstance(objDataType);

        Type objFactory = Type.GetType("dao." + (shapeType.Contains(".") ? shapeType.Substring(0, shapeType.IndexOf('.')) : shapeType) + ", evrenix.mobility.Engine");
        T dataObj = (T)Activator.CreateInstance(objFactory, obj);

        // Gets a fresh GUID as its temporary id; the cache key below is built from the object's
        // unique id.
        dataObj.NewId = Guid.NewGuid().ToString();
        createdObjects[dataObj.ShapeType + "." + dataObj.GetUniqueId()] = dataObj;


        dataObj.DateCreation = DateTime.Now;
        dataObj.UserCreationId = service.EvrenixServices.Utilisateur;

        return dataObj;
    }

    /// <summary>
    /// Libère un objet n'étant plus créé en attente et retourne l'objet correspondant.
    /// </summary>
    public static DomainObject ReleaseCreatedObject(string shapetype, string id, string persistentId) {
        // The mapping is recorded before any lookup, so the fallback GetObject call below can
        // resolve the temporary id through it when the object is no longer cached.
        tranformedNewId[id] = persistentId;
        string key = shapetype + "." + id;
        if (createdObjects.ContainsKey(key)) {
            DomainObject retour = createdObjects[key];
            createdObjects.Remove(key);
            return retour;
        } else {
            return GetObject(shapetype, id);
        }

    }

    /// <summary>
    /// Only replaces an existing cache entry. It returns false and adds nothing when the key is
    /// absent.
    /// </summary>
    public static bool ReplaceCreatedObject(string shapetype, string id, DomainObject newObject) {
        string key = shapetype + "." + id;
        DomainObject originalObj;
        if (!createdObjects.TryGetValue(key, out originalObj))
            return false;

        createdObjects[key] = newObject;
        return true;
    }

    private static T ReadStoredObject<T>(string shapetype, string identifiant) where T : DomainObject {
        // Reads from the offline store when one exists, otherwise from the online source.
        if (DataManager.Offline != null)
            return DataManager.Offline.GetObject<T>(shapetype, identifiant);
        return (T)(object)DataManager.Online.GetObject<T>(shapetype, identifiant);
    }

    public static T GetObject<T>(string identifiant) where T : DomainObject {
        // Null or empty ids return null without touching any store.
        if (string.IsNullOrEmpty(identifiant))
            return null;

        // The type name serves as the shape type, so T must be named like the stored shape.
        string shapetype = typeof(T).Name;

        DomainObject retour = null;

        if (DataManager.Offline != null) {
            retour = DataManager.Offline.GetObject<T>(shapetype, identifiant);
        } else {
            retour = DataManager.Online.GetObject<T>(shapetype, identifiant);
        }

        if (retour == null) {
            string key = shapetype + "." + identifiant;
            if (createdObjects.ContainsKey(key)) {
                retour = (DomainObject)createdObjects[key];
                // A cached object already created on the server is reread from the offline store,
                // or online when there is none, under its real Id.
                if (!retour.ToCreate) {
                    return ReadStoredObject<T>(shapetype, retour.Id);
                } else {
                    return (T)(object)retour;
                }

            } else if (tranformedNewId.ContainsKey(identifiant)) {
                // A temporary id that has already been released is read from the store under its
                // persistent id.
                return ReadStoredObject<T>(shapetype, tranformedNewId[identifiant]);
            }
        }

        return (T)(object)retour;
    }

    /// <summary>
    /// Same lookup order as the generic overload, but without the empty-id check and with the shape
    /// type passed in.
    /// </summary>
    public static DomainObject GetObject(string shapetype, string identifiant) {
        DomainObject retour = null;

        if (DataManager.Offline != null) {
            retour = DataManager.Offline.GetObject<DomainObject>(shapetype, identifiant);
        } else {
            retour = DataManager.Online.GetObject<DomainObject>(shapetype, identifiant);
        }

        if (retour == null) {
            string key = shapetype + "." + identifiant;
            if (createdObjects.ContainsKey(key)) {
                retour = createdObjects[key];
                if (!retour.ToCreate) {
                    return ReadStoredObject<DomainObject>(shapetype, retour.Id);
                } else {
                    return retour;
                }

            } else if (tranformedNewId.ContainsKey(identifiant)) {
                return ReadStoredObject<DomainObject>(shapetype, tranformedNewId[identifiant]);
            }
        }

        return retour;
    }

    /// <summary>
    /// Retourne True si le filtre fourni as des données hors ligne et que leur durée de vie n'est pas dépassée.
    /// </summary>
    /// <param Name="filtre">Filtre à utiliser.</param>
    /// <param Name="cacheDuration">Durée de vie du cache en minutes ou 0 si le cache est infinie (hors ligne) ou une valeur négative
    /// si le cache n'est pas utilisé. Par défaut 0.</param>
    /// <returns>True si il y a des données hors ligne dans le filtre et que leur durée de vie n'as pas dépassé la valeur fournie, sinon false.</returns>
    public static bool HaveLocalData(Filtre filtre, int cacheDuration = 0) {
        if (filtre == null) return false;
        // A filter with neither an Id nor a Name cannot be matched, so it counts as having no
        // local data.
        if (string.IsNullOrEmpty(filtre.Id) && string.IsNullOrEmpty(filtre.Name)) return false;

        List<Filtre> filtres = DataManager.AppData.GetFiltres();
        Filtre localFiltre = null;
        // The stored filter is matched by Id when one is set, otherwise by Name.
        if (!string.IsNullOrEmpty(filtre.Id)) {
            localFiltre = filtres.Find(x => x.Id == filtre.Id);
        } else {
            localFiltre = filtres.Find(x => x.Name == filtre.Name);
        }

        if (localFiltre == null) {
            return false;
        } else if (localFiltre.Results == null) {
            return false;
        } else if (localFiltre.RaffraichirAutomatiquement) {
            // Auto-refresh filters are checked before cacheDuration and are fresh only for 5
            // minutes, whatever duration was passed.
            return DateTime.Now.Subtract(localFiltre.DateRecuperation).TotalMinutes <= 5;
        } else if (cacheDuration == 0) {
            return true;
        } else {
            // Example: data fetched 10 minutes ago counts as fresh with cacheDuration 15 and stale
            // with 5. A negative duration fails unless the fetch time lies in the future.
            return DateTime.Now.Subtract(localFiltre.DateRecuperation).TotalMinutes <= cacheDuration;
        }
    }
}
}
