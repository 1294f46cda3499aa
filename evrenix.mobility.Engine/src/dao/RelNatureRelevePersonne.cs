/*
 * Links a NatureReleve (Nature) to a Personne and stores a MatriculeAppareil string with the pair.
 * Each link keeps its unique id as the stored value and resolves the object lazily through
 * DomainObjectFactory. The setters update the id, the ModifiedProperty entry and the notifications
 * before storing the object. Load copies all fields from a data.ModelRelNatureRelevePersonne, then
 * calls AfterLoad.
 */
namespace dao
{
	public class RelNatureRelevePersonne : DomainObject
	{
		private string _matriculeAppareil;
	
		private string _natureId;
		private NatureReleve _nature;
	
		private string _personneId;
		private Personne _personne;
		public RelNatureRelevePersonne()
			: this("")
		{
		}
		
		public RelNatureRelevePersonne(string id)
			: base(id)
		{
		}
		
		public RelNatureRelevePersonne(data.ModelBase model) : base(model)
		{
		}
		
		public string MatriculeAppareil {
			get { return _matriculeAppareil; }
			set { SetValue<string>(ref _matriculeAppareil, value, "MatriculeAppareil"); }
		}
	
		public string NatureId {
			get { return _natureId; }
		}
		public NatureReleve Nature {
			get {
				// The object is fetched only when nothing is cached and NatureId is set; otherwise
				// the cached value or null is returned.
				if (_nature == null && _natureId != null) {
					_nature = (NatureReleve)(DomainObjectFactory.GetObject(NATURERELEVE, _natureId));
				}
				return _nature;
			}
			set {
				// The comparison reads the getter, so the current NatureReleve may be loaded
				// first; the same instance changes nothing.
				if (value != Nature) {
					if(value!=null) {
						_natureId = value.GetUniqueId();
						ModifiedProperty["NatureId"] = value.GetUniqueId();

						OnPropertyChange("NatureId", value.GetUniqueId());
						SetValue<NatureReleve>(ref _nature, value, "Nature");
					}
					else {
						_natureId = null;
						ModifiedProperty["NatureId"] = null;

						OnPropertyChange("Nature", null);
						SetValue<NatureReleve>(ref _nature, value, "Nature");
					}
				}
			}
		}
		
		
		public string PersonneId {
			get { return _personneId; }
		}
		public Personne Personne {
			get {
				if (_personne == null && _personneId != null) {
					_personne = (Personne)(DomainObjectFactory.GetObject(PERSONNE, _personneId));
				}
				return _personne;
			}
			set {
				// A Personne with unique id "P3" sets PersonneId and
				// ModifiedProperty["PersonneId"] to "P3"; passing null clears both.
				if (value != Personne) {
					if(value!=null) {
						_personneId = value.GetUniqueId();
						ModifiedProperty["PersonneId"] = value.GetUniqueId();

						OnPropertyChange("PersonneId", value.GetUniqueId());
						SetValue<Personne>(ref _personne, value, PERSONNE);
					}
					else {
						_personneId = null;
						ModifiedProperty["PersonneId"] = null;

						OnPropertyChange(PERSONNE, null);
						SetValue<Personne>(ref _personne, value, PERSONNE);
					}
				}
			}
		}
		
		
		
		public override void Load(data.ModelBase modelBase) 
		{
			// The base fields are copied here as well as by base.Load, and AfterLoad runs only
			// after all copies; another model type makes the cast throw.
			base.Load(modelBase);
			data.ModelRelNatureRelevePersonne model = (data.ModelRelNatureRelevePersonne)modelBase;
			this._matriculeAppareil = model.MatriculeAppareil;
			this._natureId = model.NatureId;
			this._personneId = model.PersonneId;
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
