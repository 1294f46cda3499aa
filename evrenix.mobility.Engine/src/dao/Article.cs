/*
 * Holds an article's own values and the ids of four related objects, offering each relation both
 * as a read-only id and as an object fetched on first read. Plain setters go through SetValue with
 * the property name. Relation setters store the new id, record it in ModifiedProperty, raise a
 * change event and then store the object. Load fills every backing field from a ModelArticle
 * directly, bypassing the setters, and calls AfterLoad last.
 */
using data;

namespace dao
{
	public class Article : DomainObject
	{
		private string _code;
		private string _designation;
		/// <summary>
		/// Only Load and the UniteGestionProposee setter assign this id, because the Id property
		/// has no setter.
		/// </summary>
		private string _uniteGestionProposeeId;
		/// <summary>
		/// Cache for the object matching _uniteGestionProposeeId; it stays null until the first
		/// read of UniteGestionProposee or an assignment.
		/// </summary>
		private UniteGestion _uniteGestionProposee;
		private string _familleArticleId;
		private ElementPerspective _familleArticle;
		private string _note;
		private byte[] _image;
		private string _imagePath;
		private string _refFabricant;
		private bool _vendu;
		private bool _achete;
		private bool _suiviParLot;
		private string _sitesUtilisateurs;
		private bool _stocke;
		private string _fabricantId;
		private Etablissement _fabricant;
		private string _typeArticleId;
		private CodeLibelle _typeArticle;

		/// <summary>
		/// Passes an empty string as the id to the base constructor.
		/// </summary>
		public Article() : this("") { }
		public Article(string id) : base(id) { }
		public Article(ModelBase model) : base(model) { }

		public string Code
		{
			get { return _code; }
			set { SetValue(ref _code, value, nameof(Code)); }
		}

		public string Designation
		{
			get { return _designation; }
			set { SetValue(ref _designation, value, nameof(Designation)); }
		}

		public string UniteGestionProposeeId
		{
			get { return _uniteGestionProposeeId; }
		}

		public UniteGestion UniteGestionProposee {
		   get {
				// Calls the factory only when nothing is cached and an id exists. A null id
				// returns null without a lookup. If the factory returns null, the cache stays
				// empty and the next read asks again.
				if (_uniteGestionProposee == null && _uniteGestionProposeeId != null)
				{
					_uniteGestionProposee = (UniteGestion)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.UNITEGESTION, _uniteGestionProposeeId);
				}
				return _uniteGestionProposee;
			}
		   set {
				// The comparison reads the getter, so assigning can first fetch the current object
				// from the factory. When the value equals the current one, nothing is recorded or
				// raised.
				if (value != UniteGestionProposee) { 
					if (value != null)
					{
						_uniteGestionProposeeId = value.GetUniqueId();
						// Records the new id under the id property's name. For example, assigning
						// a unit whose unique id is "U1" sets
						// ModifiedProperty["UniteGestionProposeeId"] to "U1".
						ModifiedProperty["UniteGestionProposeeId"] = value.GetUniqueId();
						OnPropertyChange("UniteGestionProposeeId", value.GetUniqueId());
						SetValue(ref _uniteGestionProposee, value, nameof(UniteGestionProposee));
					}
					else
					{
						// Clearing sets the id and its ModifiedProperty entry to null before the
						// cached object is cleared.
						_uniteGestionProposeeId = null;
						ModifiedProperty["UniteGestionProposeeId"] = null;
						// This branch raises the event under the object property's name with a
						// null value.
						OnPropertyChange("UniteGestionProposee", null);
						SetValue(ref _uniteGestionProposee, value, nameof(UniteGestionProposee));
					}
				}
			}
		}

		public string FamilleArticleId
		{
			get { return _familleArticleId; }
		}

		public ElementPerspective FamilleArticle {
		   get {
				// Uses the same lazy fetch as UniteGestionProposee, with the ELEMENTPERSPECTIVE
				// shape type.
				if (_familleArticle == null && _familleArticleId != null)
				{
					_familleArticle = (ElementPerspective)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.ELEMENTPERSPECTIVE, _familleArticleId);
				}
				return _familleArticle;
			}
		   set {
				// Applies the same order of steps as the UniteGestionProposee setter: id, then
				// ModifiedProperty, then event, then object.
				if (value != FamilleArticle) { 
					if (value != null)
					{
						_familleArticleId = value.GetUniqueId();
						ModifiedProperty["FamilleArticleId"] = value.GetUniqueId();
						OnPropertyChange("FamilleArticleId", value.GetUniqueId());
						SetValue(ref _familleArticle, value, nameof(FamilleArticle));
					}
					else
					{
						_familleArticleId = null;
						ModifiedProperty["FamilleArticleId"] = null;
						OnPropertyChange("FamilleArticle", null);
						SetValue(ref _familleArticle, value, nameof(FamilleArticle));
					}
				}
			}
		}

		public string Note
		{
			get { return _note; }
			set { SetValue(ref _note, value, nameof(Note)); }
		}

		public byte[] Image
		{
			get { return _image; }
			set { SetValue(ref _image, value, nameof(Image)); }
		}

		public string ImagePath
		{
			get { return _imagePath; }
			set { SetValue(ref _imagePath, value, nameof(ImagePath)); }
		}

		public string RefFabricant
		{
			get { return _refFabricant; }
			set { SetValue(ref _refFabricant, value, nameof(RefFabricant)); }
		}

		public bool Vendu
		{
			get { return _vendu; }
			set { SetValue(ref _vendu, value, nameof(Vendu)); }
		}

		public bool Achete
		{
			get { return _achete; }
			set { SetValue(ref _achete, value, nameof(Achete)); }
		}

		public bool SuiviParLot
		{
			get { return _suiviParLot; }
			set { SetValue(ref _suiviParLot, value, nameof(SuiviParLot)); }
		}

		public string SitesUtilisateurs
		{
			get { return _sitesUtilisateurs; }
			set { SetValue(ref _sitesUtilisateurs, value, nameof(SitesUtilisateurs)); }
		}

		public bool Stocke
		{
			get { return _stocke; }
			set { SetValue(ref _stocke, value, nameof(Stocke)); }
		}

		public string FabricantId
		{
			get { return _fabricantId; }
		}

		public Etablissement Fabricant {
		   get {
				// Uses the same lazy fetch, with the ETABLISSEMENT shape type.
				if (_fabricant == null && _fabricantId != null)
				{
					_fabricant = (Etablissement)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.ETABLISSEMENT, _fabricantId);
				}
				return _fabricant;
			}
		   set {
				// Follows the same pattern, recording the change under "FabricantId".
				if (value != Fabricant) { 
					if (value != null)
					{
						_fabricantId = value.GetUniqueId();
						ModifiedProperty["FabricantId"] = value.GetUniqueId();
						OnPropertyChange("FabricantId", value.GetUniqueId());
						SetValue(ref _fabricant, value, nameof(Fabricant));
					}
					else
					{
						_fabricantId = null;
						ModifiedProperty["FabricantId"] = null;
						OnPropertyChange("Fabricant", null);
						SetValue(ref _fabricant, value, nameof(Fabricant));
					}
				}
			}
		}

		public string TypeArticleId
		{
			get { return _typeArticleId; }
		}

		public CodeLibelle TypeArticle {
		   get {
				// Uses the same lazy fetch, with the CODELIBELLE shape type.
				if (_typeArticle == null && _typeArticleId != null)
				{
					_typeArticle = (CodeLibelle)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.CODELIBELLE, _typeArticleId);
				}
				return _typeArticle;
			}
		   set {
				// Follows the same pattern, recording the change under "TypeArticleId".
				if (value != TypeArticle) { 
					if (value != null)
					{
						_typeArticleId = value.GetUniqueId();
						ModifiedProperty["TypeArticleId"] = value.GetUniqueId();
						OnPropertyChange("TypeArticleId", value.GetUniqueId());
						SetValue(ref _typeArticle, value, nameof(TypeArticle));
					}
					else
					{
						_typeArticleId = null;
						ModifiedProperty["TypeArticleId"] = null;
						OnPropertyChange("TypeArticle", null);
						SetValue(ref _typeArticle, value, nameof(TypeArticle));
					}
				}
			}
		}


		public override void Load(ModelBase modelBase)
		{
			// The base load runs first. The cast then throws InvalidCastException if the model is
			// not a ModelArticle.
			base.Load(modelBase);
			ModelArticle model = (ModelArticle)modelBase;
			_code = model.Code;
			_designation = model.Designation;
			// Only the relation ids are copied here; each related object is fetched later by its
			// getter.
			_uniteGestionProposeeId = model.UniteGestionProposeeId;
			_familleArticleId = model.FamilleArticleId;
			_note = model.Note;
			_image = model.Image;
			_imagePath = model.ImagePath;
			_refFabricant = model.RefFabricant;
			_vendu = model.Vendu;
			_achete = model.Achete;
			_suiviParLot = model.SuiviParLot;
			_sitesUtilisateurs = model.SitesUtilisateurs;
			_stocke = model.Stocke;
			_fabricantId = model.FabricantId;
			_typeArticleId = model.TypeArticleId;
			// The inherited audit and identity fields are assigned again from the same model.
			_dateCreation = model.DateCreation;
			_dateModif = model.DateModif;
			_dateDerniereSynchro = model.DateDerniereSynchro;
			_id = model.Id;
			_libelle = model.Libelle;
			_userModifId = model.UserModifId;
			_userCreationId = model.UserCreationId;
			_actif = model.Actif;
			_uniqueId = model.UniqueId;

			// Runs after every field, including _uniqueId, has been set.
			AfterLoad(model);
		}
	}
}
