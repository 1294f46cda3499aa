using System;
using System.Threading.Tasks;
using core;
using data;
using service;
using tools;

namespace dao {
    public abstract class BaseFactory {
        #region Persistent
        DomainObject persistent;
        /// <summary>
        /// Setting the same object with the same id keeps the cached data; any change of object or
        /// id calls ResetPersistent.
        /// </summary>
        public DomainObject Persistent { get { return persistent; } set { if (persistent != value || persistentId != value?.GetUniqueId()) { persistent = value; persistentId = (value == null ? string.Empty : value.GetUniqueId()); ResetPersistent(); } else { persistent = value; persistentId = (value == null ? string.Empty : value.GetUniqueId()); } } }
        string persistentId;
        /// <summary>
        /// Changing only the id also clears the cached data, while the object is kept.
        /// </summary>
        public string PersistentId { get { return persistentId; } set { if (persistentId != value) { persistentId = value; ResetPersistent(); } } }
        protected virtual void ResetPersistent() {; }
        #endregion

        public bool OnLine { get; set; }

        /// <summary>
        /// Appel la fonction action et retourne son resultat avec les possibilités suivantes :
        ///  * Limiter l'appel qu'aux donnees en local
        ///  * N'appeler que les données en base
        ///  * Eventuellement indiquer que le synchronisation doit être automatiquement effectuée
        /// Note : Lorsque les donnees en base sont invalides, il faut mettre notify à true pour permettre à l'utilisateur de voir les donnees invalides
        /// </summary>
        /// <param name="action">Fonction à appeler</param>
        /// <param name="canCallOnline">Indique si les donnees en base peuvent etre appelees</param>
        /// <param name="onlyOnline">Indique que seules les donnees en base doivent être appelees</param>
        /// <param name="pull">Indique que la synchronisation doit être effectuée</param>
        /// <param name="notify">Option de synchronisation, définissant si on permet à l'utilisateur de voir les erreurs de synchronisation</param>
        /// <returns></returns>
        public bool GetDataSource(Func<bool> action, bool canCallOnline = true, bool onlyOnline = false, bool notify = false, bool pull = true) {
            // Runs action locally first, unless onlyOnline and a connection is possible. action
            // can run twice: once locally, then online.
            if ((onlyOnline && EvrenixServices.CanConnect) || !action()) {
                if (canCallOnline) {
                    // OnLine is true only during the online call and reset in finally even if it
                    // throws, so factories know which store they read.
                    OnLine = true;
                    try {
                        return EvrenixServices.ExecuteAndResult(() => action(), notify:notify, pull: pull);
                    } finally {
                        OnLine = false;
                    }
                } else {
                    // A local failure with canCallOnline false returns false without trying the
                    // server.
                    return false;
                }
            } else {
                return true;
            }
        }
        /// <summary>
        /// A l'issue de la 'synchro' si des données n'ont pas pus être transmises, on transmet à chaque 'métier' la possibilité de traiter la donnée enregistrée
        /// </summary>
        /// <param name="failedSyncData"></param>
        /// <returns></returns>
        public virtual Task<bool> OnFailedSyncData(SaveState failedSyncData, EvrenixServiceResult result) { return Task.FromResult(false); }
    } //Fin class BaseFactory
}
