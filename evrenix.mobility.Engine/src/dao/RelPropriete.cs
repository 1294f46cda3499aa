/*
 * Holds one RelPropriete record: NumeroOrdre, four boolean flags, and links to a ProprieteDesc, an
 * Etablissement, a CodeLibelle and an ElementPerspective. Each link is an id paired with an object
 * that is fetched through DomainObjectFactory on first read and cached. Three further ids
 * (ParamEtablissement1Id, OrigineHeritageId, TypeElementParcId) have neither an object nor a
 * setter, so in this class only Load sets them. Each link setter updates the id, records it in
 * ModifiedProperty and notifies listeners before SetValue stores the object, so the id and the
 * object never disagree once a setter returns.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelRelPropriete.
    /// </summary>
    public class RelPropriete : DomainObject
    {
        public RelPropriete() : this("") { }
        public RelPropriete(string id) : base(id) { }
        public RelPropriete(ModelBase model) : base(model) { }

        /// <summary>
        /// The value is not range-checked: zero, negative or duplicate order numbers pass to
        /// SetValue unchanged.
        /// </summary>
        private int _numeroOrdre;
        public int NumeroOrdre { get { return _numeroOrdre; } set { SetValue(ref _numeroOrdre, value, "NumeroOrdre"); } }
        private bool _obligatoire;
        public bool Obligatoire { get { return _obligatoire; } set { SetValue(ref _obligatoire, value, "Obligatoire"); } }
        private bool _lectureSeule;
        public bool LectureSeule { get { return _lectureSeule; } set { SetValue(ref _lectureSeule, value, "LectureSeule"); } }
        private bool _visible;
        public bool Visible { get { return _visible; } set { SetValue(ref _visible, value, "Visible"); } }
        private bool _heritageAmont;
        public bool HeritageAmont { get { return _heritageAmont; } set { SetValue(ref _heritageAmont, value, "HeritageAmont"); } }
        private string _proprieteId;
        public string ProprieteId => _proprieteId;
        private ProprieteDesc _propriete;
        public ProprieteDesc Propriete
        {
            get
            {
                // Lookup uses the PROPRIETEDESC key and the stored id. The result is cached, so
                // later reads skip the factory until the setter replaces it.
                if (_propriete == null && _proprieteId != null) _propriete = (ProprieteDesc)DomainObjectFactory.GetObject(PROPRIETEDESC, _proprieteId);
                return _propriete;
            }
            set
            {
                // The comparison goes through the getter, so an assignment can trigger the lazy
                // fetch of the current value before deciding. Re-assigning the same object, or
                // null over no link, is a no-op.
                if (value != Propriete)
                    if (value != null)
                    {
                        // Writing the id first means ProprieteId already holds the new value when
                        // SetValue runs. For example, assigning a ProprieteDesc whose GetUniqueId
                        // returns "D7" leaves ProprieteId and ModifiedProperty["ProprieteId"] both
                        // at "D7".
                        _proprieteId = value.GetUniqueId();
                        ModifiedProperty["ProprieteId"] = value.GetUniqueId();
                        OnPropertyChange("ProprieteId", value.GetUniqueId());
                        SetValue(ref _propriete, value, "Propriete");
                    }
                    else
                    {
                        // Clearing records null under ProprieteId in ModifiedProperty, so removing
                        // the link is tracked as a change, not as an untouched field.
                        _proprieteId = null;
                        ModifiedProperty["ProprieteId"] = null;
                        OnPropertyChange("Propriete", null);
                        SetValue(ref _propriete, value, "Propriete");
                    }
            }
        }
        /// <summary>
        /// This is an id only, with no object property and no setter. It changes only when Load
        /// copies it from the model, and the second Etablissement id below is the only one of the
        /// pair with an object.
        /// </summary>
        private string _paramEtablissement1Id;
        public string ParamEtablissement1Id => _paramEtablissement1Id;
        private string _paramEtablissement2Id;
        public string ParamEtablissement2Id => _paramEtablissement2Id;
        private Etablissement _paramEtablissement2;
        public Etablissement ParamEtablissement2
        {
            get
            {
                // Uses the same lazy pattern under the ETABLISSEMENT key. A null
                // ParamEtablissement2Id returns null without calling the factory.
                if (_paramEtablissement2 == null && _paramEtablissement2Id != null) _paramEtablissement2 = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _paramEtablissement2Id);
                return _paramEtablissement2;
            }
            set
            {
                if (value != ParamEtablissement2)
                    if (value != null)
                    {
                        // Non-null branch: the id, the ModifiedProperty entry and the notification
                        // are all set from GetUniqueId before the object is stored.
                        _paramEtablissement2Id = value.GetUniqueId();
                        ModifiedProperty["ParamEtablissement2Id"] = value.GetUniqueId();
                        OnPropertyChange("ParamEtablissement2Id", value.GetUniqueId());
                        SetValue(ref _paramEtablissement2, value, "ParamEtablissement2");
                    }
                    else
                    {
                        _paramEtablissement2Id = null;
                        ModifiedProperty["ParamEtablissement2Id"] = null;
                        OnPropertyChange("ParamEtablissement2", null);
                        SetValue(ref _paramEtablissement2, value, "ParamEtablissement2");
                    }
            }
        }
        private string _roleEtablissementId;
        public string RoleEtablissementId => _roleEtablissementId;
        private CodeLibelle _roleEtablissement;
        public CodeLibelle RoleEtablissement
        {
            get
            {
                // The id is resolved through the CODELIBELLE key and cached after the first
                // successful read.
                if (_roleEtablissement == null && _roleEtablissementId != null) _roleEtablissement = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _roleEtablissementId);
                return _roleEtablissement;
            }
            set
            {
                if (value != RoleEtablissement)
                    if (value != null)
                    {
                        _roleEtablissementId = value.GetUniqueId();
                        ModifiedProperty["RoleEtablissementId"] = value.GetUniqueId();
                        OnPropertyChange("RoleEtablissementId", value.GetUniqueId());
                        SetValue(ref _roleEtablissement, value, "RoleEtablissement");
                    }
                    else
                    {
                        _roleEtablissementId = null;
                        ModifiedProperty["RoleEtablissementId"] = null;
                        OnPropertyChange("RoleEtablissement", null);
                        SetValue(ref _roleEtablissement, value, "RoleEtablissement");
                    }
            }
        }
        /// <summary>
        /// Like ParamEtablissement1Id, this id has no setter, so only Load sets it in this class.
        /// </summary>
        private string _origineHeritageId;
        public string OrigineHeritageId => _origineHeritageId;
        private string _elementPerspectiveId;
        public string ElementPerspectiveId => _elementPerspectiveId;
        private ElementPerspective _elementPerspective;
        public ElementPerspective ElementPerspective
        {
            get
            {
                // The id is resolved through the ELEMENTPERSPECTIVE key. Reads before any id is
                // loaded or assigned return null.
                if (_elementPerspective == null && _elementPerspectiveId != null) _elementPerspective = (ElementPerspective)DomainObjectFactory.GetObject(ELEMENTPERSPECTIVE, _elementPerspectiveId);
                return _elementPerspective;
            }
            set
            {
                if (value != ElementPerspective)
                    if (value != null)
                    {
                        _elementPerspectiveId = value.GetUniqueId();
                        ModifiedProperty["ElementPerspectiveId"] = value.GetUniqueId();
                        OnPropertyChange("ElementPerspectiveId", value.GetUniqueId());
                        SetValue(ref _elementPerspective, value, "ElementPerspective");
                    }
                    else
                    {
                        // Clearing the link sets both the id field and its ModifiedProperty entry
                        // to null before SetValue clears the object.
                        _elementPerspectiveId = null;
                        ModifiedProperty["ElementPerspectiveId"] = null;
                        OnPropertyChange("ElementPerspective", null);
                        SetValue(ref _elementPerspective, value, "ElementPerspective");
                    }
            }
        }
        /// <summary>
        /// This is an id without an object or setter; only Load sets it here.
        /// </summary>
        private string _typeElementParcId;
        public string TypeElementParcId => _typeElementParcId;

        /// <summary>
        /// Copies the stored values into the backing fields, so loading records no modification;
        /// linked objects are fetched from their ids on first read. AfterLoad comes last.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            // The base load runs first, so the shared fields assigned further down end up with
            // this model's values whatever the base set.
            base.Load(modelBase);
            // The cast is direct: a model of another type throws InvalidCastException, and
            // base.Load has already run by then.
            ModelRelPropriete model = (ModelRelPropriete)modelBase;
            _numeroOrdre = model.NumeroOrdre;
            _obligatoire = model.Obligatoire;
            _lectureSeule = model.LectureSeule;
            _visible = model.Visible;
            _heritageAmont = model.HeritageAmont;
            _proprieteId = model.ProprieteId;
            _paramEtablissement1Id = model.ParamEtablissement1Id;
            _paramEtablissement2Id = model.ParamEtablissement2Id;
            _roleEtablissementId = model.RoleEtablissementId;
            _origineHeritageId = model.OrigineHeritageId;
            _elementPerspectiveId = model.ElementPerspectiveId;
            _typeElementParcId = model.TypeElementParcId;

            // These fields are declared outside this class but are set here from the same model,
            // before AfterLoad sees the object.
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
