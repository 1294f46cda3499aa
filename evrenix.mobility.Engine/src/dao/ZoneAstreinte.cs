/*
 * On-call zone with a note, a link to an Etablissement site and a list of LigneDepense entries
 * exposed as Pointages. The site is kept as SiteId plus an object fetched from DomainObjectFactory
 * when first read. Load sets the note and SiteId from a ModelZoneAstreinte and leaves the list
 * untouched.
 */
#region + Using Directives

using data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

#endregion

namespace dao
{
	/// <summary>
	/// Classe Metier 
	/// Dao et Business avec l'ensemble des methodes
	/// </summary>
	public class ZoneAstreinte : DomainObject
    {
        private string _note;

        // Variables de gestion des liaisons

        private string _siteId;

		private Etablissement _site;

        /// <summary>
        /// Created empty with the object and never replaced in this class; Pointages hands out this
        /// same instance, so callers add or remove entries directly, without SetValue or
        /// ModifiedProperty.
        /// </summary>
        private List<LigneDepense> _pointage = new List<LigneDepense>();

        public ZoneAstreinte() : this("")
			{}

		public ZoneAstreinte(string id) : base(id)
			{}

        public ZoneAstreinte(ModelBase model) : base(model)
        {
        }

		public string Note
			{
			get { return _note; }
			set { SetValue(ref _note, value, "Note"); }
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
			// Same order as the other link setters: the id, the ModifiedProperty entry and the
			// 'SiteId' notice come first and the object last; null clears SiteId and notifies
			// 'Site'.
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

        public override void Load(ModelBase modelBase)
			{
			base.Load(modelBase);

			ModelZoneAstreinte model = (ModelZoneAstreinte)modelBase;

			_note = model.Note;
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

        public List<LigneDepense> Pointages => _pointage;
    }
	}
