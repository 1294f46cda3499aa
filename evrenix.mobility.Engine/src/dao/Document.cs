using System;


using data;


namespace dao
{
	/// <summary>
	/// Ensemble des documents (lien tableau sur serveur) rattachés à un utilisateur
	/// </summary>
	public class Document : DomainObject
	{

        #region Variables
        /// <summary>
        /// Server-side document with note, version index, URL, last server update date and a lazily
        /// loaded type.
        /// </summary>
        private string _note;
		private string _indice;
		private string _url;
		private DateTime _dateMaJ;
		private string _typeDocumentId;
		private CodeLibelle _typeDocument;
        #endregion
    
        #region Constructeurs
        /// <summary>
        /// Constructeur, un id est généré et CreateMode est à true
        /// pour permettre une sauvegarde dans la base de donées
        /// </summary>
        public Document()
            :this("")
        {
        }

        /// <summary>
        /// Construction de l'objet à partir de son identifiant en base
        /// attention, si l'identifiant en base n'existe pas un nouveau est utilisé
        /// Dans ce cas il faut impérativement appellé la methode <code>Create()</code>
        /// </summary>
        /// <param name="id">l'identifiant en base</param>
        public Document(string id) : base(id)
        {
        }

        /// <summary>
        /// Créé un objet à partir du modèle de données
        /// </summary>
        /// <param name="model">le modèle de donnée source à charger</param>
        public Document(ModelBase model) : base(model)
        {
        }
        #endregion
    
        #region Properties
        /// <summary>
		/// Note sur le document
		/// </summary>
		public string Note
		{
			get{return this._note;}
			set{SetValue(ref this._note,value,"Note");}
		}

		/// <summary>
		/// Indice de version pour décider de resynchroniser le document en fonction de la machine ciblée
		/// </summary>
		public string Indice
		{
			// Indice is a free string compared as a whole. Nothing here parses or orders it.
			get{return this._indice;}
			set{SetValue(ref this._indice,value,"Indice");}
		}

		/// <summary>
		/// Url du document
		/// </summary>
		public string Url
		{
			get{return this._url;}
			set{SetValue(ref this._url,value,"Url");}
		}

		/// <summary>
		/// Date de dernière mise à jour du fichier coté serveur
		/// </summary>
		public DateTime DateMaJ
		{
			get{return this._dateMaJ;}
			// DateMaJ is a DateTime, so an unset date holds DateTime.MinValue rather than null.
			set{SetValue(ref this._dateMaJ,value,"DateMaJ");}
		}

		public string TypeDocumentId
		{
			get{return this._typeDocumentId;}
		}

		public CodeLibelle TypeDocument
		{
			 get
            {
                // The type is fetched once and cached. A null TypeDocumentId always gives null.
                if(this._typeDocument == null && this._typeDocumentId != null)
                {
                    this._typeDocument = (CodeLibelle)DomainObjectFactory.GetObject(CodeLibelle.CODELIBELLE,this._typeDocumentId);
                }

                return this._typeDocument;
            }
            // The getter may load the type before the comparison. An unchanged value adds no
            // modification.
            set{ if(value != this.TypeDocument) 
                 if(value != null)
                 {
                    this._typeDocumentId = value.GetUniqueId();
                    // The id change is recorded for synchronisation under "TypeDocumentId".
                    this.ModifiedProperty["TypeDocumentId"] = value.GetUniqueId();
                    OnPropertyChange("TypeDocumentId", value.GetUniqueId());
                    SetValue(ref this._typeDocument, value, "TypeDocument");
                }
                else
                {
                    this._typeDocumentId = null;
                    this.ModifiedProperty["TypeDocumentId"] = null;
                    // Clearing notifies "TypeDocument", while setting notifies "TypeDocumentId".
                    OnPropertyChange("TypeDocument", null);
                    SetValue(ref this._typeDocument, value, "TypeDocument");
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
            base.Load(modelBase);
            // The cast throws unless the model is a ModelDocument.
            ModelDocument model = (ModelDocument) modelBase ;
            // Fields are written directly, so the load produces no notifications or tracked
            // changes.
            this._note = model.Note;
            this._indice = model.Indice;
            this._url = model.Url;
            this._dateMaJ = model.DateMaJ;
            this._typeDocumentId = model.TypeDocumentId;
            this._dateCreation = model.DateCreation;
            this._dateModif = model.DateModif;
            this._dateDerniereSynchro = model.DateDerniereSynchro;
            this._id = model.Id;
            this._libelle = model.Libelle;
            this._userModifId = model.UserModifId;
            this._userCreationId = model.UserCreationId;
            this._actif = model.Actif;
            this._uniqueId = model.UniqueId;
            // AfterLoad is called with the fully populated model.
            this.AfterLoad(model);
        }

	#endregion
    
}
}
