/*
 * Domain object with no fields of its own: Load casts the model to ModelDevise, copies the shared
 * base fields (dates, id, label, users, active flag, unique id), then calls AfterLoad.
 */
using data;

namespace dao
{
    public class Devise : DomainObject
    {
        public Devise() : this("") { }

        public Devise(string id) : base(id) { }

        public Devise(ModelBase model) : base(model) { }

        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            // A model of any other type makes this cast throw InvalidCastException.
            var model = (ModelDevise)modelBase;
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
