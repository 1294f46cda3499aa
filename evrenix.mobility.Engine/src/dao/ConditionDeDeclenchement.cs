/*
 * Holds one record made of two decimal bounds, two periodicity counts, a day of the month, several
 * bool options, seven weekday flags and twelve month flags, plus links to an OperationMaintenance,
 * a CompteurMesure, another ConditionDeDeclenchement and five CodeLibelle lookups. Scalar setters
 * write through the inherited SetValue under the property's name. Each link is kept as an id
 * string plus a cached object. Load fills only the ids from a ModelConditionDeDeclenchement, and
 * the getters fetch the objects from DomainObjectFactory on first read. The link setters keep id,
 * cached object, ModifiedProperty entry and change notification in step.
 */
using data;
using System;

namespace dao
{
    /// <summary>
    /// SetValue, ModifiedProperty, OnPropertyChange, GetUniqueId, AfterLoad and the fields assigned
    /// at the end of Load are not declared here, so they come from DomainObject.
    /// </summary>
    public class ConditionDeDeclenchement : DomainObject
    {
        /// <summary>
        /// Scalar backing fields: Load writes them directly, while the public setters write them
        /// only through SetValue.
        /// </summary>
        private bool _baseEnCombientieme;
        private bool _baseEnSemaine;
        /// <summary>
        /// Plain decimals with no check between them, so a BorneMin above BorneMax is stored as
        /// given; code reading the pair must not assume an order.
        /// </summary>
        private decimal _borneMax;
        private decimal _borneMin;
        private bool _declenchementSurOff;
        private bool _frequenceMini;
        /// <summary>
        /// No range check is applied anywhere in this class, so 0, negative values or values above
        /// a month's length are kept unchanged.
        /// </summary>
        private int _jourDuMois;
        private int _periodiciteCalendaire;
        private int _periodiciteCompteur;
        /// <summary>
        /// Seven independent weekday flags, Dimanche through Samedi; any combination can be stored,
        /// including all false or all true.
        /// </summary>
        private bool _dimanche;
        private bool _lundi;
        private bool _mardi;
        private bool _mercredi;
        private bool _jeudi;
        private bool _vendredi;
        private bool _samedi;
        /// <summary>
        /// Twelve independent month flags, Janvier through Decembre, with the same rule: nothing
        /// here requires at least one to be set.
        /// </summary>
        private bool _janvier;
        private bool _fevrier;
        private bool _mars;
        private bool _avril;
        private bool _mai;
        private bool _juin;
        private bool _juillet;
        private bool _aout;
        private bool _septembre;
        private bool _octobre;
        private bool _novembre;
        private bool _decembre;
        /// <summary>
        /// Each link is stored twice. The id string is filled by Load or by the setter. The object
        /// stays null until its getter resolves the id. A null id means no link, and the getter
        /// then returns null without calling the factory.
        /// </summary>
        private string _cibleId;
        private OperationMaintenance _cible;
        private string _combientiemeId;
        private CodeLibelle _combientieme;
        private string _compteurMesureId;
        private CompteurMesure _compteurMesure;
        private string _conditionModeleId;
        /// <summary>
        /// Points at another instance of this same class, so a chain of models can be followed one
        /// lazy fetch at a time.
        /// </summary>
        private ConditionDeDeclenchement _conditionModele;
        private string _jourDeSemaineId;
        private CodeLibelle _jourDeSemaine;
        private string _moisId;
        private CodeLibelle _mois;
        private string _typeConditionDeclenchementId;
        private CodeLibelle _typeConditionDeclenchement;
        private string _uniteCalendaireId;
        private CodeLibelle _uniteCalendaire;
        

        /// <summary>
        /// Chains to the string constructor with an empty id, so both constructors share the same
        /// base(id) initialisation.
        /// </summary>
        public ConditionDeDeclenchement() : this("")
        {
        }


        public ConditionDeDeclenchement(String id)
        : base(id)
        {
        }

        /// <summary>
        /// The body is empty, so nothing in this class copies the model's fields here; what gets
        /// filled is left to DomainObject.
        /// </summary>
        public ConditionDeDeclenchement(ModelBase model) : base(model)
        {

        }

        public bool BaseEnCombientieme
        {
            get
            {
                return _baseEnCombientieme;
            }

            set
            {
                // SetValue takes the field by ref and the property name as a string; the string
                // must stay equal to the property name when renaming, since nothing ties the two
                // together at compile time.
                SetValue(ref _baseEnCombientieme, value, "BaseEnCombientieme");
            }
        }

        public bool BaseEnSemaine
        {
            get
            {
                return _baseEnSemaine;
            }

            set
            {
                SetValue(ref _baseEnSemaine, value, "BaseEnSemaine");
            }
        }

        public decimal BorneMax
        {
            get
            {
                return _borneMax;
            }

            set
            {
                SetValue(ref _borneMax, value, "BorneMax");
            }
        }

        public decimal BorneMin
        {
            get
            {
                return _borneMin;
            }

            set
            {
                SetValue(ref _borneMin, value, "BorneMin");
            }
        }

        /// <summary>
        /// Same SetValue pattern as the other scalar flags; nothing in this class reads
        /// DeclenchementSurOff or FrequenceMini, so their effect lies with callers.
        /// </summary>
        public bool DeclenchementSurOff
        {
            get
            {
                return _declenchementSurOff;
            }

            set
            {
                SetValue(ref _declenchementSurOff, value, "DeclenchementSurOff");
            }
        }

        public bool FrequenceMini
        {
            get
            {
                return _frequenceMini;
            }

            set
            {
                SetValue(ref _frequenceMini, value, "FrequenceMini");
            }
        }

        public int JourDuMois
        {
            get
            {
                return _jourDuMois;
            }

            set
            {
                SetValue(ref _jourDuMois, value, "JourDuMois");
            }
        }

        /// <summary>
        /// PeriodiciteCalendaire and PeriodiciteCompteur are separate counts, and neither setter
        /// rejects zero or negative values.
        /// </summary>
        public int PeriodiciteCalendaire
        {
            get
            {
                return _periodiciteCalendaire;
            }

            set
            {
                SetValue(ref _periodiciteCalendaire, value, "PeriodiciteCalendaire");
            }
        }

        public int PeriodiciteCompteur
        {
            get
            {
                return _periodiciteCompteur;
            }

            set
            {
                SetValue(ref _periodiciteCompteur, value, "PeriodiciteCompteur");
            }
        }

        /// <summary>
        /// The weekday and month properties all follow the same get-field, set-through-SetValue
        /// pattern, one property per flag.
        /// </summary>
        public bool Dimanche
        {
            get
            {
                return _dimanche;
            }

            set
            {
                SetValue(ref _dimanche, value, "Dimanche");
            }
        }

        public bool Lundi
        {
            get
            {
                return _lundi;
            }

            set
            {
                SetValue(ref _lundi, value, "Lundi");
            }
        }

        public bool Mardi
        {
            get
            {
                return _mardi;
            }

            set
            {
                SetValue(ref _mardi, value, "Mardi");
            }
        }

        public bool Mercredi
        {
            get
            {
                return _mercredi;
            }

            set
            {
                SetValue(ref _mercredi, value, "Mercredi");
            }
        }

        public bool Jeudi
        {
            get
            {
                return _jeudi;
            }

            set
            {
                SetValue(ref _jeudi, value, "Jeudi");
            }
        }

        public bool Vendredi
        {
            get
            {
                return _vendredi;
            }

            set
            {
                SetValue(ref _vendredi, value, "Vendredi");
            }
        }

        public bool Samedi
        {
            get
            {
                return _samedi;
            }

            set
            {
                SetValue(ref _samedi, value, "Samedi");
            }
        }

        public bool Janvier
        {
            get
            {
                return _janvier;
            }

            set
            {
                SetValue(ref _janvier, value, "Janvier");
            }
        }

        public bool Fevrier
        {
            get
            {
                return _fevrier;
            }

            set
            {
                SetValue(ref _fevrier, value, "Fevrier");
            }
        }

        public bool Mars
        {
            get
            {
                return _mars;
            }

            set
            {
                SetValue(ref _mars, value, "Mars");
            }
        }

        public bool Avril
        {
            get
            {
                return _avril;
            }

            set
            {
                SetValue(ref _avril, value, "Avril");
            }
        }

        public bool Mai
        {
            get
            {
                return _mai;
            }

            set
            {
                SetValue(ref _mai, value, "Mai");
            }
        }

        public bool Juin
        {
            get
            {
                return _juin;
            }

            set
            {
                SetValue(ref _juin, value, "Juin");
            }
        }

        public bool Juillet
        {
            get
            {
                return _juillet;
            }

            set
            {
                SetValue(ref _juillet, value, "Juillet");
            }
        }

        public bool Aout
        {
            get
            {
                return _aout;
            }

            set
            {
                SetValue(ref _aout, value, "Aout");
            }
        }

        public bool Septembre
        {
            get
            {
                return _septembre;
            }

            set
            {
                SetValue(ref _septembre, value, "Septembre");
            }
        }

        public bool Octobre
        {
            get
            {
                return _octobre;
            }

            set
            {
                SetValue(ref _octobre, value, "Octobre");
            }
        }

        public bool Novembre
        {
            get
            {
                return _novembre;
            }

            set
            {
                SetValue(ref _novembre, value, "Novembre");
            }
        }

        public bool Decembre
        {
            get
            {
                return _decembre;
            }

            set
            {
                SetValue(ref _decembre, value, "Decembre");
            }
        }


        /// <summary>
        /// Read-only: the id changes only through the Cible setter or through Load, which keeps it
        /// in step with the cached object.
        /// </summary>
        public String CibleId
        {
            get
            {
                return _cibleId;
            }
        }

        public OperationMaintenance Cible
        {
            get
            {
                // Fetches only when nothing is cached and an id exists. After Load sets _cibleId,
                // the first read calls the factory and caches the cast result, and later reads
                // skip the factory. If the factory returns null, the field stays null and every
                // later read asks again; a result of another type makes the cast throw
                // InvalidCastException.
                if (_cible == null && _cibleId != null)
                {
                    _cible = (OperationMaintenance)DomainObjectFactory.GetObject(OPERATIONMAINTENANCE, _cibleId);
                }
                return _cible;
            }

            set
            {
                // Compares against the getter's result, so a set can trigger the lazy fetch first;
                // assigning the object already linked does nothing and raises no notification.
                if (value != Cible)
                {
                    if (value != null)
                    {
                        // The id field is written before SetValue, and ModifiedProperty records
                        // the id under the CibleId key, apart from the Cible name passed to
                        // SetValue.
                        _cibleId = value.GetUniqueId();
                        ModifiedProperty["CibleId"] = value.GetUniqueId();
                        // Listeners get the CibleId name with the new id here, while the null
                        // branch raises under Cible; code watching for a cleared link must listen
                        // for the object name.
                        OnPropertyChange("CibleId", value.GetUniqueId());
                        SetValue(ref _cible, value, "Cible");
                    }
                    else
                    {
                        // Clearing the id is what keeps the link cleared: with both fields null
                        // the getter returns null, while a leftover id would make the next read
                        // fetch the old object again.
                        _cibleId = null;
                        ModifiedProperty["CibleId"] = null;
                        OnPropertyChange("Cible", null);
                        SetValue(ref _cible, value, "Cible");
                    }
                }
            }

        }

        /// <summary>
        /// Read-only id for the Combientieme link, written only by its setter or by Load.
        /// </summary>
        public String CombientiemeId
        {
            get
            {
                return _combientiemeId;
            }
        }

        public CodeLibelle Combientieme
        {
            get
            {
                if (_combientieme == null && _combientiemeId != null)
                {
                    // Resolved with the CODELIBELLE key, the same key JourDeSemaine, Mois,
                    // TypeConditionDeclenchement and UniteCalendaire use, so only the id decides
                    // which lookup entry comes back.
                    _combientieme = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _combientiemeId);
                }
                return _combientieme;
            }

            set
            {
                if (value != Combientieme)
                {
                    if (value != null)
                    {
                        _combientiemeId = value.GetUniqueId();
                        ModifiedProperty["CombientiemeId"] = value.GetUniqueId();
                        OnPropertyChange("CombientiemeId", value.GetUniqueId());
                        SetValue(ref _combientieme, value, "Combientieme");
                    }
                    else
                    {
                        _combientiemeId = null;
                        ModifiedProperty["CombientiemeId"] = null;
                        OnPropertyChange("Combientieme", null);
                        SetValue(ref _combientieme, value, "Combientieme");
                    }
                }
            }

        }

        /// <summary>
        /// Read-only id for the CompteurMesure link; it changes only through the CompteurMesure
        /// setter or Load.
        /// </summary>
        public String CompteurMesureId
        {
            get
            {
                return _compteurMesureId;
            }
        }

        public CompteurMesure CompteurMesure
        {
            get
            {
                if (_compteurMesure == null && _compteurMesureId != null)
                {
                    // Fetched with the COMPTEURMESURE key and cast to CompteurMesure, following
                    // the same cache-once rule as Cible.
                    _compteurMesure = (CompteurMesure)DomainObjectFactory.GetObject(COMPTEURMESURE, _compteurMesureId);
                }
                return _compteurMesure;
            }

            set
            {
                if (value != CompteurMesure)
                {
                    if (value != null)
                    {
                        _compteurMesureId = value.GetUniqueId();
                        ModifiedProperty["CompteurMesureId"] = value.GetUniqueId();
                        OnPropertyChange("CompteurMesureId", value.GetUniqueId());
                        SetValue(ref _compteurMesure, value, "CompteurMesure");
                    }
                    else
                    {
                        _compteurMesureId = null;
                        ModifiedProperty["CompteurMesureId"] = null;
                        OnPropertyChange("CompteurMesure", null);
                        SetValue(ref _compteurMesure, value, "CompteurMesure");
                    }
                }
            }

        }

        /// <summary>
        /// Read-only id for the linked ConditionDeDeclenchement.
        /// </summary>
        public String ConditionModeleId
        {
            get
            {
                return _conditionModeleId;
            }
        }

        public ConditionDeDeclenchement ConditionModele
        {
            get
            {
                if (_conditionModele == null && _conditionModeleId != null)
                {
                    // Unlike the other links, this fetch passes the type name as a string literal
                    // instead of a named key.
                    _conditionModele = (ConditionDeDeclenchement)DomainObjectFactory.GetObject("ConditionDeDeclenchement", _conditionModeleId);
                }
                return _conditionModele;
            }

            set
            {
                // Setting a condition as its own ConditionModele is not blocked here, so code
                // walking the chain of models cannot assume it ends.
                if (value != ConditionModele)
                {
                    if (value != null)
                    {
                        _conditionModeleId = value.GetUniqueId();
                        ModifiedProperty["ConditionModeleId"] = value.GetUniqueId();
                        OnPropertyChange("ConditionModeleId", value.GetUniqueId());
                        SetValue(ref _conditionModele, value, "ConditionModele");
                    }
                    else
                    {
                        _conditionModeleId = null;
                        ModifiedProperty["ConditionModeleId"] = null;
                        OnPropertyChange("ConditionModele", null);
                        SetValue(ref _conditionModele, value, "ConditionModele");
                    }
                }
            }

        }

        /// <summary>
        /// Read-only id for the JourDeSemaine lookup; it is independent of the seven weekday bool
        /// flags, and nothing here keeps the two consistent.
        /// </summary>
        public String JourDeSemaineId
        {
            get
            {
                return _jourDeSemaineId;
            }
        }

        public CodeLibelle JourDeSemaine
        {
            get
            {
                if (_jourDeSemaine == null && _jourDeSemaineId != null)
                {
                    _jourDeSemaine = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _jourDeSemaineId);
                }
                return _jourDeSemaine;
            }

            set
            {
                if (value != JourDeSemaine)
                {
                    if (value != null)
                    {
                        _jourDeSemaineId = value.GetUniqueId();
                        ModifiedProperty["JourDeSemaineId"] = value.GetUniqueId();
                        OnPropertyChange("JourDeSemaineId", value.GetUniqueId());
                        SetValue(ref _jourDeSemaine, value, "JourDeSemaine");
                    }
                    else
                    {
                        _jourDeSemaineId = null;
                        ModifiedProperty["JourDeSemaineId"] = null;
                        OnPropertyChange("JourDeSemaine", null);
                        SetValue(ref _jourDeSemaine, value, "JourDeSemaine");
                    }
                }
            }

        }

        /// <summary>
        /// Read-only id for the Mois lookup; like JourDeSemaine, it is stored apart from the twelve
        /// month flags.
        /// </summary>
        public String MoisId
        {
            get
            {
                return _moisId;
            }
        }

        public CodeLibelle Mois
        {
            get
            {
                if (_mois == null && _moisId != null)
                {
                    _mois = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _moisId);
                }
                return _mois;
            }

            set
            {
                if (value != Mois)
                {
                    if (value != null)
                    {
                        _moisId = value.GetUniqueId();
                        ModifiedProperty["MoisId"] = value.GetUniqueId();
                        OnPropertyChange("MoisId", value.GetUniqueId());
                        SetValue(ref _mois, value, "Mois");
                    }
                    else
                    {
                        _moisId = null;
                        ModifiedProperty["MoisId"] = null;
                        OnPropertyChange("Mois", null);
                        SetValue(ref _mois, value, "Mois");
                    }
                }
            }

        }

        /// <summary>
        /// Read-only id for the TypeConditionDeclenchement lookup.
        /// </summary>
        public String TypeConditionDeclenchementId
        {
            get
            {
                return _typeConditionDeclenchementId;
            }
        }

        public CodeLibelle TypeConditionDeclenchement
        {
            get
            {
                if (_typeConditionDeclenchement == null && _typeConditionDeclenchementId != null)
                {
                    _typeConditionDeclenchement = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeConditionDeclenchementId);
                }
                return _typeConditionDeclenchement;
            }

            set
            {
                if (value != TypeConditionDeclenchement)
                {
                    if (value != null)
                    {
                        _typeConditionDeclenchementId = value.GetUniqueId();
                        ModifiedProperty["TypeConditionDeclenchementId"] = value.GetUniqueId();
                        OnPropertyChange("TypeConditionDeclenchementId", value.GetUniqueId());
                        SetValue(ref _typeConditionDeclenchement, value, "TypeConditionDeclenchement");
                    }
                    else
                    {
                        _typeConditionDeclenchementId = null;
                        ModifiedProperty["TypeConditionDeclenchementId"] = null;
                        OnPropertyChange("TypeConditionDeclenchement", null);
                        SetValue(ref _typeConditionDeclenchement, value, "TypeConditionDeclenchement");
                    }
                }
            }

        }

        /// <summary>
        /// Read-only id for the UniteCalendaire lookup.
        /// </summary>
        public String UniteCalendaireId
        {
            get
            {
                return _uniteCalendaireId;
            }
        }

        public CodeLibelle UniteCalendaire
        {
            get
            {
                if (_uniteCalendaire == null && _uniteCalendaireId != null)
                {
                    _uniteCalendaire = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _uniteCalendaireId);
                }
                return _uniteCalendaire;
            }

            set
            {
                if (value != UniteCalendaire)
                {
                    if (value != null)
                    {
                        _uniteCalendaireId = value.GetUniqueId();
                        ModifiedProperty["UniteCalendaireId"] = value.GetUniqueId();
                        OnPropertyChange("UniteCalendaireId", value.GetUniqueId());
                        SetValue(ref _uniteCalendaire, value, "UniteCalendaire");
                    }
                    else
                    {
                        _uniteCalendaireId = null;
                        ModifiedProperty["UniteCalendaireId"] = null;
                        OnPropertyChange("UniteCalendaire", null);
                        SetValue(ref _uniteCalendaire, value, "UniteCalendaire");
                    }
                }
            }

        }

        
        /// <summary>
        /// base.Load runs first. Then every field is assigned directly, so SetValue and
        /// OnPropertyChange are not called for these values and ModifiedProperty gets no entries
        /// from these assignments.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            // A model of any other type makes this cast throw InvalidCastException before any
            // field of this class is changed.
            ModelConditionDeDeclenchement model = (ModelConditionDeDeclenchement)modelBase;
			this._baseEnCombientieme = model.BaseEnCombientieme;
			this._baseEnSemaine = model.BaseEnSemaine;
			this._borneMax = model.BorneMax;
			this._borneMin = model.BorneMin;
			this._declenchementSurOff = model.DeclenchementSurOff;
			this._frequenceMini = model.FrequenceMini;
			this._jourDuMois = model.JourDuMois;
			this._periodiciteCalendaire = model.PeriodiciteCalendaire;
			this._periodiciteCompteur = model.PeriodiciteCompteur;
			this._dimanche = model.Dimanche;
			this._lundi = model.Lundi;
			this._mardi = model.Mardi;
			this._mercredi = model.Mercredi;
			this._jeudi = model.Jeudi;
			this._vendredi = model.Vendredi;
			this._samedi = model.Samedi;
			this._janvier = model.Janvier;
			this._fevrier = model.Fevrier;
			this._mars = model.Mars;
			this._avril = model.Avril;
			this._mai = model.Mai;
			this._juin = model.Juin;
			this._juillet = model.Juillet;
			this._aout = model.Aout;
			this._septembre = model.Septembre;
			this._octobre = model.Octobre;
			this._novembre = model.Novembre;
			this._decembre = model.Decembre;
			// Only the eight link ids are copied; the linked objects are resolved later by the
			// getters on first read.
			this._cibleId = model.CibleId;
			this._combientiemeId = model.CombientiemeId;
			this._compteurMesureId = model.CompteurMesureId;
			this._conditionModeleId = model.ConditionModeleId;
			this._jourDeSemaineId = model.JourDeSemaineId;
			this._moisId = model.MoisId;
			this._typeConditionDeclenchementId = model.TypeConditionDeclenchementId;
			this._uniteCalendaireId = model.UniteCalendaireId;
			// These inherited fields are set after base.Load, so the values from this model are
			// the ones that remain, whatever base.Load stored in them.
			this._dateCreation = model.DateCreation;
			this._dateModif = model.DateModif;
			this._dateDerniereSynchro = model.DateDerniereSynchro;
			this._id = model.Id;
			this._libelle = model.Libelle;
			this._userModifId = model.UserModifId;
			this._userCreationId = model.UserCreationId;
			this._actif = model.Actif;
			this._uniqueId = model.UniqueId;   
            // AfterLoad runs last so that it sees every scalar and every id already filled in; no
            // link is resolved by Load itself.
            AfterLoad(model);
        }
	}
}
