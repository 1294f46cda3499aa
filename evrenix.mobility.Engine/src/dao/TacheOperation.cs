/*
 * Holds a Note, an order number and a link to a Tache. Note and NumeroOrdre are set through
 * SetValue, while the Tache link keeps a saved unique id plus an object that DomainObjectFactory
 * supplies by that id when first read. Load fills all fields from ModelTacheOperation before
 * AfterLoad.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelTacheOperation.
    /// </summary>
    public class TacheOperation : DomainObject
    {
        public TacheOperation() : this("") { }
        public TacheOperation(string id) : base(id) { }
        public TacheOperation(ModelBase model) : base(model) { }

        private string _note;
        public string Note { get { return _note; } set { SetValue(ref _note, value, "Note"); } }
        private int _numeroOrdre;
        /// <summary>
        /// NumeroOrdre is an int, so a new object reads 0 until the value is set or loaded.
        /// </summary>
        public int NumeroOrdre { get { return _numeroOrdre; } set { SetValue(ref _numeroOrdre, value, "NumeroOrdre"); } }
        private string _tacheId;
        public string TacheId => _tacheId;
        private Tache _tache;
        public Tache Tache
        {
            get
            {
                // A null _tacheId gives null with no factory call; once fetched, the Tache stays
                // cached for later reads.
                if (_tache == null && _tacheId != null) _tache = (Tache)DomainObjectFactory.GetObject(TACHE, _tacheId);
                return _tache;
            }
            set
            {
                // Assigning writes TacheId to the field, to ModifiedProperty and to the change
                // event before storing the object; assigning null clears the id in the field and
                // in ModifiedProperty.
                if (value != Tache)
                    if (value != null)
                    {
                        _tacheId = value.GetUniqueId();
                        ModifiedProperty["TacheId"] = value.GetUniqueId();
                        OnPropertyChange("TacheId", value.GetUniqueId());
                        SetValue(ref _tache, value, "Tache");
                    }
                    else
                    {
                        _tacheId = null;
                        ModifiedProperty["TacheId"] = null;
                        OnPropertyChange("Tache", null);
                        SetValue(ref _tache, value, "Tache");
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
            // Throws InvalidCastException for a model that is not a ModelTacheOperation, after
            // base.Load has already run.
            ModelTacheOperation model = (ModelTacheOperation)modelBase;
            _note = model.Note;
            _numeroOrdre = model.NumeroOrdre;
            _tacheId = model.TacheId;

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
