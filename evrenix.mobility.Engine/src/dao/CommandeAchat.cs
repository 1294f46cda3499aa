/*
 * Holds one purchase order as an in-memory domain object, built on DomainObject. Plain values such
 * as texts, dates, flags and amounts are stored directly and written through the base SetValue
 * helper. Each linked record is kept as a pair: a string id that Load fills and a cached object
 * that is fetched from DomainObjectFactory the first time its getter is read. Setting a linked
 * record updates the id, records the new id in ModifiedProperty, raises OnPropertyChange and then
 * stores the object through SetValue. Load copies every field from a data.ModelCommandeAchat
 * without going through the setters and finishes by calling AfterLoad.
 */
using System;

namespace dao
{
  /// <summary>
  /// Purchase order entity. Every reference property here follows one shape: a read-only XxxId
  /// property exposing the stored key, and an object property that resolves that key on demand and
  /// keeps the id in step when assigned.
  /// </summary>
  public class CommandeAchat : DomainObject
  {
    private string _numero;
    private string _note;
    /// <summary>
    /// Id and cached object for the status. Load sets only the id; the object stays null until the
    /// Statut getter resolves it. The same id-plus-object pairing is used for every linked record
    /// below.
    /// </summary>
    private string _statutId;
    private Statut _statut;
    private string _sousStatutId;
    private SousStatut _sousStatut;
    private string _fournisseurId;
    private Etablissement _fournisseur;
    private string _acheteurId;
    private Personne _acheteur;
    private string _refExterne;
    private DateTime _dateTransfert;
    private string _deviseId;
    private Devise _devise;
    private string _incotermId;
    private CodeLibelle _incoterm;
    private string _modeTransportId;
    private CodeLibelle _modeTransport;
    private string _interlocuteurId;
    private Personne _interlocuteur;
    private string _modeReglementId;
    private CodeLibelle _modeReglement;
    private string _conditionPaiementId;
    private ConditionPaiement _conditionPaiement;
    private string _siteGestionnaireId;
    private Etablissement _siteGestionnaire;
    private string _signataireId;
    private Personne _signataire;
    /// <summary>
    /// Explicitly false, which is also the bool default, so a freshly constructed order starts with
    /// both flags off until Load or a setter changes them.
    /// </summary>
    private bool _controleQualite = false;
    private bool _commandeOuverte = false;
    /// <summary>
    /// Non-nullable DateTime fields, so an order that has not been loaded or assigned holds
    /// default(DateTime), that is DateTime.MinValue, rather than null.
    /// </summary>
    private DateTime _dateLivraisonSouhaite;
    private DateTime _dateLivraisonPrevue;
    private DateTime _dateDerniereImpression;
    private string _adresseFacturationId;
    private Etablissement _adresseFacturation;
    private string _commentaireDebut;
    private string _commentaireFin;
    /// <summary>
    /// The three decimals are independent stored values; nothing in this class computes one from
    /// the others.
    /// </summary>
    private decimal _montant;
    private decimal _montantDevise;
    private decimal _tauxDevise;
    /// <summary>
    /// Each of the six Qui/Quand groups pairs a Personne reference, held as id plus cached object,
    /// with a nullable timestamp, so an unset time reads as null rather than DateTime.MinValue.
    /// </summary>
    private string _cMDACREEE_QuiId;
    private Personne _cMDACREEE_Qui;
    private DateTime? _cMDACREEE_Quand;
    private string _cMDAAR_QuiId;
    private Personne _cMDAAR_Qui;
    private DateTime? _cMDAAR_Quand;
    private string _cMDAENCOUR_QuiId;
    private Personne _cMDAENCOUR_Qui;
    private DateTime? _cMDAENCOUR_Quand;
    private string _cMDASIGNEE_QuiId;
    private Personne _cMDASIGNEE_Qui;
    private DateTime? _cMDASIGNEE_Quand;
    private string _cMDASM_QuiId;
    private Personne _cMDASM_Qui;
    private DateTime? _cMDASM_Quand;
    private string _cMDASR_QuiId;
    private Personne _cMDASR_Qui;
    private DateTime? _cMDASR_Quand;

    /// <summary>
    /// Delegates to the id constructor with an empty string, so every construction path ends in a
    /// base constructor.
    /// </summary>
    public CommandeAchat() : this("")
    {
    }

    public CommandeAchat(string id) : base(id)
    {
    }

    /// <summary>
    /// Hands the data model to the base constructor; any loading it triggers happens in
    /// DomainObject, with Load below supplying the field copy for this type.
    /// </summary>
    public CommandeAchat(data.ModelBase model) : base(model)
    {
    }

    /// <summary>
    /// Scalar properties delegate to SetValue with the property name as a string, so renaming a
    /// property requires updating that literal as well or the change is reported under the old
    /// name.
    /// </summary>
    public string Numero
    {
      get => _numero;
      set => SetValue(ref _numero, value, "Numero");
    }

    public string Note
    {
      get => _note;
      set => SetValue(ref _note, value, "Note");
    }

    /// <summary>
    /// Read-only: the only ways to change this id are assigning Statut or calling Load.
    /// </summary>
    public string StatutId => _statutId;

    /// <summary>
    /// Lazily resolved reference to the status record, using the STATUT type key for the factory
    /// lookup.
    /// </summary>
    public Statut Statut
    {
      get
      {
        // Fetches only when the cache is empty and an id exists. With a null id the getter returns
        // null without calling the factory; once fetched, later reads return the cached object
        // without another lookup.
        if (_statut == null && _statutId != null)
          _statut = (Statut) DomainObjectFactory.GetObject(STATUT, _statutId);
        return _statut;
      }
      set
      {
        // The comparison reads the Statut getter, not the field, so if only the id is known a
        // factory lookup runs first. Assigning the object already held therefore returns before
        // any id, ModifiedProperty or notification is touched.
        if (value == Statut) return;
        if (value != null)
        {
          // The id is written before SetValue so that anything reacting to the change already sees
          // the matching StatutId. ModifiedProperty is keyed by the Id name and stores the key,
          // not the object.
          _statutId = value.GetUniqueId();
          ModifiedProperty["StatutId"] = value.GetUniqueId();
          OnPropertyChange("StatutId", value.GetUniqueId());
          SetValue(ref _statut, value, STATUT);
        }
        else
        {
          // Clearing sets the id and the ModifiedProperty entry to null, so a later getter read
          // returns null instead of re-fetching the old record.
          _statutId = null;
          ModifiedProperty["StatutId"] = null;
          OnPropertyChange(STATUT, null);
          SetValue(ref _statut, value, STATUT);
        }
      }
    }

    /// <summary>
    /// Sub-status pair; works exactly like Statut, with the SOUSSTATUT type key for the lookup.
    /// </summary>
    public string SousStatutId => _sousStatutId;

    public SousStatut SousStatut
    {
      get
      {
        if (_sousStatut == null && _sousStatutId != null)
          _sousStatut = (SousStatut) DomainObjectFactory.GetObject(SOUSSTATUT, _sousStatutId);
        return _sousStatut;
      }
      set
      {
        if (value == SousStatut) return;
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

    public string FournisseurId => _fournisseurId;

    /// <summary>
    /// Supplier reference, resolved as an Etablissement through the ETABLISSEMENT key.
    /// SiteGestionnaire and AdresseFacturation use the same key, so all three point into the same
    /// kind of record and differ only in which id they store.
    /// </summary>
    public Etablissement Fournisseur
    {
      get
      {
        if (_fournisseur == null && _fournisseurId != null)
          _fournisseur = (Etablissement) DomainObjectFactory.GetObject(ETABLISSEMENT, _fournisseurId);
        return _fournisseur;
      }
      set
      {
        // As with Statut, the getter runs before the comparison, so a pending fetch of the stored
        // supplier happens here.
        if (value == Fournisseur) return;
        if (value != null)
        {
          _fournisseurId = value.GetUniqueId();
          ModifiedProperty["FournisseurId"] = value.GetUniqueId();
          OnPropertyChange("FournisseurId", value.GetUniqueId());
          SetValue(ref _fournisseur, value, "Fournisseur");
        }
        else
        {
          _fournisseurId = null;
          ModifiedProperty["FournisseurId"] = null;
          OnPropertyChange("Fournisseur", null);
          SetValue(ref _fournisseur, value, "Fournisseur");
        }
      }
    }

    public string AcheteurId => _acheteurId;

    /// <summary>
    /// Buyer reference resolved as a Personne. Interlocuteur, Signataire and each of the six Qui
    /// properties use the same PERSONNE key.
    /// </summary>
    public Personne Acheteur
    {
      get
      {
        if (_acheteur == null && _acheteurId != null)
          _acheteur = (Personne) DomainObjectFactory.GetObject(PERSONNE, _acheteurId);
        return _acheteur;
      }
      set
      {
        if (value == Acheteur) return;
        if (value != null)
        {
          _acheteurId = value.GetUniqueId();
          ModifiedProperty["AcheteurId"] = value.GetUniqueId();
          OnPropertyChange("AcheteurId", value.GetUniqueId());
          SetValue(ref _acheteur, value, "Acheteur");
        }
        else
        {
          _acheteurId = null;
          ModifiedProperty["AcheteurId"] = null;
          OnPropertyChange("Acheteur", null);
          SetValue(ref _acheteur, value, "Acheteur");
        }
      }
    }

    public string RefExterne
    {
      get => _refExterne;
      set => SetValue(ref _refExterne, value, "RefExterne");
    }

    /// <summary>
    /// Plain DateTime passed straight to SetValue; no range check is made, so DateTime.MinValue is
    /// accepted like any other date.
    /// </summary>
    public DateTime DateTransfert
    {
      get => _dateTransfert;
      set => SetValue(ref _dateTransfert, value, "DateTransfert");
    }

    public string DeviseId => _deviseId;

    /// <summary>
    /// Currency reference looked up with the DEVISE key. Assigning it changes only DeviseId;
    /// TauxDevise and MontantDevise are left as they are.
    /// </summary>
    public Devise Devise
    {
      get
      {
        if (_devise == null && _deviseId != null)
          _devise = (Devise) DomainObjectFactory.GetObject(DEVISE, _deviseId);
        return _devise;
      }
      set
      {
        if (value == Devise) return;
        if (value != null)
        {
          _deviseId = value.GetUniqueId();
          ModifiedProperty["DeviseId"] = value.GetUniqueId();
          OnPropertyChange("DeviseId", value.GetUniqueId());
          SetValue(ref _devise, value, DEVISE);
        }
        else
        {
          _deviseId = null;
          ModifiedProperty["DeviseId"] = null;
          OnPropertyChange(DEVISE, null);
          SetValue(ref _devise, value, DEVISE);
        }
      }
    }

    public string IncotermId => _incotermId;

    /// <summary>
    /// Incoterm, ModeTransport and ModeReglement are all CodeLibelle objects fetched with the same
    /// CODELIBELLE key, so the factory lookup alone does not tell them apart; only the id each
    /// property stores does.
    /// </summary>
    public CodeLibelle Incoterm
    {
      get
      {
        if (_incoterm == null && _incotermId != null)
          _incoterm = (CodeLibelle) DomainObjectFactory.GetObject(CODELIBELLE, _incotermId);
        return _incoterm;
      }
      set
      {
        // Same early return as the other references: assigning the object already held raises
        // nothing.
        if (value == Incoterm) return;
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

    public string ModeTransportId => _modeTransportId;

    /// <summary>
    /// Second CodeLibelle reference; its id lives in its own field and ModifiedProperty entry,
    /// independent of IncotermId.
    /// </summary>
    public CodeLibelle ModeTransport
    {
      get
      {
        if (_modeTransport == null && _modeTransportId != null)
          _modeTransport = (CodeLibelle) DomainObjectFactory.GetObject(CODELIBELLE, _modeTransportId);
        return _modeTransport;
      }
      set
      {
        if (value == ModeTransport) return;
        if (value != null)
        {
          _modeTransportId = value.GetUniqueId();
          ModifiedProperty["ModeTransportId"] = value.GetUniqueId();
          OnPropertyChange("ModeTransportId", value.GetUniqueId());
          SetValue(ref _modeTransport, value, "ModeTransport");
        }
        else
        {
          _modeTransportId = null;
          ModifiedProperty["ModeTransportId"] = null;
          OnPropertyChange("ModeTransport", null);
          SetValue(ref _modeTransport, value, "ModeTransport");
        }
      }
    }

    public string InterlocuteurId => _interlocuteurId;

    /// <summary>
    /// Contact person; same lazy fetch and id synchronisation as Acheteur.
    /// </summary>
    public Personne Interlocuteur
    {
      get
      {
        if (_interlocuteur == null && _interlocuteurId != null)
          _interlocuteur = (Personne) DomainObjectFactory.GetObject(PERSONNE, _interlocuteurId);
        return _interlocuteur;
      }
      set
      {
        if (value == Interlocuteur) return;
        if (value != null)
        {
          _interlocuteurId = value.GetUniqueId();
          ModifiedProperty["InterlocuteurId"] = value.GetUniqueId();
          OnPropertyChange("InterlocuteurId", value.GetUniqueId());
          SetValue(ref _interlocuteur, value, "Interlocuteur");
        }
        else
        {
          _interlocuteurId = null;
          ModifiedProperty["InterlocuteurId"] = null;
          OnPropertyChange("Interlocuteur", null);
          SetValue(ref _interlocuteur, value, "Interlocuteur");
        }
      }
    }

    public string ModeReglementId => _modeReglementId;

    /// <summary>
    /// Third CodeLibelle reference, with its own id field and ModifiedProperty entry.
    /// </summary>
    public CodeLibelle ModeReglement
    {
      get
      {
        if (_modeReglement == null && _modeReglementId != null)
          _modeReglement = (CodeLibelle) DomainObjectFactory.GetObject(CODELIBELLE, _modeReglementId);
        return _modeReglement;
      }
      set
      {
        if (value == ModeReglement) return;
        if (value != null)
        {
          _modeReglementId = value.GetUniqueId();
          ModifiedProperty["ModeReglementId"] = value.GetUniqueId();
          OnPropertyChange("ModeReglementId", value.GetUniqueId());
          SetValue(ref _modeReglement, value, "ModeReglement");
        }
        else
        {
          _modeReglementId = null;
          ModifiedProperty["ModeReglementId"] = null;
          OnPropertyChange("ModeReglement", null);
          SetValue(ref _modeReglement, value, "ModeReglement");
        }
      }
    }

    public string ConditionPaiementId => _conditionPaiementId;

    /// <summary>
    /// Payment condition, fetched with the CONDITIONPAIEMENT key and cast to ConditionPaiement.
    /// </summary>
    public ConditionPaiement ConditionPaiement
    {
      get
      {
        if (_conditionPaiement == null && _conditionPaiementId != null)
          _conditionPaiement = (ConditionPaiement) DomainObjectFactory.GetObject(CONDITIONPAIEMENT, _conditionPaiementId);
        return _conditionPaiement;
      }
      set
      {
        if (value == ConditionPaiement) return;
        if (value != null)
        {
          _conditionPaiementId = value.GetUniqueId();
          ModifiedProperty["ConditionPaiementId"] = value.GetUniqueId();
          OnPropertyChange("ConditionPaiementId", value.GetUniqueId());
          SetValue(ref _conditionPaiement, value, CONDITIONPAIEMENT);
        }
        else
        {
          _conditionPaiementId = null;
          ModifiedProperty["ConditionPaiementId"] = null;
          OnPropertyChange(CONDITIONPAIEMENT, null);
          SetValue(ref _conditionPaiement, value, CONDITIONPAIEMENT);
        }
      }
    }

    public string SiteGestionnaireId => _siteGestionnaireId;

    /// <summary>
    /// Managing site, another Etablissement resolved through the ETABLISSEMENT key like
    /// Fournisseur.
    /// </summary>
    public Etablissement SiteGestionnaire
    {
      get
      {
        if (_siteGestionnaire == null && _siteGestionnaireId != null)
          _siteGestionnaire = (Etablissement) DomainObjectFactory.GetObject(ETABLISSEMENT, _siteGestionnaireId);
        return _siteGestionnaire;
      }
      set
      {
        if (value == SiteGestionnaire) return;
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

    public string SignataireId => _signataireId;

    /// <summary>
    /// Signatory person, lazily resolved through the PERSONNE key.
    /// </summary>
    public Personne Signataire
    {
      get
      {
        if (_signataire == null && _signataireId != null)
          _signataire = (Personne) DomainObjectFactory.GetObject(PERSONNE, _signataireId);
        return _signataire;
      }
      set
      {
        if (value == Signataire) return;
        if (value != null)
        {
          _signataireId = value.GetUniqueId();
          ModifiedProperty["SignataireId"] = value.GetUniqueId();
          OnPropertyChange("SignataireId", value.GetUniqueId());
          SetValue(ref _signataire, value, "Signataire");
        }
        else
        {
          _signataireId = null;
          ModifiedProperty["SignataireId"] = null;
          OnPropertyChange("Signataire", null);
          SetValue(ref _signataire, value, "Signataire");
        }
      }
    }

    /// <summary>
    /// Plain flag. Unlike the reference setters, nothing in this class records it in
    /// ModifiedProperty, so any change tracking for it comes from SetValue alone.
    /// </summary>
    public bool ControleQualite
    {
      get => _controleQualite;
      set => SetValue(ref _controleQualite, value, "ControleQualite");
    }

    public bool CommandeOuverte
    {
      get => _commandeOuverte;
      set => SetValue(ref _commandeOuverte, value, "CommandeOuverte");
    }

    /// <summary>
    /// Requested and planned delivery dates are separate values; nothing here checks their order
    /// relative to each other.
    /// </summary>
    public DateTime DateLivraisonSouhaite
    {
      get => _dateLivraisonSouhaite;
      set => SetValue(ref _dateLivraisonSouhaite, value, "DateLivraisonSouhaite");
    }

    public DateTime DateLivraisonPrevue
    {
      get => _dateLivraisonPrevue;
      set => SetValue(ref _dateLivraisonPrevue, value, "DateLivraisonPrevue");
    }

    /// <summary>
    /// Stored date only; the class itself never updates it when something is printed.
    /// </summary>
    public DateTime DateDerniereImpression
    {
      get => _dateDerniereImpression;
      set => SetValue(ref _dateDerniereImpression, value, "DateDerniereImpression");
    }

    public string AdresseFacturationId => _adresseFacturationId;

    /// <summary>
    /// Billing address stored as an Etablissement reference, not as address text, and resolved
    /// through the ETABLISSEMENT key.
    /// </summary>
    public Etablissement AdresseFacturation
    {
      get
      {
        if (_adresseFacturation == null && _adresseFacturationId != null)
          _adresseFacturation = (Etablissement) DomainObjectFactory.GetObject(ETABLISSEMENT, _adresseFacturationId);
        return _adresseFacturation;
      }
      set
      {
        if (value == AdresseFacturation) return;
        if (value != null)
        {
          _adresseFacturationId = value.GetUniqueId();
          ModifiedProperty["AdresseFacturationId"] = value.GetUniqueId();
          OnPropertyChange("AdresseFacturationId", value.GetUniqueId());
          SetValue(ref _adresseFacturation, value, "AdresseFacturation");
        }
        else
        {
          _adresseFacturationId = null;
          ModifiedProperty["AdresseFacturationId"] = null;
          OnPropertyChange("AdresseFacturation", null);
          SetValue(ref _adresseFacturation, value, "AdresseFacturation");
        }
      }
    }

    /// <summary>
    /// Free-text comments passed straight to SetValue; null and empty strings are accepted as
    /// given.
    /// </summary>
    public string CommentaireDebut
    {
      get => _commentaireDebut;
      set => SetValue(ref _commentaireDebut, value, "CommentaireDebut");
    }

    public string CommentaireFin
    {
      get => _commentaireFin;
      set => SetValue(ref _commentaireFin, value, "CommentaireFin");
    }

    /// <summary>
    /// Amount fields with no rounding or sign check; negative or zero values are stored unchanged.
    /// </summary>
    public decimal Montant
    {
      get => _montant;
      set => SetValue(ref _montant, value, "Montant");
    }

    public decimal MontantDevise
    {
      get => _montantDevise;
      set => SetValue(ref _montantDevise, value, "MontantDevise");
    }

    /// <summary>
    /// Exchange rate held as a decimal; this class never multiplies or divides by it.
    /// </summary>
    public decimal TauxDevise
    {
      get => _tauxDevise;
      set => SetValue(ref _tauxDevise, value, "TauxDevise");
    }

    public string CMDACREEE_QuiId => _cMDACREEE_QuiId;

    /// <summary>
    /// Person for the first of the six Qui/Quand groups. It uses the same lazy fetch through the
    /// PERSONNE key, and its ModifiedProperty entry is keyed "CMDACREEE_QuiId".
    /// </summary>
    public Personne CMDACREEE_Qui
    {
      get
      {
        if (_cMDACREEE_Qui == null && _cMDACREEE_QuiId != null)
          _cMDACREEE_Qui = (Personne) DomainObjectFactory.GetObject(PERSONNE, _cMDACREEE_QuiId);
        return _cMDACREEE_Qui;
      }
      set
      {
        if (value == CMDACREEE_Qui) return;
        if (value != null)
        {
          _cMDACREEE_QuiId = value.GetUniqueId();
          ModifiedProperty["CMDACREEE_QuiId"] = value.GetUniqueId();
          OnPropertyChange("CMDACREEE_QuiId", value.GetUniqueId());
          SetValue(ref _cMDACREEE_Qui, value, "CMDACREEE_Qui");
        }
        else
        {
          _cMDACREEE_QuiId = null;
          ModifiedProperty["CMDACREEE_QuiId"] = null;
          OnPropertyChange("CMDACREEE_Qui", null);
          SetValue(ref _cMDACREEE_Qui, value, "CMDACREEE_Qui");
        }
      }
    }

    /// <summary>
    /// Nullable timestamp paired with CMDACREEE_Qui; setting the person does not fill it in, so
    /// callers must set both.
    /// </summary>
    public DateTime? CMDACREEE_Quand
    {
      get => _cMDACREEE_Quand;
      set => SetValue(ref _cMDACREEE_Quand, value, "CMDACREEE_Quand");
    }

    public string CMDAAR_QuiId => _cMDAAR_QuiId;

    /// <summary>
    /// Person of the next group, resolved and synchronised exactly like CMDACREEE_Qui.
    /// </summary>
    public Personne CMDAAR_Qui
    {
      get
      {
        if (_cMDAAR_Qui == null && _cMDAAR_QuiId != null)
          _cMDAAR_Qui = (Personne) DomainObjectFactory.GetObject(PERSONNE, _cMDAAR_QuiId);
        return _cMDAAR_Qui;
      }
      set
      {
        if (value == CMDAAR_Qui) return;
        if (value != null)
        {
          _cMDAAR_QuiId = value.GetUniqueId();
          ModifiedProperty["CMDAAR_QuiId"] = value.GetUniqueId();
          OnPropertyChange("CMDAAR_QuiId", value.GetUniqueId());
          SetValue(ref _cMDAAR_Qui, value, "CMDAAR_Qui");
        }
        else
        {
          _cMDAAR_QuiId = null;
          ModifiedProperty["CMDAAR_QuiId"] = null;
          OnPropertyChange("CMDAAR_Qui", null);
          SetValue(ref _cMDAAR_Qui, value, "CMDAAR_Qui");
        }
      }
    }

    /// <summary>
    /// Independent of CMDAAR_Qui; either may be set without the other.
    /// </summary>
    public DateTime? CMDAAR_Quand
    {
      get => _cMDAAR_Quand;
      set => SetValue(ref _cMDAAR_Quand, value, "CMDAAR_Quand");
    }

    public string CMDAENCOUR_QuiId => _cMDAENCOUR_QuiId;

    /// <summary>
    /// Same lazy Personne pattern, with ModifiedProperty keyed "CMDAENCOUR_QuiId".
    /// </summary>
    public Personne CMDAENCOUR_Qui
    {
      get
      {
        if (_cMDAENCOUR_Qui == null && _cMDAENCOUR_QuiId != null)
          _cMDAENCOUR_Qui = (Personne) DomainObjectFactory.GetObject(PERSONNE, _cMDAENCOUR_QuiId);
        return _cMDAENCOUR_Qui;
      }
      set
      {
        if (value == CMDAENCOUR_Qui) return;
        if (value != null)
        {
          _cMDAENCOUR_QuiId = value.GetUniqueId();
          ModifiedProperty["CMDAENCOUR_QuiId"] = value.GetUniqueId();
          OnPropertyChange("CMDAENCOUR_QuiId", value.GetUniqueId());
          SetValue(ref _cMDAENCOUR_Qui, value, "CMDAENCOUR_Qui");
        }
        else
        {
          _cMDAENCOUR_QuiId = null;
          ModifiedProperty["CMDAENCOUR_QuiId"] = null;
          OnPropertyChange("CMDAENCOUR_Qui", null);
          SetValue(ref _cMDAENCOUR_Qui, value, "CMDAENCOUR_Qui");
        }
      }
    }

    public DateTime? CMDAENCOUR_Quand
    {
      get => _cMDAENCOUR_Quand;
      set => SetValue(ref _cMDAENCOUR_Quand, value, "CMDAENCOUR_Quand");
    }

    public string CMDASIGNEE_QuiId => _cMDASIGNEE_QuiId;

    /// <summary>
    /// Same lazy Personne pattern, with ModifiedProperty keyed "CMDASIGNEE_QuiId". It is stored
    /// separately from Signataire even though both are Personne references.
    /// </summary>
    public Personne CMDASIGNEE_Qui
    {
      get
      {
        if (_cMDASIGNEE_Qui == null && _cMDASIGNEE_QuiId != null)
          _cMDASIGNEE_Qui = (Personne) DomainObjectFactory.GetObject(PERSONNE, _cMDASIGNEE_QuiId);
        return _cMDASIGNEE_Qui;
      }
      set
      {
        if (value == CMDASIGNEE_Qui) return;
        if (value != null)
        {
          _cMDASIGNEE_QuiId = value.GetUniqueId();
          ModifiedProperty["CMDASIGNEE_QuiId"] = value.GetUniqueId();
          OnPropertyChange("CMDASIGNEE_QuiId", value.GetUniqueId());
          SetValue(ref _cMDASIGNEE_Qui, value, "CMDASIGNEE_Qui");
        }
        else
        {
          _cMDASIGNEE_QuiId = null;
          ModifiedProperty["CMDASIGNEE_QuiId"] = null;
          OnPropertyChange("CMDASIGNEE_Qui", null);
          SetValue(ref _cMDASIGNEE_Qui, value, "CMDASIGNEE_Qui");
        }
      }
    }

    public DateTime? CMDASIGNEE_Quand
    {
      get => _cMDASIGNEE_Quand;
      set => SetValue(ref _cMDASIGNEE_Quand, value, "CMDASIGNEE_Quand");
    }

    public string CMDASM_QuiId => _cMDASM_QuiId;

    /// <summary>
    /// Same lazy Personne pattern, keyed "CMDASM_QuiId".
    /// </summary>
    public Personne CMDASM_Qui
    {
      get
      {
        if (_cMDASM_Qui == null && _cMDASM_QuiId != null)
          _cMDASM_Qui = (Personne) DomainObjectFactory.GetObject(PERSONNE, _cMDASM_QuiId);
        return _cMDASM_Qui;
      }
      set
      {
        if (value == CMDASM_Qui) return;
        if (value != null)
        {
          _cMDASM_QuiId = value.GetUniqueId();
          ModifiedProperty["CMDASM_QuiId"] = value.GetUniqueId();
          OnPropertyChange("CMDASM_QuiId", value.GetUniqueId());
          SetValue(ref _cMDASM_Qui, value, "CMDASM_Qui");
        }
        else
        {
          _cMDASM_QuiId = null;
          ModifiedProperty["CMDASM_QuiId"] = null;
          OnPropertyChange("CMDASM_Qui", null);
          SetValue(ref _cMDASM_Qui, value, "CMDASM_Qui");
        }
      }
    }

    public DateTime? CMDASM_Quand
    {
      get => _cMDASM_Quand;
      set => SetValue(ref _cMDASM_Quand, value, "CMDASM_Quand");
    }

    public string CMDASR_QuiId => _cMDASR_QuiId;

    /// <summary>
    /// Last Qui reference, keyed "CMDASR_QuiId"; its timestamp follows below.
    /// </summary>
    public Personne CMDASR_Qui
    {
      get
      {
        if (_cMDASR_Qui == null && _cMDASR_QuiId != null)
          _cMDASR_Qui = (Personne) DomainObjectFactory.GetObject(PERSONNE, _cMDASR_QuiId);
        return _cMDASR_Qui;
      }
      set
      {
        if (value == CMDASR_Qui) return;
        if (value != null)
        {
          _cMDASR_QuiId = value.GetUniqueId();
          ModifiedProperty["CMDASR_QuiId"] = value.GetUniqueId();
          OnPropertyChange("CMDASR_QuiId", value.GetUniqueId());
          SetValue(ref _cMDASR_Qui, value, "CMDASR_Qui");
        }
        else
        {
          _cMDASR_QuiId = null;
          ModifiedProperty["CMDASR_QuiId"] = null;
          OnPropertyChange("CMDASR_Qui", null);
          SetValue(ref _cMDASR_Qui, value, "CMDASR_Qui");
        }
      }
    }

    public DateTime? CMDASR_Quand
    {
      get => _cMDASR_Quand;
      set => SetValue(ref _cMDASR_Quand, value, "CMDASR_Quand");
    }

    /// <summary>
    /// Fills the order from its data model. base.Load runs first, then every field is written
    /// directly, and AfterLoad runs last, so whatever AfterLoad does sees a fully populated object.
    /// </summary>
    public override void Load(data.ModelBase modelBase)
    {
      // Runs before the type-specific copy, so anything base.Load assigns to the shared fields
      // below is overwritten by the direct assignments further down.
      base.Load(modelBase);
      // Direct cast: a model of any other type throws InvalidCastException here, after base.Load
      // has already run.
      var model = (data.ModelCommandeAchat) modelBase;
      _numero = model.Numero;
      _note = model.Note;
      // Only ids are copied for references. The cached objects are resolved later by their
      // getters, and only while the cache field is still null.
      _statutId = model.StatutId;
      _sousStatutId = model.SousStatutId;
      _fournisseurId = model.FournisseurId;
      _acheteurId = model.AcheteurId;
      _refExterne = model.RefExterne;
      _dateTransfert = model.DateTransfert;
      _deviseId = model.DeviseId;
      _incotermId = model.IncotermId;
      _modeTransportId = model.ModeTransportId;
      _interlocuteurId = model.InterlocuteurId;
      _modeReglementId = model.ModeReglementId;
      _conditionPaiementId = model.ConditionPaiementId;
      _siteGestionnaireId = model.SiteGestionnaireId;
      _signataireId = model.SignataireId;
      // Writing the fields directly skips SetValue, ModifiedProperty and OnPropertyChange, so a
      // load raises no change notifications and records no modified ids.
      _controleQualite = model.ControleQualite;
      _commandeOuverte = model.CommandeOuverte;
      _dateLivraisonSouhaite = model.DateLivraisonSouhaite;
      _dateLivraisonPrevue = model.DateLivraisonPrevue;
      _dateDerniereImpression = model.DateDerniereImpression;
      _adresseFacturationId = model.AdresseFacturationId;
      _commentaireDebut = model.CommentaireDebut;
      _commentaireFin = model.CommentaireFin;
      _montant = model.Montant;
      _montantDevise = model.MontantDevise;
      _tauxDevise = model.TauxDevise;
      _cMDACREEE_QuiId = model.CMDACREEE_QuiId;
      // Nullable timestamps are copied as they are, so a null in the model stays null here.
      _cMDACREEE_Quand = model.CMDACREEE_Quand;
      _cMDAAR_QuiId = model.CMDAAR_QuiId;
      _cMDAAR_Quand = model.CMDAAR_Quand;
      _cMDAENCOUR_QuiId = model.CMDAENCOUR_QuiId;
      _cMDAENCOUR_Quand = model.CMDAENCOUR_Quand;
      _cMDASIGNEE_QuiId = model.CMDASIGNEE_QuiId;
      _cMDASIGNEE_Quand = model.CMDASIGNEE_Quand;
      _cMDASM_QuiId = model.CMDASM_QuiId;
      _cMDASM_Quand = model.CMDASM_Quand;
      _cMDASR_QuiId = model.CMDASR_QuiId;
      _cMDASR_Quand = model.CMDASR_Quand;
      // Fields inherited from DomainObject are also filled from the model, after base.Load has
      // run.
      _dateCreation = model.DateCreation;
      _dateModif = model.DateModif;
      _dateDerniereSynchro = model.DateDerniereSynchro;
      // Both Id and UniqueId are copied. The reference setters elsewhere call GetUniqueId on the
      // linked object when storing its key.
      _id = model.Id;
      _libelle = model.Libelle;
      _userModifId = model.UserModifId;
      _userCreationId = model.UserCreationId;
      _actif = model.Actif;
      _uniqueId = model.UniqueId;
      // Called last with the typed model, after every field has been assigned.
      AfterLoad(model);
    }
  }
}
