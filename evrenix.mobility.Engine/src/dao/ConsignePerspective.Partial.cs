/*
 * Holds one ConsignePerspective record: a note, a pictogram as raw bytes, and three links to a
 * CodeLibelle type, an ElementPerspective and a Consigne. Each link is kept both as a unique-id
 * string and as a cached object. Load fills only the id strings from a ModelConsignePerspective,
 * and each link getter then resolves its object through DomainObjectFactory on first read. The
 * link setters keep the id, the ModifiedProperty entry and the cached object in step, so a link is
 * changed through its object property, since the id properties have no setter.
 */
using data;





namespace dao

{
	public class ConsignePerspective: DomainObject

	{

        #region Variables
        private string _note;
		private string _typeConsigneId;
		private CodeLibelle _typeConsigne;
		private string _perspectiveId;
		private ElementPerspective _perspective;
		private byte[] _pictogramme;
		private string _consigneId;
		private Consigne _consigne;
        #endregion

        #region Constructeurs
        public ConsignePerspective()
            :this("")
        {
        }

        /// <summary>
        /// Construction de l'objet à partir de son identifiant en base
        /// </summary>
        /// <param name="id">l'identifiant en base</param>
        public ConsignePerspective(string id) : base(id)
        {
        }

        /// <summary>
        /// Créé un objet à partir du modèle de données
        /// </summary>
        /// <param name="model">le modèle de donnée source à charger</param>
        public ConsignePerspective(ModelBase model) : base(model)
        {
        }
        #endregion

        #region Properties
		public string Note
		{
			get{return this._note;}
			set{SetValue(ref this._note,value,"Note");}
		}

		/// <summary>
		/// Read-only from outside: it changes only through the TypeConsigne setter or Load.
		/// </summary>
		public string TypeConsigneId
		{
			get{return this._typeConsigneId;}
		}

		public CodeLibelle TypeConsigne
		{
			 get
            {
                // The factory is asked only when nothing is cached and an id exists. A null id
                // returns null with no lookup, and a null lookup result is not cached, so the next
                // read asks again.
                if(this._typeConsigne == null && this._typeConsigneId != null)
                {
                    this._typeConsigne = (CodeLibelle)DomainObjectFactory.GetObject(CodeLibelle.CODELIBELLE,this._typeConsigneId);
                }

                return this._typeConsigne;
            }
            // The else below pairs with the inner if, so nothing runs when value matches the
            // current object. The comparison reads the getter, which may first load the current
            // object from the factory.
            set{ if(value != this.TypeConsigne) 
                 if(value != null)
                 {
                    // Example: a CodeLibelle whose GetUniqueId returns "A1" sets the id field and
                    // ModifiedProperty["TypeConsigneId"] to "A1" before the object itself is
                    // stored.
                    this._typeConsigneId = value.GetUniqueId();
                    this.ModifiedProperty["TypeConsigneId"] = value.GetUniqueId();
                    OnPropertyChange("TypeConsigneId", value.GetUniqueId());
                    SetValue(ref this._typeConsigne, value, "TypeConsigne");
                }
                else
                {
                    // Clearing the link nulls the id and records null under
                    // ModifiedProperty["TypeConsigneId"], then stores null as the cached object.
                    this._typeConsigneId = null;
                    this.ModifiedProperty["TypeConsigneId"] = null;
                    OnPropertyChange("TypeConsigne", null);
                    SetValue(ref this._typeConsigne, value, "TypeConsigne");
                } 

            }
		}

		public string PerspectiveId
		{
			get{return this._perspectiveId;}
		}

		public ElementPerspective Perspective
		{
			 get
            {
                if(this._perspective == null && this._perspectiveId != null)
                {
                    this._perspective = (ElementPerspective)DomainObjectFactory.GetObject(ElementPerspective.ELEMENTPERSPECTIVE,this._perspectiveId);
                }

                return this._perspective;
            }
            // Same sequence as TypeConsigne: the id, the ModifiedProperty entry, the notification,
            // then the cached object, all behind the same equality guard.
            set{ if(value != this.Perspective) 
                 if(value != null)
                 {
                    this._perspectiveId = value.GetUniqueId();
                    this.ModifiedProperty["PerspectiveId"] = value.GetUniqueId();
                    OnPropertyChange("PerspectiveId", value.GetUniqueId());
                    SetValue(ref this._perspective, value, "Perspective");
                }
                else
                {
                    this._perspectiveId = null;
                    this.ModifiedProperty["PerspectiveId"] = null;
                    OnPropertyChange("Perspective", null);
                    SetValue(ref this._perspective, value, "Perspective");
                } 

            }
		}

		public byte[] Pictogramme
		{
			get{return this._pictogramme;}
			set{SetValue(ref this._pictogramme,value,"Pictogramme");}
		}

		public string ConsigneId
		{
			get{return this._consigneId;}
		}

		public Consigne Consigne
		{
			 get
            {
                if(this._consigne == null && this._consigneId != null)
                {
                    // The factory key here is the literal "Consigne", where the other links pass a
                    // constant from the target class.
                    this._consigne = (Consigne)DomainObjectFactory.GetObject("Consigne",this._consigneId);
                }

                return this._consigne;
            }
            set{ if(value != this.Consigne) 
                 if(value != null)
                 {
                    this._consigneId = value.GetUniqueId();
                    this.ModifiedProperty["ConsigneId"] = value.GetUniqueId();
                    OnPropertyChange("ConsigneId", value.GetUniqueId());
                    SetValue(ref this._consigne, value, "Consigne");
                }
                else
                {
                    this._consigneId = null;
                    this.ModifiedProperty["ConsigneId"] = null;
                    OnPropertyChange("Consigne", null);
                    SetValue(ref this._consigne, value, "Consigne");
                } 

            }
		}
		#endregion

        #region Methodes

        /// <summary>
        /// Permet de charger les données depuis un modèle 
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            // The base class loads first; the common fields (dates, id, libelle, user ids, actif,
            // unique id) are then assigned again below from the cast model.
            base.Load(modelBase);
            // The cast throws InvalidCastException when modelBase is not a
            // ModelConsignePerspective.
            ModelConsignePerspective model = (ModelConsignePerspective) modelBase ;
            this._note = model.Note;
            this._typeConsigneId = model.TypeConsigneId;
            // Only the link ids are copied; cached link objects are left untouched, and a getter
            // returns an already cached object without a lookup.
            this._perspectiveId = model.PerspectiveId;
            this._pictogramme = model.Pictogramme;
            this._consigneId = model.ConsigneId;
            this._dateCreation = model.DateCreation;
            this._dateModif = model.DateModif;
            this._dateDerniereSynchro = model.DateDerniereSynchro;
            this._id = model.Id;
            this._libelle = model.Libelle;
            this._userModifId = model.UserModifId;
            this._userCreationId = model.UserCreationId;
            this._actif = model.Actif;
            this._uniqueId = model.UniqueId;
            // AfterLoad runs last, once every field holds its loaded value.
            this.AfterLoad(model);
        }

	#endregion

	}

}
