/*
 * Domain object for a perspective element with a code, a perspective code and an appellation. It
 * also holds two references, a parent element and a CodeLibelle type, each stored as a unique-id
 * string beside a lazily resolved object. Load fills the id strings and base fields from a
 * ModelElementPerspective but leaves the objects unset, and the getters then resolve them through
 * DomainObjectFactory on first read. Apart from Load, the reference setters are the only way to
 * change the id strings, and they record the new id in ModifiedProperty before storing the object
 * through SetValue.
 */
using data;

namespace dao
{
    public class ElementPerspective : DomainObject
    {
        private string _code;
        private string _codePerspective;
        private string _appellation;
        private string _pereId;
        private ElementPerspective _pere;
        private string _typePerspectiveId;
        private CodeLibelle _typePerspective;

        public ElementPerspective() : this("") { }

        public ElementPerspective(string id) : base(id) { }

        public ElementPerspective(ModelBase model) : base(model) { }

        public string Code
        {
            get => _code;
            set => this.SetValue(ref _code, value);
        }

        public string CodePerspective
        {
            get => _codePerspective;
            set => this.SetValue(ref _codePerspective, value);
        }

        public string Appellation
        {
            get => _appellation;
            set => this.SetValue(ref _appellation, value);
        }

        public string PereId
        {
            get => _pereId;
            // **Note : aucun setter
        }

        public ElementPerspective Pere
        {
            get
            {
                // Resolves the parent from its id on first read and caches it. With no id the
                // getter returns null, and if the factory yields null the lookup runs again on the
                // next read.
                if (_pere == null && _pereId is not null)
                    _pere = (ElementPerspective)DomainObjectFactory.GetObject(ELEMENTPERSPECTIVE, _pereId);
                return _pere;
            }
            set
            {
                // Comparing against the getter rather than the field resolves the current parent
                // first, so setting the parent already held, loaded or not, returns early with
                // nothing recorded.
                if (value == Pere)
                    return;
                if (value != null)
                {
                    // The id, the ModifiedProperty entry and the notification are written before
                    // SetValue stores the object itself.
                    _pereId = value.GetUniqueId();
                    ModifiedProperty[@"PereId"] = value.GetUniqueId();
                    OnPropertyChange(@"PereId", value.GetUniqueId());
                    SetValue(ref _pere, value);
                }
                else
                {
                    // Clearing the id as well as the object keeps the lazy getter from reloading
                    // the old parent.
                    _pereId = null;
                    ModifiedProperty[@"PereId"] = null;
                    OnPropertyChange(@"Pere", null);
                    SetValue(ref _pere, value);
                }
            }

        }

        public string TypePerspectiveId
        {
            get => _typePerspectiveId;
            // **Note : aucun setter
        }

        public CodeLibelle TypePerspective
        {
            get
            {
                // Same lazy resolution as Pere, looked up under the CODELIBELLE key.
                if (_typePerspective == null && _typePerspectiveId is not null)
                    _typePerspective = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typePerspectiveId);
                return _typePerspective;
            }
            set
            {
                if (value == TypePerspective)
                    return;
                if (value != null)
                {
                    _typePerspectiveId = value.GetUniqueId();
                    ModifiedProperty[@"TypePerspectiveId"] = value.GetUniqueId();
                    OnPropertyChange(@"TypePerspectiveId", value.GetUniqueId());
                    SetValue(ref _typePerspective, value);
                }
                else
                {
                    _typePerspectiveId = null;
                    ModifiedProperty[@"TypePerspectiveId"] = null;
                    OnPropertyChange(@"TypePerspective", null);
                    SetValue(ref _typePerspective, value);
                }
            }

        }

        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            // A model of any other type makes this cast throw InvalidCastException.
            var model = (ModelElementPerspective)modelBase;
            _code = model.Code;
            _codePerspective = model.CodePerspective;
            _appellation = model.Appellation;
            // Only the ids are copied here, and the getters resolve the parent and type objects
            // from them when they are first read.
            _pereId = model.PereId;
            _typePerspectiveId = model.TypePerspectiveId;
            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;
            AfterLoad(model);
        }
    }
}
