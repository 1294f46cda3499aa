/*
 * Joins three other objects into one record: an ElementParc, a Personne exposed as Usager, and a
 * CodeLibelle exposed as RoleUsager. Each link is held twice, as a unique-id string and as a
 * cached object, and the id is the part copied from and back to the model. A link setter writes
 * the new id, puts it in ModifiedProperty, raises a change and only then stores the object, so the
 * id and the object always move together.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelRelUsager.
    /// </summary>
    public class RelUsager : DomainObject
    {
        public RelUsager() : this("") { }
        public RelUsager(string id) : base(id) { }
        public RelUsager(ModelBase model) : base(model) { }

        private string _elementParcId;
        public string ElementParcId => _elementParcId;
        private ElementParc _elementParc;
        public ElementParc ElementParc
        {
            get
            {
                // With no id the getter returns null and never calls the factory. After one fetch
                // the object stays cached, so later reads make no further factory call.
                if (_elementParc == null && _elementParcId != null) _elementParc = (ElementParc)DomainObjectFactory.GetObject(ELEMENTPARC, _elementParcId);
                return _elementParc;
            }
            set
            {
                // The test reads the ElementParc getter, so a set can first fetch the current
                // object. When the value passes as equal, nothing is written, recorded or raised.
                if (value != ElementParc)
                    if (value != null)
                    {
                        // All three writes take the same GetUniqueId result, so the field,
                        // ModifiedProperty and the change event agree on the new id.
                        _elementParcId = value.GetUniqueId();
                        ModifiedProperty["ElementParcId"] = value.GetUniqueId();
                        OnPropertyChange("ElementParcId", value.GetUniqueId());
                        SetValue(ref _elementParc, value, "ElementParc");
                    }
                    else
                    {
                        // Clearing puts a null id into ModifiedProperty, so the removal of the
                        // link is recorded as a change.
                        _elementParcId = null;
                        ModifiedProperty["ElementParcId"] = null;
                        OnPropertyChange("ElementParc", null);
                        SetValue(ref _elementParc, value, "ElementParc");
                    }
            }
        }
        private string _usagerId;
        public string UsagerId => _usagerId;
        private Personne _usager;
        public Personne Usager
        {
            get
            {
                if (_usager == null && _usagerId != null) _usager = (Personne)DomainObjectFactory.GetObject(PERSONNE, _usagerId);
                return _usager;
            }
            set
            {
                // Usager repeats the ElementParc steps with UsagerId as the field and
                // ModifiedProperty key; its object is fetched as a Personne.
                if (value != Usager)
                    if (value != null)
                    {
                        _usagerId = value.GetUniqueId();
                        ModifiedProperty["UsagerId"] = value.GetUniqueId();
                        OnPropertyChange("UsagerId", value.GetUniqueId());
                        SetValue(ref _usager, value, "Usager");
                    }
                    else
                    {
                        _usagerId = null;
                        ModifiedProperty["UsagerId"] = null;
                        OnPropertyChange("Usager", null);
                        SetValue(ref _usager, value, "Usager");
                    }
            }
        }
        private string _roleUsagerId;
        public string RoleUsagerId => _roleUsagerId;
        private CodeLibelle _roleUsager;
        public CodeLibelle RoleUsager
        {
            get
            {
                if (_roleUsager == null && _roleUsagerId != null) _roleUsager = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _roleUsagerId);
                return _roleUsager;
            }
            set
            {
                // RoleUsager repeats the same steps; its object is fetched under the CODELIBELLE
                // kind.
                if (value != RoleUsager)
                    if (value != null)
                    {
                        _roleUsagerId = value.GetUniqueId();
                        ModifiedProperty["RoleUsagerId"] = value.GetUniqueId();
                        OnPropertyChange("RoleUsagerId", value.GetUniqueId());
                        SetValue(ref _roleUsager, value, "RoleUsager");
                    }
                    else
                    {
                        _roleUsagerId = null;
                        ModifiedProperty["RoleUsagerId"] = null;
                        OnPropertyChange("RoleUsager", null);
                        SetValue(ref _roleUsager, value, "RoleUsager");
                    }
            }
        }

        /// <summary>
        /// Copies the stored values into the backing fields, so loading records no modification;
        /// linked objects are fetched from their ids on first read. AfterLoad comes last.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            // The cast throws InvalidCastException for any other model type, and by then base.Load
            // has already run.
            ModelRelUsager model = (ModelRelUsager)modelBase;
            _elementParcId = model.ElementParcId;
            _usagerId = model.UsagerId;
            _roleUsagerId = model.RoleUsagerId;

            // These shared fields are set after base.Load and before AfterLoad, so AfterLoad sees
            // the model's values in them.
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
