/*
 * Wraps a ModelMessage record as a change-tracked DomainObject with Objet and Corps strings, a
 * Personne as Emetteur and a CodeLibelle as TypeMessage. Load stores the two links as ids. The
 * getters fetch and cache those objects through DomainObjectFactory on first read, and the setters
 * keep the id, ModifiedProperty, the notification and the object together.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelMessage.
    /// </summary>
    public class Message : DomainObject
    {
        /// <summary>
        /// All constructors defer to DomainObject; the parameterless one routes through the id
        /// overload.
        /// </summary>
        public Message() : this("") { }
        public Message(string id) : base(id) { }
        public Message(ModelBase model) : base(model) { }

        private string _objet;
        /// <summary>
        /// Both text fields go through SetValue, so the base sees each edit; no length or null
        /// check is made here.
        /// </summary>
        public string Objet { get { return _objet; } set { SetValue(ref _objet, value, "Objet"); } }
        private string _corps;
        public string Corps { get { return _corps; } set { SetValue(ref _corps, value, "Corps"); } }
        private string _emetteurId;
        public string EmetteurId => _emetteurId;
        private Personne _emetteur;
        public Personne Emetteur
        {
            get
            {
                // Fetched with PERSONNE only when nothing is cached and an id exists; with no
                // cached sender a null EmetteurId gives a null Emetteur without a lookup.
                if (_emetteur == null && _emetteurId != null) _emetteur = (Personne)DomainObjectFactory.GetObject(PERSONNE, _emetteurId);
                return _emetteur;
            }
            set
            {
                // Compared with the getter, which may fetch first; assigning the current sender
                // does nothing.
                if (value != Emetteur)
                    if (value != null)
                    {
                        // The id and ModifiedProperty change before SetValue stores the object.
                        _emetteurId = value.GetUniqueId();
                        ModifiedProperty["EmetteurId"] = value.GetUniqueId();
                        OnPropertyChange("EmetteurId", value.GetUniqueId());
                        SetValue(ref _emetteur, value, "Emetteur");
                    }
                    else
                    {
                        // Clearing nulls both, raising the change under Emetteur instead of
                        // EmetteurId.
                        _emetteurId = null;
                        ModifiedProperty["EmetteurId"] = null;
                        OnPropertyChange("Emetteur", null);
                        SetValue(ref _emetteur, value, "Emetteur");
                    }
            }
        }
        private string _typeMessageId;
        public string TypeMessageId => _typeMessageId;
        private CodeLibelle _typeMessage;
        public CodeLibelle TypeMessage
        {
            get
            {
                // CODELIBELLE is the type constant; the result is cached in _typeMessage.
                if (_typeMessage == null && _typeMessageId != null) _typeMessage = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeMessageId);
                return _typeMessage;
            }
            set
            {
                if (value != TypeMessage)
                    if (value != null)
                    {
                        _typeMessageId = value.GetUniqueId();
                        ModifiedProperty["TypeMessageId"] = value.GetUniqueId();
                        OnPropertyChange("TypeMessageId", value.GetUniqueId());
                        SetValue(ref _typeMessage, value, "TypeMessage");
                    }
                    else
                    {
                        _typeMessageId = null;
                        ModifiedProperty["TypeMessageId"] = null;
                        OnPropertyChange("TypeMessage", null);
                        SetValue(ref _typeMessage, value, "TypeMessage");
                    }
            }
        }

        /// <summary>
        /// Copies the stored values into the backing fields, so loading records no modification;
        /// linked objects are fetched from their ids on first read. AfterLoad comes last.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            // The base part loads first; the cast throws InvalidCastException if the record is not
            // a ModelMessage.
            base.Load(modelBase);
            ModelMessage model = (ModelMessage)modelBase;
            _objet = model.Objet;
            _corps = model.Corps;
            _emetteurId = model.EmetteurId;
            _typeMessageId = model.TypeMessageId;

            // Inherited common fields are set after base.Load, so these values stay.
            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;
            // AfterLoad runs last with the typed model.
            AfterLoad(model);
        }
    }
}
