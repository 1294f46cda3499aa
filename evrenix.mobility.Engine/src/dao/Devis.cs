/*
 * Holds one quote record as an editable object. Scalar values sit in backing fields written
 * through SetValue under their property name. Each linked record is kept twice: as a read-only id
 * string and as an object fetched lazily. Load fills the fields straight from a ModelDevis, so
 * after loading only the ids are known, and the first read of a link property asks
 * DomainObjectFactory for the object by a type constant and that id. Setting a link property keeps
 * the id and the object in step, records the id in ModifiedProperty and raises OnPropertyChange
 * before storing the object through SetValue.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelDevis.
    /// </summary>
    public class Devis : DomainObject
    {
        /// <summary>
        /// Fields of this class get values only from Load or the property setters. Until then
        /// strings and ids are null, amounts are zero and dates are DateTime.MinValue, so every
        /// link property reads null.
        /// </summary>
        public Devis() : this("") { }
        /// <summary>
        /// The id is handed to the base constructor as is; nothing in this class reads it.
        /// </summary>
        public Devis(string id) : base(id) { }
        public Devis(ModelBase model) : base(model) { }

        private string _code;
        /// <summary>
        /// Each scalar setter hands SetValue the field by reference together with the property
        /// name; writing the field directly, as Load does, goes around that call.
        /// </summary>
        public string Code { get { return _code; } set { SetValue(ref _code, value, "Code"); } }
        private string _commentaireDebut;
        public string CommentaireDebut { get { return _commentaireDebut; } set { SetValue(ref _commentaireDebut, value, "CommentaireDebut"); } }
        private string _commentaireFin;
        public string CommentaireFin { get { return _commentaireFin; } set { SetValue(ref _commentaireFin, value, "CommentaireFin"); } }
        private DateTime _dateRelance;
        /// <summary>
        /// DateRelance and DateValidite are non-nullable, so an unset date reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DateRelance { get { return _dateRelance; } set { SetValue(ref _dateRelance, value, "DateRelance"); } }
        private DateTime _dateValidite;
        public DateTime DateValidite { get { return _dateValidite; } set { SetValue(ref _dateValidite, value, "DateValidite"); } }
        private string _imputationsCodeParc;
        public string ImputationsCodeParc { get { return _imputationsCodeParc; } set { SetValue(ref _imputationsCodeParc, value, "ImputationsCodeParc"); } }
        private decimal _montant;
        /// <summary>
        /// The four amounts and TauxDevise are independent stored values: nothing in this class
        /// computes one from another, so changing Montant leaves MontantTTC and the currency
        /// amounts as they were.
        /// </summary>
        public decimal Montant { get { return _montant; } set { SetValue(ref _montant, value, "Montant"); } }
        private decimal _montantTTC;
        public decimal MontantTTC { get { return _montantTTC; } set { SetValue(ref _montantTTC, value, "MontantTTC"); } }
        private decimal _montantDevise;
        public decimal MontantDevise { get { return _montantDevise; } set { SetValue(ref _montantDevise, value, "MontantDevise"); } }
        private decimal _montantDeviseTTC;
        public decimal MontantDeviseTTC { get { return _montantDeviseTTC; } set { SetValue(ref _montantDeviseTTC, value, "MontantDeviseTTC"); } }
        private string _note;
        public string Note { get { return _note; } set { SetValue(ref _note, value, "Note"); } }
        private string _noteAcceptation;
        public string NoteAcceptation { get { return _noteAcceptation; } set { SetValue(ref _noteAcceptation, value, "NoteAcceptation"); } }
        private string _numCommande;
        public string NumCommande { get { return _numCommande; } set { SetValue(ref _numCommande, value, "NumCommande"); } }
        private decimal _tauxDevise;
        public decimal TauxDevise { get { return _tauxDevise; } set { SetValue(ref _tauxDevise, value, "TauxDevise"); } }
        /// <summary>
        /// _clientId is written only by Load and by the Client setter; ClientId exposes it
        /// read-only, so callers change the link through Client.
        /// </summary>
        private string _clientId;
        public string ClientId => _clientId;
        private Etablissement _client;
        /// <summary>
        /// Every link property below follows this same get and set pattern, each with its own id
        /// field and type constant.
        /// </summary>
        public Etablissement Client
        {
            get
            {
                // Worked case: after Load sets _clientId to "E1", the first read calls
                // GetObject(ETABLISSEMENT, "E1"), casts the result to Etablissement and caches it
                // in _client, and later reads return the cached object without another call. With
                // a null id no call is made and null is returned. If the factory returns null,
                // _client stays null and the next read asks again.
                if (_client == null && _clientId != null) _client = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _clientId);
                return _client;
            }
            set
            {
                // The comparison reads the Client getter, so with only an id loaded this fetches
                // the current object first. Assigning the object already held skips both branches
                // and raises no change.
                if (value != Client)
                    if (value != null)
                    {
                        // The id is taken from value.GetUniqueId() and written before notifying,
                        // so a listener reading ClientId already sees the new id.
                        _clientId = value.GetUniqueId();
                        // ModifiedProperty is keyed by the id name, not the object name, and
                        // records the id value itself.
                        ModifiedProperty["ClientId"] = value.GetUniqueId();
                        // At this point _client still holds the previous object; only the SetValue
                        // call that follows replaces it.
                        OnPropertyChange("ClientId", value.GetUniqueId());
                        SetValue(ref _client, value, "Client");
                    }
                    else
                    {
                        // Clearing the link: the id and its ModifiedProperty entry become null,
                        // and the notification that follows uses the name Client rather than
                        // ClientId.
                        _clientId = null;
                        ModifiedProperty["ClientId"] = null;
                        OnPropertyChange("Client", null);
                        SetValue(ref _client, value, "Client");
                    }
            }
        }
        private string _causeRefusId;
        public string CauseRefusId => _causeRefusId;
        private CodeLibelle _causeRefus;
        /// <summary>
        /// CauseRefus, ModeReglement, Incoterm, TypeDevis and ServiceEquipeVendeur all resolve as
        /// CodeLibelle through the same CODELIBELLE constant, so only the stored id tells these
        /// links apart.
        /// </summary>
        public CodeLibelle CauseRefus
        {
            get
            {
                // The id alone decides which CodeLibelle record is fetched.
                if (_causeRefus == null && _causeRefusId != null) _causeRefus = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _causeRefusId);
                return _causeRefus;
            }
            set
            {
                // Setting null when the link is already empty makes null != null false, so nothing
                // is updated or notified.
                if (value != CauseRefus)
                    if (value != null)
                    {
                        _causeRefusId = value.GetUniqueId();
                        ModifiedProperty["CauseRefusId"] = value.GetUniqueId();
                        OnPropertyChange("CauseRefusId", value.GetUniqueId());
                        SetValue(ref _causeRefus, value, "CauseRefus");
                    }
                    else
                    {
                        _causeRefusId = null;
                        ModifiedProperty["CauseRefusId"] = null;
                        OnPropertyChange("CauseRefus", null);
                        SetValue(ref _causeRefus, value, "CauseRefus");
                    }
            }
        }
        private string _conditionsPaiementId;
        public string ConditionsPaiementId => _conditionsPaiementId;
        private ConditionPaiement _conditionsPaiement;
        public ConditionPaiement ConditionsPaiement
        {
            get
            {
                // Same lazy fetch, but under CONDITIONPAIEMENT and cast to ConditionPaiement; a
                // non-null factory result of another type makes this explicit cast throw
                // InvalidCastException.
                if (_conditionsPaiement == null && _conditionsPaiementId != null) _conditionsPaiement = (ConditionPaiement)DomainObjectFactory.GetObject(CONDITIONPAIEMENT, _conditionsPaiementId);
                return _conditionsPaiement;
            }
            set
            {
                if (value != ConditionsPaiement)
                    if (value != null)
                    {
                        // Id, change record and notification are all updated before the object, so
                        // ConditionsPaiementId and ConditionsPaiement agree once the setter
                        // returns.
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
        private string _modeReglementId;
        public string ModeReglementId => _modeReglementId;
        private CodeLibelle _modeReglement;
        public CodeLibelle ModeReglement
        {
            get
            {
                if (_modeReglement == null && _modeReglementId != null) _modeReglement = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _modeReglementId);
                return _modeReglement;
            }
            set
            {
                if (value != ModeReglement)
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
        private string _incotermId;
        public string IncotermId => _incotermId;
        private CodeLibelle _incoterm;
        public CodeLibelle Incoterm
        {
            get
            {
                if (_incoterm == null && _incotermId != null) _incoterm = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _incotermId);
                return _incoterm;
            }
            set
            {
                if (value != Incoterm)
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
        private string _deviseId;
        public string DeviseId => _deviseId;
        private Devise _devise;
        public Devise Devise
        {
            get
            {
                if (_devise == null && _deviseId != null) _devise = (Devise)DomainObjectFactory.GetObject(DEVISE, _deviseId);
                return _devise;
            }
            set
            {
                if (value != Devise)
                    if (value != null)
                    {
                        // Changing the linked Devise leaves TauxDevise and the currency amounts
                        // untouched; they must be set separately.
                        _deviseId = value.GetUniqueId();
                        ModifiedProperty["DeviseId"] = value.GetUniqueId();
                        OnPropertyChange("DeviseId", value.GetUniqueId());
                        SetValue(ref _devise, value, "Devise");
                    }
                    else
                    {
                        _deviseId = null;
                        ModifiedProperty["DeviseId"] = null;
                        OnPropertyChange("Devise", null);
                        SetValue(ref _devise, value, "Devise");
                    }
            }
        }
        private string _opportuniteId;
        public string OpportuniteId => _opportuniteId;
        private SectionBudgetaire _opportunite;
        /// <summary>
        /// Opportunite is typed as SectionBudgetaire and fetched under SECTIONBUDGETAIRE, so the
        /// stored id must name a record of that type for the cast to succeed.
        /// </summary>
        public SectionBudgetaire Opportunite
        {
            get
            {
                if (_opportunite == null && _opportuniteId != null) _opportunite = (SectionBudgetaire)DomainObjectFactory.GetObject(SECTIONBUDGETAIRE, _opportuniteId);
                return _opportunite;
            }
            set
            {
                if (value != Opportunite)
                    if (value != null)
                    {
                        _opportuniteId = value.GetUniqueId();
                        ModifiedProperty["OpportuniteId"] = value.GetUniqueId();
                        OnPropertyChange("OpportuniteId", value.GetUniqueId());
                        SetValue(ref _opportunite, value, "Opportunite");
                    }
                    else
                    {
                        _opportuniteId = null;
                        ModifiedProperty["OpportuniteId"] = null;
                        OnPropertyChange("Opportunite", null);
                        SetValue(ref _opportunite, value, "Opportunite");
                    }
            }
        }
        private string _typeDevisId;
        public string TypeDevisId => _typeDevisId;
        private CodeLibelle _typeDevis;
        public CodeLibelle TypeDevis
        {
            get
            {
                if (_typeDevis == null && _typeDevisId != null) _typeDevis = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeDevisId);
                return _typeDevis;
            }
            set
            {
                if (value != TypeDevis)
                    if (value != null)
                    {
                        _typeDevisId = value.GetUniqueId();
                        ModifiedProperty["TypeDevisId"] = value.GetUniqueId();
                        OnPropertyChange("TypeDevisId", value.GetUniqueId());
                        SetValue(ref _typeDevis, value, "TypeDevis");
                    }
                    else
                    {
                        _typeDevisId = null;
                        ModifiedProperty["TypeDevisId"] = null;
                        OnPropertyChange("TypeDevis", null);
                        SetValue(ref _typeDevis, value, "TypeDevis");
                    }
            }
        }
        private string _statutId;
        public string StatutId => _statutId;
        private Statut _statut;
        public Statut Statut
        {
            get
            {
                // Statut is resolved only when read, so loading many quotes makes no status
                // lookups until Statut is actually used.
                if (_statut == null && _statutId != null) _statut = (Statut)DomainObjectFactory.GetObject(STATUT, _statutId);
                return _statut;
            }
            set
            {
                if (value != Statut)
                    if (value != null)
                    {
                        _statutId = value.GetUniqueId();
                        ModifiedProperty["StatutId"] = value.GetUniqueId();
                        OnPropertyChange("StatutId", value.GetUniqueId());
                        SetValue(ref _statut, value, "Statut");
                    }
                    else
                    {
                        _statutId = null;
                        ModifiedProperty["StatutId"] = null;
                        OnPropertyChange("Statut", null);
                        SetValue(ref _statut, value, "Statut");
                    }
            }
        }
        private string _sousStatutId;
        public string SousStatutId => _sousStatutId;
        private SousStatut _sousStatut;
        /// <summary>
        /// Statut and SousStatut are separate links; setting one neither clears nor checks the
        /// other.
        /// </summary>
        public SousStatut SousStatut
        {
            get
            {
                if (_sousStatut == null && _sousStatutId != null) _sousStatut = (SousStatut)DomainObjectFactory.GetObject(SOUSSTATUT, _sousStatutId);
                return _sousStatut;
            }
            set
            {
                if (value != SousStatut)
                    if (value != null)
                    {
                        _sousStatutId = value.GetUniqueId();
                        ModifiedProperty["SousStatutId"] = value.GetUniqueId();
                        OnPropertyChange("SousStatutId", value.GetUniqueId());
                        SetValue(ref _sousStatut, value, "SousStatut");
                    }
                    else
                    {
                        _sousStatutId = null;
                        ModifiedProperty["SousStatutId"] = null;
                        OnPropertyChange("SousStatut", null);
                        SetValue(ref _sousStatut, value, "SousStatut");
                    }
            }
        }
        private string _interlocuteurId;
        public string InterlocuteurId => _interlocuteurId;
        private Personne _interlocuteur;
        public Personne Interlocuteur
        {
            get
            {
                if (_interlocuteur == null && _interlocuteurId != null) _interlocuteur = (Personne)DomainObjectFactory.GetObject(PERSONNE, _interlocuteurId);
                return _interlocuteur;
            }
            set
            {
                if (value != Interlocuteur)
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
        private string _vendeurId;
        public string VendeurId => _vendeurId;
        private Personne _vendeur;
        /// <summary>
        /// Vendeur and Interlocuteur both hold Personne records fetched under PERSONNE and are
        /// cached separately, so the same person linked in both causes two GetObject calls.
        /// </summary>
        public Personne Vendeur
        {
            get
            {
                if (_vendeur == null && _vendeurId != null) _vendeur = (Personne)DomainObjectFactory.GetObject(PERSONNE, _vendeurId);
                return _vendeur;
            }
            set
            {
                if (value != Vendeur)
                    if (value != null)
                    {
                        _vendeurId = value.GetUniqueId();
                        ModifiedProperty["VendeurId"] = value.GetUniqueId();
                        OnPropertyChange("VendeurId", value.GetUniqueId());
                        SetValue(ref _vendeur, value, "Vendeur");
                    }
                    else
                    {
                        _vendeurId = null;
                        ModifiedProperty["VendeurId"] = null;
                        OnPropertyChange("Vendeur", null);
                        SetValue(ref _vendeur, value, "Vendeur");
                    }
            }
        }
        private string _serviceEquipeVendeurId;
        public string ServiceEquipeVendeurId => _serviceEquipeVendeurId;
        private CodeLibelle _serviceEquipeVendeur;
        /// <summary>
        /// ServiceEquipeVendeur is stored apart from Vendeur; changing one leaves the other as it
        /// was.
        /// </summary>
        public CodeLibelle ServiceEquipeVendeur
        {
            get
            {
                if (_serviceEquipeVendeur == null && _serviceEquipeVendeurId != null) _serviceEquipeVendeur = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _serviceEquipeVendeurId);
                return _serviceEquipeVendeur;
            }
            set
            {
                if (value != ServiceEquipeVendeur)
                    if (value != null)
                    {
                        _serviceEquipeVendeurId = value.GetUniqueId();
                        ModifiedProperty["ServiceEquipeVendeurId"] = value.GetUniqueId();
                        OnPropertyChange("ServiceEquipeVendeurId", value.GetUniqueId());
                        SetValue(ref _serviceEquipeVendeur, value, "ServiceEquipeVendeur");
                    }
                    else
                    {
                        _serviceEquipeVendeurId = null;
                        ModifiedProperty["ServiceEquipeVendeurId"] = null;
                        OnPropertyChange("ServiceEquipeVendeur", null);
                        SetValue(ref _serviceEquipeVendeur, value, "ServiceEquipeVendeur");
                    }
            }
        }
        private int _indice;
        /// <summary>
        /// Indice and RefExterne are plain stored values with no linked object, written through
        /// SetValue like the other scalars.
        /// </summary>
        public int Indice { get { return _indice; } set { SetValue(ref _indice, value, "Indice"); } }
        private string _refExterne;
        public string RefExterne { get { return _refExterne; } set { SetValue(ref _refExterne, value, "RefExterne"); } }

        /// <summary>
        /// The counter the quote's code was taken from; not stored, so Load leaves it as it was.
        /// </summary>
        private Chrono _chrono;
        /// <summary>
        /// Unlike the other setters, the name handed to SetValue here is the CHRONO constant rather
        /// than a string literal.
        /// </summary>
        public Chrono Chrono { get { return _chrono; } set { SetValue(ref _chrono, value, CHRONO); } }

        /// <summary>
        /// Copies the stored values into the backing fields, so loading records no modification;
        /// linked objects are fetched from their ids on first read. AfterLoad comes last.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            // Base loading runs first. The cast then throws InvalidCastException for a model that
            // is not a ModelDevis, after base.Load has already run.
            base.Load(modelBase);
            ModelDevis model = (ModelDevis)modelBase;
            _code = model.Code;
            _commentaireDebut = model.CommentaireDebut;
            _commentaireFin = model.CommentaireFin;
            _dateRelance = model.DateRelance;
            _dateValidite = model.DateValidite;
            _imputationsCodeParc = model.ImputationsCodeParc;
            _montant = model.Montant;
            _montantTTC = model.MontantTTC;
            _montantDevise = model.MontantDevise;
            _montantDeviseTTC = model.MontantDeviseTTC;
            _note = model.Note;
            _noteAcceptation = model.NoteAcceptation;
            _numCommande = model.NumCommande;
            _tauxDevise = model.TauxDevise;
            // Only ids are copied for linked records and the cached objects are not touched here;
            // a link property whose cache is empty fetches from its id on first read.
            _clientId = model.ClientId;
            _causeRefusId = model.CauseRefusId;
            _conditionsPaiementId = model.ConditionsPaiementId;
            _modeReglementId = model.ModeReglementId;
            _incotermId = model.IncotermId;
            _deviseId = model.DeviseId;
            _opportuniteId = model.OpportuniteId;
            _typeDevisId = model.TypeDevisId;
            _statutId = model.StatutId;
            _sousStatutId = model.SousStatutId;
            _interlocuteurId = model.InterlocuteurId;
            _vendeurId = model.VendeurId;
            _serviceEquipeVendeurId = model.ServiceEquipeVendeurId;
            _indice = model.Indice;
            _refExterne = model.RefExterne;

            // These fields are declared outside this class and are assigned directly from the
            // model, bypassing SetValue like the values above.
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
