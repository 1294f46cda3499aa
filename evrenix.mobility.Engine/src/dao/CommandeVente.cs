/*
 * Holds one sales-order record as a DomainObject: plain values sit in private fields, and each
 * link to another domain object is kept as an id string plus a cached object that is fetched on
 * demand. Load fills every field straight from a ModelCommandeVente and empties all seventeen link
 * caches, so a later read of a link getter asks DomainObjectFactory for the object by its id.
 * Plain setters pass through SetValue, while link setters keep the id field, the ModifiedProperty
 * entry and the cached object in step and raise OnPropertyChange. Id properties have no setter, so
 * an id only changes through its link setter or through Load.
 */
using data;
using System;

namespace dao
{
    /// <summary>
    /// SetValue, ModifiedProperty, OnPropertyChange, AfterLoad, the type-key constants such as
    /// STATUT and PERSONNE, and the base fields that Load writes (_id, _uniqueId, _libelle and the
    /// rest) are used unqualified without being declared here, so they come from the base type
    /// chain.
    /// </summary>
    public class CommandeVente : DomainObject
    {
        #region Champs Privés
        private string _numero;
        private string _note;
        /// <summary>
        /// _statutId is the stored key and _statut only a cache of the object it names; a null
        /// cache with a non-null id means not fetched yet, not missing.
        /// </summary>
        private string _statutId;
        private Statut _statut;
        private string _sousStatutId;
        private SousStatut _sousStatut;
        private string _refExterne;
        private bool _controleQualite;
        private bool _commandeOuverte;
        /// <summary>
        /// These four dates are non-nullable, so until Load or a setter writes them they hold
        /// default(DateTime), that is DateTime.MinValue, rather than a null that callers could test
        /// for.
        /// </summary>
        private System.DateTime _dateTransfert;
        private System.DateTime _dateLivraisonSouhaite;
        private System.DateTime _dateLivraisonPrevue;
        private System.DateTime _dateDerniereImpression;
        private string _commentaireDebut;
        private string _commentaireFin;
        private string _numeroCommandeClient;
        /// <summary>
        /// All three decimals start at zero, and nothing in this class derives one from the others
        /// or from Devise; each is stored exactly as given.
        /// </summary>
        private decimal _montant;
        private decimal _montantDevise;
        private decimal _tauxDevise;
        /// <summary>
        /// Four of the nine Personne links start here; each has its own id and cache, so two links
        /// holding the same id are fetched separately by their own getters.
        /// </summary>
        private string _responsableAffaireId;
        private Personne _responsableAffaire;
        private string _interlocuteurTechniqueId;
        private Personne _interlocuteurTechnique;
        private string _interlocuteurAchatId;
        private Personne _interlocuteurAchat;
        private string _commercialId;
        private Personne _commercial;
        private string _deviseId;
        private Devise _devise;
        private string _incotermId;
        private CodeLibelle _incoterm;
        private string _conditionsPaiementId;
        private ConditionPaiement _conditionsPaiement;
        /// <summary>
        /// Three links share the Etablissement type and the ETABLISSEMENT factory key but keep
        /// separate ids and caches, so changing one never touches the others.
        /// </summary>
        private string _siteGestionnaireId;
        private Etablissement _siteGestionnaire;
        private string _adresseLivraisonId;
        private Etablissement _adresseLivraison;
        private string _clientId;
        private Etablissement _client;
        /// <summary>
        /// Five prefixes each get an id, a cached Personne and a nullable time; unlike the four
        /// dates above, a Quand field can be null to mean no value.
        /// </summary>
        private string _cMDVCREEE_QuiId;
        private Personne _cMDVCREEE_Qui;
        private DateTime? _cMDVCREEE_Quand;
        private string _cMDVARE_QuiId;
        private Personne _cMDVARE_Qui;
        private DateTime? _cMDVARE_Quand;
        private string _cMDVENCOUR_QuiId;
        private Personne _cMDVENCOUR_Qui;
        private DateTime? _cMDVENCOUR_Quand;
        private string _cMDVSM_QuiId;
        private Personne _cMDVSM_Qui;
        private DateTime? _cMDVSM_Quand;
        private string _cMDVSR_QuiId;
        private Personne _cMDVSR_Qui;
        private DateTime? _cMDVSR_Quand;
        #endregion


        /// <summary>
        /// Forwards an empty string to the id constructor, so a new instance goes through the same
        /// base path as one built with an explicit id.
        /// </summary>
        public CommandeVente() : this("") { }
        public CommandeVente(string id) : base(id) { }
        /// <summary>
        /// The fields declared in this class are only written by Load and the setters shown here,
        /// so whether this constructor fills them depends on what the base constructor calls.
        /// </summary>
        public CommandeVente(ModelBase model) : base(model) { }

        #region Champs publics
        /// <summary>
        /// Plain setters hand the field by reference to SetValue together with the property name;
        /// unlike the link setters they write nothing to ModifiedProperty in this class.
        /// </summary>
        public string Numero
        {
            get { return _numero; }
            set { SetValue(ref _numero, value, "Numero"); }
        }
        public string Note
        {
            get { return _note; }
            set { SetValue(ref _note, value, "Note"); }
        }
        /// <summary>
        /// Read-only: the id can only move through the Statut setter or Load, which keeps it from
        /// drifting away from the cached object.
        /// </summary>
        public string StatutId
        {
            get { return _statutId; }
        }
        public Statut Statut
        {
            // Fetches once and caches: with _statutId "S1" the first read calls GetObject(STATUT,
            // "S1") and stores the result, and later reads return that object. If the factory
            // gives back null the cache stays null, so every read repeats the fetch; a null id
            // returns null with no fetch at all.
            get
            {
                if (_statut == null && _statutId != null)
                {
                    // The explicit cast throws InvalidCastException if the factory returns an
                    // object of another type for this key.
                    _statut = (Statut)DomainObjectFactory.GetObject(STATUT, _statutId);
                }
                return _statut;
            }
            set
            {
                // The comparison reads the Statut getter, not the field, so an unfetched link is
                // loaded before it is compared; assigning the object it already holds does
                // nothing, so there is no notification and no ModifiedProperty write.
                if (value != Statut)
                {
                    if (value != null)
                    {
                        // The id is written before SetValue runs, so anything reacting to the
                        // change already sees StatutId report the new id; for an object whose
                        // GetUniqueId gives "S2", ModifiedProperty["StatutId"] becomes "S2".
                        _statutId = value.GetUniqueId();
                        ModifiedProperty["StatutId"] = value.GetUniqueId();
                        OnPropertyChange("StatutId", value.GetUniqueId());
                        // The STATUT constant does double duty, as the factory key in the getter
                        // and as the property name given to SetValue.
                        SetValue(ref _statut, value, STATUT);
                    }
                    else
                    {
                        // Clearing sets both the id and the ModifiedProperty entry to null; here
                        // the change notice carries the STATUT name rather than "StatutId", unlike
                        // the assigning branch.
                        _statutId = null;
                        ModifiedProperty["StatutId"] = null;
                        OnPropertyChange(STATUT, null);
                        SetValue(ref _statut, value, STATUT);
                    }
                }
            }
        }
        public string SousStatutId
        {
            get { return _sousStatutId; }
        }
        /// <summary>
        /// Follows the Statut pattern with the SOUSSTATUT key. Nothing here ties the two together:
        /// setting or clearing Statut leaves SousStatut and its id as they were.
        /// </summary>
        public SousStatut SousStatut
        {
            get
            {
                if (_sousStatut == null && _sousStatutId != null)
                {
                    _sousStatut = (SousStatut)DomainObjectFactory.GetObject(SOUSSTATUT, _sousStatutId);
                }
                return _sousStatut;
            }
            set
            {
                // Reading SousStatut here may trigger the factory fetch before the comparison,
                // just as in the Statut setter.
                if (value != SousStatut)
                {
                    if (value != null)
                    {
                        _sousStatutId = value.GetUniqueId();
                        ModifiedProperty["SousStatutId"] = value.GetUniqueId();
                        OnPropertyChange("SousStatutId", value.GetUniqueId());
                        SetValue(ref _sousStatut, value, SOUSSTATUT);
                    }
                    else
                    {
                        _sousStatutId = null;
                        ModifiedProperty["SousStatutId"] = null;
                        OnPropertyChange(SOUSSTATUT, null);
                        SetValue(ref _sousStatut, value, SOUSSTATUT);
                    }
                }
            }
        }
        public string RefExterne
        {
            get { return _refExterne; }
            set { SetValue(ref _refExterne, value, "RefExterne"); }
        }
        /// <summary>
        /// Defaults to false until Load or the setter writes it.
        /// </summary>
        public bool ControleQualite
        {
            get { return _controleQualite; }
            set { SetValue(ref _controleQualite, value, "ControleQualite"); }
        }
        public bool CommandeOuverte
        {
            get { return _commandeOuverte; }
            set { SetValue(ref _commandeOuverte, value, "CommandeOuverte"); }
        }
        /// <summary>
        /// Assigning the same value still goes to SetValue; any equality check for plain properties
        /// happens there, not in this class.
        /// </summary>
        public System.DateTime DateTransfert
        {
            get { return _dateTransfert; }
            set { SetValue(ref _dateTransfert, value, "DateTransfert"); }
        }
        public System.DateTime DateLivraisonSouhaite
        {
            get { return _dateLivraisonSouhaite; }
            set { SetValue(ref _dateLivraisonSouhaite, value, "DateLivraisonSouhaite"); }
        }
        public System.DateTime DateLivraisonPrevue
        {
            get { return _dateLivraisonPrevue; }
            set { SetValue(ref _dateLivraisonPrevue, value, "DateLivraisonPrevue"); }
        }
        public System.DateTime DateDerniereImpression
        {
            get { return _dateDerniereImpression; }
            set { SetValue(ref _dateDerniereImpression, value, "DateDerniereImpression"); }
        }
        public string CommentaireDebut
        {
            get { return _commentaireDebut; }
            set { SetValue(ref _commentaireDebut, value, "CommentaireDebut"); }
        }
        public string CommentaireFin
        {
            get { return _commentaireFin; }
            set { SetValue(ref _commentaireFin, value, "CommentaireFin"); }
        }
        public string NumeroCommandeClient
        {
            get { return _numeroCommandeClient; }
            set { SetValue(ref _numeroCommandeClient, value, "NumeroCommandeClient"); }
        }
        /// <summary>
        /// Stored as given; no conversion with TauxDevise or MontantDevise takes place here.
        /// </summary>
        public decimal Montant
        {
            get { return _montant; }
            set { SetValue(ref _montant, value, "Montant"); }
        }
        public decimal MontantDevise
        {
            get { return _montantDevise; }
            set { SetValue(ref _montantDevise, value, "MontantDevise"); }
        }
        /// <summary>
        /// Like the two amounts, the rate is independent of the Devise link and is not refreshed
        /// when Devise changes.
        /// </summary>
        public decimal TauxDevise
        {
            get { return _tauxDevise; }
            set { SetValue(ref _tauxDevise, value, "TauxDevise"); }
        }
        public string ResponsableAffaireId
        {
            get { return _responsableAffaireId; }
        }
        /// <summary>
        /// Uses the shared PERSONNE factory key but a literal property name for SetValue, where
        /// Statut, SousStatut and Devise use their constants.
        /// </summary>
        public Personne ResponsableAffaire
        {
            get
            {
                if (_responsableAffaire == null && _responsableAffaireId != null)
                {
                    _responsableAffaire = (Personne)DomainObjectFactory.GetObject(PERSONNE, _responsableAffaireId);
                }
                return _responsableAffaire;
            }
            set
            {
                // The getter call in this comparison can reach the factory when only the id is
                // known, so a setter call may cost one fetch.
                if (value != ResponsableAffaire)
                {
                    if (value != null)
                    {
                        // ModifiedProperty is keyed by the id property name and holds the new id
                        // string, not the Personne object.
                        _responsableAffaireId = value.GetUniqueId();
                        ModifiedProperty["ResponsableAffaireId"] = value.GetUniqueId();
                        OnPropertyChange("ResponsableAffaireId", value.GetUniqueId());
                        SetValue(ref _responsableAffaire, value, "ResponsableAffaire");
                    }
                    else
                    {
                        _responsableAffaireId = null;
                        ModifiedProperty["ResponsableAffaireId"] = null;
                        OnPropertyChange("ResponsableAffaire", null);
                        SetValue(ref _responsableAffaire, value, "ResponsableAffaire");
                    }
                }
            }
        }
        public string InterlocuteurTechniqueId
        {
            get { return _interlocuteurTechniqueId; }
        }
        /// <summary>
        /// Same link pattern as ResponsableAffaire; its id and cache are separate, so the same
        /// person set on both links is fetched once per getter.
        /// </summary>
        public Personne InterlocuteurTechnique
        {
            get
            {
                if (_interlocuteurTechnique == null && _interlocuteurTechniqueId != null)
                {
                    _interlocuteurTechnique = (Personne)DomainObjectFactory.GetObject(PERSONNE, _interlocuteurTechniqueId);
                }
                return _interlocuteurTechnique;
            }
            set
            {
                if (value != InterlocuteurTechnique)
                {
                    if (value != null)
                    {
                        // Id first, then the ModifiedProperty entry and the id notice, then
                        // SetValue; InterlocuteurTechniqueId therefore reads the new id by the
                        // time SetValue is called.
                        _interlocuteurTechniqueId = value.GetUniqueId();
                        ModifiedProperty["InterlocuteurTechniqueId"] = value.GetUniqueId();
                        OnPropertyChange("InterlocuteurTechniqueId", value.GetUniqueId());
                        SetValue(ref _interlocuteurTechnique, value, "InterlocuteurTechnique");
                    }
                    else
                    {
                        _interlocuteurTechniqueId = null;
                        ModifiedProperty["InterlocuteurTechniqueId"] = null;
                        OnPropertyChange("InterlocuteurTechnique", null);
                        SetValue(ref _interlocuteurTechnique, value, "InterlocuteurTechnique");
                    }
                }
            }
        }
        public string InterlocuteurAchatId
        {
            get { return _interlocuteurAchatId; }
        }
        /// <summary>
        /// Same link pattern with the PERSONNE key; clearing sends the notice under
        /// "InterlocuteurAchat", while assigning uses "InterlocuteurAchatId".
        /// </summary>
        public Personne InterlocuteurAchat
        {
            get
            {
                if (_interlocuteurAchat == null && _interlocuteurAchatId != null)
                {
                    _interlocuteurAchat = (Personne)DomainObjectFactory.GetObject(PERSONNE, _interlocuteurAchatId);
                }
                return _interlocuteurAchat;
            }
            set
            {
                if (value != InterlocuteurAchat)
                {
                    if (value != null)
                    {
                        _interlocuteurAchatId = value.GetUniqueId();
                        ModifiedProperty["InterlocuteurAchatId"] = value.GetUniqueId();
                        OnPropertyChange("InterlocuteurAchatId", value.GetUniqueId());
                        SetValue(ref _interlocuteurAchat, value, "InterlocuteurAchat");
                    }
                    else
                    {
                        _interlocuteurAchatId = null;
                        ModifiedProperty["InterlocuteurAchatId"] = null;
                        OnPropertyChange("InterlocuteurAchat", null);
                        SetValue(ref _interlocuteurAchat, value, "InterlocuteurAchat");
                    }
                }
            }
        }
        public string CommercialId
        {
            get { return _commercialId; }
        }
        /// <summary>
        /// Same link pattern with the PERSONNE key; its setter reads the current Commercial through
        /// the getter before comparing.
        /// </summary>
        public Personne Commercial
        {
            get
            {
                if (_commercial == null && _commercialId != null)
                {
                    _commercial = (Personne)DomainObjectFactory.GetObject(PERSONNE, _commercialId);
                }
                return _commercial;
            }
            set
            {
                if (value != Commercial)
                {
                    if (value != null)
                    {
                        _commercialId = value.GetUniqueId();
                        ModifiedProperty["CommercialId"] = value.GetUniqueId();
                        OnPropertyChange("CommercialId", value.GetUniqueId());
                        SetValue(ref _commercial, value, "Commercial");
                    }
                    else
                    {
                        _commercialId = null;
                        ModifiedProperty["CommercialId"] = null;
                        OnPropertyChange("Commercial", null);
                        SetValue(ref _commercial, value, "Commercial");
                    }
                }
            }
        }
        public string DeviseId
        {
            get { return _deviseId; }
        }
        /// <summary>
        /// Uses the DEVISE constant both as factory key and as SetValue name; changing the link
        /// leaves Montant, MontantDevise and TauxDevise untouched.
        /// </summary>
        public Devise Devise
        {
            get
            {
                if (_devise == null && _deviseId != null)
                {
                    _devise = (Devise)DomainObjectFactory.GetObject(DEVISE, _deviseId);
                }
                return _devise;
            }
            set
            {
                if (value != Devise)
                {
                    if (value != null)
                    {
                        _deviseId = value.GetUniqueId();
                        ModifiedProperty["DeviseId"] = value.GetUniqueId();
                        OnPropertyChange("DeviseId", value.GetUniqueId());
                        SetValue(ref _devise, value, DEVISE);
                    }
                    else
                    {
                        // Clearing nulls the id and the tracked entry even when Devise was never
                        // fetched, since the comparison above already loaded it if needed.
                        _deviseId = null;
                        ModifiedProperty["DeviseId"] = null;
                        OnPropertyChange(DEVISE, null);
                        SetValue(ref _devise, value, DEVISE);
                    }
                }
            }
        }
        public string IncotermId
        {
            get { return _incotermId; }
        }
        /// <summary>
        /// Typed as CodeLibelle and fetched with the CODELIBELLE key; the cast in the getter throws
        /// if the factory maps this id to another type.
        /// </summary>
        public CodeLibelle Incoterm
        {
            get
            {
                if (_incoterm == null && _incotermId != null)
                {
                    _incoterm = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _incotermId);
                }
                return _incoterm;
            }
            set
            {
                if (value != Incoterm)
                {
                    if (value != null)
                    {
                        _incotermId = value.GetUniqueId();
                        ModifiedProperty["IncotermId"] = value.GetUniqueId();
                        OnPropertyChange("IncotermId", value.GetUniqueId());
                        SetValue(ref _incoterm, value, "Incoterm");
                    }
                    else
                    {
                        _incotermId = null;
                        ModifiedProperty["IncotermId"] = null;
                        OnPropertyChange("Incoterm", null);
                        SetValue(ref _incoterm, value, "Incoterm");
                    }
                }
            }
        }
        public string ConditionsPaiementId
        {
            get { return _conditionsPaiementId; }
        }
        /// <summary>
        /// The property and id use the plural name while the type and factory key CONDITIONPAIEMENT
        /// are singular; the ModifiedProperty key follows the property, "ConditionsPaiementId".
        /// </summary>
        public ConditionPaiement ConditionsPaiement
        {
            get
            {
                if (_conditionsPaiement == null && _conditionsPaiementId != null)
                {
                    _conditionsPaiement = (ConditionPaiement)DomainObjectFactory.GetObject(CONDITIONPAIEMENT, _conditionsPaiementId);
                }
                return _conditionsPaiement;
            }
            set
            {
                if (value != ConditionsPaiement)
                {
                    if (value != null)
                    {
                        _conditionsPaiementId = value.GetUniqueId();
                        ModifiedProperty["ConditionsPaiementId"] = value.GetUniqueId();
                        OnPropertyChange("ConditionsPaiementId", value.GetUniqueId());
                        SetValue(ref _conditionsPaiement, value, "ConditionsPaiement");
                    }
                    else
                    {
                        _conditionsPaiementId = null;
                        ModifiedProperty["ConditionsPaiementId"] = null;
                        OnPropertyChange("ConditionsPaiement", null);
                        SetValue(ref _conditionsPaiement, value, "ConditionsPaiement");
                    }
                }
            }
        }
        public string SiteGestionnaireId
        {
            get { return _siteGestionnaireId; }
        }
        /// <summary>
        /// First of the three Etablissement links; each reads and writes only its own id and cache.
        /// </summary>
        public Etablissement SiteGestionnaire
        {
            get
            {
                if (_siteGestionnaire == null && _siteGestionnaireId != null)
                {
                    _siteGestionnaire = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _siteGestionnaireId);
                }
                return _siteGestionnaire;
            }
            set
            {
                if (value != SiteGestionnaire)
                {
                    if (value != null)
                    {
                        _siteGestionnaireId = value.GetUniqueId();
                        ModifiedProperty["SiteGestionnaireId"] = value.GetUniqueId();
                        OnPropertyChange("SiteGestionnaireId", value.GetUniqueId());
                        SetValue(ref _siteGestionnaire, value, "SiteGestionnaire");
                    }
                    else
                    {
                        _siteGestionnaireId = null;
                        ModifiedProperty["SiteGestionnaireId"] = null;
                        OnPropertyChange("SiteGestionnaire", null);
                        SetValue(ref _siteGestionnaire, value, "SiteGestionnaire");
                    }
                }
            }
        }
        public string AdresseLivraisonId
        {
            get { return _adresseLivraisonId; }
        }
        /// <summary>
        /// Same Etablissement pattern; setting AdresseLivraison does not change Client or
        /// SiteGestionnaire, even when both hold the same establishment.
        /// </summary>
        public Etablissement AdresseLivraison
        {
            get
            {
                if (_adresseLivraison == null && _adresseLivraisonId != null)
                {
                    _adresseLivraison = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _adresseLivraisonId);
                }
                return _adresseLivraison;
            }
            set
            {
                if (value != AdresseLivraison)
                {
                    if (value != null)
                    {
                        _adresseLivraisonId = value.GetUniqueId();
                        ModifiedProperty["AdresseLivraisonId"] = value.GetUniqueId();
                        OnPropertyChange("AdresseLivraisonId", value.GetUniqueId());
                        SetValue(ref _adresseLivraison, value, "AdresseLivraison");
                    }
                    else
                    {
                        _adresseLivraisonId = null;
                        ModifiedProperty["AdresseLivraisonId"] = null;
                        OnPropertyChange("AdresseLivraison", null);
                        SetValue(ref _adresseLivraison, value, "AdresseLivraison");
                    }
                }
            }
        }
        public string ClientId
        {
            get { return _clientId; }
        }
        /// <summary>
        /// After Load with ClientId "C7", _clientId is "C7" and _client null, so the first Client
        /// read calls GetObject(ETABLISSEMENT, "C7") and caches the result.
        /// </summary>
        public Etablissement Client
        {
            get
            {
                if (_client == null && _clientId != null)
                {
                    _client = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _clientId);
                }
                return _client;
            }
            set
            {
                if (value != Client)
                {
                    if (value != null)
                    {
                        // Assigning an Etablissement updates ClientId, records "ClientId" in
                        // ModifiedProperty and notifies under that name before the cached object
                        // is replaced.
                        _clientId = value.GetUniqueId();
                        ModifiedProperty["ClientId"] = value.GetUniqueId();
                        OnPropertyChange("ClientId", value.GetUniqueId());
                        SetValue(ref _client, value, "Client");
                    }
                    else
                    {
                        _clientId = null;
                        ModifiedProperty["ClientId"] = null;
                        OnPropertyChange("Client", null);
                        SetValue(ref _client, value, "Client");
                    }
                }
            }
        }
        public string CMDVCREEE_QuiId
        {
            get { return _cMDVCREEE_QuiId; }
        }
        /// <summary>
        /// Setting this Personne link leaves CMDVCREEE_Quand alone; a caller that wants both
        /// recorded must set the time separately.
        /// </summary>
        public Personne CMDVCREEE_Qui
        {
            get
            {
                if (_cMDVCREEE_Qui == null && _cMDVCREEE_QuiId != null)
                {
                    _cMDVCREEE_Qui = (Personne)DomainObjectFactory.GetObject(PERSONNE, _cMDVCREEE_QuiId);
                }
                return _cMDVCREEE_Qui;
            }
            set
            {
                if (value != CMDVCREEE_Qui)
                {
                    if (value != null)
                    {
                        // As with the other links, the id is taken from value.GetUniqueId() and
                        // repeated into ModifiedProperty and the notice.
                        _cMDVCREEE_QuiId = value.GetUniqueId();
                        ModifiedProperty["CMDVCREEE_QuiId"] = value.GetUniqueId();
                        OnPropertyChange("CMDVCREEE_QuiId", value.GetUniqueId());
                        SetValue(ref _cMDVCREEE_Qui, value, "CMDVCREEE_Qui");
                    }
                    else
                    {
                        _cMDVCREEE_QuiId = null;
                        ModifiedProperty["CMDVCREEE_QuiId"] = null;
                        OnPropertyChange("CMDVCREEE_Qui", null);
                        SetValue(ref _cMDVCREEE_Qui, value, "CMDVCREEE_Qui");
                    }
                }
            }
        }
        /// <summary>
        /// Nullable, so SetValue receives a DateTime? and null is a valid value that clears it.
        /// </summary>
        public DateTime? CMDVCREEE_Quand
        {
            get { return _cMDVCREEE_Quand; }
            set { SetValue(ref _cMDVCREEE_Quand, value, "CMDVCREEE_Quand"); }
        }
        public string CMDVARE_QuiId
        {
            get { return _cMDVARE_QuiId; }
        }
        /// <summary>
        /// Same Qui pattern with the PERSONNE key; its id and time are independent of the other
        /// four prefixes.
        /// </summary>
        public Personne CMDVARE_Qui
        {
            get
            {
                if (_cMDVARE_Qui == null && _cMDVARE_QuiId != null)
                {
                    _cMDVARE_Qui = (Personne)DomainObjectFactory.GetObject(PERSONNE, _cMDVARE_QuiId);
                }
                return _cMDVARE_Qui;
            }
            set
            {
                if (value != CMDVARE_Qui)
                {
                    if (value != null)
                    {
                        _cMDVARE_QuiId = value.GetUniqueId();
                        ModifiedProperty["CMDVARE_QuiId"] = value.GetUniqueId();
                        OnPropertyChange("CMDVARE_QuiId", value.GetUniqueId());
                        SetValue(ref _cMDVARE_Qui, value, "CMDVARE_Qui");
                    }
                    else
                    {
                        _cMDVARE_QuiId = null;
                        ModifiedProperty["CMDVARE_QuiId"] = null;
                        OnPropertyChange("CMDVARE_Qui", null);
                        SetValue(ref _cMDVARE_Qui, value, "CMDVARE_Qui");
                    }
                }
            }
        }
        /// <summary>
        /// Independent of CMDVARE_Qui; either can be set while the other stays null.
        /// </summary>
        public DateTime? CMDVARE_Quand
        {
            get { return _cMDVARE_Quand; }
            set { SetValue(ref _cMDVARE_Quand, value, "CMDVARE_Quand"); }
        }
        public string CMDVENCOUR_QuiId
        {
            get { return _cMDVENCOUR_QuiId; }
        }
        /// <summary>
        /// Same Qui pattern; reading it triggers a fetch only while _cMDVENCOUR_Qui is null and its
        /// id is not.
        /// </summary>
        public Personne CMDVENCOUR_Qui
        {
            get
            {
                if (_cMDVENCOUR_Qui == null && _cMDVENCOUR_QuiId != null)
                {
                    _cMDVENCOUR_Qui = (Personne)DomainObjectFactory.GetObject(PERSONNE, _cMDVENCOUR_QuiId);
                }
                return _cMDVENCOUR_Qui;
            }
            set
            {
                if (value != CMDVENCOUR_Qui)
                {
                    if (value != null)
                    {
                        _cMDVENCOUR_QuiId = value.GetUniqueId();
                        ModifiedProperty["CMDVENCOUR_QuiId"] = value.GetUniqueId();
                        OnPropertyChange("CMDVENCOUR_QuiId", value.GetUniqueId());
                        SetValue(ref _cMDVENCOUR_Qui, value, "CMDVENCOUR_Qui");
                    }
                    else
                    {
                        _cMDVENCOUR_QuiId = null;
                        ModifiedProperty["CMDVENCOUR_QuiId"] = null;
                        OnPropertyChange("CMDVENCOUR_Qui", null);
                        SetValue(ref _cMDVENCOUR_Qui, value, "CMDVENCOUR_Qui");
                    }
                }
            }
        }
        /// <summary>
        /// Nullable time written through SetValue like the other Quand properties.
        /// </summary>
        public DateTime? CMDVENCOUR_Quand
        {
            get { return _cMDVENCOUR_Quand; }
            set { SetValue(ref _cMDVENCOUR_Quand, value, "CMDVENCOUR_Quand"); }
        }
        public string CMDVSM_QuiId
        {
            get { return _cMDVSM_QuiId; }
        }
        /// <summary>
        /// Same Qui pattern with the PERSONNE key; clearing sends the notice under "CMDVSM_Qui".
        /// </summary>
        public Personne CMDVSM_Qui
        {
            get
            {
                if (_cMDVSM_Qui == null && _cMDVSM_QuiId != null)
                {
                    _cMDVSM_Qui = (Personne)DomainObjectFactory.GetObject(PERSONNE, _cMDVSM_QuiId);
                }
                return _cMDVSM_Qui;
            }
            set
            {
                if (value != CMDVSM_Qui)
                {
                    if (value != null)
                    {
                        _cMDVSM_QuiId = value.GetUniqueId();
                        ModifiedProperty["CMDVSM_QuiId"] = value.GetUniqueId();
                        OnPropertyChange("CMDVSM_QuiId", value.GetUniqueId());
                        SetValue(ref _cMDVSM_Qui, value, "CMDVSM_Qui");
                    }
                    else
                    {
                        _cMDVSM_QuiId = null;
                        ModifiedProperty["CMDVSM_QuiId"] = null;
                        OnPropertyChange("CMDVSM_Qui", null);
                        SetValue(ref _cMDVSM_Qui, value, "CMDVSM_Qui");
                    }
                }
            }
        }
        /// <summary>
        /// Nullable time; nothing in this class fills it from the Qui link.
        /// </summary>
        public DateTime? CMDVSM_Quand
        {
            get { return _cMDVSM_Quand; }
            set { SetValue(ref _cMDVSM_Quand, value, "CMDVSM_Quand"); }
        }
        public string CMDVSR_QuiId
        {
            get { return _cMDVSR_QuiId; }
        }
        /// <summary>
        /// Last of the nine Personne links, built like the others.
        /// </summary>
        public Personne CMDVSR_Qui
        {
            get
            {
                if (_cMDVSR_Qui == null && _cMDVSR_QuiId != null)
                {
                    _cMDVSR_Qui = (Personne)DomainObjectFactory.GetObject(PERSONNE, _cMDVSR_QuiId);
                }
                return _cMDVSR_Qui;
            }
            set
            {
                if (value != CMDVSR_Qui)
                {
                    if (value != null)
                    {
                        _cMDVSR_QuiId = value.GetUniqueId();
                        ModifiedProperty["CMDVSR_QuiId"] = value.GetUniqueId();
                        OnPropertyChange("CMDVSR_QuiId", value.GetUniqueId());
                        SetValue(ref _cMDVSR_Qui, value, "CMDVSR_Qui");
                    }
                    else
                    {
                        _cMDVSR_QuiId = null;
                        ModifiedProperty["CMDVSR_QuiId"] = null;
                        OnPropertyChange("CMDVSR_Qui", null);
                        SetValue(ref _cMDVSR_Qui, value, "CMDVSR_Qui");
                    }
                }
            }
        }
        /// <summary>
        /// Nullable time written only through SetValue or Load.
        /// </summary>
        public DateTime? CMDVSR_Quand
        {
            get { return _cMDVSR_Quand; }
            set { SetValue(ref _cMDVSR_Quand, value, "CMDVSR_Quand"); }
        }
        #endregion

        #region Méthodes Publiques
        /// <summary>
        /// The cast throws InvalidCastException for any ModelBase that is not a ModelCommandeVente.
        /// base.Load runs first, then every field is written directly, bypassing the setters, so
        /// this class adds no ModifiedProperty entries or change notices during a load.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            ModelCommandeVente model = (ModelCommandeVente)modelBase;
            // Ids and plain values are copied as they are; a null id in the model leaves the
            // matching link empty, and its getter then returns null without a fetch.
            _numero = model.Numero;
            _note = model.Note;
            // Only ids are copied for links. Cached linked objects are cleared, and a
            // getter fetches only while its cached field is null.
            _statutId = model.StatutId;
            _statut = null;
            _sousStatutId = model.SousStatutId;
            _sousStatut = null;
            _refExterne = model.RefExterne;
            _controleQualite = model.ControleQualite;
            _commandeOuverte = model.CommandeOuverte;
            _dateTransfert = model.DateTransfert;
            _dateLivraisonSouhaite = model.DateLivraisonSouhaite;
            _dateLivraisonPrevue = model.DateLivraisonPrevue;
            _dateDerniereImpression = model.DateDerniereImpression;
            _commentaireDebut = model.CommentaireDebut;
            _commentaireFin = model.CommentaireFin;
            _numeroCommandeClient = model.NumeroCommandeClient;
            _montant = model.Montant;
            _montantDevise = model.MontantDevise;
            _tauxDevise = model.TauxDevise;
            _responsableAffaireId = model.ResponsableAffaireId;
            _responsableAffaire = null;
            _interlocuteurTechniqueId = model.InterlocuteurTechniqueId;
            _interlocuteurTechnique = null;
            _interlocuteurAchatId = model.InterlocuteurAchatId;
            _interlocuteurAchat = null;
            _commercialId = model.CommercialId;
            _commercial = null;
            _deviseId = model.DeviseId;
            _devise = null;
            _incotermId = model.IncotermId;
            _incoterm = null;
            _conditionsPaiementId = model.ConditionsPaiementId;
            _conditionsPaiement = null;
            _siteGestionnaireId = model.SiteGestionnaireId;
            _siteGestionnaire = null;
            _adresseLivraisonId = model.AdresseLivraisonId;
            _adresseLivraison = null;
            _clientId = model.ClientId;
            _client = null;
            _cMDVCREEE_QuiId = model.CMDVCREEE_QuiId;
            _cMDVCREEE_Qui = null;
            _cMDVCREEE_Quand = model.CMDVCREEE_Quand;
            _cMDVARE_QuiId = model.CMDVARE_QuiId;
            _cMDVARE_Qui = null;
            _cMDVARE_Quand = model.CMDVARE_Quand;
            _cMDVENCOUR_QuiId = model.CMDVENCOUR_QuiId;
            _cMDVENCOUR_Qui = null;
            _cMDVENCOUR_Quand = model.CMDVENCOUR_Quand;
            _cMDVSM_QuiId = model.CMDVSM_QuiId;
            _cMDVSM_Qui = null;
            _cMDVSM_Quand = model.CMDVSM_Quand;
            _cMDVSR_QuiId = model.CMDVSR_QuiId;
            _cMDVSR_Qui = null;
            _cMDVSR_Quand = model.CMDVSR_Quand;
            // These base fields are written again here from the model after base.Load has already
            // run, so their final values after a load are the model's.
            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;
            // AfterLoad is called last, so it sees every field of this class and the base fields
            // already set from the model.
            AfterLoad(model);
        }
        #endregion
    }
}
