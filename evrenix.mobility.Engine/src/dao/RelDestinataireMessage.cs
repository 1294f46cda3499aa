/*
 * Wraps a stored recipient-message row as an editable object that holds AdresseMail and a link to
 * one Personne. The link is kept as an id plus an object fetched from that id on first read. Load
 * fills the backing fields straight from the model. After that, AdresseMail edits go through
 * SetValue, and the Personne setter keeps the id, the ModifiedProperty entry and the cached object
 * in step.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelRelDestinataireMessage.
    /// </summary>
    public class RelDestinataireMessage : DomainObject
    {
        public RelDestinataireMessage() : this("") { }
        public RelDestinataireMessage(string id) : base(id) { }
        public RelDestinataireMessage(ModelBase model) : base(model) { }

        private string _adresseMail;
        public string AdresseMail { get { return _adresseMail; } set { SetValue(ref _adresseMail, value, "AdresseMail"); } }
        private string _personneId;
        public string PersonneId => _personneId;
        private Personne _personne;
        public Personne Personne
        {
            get
            {
                // The fetch runs only when no object is cached and an id exists. With a null id
                // the getter returns null without a lookup, and once fetched the object is reused
                // on every later read.
                if (_personne == null && _personneId != null) _personne = (Personne)DomainObjectFactory.GetObject(PERSONNE, _personneId);
                return _personne;
            }
            set
            {
                // The comparison reads the getter, so assigning may first fetch the current
                // Personne. Assigning the object already held, or null when there is no link,
                // changes nothing and raises nothing.
                if (value != Personne)
                    if (value != null)
                    {
                        // The id is written before SetValue stores the object, so PersonneId
                        // already matches when SetValue runs. For example, an object whose
                        // GetUniqueId gives "P1" leaves both _personneId and
                        // ModifiedProperty["PersonneId"] at "P1".
                        _personneId = value.GetUniqueId();
                        ModifiedProperty["PersonneId"] = value.GetUniqueId();
                        OnPropertyChange("PersonneId", value.GetUniqueId());
                        SetValue(ref _personne, value, "Personne");
                    }
                    else
                    {
                        _personneId = null;
                        ModifiedProperty["PersonneId"] = null;
                        OnPropertyChange("Personne", null);
                        SetValue(ref _personne, value, "Personne");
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
            ModelRelDestinataireMessage model = (ModelRelDestinataireMessage)modelBase;
            _adresseMail = model.AdresseMail;
            _personneId = model.PersonneId;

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
