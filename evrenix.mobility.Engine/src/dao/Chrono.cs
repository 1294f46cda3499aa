using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelChrono.
    /// </summary>
    public class Chrono : DomainObject
    {
        public Chrono() : this("") { }
        public Chrono(string id) : base(id) { }
        public Chrono(ModelBase model) : base(model) { }

        private decimal _valeur;
        public decimal Valeur { get { return _valeur; } set { SetValue(ref _valeur, value, "Valeur"); } }
        private int _longueur;
        public int Longueur { get { return _longueur; } set { SetValue(ref _longueur, value, "Longueur"); } }

        /// <summary>
        /// Copies the stored values into the backing fields, so loading records no modification;
        /// linked objects are fetched from their ids on first read. AfterLoad comes last.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            ModelChrono model = (ModelChrono)modelBase;
            _valeur = model.Valeur;
            _longueur = model.Longueur;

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
