using System;
using data;


namespace dao
{
	/// <summary>
	/// Histo
	/// </summary>
	public class HistoryTrace : DomainObject
	{

        #region Variables
        /// <summary>
        /// Trace of an action on another object, identified by its shape type and unique id.
        /// </summary>
        private string _shapetype;
		private string _identifiant;
		private string _typeAction;
		private DateTime _dateAction;
		private string _motifModification;
		private string _machine;
		private string _codeUtilisateur;
        #endregion
    
        #region Constructeurs
        /// <summary>
        /// Constructeur, un id est généré et CreateMode est à true
        /// pour permettre une sauvegarde dans la base de donées
        /// </summary>
        public HistoryTrace()
            :this("")
        {
        }

        /// <summary>
        /// Construction de l'objet à partir de son identifiant en base
        /// attention, si l'identifiant en base n'existe pas un nouveau est utilisé
        /// Dans ce cas il faut impérativement appellé la methode <code>Create()</code>
        /// </summary>
        /// <param name="id">l'identifiant en base</param>
        public HistoryTrace(string id) : base(id)
        {
        }

        /// <summary>
        /// Créé un objet à partir du modèle de données
        /// </summary>
        /// <param name="model">le modèle de donnée source à charger</param>
        public HistoryTrace(ModelBase model) : base(model)
        {
        }
        #endregion
    
        #region Properties
        /// <summary>
		/// Propriété - shapeType de l'objet modifié
		/// </summary>
		public string Shapetype
		{
			get{return this._shapetype;}
			set{SetValue(ref this._shapetype,value,"Shapetype");}
		}

		/// <summary>
		/// Propriété - Uniqueid de l'objet modifié
		/// </summary>
		public string Identifiant
		{
			// Holds the unique id of the traced object as a plain string, not a lazily loaded
			// link.
			get{return this._identifiant;}
			set{SetValue(ref this._identifiant,value,"Identifiant");}
		}

		/// <summary>
		/// Propriété - Action réalisé sur l'objet
		/// </summary>
		public string TypeAction
		{
			get{return this._typeAction;}
			set{SetValue(ref this._typeAction,value,"TypeAction");}
		}

		/// <summary>
		/// Propriété - Date à laquelle l'action a été faite
		/// </summary>
		public DateTime DateAction
		{
			get{return this._dateAction;}
			// DateAction is a non-nullable DateTime, so it defaults to DateTime.MinValue when
			// never set.
			set{SetValue(ref this._dateAction,value,"DateAction");}
		}

		public string MotifModification
		{
			get{return this._motifModification;}
			set{SetValue(ref this._motifModification,value,"MotifModification");}
		}

		public string Machine
		{
			get{return this._machine;}
			set{SetValue(ref this._machine,value,"Machine");}
		}

		public string CodeUtilisateur
		{
			get{return this._codeUtilisateur;}
			set{SetValue(ref this._codeUtilisateur,value,"CodeUtilisateur");}
		}
		#endregion
    
        #region Methodes

        /// <summary>
        /// Permet de charger les données depuis un modèle 
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            // The cast requires a ModelHistoryTrace and throws otherwise.
            ModelHistoryTrace model = (ModelHistoryTrace) modelBase ;
            // These are plain string and date fields, with no link ids to resolve later.
            this._shapetype = model.Shapetype;
            this._identifiant = model.Identifiant;
            this._typeAction = model.TypeAction;
            this._dateAction = model.DateAction;
            this._motifModification = model.MotifModification;
            this._machine = model.Machine;
            this._codeUtilisateur = model.CodeUtilisateur;
            this._dateCreation = model.DateCreation;
            this._dateModif = model.DateModif;
            this._dateDerniereSynchro = model.DateDerniereSynchro;
            this._id = model.Id;
            this._libelle = model.Libelle;
            this._userModifId = model.UserModifId;
            this._userCreationId = model.UserCreationId;
            this._actif = model.Actif;
            this._uniqueId = model.UniqueId;
            // AfterLoad runs last, once all fields are set.
            this.AfterLoad(model);
        }

	#endregion

    /// <summary>
    /// Adds one extra operation to the modification state after the base preparation.
    /// </summary>
    internal override void PrepareState( ref ModificationState state)
	{
		// The base call must run first so that state.OperationType and state.Operations are
		// already filled in.
		base.PrepareState(ref state);

		// The operation name is built from the operation type, e.g. type "creation" gives
		// "operation.creation.nouveau".
		OperationState operationState = new OperationState("operation." + state.OperationType + ".nouveau", null, null);

		// The current sync user is attached as the "personne" parameter before the operation is
		// added.
		tools.EvrenixUtils.AddPersistentParametre(operationState, "personne", engine.Sync.Engine.CurrentUser, null);

		state.Operations.Add(operationState);
	}
}
}
