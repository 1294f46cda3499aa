/*
 * Wraps a ModelPropositionPreparation record as a change-tracked DomainObject. It holds a date, a
 * quantity with its UniteGestion and a unit price, plus links to an Intervention, an Article, an
 * Etablissement as Client, a Ressource and two CodeLibelle values. Load copies scalars and link
 * ids straight from the model. Each link getter resolves its id through DomainObjectFactory on
 * first read and caches the object. Each link setter writes the id, records it in
 * ModifiedProperty, raises a change and stores the object through SetValue, keeping id and object
 * paired.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelPropositionPreparation.
    /// </summary>
    public class PropositionPreparation : DomainObject
    {
        /// <summary>
        /// All constructors defer to DomainObject; the parameterless one routes through the id
        /// overload, so every new proposal is built through the id path.
        /// </summary>
        public PropositionPreparation() : this("") { }
        public PropositionPreparation(string id) : base(id) { }
        public PropositionPreparation(ModelBase model) : base(model) { }

        private DateTime _dateProposition;
        /// <summary>
        /// A DateTime, so never null; it holds default(DateTime) until set or loaded.
        /// </summary>
        public DateTime DateProposition { get { return _dateProposition; } set { SetValue(ref _dateProposition, value, "DateProposition"); } }
        private decimal _quantiteAchatVente;
        /// <summary>
        /// Quantity and unit price are separate SetValue fields; nothing in this class multiplies
        /// them, converts by UniteAchatVente or checks their range.
        /// </summary>
        public decimal QuantiteAchatVente { get { return _quantiteAchatVente; } set { SetValue(ref _quantiteAchatVente, value, "QuantiteAchatVente"); } }
        private string _uniteAchatVenteId;
        /// <summary>
        /// Read-only; changed only by the UniteAchatVente setter or Load.
        /// </summary>
        public string UniteAchatVenteId => _uniteAchatVenteId;
        private UniteGestion _uniteAchatVente;
        public UniteGestion UniteAchatVente
        {
            get
            {
                // Fetched with UNITEGESTION only when nothing is cached and an id exists; with no
                // cached unit a null id returns null without a lookup, and a fetched unit is
                // reused.
                if (_uniteAchatVente == null && _uniteAchatVenteId != null) _uniteAchatVente = (UniteGestion)DomainObjectFactory.GetObject(UNITEGESTION, _uniteAchatVenteId);
                return _uniteAchatVente;
            }
            set
            {
                // Compared with the getter, which may fetch the current unit first; an equal value
                // changes nothing and records nothing.
                if (value != UniteAchatVente)
                    if (value != null)
                    {
                        // The id is set and logged under UniteAchatVenteId before SetValue stores
                        // the object, so listeners on either change see the same unit.
                        _uniteAchatVenteId = value.GetUniqueId();
                        ModifiedProperty["UniteAchatVenteId"] = value.GetUniqueId();
                        OnPropertyChange("UniteAchatVenteId", value.GetUniqueId());
                        SetValue(ref _uniteAchatVente, value, "UniteAchatVente");
                    }
                    else
                    {
                        // Clearing nulls both id and object; the change is raised under
                        // UniteAchatVente, the object name, with null.
                        _uniteAchatVenteId = null;
                        ModifiedProperty["UniteAchatVenteId"] = null;
                        OnPropertyChange("UniteAchatVente", null);
                        SetValue(ref _uniteAchatVente, value, "UniteAchatVente");
                    }
            }
        }
        private decimal _prixUnitaire;
        public decimal PrixUnitaire { get { return _prixUnitaire; } set { SetValue(ref _prixUnitaire, value, "PrixUnitaire"); } }
        private string _imputationInterventionId;
        public string ImputationInterventionId => _imputationInterventionId;
        private Intervention _imputationIntervention;
        public Intervention ImputationIntervention
        {
            get
            {
                // Resolved with INTERVENTION and cached; the same null-id rule applies as for the
                // unit.
                if (_imputationIntervention == null && _imputationInterventionId != null) _imputationIntervention = (Intervention)DomainObjectFactory.GetObject(INTERVENTION, _imputationInterventionId);
                return _imputationIntervention;
            }
            set
            {
                // Same guard: assigning the current intervention is a no-op.
                if (value != ImputationIntervention)
                    if (value != null)
                    {
                        _imputationInterventionId = value.GetUniqueId();
                        ModifiedProperty["ImputationInterventionId"] = value.GetUniqueId();
                        OnPropertyChange("ImputationInterventionId", value.GetUniqueId());
                        SetValue(ref _imputationIntervention, value, "ImputationIntervention");
                    }
                    else
                    {
                        // Clearing nulls both id and intervention; the change is raised under
                        // ImputationIntervention.
                        _imputationInterventionId = null;
                        ModifiedProperty["ImputationInterventionId"] = null;
                        OnPropertyChange("ImputationIntervention", null);
                        SetValue(ref _imputationIntervention, value, "ImputationIntervention");
                    }
            }
        }
        private string _articleId;
        public string ArticleId => _articleId;
        private Article _article;
        public Article Article
        {
            get
            {
                // Resolved with ARTICLE; the cast throws if the factory returns another type for
                // that id.
                if (_article == null && _articleId != null) _article = (Article)DomainObjectFactory.GetObject(ARTICLE, _articleId);
                return _article;
            }
            set
            {
                // Null clears ArticleId as well as the cached article; any other new article
                // replaces both.
                if (value != Article)
                    if (value != null)
                    {
                        _articleId = value.GetUniqueId();
                        ModifiedProperty["ArticleId"] = value.GetUniqueId();
                        OnPropertyChange("ArticleId", value.GetUniqueId());
                        SetValue(ref _article, value, "Article");
                    }
                    else
                    {
                        _articleId = null;
                        ModifiedProperty["ArticleId"] = null;
                        OnPropertyChange("Article", null);
                        SetValue(ref _article, value, "Article");
                    }
            }
        }
        private string _clientId;
        public string ClientId => _clientId;
        /// <summary>
        /// Holds the cached Etablissement; it stays null until Client is first read with a ClientId
        /// set, or is assigned.
        /// </summary>
        private Etablissement _client;
        public Etablissement Client
        {
            get
            {
                // The client is an Etablissement fetched with ETABLISSEMENT; only ClientId is held
                // until the first read.
                if (_client == null && _clientId != null) _client = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _clientId);
                return _client;
            }
            set
            {
                // Compared with the getter, so a first call may fetch the current client before
                // deciding.
                if (value != Client)
                    if (value != null)
                    {
                        _clientId = value.GetUniqueId();
                        ModifiedProperty["ClientId"] = value.GetUniqueId();
                        OnPropertyChange("ClientId", value.GetUniqueId());
                        SetValue(ref _client, value, "Client");
                    }
                    else
                    {
                        // Clearing nulls ClientId and the cached client and raises the change
                        // under Client.
                        _clientId = null;
                        ModifiedProperty["ClientId"] = null;
                        OnPropertyChange("Client", null);
                        SetValue(ref _client, value, "Client");
                    }
            }
        }
        private string _typePropositionId;
        public string TypePropositionId => _typePropositionId;
        private CodeLibelle _typeProposition;
        public CodeLibelle TypeProposition
        {
            get
            {
                // TypeProposition and TypeAchatVente both resolve with CODELIBELLE, but each keeps
                // its own id and cache field, so setting one leaves the other unchanged.
                if (_typeProposition == null && _typePropositionId != null) _typeProposition = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typePropositionId);
                return _typeProposition;
            }
            set
            {
                if (value != TypeProposition)
                    if (value != null)
                    {
                        // Written before SetValue, so TypePropositionId and the object change
                        // together.
                        _typePropositionId = value.GetUniqueId();
                        ModifiedProperty["TypePropositionId"] = value.GetUniqueId();
                        OnPropertyChange("TypePropositionId", value.GetUniqueId());
                        SetValue(ref _typeProposition, value, "TypeProposition");
                    }
                    else
                    {
                        _typePropositionId = null;
                        ModifiedProperty["TypePropositionId"] = null;
                        OnPropertyChange("TypeProposition", null);
                        SetValue(ref _typeProposition, value, "TypeProposition");
                    }
            }
        }
        private string _typeAchatVenteId;
        public string TypeAchatVenteId => _typeAchatVenteId;
        private CodeLibelle _typeAchatVente;
        public CodeLibelle TypeAchatVente
        {
            get
            {
                // Uses the same lookup constant as TypeProposition and is distinguished only by
                // _typeAchatVenteId.
                if (_typeAchatVente == null && _typeAchatVenteId != null) _typeAchatVente = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeAchatVenteId);
                return _typeAchatVente;
            }
            set
            {
                if (value != TypeAchatVente)
                    if (value != null)
                    {
                        _typeAchatVenteId = value.GetUniqueId();
                        ModifiedProperty["TypeAchatVenteId"] = value.GetUniqueId();
                        OnPropertyChange("TypeAchatVenteId", value.GetUniqueId());
                        SetValue(ref _typeAchatVente, value, "TypeAchatVente");
                    }
                    else
                    {
                        // Clearing raises the change under TypeAchatVente rather than
                        // TypeAchatVenteId.
                        _typeAchatVenteId = null;
                        ModifiedProperty["TypeAchatVenteId"] = null;
                        OnPropertyChange("TypeAchatVente", null);
                        SetValue(ref _typeAchatVente, value, "TypeAchatVente");
                    }
            }
        }
        private string _ressourceId;
        public string RessourceId => _ressourceId;
        private Ressource _ressource;
        public Ressource Ressource
        {
            get
            {
                // Resolved with RESSOURCE only when nothing is cached and RessourceId is set.
                if (_ressource == null && _ressourceId != null) _ressource = (Ressource)DomainObjectFactory.GetObject(RESSOURCE, _ressourceId);
                return _ressource;
            }
            set
            {
                // An unchanged resource skips ModifiedProperty and both notifications.
                if (value != Ressource)
                    if (value != null)
                    {
                        _ressourceId = value.GetUniqueId();
                        ModifiedProperty["RessourceId"] = value.GetUniqueId();
                        OnPropertyChange("RessourceId", value.GetUniqueId());
                        SetValue(ref _ressource, value, "Ressource");
                    }
                    else
                    {
                        // Clearing nulls RessourceId and the cached resource together.
                        _ressourceId = null;
                        ModifiedProperty["RessourceId"] = null;
                        OnPropertyChange("Ressource", null);
                        SetValue(ref _ressource, value, "Ressource");
                    }
            }
        }

        /// <summary>
        /// Copies the stored values into the backing fields, so loading records no modification;
        /// linked objects are fetched from their ids on first read. AfterLoad comes last.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            // The base part loads first; the cast throws InvalidCastException if the record is not
            // a ModelPropositionPreparation.
            base.Load(modelBase);
            ModelPropositionPreparation model = (ModelPropositionPreparation)modelBase;
            _dateProposition = model.DateProposition;
            _quantiteAchatVente = model.QuantiteAchatVente;
            _uniteAchatVenteId = model.UniteAchatVenteId;
            _prixUnitaire = model.PrixUnitaire;
            _imputationInterventionId = model.ImputationInterventionId;
            _articleId = model.ArticleId;
            _clientId = model.ClientId;
            _typePropositionId = model.TypePropositionId;
            _typeAchatVenteId = model.TypeAchatVenteId;
            _ressourceId = model.RessourceId;

            // Inherited common fields are set after base.Load, so these values are the ones that
            // remain.
            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;
            // AfterLoad runs last, with the typed model and every field populated.
            AfterLoad(model);
        }
    }
}
