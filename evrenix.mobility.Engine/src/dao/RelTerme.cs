/*
 * Links a Terme to a CodeLibelle entity, holding each link as a stored id plus a cached object
 * that the getter fetches from DomainObjectFactory on first read. Load fills Shapetype and both
 * ids from a ModelRelTerme without change notifications. After loading, only the object setters
 * change an id, and they also record it in ModifiedProperty and raise a notification.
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
	public class RelTerme : DomainObject
		{
		private string _shapetype;

		// Variables de gestion des liaisons
		private string _termeId;

		/// <summary>
		/// Stays null until the Terme getter resolves _termeId; after that the cached object is
		/// returned without another factory call.
		/// </summary>
		private Terme _terme;
		private string _entiteId;
		private CodeLibelle _entite;

		public RelTerme() : this("")
			{}

		public RelTerme(string id) : base(id)
			{}

        public RelTerme(ModelBase model) : base(model)
        {
        }

		public string Shapetype
			{
			get { return _shapetype; }
			set { SetValue(ref _shapetype, value, "Shapetype"); }
			}

		public string TermeId
			{
			get { return _termeId; }
			}

		public Terme Terme
			{
			get {
				if (_terme == null && _termeId != null)
					{
					_terme = (Terme)DomainObjectFactory.GetObject(TERME, _termeId);
					}
				return _terme; }
			// The comparison reads the getter, so a set can first fetch the current Terme. The id
			// and the ModifiedProperty entry change, and 'TermeId' is raised, before SetValue
			// stores the object, so a listener reading Terme at that moment still sees the old
			// one; clearing raises 'Terme' instead.
			set { 	if (value != Terme)
						{               
						 if (value != null)
							 {
								_termeId = value.GetUniqueId();
								ModifiedProperty["TermeId"] = value.GetUniqueId();
								OnPropertyChange("TermeId", value.GetUniqueId());
								SetValue(ref _terme, value, "Terme");
							 }
						 else
							 {
							 _termeId = null;
							 ModifiedProperty["TermeId"] = null;
							 OnPropertyChange("Terme", null);
							 SetValue(ref _terme, value, "Terme");
							 }
						}
			}
			}

		public string EntiteId
			{
			get { return _entiteId; }
			}

		public CodeLibelle Entite
			{
			get {
				if (_entite == null && _entiteId != null)
					{
					_entite = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _entiteId);
					}
				return _entite; }
			// Same order as the Terme setter: 'EntiteId' is raised when a value is assigned, and
			// 'Entite' when the link is cleared.
			set { 	if (value != Entite)
						{               
						 if (value != null)
							 {
								_entiteId = value.GetUniqueId();
								ModifiedProperty["EntiteId"] = value.GetUniqueId();
								OnPropertyChange("EntiteId", value.GetUniqueId());
								SetValue(ref _entite, value, "Entite");
							 }
						 else
							 {
							 _entiteId = null;
							 ModifiedProperty["EntiteId"] = null;
							 OnPropertyChange("Entite", null);
							 SetValue(ref _entite, value, "Entite");
							 }
						}
			}
			}

		/// <summary>
		/// Writes fields directly, so neither SetValue nor OnPropertyChange runs for them; a model
		/// that is not a ModelRelTerme fails at the cast.
		/// </summary>
		public override void Load(ModelBase modelBase)
			{
			base.Load(modelBase);

			ModelRelTerme model = (ModelRelTerme)modelBase;

			_shapetype = model.Shapetype;
			_termeId = model.TermeId;
			_entiteId = model.EntiteId;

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
