/*
 * Holds one reading-anomaly record: a code, a note and six boolean flags. Each flag is exposed as
 * a property whose setter passes the new value and the property's name to SetValue. Load fills the
 * same backing fields straight from a ModelAnomalieReleve, along with the common fields inherited
 * from DomainObject, and then calls AfterLoad.
 */
using System.Linq;
using evrenix.mobility;
using data;
using tools;

namespace dao {
	//
	// Class: AnomalieReleve
	//
	public class AnomalieReleve : DomainObject {
		public const string AUCUNE_ANOMALIE = "aucuneAnomalie";
		private string _code;
		///<summary>
		///Code de l'anomalie
		///</summary>
		public string Code {
			get {
				return _code;
			}
			set {
				// The name literal passed to SetValue matches the property name, and every setter
				// below follows the same pattern, so renaming a property means updating its
				// literal too.
				SetValue<string>(ref _code, value, "Code");
			}
		}
		
		private string _note;
		///<summary>
		///Note
		///</summary>
		public string Note {
			get {
				return _note;
			}
			set {
				SetValue<string>(ref _note, value, "Note");
			}
		}
		
		private bool _autoriseReleveInferieur;
		///<summary>
		///L'anomalie autorise le releve inférieur
		///</summary>
		public bool AutoriseReleveInferieur {
			get {
				return _autoriseReleveInferieur;
			}
			set {
				SetValue<bool>(ref _autoriseReleveInferieur, value, "AutoriseReleveInferieur");
			}
		}
		
		private bool _autoriseAbsenceReleve;
		///<summary>
		///L'anomalie autorise l'absence de valeur relevée
		///</summary>
		public bool AutoriseAbsenceReleve {
			get {
				return _autoriseAbsenceReleve;
			}
			set {
				SetValue<bool>(ref _autoriseAbsenceReleve, value, "AutoriseAbsenceReleve");
			}
		}
		
		private bool _valeurRecevable;
		///<summary>
		///L'anomalie rend la valeur recevable
		///</summary>
		public bool ValeurRecevable {
			get {
				return _valeurRecevable;
			}
			set {
				SetValue<bool>(ref _valeurRecevable, value, "ValeurRecevable");
			}
		}
		
		private bool _compatibleCompteur;
		///<summary>
		///Compatible compteur
		///</summary>
		public bool CompatibleCompteur {
			get {
				return _compatibleCompteur;
			}
			set {
				SetValue<bool>(ref _compatibleCompteur, value, "CompatibleCompteur");
			}
		}
		
		private bool _compatibleMesure;
		///<summary>
		///Compatible mesure
		///</summary>
		public bool CompatibleMesure {
			get {
				return _compatibleMesure;
			}
			set {
				SetValue<bool>(ref _compatibleMesure, value, "CompatibleMesure");
			}
		}
		
		private bool _compatibleEtat;
		///<summary>
		///Compatible état
		///</summary>
		public bool CompatibleEtat {
			get {
				return _compatibleEtat;
			}
			set {
				SetValue<bool>(ref _compatibleEtat, value, "CompatibleEtat");
			}
		}
						/// <summary>
						/// An instance built without arguments gets an empty string as id through
						/// the id constructor.
						/// </summary>
						public AnomalieReleve() : this("") {}
		
		public AnomalieReleve(string id) : base(id) {}
		
		public AnomalieReleve(ModelBase model) : base(model) {}
		
		/// <summary>
		/// Load this object from the model object
		/// </summary>
		/// <param name="modelBase">Model object</param>
		public override void Load(data.ModelBase modelBase) {
			// The base load runs first, and every common field it may set is then assigned again
			// from the model below.
			base.Load(modelBase);
			
			// A model of any other type makes this cast throw InvalidCastException.
			var model = (ModelAnomalieReleve)modelBase;
			
			// Backing fields are written directly rather than through the properties, so SetValue
			// is not called for any value during a load.
			_code = model.Code;
			//--
			_note = model.Note;
			//--
			_autoriseReleveInferieur = model.AutoriseReleveInferieur;
			//--
			_autoriseAbsenceReleve = model.AutoriseAbsenceReleve;
			//--
			_valeurRecevable = model.ValeurRecevable;
			//--
			_compatibleCompteur = model.CompatibleCompteur;
			//--
			_compatibleMesure = model.CompatibleMesure;
			//--
			_compatibleEtat = model.CompatibleEtat;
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
			
			// AfterLoad runs only after all fields, specific and common, hold the model's values.
			AfterLoad(model);
		}
	}
}
