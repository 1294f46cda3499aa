/*
 * Keeps one relation record that ties a Personne to a ZoneAstreinte, with a bool
 * ZoneAstreintePreferentiel. Both references are stored as unique ids, which Load copies from the
 * model, and as objects that the getters fetch through DomainObjectFactory on first read. Setters
 * update the id, its ModifiedProperty entry and a notification before SetValue stores the object.
 */
using data;

namespace dao
{
    public class RelZoneAstreinte : DomainObject
    {
        public RelZoneAstreinte() : this("")
        {
        }

        public RelZoneAstreinte(string id) : base(id)
        {
        }

        public RelZoneAstreinte(data.ModelBase model) : base(model)
        {
        }

        #region Propriétés
        private string _zoneAstreinteId;
        private ZoneAstreinte _zoneAstreinte;
        private string _personneId;
        private Personne _personne;
        private bool _zoneAstreintePreferentiel;

        public string ZoneAstreinteId => _zoneAstreinteId;

        public ZoneAstreinte ZoneAstreinte
        {
            get
            {
                // A null id makes the getter return null without a factory call; once fetched, the
                // zone is reused on later reads.
                if (_zoneAstreinte == null && _zoneAstreinteId != null)
                {
                    _zoneAstreinte = (ZoneAstreinte)DomainObjectFactory.GetObject(ZONEASTREINTE, _zoneAstreinteId);
                }
                return _zoneAstreinte;
            }
            set
            {
                // The comparison goes through the getter, so setting may load the current zone
                // first. Setting the same object is a no-op.
                if (value != ZoneAstreinte)
                {
                    if (value != null)
                    {
                        _zoneAstreinteId = value.GetUniqueId();
                        ModifiedProperty["ZoneAstreinteId"] = value.GetUniqueId();
                        OnPropertyChange("ZoneAstreinteId", value.GetUniqueId());
                        SetValue(ref _zoneAstreinte, value, ZONEASTREINTE);
                    }
                    else
                    {
                        // Clearing stores a null id and notifies under ZONEASTREINTE, not under
                        // the ZoneAstreinteId key used when setting.
                        _zoneAstreinteId = null;
                        ModifiedProperty["ZoneAstreinteId"] = null;
                        OnPropertyChange(ZONEASTREINTE, null);
                        SetValue(ref _zoneAstreinte, value, ZONEASTREINTE);
                    }
                }
            }
        }

        public string PersonneId => _personneId;

        public Personne Personne
        {
            get
            {
                if (_personne == null && _personneId != null)
                {
                    _personne = (Personne)DomainObjectFactory.GetObject(PERSONNE, _personneId);
                }
                return _personne;
            }
            set
            {
                if (value != Personne)
                {
                    if (value != null)
                    {
                        // Same sequence as ZoneAstreinte: id, ModifiedProperty under PersonneId,
                        // id notification, then SetValue under PERSONNE.
                        _personneId = value.GetUniqueId();
                        ModifiedProperty["PersonneId"] = value.GetUniqueId();
                        OnPropertyChange("PersonneId", value.GetUniqueId());
                        SetValue(ref _personne, value, PERSONNE);
                    }
                    else
                    {
                        _personneId = null;
                        ModifiedProperty["PersonneId"] = null;
                        OnPropertyChange(PERSONNE, null);
                        SetValue(ref _personne, value, PERSONNE);
                    }
                }
            }
        }

        public bool ZoneAstreintePreferentiel
        {
            get => _zoneAstreintePreferentiel;
            set => SetValue(ref _zoneAstreintePreferentiel, value, "ZoneAstreintePreferentiel");
        }
        #endregion

        /// <summary>
        /// base.Load runs first; the cast throws InvalidCastException if the model is not a
        /// ModelRelZoneAstreinte.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            ModelRelZoneAstreinte model = (ModelRelZoneAstreinte)modelBase;

            _zoneAstreinteId = model.ZoneAstreinteId;
            _personneId = model.PersonneId;
            _zoneAstreintePreferentiel = model.ZoneAstreintePreferentiel;
            // The shared DomainObject fields are assigned again from the model after base.Load,
            // and AfterLoad runs once all are set.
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
