/*
 * Holds a relation record with a CodeClient, a FournisseurComptoir flag and four links: Acheteur
 * and Commercial to Personne objects, Fournisseur and SiteImpute to Etablissement objects. Each
 * link keeps its unique id string as the stored value and resolves the object lazily through
 * DomainObjectFactory on first read. Setting a link object updates the id field and the
 * ModifiedProperty entry and raises a change notification before SetValue stores the object. Load
 * copies all fields, base ones included, from a data.ModelRelFournisseur and then calls AfterLoad.
 */
namespace dao
{
	public class RelFournisseur : DomainObject
	{
		private string _codeClient;
		private bool _fournisseurComptoir;
	
		/// <summary>
		/// Each *Id field is the persisted form of its link; the matching object field is only a
		/// cache.
		/// </summary>
		private string _acheteurId;
		private Personne _acheteur;
	
		private string _fournisseurId;
		private Etablissement _fournisseur;
	
		private string _siteImputeId;
		private Etablissement _siteImpute;
	
		private string _commercialId;
		private Personne _commercial;
		public RelFournisseur()
			: this("")
		{
		}
		
		public RelFournisseur(string id)
			: base(id)
		{
		}
		
		public RelFournisseur(data.ModelBase model) : base(model)
		{
		}
		
		public string CodeClient {
			get { return _codeClient; }
			set { SetValue<string>(ref _codeClient, value, "CodeClient"); }
		}
		public bool FournisseurComptoir {
			get { return _fournisseurComptoir; }
			set { SetValue<bool>(ref _fournisseurComptoir, value, "FournisseurComptoir"); }
		}
	
		/// <summary>
		/// Read-only: AcheteurId changes only through the Acheteur setter or Load.
		/// </summary>
		public string AcheteurId {
			get { return _acheteurId; }
		}
		public Personne Acheteur {
			get {
				// The lookup runs only when nothing is cached and an id is set; with a null id the
				// property stays null without a lookup.
				if (_acheteur == null && _acheteurId != null) {
					_acheteur = (Personne)(DomainObjectFactory.GetObject(PERSONNE, _acheteurId));
				}
				return _acheteur;
			}
			set {
				// The comparison goes through the getter and may load the current Personne first;
				// assigning the instance already held changes nothing.
				if (value != Acheteur) {
					if(value!=null) {
						// A Personne with unique id "P7" sets AcheteurId and
						// ModifiedProperty["AcheteurId"] to "P7" before SetValue stores the
						// object.
						_acheteurId = value.GetUniqueId();
						ModifiedProperty["AcheteurId"] = value.GetUniqueId();

						OnPropertyChange("AcheteurId", value.GetUniqueId());
						SetValue<Personne>(ref _acheteur, value, "Acheteur");
					}
					else {
						// Clearing writes null to the id and to ModifiedProperty, so the removal
						// is tracked as a change.
						_acheteurId = null;
						ModifiedProperty["AcheteurId"] = null;

						OnPropertyChange("Acheteur", null);
						SetValue<Personne>(ref _acheteur, value, "Acheteur");
					}
				}
			}
		}
		
		
		public string FournisseurId {
			get { return _fournisseurId; }
		}
		public Etablissement Fournisseur {
			get {
				if (_fournisseur == null && _fournisseurId != null) {
					// Fournisseur and SiteImpute resolve through the ETABLISSEMENT key, while
					// Acheteur and Commercial resolve through PERSONNE.
					_fournisseur = (Etablissement)(DomainObjectFactory.GetObject(ETABLISSEMENT, _fournisseurId));
				}
				return _fournisseur;
			}
			set {
				if (value != Fournisseur) {
					if(value!=null) {
						_fournisseurId = value.GetUniqueId();
						ModifiedProperty["FournisseurId"] = value.GetUniqueId();

						OnPropertyChange("FournisseurId", value.GetUniqueId());
						SetValue<Etablissement>(ref _fournisseur, value, "Fournisseur");
					}
					else {
						_fournisseurId = null;
						ModifiedProperty["FournisseurId"] = null;

						OnPropertyChange("Fournisseur", null);
						SetValue<Etablissement>(ref _fournisseur, value, "Fournisseur");
					}
				}
			}
		}
		
		
		public string SiteImputeId {
			get { return _siteImputeId; }
		}
		public Etablissement SiteImpute {
			get {
				if (_siteImpute == null && _siteImputeId != null) {
					_siteImpute = (Etablissement)(DomainObjectFactory.GetObject(ETABLISSEMENT, _siteImputeId));
				}
				return _siteImpute;
			}
			set {
				// Same id, ModifiedProperty and notification steps as Acheteur, keyed on
				// "SiteImputeId".
				if (value != SiteImpute) {
					if(value!=null) {
						_siteImputeId = value.GetUniqueId();
						ModifiedProperty["SiteImputeId"] = value.GetUniqueId();

						OnPropertyChange("SiteImputeId", value.GetUniqueId());
						SetValue<Etablissement>(ref _siteImpute, value, "SiteImpute");
					}
					else {
						_siteImputeId = null;
						ModifiedProperty["SiteImputeId"] = null;

						OnPropertyChange("SiteImpute", null);
						SetValue<Etablissement>(ref _siteImpute, value, "SiteImpute");
					}
				}
			}
		}
		
		
		public string CommercialId {
			get { return _commercialId; }
		}
		public Personne Commercial {
			get {
				if (_commercial == null && _commercialId != null) {
					_commercial = (Personne)(DomainObjectFactory.GetObject(PERSONNE, _commercialId));
				}
				return _commercial;
			}
			set {
				// Same steps again, keyed on "CommercialId"; a null value clears the id as well as
				// the object.
				if (value != Commercial) {
					if(value!=null) {
						_commercialId = value.GetUniqueId();
						ModifiedProperty["CommercialId"] = value.GetUniqueId();

						OnPropertyChange("CommercialId", value.GetUniqueId());
						SetValue<Personne>(ref _commercial, value, "Commercial");
					}
					else {
						_commercialId = null;
						ModifiedProperty["CommercialId"] = null;

						OnPropertyChange("Commercial", null);
						SetValue<Personne>(ref _commercial, value, "Commercial");
					}
				}
			}
		}
		
		
		
		public override void Load(data.ModelBase modelBase) 
		{
			// base.Load runs before the copies and AfterLoad after them; the cast throws
			// InvalidCastException for any other model type.
			base.Load(modelBase);
			data.ModelRelFournisseur model = (data.ModelRelFournisseur)modelBase;
			this._codeClient = model.CodeClient;
			this._fournisseurComptoir = model.FournisseurComptoir;
			this._acheteurId = model.AcheteurId;
			this._fournisseurId = model.FournisseurId;
			this._siteImputeId = model.SiteImputeId;
			this._commercialId = model.CommercialId;
			this._dateCreation = model.DateCreation;
			this._dateModif = model.DateModif;
			this._dateDerniereSynchro = model.DateDerniereSynchro;
			this._id = model.Id;
			this._libelle = model.Libelle;
			this._userModifId = model.UserModifId;
			this._userCreationId = model.UserCreationId;
			this._actif = model.Actif;
			this._uniqueId = model.UniqueId;

			AfterLoad(model);
		}
	}
}
