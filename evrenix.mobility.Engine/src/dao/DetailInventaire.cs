/*
 * Represents one counted line of an inventory as a domain object: an article at a location, with a
 * stock quantity, a counted quantity, a count date and a validity flag, tied to an inventory, an
 * article and a management unit. Load fills the fields from a ModelDetailInventaire and keeps only
 * the ids of related objects. The association getters turn those ids into objects through
 * DomainObjectFactory on first access and cache them. The association setters keep the id and the
 * cached object in step and record the id change in ModifiedProperty before handing the object to
 * SetValue.
 */
using data;
using tools;



namespace dao
{
    /// <summary>Classe DetailInventaire</summary>
    public class DetailInventaire : DomainObject
    {

        #region Attributs

        #region Attributs simples

        #endregion



        #region Attributs associations (0..1)-(0..N)

        /// <summary>
        /// Id of the related Article, set by Load or by the Article setter; the Article getter uses
        /// it to fetch the object while _article is still null.
        /// </summary>
        private string _articleId;

        /// <summary>
        /// Cached Article; stays null until the getter resolves _articleId or the setter assigns an
        /// object.
        /// </summary>
        private Article _article;

        #endregion

        private string _emplacement;

        /// <summary>
        /// Stock quantity, held alongside _quantiteReelle, the counted one; neither is
        /// range-checked here.
        /// </summary>
        private decimal _quantiteStock;

        private decimal _quantiteReelle;

        private System.DateTime _dateComptage;

        private bool _valide;

        #region Attributs associations 1-(1..N)

        /// <summary>
        /// Id of the owning Inventaire, filled by Load or the Inventaire setter and exposed
        /// read-only through InventaireId.
        /// </summary>
        private string _inventaireId;

        private Inventaire _inventaire;

        #endregion

        #region Attributs associations (0..1)-(0..N)

        /// <summary>
        /// Id of the optional UniteGestion; when it is null the getter returns null without calling
        /// the factory.
        /// </summary>
        private string _uniteGestionId;

        private UniteGestion _uniteGestion;

        #endregion



        #endregion Attributs



        #region Constructeurs

        /// <summary>
        /// Constructeur
        /// </summary>
        public DetailInventaire() : this("") { }
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="id">Id unique</param>
        public DetailInventaire(string id) : base(id) { }
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="model">Modèle</param>
        public DetailInventaire(ModelBase model) : base(model) { }

        #endregion



        #region Accesseurs



        #region Attributs associations 1-(1..N)


        /// <summary>Article. articleId sur DetailsInventaire (0..N)</summary>
        public string ArticleId
        {
            get { return _articleId; }
        }

        /// <summary>Article. articleId sur DetailsInventaire (1..1)</summary>
        public Article Article
        {
            get
            {
                // Lazy load: the factory is called only while nothing is cached and an id exists.
                // A null id returns null, and a cached object is returned without a new lookup.
                if (_article == null && _articleId != null)
                {
                    _article = (Article)DomainObjectFactory.GetObject(ARTICLE, _articleId); ;
                }
                return _article;
            }
            set
            {
                // Compares with the getter's result, so an unresolved id is loaded before the
                // comparison; assigning the current object does nothing.
                if (value != Article)
                {
                    if (value != null)
                    {
                        // The id field and its ModifiedProperty entry are updated before SetValue
                        // stores the object, so the id change is recorded under ArticleId next to
                        // the change SetValue handles under ARTICLE.
                        _articleId = value.GetUniqueId();
                        ModifiedProperty["ArticleId"] = value.GetUniqueId();
                        OnPropertyChange("ArticleId", value.GetUniqueId());
                        SetValue(ref _article, value, ARTICLE);
                    }
                    else
                    {
                        // Clearing the article nulls the id and its ModifiedProperty entry as
                        // well, so the getter will not reload the previous article.
                        _articleId = null;
                        ModifiedProperty["ArticleId"] = null;
                        OnPropertyChange(ARTICLE, null);
                        SetValue(ref _article, value, ARTICLE);
                    }
                }
            }
        }
        #endregion

        #region Attributs simples



		/// <summary>Emplacement sur DetailInventaire (0..1)</summary>
		public string Emplacement
		{
			get
			{
				return _emplacement; 
			}
			set
			{
				// Simple values go through SetValue with their property name. The id properties
				// have no setter and change only through the association properties or Load.
				SetValue(ref _emplacement, value, "Emplacement");
			}
		}
	

		/// <summary>QuantiteStock sur DetailInventaire (0..1)</summary>
		public decimal QuantiteStock
		{
			get
			{
				return _quantiteStock; 
			}
			set
			{
				SetValue(ref _quantiteStock, value, "QuantiteStock");
			}
		}
	

		/// <summary>QuantiteReelle sur DetailInventaire (0..1)</summary>
		public decimal QuantiteReelle
		{
			get
			{
				return _quantiteReelle; 
			}
			set
			{
				SetValue(ref _quantiteReelle, value, "QuantiteReelle");
			}
		}
	

		/// <summary>DateComptage sur DetailInventaire (0..1)</summary>
		public System.DateTime DateComptage
		{
			get
			{
				return _dateComptage; 
			}
			set
			{
				SetValue(ref _dateComptage, value, "DateComptage");
			}
		}
	

		/// <summary>Valide sur DetailInventaire (0..1)</summary>
		public bool Valide
		{
			get
			{
				return _valide; 
			}
			set
			{
				SetValue(ref _valide, value, "Valide");
			}
		}
	
        #endregion

        #region Attributs associations 1-(1..N)


        /// <summary>Inventaire. inventaireId sur DetailsInventaire (0..N)</summary>
        public string InventaireId
        {
            get { return _inventaireId; }
        }

        /// <summary>Inventaire. inventaireId sur DetailsInventaire (1..1)</summary>
        public Inventaire Inventaire
        {
            get
            {
                // Same lazy resolution as Article: the factory is asked for the Inventaire only
                // when nothing is cached and _inventaireId is not null.
                if (_inventaire == null && _inventaireId != null)
                {
                    _inventaire = (Inventaire)DomainObjectFactory.GetObject(INVENTAIRE, _inventaireId); ;
                }
                return _inventaire;
            }
            set
            {
                if (value != Inventaire)
                {
                    if (value != null)
                    {
                        // The id comes from the assigned object; an inventory whose GetUniqueId
                        // returns "I1" leaves InventaireId and ModifiedProperty["InventaireId"]
                        // both at "I1".
                        _inventaireId = value.GetUniqueId();
                        ModifiedProperty["InventaireId"] = value.GetUniqueId();
                        OnPropertyChange("InventaireId", value.GetUniqueId());
                        SetValue(ref _inventaire, value, INVENTAIRE);
                    }
                    else
                    {
                        _inventaireId = null;
                        ModifiedProperty["InventaireId"] = null;
                        OnPropertyChange(INVENTAIRE, null);
                        SetValue(ref _inventaire, value, INVENTAIRE);
                    }
                }
            }
        }
        #endregion

        #region Attributs associations (0..1)-(0..N)


        /// <summary>UniteGestion. uniteGestionId sur DetailsInventaire (0..N)</summary>
        public string UniteGestionId
        {
            get { return _uniteGestionId; }
        }

        /// <summary>UniteGestion. uniteGestionId sur DetailsInventaire (0..1)</summary>
        public UniteGestion UniteGestion
        {
            get
            {
                if (_uniteGestion == null && _uniteGestionId != null)
                {
                    _uniteGestion = (UniteGestion)DomainObjectFactory.GetObject(UNITEGESTION, _uniteGestionId); ;
                }
                return _uniteGestion;
            }
            set
            {
                if (value != UniteGestion)
                {
                    if (value != null)
                    {
                        // As for Article and Inventaire, the id, the modification entry and the
                        // notification come before SetValue stores the unit.
                        _uniteGestionId = value.GetUniqueId();
                        ModifiedProperty["UniteGestionId"] = value.GetUniqueId();
                        OnPropertyChange("UniteGestionId", value.GetUniqueId());
                        SetValue(ref _uniteGestion, value, UNITEGESTION);
                    }
                    else
                    {
                        _uniteGestionId = null;
                        ModifiedProperty["UniteGestionId"] = null;
                        OnPropertyChange(UNITEGESTION, null);
                        SetValue(ref _uniteGestion, value, UNITEGESTION);
                    }
                }
            }
        }
        #endregion



        #endregion


        #region Méthodes

        /// <summary>
        /// Initialisation depuis un ModelBase
        /// </summary>
        /// <param name="modelBase">modelBase</param>
        public override void Load(ModelBase modelBase)
        {
            // Base loading runs first; the cast that follows throws InvalidCastException if the
            // model is not a ModelDetailInventaire.
            base.Load(modelBase);

            ModelDetailInventaire model = (ModelDetailInventaire)modelBase;
            // Only ids are copied for the associations; the Article, Inventaire and UniteGestion
            // objects are fetched later by their getters.
            _articleId = model.ArticleId;

            _emplacement = model.Emplacement;

            _quantiteStock = model.QuantiteStock;

            _quantiteReelle = model.QuantiteReelle;

            _dateComptage = model.DateComptage;

            _valide = model.Valide;

            _inventaireId = model.InventaireId;

            _uniteGestionId = model.UniteGestionId;


            // Common fields from ModelBase are copied into the inherited fields here as well.
            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;
            // AfterLoad runs last, once every field holds the model's values.
            AfterLoad(model);
        }



        #endregion

    }


}
