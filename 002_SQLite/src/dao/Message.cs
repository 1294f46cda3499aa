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
        public Message() : this("") { }
        public Message(string id) : base(id) { }
        public Message(ModelBase model) : base(model) { }

        private string _emetteurId;
        public string EmetteurId => _emetteurId;

        /// <summary>
        /// Copies the stored values into the backing fields, so loading records no modification;
        /// linked objects are fetched from their ids on first read. AfterLoad comes last.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            ModelMessage model = (ModelMessage)modelBase;
            _emetteurId = model.EmetteurId;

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
