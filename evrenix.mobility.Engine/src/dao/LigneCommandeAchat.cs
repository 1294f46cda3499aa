/*
 * Wraps a ModelLigneCommandeAchat record as a change-tracked DomainObject with two decimal
 * quantities, four linked objects (a Statut, an Article, an Intervention and a CommandeAchat as
 * Entete) and a bare DA id. Load fills every field straight from the model and keeps each link
 * only as an id string. Each link getter turns its id into an object through DomainObjectFactory
 * on first read and caches it. Each link setter rewrites the id, records it in ModifiedProperty,
 * raises a change and stores the object through SetValue, so ids and objects stay paired.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelLigneCommandeAchat.
    /// </summary>
    public class LigneCommandeAchat : DomainObject
    {
        /// <summary>
        /// All three constructors defer to DomainObject; the parameterless one routes through the
        /// id overload, so there is a single id-based path.
        /// </summary>
        public LigneCommandeAchat() : this("") { }
        public LigneCommandeAchat(string id) : base(id) { }
        public LigneCommandeAchat(ModelBase model) : base(model) { }

        private decimal _quantiteAchatVente;
        /// <summary>
        /// Scalar writes go through SetValue with the property name so the base can compare, record
        /// and announce the change; Load writes the field directly instead.
        /// </summary>
        public decimal QuantiteAchatVente { get { return _quantiteAchatVente; } set { SetValue(ref _quantiteAchatVente, value, "QuantiteAchatVente"); } }
        private decimal _quantiteReceptionnee;
        public decimal QuantiteReceptionnee { get { return _quantiteReceptionnee; } set { SetValue(ref _quantiteReceptionnee, value, "QuantiteReceptionnee"); } }
        private string _statutId;
        /// <summary>
        /// Read-only: the id changes only through the Statut setter or Load, which keeps it
        /// consistent with the cached object.
        /// </summary>
        public string StatutId => _statutId;
        private Statut _statut;
        public Statut Statut
        {
            get
            {
                // Fetches only when nothing is cached and an id exists, so with no cached status a
                // null id returns null without a lookup, and a fetched status is reused on later
                // reads.
                if (_statut == null && _statutId != null) _statut = (Statut)DomainObjectFactory.GetObject(STATUT, _statutId);
                return _statut;
            }
            set
            {
                // Compares with the getter, so the setter may first fetch the current status;
                // assigning the same value does nothing and records no change.
                if (value != Statut)
                    if (value != null)
                    {
                        // The id is written and logged in ModifiedProperty under the id name
                        // before SetValue stores the object, so a listener on either change
                        // already sees the new StatutId.
                        _statutId = value.GetUniqueId();
                        ModifiedProperty["StatutId"] = value.GetUniqueId();
                        OnPropertyChange("StatutId", value.GetUniqueId());
                        SetValue(ref _statut, value, "Statut");
                    }
                    else
                    {
                        // Clearing nulls both id and object; this branch raises its change under
                        // the object name, Statut, with a null value.
                        _statutId = null;
                        ModifiedProperty["StatutId"] = null;
                        OnPropertyChange("Statut", null);
                        SetValue(ref _statut, value, "Statut");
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
                // Same lazy lookup, using the ARTICLE type constant; a result that is not an
                // Article throws on the cast.
                if (_article == null && _articleId != null) _article = (Article)DomainObjectFactory.GetObject(ARTICLE, _articleId);
                return _article;
            }
            set
            {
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
        private string _imputationInterventionId;
        public string ImputationInterventionId => _imputationInterventionId;
        private Intervention _imputationIntervention;
        public Intervention ImputationIntervention
        {
            get
            {
                if (_imputationIntervention == null && _imputationInterventionId != null) _imputationIntervention = (Intervention)DomainObjectFactory.GetObject(INTERVENTION, _imputationInterventionId);
                return _imputationIntervention;
            }
            set
            {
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
                        _imputationInterventionId = null;
                        ModifiedProperty["ImputationInterventionId"] = null;
                        OnPropertyChange("ImputationIntervention", null);
                        SetValue(ref _imputationIntervention, value, "ImputationIntervention");
                    }
            }
        }
        private string _enteteId;
        public string EnteteId => _enteteId;
        private CommandeAchat _entete;
        public CommandeAchat Entete
        {
            get
            {
                // The header is resolved with COMMANDEACHAT; until Entete is read the line holds
                // only the header's id.
                if (_entete == null && _enteteId != null) _entete = (CommandeAchat)DomainObjectFactory.GetObject(COMMANDEACHAT, _enteteId);
                return _entete;
            }
            set
            {
                if (value != Entete)
                    if (value != null)
                    {
                        _enteteId = value.GetUniqueId();
                        ModifiedProperty["EnteteId"] = value.GetUniqueId();
                        OnPropertyChange("EnteteId", value.GetUniqueId());
                        SetValue(ref _entete, value, "Entete");
                    }
                    else
                    {
                        _enteteId = null;
                        ModifiedProperty["EnteteId"] = null;
                        OnPropertyChange("Entete", null);
                        SetValue(ref _entete, value, "Entete");
                    }
            }
        }
        /// <summary>
        /// The DA link exists only as an id with no object property, so Load is the only place that
        /// sets it.
        /// </summary>
        private string _dAId;
        public string DAId => _dAId;

        /// <summary>
        /// Copies the stored values into the backing fields, so loading records no modification;
        /// linked objects are fetched from their ids on first read. AfterLoad comes last.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            // The base part loads first; the cast then throws InvalidCastException if the record
            // is not a ModelLigneCommandeAchat.
            base.Load(modelBase);
            ModelLigneCommandeAchat model = (ModelLigneCommandeAchat)modelBase;
            _quantiteAchatVente = model.QuantiteAchatVente;
            _quantiteReceptionnee = model.QuantiteReceptionnee;
            _statutId = model.StatutId;
            _articleId = model.ArticleId;
            _imputationInterventionId = model.ImputationInterventionId;
            _enteteId = model.EnteteId;
            _dAId = model.DAId;

            // Inherited common fields are assigned after base.Load, so the values copied here are
            // the ones left in place.
            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;
            // AfterLoad receives the typed model once every field above is set.
            AfterLoad(model);
        }
    }
}
