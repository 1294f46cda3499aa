/*
 * Task template with a note, an ordering number and a type reference to a CodeLibelle, kept as
 * TypeTacheId plus an object fetched from DomainObjectFactory when first read. Load takes the
 * values from a ModelTache; after that, only the TypeTache setter changes the id, since
 * TypeTacheId has no setter of its own.
 */
#region + Using Directives

using data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#endregion

namespace dao
	{
	/// <summary>
	/// Classe Metier 
	/// Dao et Business avec l'ensemble des methodes
	/// </summary>
	public class Tache : DomainObject
		{
		private string _note;

		// Variables de gestion des liaisons
		private string _typeTacheId;

		/// <summary>
		/// Null until the TypeTache getter runs with a non-null id; if the factory returns null,
		/// the next read tries again.
		/// </summary>
		private CodeLibelle _typeTache;
		private int _numeroOrdre;

		public Tache() : this("")
			{}

		public Tache(string id) : base(id)
			{}

        public Tache(ModelBase model) : base(model)
        {
        }

		public string Note
			{
			get { return _note; }
			set { SetValue(ref _note, value, "Note"); }
			}

		public string TypeTacheId
			{
			get { return _typeTacheId; }
			}

		public CodeLibelle TypeTache
			{
			get {
				if (_typeTache == null && _typeTacheId != null)
					{
					_typeTache = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeTacheId);
					}
				return _typeTache; }
			// Writes the new id to ModifiedProperty and announces 'TypeTacheId' before storing the
			// object; clearing announces 'TypeTache'.
			set { 	if (value != TypeTache)
						{               
						 if (value != null)
							 {
								_typeTacheId = value.GetUniqueId();
								ModifiedProperty["TypeTacheId"] = value.GetUniqueId();
								OnPropertyChange("TypeTacheId", value.GetUniqueId());
								SetValue(ref _typeTache, value, "TypeTache");
							 }
						 else
							 {
							 _typeTacheId = null;
							 ModifiedProperty["TypeTacheId"] = null;
							 OnPropertyChange("TypeTache", null);
							 SetValue(ref _typeTache, value, "TypeTache");
							 }
						}
			}
			}

		public int NumeroOrdre
			{
			get { return _numeroOrdre; }
			set { SetValue(ref _numeroOrdre, value, "NumeroOrdre"); }
			}

		/// <summary>
		/// Assigns NumeroOrdre and the other fields directly, without notification, before
		/// AfterLoad.
		/// </summary>
		public override void Load(ModelBase modelBase)
			{
			base.Load(modelBase);

			ModelTache model = (ModelTache)modelBase;

			_note = model.Note;
			_typeTacheId = model.TypeTacheId;
			_numeroOrdre = model.NumeroOrdre;

			_dateCreation = model.DateCreation;
			_dateModif = model.DateModif;
			_dateDerniereSynchro = model.DateDerniereSynchro;
			_id = model.Id;
			_libelle = model.Libelle;
			_userModifId = model.UserModifId;
			_userCreationId = model.UserCreationId;
			_actif = model.Actif;
			_uniqueId = model.UniqueId;
			AfterLoad(model);
			}
		}
	}
