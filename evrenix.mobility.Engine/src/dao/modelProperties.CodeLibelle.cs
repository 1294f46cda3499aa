/*
 * Represents a coded label entry with display colours, an order number, an external reference and
 * an optional parent entry of the same type. The parent is held as an id plus a cached object. The
 * getter fetches the object from DomainObjectFactory under the CODELIBELLE key on first read, and
 * the setter keeps the id, its ModifiedProperty entry and the cached object together. Load copies
 * every field from a ModelCodeLibelle and ends with AfterLoad.
 */
using System;
using System.Linq;
using evrenix.mobility;
using data;
using tools;

namespace dao {
	//
	// Class: CodeLibelle
	//
	public class CodeLibelle : DomainObject {
		/// <summary>
		/// This is the same key the Parent getter passes to DomainObjectFactory.
		/// </summary>
		public const string ShapeKey = CODELIBELLE;
		private string _code;
		///<summary>
		///Code
		///</summary>
		public string Code {
			get {
				return _code;
			}
			set {
				SetValue<string>(ref _code, value, "Code");
			}
		}
		
		private int _numeroOrdre;
		///<summary>
		///Numero d'ordre
		///</summary>
		public int NumeroOrdre {
			get {
				return _numeroOrdre;
			}
			set {
				SetValue<int>(ref _numeroOrdre, value, "NumeroOrdre");
			}
		}
		
		private string _couleurFond;
		///<summary>
		///Code couleur fond
		///</summary>
		public string CouleurFond {
			get {
				return _couleurFond;
			}
			set {
				SetValue<string>(ref _couleurFond, value, "CouleurFond");
			}
		}
		
		private string _couleurTexte;
		///<summary>
		///Code couleur texte
		///</summary>
		public string CouleurTexte {
			get {
				return _couleurTexte;
			}
			set {
				SetValue<string>(ref _couleurTexte, value, "CouleurTexte");
			}
		}
		
		private string _refExterne;
		///<summary>
		///Référence externe
		///</summary>
		public string RefExterne {
			get {
				return _refExterne;
			}
			set {
				SetValue<string>(ref _refExterne, value, "RefExterne");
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
		
		private string _parentId;
		///<summary>
		///Identifiant du parent
		///</summary>}
		public string ParentId
		{
			// Read-only: the id changes only through the Parent setter or Load.
			get {
				return _parentId;
			}
		}
		
		private CodeLibelle _parent;
		///<summary>
		///Parent
		///</summary>}
		public CodeLibelle Parent
		{
			get {
				// The lookup happens only while nothing is cached, and later reads return the
				// cached object. With a null id the getter returns null without any lookup.
				if (_parent == null && _parentId != null) {
					_parent = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _parentId);
				}
				return _parent;
			}
			set {
				// The comparison goes through the getter, so setting a parent can first trigger
				// the factory lookup of the current one. Assigning the same reference does
				// nothing.
				if (value != Parent) {
					if (value != null)
					{
						// The id comes from the new parent's GetUniqueId and is recorded in
						// ModifiedProperty under "ParentId" before SetValue stores the object.
						_parentId = value.GetUniqueId();
						ModifiedProperty["ParentId"] = value.GetUniqueId();
						OnPropertyChange("ParentId", value.GetUniqueId());
						SetValue(ref _parent, value, "Parent" );
					}
					else
					{
						// Clearing the parent nulls both the id and its ModifiedProperty entry, so
						// later reads of Parent make no lookup.
						_parentId = null;
						ModifiedProperty["ParentId"] = null;
						OnPropertyChange("Parent", null);
								SetValue(ref _parent, value, "Parent" );
					}
				}
			}
		}
		
		private string _classeId;
		///<summary>
		///Identifiant du type
		///</summary>
		public string ClasseId {
			get {
				return _classeId;
			}
			set {
				SetValue<string>(ref _classeId, value, "ClasseId");
			}
		}
		
		private string _classe;
		///<summary>
		///Type
		///</summary>
		public string Classe {
			get {
				return _classe;
			}
			set {
				SetValue<string>(ref _classe, value, "Classe");
			}
		}
		
		private EvrenixVisibility _evrenixVisibilityCondition;
		///<summary>
		///Visibilité Evrenix
		///</summary>
		public EvrenixVisibility EvrenixVisibilityCondition {
			get {
				return _evrenixVisibilityCondition;
			}
			set {
				SetValue<EvrenixVisibility>(ref _evrenixVisibilityCondition, value, "EvrenixVisibilityCondition");
			}
		}
						/// <summary>
						/// Code and Libelle go through their property setters here, unlike Load,
						/// which writes fields directly.
						/// </summary>
						public CodeLibelle(string id, string code, string libelle) : base(id) {
			Code = code;
			Libelle = libelle;
		}
		public CodeLibelle() : this("") {}
		
		public CodeLibelle(string id) : base(id) {}
		
		public CodeLibelle(ModelBase model) : base(model) {}
		
		/// <summary>
		/// Load this object from the model object
		/// </summary>
		/// <param name="modelBase">Model object</param>
		public override void Load(data.ModelBase modelBase) {
			base.Load(modelBase);
			
			// This throws InvalidCastException if the model is not a ModelCodeLibelle.
			var model = (ModelCodeLibelle)modelBase;
			
			// Only the parent id is loaded; when no parent object is cached, the Parent getter
			// fetches it on first read.
			_code = model.Code;
			//--
			_numeroOrdre = model.NumeroOrdre;
			//--
			_couleurFond = model.CouleurFond;
			//--
			_couleurTexte = model.CouleurTexte;
			//--
			_refExterne = model.RefExterne;
			//--
			_note = model.Note;
			//--
			_parentId = model.ParentId;
			//--
			_classeId = model.ClasseId;
			//--
			_classe = model.Classe;
			//--
			_evrenixVisibilityCondition = model.EvrenixVisibilityCondition;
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
			
			// AfterLoad runs after every field, specific and common, has been assigned.
			AfterLoad(model);
		}
	}
}
