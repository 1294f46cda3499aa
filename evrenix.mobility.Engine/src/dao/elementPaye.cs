/*
 * ElementPaye is a domain object that holds two decimal amounts, a flag and three CodeLibelle
 * references, each reference kept as an id plus a cached object. Load copies values from a
 * data.ModelElementPaye and keeps only the reference ids. Each reference getter then fetches its
 * CodeLibelle through DomainObjectFactory on first read. Each reference setter keeps the id and
 * the cached object in step and records the new id in ModifiedProperty. The three reference
 * properties share one pattern, so a change to one usually belongs in all three.
 */
using data;

namespace dao {
    public class ElementPaye : DomainObject {

        /// <summary>
        /// Scalar fields are written through SetValue by their setters, but Load assigns them
        /// directly.
        /// </summary>
        private decimal _montantForfaitaire;
        private decimal _montantPlafond;
        private bool _interventionObligatoire;

        /// <summary>
        /// Each id field is what gets recorded and loaded. The CodeLibelle field beside it is only
        /// a cache built from that id, so it may be null while the id is set.
        /// </summary>
        private string _modeSaisieMontantId;
        private CodeLibelle _modeSaisieMontant;
        private string _typeElementPayeId;
        private CodeLibelle _typeElementPaye;
        private string _typeAchatVenteId;
        private CodeLibelle _typeAchatVente;

        /// <summary>
        /// Chains to the id constructor with an empty string.
        /// </summary>
        public ElementPaye() : this("") {}

        public ElementPaye(string id) : base(id) {}

        public ElementPaye(data.ModelBase model) : base(model) {}

        public decimal MontantForfaitaire {
            get {
                return _montantForfaitaire;
            }
            set {
                SetValue(ref _montantForfaitaire, value);
            }
        }

        public decimal MontantPlafond {
            get {
                return _montantPlafond;
            }
            set {
                SetValue(ref _montantPlafond, value);
            }
        }

        public bool InterventionObligatoire {
            get {
                return _interventionObligatoire;
            }
            set {
                SetValue(ref _interventionObligatoire, value);
            }
        }

        /// <summary>
        /// Read-only. The id changes only through the ModeSaisieMontant setter or through Load.
        /// </summary>
        public string ModeSaisieMontantId {
            get {
                return _modeSaisieMontantId;
            }
        }

        public CodeLibelle ModeSaisieMontant {
            get {
                // The fetch happens only when the cache is empty and an id exists, so a null id
                // makes the getter return null. If the factory returns null, the fetch is tried
                // again on every read.
                if (_modeSaisieMontant == null && _modeSaisieMontantId != null) {
                    _modeSaisieMontant = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _modeSaisieMontantId);
                }
                return _modeSaisieMontant;
            }
            set {
                // The comparison goes through the getter, so the current object may be fetched
                // first. Assigning the instance already held does nothing.
                if (value != ModeSaisieMontant) {
                    if (value != null) {
                        _modeSaisieMontantId = value.GetUniqueId();
                        // ModifiedProperty is keyed by the id property name and stores the id
                        // string, not the object.
                        ModifiedProperty["ModeSaisieMontantId"] = value.GetUniqueId();
                        OnPropertyChange("ModeSaisieMontantId", value.GetUniqueId());
                        SetValue(ref _modeSaisieMontant, value);
                    } else {
                        // Clearing sets both the id and the cache to null, so later reads return
                        // null without calling the factory.
                        _modeSaisieMontantId = null;
                        ModifiedProperty["ModeSaisieMontantId"] = null;
                        OnPropertyChange("ModeSaisieMontant", null);
                        SetValue(ref _modeSaisieMontant, value);
                    }
                }
            }
        }

        public string TypeElementPayeId {
            get {
                return _typeElementPayeId;
            }
        }

        public CodeLibelle TypeElementPaye {
            get {
                if (_typeElementPaye == null && _typeElementPayeId != null) {
                    _typeElementPaye = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeElementPayeId);
                }
                return _typeElementPaye;
            }
            set {
                // Same pattern as ModeSaisieMontant. The id, ModifiedProperty and the cache are
                // all updated together.
                if (value != TypeElementPaye) {
                    if (value != null) {
                        _typeElementPayeId = value.GetUniqueId();
                        ModifiedProperty["TypeElementPayeId"] = value.GetUniqueId();
                        OnPropertyChange("TypeElementPayeId", value.GetUniqueId());
                        SetValue(ref _typeElementPaye, value);
                    } else {
                        _typeElementPayeId = null;
                        ModifiedProperty["TypeElementPayeId"] = null;
                        OnPropertyChange("TypeElementPaye", null);
                        SetValue(ref _typeElementPaye, value);
                    }
                }
            }
        }

        public string TypeAchatVenteId {
            get {
                return _typeAchatVenteId;
            }
        }

        public CodeLibelle TypeAchatVente {
            get {
                if (_typeAchatVente == null && _typeAchatVenteId != null) {
                    _typeAchatVente = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeAchatVenteId);
                }
                return _typeAchatVente;
            }
            set {
                // Same pattern as ModeSaisieMontant, applied to the TypeAchatVente id and cache.
                if (value != TypeAchatVente) {
                    if (value != null) {
                        _typeAchatVenteId = value.GetUniqueId();
                        ModifiedProperty["TypeAchatVenteId"] = value.GetUniqueId();
                        OnPropertyChange("TypeAchatVenteId", value.GetUniqueId());
                        SetValue(ref _typeAchatVente, value);
                    } else {
                        _typeAchatVenteId = null;
                        ModifiedProperty["TypeAchatVenteId"] = null;
                        OnPropertyChange("TypeAchatVente", null);
                        SetValue(ref _typeAchatVente, value);
                    }
                }
            }
        }

        public override void Load(data.ModelBase modelBase) {
            base.Load(modelBase);
            // The cast throws InvalidCastException if Load receives any model type other than
            // ModelElementPaye.
            var model = (data.ModelElementPaye) modelBase;
            _montantForfaitaire = model.MontantForfaitaire;
            _montantPlafond = model.MontantPlafond;
            _interventionObligatoire = model.InterventionObligatoire;
            // Only ids are copied; the CodeLibelle references are cleared and fetched on
            // the next read.
            _modeSaisieMontantId = model.ModeSaisieMontantId;
            _typeElementPayeId = model.TypeElementPayeId;
            _typeAchatVenteId = model.TypeAchatVenteId;
            // Without this reset, an object cached before the reload would stay paired with the
            // newly loaded id.
            _modeSaisieMontant = null;
            _typeElementPaye = null;
            _typeAchatVente = null;
            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;
            // AfterLoad runs last, so it sees every field already assigned.
            AfterLoad(model);
        }

    }
}
