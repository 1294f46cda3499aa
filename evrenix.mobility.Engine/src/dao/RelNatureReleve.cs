/*
 * Ties a NatureReleve (Nature) and a CodeLibelle (NatureTechnique) together with three flags:
 * ReleveObligatoire, AutoriseEnReleveAdditionnel and Preferentiel. Both links store a unique id
 * string and resolve the object lazily through DomainObjectFactory. Their setters keep the id, the
 * ModifiedProperty entry and the notifications in step with the object. Load copies every field
 * from a data.ModelRelNatureReleve and ends with AfterLoad.
 */
namespace dao
{
	public class RelNatureReleve : DomainObject
	{
		private bool _releveObligatoire;
		private bool _autoriseEnReleveAdditionnel;
		private bool _preferentiel;
	
		/// <summary>
		/// The id fields are the stored form of each link; the object fields only cache what the
		/// factory returns.
		/// </summary>
		private string _natureId;
		private NatureReleve _nature;
	
		private string _natureTechniqueId;
		private CodeLibelle _natureTechnique;
		public RelNatureReleve()
			: this("")
		{
		}
		
		public RelNatureReleve(string id)
			: base(id)
		{
		}
		
		public RelNatureReleve(data.ModelBase model) : base(model)
		{
		}
		
		public bool ReleveObligatoire {
			get { return _releveObligatoire; }
			set { SetValue<bool>(ref _releveObligatoire, value, "ReleveObligatoire"); }
		}
		public bool AutoriseEnReleveAdditionnel {
			get { return _autoriseEnReleveAdditionnel; }
			set { SetValue<bool>(ref _autoriseEnReleveAdditionnel, value, "AutoriseEnReleveAdditionnel"); }
		}
		public bool Preferentiel {
			get { return _preferentiel; }
			set { SetValue<bool>(ref _preferentiel, value, "Preferentiel"); }
		}
	
		/// <summary>
		/// Read-only: NatureId changes only through the Nature setter or Load.
		/// </summary>
		public string NatureId {
			get { return _natureId; }
		}
		public NatureReleve Nature {
			get {
				// The factory lookup runs only when nothing is cached and an id exists.
				if (_nature == null && _natureId != null) {
					_nature = (NatureReleve)(DomainObjectFactory.GetObject(NATURERELEVE, _natureId));
				}
				return _nature;
			}
			set {
				// Reading Nature here may load the current object first, and assigning the same
				// instance is a no-op. A NatureReleve with unique id "N2" sets NatureId and
				// ModifiedProperty["NatureId"] to "N2".
				if (value != Nature) {
					if(value!=null) {
						_natureId = value.GetUniqueId();
						ModifiedProperty["NatureId"] = value.GetUniqueId();

						OnPropertyChange("NatureId", value.GetUniqueId());
						SetValue<NatureReleve>(ref _nature, value, "Nature");
					}
					else {
						// A null value clears the id and records null in ModifiedProperty, so the
						// removal is saved as a change.
						_natureId = null;
						ModifiedProperty["NatureId"] = null;

						OnPropertyChange("Nature", null);
						SetValue<NatureReleve>(ref _nature, value, "Nature");
					}
				}
			}
		}
		
		
		public string NatureTechniqueId {
			get { return _natureTechniqueId; }
		}
		public CodeLibelle NatureTechnique {
			get {
				if (_natureTechnique == null && _natureTechniqueId != null) {
					// NatureTechnique resolves through the CODELIBELLE key, and the result is cast
					// to CodeLibelle.
					_natureTechnique = (CodeLibelle)(DomainObjectFactory.GetObject(CODELIBELLE, _natureTechniqueId));
				}
				return _natureTechnique;
			}
			set {
				if (value != NatureTechnique) {
					if(value!=null) {
						_natureTechniqueId = value.GetUniqueId();
						ModifiedProperty["NatureTechniqueId"] = value.GetUniqueId();

						OnPropertyChange("NatureTechniqueId", value.GetUniqueId());
						SetValue<CodeLibelle>(ref _natureTechnique, value, "NatureTechnique");
					}
					else {
						_natureTechniqueId = null;
						ModifiedProperty["NatureTechniqueId"] = null;

						OnPropertyChange("NatureTechnique", null);
						SetValue<CodeLibelle>(ref _natureTechnique, value, "NatureTechnique");
					}
				}
			}
		}
		
		
		
		public override void Load(data.ModelBase modelBase) 
		{
			// base.Load runs first and AfterLoad last; passing any model type other than
			// data.ModelRelNatureReleve makes the cast throw.
			base.Load(modelBase);
			data.ModelRelNatureReleve model = (data.ModelRelNatureReleve)modelBase;
			this._releveObligatoire = model.ReleveObligatoire;
			this._autoriseEnReleveAdditionnel = model.AutoriseEnReleveAdditionnel;
			this._preferentiel = model.Preferentiel;
			this._natureId = model.NatureId;
			this._natureTechniqueId = model.NatureTechniqueId;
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
