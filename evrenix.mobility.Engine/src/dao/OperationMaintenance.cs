/*
 * Holds one maintenance operation as a change-tracked domain object: plain values such as cost,
 * dates, flags and descriptions, plus links to other domain objects such as establishments, a
 * contract, a person, several code-label entries and a parent operation of the same type. Each
 * plain value is written through the base class SetValue with its property name. Each link keeps a
 * string id beside a cached object, and the getter fetches that object from DomainObjectFactory
 * only on first read. Link setters update the id, record it in ModifiedProperty and raise
 * OnPropertyChange before storing the object. Load fills every field straight from a data-layer
 * model, bypassing these setters, and ends by calling AfterLoad.
 */
using System;

namespace dao {

/// <summary>
/// Relies on members it does not declare (SetValue, ModifiedProperty, OnPropertyChange, AfterLoad
/// and the type keys passed to the factory), so this class only holds the values while the change
/// bookkeeping goes through DomainObject.
/// </summary>
public class OperationMaintenance : DomainObject {
  /// <summary>
  /// Backing fields for the plain values; Load writes them directly and the property setters write
  /// them only through SetValue.
  /// </summary>
  private bool _arretNecessaire;
  private string _code;
  private string _codeParc;
  private decimal _coutPrevu;
  private DateTime _dateDeBase;
  private DateTime _dateDerniereReal;
  private bool _declenchement;
  private bool _recalage;
  private string _descriptifCompteRendu;
  private string _descriptifDemande;
  private decimal _dureeArret;
  private bool _qrCodeObligatoire;
  private int _numeroOrdre;

    /// <summary>
    /// Chains to the id constructor with an empty string, so a new operation goes through the same
    /// base initialisation as one built from an id.
    /// </summary>
    public OperationMaintenance() : this("") { }
    public OperationMaintenance(string id) : base(id) { }
    /// <summary>
    /// Passes the data model to the base constructor; within this class, the fields below are
    /// filled from a model only in Load.
    /// </summary>
    public OperationMaintenance(global::data.ModelBase model) : base(model) {}
    /// <summary>
    /// Each plain property has the same shape: the getter returns the field and the setter hands
    /// the field by reference to SetValue with the property name as a string, so renaming a
    /// property means changing that string as well.
    /// </summary>
    public bool ArretNecessaire {
        get { return _arretNecessaire; }
        set { SetValue(ref _arretNecessaire, value, "ArretNecessaire"); }
    }
    public string Code {
        get { return _code; }
        set { SetValue(ref _code, value, "Code"); }
    }
    public string CodeParc {
        get { return _codeParc; }
        set { SetValue(ref _codeParc, value, "CodeParc"); }
    }
    public decimal CoutPrevu {
        get { return _coutPrevu; }
        set { SetValue(ref _coutPrevu, value, "CoutPrevu"); }
    }
    public DateTime DateDeBase {
        get { return _dateDeBase; }
        set { SetValue(ref _dateDeBase, value, "DateDeBase"); }
    }
    public DateTime DateDerniereReal {
        get { return _dateDerniereReal; }
        set { SetValue(ref _dateDerniereReal, value, "DateDerniereReal"); }
    }
    public bool Declenchement {
        get { return _declenchement; }
        set { SetValue(ref _declenchement, value, "Declenchement"); }
    }
    public bool Recalage {
        get { return _recalage; }
        set { SetValue(ref _recalage, value, "Recalage"); }
    }
    public string DescriptifCompteRendu {
        get { return _descriptifCompteRendu; }
        set { SetValue(ref _descriptifCompteRendu, value, "DescriptifCompteRendu"); }
    }
    public string DescriptifDemande {
        get { return _descriptifDemande; }
        set { SetValue(ref _descriptifDemande, value, "DescriptifDemande"); }
    }
    public decimal DureeArret {
        get { return _dureeArret; }
        set { SetValue(ref _dureeArret, value, "DureeArret"); }
    }
    public bool QrCodeObligatoire {
        get { return _qrCodeObligatoire; }
        set { SetValue(ref _qrCodeObligatoire, value, "QrCodeObligatoire"); }
    }
    public int NumeroOrdre {
        get { return _numeroOrdre; }
        set { SetValue(ref _numeroOrdre, value, "NumeroOrdre"); }
    }
	/// <summary>
	/// Every link below uses this pair: the id is the stored reference and the object is a cache of
	/// it. After Load only the id is set, and the object stays null until the getter is first read.
	/// </summary>
	private string _adresseId;
	private Etablissement _adresse;
	/// <summary>
	/// Read-only from outside; the id changes only through the Adresse setter or Load.
	/// </summary>
	public string AdresseId {
		get { return _adresseId; }
		}
	public  Etablissement Adresse
	{
		get {
			// Fetches only when nothing is cached and an id is present, so a null id yields null
			// with no lookup. If the lookup yields null, nothing is cached and every later read
			// repeats it; the cast throws if the factory returns an object of another type.
			if (_adresse == null && _adresseId != null)
				_adresse = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _adresseId);
			return _adresse;			
		}
		set
		{
			// Compares against the getter rather than the field, so a stored id with no cached
			// object is resolved first; assigning the object already held does nothing, not even a
			// notification.
			if (value != Adresse)
			{
				if (value != null)
				{
					// The id is stored before SetValue stores the object, so AdresseId already
					// returns the new id when SetValue runs. Example: an establishment whose
					// GetUniqueId gives "E1" leaves AdresseId as "E1",
					// ModifiedProperty["AdresseId"] as "E1", and a change raised under "AdresseId"
					// with "E1".
					_adresseId = value.GetUniqueId();
					ModifiedProperty["AdresseId"] = value.GetUniqueId();
					OnPropertyChange("AdresseId", value.GetUniqueId());
					SetValue(ref _adresse, value, "Adresse");
				}
				else
				{
					// Clearing sets the id and its ModifiedProperty entry to null and raises the
					// change under "Adresse", not "AdresseId". A later read returns null without
					// calling the factory, because the id is null.
					_adresseId = null;
					ModifiedProperty["AdresseId"] = null;
					OnPropertyChange("Adresse", null);
					SetValue(ref _adresse, value, "Adresse");
				}
			}
		}
	}
	/// <summary>
	/// Analytic axis link, resolved with the CODELIBELLE key, which several other links here share;
	/// only the stored id tells those links apart.
	/// </summary>
	private string _axeAnalytiqueId;
	private CodeLibelle _axeAnalytique;
	public string AxeAnalytiqueId {
		get { return _axeAnalytiqueId; }
		}
	public  CodeLibelle AxeAnalytique
	{
		get {
			if (_axeAnalytique == null && _axeAnalytiqueId != null)
				_axeAnalytique = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _axeAnalytiqueId);
			return _axeAnalytique;			
		}
		set
		{
			if (value != AxeAnalytique)
			{
				if (value != null)
				{
					_axeAnalytiqueId = value.GetUniqueId();
					ModifiedProperty["AxeAnalytiqueId"] = value.GetUniqueId();
					OnPropertyChange("AxeAnalytiqueId", value.GetUniqueId());
					SetValue(ref _axeAnalytique, value, "AxeAnalytique");
				}
				else
				{
					_axeAnalytiqueId = null;
					ModifiedProperty["AxeAnalytiqueId"] = null;
					OnPropertyChange("AxeAnalytique", null);
					SetValue(ref _axeAnalytique, value, "AxeAnalytique");
				}
			}
		}
	}
	/// <summary>
	/// Profit-centre link of type Etablissement, fetched with the same ETABLISSEMENT key as
	/// Adresse, so both ids point into the same kind of object.
	/// </summary>
	private string _centreProfitId;
	private Etablissement _centreProfit;
	public string CentreProfitId {
		get { return _centreProfitId; }
		}
	public  Etablissement CentreProfit
	{
		get {
			if (_centreProfit == null && _centreProfitId != null)
				_centreProfit = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _centreProfitId);
			return _centreProfit;			
		}
		set
		{
			if (value != CentreProfit)
			{
				if (value != null)
				{
					_centreProfitId = value.GetUniqueId();
					ModifiedProperty["CentreProfitId"] = value.GetUniqueId();
					OnPropertyChange("CentreProfitId", value.GetUniqueId());
					SetValue(ref _centreProfit, value, "CentreProfit");
				}
				else
				{
					_centreProfitId = null;
					ModifiedProperty["CentreProfitId"] = null;
					OnPropertyChange("CentreProfit", null);
					SetValue(ref _centreProfit, value, "CentreProfit");
				}
			}
		}
	}
	/// <summary>
	/// Contract link keyed by CONTRAT, with the same lazy fetch and change bookkeeping as Adresse.
	/// </summary>
	private string _contratId;
	private Contrat _contrat;
	public string ContratId {
		get { return _contratId; }
		}
	public Contrat Contrat
	{
		get {
			if (_contrat == null && _contratId != null)
				_contrat = (Contrat)DomainObjectFactory.GetObject(CONTRAT, _contratId);
			return _contrat;			
		}
		set
		{
			if (value != Contrat)
			{
				if (value != null)
				{
					_contratId = value.GetUniqueId();
					ModifiedProperty["ContratId"] = value.GetUniqueId();
					OnPropertyChange("ContratId", value.GetUniqueId());
					SetValue(ref _contrat, value, "Contrat");
				}
				else
				{
					_contratId = null;
					ModifiedProperty["ContratId"] = null;
					OnPropertyChange("Contrat", null);
					SetValue(ref _contrat, value, "Contrat");
				}
			}
		}
	}
	/// <summary>
	/// Planning-colour link keyed by COULEURPLANNING; the property type is written fully qualified
	/// but names the same CouleurPlanning type as the field.
	/// </summary>
	private string _couleurId;
	private CouleurPlanning _couleur;
	public string CouleurId {
		get { return _couleurId; }
		}
	public  global::dao.CouleurPlanning Couleur
	{
		get {
			if (_couleur == null && _couleurId != null)
				_couleur = (CouleurPlanning)DomainObjectFactory.GetObject(COULEURPLANNING, _couleurId);
			return _couleur;			
		}
		set
		{
			if (value != Couleur)
			{
				if (value != null)
				{
					_couleurId = value.GetUniqueId();
					ModifiedProperty["CouleurId"] = value.GetUniqueId();
					OnPropertyChange("CouleurId", value.GetUniqueId());
					SetValue(ref _couleur, value, "Couleur");
				}
				else
				{
					_couleurId = null;
					ModifiedProperty["CouleurId"] = null;
					OnPropertyChange("Couleur", null);
					SetValue(ref _couleur, value, "Couleur");
				}
			}
		}
	}
	/// <summary>
	/// Link to an ElementParc object; no code in this class ties it to the plain CodeParc string
	/// above, so each one is set on its own.
	/// </summary>
	private string _elementParcId;
	private ElementParc _elementParc;
	public string ElementParcId {
		get { return _elementParcId; }
		}
	public ElementParc ElementParc
	{
		get {
			if (_elementParc == null && _elementParcId != null)
				_elementParc = (ElementParc)DomainObjectFactory.GetObject(ELEMENTPARC, _elementParcId);
			return _elementParc;			
		}
		set
		{
			if (value != ElementParc)
			{
				if (value != null)
				{
					_elementParcId = value.GetUniqueId();
					ModifiedProperty["ElementParcId"] = value.GetUniqueId();
					OnPropertyChange("ElementParcId", value.GetUniqueId());
					SetValue(ref _elementParc, value, "ElementParc");
				}
				else
				{
					_elementParcId = null;
					ModifiedProperty["ElementParcId"] = null;
					OnPropertyChange("ElementParc", null);
					SetValue(ref _elementParc, value, "ElementParc");
				}
			}
		}
	}
	/// <summary>
	/// NatureTechnique, NiveauMaintenance, Priorite, SousTypeMaintenance, Specialite,
	/// TypeIntervention and TypeMaintenance all resolve through CODELIBELLE, each with its own id
	/// field and its own ModifiedProperty key.
	/// </summary>
	private string _natureTechniqueId;
	private CodeLibelle _natureTechnique;
	public string NatureTechniqueId {
		get { return _natureTechniqueId; }
		}
	public  CodeLibelle NatureTechnique
	{
		get {
			if (_natureTechnique == null && _natureTechniqueId != null)
				_natureTechnique = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _natureTechniqueId);
			return _natureTechnique;			
		}
		set
		{
			if (value != NatureTechnique)
			{
				if (value != null)
				{
					_natureTechniqueId = value.GetUniqueId();
					ModifiedProperty["NatureTechniqueId"] = value.GetUniqueId();
					OnPropertyChange("NatureTechniqueId", value.GetUniqueId());
					SetValue(ref _natureTechnique, value, "NatureTechnique");
				}
				else
				{
					_natureTechniqueId = null;
					ModifiedProperty["NatureTechniqueId"] = null;
					OnPropertyChange("NatureTechnique", null);
					SetValue(ref _natureTechnique, value, "NatureTechnique");
				}
			}
		}
	}
	private string _niveauMaintenanceId;
	private CodeLibelle _niveauMaintenance;
	public string NiveauMaintenanceId {
		get { return _niveauMaintenanceId; }
		}
	public  CodeLibelle NiveauMaintenance
	{
		get {
			if (_niveauMaintenance == null && _niveauMaintenanceId != null)
				_niveauMaintenance = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _niveauMaintenanceId);
			return _niveauMaintenance;			
		}
		set
		{
			// As in every link setter, this read may trigger a factory lookup of the current value
			// before deciding whether anything changed.
			if (value != NiveauMaintenance)
			{
				if (value != null)
				{
					_niveauMaintenanceId = value.GetUniqueId();
					ModifiedProperty["NiveauMaintenanceId"] = value.GetUniqueId();
					OnPropertyChange("NiveauMaintenanceId", value.GetUniqueId());
					SetValue(ref _niveauMaintenance, value, "NiveauMaintenance");
				}
				else
				{
					_niveauMaintenanceId = null;
					ModifiedProperty["NiveauMaintenanceId"] = null;
					OnPropertyChange("NiveauMaintenance", null);
					SetValue(ref _niveauMaintenance, value, "NiveauMaintenance");
				}
			}
		}
	}
	private string _prioriteId;
	private CodeLibelle _priorite;
	public string PrioriteId {
		get { return _prioriteId; }
		}
	public  CodeLibelle Priorite
	{
		get {
			if (_priorite == null && _prioriteId != null)
				_priorite = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _prioriteId);
			return _priorite;			
		}
		set
		{
			if (value != Priorite)
			{
				if (value != null)
				{
					_prioriteId = value.GetUniqueId();
					ModifiedProperty["PrioriteId"] = value.GetUniqueId();
					OnPropertyChange("PrioriteId", value.GetUniqueId());
					SetValue(ref _priorite, value, "Priorite");
				}
				else
				{
					_prioriteId = null;
					ModifiedProperty["PrioriteId"] = null;
					OnPropertyChange("Priorite", null);
					SetValue(ref _priorite, value, "Priorite");
				}
			}
		}
	}
	/// <summary>
	/// Responsible-person link keyed by PERSONNE; setting it reports the change under
	/// "ResponsableId", while clearing it reports the change under "Responsable".
	/// </summary>
	private string _responsableId;
	private Personne _responsable;
	public string ResponsableId {
		get { return _responsableId; }
		}
	public  Personne Responsable
	{
		get {
			if (_responsable == null && _responsableId != null)
				_responsable = (Personne)DomainObjectFactory.GetObject(PERSONNE, _responsableId);
			return _responsable;			
		}
		set
		{
			if (value != Responsable)
			{
				if (value != null)
				{
					_responsableId = value.GetUniqueId();
					ModifiedProperty["ResponsableId"] = value.GetUniqueId();
					OnPropertyChange("ResponsableId", value.GetUniqueId());
					SetValue(ref _responsable, value, "Responsable");
				}
				else
				{
					_responsableId = null;
					ModifiedProperty["ResponsableId"] = null;
					OnPropertyChange("Responsable", null);
					SetValue(ref _responsable, value, "Responsable");
				}
			}
		}
	}
	/// <summary>
	/// Budget-section link keyed by SECTIONBUDGETAIRE, following the same id-then-object order in
	/// its setter.
	/// </summary>
	private string _sectionBudgetaireId;
	private SectionBudgetaire _sectionBudgetaire;
	public string SectionBudgetaireId {
		get { return _sectionBudgetaireId; }
		}
	public SectionBudgetaire SectionBudgetaire
	{
		get {
			if (_sectionBudgetaire == null && _sectionBudgetaireId != null)
				_sectionBudgetaire = (SectionBudgetaire)DomainObjectFactory.GetObject(SECTIONBUDGETAIRE, _sectionBudgetaireId);
			return _sectionBudgetaire;			
		}
		set
		{
			if (value != SectionBudgetaire)
			{
				if (value != null)
				{
					_sectionBudgetaireId = value.GetUniqueId();
					ModifiedProperty["SectionBudgetaireId"] = value.GetUniqueId();
					OnPropertyChange("SectionBudgetaireId", value.GetUniqueId());
					SetValue(ref _sectionBudgetaire, value, "SectionBudgetaire");
				}
				else
				{
					_sectionBudgetaireId = null;
					ModifiedProperty["SectionBudgetaireId"] = null;
					OnPropertyChange("SectionBudgetaire", null);
					SetValue(ref _sectionBudgetaire, value, "SectionBudgetaire");
				}
			}
		}
	}
	private string _sousTypeMaintenanceId;
	private CodeLibelle _sousTypeMaintenance;
	public string SousTypeMaintenanceId {
		get { return _sousTypeMaintenanceId; }
		}
	public  CodeLibelle SousTypeMaintenance
	{
		get {
			if (_sousTypeMaintenance == null && _sousTypeMaintenanceId != null)
				_sousTypeMaintenance = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _sousTypeMaintenanceId);
			return _sousTypeMaintenance;			
		}
		set
		{
			if (value != SousTypeMaintenance)
			{
				if (value != null)
				{
					_sousTypeMaintenanceId = value.GetUniqueId();
					ModifiedProperty["SousTypeMaintenanceId"] = value.GetUniqueId();
					OnPropertyChange("SousTypeMaintenanceId", value.GetUniqueId());
					SetValue(ref _sousTypeMaintenance, value, "SousTypeMaintenance");
				}
				else
				{
					_sousTypeMaintenanceId = null;
					ModifiedProperty["SousTypeMaintenanceId"] = null;
					OnPropertyChange("SousTypeMaintenance", null);
					SetValue(ref _sousTypeMaintenance, value, "SousTypeMaintenance");
				}
			}
		}
	}
	private string _specialiteId;
	private CodeLibelle _specialite;
	public string SpecialiteId {
		get { return _specialiteId; }
		}
	public CodeLibelle Specialite
	{
		get {
			if (_specialite == null && _specialiteId != null)
				_specialite = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _specialiteId);
			return _specialite;			
		}
		set
		{
			if (value != Specialite)
			{
				if (value != null)
				{
					_specialiteId = value.GetUniqueId();
					ModifiedProperty["SpecialiteId"] = value.GetUniqueId();
					OnPropertyChange("SpecialiteId", value.GetUniqueId());
					SetValue(ref _specialite, value, "Specialite");
				}
				else
				{
					_specialiteId = null;
					ModifiedProperty["SpecialiteId"] = null;
					OnPropertyChange("Specialite", null);
					SetValue(ref _specialite, value, "Specialite");
				}
			}
		}
	}
	/// <summary>
	/// Intervention-type link; a CodeLibelle passed here is stored only by its unique id, so any
	/// CodeLibelle is accepted whatever list it belongs to.
	/// </summary>
	private string _typeInterventionId;
	private CodeLibelle _typeIntervention;
	public string TypeInterventionId {
		get { return _typeInterventionId; }
		}
	public  CodeLibelle TypeIntervention
	{
		get {
			if (_typeIntervention == null && _typeInterventionId != null)
				_typeIntervention = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeInterventionId);
			return _typeIntervention;			
		}
		set
		{
			if (value != TypeIntervention)
			{
				if (value != null)
				{
					_typeInterventionId = value.GetUniqueId();
					ModifiedProperty["TypeInterventionId"] = value.GetUniqueId();
					OnPropertyChange("TypeInterventionId", value.GetUniqueId());
					SetValue(ref _typeIntervention, value, "TypeIntervention");
				}
				else
				{
					_typeInterventionId = null;
					ModifiedProperty["TypeInterventionId"] = null;
					OnPropertyChange("TypeIntervention", null);
					SetValue(ref _typeIntervention, value, "TypeIntervention");
				}
			}
		}
	}
	private string _typeMaintenanceId;
	private CodeLibelle _typeMaintenance;
	public string TypeMaintenanceId {
		get { return _typeMaintenanceId; }
		}
	public  CodeLibelle TypeMaintenance
	{
		get {
			if (_typeMaintenance == null && _typeMaintenanceId != null)
				_typeMaintenance = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeMaintenanceId);
			return _typeMaintenance;			
		}
		set
		{
			if (value != TypeMaintenance)
			{
				if (value != null)
				{
					_typeMaintenanceId = value.GetUniqueId();
					ModifiedProperty["TypeMaintenanceId"] = value.GetUniqueId();
					OnPropertyChange("TypeMaintenanceId", value.GetUniqueId());
					SetValue(ref _typeMaintenance, value, "TypeMaintenance");
				}
				else
				{
					_typeMaintenanceId = null;
					ModifiedProperty["TypeMaintenanceId"] = null;
					OnPropertyChange("TypeMaintenance", null);
					SetValue(ref _typeMaintenance, value, "TypeMaintenance");
				}
			}
		}
	}
	/// <summary>
	/// Parent operation of the same type; operations are chained through child-to-parent ids.
	/// </summary>
	private string _mereId;
	private OperationMaintenance _mere;
	public string MereId {
		get { return _mereId; }
		}
	public  OperationMaintenance Mere
	{
		get {
			// Each read resolves one level only, so walking up through Mere.Mere fetches each
			// ancestor from the factory on demand.
			if (_mere == null && _mereId != null)
				_mere = (OperationMaintenance)DomainObjectFactory.GetObject(OPERATIONMAINTENANCE, _mereId);
			return _mere;			
		}
		set
		{
			// Reads Mere for the comparison, which may fetch the current parent before the new one
			// is stored.
			if (value != Mere)
			{
				if (value != null)
				{
					_mereId = value.GetUniqueId();
					ModifiedProperty["MereId"] = value.GetUniqueId();
					OnPropertyChange("MereId", value.GetUniqueId());
					SetValue(ref _mere, value, "Mere");
				}
				else
				{
					_mereId = null;
					ModifiedProperty["MereId"] = null;
					OnPropertyChange("Mere", null);
					SetValue(ref _mere, value, "Mere");
				}
			}
		}
	}

  /// <summary>
  /// Rebuilds state from a data model. base.Load runs first, then every field is assigned directly,
  /// so loaded values produce no SetValue call, no ModifiedProperty entry and no change
  /// notification.
  /// </summary>
  public override void Load (global::data.ModelBase modelBase)
  {
    base.Load (modelBase);
    // The cast throws InvalidCastException for any other model type, and by then base.Load has
    // already run on it.
    global::data.ModelOperationMaintenance model = (global::data.ModelOperationMaintenance)modelBase;
		_arretNecessaire = model.ArretNecessaire;
		_code = model.Code;
		_codeParc = model.CodeParc;
		_coutPrevu = model.CoutPrevu;
		_dateDeBase = model.DateDeBase;
		_dateDerniereReal = model.DateDerniereReal;
		_declenchement = model.Declenchement;
		_recalage = model.Recalage;
		_descriptifCompteRendu = model.DescriptifCompteRendu;
		_descriptifDemande = model.DescriptifDemande;
		_dureeArret = model.DureeArret;
		_qrCodeObligatoire = model.QrCodeObligatoire;
		_numeroOrdre = model.NumeroOrdre;
		// Only link ids are copied; the linked objects are fetched later by their getters.
		_adresseId = model.AdresseId;
		_axeAnalytiqueId = model.AxeAnalytiqueId;
		_centreProfitId = model.CentreProfitId;
		_contratId = model.ContratId;
		_couleurId = model.CouleurId;
		_elementParcId = model.ElementParcId;
		_natureTechniqueId = model.NatureTechniqueId;
		_niveauMaintenanceId = model.NiveauMaintenanceId;
		_prioriteId = model.PrioriteId;
		_responsableId = model.ResponsableId;
		_sectionBudgetaireId = model.SectionBudgetaireId;
		_sousTypeMaintenanceId = model.SousTypeMaintenanceId;
		_specialiteId = model.SpecialiteId;
		_typeInterventionId = model.TypeInterventionId;
		_typeMaintenanceId = model.TypeMaintenanceId;
		_mereId = model.MereId;
    // These base-class fields are assigned again after base.Load, so the values read from this
    // model are the ones that remain.
    _dateCreation = model.DateCreation;
    _dateModif = model.DateModif;
    _dateDerniereSynchro = model.DateDerniereSynchro;
    _id = model.Id;
    _libelle = model.Libelle;
    _userModifId = model.UserModifId;
    _userCreationId = model.UserCreationId;
    _actif = model.Actif;
    _uniqueId = model.UniqueId;

    // Called last, so it sees every field already filled from the model.
    AfterLoad(model);
  }
}
}
