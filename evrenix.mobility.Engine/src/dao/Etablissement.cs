/*
 * Holds one establishment record as a change-tracked domain object. It keeps plain values such as
 * names, address lines, coordinates and role flags, plus links to other records, each stored as an
 * id and a lazily fetched object. Load fills every field from a ModelEtablissement, then AfterLoad
 * rebuilds the label from the name and city, so right after loading the label matches the loaded
 * data. Each link getter asks DomainObjectFactory for the object only when the cache is empty and
 * an id is known. Each link setter records the new id in ModifiedProperty and raises
 * OnPropertyChange before storing the object. Read-only properties build display, HTML and
 * geocoding forms of the address from the same fields.
 */
using System;
using data;

namespace dao
{
    /// <summary>
    /// Extends DomainObject and uses its SetValue, ModifiedProperty, OnPropertyChange and base
    /// fields such as _libelle and _uniqueId, along with GetUniqueId on the linked objects. Every
    /// link to another record keeps a string id, which the getter loads from, and a separate object
    /// field that is filled from that id on first read or by the setter.
    /// </summary>
    public class Etablissement : DomainObject
    {
        /// <summary>
        /// Plain text values. Each setter changes its field through SetValue; only Load and the
        /// (id, nom) constructor write these fields directly.
        /// </summary>
        private string _code;
        private string _nom;
        private string _note;
        private string _noteSecurise;
        private string _adresse1;
        private string _adresse2;
        private string _adresse3;
        private string _codePostal;
        private string _ville;
        /// <summary>
        /// Id/object pair: _paysId is what Load fills and what the Pays getter loads from, while
        /// _pays stays null until that getter runs or the setter assigns it. Every other Id field
        /// below is paired with an object field in the same way.
        /// </summary>
        private string _paysId;
        private CodeLibelle _pays;
        private string _telephone;
        private string _fax;
        /// <summary>
        /// Coordinates and geocoding quality are stored exactly as given; this class applies no
        /// range check to latitude or longitude.
        /// </summary>
        private decimal _latitude;
        private decimal _longitude;
        private int _qualiteGeocodage;
        private decimal _qteStockHeuresTeleAssistance;
        private string _etablissementClientId;
        private Etablissement _etablissementClient;
        private bool _adresseLivraisonIntervention;
        private bool _adresseFacturation;
        /// <summary>
        /// The role flags are independent booleans; nothing in this class keeps them mutually
        /// exclusive, so one record can be client, supplier, maker and site at once.
        /// </summary>
        private bool _client;
        private bool _fournisseur;
        private bool _fabricant;
        private bool _site;
        private bool _societe;
        private bool _controleReparable;
        /// <summary>
        /// The logo bytes are held by reference: the getter returns the same array it stores, so
        /// editing the array contents in place does not pass through SetValue.
        /// </summary>
        private byte[] _logo;
        private string _articleMainOeuvreId;
        private Article _articleMainOeuvre;
        private string _etablissementSocieteId;
        private Etablissement _etablissementSociete;
        private string _etablissementPrincipalId;
        private Etablissement _etablissementPrincipal;
        private string _etablissementGroupeId;
        private Etablissement _etablissementGroupe;
        private string _adresseFacturationClientId;
        private Etablissement _adresseFacturationClient;
        /// <summary>
        /// These four values are ints rather than bools; the class only stores and returns them and
        /// gives no meaning to particular numbers.
        /// </summary>
        private int _imputDirecteSectionAutorisee;
        private int _aDIArticleStockeAutorise;
        private int _effectif;  
        private int _imputationDirecteParcAutorisee;
        /// <summary>
        /// Kept as decimal so amounts retain exact base-10 digits.
        /// </summary>
        private decimal _capitalSocial;
        private string _numeroEtablissement;
        private string _numeroIntraComm;
        private string _numeroSociete;
        private string _codeNAFId;
        private CodeLibelle _codeNAF;
        private string _refExterne;
        private string _conditionsPaiementAchatId;
        private ConditionPaiement _conditionsPaiementAchat;
        private string _conditionsPaiementClientId;
        private ConditionPaiement _conditionsPaiementClient;
        private string _conditionsPaiementFourId;
        private ConditionPaiement _conditionsPaiementFour;
        private string _conditionsPaiementGestId;
        private ConditionPaiement _conditionsPaiementGest;
        private string _modeReglementAchatId;
        private CodeLibelle _modeReglementAchat;
        private string _modeReglementClientId;
        private CodeLibelle _modeReglementClient;
        private string _modeReglementFournisseurId;
        private CodeLibelle _modeReglementFournisseur;
        private string _modeReglementGestionnaireId;
        private CodeLibelle _modeReglementGestionnaire;
        private string _sectionBudgetaireRegulId;
        private SectionBudgetaire _sectionBudgetaireRegul;
        private string _deviseFournisseurId;
        private CodeLibelle _deviseFournisseur;

        /// <summary>
        /// Chains to the id constructor with an empty string, so a new record starts with an empty
        /// id rather than null.
        /// </summary>
        public Etablissement() : this("") { }

        public Etablissement(string id) : base(id) { }


        /// <summary>
        /// Hands the model to DomainObject's constructor; the Etablissement-specific fields are
        /// only filled by Load, which expects a ModelEtablissement, or by the (id, nom)
        /// constructor.
        /// </summary>
        public Etablissement(ModelBase model) : base(model) { }


        /// <summary>
        /// Every scalar property has this shape: the getter returns the field as stored, and the
        /// setter passes the field by reference to SetValue, so the base class performs the
        /// assignment and any tracking it does.
        /// </summary>
        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                SetValue<string>(ref _code, value);
            }
        }
        /// <summary>
        /// Nom feeds NomComplet and, through AfterLoad, the label; nothing in this class rebuilds
        /// the label when Nom is set later, since only AfterLoad assigns it.
        /// </summary>
        public string Nom
        {
            get
            {
                return _nom;
            }
            set
            {
                SetValue<string>(ref _nom, value);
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
                SetValue<string>(ref _note, value);
            }
        }
        public string NoteSecurise
        {
            get
            {
                return _noteSecurise;
            }
            set
            {
                SetValue<string>(ref _noteSecurise, value);
            }
        }
        /// <summary>
        /// First address line used by AdresseComplete, AdresseVilleCodePostal and GeocodingAddress;
        /// the first two strip a trailing city name from it.
        /// </summary>
        public string Adresse1
        {
            get
            {
                return _adresse1;
            }
            set
            {
                SetValue<string>(ref _adresse1, value);
            }
        }
        /// <summary>
        /// AdresseComplete leaves this line out when it equals the first line after city stripping.
        /// </summary>
        public string Adresse2
        {
            get
            {
                return _adresse2;
            }
            set
            {
                SetValue<string>(ref _adresse2, value);
            }
        }
        public string Adresse3
        {
            get
            {
                return _adresse3;
            }
            set
            {
                SetValue<string>(ref _adresse3, value);
            }
        }
        /// <summary>
        /// The postal code decides the layout of the last address line: with a code, the city joins
        /// it on the same line; without one, the city gets its own line.
        /// </summary>
        public string CodePostal
        {
            get
            {
                return _codePostal;
            }
            set
            {
                SetValue<string>(ref _codePostal, value);
            }
        }
        /// <summary>
        /// The city is appended to NomComplet and to the address builders, and it is matched
        /// against the end of Adresse1 so it is not printed twice.
        /// </summary>
        public string Ville
        {
            get
            {
                return _ville;
            }
            set
            {
                SetValue<string>(ref _ville, value);
            }
        }
        /// <summary>
        /// There is no setter; this id changes only through the Pays setter or Load.
        /// </summary>
        public string PaysId
        {
            get
            {
                return _paysId;
            }
        }
        /// <summary>
        /// Resolves the country from the CODELIBELLE kind on first read and caches it. A null id
        /// yields null without a lookup. If the factory returns null, nothing is cached, so the
        /// next read asks the factory again.
        /// </summary>
        public CodeLibelle Pays
        {
            get
            {
                if (_pays == null && _paysId != null)
                {
                    _pays = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _paysId);
                }
                return _pays;
            }
            set
            {
                // The comparison reads the Pays getter, so an assignment may first fetch the
                // current country from the factory. When != finds the two equal, the setter does
                // nothing: no id change, no ModifiedProperty entry and no event.
                if (value != Pays)
                {
                    if (value != null)
                    {
                        // The new id goes into both the field and ModifiedProperty under "PaysId",
                        // then it is announced. The event fires before SetValue stores the object,
                        // so a handler that reads Pays during it still gets the previously cached
                        // country, if one was cached.
                        _paysId = value.GetUniqueId();
                        ModifiedProperty["PaysId"] = value.GetUniqueId();
                        OnPropertyChange("PaysId", value.GetUniqueId());
                    }

                    else
                    {
                        // Clearing records null under the "PaysId" key but raises the event under
                        // the name "Pays", whereas the non-null branch uses "PaysId"; a listener
                        // has to watch both names to see every change to this link.
                        _paysId = null;
                        ModifiedProperty["PaysId"] = null;
                        OnPropertyChange("Pays", null);
                    }
                    // SetValue runs last, after the id bookkeeping, so the cached object and the
                    // id agree once the setter returns.
                    SetValue<CodeLibelle>(ref _pays, value);
                }
            }
        }
        public string Telephone
        {
            get
            {
                return _telephone;
            }
            set
            {
                SetValue<string>(ref _telephone, value);
            }
        }
        public string Fax
        {
            get
            {
                return _fax;
            }
            set
            {
                SetValue<string>(ref _fax, value);
            }
        }
        public decimal Latitude
        {
            get
            {
                return _latitude;
            }
            set
            {
                SetValue<decimal>(ref _latitude, value);
            }
        }
        public decimal Longitude
        {
            get
            {
                return _longitude;
            }
            set
            {
                SetValue<decimal>(ref _longitude, value);
            }
        }
        /// <summary>
        /// Stored as an int with no check; this class defines no scale for it.
        /// </summary>
        public int QualiteGeocodage
        {
            get
            {
                return _qualiteGeocodage;
            }
            set
            {
                SetValue<int>(ref _qualiteGeocodage, value);
            }
        }
        /// <summary>
        /// A decimal quantity stored as given; nothing here prevents negative values.
        /// </summary>
        public decimal QteStockHeuresTeleAssistance
        {
            get
            {
                return _qteStockHeuresTeleAssistance;
            }
            set
            {
                SetValue<decimal>(ref _qteStockHeuresTeleAssistance, value);
            }
        }
        public string EtablissementClientId
        {
            get
            {
                return _etablissementClientId;
            }
        }
        /// <summary>
        /// Same lazy pattern with the ETABLISSEMENT kind. Because the result is another
        /// Etablissement, links between records are resolved one level at a time on first read, not
        /// loaded as a whole graph.
        /// </summary>
        public Etablissement EtablissementClient
        {
            get
            {
                if (_etablissementClient == null && _etablissementClientId != null)
                {
                    _etablissementClient = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _etablissementClientId);
                }
                return _etablissementClient;
            }
            set
            {
                // Mirrors the Pays setter: the id and ModifiedProperty are updated first, the
                // event uses "EtablissementClientId" for a value and "EtablissementClient" for
                // null, then SetValue stores the object. No check here prevents a record from
                // being linked to itself.
                if (value != EtablissementClient)
                {
                    if (value != null)
                    {
                        _etablissementClientId = value.GetUniqueId();
                        ModifiedProperty["EtablissementClientId"] = value.GetUniqueId();
                        OnPropertyChange("EtablissementClientId", value.GetUniqueId());
                    }

                    else
                    {
                        _etablissementClientId = null;
                        ModifiedProperty["EtablissementClientId"] = null;
                        OnPropertyChange("EtablissementClient", null);
                    }
                    SetValue<Etablissement>(ref _etablissementClient, value);
                }
            }
        }
        /// <summary>
        /// These two flags are plain values with no tie to the AdresseFacturationClient link
        /// further down.
        /// </summary>
        public bool AdresseLivraisonIntervention
        {
            get
            {
                return _adresseLivraisonIntervention;
            }
            set
            {
                SetValue<bool>(ref _adresseLivraisonIntervention, value);
            }
        }
        public bool AdresseFacturation
        {
            get
            {
                return _adresseFacturation;
            }
            set
            {
                SetValue<bool>(ref _adresseFacturation, value);
            }
        }
        public bool Client
        {
            get
            {
                return _client;
            }
            set
            {
                SetValue<bool>(ref _client, value);
            }
        }
        public bool Fournisseur
        {
            get
            {
                return _fournisseur;
            }
            set
            {
                SetValue<bool>(ref _fournisseur, value);
            }
        }
        public bool Fabricant
        {
            get
            {
                return _fabricant;
            }
            set
            {
                SetValue<bool>(ref _fabricant, value);
            }
        }
        public bool Site
        {
            get
            {
                return _site;
            }
            set
            {
                SetValue<bool>(ref _site, value);
            }
        }
        public bool Societe
        {
            get
            {
                return _societe;
            }
            set
            {
                SetValue<bool>(ref _societe, value);
            }
        }
        public bool ControleReparable
        {
            get
            {
                return _controleReparable;
            }
            set
            {
                SetValue<bool>(ref _controleReparable, value);
            }
        }
        /// <summary>
        /// Assigning a new array goes through SetValue like any other value, but whether two
        /// different arrays with equal bytes count as a change is up to SetValue.
        /// </summary>
        public byte[] Logo
        {
            get
            {
                return _logo;
            }
            set
            {
                SetValue<byte[]>(ref _logo, value);
            }
        }
        public string ArticleMainOeuvreId
        {
            get
            {
                return _articleMainOeuvreId;
            }
        }
        /// <summary>
        /// Resolves an Article through the ARTICLE kind. The explicit cast throws
        /// InvalidCastException if the factory returns a non-null object of another type for this
        /// id.
        /// </summary>
        public Article ArticleMainOeuvre
        {
            get
            {
                if (_articleMainOeuvre == null && _articleMainOeuvreId != null)
                {
                    _articleMainOeuvre = (Article)DomainObjectFactory.GetObject(ARTICLE, _articleMainOeuvreId);
                }
                return _articleMainOeuvre;
            }
            set
            {
                // A change is tracked under "ArticleMainOeuvreId" in ModifiedProperty; the object
                // itself is stored only through SetValue at the end.
                if (value != ArticleMainOeuvre)
                {
                    if (value != null)
                    {
                        _articleMainOeuvreId = value.GetUniqueId();
                        ModifiedProperty["ArticleMainOeuvreId"] = value.GetUniqueId();
                        OnPropertyChange("ArticleMainOeuvreId", value.GetUniqueId());
                    }

                    else
                    {
                        _articleMainOeuvreId = null;
                        ModifiedProperty["ArticleMainOeuvreId"] = null;
                        OnPropertyChange("ArticleMainOeuvre", null);
                    }
                    SetValue<Article>(ref _articleMainOeuvre, value);
                }
            }
        }
        public string EtablissementSocieteId
        {
            get
            {
                return _etablissementSocieteId;
            }
        }
        /// <summary>
        /// Another ETABLISSEMENT link. The class does not require the linked record to have its
        /// Societe flag set.
        /// </summary>
        public Etablissement EtablissementSociete
        {
            get
            {
                if (_etablissementSociete == null && _etablissementSocieteId != null)
                {
                    _etablissementSociete = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _etablissementSocieteId);
                }
                return _etablissementSociete;
            }
            set
            {
                if (value != EtablissementSociete)
                {
                    if (value != null)
                    {
                        _etablissementSocieteId = value.GetUniqueId();
                        ModifiedProperty["EtablissementSocieteId"] = value.GetUniqueId();
                        OnPropertyChange("EtablissementSocieteId", value.GetUniqueId());
                    }

                    else
                    {
                        _etablissementSocieteId = null;
                        ModifiedProperty["EtablissementSocieteId"] = null;
                        OnPropertyChange("EtablissementSociete", null);
                    }
                    SetValue<Etablissement>(ref _etablissementSociete, value);
                }
            }
        }
        public string EtablissementPrincipalId
        {
            get
            {
                return _etablissementPrincipalId;
            }
        }
        /// <summary>
        /// Same lazy lookup and setter pattern as the other Etablissement links; each keeps its own
        /// id key in ModifiedProperty and its own pair of event names.
        /// </summary>
        public Etablissement EtablissementPrincipal
        {
            get
            {
                if (_etablissementPrincipal == null && _etablissementPrincipalId != null)
                {
                    _etablissementPrincipal = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _etablissementPrincipalId);
                }
                return _etablissementPrincipal;
            }
            set
            {
                if (value != EtablissementPrincipal)
                {
                    if (value != null)
                    {
                        _etablissementPrincipalId = value.GetUniqueId();
                        ModifiedProperty["EtablissementPrincipalId"] = value.GetUniqueId();
                        OnPropertyChange("EtablissementPrincipalId", value.GetUniqueId());
                    }

                    else
                    {
                        _etablissementPrincipalId = null;
                        ModifiedProperty["EtablissementPrincipalId"] = null;
                        OnPropertyChange("EtablissementPrincipal", null);
                    }
                    SetValue<Etablissement>(ref _etablissementPrincipal, value);
                }
            }
        }
        public string EtablissementGroupeId
        {
            get
            {
                return _etablissementGroupeId;
            }
        }
        /// <summary>
        /// Group link, resolved through the ETABLISSEMENT kind like the client, company and
        /// main-record links.
        /// </summary>
        public Etablissement EtablissementGroupe
        {
            get
            {
                if (_etablissementGroupe == null && _etablissementGroupeId != null)
                {
                    _etablissementGroupe = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _etablissementGroupeId);
                }
                return _etablissementGroupe;
            }
            set
            {
                if (value != EtablissementGroupe)
                {
                    if (value != null)
                    {
                        _etablissementGroupeId = value.GetUniqueId();
                        ModifiedProperty["EtablissementGroupeId"] = value.GetUniqueId();
                        OnPropertyChange("EtablissementGroupeId", value.GetUniqueId());
                    }

                    else
                    {
                        _etablissementGroupeId = null;
                        ModifiedProperty["EtablissementGroupeId"] = null;
                        OnPropertyChange("EtablissementGroupe", null);
                    }
                    SetValue<Etablissement>(ref _etablissementGroupe, value);
                }
            }
        }
        public string AdresseFacturationClientId
        {
            get
            {
                return _adresseFacturationClientId;
            }
        }
        /// <summary>
        /// This link is separate from the AdresseFacturation boolean: the flag is a plain value,
        /// while this points to another record, and the class does not cross-check the two.
        /// </summary>
        public Etablissement AdresseFacturationClient
        {
            get
            {
                if (_adresseFacturationClient == null && _adresseFacturationClientId != null)
                {
                    _adresseFacturationClient = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _adresseFacturationClientId);
                }
                return _adresseFacturationClient;
            }
            set
            {
                if (value != AdresseFacturationClient)
                {
                    if (value != null)
                    {
                        _adresseFacturationClientId = value.GetUniqueId();
                        ModifiedProperty["AdresseFacturationClientId"] = value.GetUniqueId();
                        OnPropertyChange("AdresseFacturationClientId", value.GetUniqueId());
                    }

                    else
                    {
                        _adresseFacturationClientId = null;
                        ModifiedProperty["AdresseFacturationClientId"] = null;
                        OnPropertyChange("AdresseFacturationClient", null);
                    }
                    SetValue<Etablissement>(ref _adresseFacturationClient, value);
                }
            }
        }
        /// <summary>
        /// Held as an int like the other three permission-style values and written only through
        /// SetValue or Load.
        /// </summary>
        public int ImputDirecteSectionAutorisee
        {
            get
            {
                return _imputDirecteSectionAutorisee;
            }
            set
            {
                SetValue<int>(ref _imputDirecteSectionAutorisee, value);
            }
        }
        public int ADIArticleStockeAutorise
        {
            get
            {
                return _aDIArticleStockeAutorise;
            }
            set
            {
                SetValue<int>(ref _aDIArticleStockeAutorise, value);
            }
        }
        public int Effectif
        {
            get
            {
                return _effectif;
            }
            set
            {
                SetValue<int>(ref _effectif, value);
            }
        } 
        public int ImputationDirecteParcAutorisee
        {
            get
            {
                return _imputationDirecteParcAutorisee;
            }
            set
            {
                SetValue<int>(ref _imputationDirecteParcAutorisee, value);
            }
        }
        public decimal CapitalSocial
        {
            get
            {
                return _capitalSocial;
            }
            set
            {
                SetValue<decimal>(ref _capitalSocial, value);
            }
        }
        public string NumeroEtablissement
        {
            get
            {
                return _numeroEtablissement;
            }
            set
            {
                SetValue<string>(ref _numeroEtablissement, value);
            }
        }
        public string NumeroIntraComm
        {
            get
            {
                return _numeroIntraComm;
            }
            set
            {
                SetValue<string>(ref _numeroIntraComm, value);
            }
        }
        public string NumeroSociete
        {
            get
            {
                return _numeroSociete;
            }
            set
            {
                SetValue<string>(ref _numeroSociete, value);
            }
        }
        /// <summary>
        /// Read-only id; it changes only through the CodeNAF setter or Load.
        /// </summary>
        public string CodeNAFId
        {
            get
            {
                return _codeNAFId;
            }
        }
        /// <summary>
        /// Uses the same CODELIBELLE kind as Pays, the payment modes and the supplier currency;
        /// across these lookups, the only argument that differs is the id.
        /// </summary>
        public CodeLibelle CodeNAF
        {
            get
            {
                if (_codeNAF == null && _codeNAFId != null)
                {
                    _codeNAF = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _codeNAFId);
                }
                return _codeNAF;
            }
            set
            {
                if (value != CodeNAF)
                {
                    if (value != null)
                    {
                        _codeNAFId = value.GetUniqueId();
                        ModifiedProperty["CodeNAFId"] = value.GetUniqueId();
                        OnPropertyChange("CodeNAFId", value.GetUniqueId());
                    }

                    else
                    {
                        _codeNAFId = null;
                        ModifiedProperty["CodeNAFId"] = null;
                        OnPropertyChange("CodeNAF", null);
                    }
                    SetValue<CodeLibelle>(ref _codeNAF, value);
                }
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
                SetValue<string>(ref _refExterne, value);
            }
        }
        public string ConditionsPaiementAchatId
        {
            get
            {
                return _conditionsPaiementAchatId;
            }
        }
        /// <summary>
        /// The four payment-condition links (Achat, Client, Four, Gest) share the CONDITIONPAIEMENT
        /// kind and the same lazy-load and set pattern, and each tracks its own id key in
        /// ModifiedProperty.
        /// </summary>
        public ConditionPaiement ConditionsPaiementAchat
        {
            get
            {
                if (_conditionsPaiementAchat == null && _conditionsPaiementAchatId != null)
                {
                    _conditionsPaiementAchat = (ConditionPaiement)DomainObjectFactory.GetObject(CONDITIONPAIEMENT, _conditionsPaiementAchatId);
                }
                return _conditionsPaiementAchat;
            }
            set
            {
                if (value != ConditionsPaiementAchat)
                {
                    if (value != null)
                    {
                        _conditionsPaiementAchatId = value.GetUniqueId();
                        ModifiedProperty["ConditionsPaiementAchatId"] = value.GetUniqueId();
                        OnPropertyChange("ConditionsPaiementAchatId", value.GetUniqueId());
                    }

                    else
                    {
                        _conditionsPaiementAchatId = null;
                        ModifiedProperty["ConditionsPaiementAchatId"] = null;
                        OnPropertyChange("ConditionsPaiementAchat", null);
                    }
                    SetValue<ConditionPaiement>(ref _conditionsPaiementAchat, value);
                }
            }
        }
        public string ConditionsPaiementClientId
        {
            get
            {
                return _conditionsPaiementClientId;
            }
        }
        /// <summary>
        /// Resolved and cached independently of the other payment conditions, so reading one never
        /// loads the others.
        /// </summary>
        public ConditionPaiement ConditionsPaiementClient
        {
            get
            {
                if (_conditionsPaiementClient == null && _conditionsPaiementClientId != null)
                {
                    _conditionsPaiementClient = (ConditionPaiement)DomainObjectFactory.GetObject(CONDITIONPAIEMENT, _conditionsPaiementClientId);
                }
                return _conditionsPaiementClient;
            }
            set
            {
                if (value != ConditionsPaiementClient)
                {
                    if (value != null)
                    {
                        _conditionsPaiementClientId = value.GetUniqueId();
                        ModifiedProperty["ConditionsPaiementClientId"] = value.GetUniqueId();
                        OnPropertyChange("ConditionsPaiementClientId", value.GetUniqueId());
                    }

                    else
                    {
                        _conditionsPaiementClientId = null;
                        ModifiedProperty["ConditionsPaiementClientId"] = null;
                        OnPropertyChange("ConditionsPaiementClient", null);
                    }
                    SetValue<ConditionPaiement>(ref _conditionsPaiementClient, value);
                }
            }
        }
        public string ConditionsPaiementFourId
        {
            get
            {
                return _conditionsPaiementFourId;
            }
        }
        /// <summary>
        /// Same CONDITIONPAIEMENT lookup; the cached object is filled only on first read with a
        /// non-null id.
        /// </summary>
        public ConditionPaiement ConditionsPaiementFour
        {
            get
            {
                if (_conditionsPaiementFour == null && _conditionsPaiementFourId != null)
                {
                    _conditionsPaiementFour = (ConditionPaiement)DomainObjectFactory.GetObject(CONDITIONPAIEMENT, _conditionsPaiementFourId);
                }
                return _conditionsPaiementFour;
            }
            set
            {
                if (value != ConditionsPaiementFour)
                {
                    if (value != null)
                    {
                        _conditionsPaiementFourId = value.GetUniqueId();
                        ModifiedProperty["ConditionsPaiementFourId"] = value.GetUniqueId();
                        OnPropertyChange("ConditionsPaiementFourId", value.GetUniqueId());
                    }

                    else
                    {
                        _conditionsPaiementFourId = null;
                        ModifiedProperty["ConditionsPaiementFourId"] = null;
                        OnPropertyChange("ConditionsPaiementFour", null);
                    }
                    SetValue<ConditionPaiement>(ref _conditionsPaiementFour, value);
                }
            }
        }
        public string ConditionsPaiementGestId
        {
            get
            {
                return _conditionsPaiementGestId;
            }
        }
        /// <summary>
        /// Last of the payment-condition links; clearing it raises the event under
        /// "ConditionsPaiementGest" rather than the Id name.
        /// </summary>
        public ConditionPaiement ConditionsPaiementGest
        {
            get
            {
                if (_conditionsPaiementGest == null && _conditionsPaiementGestId != null)
                {
                    _conditionsPaiementGest = (ConditionPaiement)DomainObjectFactory.GetObject(CONDITIONPAIEMENT, _conditionsPaiementGestId);
                }
                return _conditionsPaiementGest;
            }
            set
            {
                if (value != ConditionsPaiementGest)
                {
                    if (value != null)
                    {
                        _conditionsPaiementGestId = value.GetUniqueId();
                        ModifiedProperty["ConditionsPaiementGestId"] = value.GetUniqueId();
                        OnPropertyChange("ConditionsPaiementGestId", value.GetUniqueId());
                    }

                    else
                    {
                        _conditionsPaiementGestId = null;
                        ModifiedProperty["ConditionsPaiementGestId"] = null;
                        OnPropertyChange("ConditionsPaiementGest", null);
                    }
                    SetValue<ConditionPaiement>(ref _conditionsPaiementGest, value);
                }
            }
        }
        public string ModeReglementAchatId
        {
            get
            {
                return _modeReglementAchatId;
            }
        }
        /// <summary>
        /// Payment modes resolve to CodeLibelle through the CODELIBELLE kind, not to
        /// ConditionPaiement like the payment conditions above.
        /// </summary>
        public CodeLibelle ModeReglementAchat
        {
            get
            {
                if (_modeReglementAchat == null && _modeReglementAchatId != null)
                {
                    _modeReglementAchat = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _modeReglementAchatId);
                }
                return _modeReglementAchat;
            }
            set
            {
                if (value != ModeReglementAchat)
                {
                    if (value != null)
                    {
                        _modeReglementAchatId = value.GetUniqueId();
                        ModifiedProperty["ModeReglementAchatId"] = value.GetUniqueId();
                        OnPropertyChange("ModeReglementAchatId", value.GetUniqueId());
                    }

                    else
                    {
                        _modeReglementAchatId = null;
                        ModifiedProperty["ModeReglementAchatId"] = null;
                        OnPropertyChange("ModeReglementAchat", null);
                    }
                    SetValue<CodeLibelle>(ref _modeReglementAchat, value);
                }
            }
        }
        public string ModeReglementClientId
        {
            get
            {
                return _modeReglementClientId;
            }
        }
        /// <summary>
        /// Same CODELIBELLE lookup as the purchase mode; each mode keeps its own id and cache.
        /// </summary>
        public CodeLibelle ModeReglementClient
        {
            get
            {
                if (_modeReglementClient == null && _modeReglementClientId != null)
                {
                    _modeReglementClient = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _modeReglementClientId);
                }
                return _modeReglementClient;
            }
            set
            {
                if (value != ModeReglementClient)
                {
                    if (value != null)
                    {
                        _modeReglementClientId = value.GetUniqueId();
                        ModifiedProperty["ModeReglementClientId"] = value.GetUniqueId();
                        OnPropertyChange("ModeReglementClientId", value.GetUniqueId());
                    }

                    else
                    {
                        _modeReglementClientId = null;
                        ModifiedProperty["ModeReglementClientId"] = null;
                        OnPropertyChange("ModeReglementClient", null);
                    }
                    SetValue<CodeLibelle>(ref _modeReglementClient, value);
                }
            }
        }
        public string ModeReglementFournisseurId
        {
            get
            {
                return _modeReglementFournisseurId;
            }
        }
        /// <summary>
        /// The supplier payment mode follows the shared link pattern; setting an equal value raises
        /// no event.
        /// </summary>
        public CodeLibelle ModeReglementFournisseur
        {
            get
            {
                if (_modeReglementFournisseur == null && _modeReglementFournisseurId != null)
                {
                    _modeReglementFournisseur = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _modeReglementFournisseurId);
                }
                return _modeReglementFournisseur;
            }
            set
            {
                if (value != ModeReglementFournisseur)
                {
                    if (value != null)
                    {
                        _modeReglementFournisseurId = value.GetUniqueId();
                        ModifiedProperty["ModeReglementFournisseurId"] = value.GetUniqueId();
                        OnPropertyChange("ModeReglementFournisseurId", value.GetUniqueId());
                    }

                    else
                    {
                        _modeReglementFournisseurId = null;
                        ModifiedProperty["ModeReglementFournisseurId"] = null;
                        OnPropertyChange("ModeReglementFournisseur", null);
                    }
                    SetValue<CodeLibelle>(ref _modeReglementFournisseur, value);
                }
            }
        }
        public string ModeReglementGestionnaireId
        {
            get
            {
                return _modeReglementGestionnaireId;
            }
        }
        /// <summary>
        /// The manager payment mode is the last of the four CODELIBELLE payment-mode links.
        /// </summary>
        public CodeLibelle ModeReglementGestionnaire
        {
            get
            {
                if (_modeReglementGestionnaire == null && _modeReglementGestionnaireId != null)
                {
                    _modeReglementGestionnaire = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _modeReglementGestionnaireId);
                }
                return _modeReglementGestionnaire;
            }
            set
            {
                if (value != ModeReglementGestionnaire)
                {
                    if (value != null)
                    {
                        _modeReglementGestionnaireId = value.GetUniqueId();
                        ModifiedProperty["ModeReglementGestionnaireId"] = value.GetUniqueId();
                        OnPropertyChange("ModeReglementGestionnaireId", value.GetUniqueId());
                    }

                    else
                    {
                        _modeReglementGestionnaireId = null;
                        ModifiedProperty["ModeReglementGestionnaireId"] = null;
                        OnPropertyChange("ModeReglementGestionnaire", null);
                    }
                    SetValue<CodeLibelle>(ref _modeReglementGestionnaire, value);
                }
            }
        }
        /// <summary>
        /// Read-only id; it changes only through the SectionBudgetaireRegul setter or Load.
        /// </summary>
        public string SectionBudgetaireRegulId
        {
            get
            {
                return _sectionBudgetaireRegulId;
            }
        }
        /// <summary>
        /// Resolves through the SECTIONBUDGETAIRE kind and casts to SectionBudgetaire; it is cached
        /// after the first non-null result.
        /// </summary>
        public SectionBudgetaire SectionBudgetaireRegul
        {
            get
            {
                if (_sectionBudgetaireRegul == null && _sectionBudgetaireRegulId != null)
                {
                    _sectionBudgetaireRegul = (SectionBudgetaire)DomainObjectFactory.GetObject(SECTIONBUDGETAIRE, _sectionBudgetaireRegulId);
                }
                return _sectionBudgetaireRegul;
            }
            set
            {
                if (value != SectionBudgetaireRegul)
                {
                    if (value != null)
                    {
                        _sectionBudgetaireRegulId = value.GetUniqueId();
                        ModifiedProperty["SectionBudgetaireRegulId"] = value.GetUniqueId();
                        OnPropertyChange("SectionBudgetaireRegulId", value.GetUniqueId());
                    }

                    else
                    {
                        _sectionBudgetaireRegulId = null;
                        ModifiedProperty["SectionBudgetaireRegulId"] = null;
                        OnPropertyChange("SectionBudgetaireRegul", null);
                    }
                    SetValue<SectionBudgetaire>(ref _sectionBudgetaireRegul, value);
                }
            }
        }
        public string DeviseFournisseurId
        {
            get
            {
                return _deviseFournisseurId;
            }
        }
        /// <summary>
        /// The supplier currency is another CODELIBELLE link, fetched on first read and cached.
        /// </summary>
        public CodeLibelle DeviseFournisseur
        {
            get
            {
                if (_deviseFournisseur == null && _deviseFournisseurId != null)
                {
                    _deviseFournisseur = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _deviseFournisseurId);
                }
                return _deviseFournisseur;
            }
            set
            {
                if (value != DeviseFournisseur)
                {
                    if (value != null)
                    {
                        _deviseFournisseurId = value.GetUniqueId();
                        ModifiedProperty["DeviseFournisseurId"] = value.GetUniqueId();
                        OnPropertyChange("DeviseFournisseurId", value.GetUniqueId());
                    }

                    else
                    {
                        _deviseFournisseurId = null;
                        ModifiedProperty["DeviseFournisseurId"] = null;
                        OnPropertyChange("DeviseFournisseur", null);
                    }
                    SetValue<CodeLibelle>(ref _deviseFournisseur, value);
                }
            }
        }

        /// <summary>
        /// Copies the model into the fields in one pass. It writes them directly rather than
        /// through the setters, so none of the setters' ModifiedProperty writes or OnPropertyChange
        /// calls run for these assignments.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            // base.Load has already run when this cast executes, so a ModelBase of another subtype
            // throws InvalidCastException after the base part of the load is done.
            ModelEtablissement model = (ModelEtablissement)modelBase;
            _code = model.Code;
            _nom = model.Nom;
            _note = model.Note;
            _noteSecurise = model.NoteSecurise;
            _adresse1 = model.Adresse1;
            _adresse2 = model.Adresse2;
            _adresse3 = model.Adresse3;
            _codePostal = model.CodePostal;
            _ville = model.Ville;
            // Only ids are copied for links; the object fields keep whatever they held, and an
            // empty cache is filled from these ids on the next getter call.
            _paysId = model.PaysId;
            _telephone = model.Telephone;
            _fax = model.Fax;
            _latitude = model.Latitude;
            _longitude = model.Longitude;
            _qualiteGeocodage = model.QualiteGeocodage;
            _qteStockHeuresTeleAssistance = model.QteStockHeuresTeleAssistance;
            _etablissementClientId = model.EtablissementClientId;
            _adresseLivraisonIntervention = model.AdresseLivraisonIntervention;
            _adresseFacturation = model.AdresseFacturation;
            _client = model.Client;
            _fournisseur = model.Fournisseur;
            _fabricant = model.Fabricant;
            _site = model.Site;
            _societe = model.Societe;            
            _controleReparable = model.ControleReparable;
            // The logo array reference is shared with the model, not copied.
            _logo = model.Logo;
            _articleMainOeuvreId = model.ArticleMainOeuvreId;
            _etablissementSocieteId = model.EtablissementSocieteId;
            _etablissementPrincipalId = model.EtablissementPrincipalId;
            _etablissementGroupeId = model.EtablissementGroupeId;
            _adresseFacturationClientId = model.AdresseFacturationClientId;
            _imputDirecteSectionAutorisee = model.ImputDirecteSectionAutorisee;
            _aDIArticleStockeAutorise = model.ADIArticleStockeAutorise;
            _effectif = model.Effectif;
            _imputationDirecteParcAutorisee = model.ImputationDirecteParcAutorisee;
            _capitalSocial = model.CapitalSocial;
            _numeroEtablissement = model.NumeroEtablissement;
            _numeroIntraComm = model.NumeroIntraComm;
            _numeroSociete = model.NumeroSociete;
            _codeNAFId = model.CodeNAFId;
            _refExterne = model.RefExterne;
            _conditionsPaiementAchatId = model.ConditionsPaiementAchatId;
            _conditionsPaiementClientId = model.ConditionsPaiementClientId;
            _conditionsPaiementFourId = model.ConditionsPaiementFourId;
            _conditionsPaiementGestId = model.ConditionsPaiementGestId;
            _modeReglementAchatId = model.ModeReglementAchatId;
            _modeReglementClientId = model.ModeReglementClientId;
            _modeReglementFournisseurId = model.ModeReglementFournisseurId;
            _modeReglementGestionnaireId = model.ModeReglementGestionnaireId;
            _sectionBudgetaireRegulId = model.SectionBudgetaireRegulId;
            _deviseFournisseurId = model.DeviseFournisseurId;
            // The shared DomainObject fields are assigned again from modelBase after the
            // Etablissement fields; the _libelle set here is replaced by AfterLoad straight after.
            _dateCreation = modelBase.DateCreation;
            _dateModif = modelBase.DateModif;
            _dateDerniereSynchro = modelBase.DateDerniereSynchro;
            _id = modelBase.Id;
            _libelle = modelBase.Libelle;
            _userModifId = modelBase.UserModifId;
            _userCreationId = modelBase.UserCreationId;
            _actif = modelBase.Actif;
            _uniqueId = modelBase.UniqueId;
            // AfterLoad must come last, because it builds the label from _nom and _ville, which
            // only hold the loaded values once the copies above are done.
            AfterLoad(model);
        }

        /// <summary>
        /// Writes the name field directly and skips SetValue; the label is not built here, since
        /// only AfterLoad assigns it.
        /// </summary>
        public Etablissement(string id, string nom) : base(id)
        {
            _nom = nom;
        }

        /// <summary>
        /// Joins name and city with " / " when the city is non-empty, so Nom "Atelier" with Ville
        /// "Lyon" gives "Atelier / Lyon". A null name with a city gives " / Lyon", because
        /// concatenation treats null as empty. With no city, the name is returned as is, possibly
        /// null.
        /// </summary>
        public string NomComplet
        {
            get
            {
                string str = Nom;
                if (!string.IsNullOrEmpty(Ville))
                {
                    str += " / " + Ville;
                }
                return str;
            }
        }

        /// <summary>
        /// Builds a multi-line postal address separated by Environment.NewLine. For Adresse1 "3
        /// place Bellecour", postal code "69002" and city "Lyon", it returns "3 place Bellecour", a
        /// newline, then "69002 Lyon". When every part is empty it returns an empty string, never
        /// null.
        /// </summary>
        public string AdresseComplete
        {
            get
            {
                string str = Adresse1;
                // When the first line ends with the city, the city is removed so it is not printed
                // twice. Replace removes every occurrence, so "5 rue Lyon Lyon" with city "Lyon"
                // becomes "5 rue"; both the match and the removal are case-sensitive.
                if (!string.IsNullOrEmpty(Ville) && str != null && str.EndsWith(Ville))
                {
                    str = str.Replace(Ville, "").Trim();
                }
                // The comparison uses the already stripped first line. If Adresse1 is null and
                // other parts exist, the result starts with a newline, because null concatenates
                // as empty.
                if (!string.IsNullOrEmpty(Adresse2) && str != Adresse2)
                {
                    str += Environment.NewLine + Adresse2;
                }
                if (!string.IsNullOrEmpty(Adresse3))
                {
                    str += Environment.NewLine + Adresse3;
                }
                if (!string.IsNullOrEmpty(CodePostal))
                {
                    str += Environment.NewLine + CodePostal;
                }
                // With a postal code, the city follows it after a space on the same line; without
                // one, it starts a new line.
                if (!string.IsNullOrEmpty(Ville))
                {
                    str += string.IsNullOrEmpty(CodePostal) ? Environment.NewLine + Ville : " " + Ville;
                }
                return str ?? string.Empty;
            }
        }

        /// <summary>
        /// Produces a one-line query joined with "+" in the order street, city, postal code,
        /// country. For "10, rue X", "Paris", "75001" and a country labelled "France" it gives "10
        /// rue X+Paris+75001+France". Trim removes only surrounding whitespace, so an empty street
        /// leaves a leading "+".
        /// </summary>
        public string GeocodingAddress
        {
            get
            {
                // A null first line is treated as empty, as the other address builders do.
                string str = (Adresse1 ?? string.Empty).Replace(",", "");
                // Commas are removed only from the street and the city; the postal code and the
                // country label are appended unchanged.
                if (!string.IsNullOrEmpty(Ville))
                    str += "+" + Ville.Replace(",", "");
                if (!string.IsNullOrEmpty(CodePostal))
                    str += "+" + CodePostal;
                // Reading Pays here can trigger a factory lookup of the country if it is not
                // cached yet.
                if (Pays != null && !string.IsNullOrEmpty(Pays.Libelle))
                    str += "+" + Pays?.Libelle;
                return str.Trim();
            }
        }


        /// <summary>
        /// Same steps as AdresseComplete with Adresse2 and Adresse3 left out. For "8 quai Lyon"
        /// with postal code "69001" and city "Lyon", the first line becomes "8 quai" and the second
        /// "69001 Lyon". Returns an empty string rather than null.
        /// </summary>
        public string AdresseVilleCodePostal
        {
            get
            {
                string str = Adresse1;
                if (!string.IsNullOrEmpty(Ville) && str != null && str.EndsWith(Ville))
                {
                    str = str.Replace(Ville, "").Trim();
                }
                if (!string.IsNullOrEmpty(CodePostal))
                {
                    str += Environment.NewLine + CodePostal;
                }
                if (!string.IsNullOrEmpty(Ville))
                {
                    str += string.IsNullOrEmpty(CodePostal) ? Environment.NewLine + Ville : " " + Ville;
                }
                return str ?? string.Empty;
            }
        }

        /// <summary>
        /// Relies on AdresseComplete separating its lines with Environment.NewLine; if that
        /// separator changes, this replacement no longer produces &lt;br/&gt; tags.
        /// </summary>
        public string AdresseCompleteHtml
        {
            get
            {
                return AdresseComplete.Replace(Environment.NewLine, "<br/>");
            }
        }

        /// <summary>
        /// Ignores its model argument and sets the label from NomComplet, so after Load a record
        /// named "Atelier" in "Lyon" is labelled "Atelier / Lyon" whatever Libelle the model
        /// carried.
        /// </summary>
        public override void AfterLoad(ModelBase model)
        {
            _libelle = NomComplet;
        }
    }
}
