/*
 * Holds one Disponibilite record: a start DateTime, a day DateTime and a decimal quantity, plus a
 * link to a CouleurPlanning kept both as an id and as a lazily fetched object. Load copies the
 * stored ModelDisponibilite values into the fields. The CouleurPlanning object is requested from
 * DomainObjectFactory on the first read of Couleur. Setting Couleur updates the id,
 * ModifiedProperty and a change notification before storing the object.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelDisponibilite.
    /// </summary>
    public class Disponibilite : DomainObject
    {
        public Disponibilite() : this("") { }
        public Disponibilite(string id) : base(id) { }
        public Disponibilite(ModelBase model) : base(model) { }

        private DateTime _debut;
        /// <summary>
        /// Debut and Jour are separate stored dates; nothing here derives one from the other, and
        /// unset they read as DateTime.MinValue.
        /// </summary>
        public DateTime Debut { get { return _debut; } set { SetValue(ref _debut, value, "Debut"); } }
        private decimal _quantite;
        public decimal Quantite { get { return _quantite; } set { SetValue(ref _quantite, value, "Quantite"); } }
        private DateTime _jour;
        public DateTime Jour { get { return _jour; } set { SetValue(ref _jour, value, "Jour"); } }
        private string _couleurId;
        public string CouleurId => _couleurId;
        private CouleurPlanning _couleur;
        public CouleurPlanning Couleur
        {
            get
            {
                // The type is passed to GetObject as the literal "CouleurPlanning" rather than a
                // constant; a null id skips the call and returns null.
                if (_couleur == null && _couleurId != null) _couleur = (CouleurPlanning)DomainObjectFactory.GetObject("CouleurPlanning", _couleurId);
                return _couleur;
            }
            set
            {
                if (value != Couleur)
                    if (value != null)
                    {
                        _couleurId = value.GetUniqueId();
                        ModifiedProperty["CouleurId"] = value.GetUniqueId();
                        OnPropertyChange("CouleurId", value.GetUniqueId());
                        SetValue(ref _couleur, value, "Couleur");
                    }
                    else
                    {
                        _couleurId = null;
                        ModifiedProperty["CouleurId"] = null;
                        // Clearing notifies under Couleur, while setting a value notifies under
                        // CouleurId.
                        OnPropertyChange("Couleur", null);
                        SetValue(ref _couleur, value, "Couleur");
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
            // The cast throws InvalidCastException for any model other than ModelDisponibilite,
            // after base.Load has already run.
            ModelDisponibilite model = (ModelDisponibilite)modelBase;
            _debut = model.Debut;
            _quantite = model.Quantite;
            _jour = model.Jour;
            _couleurId = model.CouleurId;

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
