/*
 * Holds one dated entry tied to an Etablissement site, as a domain object. The site is kept as an
 * id string plus a cached object, which the getter fetches from DomainObjectFactory on first read.
 * The setter updates the id, its ModifiedProperty entry and the cache together. Load copies a
 * ModelJourFerie into the fields and then calls AfterLoad.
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
	public class JourFerie : DomainObject
	{
	    private DateTime _jour;
		private string _siteId;
		private Etablissement _site;

		public JourFerie() : this("") {}
		 public JourFerie(string id):base(id) {}
        //#### Constructor that takes a ModelBase and converts it to a domain object
        public JourFerie(ModelBase model)  : base(model) {}

	    public DateTime Jour
	    { 
            get
            {
                return _jour; 
            }
            set 
            {
				SetValue(ref _jour, value, nameof(Jour));
            } 
        }
	    public string SiteId {
	        get {
	            return _siteId;
	        }
	    }
	    public Etablissement Site
	    {
	        get {
				// Without an id the getter returns null and makes no lookup. With an id, the first
				// read fetches the Etablissement and later reads reuse it.
				if (_site == null && _siteId != null) { 
					_site = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _siteId);
				}
		        return _site;
	        }
	        set {
	            // The comparison reads the getter, which may fetch the site first. Reassigning the
	            // current site changes nothing.
	            if (value != this.Site) {
	                if (value != null) {
	                    _siteId = value.GetUniqueId();
	                    ModifiedProperty["SiteId"] = value.GetUniqueId();
	                    OnPropertyChange("SiteId", value.GetUniqueId());
	                    SetValue(ref _site, value, nameof(Site));
	                } else {
	                    _siteId = null;
	                    ModifiedProperty["SiteId"] = null;
	                    OnPropertyChange(nameof(Site), null);
	                    SetValue(ref _site, value, nameof(Site));
	                }
	            }
	        }
	    }

	    public override void Load( ModelBase modelBase )
        { 
            base.Load(modelBase);
			// Throws InvalidCastException for any model other than ModelJourFerie, after base.Load
			// has run.
			ModelJourFerie model = (ModelJourFerie)modelBase;
			_jour = model.Jour;
			_siteId = model.SiteId;
	        // AfterLoad is called only after these inherited fields are set from the model.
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
