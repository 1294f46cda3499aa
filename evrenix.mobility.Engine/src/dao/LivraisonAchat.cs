/*
 * Holds one LivraisonAchat record as a DomainObject, with plain fields for scalar values and, for
 * each linked record, a stored id plus a cached object fetched from DomainObjectFactory on first
 * read. Scalar setters go through SetValue; reference setters also update the id field, the
 * ModifiedProperty map and OnPropertyChange, so change tracking sees ids rather than objects. Load
 * copies every value from a ModelLivraisonAchat and drops the cached objects so they are fetched
 * again for the new ids. PrepareState adds a creation operation carrying the supplier when the
 * object is flagged ToCreate and has one.
 */
using System;
using tools;
using data;

namespace dao
{
    public class LivraisonAchat : DomainObject
    {
        #region Fields

        // field attributs
        private string _numero;		
		/// <summary>
		/// Each linked record is kept twice, as an id string written by Load and the setters, and
		/// as a cached object that stays null until its getter first runs.
		/// </summary>
		private string _fournisseurId;		
		private Etablissement _fournisseur;
		private string _referenceBL;		
		/// <summary>
		/// Non-nullable dates such as this one and _dateTransfert hold DateTime.MinValue until Load
		/// or a setter writes them, unlike the nullable Quand fields further down, which stay null.
		/// </summary>
		private DateTime _dateLivraison;		
		private string _note;		
		private string _receptionneurId;		
		private Personne _receptionneur;
		private string _statutId;		
		private Statut _statut;
		private string _sousStatutId;		
		private SousStatut _sousStatut;
		private bool _retour;		
		private string _refExterne;		
		private DateTime _dateTransfert;		
		private string _deviseId;		
		private Devise _devise;
		private string _siteGestionnaireId;		
		private Etablissement _siteGestionnaire;
		/// <summary>
		/// The three decimal amounts are independent fields; nothing in this class derives one from
		/// the others, so a change to one leaves the other two as they were.
		/// </summary>
		private decimal _montant;		
		private decimal _montantDevise;		
		private decimal _tauxDevise;		
		/// <summary>
		/// Each of the four Qui/Quand groups pairs a person id, its cached Personne and a nullable
		/// timestamp, and each follows the same lazy-load and setter pattern as the other
		/// references.
		/// </summary>
		private string _lIVAVALIDEE_QuiId;		
		private Personne _lIVAVALIDEE_Qui;
		private DateTime? _lIVAVALIDEE_Quand;		
		private string _lIVACREEE_QuiId;		
		private Personne _lIVACREEE_Qui;
		private DateTime? _lIVACREEE_Quand;		
		private string _lIVASOLDM_QuiId;		
		private Personne _lIVASOLDM_Qui;
		private DateTime? _lIVASOLDM_Quand;		
		private string _lIVASOLDF_QuiId;		
		private Personne _lIVASOLDF_Qui;
		private DateTime? _lIVASOLDF_Quand;
        #endregion

        #region Constructors
        
        /// <summary>
        /// Chains to the id constructor with an empty string, so both constructors end in the same
        /// base constructor.
        /// </summary>
        public LivraisonAchat() : this("")
        {

        }
        public LivraisonAchat(String id) : base (id)
        { 
         
        }

        public LivraisonAchat(ModelBase model) : base(model)
        {
           
        }
        #endregion

        #region Properties

        public string Numero
        {
                        get { return _numero; }
			set
			{
				// SetValue receives the backing field by ref and writes it itself; the third
				// argument is the change name, here equal to the property name.
				SetValue<string>(ref _numero, value, "Numero");
			}
			
			        }
		
					
					

		/// <summary>
		/// There is no setter: the id changes only through the Fournisseur setter or Load, which
		/// keeps it in step with the cached object.
		/// </summary>
		public string FournisseurId
		{
			get { return _fournisseurId; }
		}
		public Etablissement Fournisseur
		{	
			get
			{
				// Fetches only when nothing is cached and an id exists; with a null id it returns
				// null without calling the factory. If the factory returns null, the next read
				// tries again, since the cache is still null.
				if (_fournisseur == null && _fournisseurId != null)
				{
					_fournisseur = (Etablissement) DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.ETABLISSEMENT, _fournisseurId);
				}
				return _fournisseur;
			}
			set
			{
				// Comparing against the property rather than the field may trigger the lazy load
				// first, so assigning an object already linked only by id counts as no change
				// whenever != finds them equal, and nothing is raised.
				if(value != Fournisseur)
				{
					if(value != null)
					{
						// The id is taken from GetUniqueId and written to the field, to
						// ModifiedProperty under FournisseurId and to the change notice before
						// SetValue stores the object, so tracking sees the new id.
						_fournisseurId = value.GetUniqueId();
						ModifiedProperty["FournisseurId"] = value.GetUniqueId();
						OnPropertyChange("FournisseurId", value.GetUniqueId());
						SetValue<Etablissement>(ref _fournisseur, value, "Fournisseur");
					}
					else
					{
						// Clearing nulls the id in both places; the change notice here is raised
						// under the name Fournisseur with a null value, not under FournisseurId.
						_fournisseurId = null;
						ModifiedProperty["FournisseurId"] = null;
						OnPropertyChange("Fournisseur", null);
						SetValue<Etablissement>(ref _fournisseur, value, "Fournisseur");
					}
				}
			}
		}
		
		        public string ReferenceBL
        {
                        get { return _referenceBL; }
			set
			{
				SetValue<string>(ref _referenceBL, value, "ReferenceBL");
			}
			
			        }
		
        public DateTime DateLivraison
        {
                        get { return _dateLivraison; }
			set
			{
				SetValue<DateTime>(ref _dateLivraison, value, "DateLivraison");
			}
			
			        }
		
        public string Note
        {
                        get { return _note; }
			set
			{
				SetValue<string>(ref _note, value, "Note");
			}
			
			        }
		
					
					

		public string ReceptionneurId
		{
			get { return _receptionneurId; }
		}
		public Personne Receptionneur
		{	
			get
			{
				// Same lazy-load rule as Fournisseur, but looked up under the PERSONNE shape type.
				if (_receptionneur == null && _receptionneurId != null)
				{
					_receptionneur = (Personne) DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.PERSONNE, _receptionneurId);
				}
				return _receptionneur;
			}
			set
			{
				// As with Fournisseur, reading Receptionneur here may load it before the
				// comparison.
				if(value != Receptionneur)
				{
					if(value != null)
					{
						_receptionneurId = value.GetUniqueId();
						ModifiedProperty["ReceptionneurId"] = value.GetUniqueId();
						OnPropertyChange("ReceptionneurId", value.GetUniqueId());
						SetValue<Personne>(ref _receptionneur, value, "Receptionneur");
					}
					else
					{
						_receptionneurId = null;
						ModifiedProperty["ReceptionneurId"] = null;
						OnPropertyChange("Receptionneur", null);
						SetValue<Personne>(ref _receptionneur, value, "Receptionneur");
					}
				}
			}
		}
		
					
					

		public string StatutId
		{
			get { return _statutId; }
		}
		public Statut Statut
		{	
			get
			{
				if (_statut == null && _statutId != null)
				{
					// Looked up under the STATUT shape type; a null or missing StatutId leaves
					// Statut null.
					_statut = (Statut) DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.STATUT, _statutId);
				}
				return _statut;
			}
			set
			{
				if(value != Statut)
				{
					if(value != null)
					{
						_statutId = value.GetUniqueId();
						ModifiedProperty["StatutId"] = value.GetUniqueId();
						OnPropertyChange("StatutId", value.GetUniqueId());
						// The change name is the ZenriVan.Data.ShapeType.STATUT constant rather than a
						// literal, so anything listening for this change must match that constant.
						SetValue<Statut>(ref _statut, value, ZenriVan.Data.ShapeType.STATUT);
					}
					else
					{
						_statutId = null;
						ModifiedProperty["StatutId"] = null;
						// On clearing, both the notice and SetValue use the STATUT constant as the
						// change name, while a non-null assignment first notifies under StatutId.
						OnPropertyChange(ZenriVan.Data.ShapeType.STATUT, null);
						SetValue<Statut>(ref _statut, value, ZenriVan.Data.ShapeType.STATUT);
					}
				}
			}
		}
		
					
					

		public string SousStatutId
		{
			get { return _sousStatutId; }
		}
		public SousStatut SousStatut
		{	
			get
			{
				if (_sousStatut == null && _sousStatutId != null)
				{
					// Same pattern with the SOUSSTATUT shape type; Statut and SousStatut are
					// stored independently, and nothing here checks that they belong together.
					_sousStatut = (SousStatut) DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.SOUSSTATUT, _sousStatutId);
				}
				return _sousStatut;
			}
			set
			{
				if(value != SousStatut)
				{
					if(value != null)
					{
						_sousStatutId = value.GetUniqueId();
						ModifiedProperty["SousStatutId"] = value.GetUniqueId();
						OnPropertyChange("SousStatutId", value.GetUniqueId());
						// The change name is the ZenriVan.Data.ShapeType.SOUSSTATUT constant, so listeners
						// must match that constant.
						SetValue<SousStatut>(ref _sousStatut, value, ZenriVan.Data.ShapeType.SOUSSTATUT);
					}
					else
					{
						_sousStatutId = null;
						ModifiedProperty["SousStatutId"] = null;
						OnPropertyChange(ZenriVan.Data.ShapeType.SOUSSTATUT, null);
						SetValue<SousStatut>(ref _sousStatut, value, ZenriVan.Data.ShapeType.SOUSSTATUT);
					}
				}
			}
		}
		
        public bool Retour
        {
                        get { return _retour; }
			set
			{
				SetValue<bool>(ref _retour, value, "Retour");
			}
			
			        }
		
        public string RefExterne
        {
                        get { return _refExterne; }
			set
			{
				SetValue<string>(ref _refExterne, value, "RefExterne");
			}
			
			        }
		
        public DateTime DateTransfert
        {
                        get { return _dateTransfert; }
			set
			{
				SetValue<DateTime>(ref _dateTransfert, value, "DateTransfert");
			}
			
			        }
		
					
					

		/// <summary>
		/// Set only through the Devise setter or Load.
		/// </summary>
		public string DeviseId
		{
			get { return _deviseId; }
		}
		public Devise Devise
		{	
			get
			{
				if (_devise == null && _deviseId != null)
				{
					// Fetched under the DEVISE shape type; setting Devise does not touch Montant,
					// MontantDevise or TauxDevise.
					_devise = (Devise) DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.DEVISE, _deviseId);
				}
				return _devise;
			}
			set
			{
				if(value != Devise)
				{
					if(value != null)
					{
						_deviseId = value.GetUniqueId();
						ModifiedProperty["DeviseId"] = value.GetUniqueId();
						OnPropertyChange("DeviseId", value.GetUniqueId());
						// The change name is the ZenriVan.Data.ShapeType.DEVISE constant, so listeners must
						// match that constant.
						SetValue<Devise>(ref _devise, value, ZenriVan.Data.ShapeType.DEVISE);
					}
					else
					{
						_deviseId = null;
						ModifiedProperty["DeviseId"] = null;
						OnPropertyChange(ZenriVan.Data.ShapeType.DEVISE, null);
						SetValue<Devise>(ref _devise, value, ZenriVan.Data.ShapeType.DEVISE);
					}
				}
			}
		}
		
					
					

		public string SiteGestionnaireId
		{
			get { return _siteGestionnaireId; }
		}
		public Etablissement SiteGestionnaire
		{	
			get
			{
				if (_siteGestionnaire == null && _siteGestionnaireId != null)
				{
					// Uses the same ETABLISSEMENT shape type as Fournisseur, so the two lookups
					// differ only by the id passed.
					_siteGestionnaire = (Etablissement) DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.ETABLISSEMENT, _siteGestionnaireId);
				}
				return _siteGestionnaire;
			}
			set
			{
				if(value != SiteGestionnaire)
				{
					if(value != null)
					{
						_siteGestionnaireId = value.GetUniqueId();
						ModifiedProperty["SiteGestionnaireId"] = value.GetUniqueId();
						OnPropertyChange("SiteGestionnaireId", value.GetUniqueId());
						SetValue<Etablissement>(ref _siteGestionnaire, value, "SiteGestionnaire");
					}
					else
					{
						_siteGestionnaireId = null;
						ModifiedProperty["SiteGestionnaireId"] = null;
						// As with Fournisseur, the null branch notifies under SiteGestionnaire
						// while the id entry in ModifiedProperty is keyed SiteGestionnaireId.
						OnPropertyChange("SiteGestionnaire", null);
						SetValue<Etablissement>(ref _siteGestionnaire, value, "SiteGestionnaire");
					}
				}
			}
		}
		
        public decimal Montant
        {
                        get { return _montant; }
			set
			{
				SetValue<decimal>(ref _montant, value, "Montant");
			}
			
			        }
		
        public decimal MontantDevise
        {
                        get { return _montantDevise; }
			set
			{
				SetValue<decimal>(ref _montantDevise, value, "MontantDevise");
			}
			
			        }
		
        /// <summary>
        /// Stored as given; no conversion between Montant and MontantDevise is done with it in this
        /// class.
        /// </summary>
        public decimal TauxDevise
        {
                        get { return _tauxDevise; }
			set
			{
				SetValue<decimal>(ref _tauxDevise, value, "TauxDevise");
			}
			
			        }
		
					
					

		public string LIVAVALIDEE_QuiId
		{
			get { return _lIVAVALIDEE_QuiId; }
		}
		public Personne LIVAVALIDEE_Qui
		{	
			get
			{
				if (_lIVAVALIDEE_Qui == null && _lIVAVALIDEE_QuiId != null)
				{
					// Person lookups for the four Qui properties all go through the PERSONNE shape
					// type with their own id field.
					_lIVAVALIDEE_Qui = (Personne) DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.PERSONNE, _lIVAVALIDEE_QuiId);
				}
				return _lIVAVALIDEE_Qui;
			}
			set
			{
				if(value != LIVAVALIDEE_Qui)
				{
					if(value != null)
					{
						// Assigning a person records its id under LIVAVALIDEE_QuiId, the key
						// change tracking uses for this link.
						_lIVAVALIDEE_QuiId = value.GetUniqueId();
						ModifiedProperty["LIVAVALIDEE_QuiId"] = value.GetUniqueId();
						OnPropertyChange("LIVAVALIDEE_QuiId", value.GetUniqueId());
						SetValue<Personne>(ref _lIVAVALIDEE_Qui, value, "LIVAVALIDEE_Qui");
					}
					else
					{
						_lIVAVALIDEE_QuiId = null;
						ModifiedProperty["LIVAVALIDEE_QuiId"] = null;
						OnPropertyChange("LIVAVALIDEE_Qui", null);
						SetValue<Personne>(ref _lIVAVALIDEE_Qui, value, "LIVAVALIDEE_Qui");
					}
				}
			}
		}
		
        /// <summary>
        /// Null until loaded or set; the setter does not fill it when LIVAVALIDEE_Qui changes, so
        /// the person and timestamp are set separately.
        /// </summary>
        public DateTime? LIVAVALIDEE_Quand
        {
                        get { return _lIVAVALIDEE_Quand; }
			set
			{
				SetValue<DateTime?>(ref _lIVAVALIDEE_Quand, value, "LIVAVALIDEE_Quand");
			}
			
			        }
		
					
					

		public string LIVACREEE_QuiId
		{
			get { return _lIVACREEE_QuiId; }
		}
		public Personne LIVACREEE_Qui
		{	
			get
			{
				if (_lIVACREEE_Qui == null && _lIVACREEE_QuiId != null)
				{
					// Same lazy fetch as LIVAVALIDEE_Qui, using _lIVACREEE_QuiId.
					_lIVACREEE_Qui = (Personne) DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.PERSONNE, _lIVACREEE_QuiId);
				}
				return _lIVACREEE_Qui;
			}
			set
			{
				if(value != LIVACREEE_Qui)
				{
					if(value != null)
					{
						_lIVACREEE_QuiId = value.GetUniqueId();
						ModifiedProperty["LIVACREEE_QuiId"] = value.GetUniqueId();
						OnPropertyChange("LIVACREEE_QuiId", value.GetUniqueId());
						SetValue<Personne>(ref _lIVACREEE_Qui, value, "LIVACREEE_Qui");
					}
					else
					{
						_lIVACREEE_QuiId = null;
						ModifiedProperty["LIVACREEE_QuiId"] = null;
						OnPropertyChange("LIVACREEE_Qui", null);
						SetValue<Personne>(ref _lIVACREEE_Qui, value, "LIVACREEE_Qui");
					}
				}
			}
		}
		
        public DateTime? LIVACREEE_Quand
        {
                        get { return _lIVACREEE_Quand; }
			set
			{
				SetValue<DateTime?>(ref _lIVACREEE_Quand, value, "LIVACREEE_Quand");
			}
			
			        }
		
					
					

		public string LIVASOLDM_QuiId
		{
			get { return _lIVASOLDM_QuiId; }
		}
		public Personne LIVASOLDM_Qui
		{	
			get
			{
				if (_lIVASOLDM_Qui == null && _lIVASOLDM_QuiId != null)
				{
					// Same lazy fetch, using _lIVASOLDM_QuiId.
					_lIVASOLDM_Qui = (Personne) DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.PERSONNE, _lIVASOLDM_QuiId);
				}
				return _lIVASOLDM_Qui;
			}
			set
			{
				if(value != LIVASOLDM_Qui)
				{
					if(value != null)
					{
						_lIVASOLDM_QuiId = value.GetUniqueId();
						ModifiedProperty["LIVASOLDM_QuiId"] = value.GetUniqueId();
						OnPropertyChange("LIVASOLDM_QuiId", value.GetUniqueId());
						SetValue<Personne>(ref _lIVASOLDM_Qui, value, "LIVASOLDM_Qui");
					}
					else
					{
						_lIVASOLDM_QuiId = null;
						ModifiedProperty["LIVASOLDM_QuiId"] = null;
						OnPropertyChange("LIVASOLDM_Qui", null);
						SetValue<Personne>(ref _lIVASOLDM_Qui, value, "LIVASOLDM_Qui");
					}
				}
			}
		}
		
        public DateTime? LIVASOLDM_Quand
        {
                        get { return _lIVASOLDM_Quand; }
			set
			{
				SetValue<DateTime?>(ref _lIVASOLDM_Quand, value, "LIVASOLDM_Quand");
			}
			
			        }
		
					
					

		public string LIVASOLDF_QuiId
		{
			get { return _lIVASOLDF_QuiId; }
		}
		public Personne LIVASOLDF_Qui
		{	
			get
			{
				if (_lIVASOLDF_Qui == null && _lIVASOLDF_QuiId != null)
				{
					// Same lazy fetch, using _lIVASOLDF_QuiId.
					_lIVASOLDF_Qui = (Personne) DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.PERSONNE, _lIVASOLDF_QuiId);
				}
				return _lIVASOLDF_Qui;
			}
			set
			{
				if(value != LIVASOLDF_Qui)
				{
					if(value != null)
					{
						_lIVASOLDF_QuiId = value.GetUniqueId();
						ModifiedProperty["LIVASOLDF_QuiId"] = value.GetUniqueId();
						OnPropertyChange("LIVASOLDF_QuiId", value.GetUniqueId());
						SetValue<Personne>(ref _lIVASOLDF_Qui, value, "LIVASOLDF_Qui");
					}
					else
					{
						_lIVASOLDF_QuiId = null;
						ModifiedProperty["LIVASOLDF_QuiId"] = null;
						OnPropertyChange("LIVASOLDF_Qui", null);
						SetValue<Personne>(ref _lIVASOLDF_Qui, value, "LIVASOLDF_Qui");
					}
				}
			}
		}
		
        /// <summary>
        /// Like the other Quand properties, independent of its matching Qui person.
        /// </summary>
        public DateTime? LIVASOLDF_Quand
        {
                        get { return _lIVASOLDF_Quand; }
			set
			{
				SetValue<DateTime?>(ref _lIVASOLDF_Quand, value, "LIVASOLDF_Quand");
			}
			
			        }
		        #endregion

        #region Serialization and deserialization methods

        public override void Load(ModelBase modelBase)
        {
            // base.Load runs first, then the cast to ModelLivraisonAchat, which throws
            // InvalidCastException if another ModelBase subtype is passed.
            base.Load(modelBase);
            ModelLivraisonAchat model = (ModelLivraisonAchat) modelBase;
            					// Fields are written directly, not through the setters, so loading
            					// raises no change notices and adds nothing to ModifiedProperty.
            					_numero = model.Numero;
				_fournisseurId = model.FournisseurId;
				// Each cached object is reset to null beside its id, so the next read fetches it
				// for the loaded id instead of returning an object from before the reload.
				_fournisseur = null;
				_referenceBL = model.ReferenceBL;
				_dateLivraison = model.DateLivraison;
				_note = model.Note;
				_receptionneurId = model.ReceptionneurId;
				_receptionneur = null;
				_statutId = model.StatutId;
				_statut = null;
				_sousStatutId = model.SousStatutId;
				_sousStatut = null;
				_retour = model.Retour;
				_refExterne = model.RefExterne;
				_dateTransfert = model.DateTransfert;
				_deviseId = model.DeviseId;
				_devise = null;
				_siteGestionnaireId = model.SiteGestionnaireId;
				_siteGestionnaire = null;
				_montant = model.Montant;
				_montantDevise = model.MontantDevise;
				_tauxDevise = model.TauxDevise;
				_lIVAVALIDEE_QuiId = model.LIVAVALIDEE_QuiId;
				_lIVAVALIDEE_Qui = null;
				_lIVAVALIDEE_Quand = model.LIVAVALIDEE_Quand;
				_lIVACREEE_QuiId = model.LIVACREEE_QuiId;
				_lIVACREEE_Qui = null;
				_lIVACREEE_Quand = model.LIVACREEE_Quand;
				_lIVASOLDM_QuiId = model.LIVASOLDM_QuiId;
				_lIVASOLDM_Qui = null;
				_lIVASOLDM_Quand = model.LIVASOLDM_Quand;
				_lIVASOLDF_QuiId = model.LIVASOLDF_QuiId;
				_lIVASOLDF_Qui = null;
				_lIVASOLDF_Quand = model.LIVASOLDF_Quand;
				// The shared DomainObject fields are then copied from modelBase here as well.
				_dateCreation = modelBase.DateCreation;
            _dateModif = modelBase.DateModif;
            _dateDerniereSynchro = modelBase.DateDerniereSynchro;
            _id  = modelBase.Id;
            _libelle = modelBase.Libelle;
            _userModifId = modelBase.UserModifId;
            _userCreationId = modelBase.UserCreationId;
            _actif = modelBase.Actif;
            _uniqueId = modelBase.UniqueId;
            // AfterLoad runs last, once every field holds the model's values.
            AfterLoad(model);
        }

        /// <summary>
        /// Prépare l'entité pour préparer les lignes de journal à synchroniser
        /// </summary>
        /// <param name="state">Etat de l'objet</param>
        internal override void PrepareState(ref ModificationState state)
        {
            // base.PrepareState fills state first; OperationType is assigned afterwards, so it
            // holds livraisonAchat whatever the base set.
            base.PrepareState(ref state);
            state.OperationType = "livraisonAchat";

            // Only objects flagged ToCreate get the extra operation; otherwise state keeps only
            // what the base added.
            if (ToCreate)
            {
                // Reading Fournisseur may fetch it from the factory; with no supplier id, or a
                // null fetch, no operation is added.
                if (Fournisseur != null)
                {
                    // The operation name is built from OperationType, giving
                    // operation.livraisonAchat.nouveau.
                    OperationState collectOperation = new OperationState("operation." + state.OperationType + ".nouveau");
                    // The supplier object is attached as the persistent parameter named
                    // fournisseur before the operation is queued on state.Operations.
                    tools.EvrenixUtils.AddPersistentParametre(collectOperation, "fournisseur", Fournisseur);
                    state.Operations.Add(collectOperation);
                }
            }
        }


        #endregion
    }
}
