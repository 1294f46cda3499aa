/*
 * Holds an invoice's number, dates, pre-tax and tax-inclusive amounts, note, credit flag, external
 * reference and transfer date, plus four references: status, currency, payment mode and client.
 * Each reference is kept as an id string and a cached object. A getter fetches the object from
 * DomainObjectFactory the first time it is read while its id is set. A setter writes the new id,
 * records it in ModifiedProperty, raises a change notification and then stores the object through
 * SetValue. Load refills every field from a ModelFactureVente, clears the cached objects and then
 * calls AfterLoad.
 */
using System;
using data;

namespace dao
{
/// <summary>
/// Facture
/// </summary>
 public class FactureVente : DomainObject
{
    #region Champs
    private string _numeroFacture;
    /// <summary>
    /// The id is the stored key and _statut only caches the object resolved from it, so both must
    /// change together.
    /// </summary>
    private string _statutId;
    private Statut _statut;
    private DateTime _dateFacture;
    private DateTime _dateEcheance;
    private string _deviseId;
    private Devise _devise;
    private Decimal _montantHT;
    private Decimal _montantTTC;
    private string _note;
    private Boolean _avoir;
    private string _modeReglementId;
    private CodeLibelle _modeReglement;
    private string _clientId;
    private Etablissement _client;
    private string _refExterne;
    private DateTime _dateTransfert;
    #endregion //Champs	

    #region Constructeurs
    /// <summary>
    /// Constructeur par défaut
    /// </summary>
    public FactureVente() : this("")
    {
    }

    /// <summary>
    /// Constructeur recevant un identifiant en paramètre
    /// </summary>
    public FactureVente(string id) : base(id)
    {
    }


    /// <summary>
    /// Constructeur recevant un modèle en paramètre
    /// </summary>
    public FactureVente(ModelBase model) : base(model)
    {
    }
    #endregion //Constructeurs

    #region Propriétés
    /// <summary>
    /// Numéro de la facture
    /// </summary>
    public string NumeroFacture
    {
        get => _numeroFacture;
        // Plain values go through SetValue under their own property name, with no id bookkeeping.
        set => SetValue(ref _numeroFacture, value, nameof(NumeroFacture));
    }
    /// <summary>
    /// Statut
    /// </summary>
    public string StatutId => _statutId;
    public Statut Statut
    {
        get
        {
            // Fetch only when nothing is cached and an id exists; a null id returns null without
            // calling the factory, and a cached object is reused until a setter or Load replaces
            // it.
            if (_statut == null && _statutId != null)
            {
                // The explicit cast throws InvalidCastException if the factory returns an object
                // of another type for this id.
                _statut = (Statut)DomainObjectFactory.GetObject(STATUT, _statutId);
            }
            return _statut;
        }
        set
        {
            // Comparing with the getter rather than the field may trigger a factory fetch first,
            // so the object that is already loaded is what gets compared; an equal value records
            // nothing.
            if (value != Statut)
            {
                if (value != null)
                {
                    this._statutId = value.GetUniqueId();
                    // Change tracking stores the key, not the object, e.g. a status with unique id
                    // "S1" gives ModifiedProperty["StatutId"] = "S1".
                    ModifiedProperty["StatutId"] = value.GetUniqueId();
                    OnPropertyChange("StatutId", value.GetUniqueId());
                    // The id field is already updated here, so StatutId returns the new key by the
                    // time SetValue runs.
                    SetValue(ref _statut, value, STATUT);
                }
                else
                {
                    // Clearing the reference also clears the key and records a null id in
                    // ModifiedProperty.
                    this._statutId = null;
                    ModifiedProperty["StatutId"] = null;
                    OnPropertyChange(STATUT, null);
                    SetValue(ref _statut, value, STATUT);
                }
            }
        }
    }
    /// <summary>
    /// Date de création de la facture
    /// </summary>
    public DateTime DateFacture
    {
        get => _dateFacture;
        set => SetValue(ref _dateFacture, value, nameof(DateFacture));
    }
    /// <summary>
    /// Date d'échéance de la facture
    /// </summary>
    public DateTime DateEcheance
    {
        get => _dateEcheance;
        set => SetValue(ref _dateEcheance, value, nameof(DateEcheance));
    }
    /// <summary>
    /// Devise dans laquelle le montant est libellé
    /// </summary>
    public string DeviseId => _deviseId;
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
            // Same flow as Statut: the key is recorded and notified first, and the object is then
            // stored under the DEVISE name.
            if (value != Devise)
            {
                if (value != null)
                {
                    this._deviseId = value.GetUniqueId();
                    ModifiedProperty["DeviseId"] = value.GetUniqueId();
                    OnPropertyChange("DeviseId", value.GetUniqueId());
                    SetValue(ref _devise, value, DEVISE);
                }
                else
                {
                    this._deviseId = null;
                    ModifiedProperty["DeviseId"] = null;
                    OnPropertyChange(DEVISE, null);
                    SetValue(ref _devise, value, DEVISE);
                }
            }
        }
    }
    /// <summary>
    /// Montant Hors Taxes de la facture
    /// </summary>
    public decimal MontantHT
    {
        get => _montantHT;
        set => SetValue(ref _montantHT, value, nameof(MontantHT));
    }
    /// <summary>
    /// Montant Toutes Taxes de la facture
    /// </summary>
    public decimal MontantTTC
    {
        get => _montantTTC;
        set => SetValue(ref _montantTTC, value, nameof(MontantTTC));
    }
    /// <summary>
    /// Note
    /// </summary>
    public string Note
    {
        get => _note;
        set => SetValue(ref _note, value, nameof(Note));
    }
    /// <summary>
    /// Avoir
    /// </summary>
    public bool Avoir
    {
        get => _avoir;
        set => SetValue(ref _avoir, value, nameof(Avoir));
    }
    /// <summary>
    /// Mode de règlement
    /// </summary>
    public string ModeReglementId => _modeReglementId;
    public CodeLibelle ModeReglement
    {
        get
        {
            if (_modeReglement == null && _modeReglementId!=null)
            {
                // The payment mode is resolved with the CODELIBELLE kind and cast to CodeLibelle.
                _modeReglement = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _modeReglementId);
            }
            return _modeReglement;
        }
        set
        {
            if (value != ModeReglement)
            {
                if (value != null)
                {
                    this._modeReglementId = value.GetUniqueId();
                    // The key is tracked under "ModeReglementId", while SetValue uses the property
                    // name "ModeReglement".
                    ModifiedProperty["ModeReglementId"] = value.GetUniqueId();
                    OnPropertyChange("ModeReglementId", value.GetUniqueId());
                    SetValue(ref _modeReglement, value, nameof(ModeReglement));
                }
                else
                {
                    this._modeReglementId = null;
                    ModifiedProperty["ModeReglementId"] = null;
                    OnPropertyChange(nameof(ModeReglement), null);
                    SetValue(ref _modeReglement, value, nameof(ModeReglement));
                }
            }
        }
    }
    /// <summary>
    /// Client de la facture
    /// </summary>
    public string ClientId => _clientId;
    public Etablissement Client
    {
        get
        {
            if (_client == null && _clientId!=null)
            {
                _client = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _clientId);
            }
            return _client;
        }
        set
        {
            // Assigning a client with unique id "C1" sets _clientId to "C1", records
            // ModifiedProperty["ClientId"] = "C1" and then caches the object.
            if (value != Client)
            {
                if (value != null)
                {
                    this._clientId = value.GetUniqueId();
                    ModifiedProperty["ClientId"] = value.GetUniqueId();
                    OnPropertyChange("ClientId", value.GetUniqueId());
                    SetValue(ref _client, value, nameof(Client));
                }
                else
                {
                    this._clientId = null;
                    ModifiedProperty["ClientId"] = null;
                    OnPropertyChange(nameof(Client), null);
                    SetValue(ref _client, value, nameof(Client));
                }
            }
        }
    }
    public string RefExterne
    {
        get => _refExterne;
        set => SetValue(ref _refExterne, value, nameof(RefExterne));
    }
    /// <summary>
    /// As a non-nullable DateTime it can never be null; Load copies whatever value the model holds.
    /// </summary>
    public DateTime DateTransfert
    {
        get => _dateTransfert;
        set => SetValue(ref _dateTransfert, value, nameof(DateTransfert));
    }

    #endregion //Propriétés

    /// <summary>
    /// Renseigner les propriétés
    /// </summary>
    /// <param name="modelBase">Données</param>
    public override void Load(ModelBase modelBase)
    {
        // The base load runs first, and the shared fields it covers are written again below from
        // the same model.
        base.Load(modelBase);
        // The cast throws if the model is not a ModelFactureVente, after base.Load has already
        // run.
        ModelFactureVente data = (ModelFactureVente)modelBase;
        _numeroFacture = data.NumeroFacture;
        this._statutId = data.StatutId;
        // The cached objects are dropped because the getters fetch only when the cache is null, so
        // without this they would keep returning objects tied to the previous ids.
        _statut = null;
        _devise = null;
        _modeReglement = null;
        _client = null;
        _dateFacture = data.DateFacture;
        _dateEcheance = data.DateEcheance;
        // Ids are assigned directly without ModifiedProperty entries or notifications, so loading
        // is not recorded as a change.
        _deviseId = data.DeviseId;
        _montantHT = data.MontantHT;
        _montantTTC = data.MontantTTC;
        _note = data.Note;
        _avoir = data.Avoir;
        this._modeReglementId = data.ModeReglementId;
        this._clientId = data.ClientId;
        _refExterne = data.RefExterne;
        _dateTransfert = data.DateTransfert;

        // These fields belong to the base object and are copied straight from the model.
        _dateCreation = data.DateCreation;
        _dateModif = data.DateModif;
        _dateDerniereSynchro = data.DateDerniereSynchro;
        _id = data.Id;
        _libelle = data.Libelle;
        _userModifId = data.UserModifId;
        _userCreationId = data.UserCreationId;
        _actif = data.Actif;
        _uniqueId = data.UniqueId;

        // AfterLoad runs last, once every field, including the base ones, holds the loaded values.
        AfterLoad(data);
    }
}
}
