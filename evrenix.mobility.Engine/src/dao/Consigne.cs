using data;


namespace dao
{
	/// <summary>
	/// Classe générée depuis la base de données
	/// </summary>
	public class Consigne : DomainObject
	{

        #region Variables
        /// <summary>
        /// Instruction with a note, a type and a pictogram. The type is loaded lazily by id.
        /// </summary>
        private string _note;
		private string _typeConsigneId;
		private CodeLibelle _typeConsigne;
		private byte[] _pictogramme;
        #endregion
    
        #region Constructeurs
        /// <summary>
        /// Constructeur, un id est généré et CreateMode est à true
        /// pour permettre une sauvegarde dans la base de donées
        /// </summary>
        public Consigne()
            :this("")
        {
        }

        /// <summary>
        /// Construction de l'objet à partir de son identifiant en base
        /// attention, si l'identifiant en base n'existe pas un nouveau est utilisé
        /// Dans ce cas il faut impérativement appellé la methode <code>Create()</code>
        /// </summary>
        /// <param name="id">l'identifiant en base</param>
        public Consigne(string id) : base(id)
        {
        }

        /// <summary>
        /// Créé un objet à partir du modèle de données
        /// </summary>
        /// <param name="model">le modèle de donnée source à charger</param>
        public Consigne(ModelBase model) : base(model)
        {
        }
        #endregion
    
        #region Properties
		public string Note
		{
			get{return this._note;}
			set{SetValue(ref this._note,value,"Note");}
		}

		public string TypeConsigneId
		{
			get{return this._typeConsigneId;}
		}

		public CodeLibelle TypeConsigne
		{
			 get
            {
                // The type is resolved at most once. It stays null while TypeConsigneId is null.
                if(this._typeConsigne == null && this._typeConsigneId != null)
                {
                    this._typeConsigne = (CodeLibelle)DomainObjectFactory.GetObject(CodeLibelle.CODELIBELLE,this._typeConsigneId);
                }

                return this._typeConsigne;
            }
            // The getter runs first and may load the current type before the comparison. An
            // unchanged value is not recorded as modified.
            set{ if(value != this.TypeConsigne) 
                 if(value != null)
                 {
                    this._typeConsigneId = value.GetUniqueId();
                    // The id change is tracked under "TypeConsigneId" so that synchronisation
                    // sends the id column.
                    this.ModifiedProperty["TypeConsigneId"] = value.GetUniqueId();
                    OnPropertyChange("TypeConsigneId", value.GetUniqueId());
                    SetValue(ref this._typeConsigne, value, "TypeConsigne");
                }
                else
                {
                    this._typeConsigneId = null;
                    this.ModifiedProperty["TypeConsigneId"] = null;
                    // When clearing, the event is raised under "TypeConsigne", not
                    // "TypeConsigneId", unlike the non-null branch.
                    OnPropertyChange("TypeConsigne", null);
                    SetValue(ref this._typeConsigne, value, "TypeConsigne");
                } 

            }
		}

		public byte[] Pictogramme
		{
			get{return this._pictogramme;}
			set{SetValue(ref this._pictogramme,value,"Pictogramme");}
		}
		#endregion
    
        #region Methodes

        /// <summary>
        /// Permet de charger les données depuis un modèle 
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            // A model of any other type makes this cast throw.
            ModelConsigne model = (ModelConsigne) modelBase ;
            this._note = model.Note;
            this._typeConsigneId = model.TypeConsigneId;
            this._pictogramme = model.Pictogramme;
            // Direct field assignment keeps the load from being tracked as a user edit.
            this._dateCreation = model.DateCreation;
            this._dateModif = model.DateModif;
            this._dateDerniereSynchro = model.DateDerniereSynchro;
            this._id = model.Id;
            this._libelle = model.Libelle;
            this._userModifId = model.UserModifId;
            this._userCreationId = model.UserCreationId;
            this._actif = model.Actif;
            this._uniqueId = model.UniqueId;
            // AfterLoad is called only once all fields are populated.
            this.AfterLoad(model);
        }

	#endregion
    
}
}
