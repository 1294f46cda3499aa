/*
 * Wraps a ModelPeriodeAstreinte record as a change-tracked DomainObject with two dates, a decimal
 * Quantite and a linked ZoneAstreinte. Load fills the fields directly, and the zone is kept as an
 * id that is fetched through DomainObjectFactory on first read.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelPeriodeAstreinte.
    /// </summary>
    public class PeriodeAstreinte : DomainObject
    {
        /// <summary>
        /// All constructors defer to DomainObject; the parameterless one routes through the id
        /// overload.
        /// </summary>
        public PeriodeAstreinte() : this("") { }
        public PeriodeAstreinte(string id) : base(id) { }
        public PeriodeAstreinte(ModelBase model) : base(model) { }

        private DateTime _debut;
        /// <summary>
        /// DateTime is a value type, so Debut and Jour are never null and hold default(DateTime)
        /// until set or loaded; nothing here ties the two together.
        /// </summary>
        public DateTime Debut { get { return _debut; } set { SetValue(ref _debut, value, "Debut"); } }
        private decimal _quantite;
        /// <summary>
        /// Stored as given through SetValue, with no range or sign check.
        /// </summary>
        public decimal Quantite { get { return _quantite; } set { SetValue(ref _quantite, value, "Quantite"); } }
        private DateTime _jour;
        public DateTime Jour { get { return _jour; } set { SetValue(ref _jour, value, "Jour"); } }
        private string _zoneAstreinteId;
        public string ZoneAstreinteId => _zoneAstreinteId;
        private ZoneAstreinte _zoneAstreinte;
        public ZoneAstreinte ZoneAstreinte
        {
            get
            {
                // Fetched with ZONEASTREINTE only when nothing is cached and an id exists; with no
                // cached zone a null id yields null.
                if (_zoneAstreinte == null && _zoneAstreinteId != null) _zoneAstreinte = (ZoneAstreinte)DomainObjectFactory.GetObject(ZONEASTREINTE, _zoneAstreinteId);
                return _zoneAstreinte;
            }
            set
            {
                // Compared with the getter, which may fetch first; setting the same zone is a
                // no-op, and null clears both id and object.
                if (value != ZoneAstreinte)
                    if (value != null)
                    {
                        _zoneAstreinteId = value.GetUniqueId();
                        ModifiedProperty["ZoneAstreinteId"] = value.GetUniqueId();
                        OnPropertyChange("ZoneAstreinteId", value.GetUniqueId());
                        SetValue(ref _zoneAstreinte, value, "ZoneAstreinte");
                    }
                    else
                    {
                        _zoneAstreinteId = null;
                        ModifiedProperty["ZoneAstreinteId"] = null;
                        OnPropertyChange("ZoneAstreinte", null);
                        SetValue(ref _zoneAstreinte, value, "ZoneAstreinte");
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
            // a ModelPeriodeAstreinte.
            base.Load(modelBase);
            ModelPeriodeAstreinte model = (ModelPeriodeAstreinte)modelBase;
            _debut = model.Debut;
            _quantite = model.Quantite;
            _jour = model.Jour;
            _zoneAstreinteId = model.ZoneAstreinteId;

            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;
            // AfterLoad runs last, after the inherited fields above are set.
            AfterLoad(model);
        }
    }
}
