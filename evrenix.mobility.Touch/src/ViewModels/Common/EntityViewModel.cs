using System.Threading.Tasks;
using dao;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.UIKit.Dialogs;
using core;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// View model of one stored object: Init keeps the object as Entity; Load copies its fields
    /// into the view model (BindToView), once the subclass has loaded what they read (its Init
    /// calls Load or BindToView itself); BindToEntity copies them back before a save.
    /// </summary>
    public abstract class EntityViewModel<T> : ViewModelBase where T : class
    {
        protected T _dao;

        public T Entity
        {
            get { return _dao; }
            set { SetProperty(ref _dao, value); }
        }

        public virtual Task Init(T dao)
        {
            Entity = dao;
            return Task.FromResult(true);
        }

        public override Task Load(bool reload = false)
        {
            BindToView();
            return base.Load(reload);
        }

        public virtual void BindToView()
        {
        }

        public virtual void BindToEntity()
        {
        }

        /// <summary>
        /// Deletes the object (its save state is queued for the next sync); when notifyUser, a
        /// failed delete is told with a toast. The form models override it to refuse first.
        /// </summary>
        public virtual Task<bool> Delete(DomainObject objToDeleted, bool notifyUser = true)
        {
            bool deleted = objToDeleted != null && objToDeleted.Delete();
            if (!deleted && notifyUser)
                Toast.Show(Toast.EBadge.Error, Trad.erreur_enregistrement.UpperFirstChar());
            return Task.FromResult(deleted);
        }
    }
}
