/*
 * Keeps one relation record that points at six other domain objects (a DemandeIntervention, an
 * ElementParc, an Intervention, a Personne and two CodeLibelle entries), along with an expiry
 * date, an int level and a bool flag. Each reference is stored twice. The target's unique id is
 * what Load copies from the model and what ModifiedProperty tracks. An object field acts as a
 * cache that the getter fills on first read through DomainObjectFactory.GetObject. Setters keep
 * the two in step: they write the id, record it in ModifiedProperty and raise a change
 * notification, and only then let SetValue store the object. Scalar values go straight through
 * SetValue.
 */
using data;
using Newtonsoft.Json;
using System;

namespace dao
{
    public class RelCompetence : DomainObject
    {
        /// <summary>
        /// Chains to the id constructor with an empty string, so a new instance gets the same
        /// DomainObject setup as one built from an id.
        /// </summary>
        public RelCompetence() : this("")
        {
        }

        public RelCompetence(string id) : base(id)
        {
        }

        /// <summary>
        /// Passes the model to DomainObject; within this class, the fields below are read from a
        /// model only in the Load override.
        /// </summary>
        public RelCompetence(data.ModelBase model) : base(model)
        {
        }

        #region Propriétés
        private DateTime _datePeremption;
        /// <summary>
        /// From here on, each reference is a pair: the string id is the persisted value, and the
        /// object field beside it is only a cache that starts null.
        /// </summary>
        private string _demandeInterventionId;
        private DemandeIntervention _demandeIntervention;
        private string _elementParcId;
        private ElementParc _elementParc;
        private string _interventionId;
        private Intervention _intervention;
        private string _natureTechniqueId;
        private CodeLibelle _natureTechnique;
        private int _niveau;
        private string _personneId;
        private Personne _personne;
        private bool _principale;
        private string _specialiteId;
        private CodeLibelle _specialite;

        public DateTime DatePeremption
        {
            get => _datePeremption;
            set => SetValue(ref _datePeremption, value, "DatePeremption");
        }

        /// <summary>
        /// Read-only from outside: the id changes only when the DemandeIntervention setter runs or
        /// Load copies it from the model.
        /// </summary>
        public string DemandeInterventionId => _demandeInterventionId;

        public DemandeIntervention DemandeIntervention
        {
            get
            {
                // The factory is asked only when nothing is cached and an id is known. A null id
                // yields null without any lookup, and later reads reuse the cached object.
                if (_demandeIntervention == null && _demandeInterventionId != null)
                {
                    _demandeIntervention = (DemandeIntervention)DomainObjectFactory.GetObject(DEMANDEINTERVENTION, _demandeInterventionId);
                }
                return _demandeIntervention;
            }
            set
            {
                // The comparison calls the getter, so an assignment may first fetch the current
                // object from the factory. Assigning the value already held does nothing, so
                // neither ModifiedProperty nor any notification is touched.
                if (value != DemandeIntervention)
                {
                    if (value != null)
                    {
                        // The order is: id field, ModifiedProperty entry under the id key, id
                        // notification, then the object through SetValue. The change tracker
                        // therefore sees the id string, not the object.
                        _demandeInterventionId = value.GetUniqueId();
                        ModifiedProperty["DemandeInterventionId"] = value.GetUniqueId();
                        OnPropertyChange("DemandeInterventionId", value.GetUniqueId());
                        SetValue(ref _demandeIntervention, value, DEMANDEINTERVENTION);
                    }
                    else
                    {
                        // Clearing nulls the id and records a null id in ModifiedProperty. The
                        // notification here goes out under the DEMANDEINTERVENTION name rather
                        // than under the DemandeInterventionId key used in the branch above.
                        _demandeInterventionId = null;
                        ModifiedProperty["DemandeInterventionId"] = null;
                        OnPropertyChange(DEMANDEINTERVENTION, null);
                        SetValue(ref _demandeIntervention, value, DEMANDEINTERVENTION);
                    }
                }
            }
        }

        public string ElementParcId => _elementParcId;

        /// <summary>
        /// Same id-plus-cache scheme as DemandeIntervention, resolved and notified with the
        /// ELEMENTPARC type constant.
        /// </summary>
        public ElementParc ElementParc
        {
            get
            {
                if (_elementParc == null && _elementParcId != null)
                {
                    _elementParc = (ElementParc)DomainObjectFactory.GetObject(ELEMENTPARC, _elementParcId);
                }
                return _elementParc;
            }
            set
            {
                if (value != ElementParc)
                {
                    if (value != null)
                    {
                        _elementParcId = value.GetUniqueId();
                        ModifiedProperty["ElementParcId"] = value.GetUniqueId();
                        OnPropertyChange("ElementParcId", value.GetUniqueId());
                        SetValue(ref _elementParc, value, ELEMENTPARC);
                    }
                    else
                    {
                        _elementParcId = null;
                        ModifiedProperty["ElementParcId"] = null;
                        OnPropertyChange(ELEMENTPARC, null);
                        SetValue(ref _elementParc, value, ELEMENTPARC);
                    }
                }
            }
        }

        public string InterventionId => _interventionId;

        /// <summary>
        /// Same scheme again, with the INTERVENTION constant. The id is the target's GetUniqueId
        /// value, not its _id.
        /// </summary>
        public Intervention Intervention
        {
            get
            {
                if (_intervention == null && _interventionId != null)
                {
                    _intervention = (Intervention)DomainObjectFactory.GetObject(INTERVENTION, _interventionId);
                }
                return _intervention;
            }
            set
            {
                if (value != Intervention)
                {
                    if (value != null)
                    {
                        _interventionId = value.GetUniqueId();
                        ModifiedProperty["InterventionId"] = value.GetUniqueId();
                        OnPropertyChange("InterventionId", value.GetUniqueId());
                        SetValue(ref _intervention, value, INTERVENTION);
                    }
                    else
                    {
                        _interventionId = null;
                        ModifiedProperty["InterventionId"] = null;
                        OnPropertyChange(INTERVENTION, null);
                        SetValue(ref _intervention, value, INTERVENTION);
                    }
                }
            }
        }

        public string NatureTechniqueId => _natureTechniqueId;

        public CodeLibelle NatureTechnique
        {
            get
            {
                if (_natureTechnique == null && _natureTechniqueId != null)
                {
                    // Fetched with the CODELIBELLE type, the same type Specialite uses; the two
                    // properties differ only in which id they hold.
                    _natureTechnique = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _natureTechniqueId);
                }
                return _natureTechnique;
            }
            set
            {
                if (value != NatureTechnique)
                {
                    if (value != null)
                    {
                        _natureTechniqueId = value.GetUniqueId();
                        ModifiedProperty["NatureTechniqueId"] = value.GetUniqueId();
                        OnPropertyChange("NatureTechniqueId", value.GetUniqueId());
                        // Unlike most references in this class, this one passes the literal
                        // "NatureTechnique" to SetValue and OnPropertyChange instead of a type
                        // constant.
                        SetValue(ref _natureTechnique, value, "NatureTechnique");
                    }
                    else
                    {
                        _natureTechniqueId = null;
                        ModifiedProperty["NatureTechniqueId"] = null;
                        OnPropertyChange("NatureTechnique", null);
                        SetValue(ref _natureTechnique, value, "NatureTechnique");
                    }
                }
            }
        }

        /// <summary>
        /// Any int is accepted; no range is checked here.
        /// </summary>
        public int Niveau
        {
            get => _niveau;
            set => SetValue(ref _niveau, value, "Niveau");
        }

        public string PersonneId => _personneId;

        public Personne Personne
        {
            get
            {
                if (_personne == null && _personneId != null)
                {
                    // Resolved with the PERSONNE type; a missing id leaves Personne null, and
                    // nothing here tries to look one up another way.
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

        public bool Principale
        {
            get => _principale;
            set => SetValue(ref _principale, value, "Principale");
        }

        public string SpecialiteId => _specialiteId;

        public CodeLibelle Specialite
        {
            get
            {
                if (_specialite == null && _specialiteId != null)
                {
                    // Fetched with the CODELIBELLE type, but the setter below stores it and
                    // notifies under SPECIALITE, so the lookup type and the notification name
                    // differ for this property.
                    _specialite = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _specialiteId);
                }
                return _specialite;
            }
            set
            {
                if (value != Specialite)
                {
                    if (value != null)
                    {
                        _specialiteId = value.GetUniqueId();
                        ModifiedProperty["SpecialiteId"] = value.GetUniqueId();
                        OnPropertyChange("SpecialiteId", value.GetUniqueId());
                        SetValue(ref _specialite, value, SPECIALITE);
                    }
                    else
                    {
                        _specialiteId = null;
                        ModifiedProperty["SpecialiteId"] = null;
                        OnPropertyChange(SPECIALITE, null);
                        SetValue(ref _specialite, value, SPECIALITE);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// base.Load runs first. The cast throws InvalidCastException if the model is not a
        /// ModelRelCompetence, before any field of this class is set.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            ModelRelCompetence model = (ModelRelCompetence)modelBase;

            _datePeremption = model.DatePeremption;
            // Only ids are copied; the related objects are fetched later by their getters. Direct
            // field writes bypass SetValue and ModifiedProperty.
            _demandeInterventionId = model.DemandeInterventionId;
            _elementParcId = model.ElementParcId;
            _interventionId = model.InterventionId;
            _natureTechniqueId = model.NatureTechniqueId;
            _niveau = model.Niveau;
            _personneId = model.PersonneId;
            _principale = model.Principale;
            _specialiteId = model.SpecialiteId;
            // The shared DomainObject fields are assigned again from the model after base.Load, so
            // the model's values are the ones that remain.
            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;
            // AfterLoad is called last, once every field holds the model's values.
            AfterLoad(model);
        }
    }
}
