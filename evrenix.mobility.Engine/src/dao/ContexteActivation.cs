/*
 * Represents one activation context for a consigne: a print flag plus four links, to a
 * ConsigneParc, a ConsignePerspective, and two CodeLibelle values for the activation type and the
 * alerted entity. Each link is stored as a unique-id string, filled by Load from a
 * ModelContexteActivation, and as an object that the getter fetches lazily from
 * DomainObjectFactory and caches. The setters update the id, the ModifiedProperty entry, the
 * change notification and the cached object together, so links are changed through the object
 * properties, since the id properties have no setter.
 */
using data;





namespace dao
{
	/// <summary>
	/// Contexte d'activation d'une consigne ça peut être l'etat nominatif, l'état TAG ou Nothing si pas de contexte (renvoyé par le serveur lors de la synchronisation des consignes)
	/// </summary>
	public class ContexteActivation : DomainObject
	{

        #region Variables
        /// <summary>
        /// Print flag; a plain bool, so it is false until set or loaded.
        /// </summary>
        private bool _aImprimer;
		private string _consigneParcId;
		private ConsigneParc _consigneParc;
		private string _consignePerspectiveId;
		private ConsignePerspective _consignePerspective;
		private string _typeActivationConsigneId;
		private CodeLibelle _typeActivationConsigne;
		private string _entiteAlerteeConsigneId;
		private CodeLibelle _entiteAlerteeConsigne;
        #endregion
    
        #region Constructeurs
        /// <summary>
        /// Constructeur, un id est généré et CreateMode est à true
        /// pour permettre une sauvegarde dans la base de donées
        /// </summary>
        public ContexteActivation()
            :this("")
        {
        }

        /// <summary>
        /// Construction de l'objet à partir de son identifiant en base
        /// attention, si l'identifiant en base n'existe pas un nouveau est utilisé
        /// Dans ce cas il faut impérativement appellé la methode <code>Create()</code>
        /// </summary>
        /// <param name="id">l'identifiant en base</param>
        public ContexteActivation(string id) : base(id)
        {
        }

        /// <summary>
        /// Créé un objet à partir du modèle de données
        /// </summary>
        /// <param name="model">le modèle de donnée source à charger</param>
        public ContexteActivation(ModelBase model) : base(model)
        {
        }
        #endregion
    
        #region Properties
		public bool AImprimer
		{
			get{return this._aImprimer;}
			set{SetValue(ref this._aImprimer,value,"AImprimer");}
		}

		/// <summary>
		/// Set only by the ConsigneParc setter or by Load.
		/// </summary>
		public string ConsigneParcId
		{
			get{return this._consigneParcId;}
		}

		public ConsigneParc ConsigneParc
		{
			 get
            {
                // The lookup runs only when no object is cached and an id is present. A null id
                // gives null with no factory call, and a null factory result is not cached, so the
                // next read tries again.
                if(this._consigneParc == null && this._consigneParcId != null)
                {
                    this._consigneParc = (ConsigneParc)DomainObjectFactory.GetObject(ConsigneParc.CONSIGNEPARC,this._consigneParcId);
                }

                return this._consigneParc;
            }
            // The else pairs with the inner if. When value equals the current object, which is
            // read through the getter and may be fetched first, the setter does nothing.
            set{ if(value != this.ConsigneParc) 
                 if(value != null)
                 {
                    this._consigneParcId = value.GetUniqueId();
                    this.ModifiedProperty["ConsigneParcId"] = value.GetUniqueId();
                    OnPropertyChange("ConsigneParcId", value.GetUniqueId());
                    // This setter passes the CONSIGNEPARC constant as the name to SetValue and to
                    // OnPropertyChange in the null branch, where the other setters pass literal
                    // strings.
                    SetValue(ref this._consigneParc, value, CONSIGNEPARC);
                }
                else
                {
                    // Clearing the link nulls the id, records null under
                    // ModifiedProperty["ConsigneParcId"] and stores null through SetValue.
                    this._consigneParcId = null;
                    this.ModifiedProperty["ConsigneParcId"] = null;
                    OnPropertyChange(CONSIGNEPARC, null);
                    SetValue(ref this._consigneParc, value, CONSIGNEPARC);
                } 

            }
		}

		public string ConsignePerspectiveId
		{
			get{return this._consignePerspectiveId;}
		}

		public ConsignePerspective ConsignePerspective
		{
			 get
            {
                if(this._consignePerspective == null && this._consignePerspectiveId != null)
                {
                    // The factory key is the literal "ConsignePerspective", not a constant from
                    // that class.
                    this._consignePerspective = (ConsignePerspective)DomainObjectFactory.GetObject("ConsignePerspective",this._consignePerspectiveId);
                }

                return this._consignePerspective;
            }
            set{ if(value != this.ConsignePerspective) 
                 if(value != null)
                 {
                    // Example: a ConsignePerspective whose GetUniqueId returns "P7" sets
                    // _consignePerspectiveId and ModifiedProperty["ConsignePerspectiveId"] to
                    // "P7", raises the id change with "P7", then stores the object.
                    this._consignePerspectiveId = value.GetUniqueId();
                    this.ModifiedProperty["ConsignePerspectiveId"] = value.GetUniqueId();
                    OnPropertyChange("ConsignePerspectiveId", value.GetUniqueId());
                    SetValue(ref this._consignePerspective, value, "ConsignePerspective");
                }
                else
                {
                    this._consignePerspectiveId = null;
                    this.ModifiedProperty["ConsignePerspectiveId"] = null;
                    OnPropertyChange("ConsignePerspective", null);
                    SetValue(ref this._consignePerspective, value, "ConsignePerspective");
                } 

            }
		}

		public string TypeActivationConsigneId
		{
			get{return this._typeActivationConsigneId;}
		}

		/// <summary>
		/// Resolved by _typeActivationConsigneId under the CodeLibelle.CODELIBELLE key, with the
		/// same lazy cache and setter guard as ConsigneParc.
		/// </summary>
		public CodeLibelle TypeActivationConsigne
		{
			 get
            {
                if(this._typeActivationConsigne == null && this._typeActivationConsigneId != null)
                {
                    this._typeActivationConsigne = (CodeLibelle)DomainObjectFactory.GetObject(CodeLibelle.CODELIBELLE,this._typeActivationConsigneId);
                }

                return this._typeActivationConsigne;
            }
            set{ if(value != this.TypeActivationConsigne) 
                 if(value != null)
                 {
                    this._typeActivationConsigneId = value.GetUniqueId();
                    this.ModifiedProperty["TypeActivationConsigneId"] = value.GetUniqueId();
                    OnPropertyChange("TypeActivationConsigneId", value.GetUniqueId());
                    SetValue(ref this._typeActivationConsigne, value, "TypeActivationConsigne");
                }
                else
                {
                    this._typeActivationConsigneId = null;
                    this.ModifiedProperty["TypeActivationConsigneId"] = null;
                    OnPropertyChange("TypeActivationConsigne", null);
                    SetValue(ref this._typeActivationConsigne, value, "TypeActivationConsigne");
                } 

            }
		}

		/// <summary>
		/// Read-only; it changes only through EntiteAlerteeConsigne or Load.
		/// </summary>
		public string EntiteAlerteeConsigneId
		{
			get{return this._entiteAlerteeConsigneId;}
		}

		/// <summary>
		/// Propriété - Nominatif, TAG, Groupe
		/// </summary>
		public CodeLibelle EntiteAlerteeConsigne
		{
			 get
            {
                // Same lazy lookup as the other links, under the CodeLibelle.CODELIBELLE key:
                // fetched for a non-null id and kept until a setter replaces it.
                if(this._entiteAlerteeConsigne == null && this._entiteAlerteeConsigneId != null)
                {
                    this._entiteAlerteeConsigne = (CodeLibelle)DomainObjectFactory.GetObject(CodeLibelle.CODELIBELLE,this._entiteAlerteeConsigneId);
                }

                return this._entiteAlerteeConsigne;
            }
            // Setting null clears the id, records null in ModifiedProperty and stores null;
            // setting an equal object does nothing.
            set{ if(value != this.EntiteAlerteeConsigne) 
                 if(value != null)
                 {
                    this._entiteAlerteeConsigneId = value.GetUniqueId();
                    this.ModifiedProperty["EntiteAlerteeConsigneId"] = value.GetUniqueId();
                    OnPropertyChange("EntiteAlerteeConsigneId", value.GetUniqueId());
                    SetValue(ref this._entiteAlerteeConsigne, value, "EntiteAlerteeConsigne");
                }
                else
                {
                    this._entiteAlerteeConsigneId = null;
                    this.ModifiedProperty["EntiteAlerteeConsigneId"] = null;
                    OnPropertyChange("EntiteAlerteeConsigne", null);
                    SetValue(ref this._entiteAlerteeConsigne, value, "EntiteAlerteeConsigne");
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
            // The base class loads first; the common fields below are then assigned from the typed
            // model after it.
            base.Load(modelBase);
            // Throws InvalidCastException if modelBase is another model type.
            ModelContexteActivation model = (ModelContexteActivation) modelBase ;
            this._aImprimer = model.AImprimer;
            // Only the four link ids are copied; cached link objects are not cleared, so a getter
            // keeps returning any object cached before Load.
            this._consigneParcId = model.ConsigneParcId;
            this._consignePerspectiveId = model.ConsignePerspectiveId;
            this._typeActivationConsigneId = model.TypeActivationConsigneId;
            this._entiteAlerteeConsigneId = model.EntiteAlerteeConsigneId;
            this._dateCreation = model.DateCreation;
            this._dateModif = model.DateModif;
            this._dateDerniereSynchro = model.DateDerniereSynchro;
            this._id = model.Id;
            this._libelle = model.Libelle;
            this._userModifId = model.UserModifId;
            this._userCreationId = model.UserCreationId;
            this._actif = model.Actif;
            this._uniqueId = model.UniqueId;
            // AfterLoad is called with the model once all fields are assigned.
            this.AfterLoad(model);

        }

	#endregion
    
}
}
