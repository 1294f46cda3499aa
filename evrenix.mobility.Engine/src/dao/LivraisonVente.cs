/*
 * Represents a sales delivery record as a domain object. Plain values such as the number, dates
 * and amounts are changed through SetValue, which is given the property name. Each related object
 * (status, sub-status, currency, managing site and three people) is held twice: as a stored id and
 * as a cached object. The cached object is fetched from DomainObjectFactory the first time it is
 * read. Setters for related objects keep the id and the cache in step and record the id in
 * ModifiedProperty. Load fills the backing fields straight from a data.ModelLivraisonVente and
 * then calls AfterLoad.
 */
using System;

namespace dao
{

	/// <summary>
	/// Each reference is kept as a public read-only id property paired with a read-write object
	/// property, and only the object setter changes the id.
	/// </summary>
	public class LivraisonVente: DomainObject 
	{

		string _numero;
		string _referenceBL;
		DateTime _dateLivraison;
		string _note;
		/// <summary>
		/// _statutId is the stored key and _statut is only a cache of the object it points to; Load
		/// fills the key and leaves the cache untouched.
		/// </summary>
		private string _statutId;
		private Statut _statut;
		private string _sousStatutId;
		private SousStatut _sousStatut;
		bool _retour;
		string _refExterne;
		DateTime _dateTransfert;
		private string _deviseId;
		private Devise _devise;
		private string _siteGestionnaireId;
		private Etablissement _siteGestionnaire;
		decimal _montant;
		decimal _montantDevise;
		decimal _tauxDevise;
		private string _lIVVVALIDEE_QuiId;
		private Personne _lIVVVALIDEE_Qui;
		DateTime? _lIVVVALIDEE_Quand;
		private string _lIVVCREEE_QuiId;
		private Personne _lIVVCREEE_Qui;
		DateTime? _lIVVCREEE_Quand;
		private string _lIVVSOLDM_QuiId;
		private Personne _lIVVSOLDM_Qui;
		DateTime? _lIVVSOLDM_Quand;



		/// <summary>
		/// Chains to the id constructor with an empty string, so an object built without arguments
		/// still goes through base(id).
		/// </summary>
		public LivraisonVente()
			: this("")
		{
		}

		
	public LivraisonVente(string id)
		:base(id)
		{

		}
	
	public LivraisonVente(data.ModelBase model):base(model)
		{

		}

		
	public string Numero
		{
		get
			{
			return _numero;
		}
		set
			{
			// Each scalar setter passes its own property name to SetValue; keep that string in
			// step if a property is renamed.
			SetValue <string> (ref _numero , value, "Numero");
		}
	}
		
	public string ReferenceBL
		{
		get
			{
			return _referenceBL;
		}
		set
			{
			SetValue <string> (ref  _referenceBL, value,"ReferenceBL");
		}
	}
		
	public DateTime DateLivraison
		{
		get
			{
			return _dateLivraison;
		}
		set
			{
			SetValue <DateTime> ( ref _dateLivraison, value, "DateLivraison");
		}
	}
		
	public string Note
		{
		get
			{
			return _note;
		}
		set
			{
			SetValue <string> ( ref _note, value,"Note");
		}
	}
	/// <summary>
	///  Attribut _statutid denomée String StatutId
	/// </summary>
		
	public string StatutId
	{
		// There is no setter; assign Statut instead so that _statutId and _statut never disagree.
		get { return _statutId; }

	}
	public Statut Statut
	{
		get
		{

			// A lookup happens only when the cache is empty and an id exists; a null id returns
			// null with no lookup, and a null result from the factory leaves the cache empty, so
			// the next read tries again.
			if (_statut == null && _statutId != null)
			{
					_statut = (Statut)DomainObjectFactory.GetObject(STATUT, _statutId);
			}

			return this._statut;
		}
		set
		{
			// Compares against the getter, which may first load the current object from the
			// factory; assigning the value already held does nothing.
			if (value != this.Statut) {
				if (value != null) {
					_statutId = value.GetUniqueId();
					// ModifiedProperty and the first change notification both use the "StatutId"
					// key with the new id, and only then does SetValue update the cached object
					// under the STATUT name.
					ModifiedProperty["StatutId"] = value.GetUniqueId();
					OnPropertyChange ("StatutId", value.GetUniqueId());
					SetValue <Statut>(ref _statut, value, STATUT);
				} else {
					_statutId = null;
					ModifiedProperty["StatutId"] = null;
					// When clearing, the notification is raised under STATUT with null, not under
					// "StatutId", although ModifiedProperty still receives a null "StatutId"
					// entry.
					OnPropertyChange (STATUT, null);
					SetValue <Statut>(ref _statut, value, STATUT);
				}
			}
		}
	}

	/// <summary>
	///  Attribut _sousstatutid denomée String SousStatutId
	/// </summary>
	public string SousStatutId
	{
		get { return _sousStatutId; }

	}
	public SousStatut SousStatut
	{
		get
		{

			// Same lazy lookup as Statut, keyed by SOUSSTATUT and _sousStatutId.
			if (_sousStatut == null && _sousStatutId != null)
			{
					_sousStatut = (SousStatut)DomainObjectFactory.GetObject(SOUSSTATUT, _sousStatutId);
			}

			return this._sousStatut;
		}
		set
		{
			// Same set-or-clear sequence as Statut: set or clear the id, record it, notify, then
			// update the cache.
			if (value != this.SousStatut) {
				if (value != null) {
					_sousStatutId = value.GetUniqueId();
					ModifiedProperty["SousStatutId"] = value.GetUniqueId();
					OnPropertyChange ("SousStatutId", value.GetUniqueId());
					SetValue <SousStatut>(ref _sousStatut, value, SOUSSTATUT);
				} else {
					_sousStatutId = null;
					ModifiedProperty["SousStatutId"] = null;
					OnPropertyChange (SOUSSTATUT, null);
					SetValue <SousStatut>(ref _sousStatut, value, SOUSSTATUT);
				}
			}
		}
	}
		
	/// <summary>
	/// A plain flag whose setter does not touch the status fields.
	/// </summary>
	public bool Retour
		{
		get
			{
			return _retour;
		}
		set
			{
			SetValue <bool> ( ref _retour, value,"Retour");
		}
	}
		
	public string RefExterne
		{
		get
			{
			return _refExterne;
		}
		set
			{
			SetValue <string> ( ref  _refExterne, value, "RefExterne");
		}
	}
		
	public DateTime DateTransfert
		{
		get
			{
			return _dateTransfert;
		}
		set
			{
			SetValue <DateTime> ( ref _dateTransfert, value, "DateTransfert");
		}
	}
	/// <summary>
	///  Attribut _deviseid denomée String DeviseId
	/// </summary>
		
	public string DeviseId
	{
		get { return _deviseId; }

	}
	public Devise Devise
	{
		get
		{

			// The currency object is loaded on first read, like the other references.
			if (_devise == null && _deviseId != null)
			{
					_devise = (Devise)DomainObjectFactory.GetObject(DEVISE, _deviseId);
			}

			return this._devise;
		}
		set
		{
			// This setter only changes the currency reference; MontantDevise and TauxDevise are
			// not recalculated here.
			if (value != this.Devise) {
				if (value != null) {
					_deviseId = value.GetUniqueId();
					ModifiedProperty["DeviseId"] = value.GetUniqueId();
					OnPropertyChange ("DeviseId", value.GetUniqueId());
					SetValue <Devise>(ref _devise, value, DEVISE);
				} else {
					_deviseId = null;
					ModifiedProperty["DeviseId"] = null;
					OnPropertyChange (DEVISE, null);
					SetValue <Devise>(ref _devise, value, DEVISE);
				}
			}
		}
	}

	/// <summary>
	///  Attribut _siteGestionnaireid denomée String SiteGestionnaireId
	/// </summary>
	public string SiteGestionnaireId
	{
		get { return _siteGestionnaireId; }

	}
	public Etablissement SiteGestionnaire
	{
		get
		{

			// The factory is given the ETABLISSEMENT constant, but the setter below uses the
			// literal "SiteGestionnaire" as its property name.
			if (_siteGestionnaire == null && _siteGestionnaireId != null)
			{
					_siteGestionnaire = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _siteGestionnaireId);
			}

			return this._siteGestionnaire;
		}
		set
		{
			// Uses the same set-or-clear sequence as the other references, with string literals in
			// place of constants.
			if (value != SiteGestionnaire) {
				if (value != null) {
					_siteGestionnaireId = value.GetUniqueId();
					ModifiedProperty["SiteGestionnaireId"] = value.GetUniqueId();
					OnPropertyChange ("SiteGestionnaireId", value.GetUniqueId());
					SetValue <Etablissement>(ref _siteGestionnaire, value, "SiteGestionnaire");
				} else {
					_siteGestionnaireId = null;
					ModifiedProperty["SiteGestionnaireId"] = null;
					OnPropertyChange ("SiteGestionnaire", null);
					SetValue <Etablissement>(ref _siteGestionnaire, value, "SiteGestionnaire");
				}
			}
		}
	}
		
	/// <summary>
	/// Montant, MontantDevise and TauxDevise are stored separately; no setter computes one of them
	/// from the others.
	/// </summary>
	public decimal Montant
		{
		get
			{
			return _montant;
		}
		set
			{
			SetValue <decimal> ( ref  _montant, value, "Montant");
		}
	}
		
	public decimal MontantDevise
		{
		get
			{
			return _montantDevise;
		}
		set
			{
			SetValue <decimal> ( ref _montantDevise, value, "MontantDevise");
		}
	}
		
	public decimal TauxDevise
		{
		get
			{
			return _tauxDevise;
		}
		set
			{
			SetValue <decimal> ( ref _tauxDevise, value, "TauxDevise");
		}
	}

	/// <summary>
	///  Attribut _lIVVVALIDEE_QuiId denomée String LIVVVALIDEE_QuiId
	/// </summary>
	public string LIVVVALIDEE_QuiId
	{
		get { return _lIVVVALIDEE_QuiId; }

	}
	public Personne LIVVVALIDEE_Qui
	{
		get
		{

			// The three Personne references below share this lazy pattern, each with its own id
			// and cache, and all of them are looked up through PERSONNE.
			if (_lIVVVALIDEE_Qui == null && _lIVVVALIDEE_QuiId != null)
			{
					_lIVVVALIDEE_Qui = (Personne)DomainObjectFactory.GetObject(PERSONNE, _lIVVVALIDEE_QuiId);
			}

			return this._lIVVVALIDEE_Qui;
		}
		set
		{
			if (value != LIVVVALIDEE_Qui) {
				if (value != null) {
					_lIVVVALIDEE_QuiId = value.GetUniqueId();
					ModifiedProperty["LIVVVALIDEE_QuiId"] = value.GetUniqueId();
					OnPropertyChange ("LIVVVALIDEE_QuiId", value.GetUniqueId());
					SetValue <Personne>(ref _lIVVVALIDEE_Qui, value, "LIVVVALIDEE_Qui");
				} else {
					_lIVVVALIDEE_QuiId = null;
					ModifiedProperty["LIVVVALIDEE_QuiId"] = null;
					OnPropertyChange ("LIVVVALIDEE_Qui", null);
					SetValue <Personne>(ref  _lIVVVALIDEE_Qui, value, "LIVVVALIDEE_Qui");
				}
			}
		}
	}
		
	/// <summary>
	/// Nullable, unlike DateLivraison and DateTransfert, so it can hold no timestamp at all.
	/// </summary>
	public DateTime? LIVVVALIDEE_Quand
		{
		get
			{
			return _lIVVVALIDEE_Quand;
		}
		set
			{
			SetValue <DateTime?> ( ref _lIVVVALIDEE_Quand, value, "LIVVVALIDEE_Quand");
		}
	}

	/// <summary>
	///  Attribut _lIVVCREEE_QuiId denomée String LIVVCREEE_QuiId
	/// </summary>
	public string LIVVCREEE_QuiId
	{
		get { return _lIVVCREEE_QuiId; }

	}
	public Personne LIVVCREEE_Qui
	{
		get
		{

			if (_lIVVCREEE_Qui == null && _lIVVCREEE_QuiId != null)
			{
					_lIVVCREEE_Qui = (Personne)DomainObjectFactory.GetObject(PERSONNE, _lIVVCREEE_QuiId);
			}

			return this._lIVVCREEE_Qui;
		}
		set
		{
			// Reading LIVVCREEE_Qui here may trigger a factory lookup even when a null value is
			// being assigned.
			if (value != LIVVCREEE_Qui) {
				if (value != null) {
					_lIVVCREEE_QuiId = value.GetUniqueId();
					ModifiedProperty["LIVVCREEE_QuiId"] = value.GetUniqueId();
					OnPropertyChange ("LIVVCREEE_QuiId", value.GetUniqueId());
					SetValue <Personne>(ref _lIVVCREEE_Qui, value, "LIVVCREEE_Qui");
				} else {
					_lIVVCREEE_QuiId = null;
					ModifiedProperty["LIVVCREEE_QuiId"] = null;
					OnPropertyChange ("LIVVCREEE_Qui", null);
					SetValue <Personne>(ref _lIVVCREEE_Qui, value, "LIVVCREEE_Qui");
				}
			}
		}
	}
		
	public DateTime? LIVVCREEE_Quand
		{
		get
			{
			return _lIVVCREEE_Quand;
		}
		set
			{
			SetValue <DateTime?> (ref _lIVVCREEE_Quand, value, "LIVVCREEE_Quand");
		}
	}

	/// <summary>
	///  Attribut _lIVVSOLDM_QuiId denomée String LIVVSOLDM_QuiId
	/// </summary>
	public string LIVVSOLDM_QuiId
	{
		get { return _lIVVSOLDM_QuiId; }

	}
	public Personne LIVVSOLDM_Qui
	{
		get
		{

			if (_lIVVSOLDM_Qui == null && _lIVVSOLDM_QuiId != null)
			{
					_lIVVSOLDM_Qui = (Personne)DomainObjectFactory.GetObject(PERSONNE, _lIVVSOLDM_QuiId);
			}

			return this._lIVVSOLDM_Qui;
		}
		set
		{
			// Clearing sets the id to null and notifies under "LIVVSOLDM_Qui"; setting notifies
			// under "LIVVSOLDM_QuiId".
			if (value != LIVVSOLDM_Qui) {
				if (value != null) {
					_lIVVSOLDM_QuiId = value.GetUniqueId();
					ModifiedProperty["LIVVSOLDM_QuiId"] = value.GetUniqueId();
					OnPropertyChange ("LIVVSOLDM_QuiId", value.GetUniqueId());
					SetValue <Personne>(ref _lIVVSOLDM_Qui, value, "LIVVSOLDM_Qui");
				} else {
					_lIVVSOLDM_QuiId = null;
					ModifiedProperty["LIVVSOLDM_QuiId"] = null;
					OnPropertyChange ("LIVVSOLDM_Qui", null);
					SetValue <Personne>(ref _lIVVSOLDM_Qui, value, "LIVVSOLDM_Qui");
				}
			}
		}
	}
		
	public DateTime? LIVVSOLDM_Quand
		{
		get
			{
			return _lIVVSOLDM_Quand;
		}
		set
			{
			SetValue <DateTime?> (ref _lIVVSOLDM_Quand, value, "LIVVSOLDM_Quand");
		}
	}

	/// <summary>
	/// Writes backing fields directly, so loaded values pass through neither SetValue,
	/// ModifiedProperty nor OnPropertyChange. The cast throws InvalidCastException if the model is
	/// not a data.ModelLivraisonVente.
	/// </summary>
	public override void Load(data.ModelBase modelBase)
	{
		// The base load runs first; the inherited fields it may set are then assigned again from
		// the typed model below.
		base.Load(modelBase);
		data.ModelLivraisonVente modelLivraisonVente = ( data.ModelLivraisonVente ) modelBase; 
		this._numero = modelLivraisonVente.Numero;
		this._referenceBL = modelLivraisonVente.ReferenceBL;
		this._dateLivraison = modelLivraisonVente.DateLivraison;
		this._note = modelLivraisonVente.Note;
		// Only ids are copied; if a reference cache was filled before this Load, its getter keeps
		// returning that cached object, because the cache is not null.
		this._statutId = modelLivraisonVente.StatutId;
		this._sousStatutId = modelLivraisonVente.SousStatutId;
		this._retour = modelLivraisonVente.Retour;
		this._refExterne = modelLivraisonVente.RefExterne;
		this._dateTransfert = modelLivraisonVente.DateTransfert;
		this._deviseId = modelLivraisonVente.DeviseId;
		this._siteGestionnaireId = modelLivraisonVente.SiteGestionnaireId;
		this._montant = modelLivraisonVente.Montant;
		this._montantDevise = modelLivraisonVente.MontantDevise;
		this._tauxDevise = modelLivraisonVente.TauxDevise;
		this._lIVVVALIDEE_QuiId = modelLivraisonVente.LIVVVALIDEE_QuiId;
		this._lIVVVALIDEE_Quand = modelLivraisonVente.LIVVVALIDEE_Quand;
		this._lIVVCREEE_QuiId = modelLivraisonVente.LIVVCREEE_QuiId;
		this._lIVVCREEE_Quand = modelLivraisonVente.LIVVCREEE_Quand;
		this._lIVVSOLDM_QuiId = modelLivraisonVente.LIVVSOLDM_QuiId;
		this._lIVVSOLDM_Quand = modelLivraisonVente.LIVVSOLDM_Quand;
		// Inherited fields such as _id, _uniqueId, _actif and the creation and modification data
		// are also taken straight from the model.
		this._dateCreation = modelLivraisonVente.DateCreation;
		this._dateModif = modelLivraisonVente.DateModif;
		this._dateDerniereSynchro = modelLivraisonVente.DateDerniereSynchro;
		this._id = modelLivraisonVente.Id;
		this._libelle = modelLivraisonVente.Libelle;
		this._userModifId = modelLivraisonVente.UserModifId;
		this._userCreationId = modelLivraisonVente.UserCreationId;
		this._actif = modelLivraisonVente.Actif;
		this._uniqueId = modelLivraisonVente.UniqueId;

        // Called last, after every field has been assigned, so it sees the fully loaded state.
        AfterLoad(modelLivraisonVente);

	}
	}
}
