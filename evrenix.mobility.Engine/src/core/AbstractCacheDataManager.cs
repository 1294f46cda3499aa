/*
 * Keeps an in-memory copy of models in front of a wrapped file-backed manager, grouped by shape
 * type and keyed by UniqueId, and forwards writes to that manager. Every shape-type argument is
 * cut at its first dot, so "Article.x" and "Article" share one cache entry. After StartBuffer,
 * Append, Remove and Reset change only the cache, and Delete records save states instead of
 * touching files. Flush writes each cached shape back and ends buffering. Subclasses fill the
 * cache in LoadCache, which the constructor runs when preloadCache is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using tools;
using dao;
using data;
using System.Threading;

namespace core
{
    public abstract class AbstractCacheDataManager : AbstractFileOfflineDataManager
    {
        /// <summary>
        /// The wrapped manager that does the real file reads and writes; BaseManager exposes it.
        /// </summary>
        protected AbstractFileOfflineDataManager offligneManager; 
        /// <summary>
        /// Maps a shape type (the text before any dot) to its models, keyed by UniqueId.
        /// </summary>
        protected Dictionary<string, Dictionary<string, ModelBase>> cache;

        /// <summary>
        /// Must assign cache: the constructor relies on it when preloadCache is true, and
        /// ResetCache calls it to rebuild everything.
        /// </summary>
        public abstract void LoadCache();

        public AbstractFileOfflineDataManager BaseManager
        {
            get
            {
                return offligneManager;
            }
        }

        /// <summary>
        /// While false, Append, Remove, Reset and Delete leave files alone until Flush or
        /// StopBuffer.
        /// </summary>
        private bool writeFile = true;

        /// <summary>
        /// ShapeType à haute balle
        /// </summary>

        protected string[] shapeTypeLowPriority = new string[] { "Etablissement", "Article", "ElementParc", "CompteurMesure", "RelQteArticleMagasin", "HistoriqueCompteurMesure" };
        /// <summary>
        /// While true, modelsFromFiles blocks any caller that needs a low-priority shape loaded
        /// lazily.
        /// </summary>
        protected bool loadingShapeTypeLowPriority = false;

        public AbstractCacheDataManager(AbstractFileOfflineDataManager _offligneManager, bool preloadCache = false)
        {
            offligneManager = _offligneManager;
            if (preloadCache)
            {
                LoadCache();
            }
            else
            {
                cache = new Dictionary<string, Dictionary<string, ModelBase>>();
            }
        }

        /// <summary>
        /// Reads shapetype[start..end] inclusive straight from files, bypassing the cache. For
        /// example, start 0 and end 1 over shapeTypeLowPriority yields Etablissement and Article.
        /// end must be below the array length.
        /// </summary>
        protected Dictionary<string, Dictionary<string, ModelBase>> getDataFromFiles(string[] shapetype, int start, int end)
        {
            Dictionary<string, Dictionary<string, ModelBase>> vals = new Dictionary<string, Dictionary<string, ModelBase>>();
            for (int i = start; i <= end; i++)
            {
                var shape = shapetype[i];
                vals[shape] = offligneManager.modelsFromFiles(shape);
            }

            return vals;
        }


        public AbstractCacheDataManager StartBuffer()
        {
            writeFile = false;
            return this;
        }

        public AbstractCacheDataManager StopBuffer()
        {
            writeFile = true;
            return this;
        }

        /// <summary>
        /// Writes every cached shape through offligneManager whatever the current mode, and leaves
        /// buffering off.
        /// </summary>
        public AbstractCacheDataManager Flush()
        {
            writeFile = true;
            foreach (var vals in cache)
            {
                offligneManager.modelsToFiles(vals.Key, vals.Value);
            }
            return this;
        }


        public override bool Delete(DomainObject o, string operationType = "")
        {
            // The cache entry goes first in both modes; Remove touches files only when writeFile
            // is set.
            Remove(o.ShapeType, new[] { o.Model });

            if (writeFile)
            {
                base.Delete(o);
                return true;
            }
            else
            {
                // For an object flagged ToCreate, the pending ModificationState entries whose
                // Persistent Id matches are dropped, and no deletion state is recorded.
                if (o.ToCreate)
                {
                    var toRemove = from s in DataManager.AppData.GetSaveStates()
                                   where s.Value is ModificationState && (s.Value as ModificationState).Persistent?.Id == o.GetUniqueId()
                                   select s.Value;

                    DataManager.AppData.RemoveSaveStates(toRemove.ToList());
                }
                else
                {
                    // Otherwise a SuppressionState is saved with a fresh Guid as its Id, the
                    // object's unique id and the given operationType.
                    var dateModif = DateTime.Now;
                    var saveState = new SuppressionState
                    {
                        Id = Guid.NewGuid().ToString(),
                        Identifiant = o.GetUniqueId(),
                        ShapeType = o.ShapeType,
                        DateCreation = dateModif,
                        OperationType = operationType
                    };

                    DataManager.AppData.SaveState(saveState);
                    
                }
                return true;
            }
        }

        public override void Append(string shapetype, List<ModelBase> liste)
        {
            // "Article.x" becomes "Article" for the cache key, while the full name still goes to
            // offligneManager.
            var _shapeType = shapetype.Contains(".") ? shapetype.Split('.')[0] : shapetype;
            if (!cache.ContainsKey(_shapeType))
            {
                cache[_shapeType] = new Dictionary<string, ModelBase>();
            }

            if (writeFile)
            {
                offligneManager.Append(shapetype, liste);
                // An empty cache entry is filled from the file just written. That file already
                // holds liste, so models stored earlier also reach the cache.
                if (cache[_shapeType].Count == 0)
                {
                    var fromFile = offligneManager.modelsFromFiles(shapetype);
                    foreach (var val in fromFile)
                    {
                        cache[_shapeType][val.Key] = val.Value;
                    }
                }
            }

            // Overlays by UniqueId, replacing any model with the same id; in buffered mode this is
            // the only write.
            foreach (var data in liste)
            {
                cache[_shapeType][data.UniqueId] = data;
            }
        }

        public override void Remove(string shapeType, IEnumerable<ModelBase> models)
        {
            var _shapeType = shapeType.Contains(".") ? shapeType.Split('.')[0] : shapeType;
            if (cache.ContainsKey(_shapeType))
            {
                foreach (var data in models)
                {
                    // Entries are removed here by UniqueId, the same key Append stores them by.
                    cache[_shapeType].Remove(data.UniqueId);
                }
            }

            if (writeFile)
            {
                offligneManager.Remove(shapeType, models);
            }
        }

        /// <summary>
        /// The flag is ignored; the subclass rebuilds the whole cache.
        /// </summary>
        public override void ResetCache(bool allowResetOnCurrentUser = true)
        {
            LoadCache();
        }

        public override void Reset(string shapeType)
        {
            var _shapeType = shapeType.Contains(".") ? shapeType.Split('.')[0] : shapeType;
            // Only the existing dictionary is cleared, so the shape stays known and later
            // modelsFromFiles returns it empty rather than null.
            if (cache?.ContainsKey(_shapeType) ?? false)
            {
                cache[_shapeType].Clear();
            }
            if (writeFile)
            {
                offligneManager.Reset(shapeType);
            }
        }

        public override Dictionary<string, ModelBase> modelsFromFiles(string shapetype)
        {
            var _shapeType = shapetype.Contains(".") ? shapetype.Split('.')[0] : shapetype;
            // Null means the shape was never cached, not that it is empty; GetSaveStates and
            // GetFiltres test for it.
            if (!cache.ContainsKey(_shapeType))
            {
                return null;
            }
            // Low-priority shapes load lazily. An empty entry is reread from file after polling
            // every 3 s until loadingShapeTypeLowPriority is false.
            if (shapeTypeLowPriority.Contains(_shapeType) && cache[_shapeType].Count == 0)
            {
                while (loadingShapeTypeLowPriority)
                {
                    Thread.Sleep(3000);
                }
                cache[_shapeType] = offligneManager.modelsFromFiles(shapetype);
            }

            return cache[_shapeType];
        }

        public override void modelsToFiles(string shapetype, Dictionary<string, ModelBase> models)
        {
            if (writeFile)
            {
                offligneManager.modelsToFiles(shapetype, models);
            }

            // For a low-priority shape with an empty entry, this read first reloads it from file.
            var fromFile = modelsFromFiles(shapetype);
            if (fromFile == null)
            {
                fromFile = new Dictionary<string, ModelBase>();
                cache[shapetype.Contains(".") ? shapetype.Split('.')[0] : shapetype] = fromFile;
            }
            // SaveContext passes the cached dictionary itself, and in that case nothing needs
            // copying.
            if (models != fromFile)
            {
                foreach (var data in models)
                {
                    fromFile[data.Key] = data.Value;
                }
            }
        }

        /// <summary>
        /// File access is left to offligneManager, so these hooks do nothing at this layer.
        /// </summary>
        protected override void objectsFoFile(object models, string fileName)
        {
           
        }

        protected override T getObjectsFromFiles<T>(string filename)
        {
            return default(T); 
        }
    }
     
}
