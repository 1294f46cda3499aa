/*
 * Stores each model shape type as one file holding a dictionary of models keyed by Id, and
 * implements the offline manager's append, remove, query, count and reset operations on top of it.
 * Every operation reads the whole dictionary through modelsFromFiles and works on it in memory;
 * writes then save the whole dictionary back through modelsToFiles. Subclasses supply the file
 * format through getObjectsFromFiles and objectsFoFile, and both path builders resolve the same
 * file name, so a read finds what the last write produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dao;
using SQLite;
using tools;

namespace core
{
    /// <summary>
    /// file offline manager
    /// </summary>
    public abstract class AbstractFileOfflineDataManager : AbtractOfflineDataManager
    {
        // methodes abstract

        protected abstract T getObjectsFromFiles<T>(string filename) where T : new();

        /// <summary>
        /// Subclasses write the given object to fileName, which modelsToFiles has already resolved
        /// to a full path.
        /// </summary>
        protected abstract void objectsFoFile(object models, string fileName);

        // methodes concretes

        public override void Append(string shapetype, List<data.ModelBase> liste)
        {
            // A null or empty list returns at once, so the file is neither read nor rewritten.
            if (liste == null || liste.Count == 0) return;
            Dictionary<string, data.ModelBase> models = modelsFromFiles(shapetype) ?? new Dictionary<string, data.ModelBase>();
            foreach (data.ModelBase m in liste)
            {
                // Keying by Id makes this an upsert: a file holding A and B, appended with a new B
                // and C, is saved as A, the new B and C.
                models[m.Id] = m;
            }
            modelsToFiles(shapetype, models);
        }

        public override void Remove(string shapetype, IEnumerable<data.ModelBase> models)
        {
            Dictionary<string, data.ModelBase> res = modelsFromFiles(shapetype);
            foreach (data.ModelBase m in models)
            {
                // Ids that are not in the file are ignored, and every other entry is written back
                // unchanged.
                if (res.ContainsKey(m.Id))
                    res.Remove(m.Id);
            }
            modelsToFiles(shapetype, res);
        }

        public override List<T> InternalGetObjects<T>(data.Filtre filtre, int nb = -1)
        {
            Dictionary<string, data.ModelBase> Dic = modelsFromFiles(filtre.ShapeType);
            // Precomputed Results ids take priority over the filter expression, and nb is not
            // applied in this branch.
            if (filtre.Results != null && Dic != null)
            {
                return DomainObject.FromModels<T>(filtre.ShapeType, Dic.Values.Where(x => filtre.Results.Contains(x.Id)).ToList());
            }
            else
            {
                if (Dic == null)
                {
                    return new List<T>();
                }

                Func<data.ModelBase, bool> func = filtre.ExpressionFromFiltre();
                // Both -1 and 0 mean no limit; a positive nb keeps the first nb matches in
                // dictionary order.
                if (nb == -1 || nb == 0)
                    return DomainObject.FromModels<T>(filtre.ShapeType, Dic.Values.Where(func));
                else
                    return DomainObject.FromModels<T>(filtre.ShapeType, Dic.Values.Where(func).Take(nb));
            }
        }

        public override List<T> GetObjectsById<T>(string shapType, IEnumerable<string> ids)
        {
            Dictionary<string, data.ModelBase> Dic = modelsFromFiles(shapType);
            if (Dic == null)
                return new List<T>();
            return DomainObject.FromModels<T>(shapType, Dic.Values.Where(x => ids.Contains(x.Id)));
        }

        public override int InternalGetCount(data.Filtre filtre)
        {
            Dictionary<string, data.ModelBase> Dic = modelsFromFiles(filtre.ShapeType);
            if (Dic == null)
                return 0;

            Func<data.ModelBase, bool> func = filtre.ExpressionFromFiltre();
            return Dic.Values.Where(func).Count();
        }

        public override bool InternalHas(data.Filtre filtre, int nbMin)
        {
            Dictionary<string, data.ModelBase> Dic = modelsFromFiles(filtre.ShapeType);
            if (Dic == null)
                return false;
            Func<data.ModelBase, bool> func = filtre.ExpressionFromFiltre();
            // Every match is counted rather than stopping at nbMin, so nbMin 0 returns true once
            // the file reads to a dictionary, but false when it reads to null.
            return Dic.Values.Where(func).Count() >= nbMin;
        }


        /// <summary>
        /// ecrit les models demandé dans les fichier
        /// </summary>
        /// <param name="shapetype">le type de model a enregistré</param>
        /// <param name="models">les données a enregistré</param>
        public void modelsToFiles<T>(string shapetype, T models, bool forUser = true) where T : new()
        {
            // forUser selects the per-user synchronisation folder, and false selects the common
            // one.
            var rootDir = forUser ? AppManagerAccess.Manager.SynchroDirectory : AppManagerAccess.Manager.CommonSynchroDirectory;

            // Only the part before the first dot names the file, so "Intervention.Detail" becomes
            // Intervention.dat; when no .dat exists, the .sec name is used, so a shape type with
            // no file yet is written as .sec.
            string filepath = Tools.Path.Combine(rootDir, (shapetype.Contains(".") ? shapetype.Split('.')[0] : shapetype) + ".dat");
            if (!Tools.File.Exists(filepath))
            {
                filepath = Tools.Path.Combine(rootDir, (shapetype.Contains(".") ? shapetype.Split('.')[0] : shapetype) + ".sec");
            }
            objectsFoFile(models, filepath);
        }
        public virtual void modelsToFiles(string shapetype, Dictionary<string, data.ModelBase> models)
        {
            this.modelsToFiles<Dictionary<string, data.ModelBase>>(shapetype, models, true);
        }

        /// <summary>
        /// lit les models demandé dans les fichier
        /// </summary>
        /// <param name="shapetype">le type de model a lire</param>
        public virtual Dictionary<string, data.ModelBase> modelsFromFiles(string shapetype)
        {
            return this.modelsFromFiles<Dictionary<string, data.ModelBase>>(shapetype, true);
        }

        public T modelsFromFiles<T>(string shapetype, bool forUser = true) where T : new()
        {
            var rootDir = forUser ? AppManagerAccess.Manager.SynchroDirectory : AppManagerAccess.Manager.CommonSynchroDirectory;

            string filepath = Tools.Path.Combine(rootDir, (shapetype.Contains(".") ? shapetype.Split('.')[0] : shapetype) + ".dat");
            if (!Tools.File.Exists(filepath))
            {
                filepath = Tools.Path.Combine(rootDir, (shapetype.Contains(".") ? shapetype.Split('.')[0] : shapetype) + ".sec");
            }

            return getObjectsFromFiles<T>(filepath);
        }

        public override void Reset(string shapeType)
        {
            // on recupere le fichier que l'on doit supprimer
            string filename = Tools.Path.Combine(AppManagerAccess.Manager.SynchroDirectory, shapeType + ".dat");
            // The full shapeType, dots included, forms the name here; .dat is preferred over .sec,
            // and only the per-user folder is searched.
            if (!Tools.File.Exists(filename))
            {
                filename = Tools.Path.Combine(AppManagerAccess.Manager.SynchroDirectory, shapeType + ".sec");
            }
            // on supprime le fichier
            if (Tools.File.Exists(filename))
            {
                // Missing files are skipped, so resetting a shape type that has no file does
                // nothing.
                Tools.File.Delete(filename);
            }
        }

    }
}
