/*
 * Wraps a ModelMessageRecu record as a change-tracked DomainObject that joins a Personne as
 * Destinataire to a Message and carries a Lu flag. Load holds the two links as ids, and they
 * become objects through DomainObjectFactory on first read. Their setters update the id,
 * ModifiedProperty, the notification and the cached object together.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelMessageRecu.
    /// </summary>
    public class MessageRecu : DomainObject
    {
        /// <summary>
        /// All constructors defer to DomainObject; the parameterless one routes through the id
        /// overload.
        /// </summary>
        public MessageRecu() : this("") { }
        public MessageRecu(string id) : base(id) { }
        public MessageRecu(ModelBase model) : base(model) { }

        private bool _lu;
        /// <summary>
        /// A bool, so it is false until set or loaded; writes go through SetValue so the base sees
        /// the change.
        /// </summary>
        public bool Lu { get { return _lu; } set { SetValue(ref _lu, value, "Lu"); } }
        private string _destinataireId;
        public string DestinataireId => _destinataireId;
        private Personne _destinataire;
        public Personne Destinataire
        {
            get
            {
                // Fetched with PERSONNE only when nothing is cached and an id exists; later reads
                // reuse the cached Personne.
                if (_destinataire == null && _destinataireId != null) _destinataire = (Personne)DomainObjectFactory.GetObject(PERSONNE, _destinataireId);
                return _destinataire;
            }
            set
            {
                // Compared with the getter, which may fetch first; an unchanged recipient records
                // nothing.
                if (value != Destinataire)
                    if (value != null)
                    {
                        _destinataireId = value.GetUniqueId();
                        ModifiedProperty["DestinataireId"] = value.GetUniqueId();
                        OnPropertyChange("DestinataireId", value.GetUniqueId());
                        SetValue(ref _destinataire, value, "Destinataire");
                    }
                    else
                    {
                        // Clearing nulls both, raising the change under Destinataire instead of
                        // DestinataireId.
                        _destinataireId = null;
                        ModifiedProperty["DestinataireId"] = null;
                        OnPropertyChange("Destinataire", null);
                        SetValue(ref _destinataire, value, "Destinataire");
                    }
            }
        }
        private string _messageId;
        public string MessageId => _messageId;
        private Message _message;
        public Message Message
        {
            get
            {
                // The linked Message is fetched with MESSAGE on first read; until then only
                // MessageId is held.
                if (_message == null && _messageId != null) _message = (Message)DomainObjectFactory.GetObject(MESSAGE, _messageId);
                return _message;
            }
            set
            {
                if (value != Message)
                    if (value != null)
                    {
                        _messageId = value.GetUniqueId();
                        ModifiedProperty["MessageId"] = value.GetUniqueId();
                        OnPropertyChange("MessageId", value.GetUniqueId());
                        SetValue(ref _message, value, "Message");
                    }
                    else
                    {
                        _messageId = null;
                        ModifiedProperty["MessageId"] = null;
                        OnPropertyChange("Message", null);
                        SetValue(ref _message, value, "Message");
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
            // a ModelMessageRecu.
            base.Load(modelBase);
            ModelMessageRecu model = (ModelMessageRecu)modelBase;
            _lu = model.Lu;
            _destinataireId = model.DestinataireId;
            _messageId = model.MessageId;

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
