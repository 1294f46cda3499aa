/*
 * Holds one payment-condition record as a domain object: a month-end flag, two integers, a note,
 * and a link to a CodeLibelle calendar-unit record. Load copies a ModelConditionPaiement straight
 * into the fields and then calls AfterLoad. After that, the property setters route every change
 * through SetValue. The link is stored both as an id string and as a cached object, which the
 * getter fetches from DomainObjectFactory on its first read.
 */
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
	public class ConditionPaiement : DomainObject
	{
	    private bool _finDeMois;
		private int _quantite;
		private int _leCombien;
		private string _note;
		private string _uniteCalendaireId;
		private CodeLibelle _uniteCalendaire;

		public ConditionPaiement() : this("") {}
		 public ConditionPaiement(string id):base(id) {}
        //#### Constructor that takes a ModelBase and converts it to a domain object
        public ConditionPaiement(ModelBase model)  : base(model) {}

	    public bool FinDeMois
	    { 
            get
            {
                return _finDeMois; 
            }
            set 
            {
				SetValue(ref _finDeMois, value, nameof(FinDeMois));
            } 
        }
	    public int Quantite
	    { 
            get
            {
                return _quantite; 
            }
            set 
            {
				SetValue(ref _quantite, value, nameof(Quantite));
            } 
        }
	    public int LeCombien
	    { 
            get
            {
                return _leCombien; 
            }
            set 
            {
				SetValue(ref _leCombien, value, nameof(LeCombien));
            } 
        }
	    public string Note
	    { 
            get
            {
                return _note; 
            }
            set 
            {
				SetValue(ref _note, value, nameof(Note));
            } 
        }
	    public string UniteCalendaireId {
	        get {
	            return _uniteCalendaireId;
	        }
	    }
	    /// <summary>
	    /// The getter looks up the object only when none is cached and an id is known. With a null
	    /// id it returns null without calling the factory, and once an object is fetched, later
	    /// reads reuse it.
	    /// </summary>
	    public CodeLibelle UniteCalendaire
	    {
	        get {
				if (_uniteCalendaire == null && _uniteCalendaireId != null) { 
					_uniteCalendaire = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _uniteCalendaireId);
				}
		        return _uniteCalendaire;
	        }
	        set {
	            // This comparison reads the getter, so when only the id is known it runs the
	            // factory lookup first. Assigning the current object again changes nothing.
	            if (value != this.UniteCalendaire) {
	                if (value != null) {
	                    // The id field and its ModifiedProperty entry are updated before SetValue
	                    // runs, so UniteCalendaireId already matches the new object at that point.
	                    _uniteCalendaireId = value.GetUniqueId();
	                    ModifiedProperty["UniteCalendaireId"] = value.GetUniqueId();
	                    OnPropertyChange("UniteCalendaireId", value.GetUniqueId());
	                    SetValue(ref _uniteCalendaire, value, nameof(UniteCalendaire));
	                } else {
	                    // Clearing nulls both the id and its ModifiedProperty entry, so the getter
	                    // makes no further lookup.
	                    _uniteCalendaireId = null;
	                    ModifiedProperty["UniteCalendaireId"] = null;
	                    OnPropertyChange(nameof(UniteCalendaire), null);
	                    SetValue(ref _uniteCalendaire, value, nameof(UniteCalendaire));
	                }
	            }
	        }
	    }

	    public override void Load( ModelBase modelBase )
        { 
            base.Load(modelBase);
			// The cast throws InvalidCastException for any other model type, and base.Load has
			// already run by then.
			ModelConditionPaiement model = (ModelConditionPaiement)modelBase;
			_finDeMois = model.FinDeMois;
			_quantite = model.Quantite;
			_leCombien = model.LeCombien;
			_note = model.Note;
			_uniteCalendaireId = model.UniteCalendaireId;
	        // AfterLoad is called only after these inherited fields are also set from the model.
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
