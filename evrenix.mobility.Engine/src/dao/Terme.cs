/*
 * Term entity holding two notes, a decimal value, a read-only flag and a link to an Etablissement
 * site. The site is stored as SiteId plus a cached object fetched from DomainObjectFactory on
 * first read. Load fills the fields from a ModelTerme; RelTerme resolves Terme objects from its
 * own TermeId in the same lazy way.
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
	public class Terme : DomainObject
		{
		private string _note1;
		private string _note2;
		private decimal _valeur1;
		private bool _lectureSeule;

		// Variables de gestion des liaisons
		private string _siteId;

		/// <summary>
		/// Cache for the site; the Site getter fills it only when it is null and SiteId is set.
		/// </summary>
		private Etablissement _site;

		public Terme() : this("")
			{}

		public Terme(string id) : base(id)
			{}

        public Terme(ModelBase model) : base(model)
        {
        }

		public string Note1
			{
			get { return _note1; }
			set { SetValue(ref _note1, value, "Note1"); }
			}

		public string Note2
			{
			get { return _note2; }
			set { SetValue(ref _note2, value, "Note2"); }
			}

		public decimal Valeur1
			{
			get { return _valeur1; }
			set { SetValue(ref _valeur1, value, "Valeur1"); }
			}

		public bool LectureSeule
			{
			get { return _lectureSeule; }
			set { SetValue(ref _lectureSeule, value, "LectureSeule"); }
			}

		public string SiteId
			{
			get { return _siteId; }
			}

		public Etablissement Site
			{
			get {
				if (_site == null && _siteId != null)
					{
					_site = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _siteId);
					}
				return _site; }
			// Assigning a site sets SiteId to its unique id, records it in ModifiedProperty and
			// notifies 'SiteId' before storing the object; assigning null clears SiteId and
			// notifies 'Site'.
			set { 	if (value != Site)
						{               
						 if (value != null)
							 {
								_siteId = value.GetUniqueId();
								ModifiedProperty["SiteId"] = value.GetUniqueId();
								OnPropertyChange("SiteId", value.GetUniqueId());
								SetValue(ref _site, value, "Site");
							 }
						 else
							 {
							 _siteId = null;
							 ModifiedProperty["SiteId"] = null;
							 OnPropertyChange("Site", null);
							 SetValue(ref _site, value, "Site");
							 }
						}
			}
			}

		/// <summary>
		/// LectureSeule and Valeur1 are copied without SetValue, so loading raises no change events
		/// for them.
		/// </summary>
		public override void Load(ModelBase modelBase)
			{
			base.Load(modelBase);

			ModelTerme model = (ModelTerme)modelBase;

			_note1 = model.Note1;
			_note2 = model.Note2;
			_valeur1 = model.Valeur1;
			_lectureSeule = model.LectureSeule;
			_siteId = model.SiteId;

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
