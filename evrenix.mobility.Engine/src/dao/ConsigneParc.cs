/*
 * Holds one instruction attached to a fleet element as a DomainObject, loaded from a
 * ModelConsigneParc. Links to the element (Parc), the instruction type and the parent instruction
 * are kept as id strings plus cached objects. Each cached object is fetched from
 * DomainObjectFactory on its first read. Unlike the other links, TypeConsigneId and ConsigneId can
 * also be assigned directly, which bypasses modification tracking and change events. Flag is a
 * plain in-memory value that Load never touches.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelConsigneParc.
    /// </summary>
    public class ConsigneParc : DomainObject
    {
        /// <summary>
        /// An object built this way starts with the empty string as its id.
        /// </summary>
        public ConsigneParc() : this("") { }

        /// <summary>
        /// Marker copied onto the intervention instruction built from this one; not stored.
        /// </summary>
        public int Flag { get; set; }
        public ConsigneParc(string id) : base(id) { }
        public ConsigneParc(ModelBase model) : base(model) { }

        /// <summary>
        /// Id of the linked fleet element, set only by Load or by the Parc setter.
        /// </summary>
        private string _parcId;
        public string ParcId => _parcId;
        private ElementParc _parc;
        public ElementParc Parc
        {
            get
            {
                // With _parcId "P7" and no cache, the first read asks the factory for "P7" under
                // ELEMENTPARC and keeps the result; a null result leaves the cache empty, so the
                // next read asks again.
                if (_parc == null && _parcId != null) _parc = (ElementParc)DomainObjectFactory.GetObject(ELEMENTPARC, _parcId);
                return _parc;
            }
            set
            {
                // The getter runs before the comparison, so the current element may be fetched
                // just to be compared. Assigning the same object changes nothing.
                if (value != Parc)
                    if (value != null)
                    {
                        // The id is set and recorded under "ParcId" before SetValue stores the
                        // object.
                        _parcId = value.GetUniqueId();
                        ModifiedProperty["ParcId"] = value.GetUniqueId();
                        OnPropertyChange("ParcId", value.GetUniqueId());
                        SetValue(ref _parc, value, "Parc");
                    }
                    else
                    {
                        // Clearing records a null "ParcId" in ModifiedProperty rather than
                        // removing the entry.
                        _parcId = null;
                        ModifiedProperty["ParcId"] = null;
                        OnPropertyChange("Parc", null);
                        SetValue(ref _parc, value, "Parc");
                    }
            }
        }
        private string _note;
        public string Note { get { return _note; } set { SetValue(ref _note, value, "Note"); } }
        private string _typeConsigneId;
        /// <summary>
        /// Settable so rows read straight from the local store (QueryDataGeneric) carry their link.
        /// </summary>
        public string TypeConsigneId { get { return _typeConsigneId; } set { _typeConsigneId = value; } }
        /// <summary>
        /// A direct assignment to TypeConsigneId leaves this cache in place. Once TypeConsigne has
        /// been read, changing the id no longer changes what the getter returns.
        /// </summary>
        private CodeLibelle _typeConsigne;
        public CodeLibelle TypeConsigne
        {
            get
            {
                // Resolves the type as a CodeLibelle under CODELIBELLE only while the cache is
                // empty and the id is known.
                if (_typeConsigne == null && _typeConsigneId != null) _typeConsigne = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeConsigneId);
                return _typeConsigne;
            }
            set
            {
                if (value != TypeConsigne)
                    if (value != null)
                    {
                        // Going through this setter rather than through TypeConsigneId is what
                        // puts the change into ModifiedProperty.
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
        private string _codeSite;
        public string CodeSite { get { return _codeSite; } set { SetValue(ref _codeSite, value, "CodeSite"); } }
        private string _consigneId;
        /// <summary>
        /// Settable so rows read straight from the local store (QueryDataGeneric) carry their link.
        /// </summary>
        public string ConsigneId { get { return _consigneId; } set { _consigneId = value; } }
        /// <summary>
        /// Like _typeConsigne, this cache is not cleared when ConsigneId is assigned directly.
        /// </summary>
        private Consigne _consigne;
        public Consigne Consigne
        {
            get
            {
                // Resolves the parent instruction under CONSIGNE from _consigneId on first read.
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
        /// <summary>
        /// Picture bytes and the picture path are two separate values; neither is derived from the
        /// other here.
        /// </summary>
        private byte[] _pictogramme;
        public byte[] Pictogramme { get { return _pictogramme; } set { SetValue(ref _pictogramme, value, "Pictogramme"); } }
        private string _pictogrammePath;
        public string PictogrammePath { get { return _pictogrammePath; } set { SetValue(ref _pictogrammePath, value, "PictogrammePath"); } }

        /// <summary>
        /// Copies the stored values into the backing fields, so loading records no modification;
        /// linked objects are fetched from their ids on first read. AfterLoad comes last.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            // Throws InvalidCastException for any other model type.
            ModelConsigneParc model = (ModelConsigneParc)modelBase;
            _parcId = model.ParcId;
            _note = model.Note;
            // Load writes the same fields that the settable id properties expose, with no
            // modification recorded either way.
            _typeConsigneId = model.TypeConsigneId;
            _codeSite = model.CodeSite;
            _consigneId = model.ConsigneId;
            _pictogramme = model.Pictogramme;
            _pictogrammePath = model.PictogrammePath;

            // Assigned after base.Load, so these model values replace whatever base.Load set in
            // the common fields.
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
