using System;


using data;


namespace dao
{
	/// <summary>
	/// Bean du Contrat.
	/// </summary>
	public class Contrat : DomainObject
	{

        #region Variables
        /// <summary>
        /// Contract with validity end dates, an intervention delay and a lazily loaded type.
        /// </summary>
        private DateTime _finValiditeVente;
		private DateTime _finValidite;
		/// <summary>
		/// Held as a decimal, so fractional delays are preserved.
		/// </summary>
		private decimal _delaiItvContratVendu;
		private string _typeContratId;
		private CodeLibelle _typeContrat;
        #endregion
    
        #region Constructeurs
        /// <summary>
        /// Constructeur, un id est généré et CreateMode est à true
        /// pour permettre une sauvegarde dans la base de donées
        /// </summary>
        public Contrat()
            :this("")
        {
        }

        /// <summary>
        /// Construction de l'objet à partir de son identifiant en base
        /// attention, si l'identifiant en base n'existe pas un nouveau est utilisé
        /// Dans ce cas il faut impérativement appellé la methode <code>Create()</code>
        /// </summary>
        /// <param name="id">l'identifiant en base</param>
        public Contrat(string id) : base(id)
        {
        }

        /// <summary>
        /// Créé un objet à partir du modèle de données
        /// </summary>
        /// <param name="model">le modèle de donnée source à charger</param>
        public Contrat(ModelBase model) : base(model)
        {
        }
        #endregion
    
        #region Properties
        /// <summary>
		/// Fin de validité pour la vente
		/// </summary>
		public DateTime FinValiditeVente
		{
			get{return this._finValiditeVente;}
			set{SetValue(ref this._finValiditeVente,value,"FinValiditeVente");}
		}

		/// <summary>
		/// Fin de validité
		/// </summary>
		public DateTime FinValidite
		{
			get{return this._finValidite;}
			set{SetValue(ref this._finValidite,value,"FinValidite");}
		}

		/// <summary>
		/// Délair du contrat vendu, exprimé en jours*
		/// </summary>
		public decimal DelaiItvContratVendu
		{
			get{return this._delaiItvContratVendu;}
			set{SetValue(ref this._delaiItvContratVendu,value,"DelaiItvContratVendu");}
		}

		public string TypeContratId
		{
			get{return this._typeContratId;}
		}

		/// <summary>
		/// Propriété - Accés type de plan de maintenance
		/// </summary>
		public CodeLibelle TypeContrat
		{
			 get
            {
                // The type is loaded once from TypeContratId, and stays null when that id is null.
                if(this._typeContrat == null && this._typeContratId != null)
                {
                    this._typeContrat = (CodeLibelle)DomainObjectFactory.GetObject(CodeLibelle.CODELIBELLE,this._typeContratId);
                }

                return this._typeContrat;
            }
            // Comparison goes through the getter, which may load the current type first. An equal
            // value is ignored.
            set{ if(value != this.TypeContrat) 
                 if(value != null)
                 {
                    this._typeContratId = value.GetUniqueId();
                    // Synchronisation reads the change under "TypeContratId".
                    this.ModifiedProperty["TypeContratId"] = value.GetUniqueId();
                    OnPropertyChange("TypeContratId", value.GetUniqueId());
                    SetValue(ref this._typeContrat, value, "TypeContrat");
                }
                else
                {
                    this._typeContratId = null;
                    this.ModifiedProperty["TypeContratId"] = null;
                    // The null branch notifies under "TypeContrat", so listeners on
                    // "TypeContratId" are not told of the removal.
                    OnPropertyChange("TypeContrat", null);
                    SetValue(ref this._typeContrat, value, "TypeContrat");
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
            // A model of the wrong type makes this cast throw.
            ModelContrat model = (ModelContrat) modelBase ;
            // The dates are copied as they stand, with no conversion, and no change is recorded
            // for them.
            this._finValiditeVente = model.FinValiditeVente;
            this._finValidite = model.FinValidite;
            this._delaiItvContratVendu = model.DelaiItvContratVendu;
            this._typeContratId = model.TypeContratId;
            this._dateCreation = model.DateCreation;
            this._dateModif = model.DateModif;
            this._dateDerniereSynchro = model.DateDerniereSynchro;
            this._id = model.Id;
            this._libelle = model.Libelle;
            this._userModifId = model.UserModifId;
            this._userCreationId = model.UserCreationId;
            this._actif = model.Actif;
            this._uniqueId = model.UniqueId;
            // AfterLoad runs once the model is fully copied.
            this.AfterLoad(model);
        }

	#endregion
    
}
}
