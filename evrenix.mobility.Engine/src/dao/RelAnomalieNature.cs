/*
 * Links one AnomalieReleve to one NatureReleve by storing the id of each. Load copies both ids and
 * the shared audit fields from a ModelRelAnomalieNature. The Anomalie and Nature getters resolve
 * their objects through DomainObjectFactory on first read and cache them. Each setter writes the
 * new id to its field and to ModifiedProperty before caching the object; clearing a side nulls
 * both the id and the object.
 */
using data;

namespace dao
{
    /// <summary>
    /// relation entre les anomalies et les natures de relevés
    /// </summary>
    public class RelAnomalieNature : DomainObject
    {
        /// <summary>
        /// The parameterless form passes an empty id to the id constructor; Load later sets the
        /// identity from a model.
        /// </summary>
        public RelAnomalieNature() : this(string.Empty)
        {
        }

        public RelAnomalieNature(string id) : base(id)
        {
        }

        public RelAnomalieNature(ModelBase model) : base(model)
        {
        }

        #region anomalie

        /// <summary>
        /// Has no setter; only the Anomalie setter and Load write it.
        /// </summary>
        private string _anomalieId;
        public string AnomalieId
        {
            get
            {
                return _anomalieId;
            }
        }

        private AnomalieReleve _anomalie;
        public AnomalieReleve Anomalie
        {
            get
            {
                // Looked up under ANOMALIERELEVE and cached; stays null while AnomalieId is null.
                if (_anomalie == null && _anomalieId != null)
                {
                    _anomalie = (AnomalieReleve)DomainObjectFactory.GetObject(ANOMALIERELEVE, _anomalieId);
                }
                return _anomalie;
            }
            set
            {
                // Comparing with the getter resolves the current anomaly first, so reassigning the
                // same one does nothing.
                if (value != Anomalie)
                {
                    if (value != null)
                    {
                        _anomalieId = value.GetUniqueId();
                        ModifiedProperty["AnomalieId"] = value.GetUniqueId();
                        OnPropertyChange("AnomalieId", value.GetUniqueId());
                        SetValue(ref _anomalie, value);
                    }
                    else
                    {
                        _anomalieId = null;
                        ModifiedProperty["AnomalieId"] = null;
                        OnPropertyChange("Anomalie", null);
                        SetValue(ref _anomalie, value);
                    }
                }
            }
        }
        #endregion

        #region nature

        private string _natureId;
        public string NatureId
        {
            get
            {
                return _natureId;
            }
        }

        private NatureReleve _nature;
        public NatureReleve Nature
        {
            get
            {
                // Resolved under NATURERELEVE, cast to NatureReleve and cached after the first
                // read.
                if (_nature == null && _natureId != null)
                {
                    _nature = (NatureReleve)DomainObjectFactory.GetObject(NATURERELEVE, _natureId);
                }
                return _nature;
            }
            set
            {
                if (value != Nature)
                {
                    if (value != null)
                    {
                        _natureId = value.GetUniqueId();
                        ModifiedProperty["NatureId"] = value.GetUniqueId();
                        OnPropertyChange("NatureId", value.GetUniqueId());
                        SetValue(ref _nature, value);
                    }
                    else
                    {
                        // Nulling the id stops the getter from reloading the previous nature.
                        _natureId = null;
                        ModifiedProperty["NatureId"] = null;
                        OnPropertyChange("Nature", null);
                        SetValue(ref _nature, value);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Writes the fields directly, bypassing the setters, so loading adds no ModifiedProperty
        /// entries; the cast throws InvalidCastException on another non-null model type.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            ModelRelAnomalieNature model = (ModelRelAnomalieNature)modelBase;
            this._anomalieId = model.AnomalieId;
            this._natureId = model.NatureId;
            this._dateCreation = model.DateCreation;
            this._dateModif = model.DateModif;
            this._dateDerniereSynchro = model.DateDerniereSynchro;
            this._id = model.Id;
            this._libelle = model.Libelle;
            this._userModifId = model.UserModifId;
            this._userCreationId = model.UserCreationId;
            this._actif = model.Actif;
            this._uniqueId = model.UniqueId;
            // AfterLoad runs after both ids and all inherited fields are set.
            AfterLoad(model);
        }
    }
}
