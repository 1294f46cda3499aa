/*
 * Holds an instruction attached to an intervention: a note, a pictogram as bytes plus a path, and
 * links to the intervention, an origin, an instruction type, a base Consigne and an activation
 * context. Each link follows the id-plus-cached-object pattern: the object is fetched through
 * DomainObjectFactory on first read, and the setters keep it in step with ModifiedProperty. When
 * persistence state is prepared for an object not marked for deletion, PrepareState adds a
 * creation operation that carries the linked intervention. Load copies the fields from a
 * ModelConsigneIntervention and calls AfterLoad.
 */
using System;
using System.Linq;
using evrenix.mobility;
using data;
using tools;

namespace dao {
	//
	// Class: ConsigneIntervention
	//
	public class ConsigneIntervention : DomainObject {
		private string _interventionId;
		///<summary>
		///Intervention de référence
		///</summary>}
		public string InterventionId
		{
			// Read-only: the id changes only through the Intervention setter or Load.
			get {
				return _interventionId;
			}
		}
		
		private Intervention _intervention;
		///<summary>
		///Intervention de référence
		///</summary>}
		public Intervention Intervention
		{
			get {
				// The intervention is fetched under the INTERVENTION key only while nothing is
				// cached; a null id gives null.
				if (_intervention == null && _interventionId != null) {
					_intervention = (Intervention)DomainObjectFactory.GetObject(INTERVENTION, _interventionId);
				}
				return _intervention;
			}
			set {
				// The comparison reads the getter, so it may fetch the current intervention first;
				// assigning the same reference does nothing.
				if (value != Intervention) {
					if (value != null)
					{
						_interventionId = value.GetUniqueId();
						ModifiedProperty["InterventionId"] = value.GetUniqueId();
						OnPropertyChange("InterventionId", value.GetUniqueId());
						// The name given to SetValue here is the INTERVENTION constant rather than
						// a property-name literal.
						SetValue(ref _intervention, value, INTERVENTION );
					}
					else
					{
						_interventionId = null;
						ModifiedProperty["InterventionId"] = null;
						OnPropertyChange(INTERVENTION, null);
								SetValue(ref _intervention, value, INTERVENTION );
					}
				}
			}
		}
		
		private string _note;
		///<summary>
		///Description de la consigne pour cette intervention
		///</summary>
		public string Note {
			get {
				return _note;
			}
			set {
				SetValue<string>(ref _note, value, "Note");
			}
		}
		
		private string _origineId;
		///<summary>
		///Origine de la consigne
		///</summary>}
		public string OrigineId
		{
			get {
				return _origineId;
			}
		}
		
		private CodeLibelle _origine;
		///<summary>
		///Origine de la consigne
		///</summary>}
		public CodeLibelle Origine
		{
			get {
				if (_origine == null && _origineId != null) {
					// The origin is a CodeLibelle fetched under the CODELIBELLE key and cached
					// after the first read.
					_origine = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _origineId);
				}
				return _origine;
			}
			set {
				if (value != Origine) {
					if (value != null)
					{
						_origineId = value.GetUniqueId();
						ModifiedProperty["OrigineId"] = value.GetUniqueId();
						OnPropertyChange("OrigineId", value.GetUniqueId());
						SetValue(ref _origine, value, "Origine" );
					}
					else
					{
						_origineId = null;
						ModifiedProperty["OrigineId"] = null;
						OnPropertyChange("Origine", null);
								SetValue(ref _origine, value, "Origine" );
					}
				}
			}
		}
		
		private string _typeConsigneId;
		///<summary>
		///Type de consigne
		///</summary>}
		public string TypeConsigneId
		{
			get {
				return _typeConsigneId;
			}
		}
		
		private CodeLibelle _typeConsigne;
		///<summary>
		///Type de consigne
		///</summary>}
		public CodeLibelle TypeConsigne
		{
			get {
				if (_typeConsigne == null && _typeConsigneId != null) {
					// The instruction type also resolves under CODELIBELLE and differs from the
					// origin only by its id.
					_typeConsigne = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeConsigneId);
				}
				return _typeConsigne;
			}
			set {
				if (value != TypeConsigne) {
					if (value != null)
					{
						_typeConsigneId = value.GetUniqueId();
						ModifiedProperty["TypeConsigneId"] = value.GetUniqueId();
						OnPropertyChange("TypeConsigneId", value.GetUniqueId());
						SetValue(ref _typeConsigne, value, "TypeConsigne" );
					}
					else
					{
						_typeConsigneId = null;
						ModifiedProperty["TypeConsigneId"] = null;
						OnPropertyChange("TypeConsigne", null);
								SetValue(ref _typeConsigne, value, "TypeConsigne" );
					}
				}
			}
		}
		
		private string _consigneId;
		///<summary>
		///Consigne de base de evrenix
		///</summary>}
		public string ConsigneId
		{
			get {
				return _consigneId;
			}
		}
		
		private Consigne _consigne;
		///<summary>
		///Consigne de base de evrenix
		///</summary>}
		public Consigne Consigne
		{
			get {
				if (_consigne == null && _consigneId != null) {
					// The base instruction is looked up with the literal "Consigne" as key rather
					// than a named constant.
					_consigne = (Consigne)DomainObjectFactory.GetObject("Consigne", _consigneId);
				}
				return _consigne;
			}
			set {
				if (value != Consigne) {
					if (value != null)
					{
						_consigneId = value.GetUniqueId();
						ModifiedProperty["ConsigneId"] = value.GetUniqueId();
						OnPropertyChange("ConsigneId", value.GetUniqueId());
						SetValue(ref _consigne, value, "Consigne" );
					}
					else
					{
						_consigneId = null;
						ModifiedProperty["ConsigneId"] = null;
						OnPropertyChange("Consigne", null);
								SetValue(ref _consigne, value, "Consigne" );
					}
				}
			}
		}
		
		private string _contexteActivationId;
		///<summary>
		///Contexte d'activation de la consigne
		///</summary>}
		public string ContexteActivationId
		{
			// Read-only: the id changes only through the ContexteActivation setter or Load.
			get {
				return _contexteActivationId;
			}
		}

        /// <summary>
        /// The byte array goes to SetValue as given. Its backing field is declared at the end of
        /// the class and is filled by Load from the model.
        /// </summary>
        public byte[] Pictogramme
        {
            get
            {
                return _pictogramme;
            }
            set
            {
                SetValue(ref _pictogramme, value, "Pictogramme");
            }
        }
        public string PictogrammePath
        {
            get
            {
                return _pictogrammePath;
            }
            set
            {
                SetValue(ref _pictogrammePath, value, "PictogrammePath");
            }
        }

        private ContexteActivation _contexteActivation;
		///<summary>
		///Contexte d'activation de la consigne
		///</summary>}
		public ContexteActivation ContexteActivation
		{
			get {
				if (_contexteActivation == null && _contexteActivationId != null) {
					// The context is fetched under the CONTEXTEACTIVATION key and cached after the
					// first read.
					_contexteActivation = (ContexteActivation)DomainObjectFactory.GetObject(CONTEXTEACTIVATION, _contexteActivationId);
				}
				return _contexteActivation;
			}
			set {
				if (value != ContexteActivation) {
					if (value != null)
					{
						_contexteActivationId = value.GetUniqueId();
						ModifiedProperty["ContexteActivationId"] = value.GetUniqueId();
						OnPropertyChange("ContexteActivationId", value.GetUniqueId());
						SetValue(ref _contexteActivation, value, CONTEXTEACTIVATION );
					}
					else
					{
						_contexteActivationId = null;
						ModifiedProperty["ContexteActivationId"] = null;
						OnPropertyChange(CONTEXTEACTIVATION, null);
								SetValue(ref _contexteActivation, value, CONTEXTEACTIVATION );
					}
				}
			}
		}
		
		/// <summary>
		/// Marker carried over from the equipment instruction it was copied from; not stored.
		/// </summary>
		public int Flag { get; set; }

		internal override void PrepareState(ref ModificationState state) {
            // The base state is prepared first, so the operation type set below takes effect after
            // it.
            base.PrepareState(ref state);
            // An object marked for deletion gets only the base state, with no creation operation
            // added.
            if (!ToDelete)
            {
                state.OperationType = CONSIGNEINTERVENTION;
                // The operation name is built by concatenation as "operation." + OperationType +
                // ".nouveau", using the type just set to CONSIGNEINTERVENTION.
                var operation = new OperationState("operation." + state.OperationType + ".nouveau", null, null);
                // This reads the Intervention property, so the linked intervention may be fetched
                // from the factory at this point.
                EvrenixUtils.AddPersistentParametre(operation, "intervention", Intervention, null);
                state.Operations.Add(operation);
            }
        }
						/// <summary>
						/// An instance built without arguments gets an empty string as id.
						/// </summary>
						public ConsigneIntervention() : this("") {}
		
		public ConsigneIntervention(string id) : base(id) {}
		
		public ConsigneIntervention(ModelBase model) : base(model) {}
		
		/// <summary>
		/// Load this object from the model object
		/// </summary>
		/// <param name="modelBase">Model object</param>
		public override void Load(data.ModelBase modelBase) {
			base.Load(modelBase);
			
			// A model of any other type makes this cast throw InvalidCastException.
			var model = (ModelConsigneIntervention)modelBase;
			
			// Only the ids of linked objects are copied; each getter fetches its object on first
			// read when nothing is cached.
			_interventionId = model.InterventionId;
			//--
			_note = model.Note;
			//--
			_origineId = model.OrigineId;
			//--
			_typeConsigneId = model.TypeConsigneId;
			//--
			_consigneId = model.ConsigneId;
			//--
			_contexteActivationId = model.ContexteActivationId;
			//--
            _pictogramme = model.Pictogramme;
            //--
            _pictogrammePath = model.PictogrammePath;
            //--
            _dateCreation = model.DateCreation;
			_dateModif = model.DateModif;
			_dateDerniereSynchro = model.DateDerniereSynchro;
			_id = model.Id;
			_libelle = model.Libelle;
			_userModifId = model.UserModifId;
			_userCreationId = model.UserCreationId;
			_actif = model.Actif;
			_uniqueId = model.UniqueId;
			
			// AfterLoad runs after all fields, including the pictogram ones, are assigned.
			AfterLoad(model);
		}
        /// <summary>
        /// These backing fields for Pictogramme and PictogrammePath are written by Load and by the
        /// property setters.
        /// </summary>
        private byte[] _pictogramme;

        private string _pictogrammePath;
    }
}
