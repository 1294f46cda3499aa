using System.Threading.Tasks;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// View model of one stored object: Init keeps the object as Entity and copies its fields into
    /// the view model (BindToView); BindToEntity copies them back before a save.
    /// </summary>
    public abstract class EntityViewModel<T> : ViewModelBase where T : class
    {
        private T _entity;

        public T Entity
        {
            get { return _entity; }
            set { SetProperty(ref _entity, value); }
        }

        public virtual Task Init(T dao)
        {
            Entity = dao;
            BindToView();
            return Task.FromResult(true);
        }

        public virtual void BindToView()
        {
        }

        public virtual void BindToEntity()
        {
        }
    }
}
