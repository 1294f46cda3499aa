/*
 * Holds one position record as a domain object. It stores a note, decimal longitude, latitude and
 * altitude, a timestamp, a measurement flag, an origin and a CodeParc string. It also links to
 * five other records: a Personne, an Intervention, a CodeLibelle position type, a
 * DemandeIntervention and an ElementParc. Each link is kept as an id string plus a cached object
 * that its getter fetches from DomainObjectFactory on first read. Plain setters go through
 * SetValue, while link setters also write the new id into ModifiedProperty and call
 * OnPropertyChange. Load fills everything from a ModelGeoPositionnement directly and then calls
 * AfterLoad.
 */
using System;
using data;
using System.ServiceModel;
using Newtonsoft.Json;
using RestSharp;
using System.Net.Http;

using Xamarin.Forms;
using HttpStatusCode = System.Net.HttpStatusCode;
using MediaTypeHeaderValue = System.Net.Http.Headers.MediaTypeHeaderValue;
using Application = Xamarin.Forms.Application;
using Newtonsoft.Json.Serialization;

namespace dao
{
	public class GeoPositionnement : DomainObject
	{
	    private string _note;
		private decimal _longitude;
		private decimal _latitude;
		private decimal _altitude;
		private DateTime _dateHeure;
		private bool _mesureFaite;
		private string _origine;
		private string _codeParc;
		/// <summary>
		/// Each link below pairs an id field with an object field. Load sets only the id, and the
		/// matching getter fills the object lazily.
		/// </summary>
		private string _personneId;
		private Personne _personne;
		private string _interventionId;
		private Intervention _intervention;
		private string _typePositionId;
		private CodeLibelle _typePosition;
		private string _demandeInterventionId;
		private DemandeIntervention _demandeIntervention;
		private string _parcId;
		private ElementParc _parc;

		public GeoPositionnement() : this("") {}
		 public GeoPositionnement(string id):base(id) {}
        //#### Constructor that takes a ModelBase and converts it to a domain object
        public GeoPositionnement(ModelBase model)  : base(model) {}

	    public string Note
	    { 
            get
            {
                return _note; 
            }
            set 
            {
				// The plain setters never assign their field directly: they hand the field by
				// reference, the new value and the property name to SetValue.
				SetValue(ref _note, value, nameof(Note));
            } 
        }
	    public decimal Longitude
	    { 
            get
            {
                return _longitude; 
            }
            set 
            {
				SetValue(ref _longitude, value, nameof(Longitude));
            } 
        }
	    public decimal Latitude
	    { 
            get
            {
                return _latitude; 
            }
            set 
            {
				SetValue(ref _latitude, value, nameof(Latitude));
            } 
        }
	    public decimal Altitude
	    { 
            get
            {
                return _altitude; 
            }
            set 
            {
				SetValue(ref _altitude, value, nameof(Altitude));
            } 
        }
	    public DateTime DateHeure
	    { 
            get
            {
                return _dateHeure; 
            }
            set 
            {
				SetValue(ref _dateHeure, value, nameof(DateHeure));
            } 
        }
	    public bool MesureFaite
	    { 
            get
            {
                return _mesureFaite; 
            }
            set 
            {
				SetValue(ref _mesureFaite, value, nameof(MesureFaite));
            } 
        }
	    public string Origine
	    { 
            get
            {
                return _origine; 
            }
            set 
            {
				SetValue(ref _origine, value, nameof(Origine));
            } 
        }
	    public string CodeParc
	    { 
            get
            {
                return _codeParc; 
            }
            set 
            {
				SetValue(ref _codeParc, value, nameof(CodeParc));
            } 
        }
	    /// <summary>
	    /// This property is read-only, so within this class the id changes only through the
	    /// Personne setter or Load.
	    /// </summary>
	    public string PersonneId {
	        get {
	            return _personneId;
	        }
	    }
	    public Personne Personne
	    {
	        get {
				// The lookup happens only when no object is cached and an id is known. A null id
				// returns null without calling the factory.
				if (_personne == null && _personneId != null) { 
					_personne = (Personne)DomainObjectFactory.GetObject(PERSONNE, _personneId);
				}
		        return _personne;
	        }
	        set {
	            // Reading this.Personne can trigger the factory lookup before the comparison.
	            // Assigning the current object again changes nothing.
	            if (value != this.Personne) {
	                if (value != null) {
	                    // Example: assigning a Personne whose GetUniqueId returns "P1" sets
	                    // _personneId and ModifiedProperty["PersonneId"] to "P1". It then passes
	                    // "P1" to OnPropertyChange, and only after that does SetValue store the
	                    // object.
	                    _personneId = value.GetUniqueId();
	                    ModifiedProperty["PersonneId"] = value.GetUniqueId();
	                    OnPropertyChange("PersonneId", value.GetUniqueId());
	                    SetValue(ref _personne, value, PERSONNE);
	                } else {
	                    // Clearing the link nulls both the id and its ModifiedProperty entry, so
	                    // the getter stops looking the object up.
	                    _personneId = null;
	                    ModifiedProperty["PersonneId"] = null;
	                    OnPropertyChange(PERSONNE, null);
	                    SetValue(ref _personne, value, PERSONNE);
	                }
	            }
	        }
	    }
	    public string InterventionId {
	        get {
	            return _interventionId;
	        }
	    }
	    public Intervention Intervention
	    {
	        get {
				// The intervention link uses the same lazy pattern, keyed by INTERVENTION.
				if (_intervention == null && _interventionId != null) { 
					_intervention = (Intervention)DomainObjectFactory.GetObject(INTERVENTION, _interventionId);
				}
		        return _intervention;
	        }
	        set {
	            if (value != this.Intervention) {
	                if (value != null) {
	                    // The id is written before SetValue, as in the Personne setter, so
	                    // InterventionId already matches the new object when SetValue runs.
	                    _interventionId = value.GetUniqueId();
	                    ModifiedProperty["InterventionId"] = value.GetUniqueId();
	                    OnPropertyChange("InterventionId", value.GetUniqueId());
	                    SetValue(ref _intervention, value, INTERVENTION);
	                } else {
	                    _interventionId = null;
	                    ModifiedProperty["InterventionId"] = null;
	                    OnPropertyChange(INTERVENTION, null);
	                    SetValue(ref _intervention, value, INTERVENTION);
	                }
	            }
	        }
	    }
	    public string TypePositionId {
	        get {
	            return _typePositionId;
	        }
	    }
	    public CodeLibelle TypePosition
	    {
	        get {
				// The position type resolves to a CodeLibelle by its id, in the same way.
				if (_typePosition == null && _typePositionId != null) { 
					_typePosition = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typePositionId);
				}
		        return _typePosition;
	        }
	        set {
	            if (value != this.TypePosition) {
	                if (value != null) {
	                    _typePositionId = value.GetUniqueId();
	                    ModifiedProperty["TypePositionId"] = value.GetUniqueId();
	                    OnPropertyChange("TypePositionId", value.GetUniqueId());
	                    SetValue(ref _typePosition, value, nameof(TypePosition));
	                } else {
	                    _typePositionId = null;
	                    ModifiedProperty["TypePositionId"] = null;
	                    OnPropertyChange(nameof(TypePosition), null);
	                    SetValue(ref _typePosition, value, nameof(TypePosition));
	                }
	            }
	        }
	    }
	    public string DemandeInterventionId {
	        get {
	            return _demandeInterventionId;
	        }
	    }
	    public DemandeIntervention DemandeIntervention
	    {
	        get {
				// The DemandeIntervention id resolves through the DEMANDEINTERVENTION key.
				if (_demandeIntervention == null && _demandeInterventionId != null) { 
					_demandeIntervention = (DemandeIntervention)DomainObjectFactory.GetObject(DEMANDEINTERVENTION, _demandeInterventionId);
				}
		        return _demandeIntervention;
	        }
	        set {
	            // This reads the getter first, so a pending lookup happens before the comparison.
	            if (value != this.DemandeIntervention) {
	                if (value != null) {
	                    _demandeInterventionId = value.GetUniqueId();
	                    ModifiedProperty["DemandeInterventionId"] = value.GetUniqueId();
	                    OnPropertyChange("DemandeInterventionId", value.GetUniqueId());
	                    SetValue(ref _demandeIntervention, value, DEMANDEINTERVENTION);
	                } else {
	                    _demandeInterventionId = null;
	                    ModifiedProperty["DemandeInterventionId"] = null;
	                    OnPropertyChange(DEMANDEINTERVENTION, null);
	                    SetValue(ref _demandeIntervention, value, DEMANDEINTERVENTION);
	                }
	            }
	        }
	    }
	    public string ParcId {
	        get {
	            return _parcId;
	        }
	    }
	    public ElementParc Parc
	    {
	        get {
				// The park link resolves to an ElementParc. The separate CodeParc string is never
				// read or changed by this getter or setter.
				if (_parc == null && _parcId != null) { 
					_parc = (ElementParc)DomainObjectFactory.GetObject(ELEMENTPARC, _parcId);
				}
		        return _parc;
	        }
	        set {
	            if (value != this.Parc) {
	                if (value != null) {
	                    _parcId = value.GetUniqueId();
	                    ModifiedProperty["ParcId"] = value.GetUniqueId();
	                    OnPropertyChange("ParcId", value.GetUniqueId());
	                    SetValue(ref _parc, value, nameof(Parc));
	                } else {
	                    _parcId = null;
	                    ModifiedProperty["ParcId"] = null;
	                    OnPropertyChange(nameof(Parc), null);
	                    SetValue(ref _parc, value, nameof(Parc));
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// Copies the record's columns and the five link ids, then calls AfterLoad. The record must
	    /// be a ModelGeoPositionnement. Cached linked objects are cleared here, so a reload
	    /// with new ids looks them up again.
	    /// </summary>
	    public override void Load( ModelBase modelBase )
        { 
            base.Load(modelBase);
			// The cast throws InvalidCastException for any other model type, after base.Load has
			// already run.
			ModelGeoPositionnement model = (ModelGeoPositionnement)modelBase;
			_note = model.Note;
			_longitude = model.Longitude;
			_latitude = model.Latitude;
			_altitude = model.Altitude;
			_dateHeure = model.DateHeure;
			_mesureFaite = model.MesureFaite;
			_origine = model.Origine;
			_codeParc = model.CodeParc;
			// For the links, only the ids are copied. Each object is fetched on the next read of
			// its getter.
			_personneId = model.PersonneId;
			_interventionId = model.InterventionId;
			_typePositionId = model.TypePositionId;
			_demandeInterventionId = model.DemandeInterventionId;
			_parcId = model.ParcId;
			_personne = null;
			_intervention = null;
			_typePosition = null;
			_demandeIntervention = null;
			_parc = null;
	        // These inherited audit, id, label, active and unique-id fields are reassigned from
	        // the model after base.Load. AfterLoad comes last, so it sees every loaded value.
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
