/*
 * Holds a meter or measuring point: identifying codes, decimal reading values and bounds, the
 * reading date and notes. It also links to six reference objects: unit, physical quantity, meter
 * type and subtype as CodeLibelle entries, the last NatureReleve and an ElementParc. Each link is
 * stored as an id plus a lazily fetched object. The getter asks DomainObjectFactory for the object
 * under a type key the first time it is read with a non-null id, and the setter updates the id,
 * its ModifiedProperty entry and the object together. Load copies ids and values from a
 * ModelCompteurMesure without fetching any linked object, then calls AfterLoad.
 */
using System;
using System.Linq;
using evrenix.mobility;
using data;
using tools;

namespace dao {
	//
	// Class: CompteurMesure
	//
	public class CompteurMesure : DomainObject {
		private string _codeParc;
		///<summary>
		///Code compteur
		///</summary>
		public string CodeParc {
			get {
				return _codeParc;
			}
			set {
				SetValue<string>(ref _codeParc, value, "CodeParc");
			}
		}
		
		private string _codeBarreExterne;
		///<summary>
		///Code barre (saisie ou scanné)
		///</summary>
		public string CodeBarreExterne {
			get {
				return _codeBarreExterne;
			}
			set {
				SetValue<string>(ref _codeBarreExterne, value, "CodeBarreExterne");
			}
		}
		
		private bool _sensValeurRelevee;
		///<summary>
		///Sens de valeur relevé
		///</summary>
		public bool SensValeurRelevee {
			get {
				return _sensValeurRelevee;
			}
			set {
				SetValue<bool>(ref _sensValeurRelevee, value, "SensValeurRelevee");
			}
		}
		
		private bool _suiviHistorique;
		///<summary>
		///Suivi Historique
		///</summary>
		public bool SuiviHistorique {
			get {
				return _suiviHistorique;
			}
			set {
				SetValue<bool>(ref _suiviHistorique, value, "SuiviHistorique");
			}
		}
		
		private decimal _valeurReelle;
		///<summary>
		///Valeur rélle
		///</summary>
		public decimal ValeurReelle {
			get {
				return _valeurReelle;
			}
			set {
				SetValue<decimal>(ref _valeurReelle, value, "ValeurReelle");
			}
		}
		
		/// <summary>
		/// BorneMin and BorneMax are stored as given; this class does not compare them with each
		/// other or with the read values.
		/// </summary>
		private decimal _borneMin;
		///<summary>
		///Borne minimum
		///</summary>
		public decimal BorneMin {
			get {
				return _borneMin;
			}
			set {
				SetValue<decimal>(ref _borneMin, value, "BorneMin");
			}
		}
		
		private decimal _borneMax;
		///<summary>
		///Borne maximum
		///</summary>
		public decimal BorneMax {
			get {
				return _borneMax;
			}
			set {
				SetValue<decimal>(ref _borneMax, value, "BorneMax");
			}
		}
		
		private decimal _valeurLue;
		///<summary>
		///Valeur Lu
		///</summary>
		public decimal ValeurLue {
			get {
				return _valeurLue;
			}
			set {
				SetValue<decimal>(ref _valeurLue, value, "ValeurLue");
			}
		}
		
		private decimal _limiteCompteur;
		///<summary>
		///Limite compteur
		///</summary>
		public decimal LimiteCompteur {
			get {
				return _limiteCompteur;
			}
			set {
				SetValue<decimal>(ref _limiteCompteur, value, "LimiteCompteur");
			}
		}
		
		private DateTime _dateHeureReleve;
		///<summary>
		///Date/heure du relevé
		///</summary>
		public DateTime DateHeureReleve {
			get {
				return _dateHeureReleve;
			}
			set {
				SetValue<DateTime>(ref _dateHeureReleve, value, "DateHeureReleve");
			}
		}
		
		private string _consigneProchainRelevage;
		///<summary>
		///Consigne prochain relevage
		///</summary>
		public string ConsigneProchainRelevage {
			get {
				return _consigneProchainRelevage;
			}
			set {
				SetValue<string>(ref _consigneProchainRelevage, value, "ConsigneProchainRelevage");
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
		
		private string _lieu;
		///<summary>
		///Lieu/Emplacement
		///</summary>
		public string Lieu {
			get {
				return _lieu;
			}
			set {
				SetValue<string>(ref _lieu, value, "Lieu");
			}
		}
		
		private string _uniteComptageMesureId;
		///<summary>
		///Unité de comptage mesure
		///</summary>}
		public string UniteComptageMesureId
		{
			// Read-only: the id changes only through the UniteComptageMesure setter or Load.
			get {
				return _uniteComptageMesureId;
			}
		}
		
		private CodeLibelle _uniteComptageMesure;
		///<summary>
		///Unité de comptage mesure
		///</summary>}
		public CodeLibelle UniteComptageMesure
		{
			get {
				// The unit is fetched under CODELIBELLE only while nothing is cached; a null id
				// gives null with no lookup.
				if (_uniteComptageMesure == null && _uniteComptageMesureId != null) {
					_uniteComptageMesure = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _uniteComptageMesureId);
				}
				return _uniteComptageMesure;
			}
			set {
				// The comparison reads the getter, so it may fetch the current unit first;
				// assigning the same reference does nothing.
				if (value != UniteComptageMesure) {
					if (value != null)
					{
						// The id from GetUniqueId is stored, recorded in ModifiedProperty under
						// "UniteComptageMesureId" and announced with OnPropertyChange before
						// SetValue stores the object.
						_uniteComptageMesureId = value.GetUniqueId();
						ModifiedProperty["UniteComptageMesureId"] = value.GetUniqueId();
						OnPropertyChange("UniteComptageMesureId", value.GetUniqueId());
						SetValue(ref _uniteComptageMesure, value, "UniteComptageMesure" );
					}
					else
					{
						// Clearing nulls both the id and its ModifiedProperty entry, so later
						// reads return null without a lookup.
						_uniteComptageMesureId = null;
						ModifiedProperty["UniteComptageMesureId"] = null;
						OnPropertyChange("UniteComptageMesure", null);
								SetValue(ref _uniteComptageMesure, value, "UniteComptageMesure" );
					}
				}
			}
		}
		
		private string _grandeurPhysiqueId;
		///<summary>
		///Grandeur physique
		///</summary>}
		public string GrandeurPhysiqueId
		{
			// Read-only: the id changes only through the GrandeurPhysique setter or Load.
			get {
				return _grandeurPhysiqueId;
			}
		}
		
		private CodeLibelle _grandeurPhysique;
		///<summary>
		///Grandeur physique
		///</summary>}
		public CodeLibelle GrandeurPhysique
		{
			get {
				// Units, physical quantities, types and subtypes all resolve through the same
				// CODELIBELLE key and differ only by their ids.
				if (_grandeurPhysique == null && _grandeurPhysiqueId != null) {
					_grandeurPhysique = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _grandeurPhysiqueId);
				}
				return _grandeurPhysique;
			}
			set {
				// This setter follows the same pattern as UniteComptageMesure: it compares through
				// the getter, then updates the id, the ModifiedProperty entry and the cached
				// object together.
				if (value != GrandeurPhysique) {
					if (value != null)
					{
						_grandeurPhysiqueId = value.GetUniqueId();
						ModifiedProperty["GrandeurPhysiqueId"] = value.GetUniqueId();
						OnPropertyChange("GrandeurPhysiqueId", value.GetUniqueId());
						SetValue(ref _grandeurPhysique, value, "GrandeurPhysique" );
					}
					else
					{
						_grandeurPhysiqueId = null;
						ModifiedProperty["GrandeurPhysiqueId"] = null;
						OnPropertyChange("GrandeurPhysique", null);
								SetValue(ref _grandeurPhysique, value, "GrandeurPhysique" );
					}
				}
			}
		}
		
		private string _typeCompteurId;
		///<summary>
		///Type compteur
		///</summary>}
		public string TypeCompteurId
		{
			// Read-only: the id changes only through the TypeCompteur setter or Load.
			get {
				return _typeCompteurId;
			}
		}
		
		private CodeLibelle _typeCompteur;
		///<summary>
		///Type compteur
		///</summary>}
		public CodeLibelle TypeCompteur
		{
			get {
				// The type is fetched once under CODELIBELLE and cached afterwards.
				if (_typeCompteur == null && _typeCompteurId != null) {
					_typeCompteur = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeCompteurId);
				}
				return _typeCompteur;
			}
			set {
				if (value != TypeCompteur) {
					if (value != null)
					{
						_typeCompteurId = value.GetUniqueId();
						ModifiedProperty["TypeCompteurId"] = value.GetUniqueId();
						OnPropertyChange("TypeCompteurId", value.GetUniqueId());
						SetValue(ref _typeCompteur, value, "TypeCompteur" );
					}
					else
					{
						_typeCompteurId = null;
						ModifiedProperty["TypeCompteurId"] = null;
						OnPropertyChange("TypeCompteur", null);
								SetValue(ref _typeCompteur, value, "TypeCompteur" );
					}
				}
			}
		}
		
		private string _sousTypeCompteurId;
		///<summary>
		///Sous Type compteur
		///</summary>}
		public string SousTypeCompteurId
		{
			// Read-only: the id changes only through the SousTypeCompteur setter or Load.
			get {
				return _sousTypeCompteurId;
			}
		}
		
		private CodeLibelle _sousTypeCompteur;
		///<summary>
		///Sous Type compteur
		///</summary>}
		public CodeLibelle SousTypeCompteur
		{
			get {
				// The subtype is fetched once under CODELIBELLE and cached afterwards.
				if (_sousTypeCompteur == null && _sousTypeCompteurId != null) {
					_sousTypeCompteur = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _sousTypeCompteurId);
				}
				return _sousTypeCompteur;
			}
			set {
				if (value != SousTypeCompteur) {
					if (value != null)
					{
						_sousTypeCompteurId = value.GetUniqueId();
						ModifiedProperty["SousTypeCompteurId"] = value.GetUniqueId();
						OnPropertyChange("SousTypeCompteurId", value.GetUniqueId());
						SetValue(ref _sousTypeCompteur, value, "SousTypeCompteur" );
					}
					else
					{
						_sousTypeCompteurId = null;
						ModifiedProperty["SousTypeCompteurId"] = null;
						OnPropertyChange("SousTypeCompteur", null);
								SetValue(ref _sousTypeCompteur, value, "SousTypeCompteur" );
					}
				}
			}
		}
		
		private string _derniereNatureReleveeId;
		///<summary>
		///Dernière nature relevée
		///</summary>}
		public string DerniereNatureReleveeId
		{
			get {
				// Read-only: the id changes only through the DerniereNatureRelevee setter or Load.
				return _derniereNatureReleveeId;
			}
		}
		
		public string UniteComptageMesureLibelle 
		{ 
			get 
			{
				// This returns an empty string when no unit is linked or the unit's Libelle is
				// null. Reading it may fetch the unit through the factory.
				return UniteComptageMesure?.Libelle ?? "";
			} 
		}
		private NatureReleve _derniereNatureRelevee;
		///<summary>
		///Dernière nature relevée
		///</summary>}
		public NatureReleve DerniereNatureRelevee
		{
			get {
				if (_derniereNatureRelevee == null && _derniereNatureReleveeId != null) {
					// Unlike the other links, this one is fetched under the NATURERELEVE key and
					// cast to NatureReleve.
					_derniereNatureRelevee = (NatureReleve)DomainObjectFactory.GetObject(NATURERELEVE, _derniereNatureReleveeId);
				}
				return _derniereNatureRelevee;
			}
			set {
				if (value != DerniereNatureRelevee) {
					if (value != null)
					{
						_derniereNatureReleveeId = value.GetUniqueId();
						ModifiedProperty["DerniereNatureReleveeId"] = value.GetUniqueId();
						OnPropertyChange("DerniereNatureReleveeId", value.GetUniqueId());
						SetValue(ref _derniereNatureRelevee, value, "DerniereNatureRelevee" );
					}
					else
					{
						_derniereNatureReleveeId = null;
						ModifiedProperty["DerniereNatureReleveeId"] = null;
						OnPropertyChange("DerniereNatureRelevee", null);
								SetValue(ref _derniereNatureRelevee, value, "DerniereNatureRelevee" );
					}
				}
			}
		}
		
		private string _elementParcId;
		///<summary>
		///Element de parc
		///</summary>}
		public string ElementParcId
		{
			get {
				return _elementParcId;
			}
		}
		
		private ElementParc _elementParc;
		///<summary>
		///Element de parc
		///</summary>}
		public ElementParc ElementParc
		{
			get {
				if (_elementParc == null && _elementParcId != null) {
					// The element is fetched under the ELEMENTPARC key and cast to ElementParc.
					_elementParc = (ElementParc)DomainObjectFactory.GetObject(ELEMENTPARC, _elementParcId);
				}
				return _elementParc;
			}
			set {
				if (value != ElementParc) {
					if (value != null)
					{
						_elementParcId = value.GetUniqueId();
						ModifiedProperty["ElementParcId"] = value.GetUniqueId();
						OnPropertyChange("ElementParcId", value.GetUniqueId());
						// Here the name given to SetValue is the ELEMENTPARC constant rather than
						// a property-name literal.
						SetValue(ref _elementParc, value, ELEMENTPARC );
					}
					else
					{
						_elementParcId = null;
						ModifiedProperty["ElementParcId"] = null;
						OnPropertyChange(ELEMENTPARC, null);
								SetValue(ref _elementParc, value, ELEMENTPARC );
					}
				}
			}
		}
						/// <summary>
						/// An instance built without arguments gets an empty string as id.
						/// </summary>
						public CompteurMesure() : this("") {}
		
		public CompteurMesure(string id) : base(id) {}
		
		public CompteurMesure(ModelBase model) : base(model) {}
		
		/// <summary>
		/// Load this object from the model object
		/// </summary>
		/// <param name="modelBase">Model object</param>
		public override void Load(data.ModelBase modelBase) {
			// The base load runs first; the common fields are then assigned again from the model
			// below.
			base.Load(modelBase);
			
			// A model of any other type makes this cast throw InvalidCastException.
			var model = (ModelCompteurMesure)modelBase;
			
			// Linked objects are not loaded here: only their ids are copied, and each getter
			// fetches its object on first read when nothing is cached.
			_codeParc = model.CodeParc;
			//--
			_codeBarreExterne = model.CodeBarreExterne;
			//--
			_sensValeurRelevee = model.SensValeurRelevee;
			//--
			_suiviHistorique = model.SuiviHistorique;
			//--
			_valeurReelle = model.ValeurReelle;
			//--
			_borneMin = model.BorneMin;
			//--
			_borneMax = model.BorneMax;
			//--
			_valeurLue = model.ValeurLue;
			//--
			_limiteCompteur = model.LimiteCompteur;
			//--
			_dateHeureReleve = model.DateHeureReleve;
			//--
			_consigneProchainRelevage = model.ConsigneProchainRelevage;
			//--
			_note = model.Note;
			//--
			_lieu = model.Lieu;
			//--
			_uniteComptageMesureId = model.UniteComptageMesureId;
			//--
			_grandeurPhysiqueId = model.GrandeurPhysiqueId;
			//--
			_typeCompteurId = model.TypeCompteurId;
			//--
			_sousTypeCompteurId = model.SousTypeCompteurId;
			//--
			_derniereNatureReleveeId = model.DerniereNatureReleveeId;
			//--
			_elementParcId = model.ElementParcId;
			//--
			_dateCreation = model.DateCreation;
			// The common DomainObject fields are copied after the specific ones, still bypassing
			// SetValue.
			_dateModif = model.DateModif;
			_dateDerniereSynchro = model.DateDerniereSynchro;
			_id = model.Id;
			_libelle = model.Libelle;
			_userModifId = model.UserModifId;
			_userCreationId = model.UserCreationId;
			_actif = model.Actif;
			_uniqueId = model.UniqueId;
			
			// AfterLoad is called only once every field holds the model's value.
			AfterLoad(model);
		}
	}
}
