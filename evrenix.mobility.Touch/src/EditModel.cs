/*
 * Base page model over a persisted DomainObject that keeps the entity out of JSON. It exposes the
 * entity's unique id, an owner, and page and default view names, and the generic form adds a typed
 * Entity cast.
 */
using core;
using dao;
using Newtonsoft.Json;

namespace evrenix.mobility.Touch
{
    public class EditModel : ModelItem, IPageModel
    {
        /// <summary>
        /// Overridden only to add JsonIgnore; reads and writes go straight to the base.
        /// </summary>
        [JsonIgnore]
        public override DomainObject Persistent { get => base.Persistent; set => base.Persistent = value; }

        private string owner = null;
        public string Owner
        {
            get
            {
                // An explicitly set owner wins over the entity's owner, the user who created it.
                return owner ?? base.Persistent?.UserCreationId;
            }
            set
            {
                owner = value;
            }
        }

        /// <summary>
        /// Empty when no entity is attached, otherwise the entity's GetUniqueId result. It is
        /// virtual, so subclasses may supply another id.
        /// </summary>
        public virtual string Id
        {
            get
            {
                return Persistent == null ? string.Empty : Persistent.GetUniqueId();
            }
        }

        public string Page { get; set; }
        public string DefaultView { get; set; }
    }

    public class EditModel<T> : EditModel where T : DomainObject
    {
        /// <summary>
        /// Casts Persistent to T. A null Persistent gives null, and any other type throws
        /// InvalidCastException.
        /// </summary>
        [JsonIgnore]
        public T Entity
        {
            get
            {
                return (T)Persistent;
            }
        }
    }
}
