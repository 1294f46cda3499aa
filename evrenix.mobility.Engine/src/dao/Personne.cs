/*
 * Represents a person record: identity, contact details, address, geolocation, password-error
 * counters, a photo and links to other domain objects. Load copies a ModelPersonne into the fields
 * without going through the setters, and AfterLoad then derives the label from NomComplet. Each
 * linked object is kept as an id string plus a cached object that its getter fetches from
 * DomainObjectFactory on first access. Its setter writes the id, records it in ModifiedProperty,
 * raises a change, and stores the object through SetValue. Couleur reads the person's planning
 * colour from the local SQLite store, and creates and saves a random one when no row exists.
 */
using data;
using System;
using Xamarin.Forms;
using System.Linq;
using static engine.Sync;
using ZenriVan;
using dao;
namespace dao {
    public class Personne : DomainObject {
        public const string ShapeKey = PERSONNE;

	/// <summary>
	/// Each linked object uses two fields: the id, filled by Load or by the object setter, and the
	/// object cache, which stays null until its getter resolves the id.
	/// </summary>
	string _code;
	string _nom;
	string _prenom;
	string _civiliteId;
	CodeLibelle _civilite;
	string _email;
	string _telephonePortable;
	string _telephoneBureau;
	string _telephoneDomicile;
	bool _utilisateur;
	bool _ressource;
	string _etablissementId;
	Etablissement _etablissement;
	string _magasinDefautId;
	Magasin _magasinDefaut;
	string _serviceEquipePreferentielId;
	CodeLibelle _serviceEquipePreferentiel;
	string _zoneAstreintePreferentielId;
	ZoneAstreinte _zoneAstreintePreferentiel;
	string _tauxHoraireId;
	TauxHoraire _tauxHoraire;
	string _profilId;
	CodeLibelle _profil;
	string _groupeUtilisateurId;
	CodeLibelle _groupeUtilisateur;
	string _articlePrestationId;
	Article _articlePrestation;
	string _fonctionCode;
	string _fonctionId;
	string _adresse1;
	string _adresse2;
	string _adresse3;
	string _codePostal;
	string _ville;
	decimal _latitude;
	decimal _longitude;
	int _qualiteGeocodage;
	int _nbErreurMDP;
	DateTime _dateErreurMDP;
	DateTime _dateChangementMDP;
	byte[] _photo;
	string _photoPath;
	CodeLibelle _fonction;
	Color? _couleur;
	/// <summary>
	/// Passes an empty string as the id to the base constructor.
	/// </summary>
	public Personne() : this("") {
	}

	public Personne(string id) : base(id) {
	}

	public Personne(ModelBase model) : base(model) {
	}

	public string Code {

		get {
			return _code;
		}
		set {
			this.SetValue(ref _code, value, "Code");
		}
	}
	public string Nom {

		get {
			return _nom;
		}
		set {
			this.SetValue(ref _nom, value, "Nom");
		}
	}
	public string Prenom {

		get {
			return _prenom;
		}
		set {
			this.SetValue(ref _prenom, value, "Prenom");
		}
	}
	/// <summary>
	/// Read-only; it changes only through Load or the Civilite setter, so the id and the cached
	/// object are changed together.
	/// </summary>
	public string CiviliteId {

		get {
			return _civiliteId;
		}
	}
	public CodeLibelle Civilite {
		get {
			// Fetches from the factory only when nothing is cached and an id exists. If the
			// factory returns null, the cache stays null and the next read asks again.
			if (_civilite == null && _civiliteId != null) {
				_civilite = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _civiliteId);
			}
			return _civilite;
		}
		set {
			// The comparison reads the getter, so it may resolve the current value first. A
			// non-null new value stores its unique id and records it as modified. A null value
			// clears the id and records null. In both branches SetValue stores the object last.
			if (value != Civilite && value != null) {
				_civiliteId = value.GetUniqueId();
				ModifiedProperty["CiviliteId"] = value.GetUniqueId();
				OnPropertyChange("CiviliteId", value.GetUniqueId());
				this.SetValue(ref _civilite, value, "Civilite");
			}
			else if (value != Civilite) { 
				_civiliteId = null;
				ModifiedProperty["CiviliteId"] = null;
				OnPropertyChange("Civilite", null);
				this.SetValue(ref _civilite, value, "Civilite");
			};
		}
	}
	public string Email {

		get {
			return _email;
		}
		set {
			this.SetValue(ref _email, value, "Email");
		}
	}
	public string TelephonePortable {

		get {
			return _telephonePortable;
		}
		set {
			this.SetValue(ref _telephonePortable, value, "TelephonePortable");
		}
	}
	public string TelephoneBureau {

		get {
			return _telephoneBureau;
		}
		set {
			this.SetValue(ref _telephoneBureau, value, "TelephoneBureau");
		}
	}
	public string TelephoneDomicile {

		get {
			return _telephoneDomicile;
		}
		set {
			this.SetValue(ref _telephoneDomicile, value, "TelephoneDomicile");
		}
	}
	public bool Utilisateur {

		get {
			return _utilisateur;
		}
		set {
			this.SetValue(ref _utilisateur, value, "Utilisateur");
		}
	}
	public bool Ressource {

		get {
			return _ressource;
		}
		set {
			// The property name given to SetValue is the RESSOURCE constant from the statically
			// imported Sync, not a string literal.
			this.SetValue(ref _ressource, value, RESSOURCE);
		}
	}
	public string EtablissementId {

		get {
			return _etablissementId;
		}
	}
	/// <summary>
	/// Same lazy-resolve and id-sync pattern as Civilite. Here the ETABLISSEMENT constant serves
	/// both as the factory key and as the property name passed to SetValue.
	/// </summary>
	public Etablissement Etablissement {
		get {
			if (_etablissement == null && _etablissementId != null) {
				_etablissement = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _etablissementId);
			}
			return _etablissement;
		}
		set {
			if (value != Etablissement && value != null) {
				_etablissementId = value.GetUniqueId();
				ModifiedProperty["EtablissementId"] = value.GetUniqueId();
				OnPropertyChange("EtablissementId", value.GetUniqueId());
				this.SetValue(ref _etablissement, value, ETABLISSEMENT);
			}
			else if (value != Etablissement) { 
				_etablissementId = null;
				ModifiedProperty["EtablissementId"] = null;
				OnPropertyChange(ETABLISSEMENT, null);
				this.SetValue(ref _etablissement, value, ETABLISSEMENT);
			};
		}
	}
	public string MagasinDefautId {

		get {
			return _magasinDefautId;
		}
	}
	/// <summary>
	/// Same pattern as Civilite; the object is resolved with the MAGASIN factory key.
	/// </summary>
	public Magasin MagasinDefaut {
		get {
			if (_magasinDefaut == null && _magasinDefautId != null) {
				_magasinDefaut = (Magasin)DomainObjectFactory.GetObject(MAGASIN, _magasinDefautId);
			}
			return _magasinDefaut;
		}
		set {
			if (value != MagasinDefaut && value != null) {
				_magasinDefautId = value.GetUniqueId();
				ModifiedProperty["MagasinDefautId"] = value.GetUniqueId();
				OnPropertyChange("MagasinDefautId", value.GetUniqueId());
				this.SetValue(ref _magasinDefaut, value, "MagasinDefaut");
			}
			else if (value != MagasinDefaut) { 
				_magasinDefautId = null;
				ModifiedProperty["MagasinDefautId"] = null;
				OnPropertyChange("MagasinDefaut", null);
				this.SetValue(ref _magasinDefaut, value, "MagasinDefaut");
			};
		}
	}
	public string ServiceEquipePreferentielId {

		get {
			return _serviceEquipePreferentielId;
		}
	}
	/// <summary>
	/// Same pattern as Civilite. ServiceEquipe and NomComplet read this getter, so reading either
	/// of them can trigger this lookup.
	/// </summary>
	public CodeLibelle ServiceEquipePreferentiel {
		get {
			if (_serviceEquipePreferentiel == null && _serviceEquipePreferentielId != null) {
				_serviceEquipePreferentiel = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _serviceEquipePreferentielId);
			}
			return _serviceEquipePreferentiel;
		}
		set {
			if (value != ServiceEquipePreferentiel && value != null) {
				_serviceEquipePreferentielId = value.GetUniqueId();
				ModifiedProperty["ServiceEquipePreferentielId"] = value.GetUniqueId();
				OnPropertyChange("ServiceEquipePreferentielId", value.GetUniqueId());
				this.SetValue(ref _serviceEquipePreferentiel, value, "ServiceEquipePreferentiel");
			}
			else if (value != ServiceEquipePreferentiel) { 
				_serviceEquipePreferentielId = null;
				ModifiedProperty["ServiceEquipePreferentielId"] = null;
				OnPropertyChange("ServiceEquipePreferentiel", null);
				this.SetValue(ref _serviceEquipePreferentiel, value, "ServiceEquipePreferentiel");
			};
		}
	}
	public string ZoneAstreintePreferentielId {

		get {
			return _zoneAstreintePreferentielId;
		}
	}
	/// <summary>
	/// Same pattern as Civilite, resolved with the ZONEASTREINTE factory key.
	/// </summary>
	public ZoneAstreinte ZoneAstreintePreferentiel {
		get {
			if (_zoneAstreintePreferentiel == null && _zoneAstreintePreferentielId != null) {
				_zoneAstreintePreferentiel = (ZoneAstreinte)DomainObjectFactory.GetObject(ZONEASTREINTE, _zoneAstreintePreferentielId);
			}
			return _zoneAstreintePreferentiel;
		}
		set {
			if (value != ZoneAstreintePreferentiel && value != null) {
				_zoneAstreintePreferentielId = value.GetUniqueId();
				ModifiedProperty["ZoneAstreintePreferentielId"] = value.GetUniqueId();
				OnPropertyChange("ZoneAstreintePreferentielId", value.GetUniqueId());
				this.SetValue(ref _zoneAstreintePreferentiel, value, "ZoneAstreintePreferentiel");
			}
			else if (value != ZoneAstreintePreferentiel) { 
				_zoneAstreintePreferentielId = null;
				ModifiedProperty["ZoneAstreintePreferentielId"] = null;
				OnPropertyChange("ZoneAstreintePreferentiel", null);
				this.SetValue(ref _zoneAstreintePreferentiel, value, "ZoneAstreintePreferentiel");
			};
		}
	}
	public string TauxHoraireId {

		get {
			return _tauxHoraireId;
		}
	}
	/// <summary>
	/// Same pattern as Etablissement, with TAUXHORAIRE as both factory key and property name.
	/// </summary>
	public TauxHoraire TauxHoraire {
		get {
			if (_tauxHoraire == null && _tauxHoraireId != null) {
				_tauxHoraire = (TauxHoraire)DomainObjectFactory.GetObject(TAUXHORAIRE, _tauxHoraireId);
			}
			return _tauxHoraire;
		}
		set {
			if (value != TauxHoraire && value != null) {
				_tauxHoraireId = value.GetUniqueId();
				ModifiedProperty["TauxHoraireId"] = value.GetUniqueId();
				OnPropertyChange("TauxHoraireId", value.GetUniqueId());
				this.SetValue(ref _tauxHoraire, value, TAUXHORAIRE);
			}
			else if (value != TauxHoraire) { 
				_tauxHoraireId = null;
				ModifiedProperty["TauxHoraireId"] = null;
				OnPropertyChange(TAUXHORAIRE, null);
				this.SetValue(ref _tauxHoraire, value, TAUXHORAIRE);
			};
		}
	}
	public string ProfilId {

		get {
			return _profilId;
		}
	}
	/// <summary>
	/// Same pattern as Civilite; Profil, GroupeUtilisateur, Civilite and ServiceEquipePreferentiel
	/// all resolve through the CODELIBELLE key.
	/// </summary>
	public CodeLibelle Profil {
		get {
			if (_profil == null && _profilId != null) {
				_profil = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _profilId);
			}
			return _profil;
		}
		set {
			if (value != Profil && value != null) {
				_profilId = value.GetUniqueId();
				ModifiedProperty["ProfilId"] = value.GetUniqueId();
				OnPropertyChange("ProfilId", value.GetUniqueId());
				this.SetValue(ref _profil, value, "Profil");
			}
			else if (value != Profil) { 
				_profilId = null;
				ModifiedProperty["ProfilId"] = null;
				OnPropertyChange("Profil", null);
				this.SetValue(ref _profil, value, "Profil");
			};
		}
	}
	public string GroupeUtilisateurId {

		get {
			return _groupeUtilisateurId;
		}
	}
	public CodeLibelle GroupeUtilisateur {
		get {
			if (_groupeUtilisateur == null && _groupeUtilisateurId != null) {
				_groupeUtilisateur = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _groupeUtilisateurId);
			}
			return _groupeUtilisateur;
		}
		set {
			if (value != GroupeUtilisateur && value != null) {
				_groupeUtilisateurId = value.GetUniqueId();
				ModifiedProperty["GroupeUtilisateurId"] = value.GetUniqueId();
				OnPropertyChange("GroupeUtilisateurId", value.GetUniqueId());
				this.SetValue(ref _groupeUtilisateur, value, "GroupeUtilisateur");
			}
			else if (value != GroupeUtilisateur) { 
				_groupeUtilisateurId = null;
				ModifiedProperty["GroupeUtilisateurId"] = null;
				OnPropertyChange("GroupeUtilisateur", null);
				this.SetValue(ref _groupeUtilisateur, value, "GroupeUtilisateur");
			};
		}
	}
	public string ArticlePrestationId {

		get {
			return _articlePrestationId;
		}
	}
	/// <summary>
	/// Same pattern as Civilite, resolved with the ARTICLE factory key.
	/// </summary>
	public Article ArticlePrestation {
		get {
			if (_articlePrestation == null && _articlePrestationId != null) {
				_articlePrestation = (Article)DomainObjectFactory.GetObject(ARTICLE, _articlePrestationId);
			}
			return _articlePrestation;
		}
		set {
			if (value != ArticlePrestation && value != null) {
				_articlePrestationId = value.GetUniqueId();
				ModifiedProperty["ArticlePrestationId"] = value.GetUniqueId();
				OnPropertyChange("ArticlePrestationId", value.GetUniqueId());
				this.SetValue(ref _articlePrestation, value, "ArticlePrestation");
			}
			else if (value != ArticlePrestation) { 
				_articlePrestationId = null;
				ModifiedProperty["ArticlePrestationId"] = null;
				OnPropertyChange("ArticlePrestation", null);
				this.SetValue(ref _articlePrestation, value, "ArticlePrestation");
			};
		}
	}
	public string FonctionCode {

		get {
			return _fonctionCode;
		}
		set {
			this.SetValue(ref _fonctionCode, value, "FonctionCode");
		}
	}
	/// <summary>
	/// Unlike the other ids, this one has a plain setter. Fonction fetches from it only while
	/// _fonction is still null, so once the object is cached, later changes to this id do not
	/// change what Fonction returns.
	/// </summary>
	public string FonctionId {

		get {
			return _fonctionId;
		}
		set {
			this.SetValue(ref _fonctionId, value, "FonctionId");
		}
	}
	public string Adresse1 {

		get {
			return _adresse1;
		}
		set {
			this.SetValue(ref _adresse1, value, "Adresse1");
		}
	}
	public string Adresse2 {

		get {
			return _adresse2;
		}
		set {
			this.SetValue(ref _adresse2, value, "Adresse2");
		}
	}
	public string Adresse3 {

		get {
			return _adresse3;
		}
		set {
			this.SetValue(ref _adresse3, value, "Adresse3");
		}
	}
	public string CodePostal {

		get {
			return _codePostal;
		}
		set {
			this.SetValue(ref _codePostal, value, "CodePostal");
		}
	}
	public string Ville {

		get {
			return _ville;
		}
		set {
			this.SetValue(ref _ville, value, "Ville");
		}
	}
	public decimal Latitude {

		get {
			return _latitude;
		}
		set {
			this.SetValue(ref _latitude, value, "Latitude");
		}
	}
	public decimal Longitude {

		get {
			return _longitude;
		}
		set {
			this.SetValue(ref _longitude, value, "Longitude");
		}
	}
	public int QualiteGeocodage {

		get {
			return _qualiteGeocodage;
		}
		set {
			this.SetValue(ref _qualiteGeocodage, value, "QualiteGeocodage");
		}
	}
	public int NbErreurMDP {

		get {
			return _nbErreurMDP;
		}
		set {
			this.SetValue(ref _nbErreurMDP, value, "NbErreurMDP");
		}
	}
	public DateTime DateErreurMDP {

		get {
			return _dateErreurMDP;
		}
		set {
			this.SetValue(ref _dateErreurMDP, value, "DateErreurMDP");
		}
	}
	public DateTime DateChangementMDP {

		get {
			return _dateChangementMDP;
		}
		set {
			this.SetValue(ref _dateChangementMDP, value, "DateChangementMDP");
		}
	}
	public byte[] Photo {

		get {
			return _photo;
		}
		set {
			this.SetValue(ref _photo, value, "Photo");
		}
	}
	public string PhotoPath {

		get {
			return _photoPath;
		}
		set {
			this.SetValue(ref _photoPath, value, "PhotoPath");
		}
	}
    /// <summary>
    /// The cast throws if the model is not a ModelPersonne. Fields are assigned directly, so no
    /// change events fire and ModifiedProperty is not touched. Object caches such as _civilite are
    /// not cleared here.
    /// </summary>
    public override void Load(ModelBase modelBase)
    {			
		base.Load(modelBase);					
	   ModelPersonne model = (ModelPersonne)modelBase;
		_code = model.Code;
		_nom = model.Nom;
		_prenom = model.Prenom;
		_civiliteId = model.CiviliteId;
		_email = model.Email;
		_telephonePortable = model.TelephonePortable;
		_telephoneBureau = model.TelephoneBureau;
		_telephoneDomicile = model.TelephoneDomicile;
		_utilisateur = model.Utilisateur;
		_ressource = model.Ressource;
		_etablissementId = model.EtablissementId;
		_magasinDefautId = model.MagasinDefautId;
		_serviceEquipePreferentielId = model.ServiceEquipePreferentielId;
		_zoneAstreintePreferentielId = model.ZoneAstreintePreferentielId;
		_tauxHoraireId = model.TauxHoraireId;
		_profilId = model.ProfilId;
		_groupeUtilisateurId = model.GroupeUtilisateurId;
		_articlePrestationId = model.ArticlePrestationId;
		_fonctionCode = model.FonctionCode;
		_fonctionId = model.FonctionId;
		_adresse1 = model.Adresse1;
		_adresse2 = model.Adresse2;
		_adresse3 = model.Adresse3;
		_codePostal = model.CodePostal;
		_ville = model.Ville;
		_latitude = model.Latitude;
		_longitude = model.Longitude;
		_qualiteGeocodage = model.QualiteGeocodage;
		_nbErreurMDP = model.NbErreurMDP;
		_dateErreurMDP = model.DateErreurMDP;
		_dateChangementMDP = model.DateChangementMDP;
		_photo = model.Photo;
		_photoPath = model.PhotoPath;
		// The common fields are assigned again from the model after base.Load, so the values read
		// here are what the object ends up with.
		_dateCreation = model.DateCreation;
		_dateModif = model.DateModif;
		_dateDerniereSynchro = model.DateDerniereSynchro;
		_id = model.Id;
		_libelle = model.Libelle;
		_userModifId = model.UserModifId;
		_userCreationId = model.UserCreationId;
		_actif = model.Actif;
		_uniqueId = model.UniqueId;
		// Must run last: AfterLoad builds the label from Nom, Prenom and the service fields
		// assigned above.
		AfterLoad(model);
    }

	/// <summary>
	/// The service label is used only for an object that is not ToCreate and is a service team.
	/// ServiceEquipe is true only when the service code equals a non-null Prenom, so the service is
	/// non-null on that branch. Otherwise the result is "Prenom Nom" with the leading space
	/// trimmed. For example, Prenom null and Nom "Durand" gives " Durand", which becomes "Durand".
	/// </summary>
	public string NomComplet => !ToCreate && ServiceEquipe ? ServiceEquipePreferentiel.Libelle : $"{Prenom} {Nom}".TrimStart();

	public string NomEtInitialePrenom {
		get {
			// A null or empty Prenom is used unchanged. For example, Nom "Martin" with Prenom
			// "Alice" gives "Martin A", and with Prenom null it gives "Martin " with a trailing
			// space.
			var initialePrenom = Prenom;
			if(!string.IsNullOrEmpty(Prenom))
				initialePrenom = Prenom.Substring(0, 1);
			
			return $"{Nom} {initialePrenom}";
		}
	}

	public bool ServiceEquipe
	{
		get
		{
			// Without this check, a missing service (null code) and a null Prenom would compare
			// equal and report true. This early return turns that case into false.
			if(ServiceEquipePreferentiel?.Code == null && Prenom == null)
			{
				return false;
			}
			// True when the service code matches Prenom exactly. For example, code "SAV" with
			// Prenom "SAV" gives true, and code "SAV" with Prenom "Paul" gives false.
			return ServiceEquipePreferentiel?.Code == Prenom;
		}
	}

	public CodeLibelle Fonction {
		get {
			// Read-only. It is resolved lazily from _fonctionId through the CODELIBELLE key, and
			// nothing in this class writes _fonction apart from this getter.
			if (_fonction == null && _fonctionId != null) {
				_fonction = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _fonctionId);
			}
			return _fonction;
		}
	}

	public Color? Couleur {
		get {

			// The colour is looked up only while nothing is cached. Once a value is parsed, later
			// reads return it without querying again.
			if(_couleur is null)
			{
				// Single quotes in Id are doubled so that the id stays inside the SQL string
				// literal. The lookup matches rows whose Libelle is this person's Id and whose
				// colour type is the fixed resource-planning type.
				var ret = core.AbstractSQLOfflineDataManager.Instance.ToolBox.QueryRows(COULEURPLANNING, $"SELECT * FROM SQLiteModelCouleurPlanning " +
					$"WHERE Libelle = '{Id?.Replace("'", "''")}' AND TypeCouleurId = 'TYPE-CLR-PLANNING#RESSOURCE'")
						.FirstOrDefault() as CouleurPlanning;

				// When a row exists but its Couleur is null or empty, neither branch runs.
				// _couleur stays null, the getter returns null, and the query runs again on the
				// next read.
				if(ret != null && !string.IsNullOrEmpty(ret.Couleur))
				{
					_couleur = Color.FromHex(ret.Couleur);
				}
				else if(ret == null)
				{
					// No row exists yet, so a new one is created and saved for the current user's
					// establishment. The next read on another instance then finds it instead of
					// generating a new colour.
					var couleurPlanning = DomainObjectFactory.NewObject<CouleurPlanning>();
					couleurPlanning.Site = engine.Sync.Engine.CurrentUser.Etablissement;
					couleurPlanning.Libelle = Id;
					couleurPlanning.Couleur = GenerateRandomColor();
					couleurPlanning.TypeCouleur = CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COULEUR_PLANNING.Code, Referentiel.CodeLibelles.TypeCouleurPlanning.CodeRessource);
					couleurPlanning.Save();
					
					_couleur = Color.FromHex(couleurPlanning.Couleur);
				}
			}

			return _couleur;
		}
	}

	public string Telephone
	{
		get
		{
			// Numbers are picked in order: mobile, then office, then home. The home number is used
			// only for a person who is not a Ressource, and it may itself be null or empty.
			if(!string.IsNullOrEmpty(TelephonePortable))
			{
				return TelephonePortable;
			}
			else if(!string.IsNullOrEmpty(TelephoneBureau))
			{
				return TelephoneBureau;
			}
			else if(!Ressource)
			{
				return TelephoneDomicile;
			}
			else
			{
				// A Ressource with no mobile or office number gets an empty string, never its home
				// number.
				return "";
			}
		}
	}
	private string GenerateRandomColor()
	{
		var rand = new Random();
		string randomColor = string.Empty;
		do
		{
			// Next(0x1000000) returns 0 to 0xFFFFFF, which is formatted as '#' plus six uppercase
			// hex digits. For example, 255 gives "#0000FF". The loop redraws whenever the result
			// is black.
			randomColor  = string.Format("#{0:X6}", rand.Next(0x1000000));
		}
		while(randomColor == "#000000");

		return randomColor;
		
	}
	/// <summary>
	/// Overrides the base hook to set the label directly to NomComplet. This reads ToCreate and may
	/// resolve ServiceEquipePreferentiel through the factory while loading.
	/// </summary>
	public override void AfterLoad(ModelBase model) {
		_libelle = NomComplet;
	}
}
}
