/*
 * Holds one operation-instruction record as a DomainObject. Plain values (Note, Pictogramme) are
 * stored through SetValue, while each link to another object (Operation, TypeConsigne,
 * Perspective, Consigne, ContexteActivation) is kept as an id string plus a cached object. Load
 * fills the fields straight from a ModelConsigneOperation, so after loading only the ids are
 * known. Each getter asks DomainObjectFactory for its object on first read and keeps the result.
 * Each link setter updates the id, records it in ModifiedProperty under the id's name and raises
 * the change, then hands the object to SetValue.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelConsigneOperation.
    /// </summary>
    public class ConsigneOperation : DomainObject
    {
        /// <summary>
        /// An object built this way starts with the empty string as its id, which is passed on
        /// through the string constructor to the base.
        /// </summary>
        public ConsigneOperation() : this("") { }
        public ConsigneOperation(string id) : base(id) { }
        public ConsigneOperation(ModelBase model) : base(model) { }

        /// <summary>
        /// Id of the linked operation, filled only by Load or by the Operation setter, since
        /// OperationId itself is read-only.
        /// </summary>
        private string _operationId;
        public string OperationId => _operationId;
        /// <summary>
        /// Cache for the linked operation; it stays null until Operation is read with a known id or
        /// is assigned.
        /// </summary>
        private OperationMaintenance _operation;
        public OperationMaintenance Operation
        {
            get
            {
                // Fetches only while the cache is empty and an id is known. With _operationId
                // "A1", the first read asks the factory for "A1" and later reads reuse that
                // object. If the factory returns null the cache stays empty, so the next read asks
                // again; an object of another type makes the cast throw.
                if (_operation == null && _operationId != null) _operation = (OperationMaintenance)DomainObjectFactory.GetObject(OPERATIONMAINTENANCE, _operationId);
                return _operation;
            }
            set
            {
                // Compares against the current value read through the getter, so assigning while
                // only an id is known fetches the linked object first. Assigning the object
                // already held records nothing and raises no change.
                if (value != Operation)
                    if (value != null)
                    {
                        // The id is written before the object, so OperationId and ModifiedProperty
                        // already hold it when the change is raised. For example, an operation
                        // whose GetUniqueId gives "A1" leaves _operationId,
                        // ModifiedProperty["OperationId"] and the event value all at "A1".
                        _operationId = value.GetUniqueId();
                        ModifiedProperty["OperationId"] = value.GetUniqueId();
                        OnPropertyChange("OperationId", value.GetUniqueId());
                        SetValue(ref _operation, value, "Operation");
                    }
                    else
                    {
                        // Clearing keeps the key in ModifiedProperty with a null value, so the
                        // removal of the link is recorded as a change of the id.
                        _operationId = null;
                        ModifiedProperty["OperationId"] = null;
                        OnPropertyChange("Operation", null);
                        SetValue(ref _operation, value, "Operation");
                    }
            }
        }
        private string _note;
        public string Note { get { return _note; } set { SetValue(ref _note, value, "Note"); } }
        private string _typeConsigneId;
        public string TypeConsigneId => _typeConsigneId;
        private CodeLibelle _typeConsigne;
        public CodeLibelle TypeConsigne
        {
            get
            {
                // Same lazy fetch as Operation, here resolving the instruction type as a
                // CodeLibelle under the CODELIBELLE key; a null result is retried on the next
                // read.
                if (_typeConsigne == null && _typeConsigneId != null) _typeConsigne = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeConsigneId);
                return _typeConsigne;
            }
            set
            {
                // Reading TypeConsigne here may trigger the fetch above before the comparison is
                // made.
                if (value != TypeConsigne)
                    if (value != null)
                    {
                        _typeConsigneId = value.GetUniqueId();
                        ModifiedProperty["TypeConsigneId"] = value.GetUniqueId();
                        OnPropertyChange("TypeConsigneId", value.GetUniqueId());
                        SetValue(ref _typeConsigne, value, "TypeConsigne");
                    }
                    else
                    {
                        _typeConsigneId = null;
                        ModifiedProperty["TypeConsigneId"] = null;
                        OnPropertyChange("TypeConsigne", null);
                        SetValue(ref _typeConsigne, value, "TypeConsigne");
                    }
            }
        }
        private string _perspectiveId;
        public string PerspectiveId => _perspectiveId;
        private ElementPerspective _perspective;
        public ElementPerspective Perspective
        {
            get
            {
                // Resolves the perspective element from _perspectiveId on first read under the
                // ELEMENTPERSPECTIVE key and keeps it for later reads.
                if (_perspective == null && _perspectiveId != null) _perspective = (ElementPerspective)DomainObjectFactory.GetObject(ELEMENTPERSPECTIVE, _perspectiveId);
                return _perspective;
            }
            set
            {
                if (value != Perspective)
                    if (value != null)
                    {
                        _perspectiveId = value.GetUniqueId();
                        ModifiedProperty["PerspectiveId"] = value.GetUniqueId();
                        OnPropertyChange("PerspectiveId", value.GetUniqueId());
                        SetValue(ref _perspective, value, "Perspective");
                    }
                    else
                    {
                        _perspectiveId = null;
                        ModifiedProperty["PerspectiveId"] = null;
                        OnPropertyChange("Perspective", null);
                        SetValue(ref _perspective, value, "Perspective");
                    }
            }
        }
        /// <summary>
        /// The field keeps whatever array reference it is given, so later changes to that array's
        /// contents pass through no setter.
        /// </summary>
        private byte[] _pictogramme;
        public byte[] Pictogramme { get { return _pictogramme; } set { SetValue(ref _pictogramme, value, "Pictogramme"); } }
        private string _consigneId;
        public string ConsigneId => _consigneId;
        private Consigne _consigne;
        public Consigne Consigne
        {
            get
            {
                // Resolves the parent instruction under the CONSIGNE key from _consigneId and
                // caches it.
                if (_consigne == null && _consigneId != null) _consigne = (Consigne)DomainObjectFactory.GetObject(CONSIGNE, _consigneId);
                return _consigne;
            }
            set
            {
                if (value != Consigne)
                    if (value != null)
                    {
                        _consigneId = value.GetUniqueId();
                        ModifiedProperty["ConsigneId"] = value.GetUniqueId();
                        OnPropertyChange("ConsigneId", value.GetUniqueId());
                        SetValue(ref _consigne, value, "Consigne");
                    }
                    else
                    {
                        _consigneId = null;
                        ModifiedProperty["ConsigneId"] = null;
                        OnPropertyChange("Consigne", null);
                        SetValue(ref _consigne, value, "Consigne");
                    }
            }
        }
        private string _contexteActivationId;
        public string ContexteActivationId => _contexteActivationId;
        private ContexteActivation _contexteActivation;
        public ContexteActivation ContexteActivation
        {
            get
            {
                // Resolves the activation context under the CONTEXTEACTIVATION key from
                // _contexteActivationId and caches it.
                if (_contexteActivation == null && _contexteActivationId != null) _contexteActivation = (ContexteActivation)DomainObjectFactory.GetObject(CONTEXTEACTIVATION, _contexteActivationId);
                return _contexteActivation;
            }
            set
            {
                if (value != ContexteActivation)
                    if (value != null)
                    {
                        _contexteActivationId = value.GetUniqueId();
                        ModifiedProperty["ContexteActivationId"] = value.GetUniqueId();
                        OnPropertyChange("ContexteActivationId", value.GetUniqueId());
                        SetValue(ref _contexteActivation, value, "ContexteActivation");
                    }
                    else
                    {
                        _contexteActivationId = null;
                        ModifiedProperty["ContexteActivationId"] = null;
                        OnPropertyChange("ContexteActivation", null);
                        SetValue(ref _contexteActivation, value, "ContexteActivation");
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
            // Throws InvalidCastException when given a model of any other type, after base.Load
            // has already run.
            ModelConsigneOperation model = (ModelConsigneOperation)modelBase;
            _operationId = model.OperationId;
            _note = model.Note;
            _typeConsigneId = model.TypeConsigneId;
            _perspectiveId = model.PerspectiveId;
            _pictogramme = model.Pictogramme;
            _consigneId = model.ConsigneId;
            _contexteActivationId = model.ContexteActivationId;

            // These common fields are assigned after base.Load, so the model's values replace
            // anything base.Load put in them.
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
