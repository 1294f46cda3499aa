/*
 * Describes one RelRessourceOM record with AConsommer, QuantiteUniteGestion, and links to an
 * Article, a Personne (Intervenant), a Magasin, a Ressource and a UniteGestion, plus
 * TypeRessourceOMId, which has no object. Each link is an id that DomainObjectFactory turns into
 * an object on first read, cached from then on. Load copies ids and values from the model. Link
 * setters keep the id, the ModifiedProperty entry and the cached object consistent, while scalar
 * setters go through SetValue.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelRelRessourceOM.
    /// </summary>
    public class RelRessourceOM : DomainObject
    {
        public RelRessourceOM() : this("") { }
        public RelRessourceOM(string id) : base(id) { }
        public RelRessourceOM(ModelBase model) : base(model) { }

        private bool _aConsommer;
        public bool AConsommer { get { return _aConsommer; } set { SetValue(ref _aConsommer, value, "AConsommer"); } }
        /// <summary>
        /// The decimal is taken as given, so zero or negative quantities are not rejected here.
        /// </summary>
        private decimal _quantiteUniteGestion;
        public decimal QuantiteUniteGestion { get { return _quantiteUniteGestion; } set { SetValue(ref _quantiteUniteGestion, value, "QuantiteUniteGestion"); } }
        private string _articleId;
        public string ArticleId => _articleId;
        private Article _article;
        public Article Article
        {
            get
            {
                // The fetch runs only while _article is empty and _articleId is set; after that
                // the cached Article is returned without a lookup.
                if (_article == null && _articleId != null) _article = (Article)DomainObjectFactory.GetObject(ARTICLE, _articleId);
                return _article;
            }
            set
            {
                // Reading the getter in this test may fetch the current Article. Reassigning the
                // same object, or null when unlinked, does nothing.
                if (value != Article)
                    if (value != null)
                    {
                        // For example, an Article whose GetUniqueId returns "A9" sets ArticleId
                        // and ModifiedProperty["ArticleId"] to "A9" before SetValue stores it.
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
        private string _intervenantId;
        public string IntervenantId => _intervenantId;
        private Personne _intervenant;
        public Personne Intervenant
        {
            get
            {
                // The property is named Intervenant, but the object is a Personne fetched under
                // the PERSONNE key from IntervenantId.
                if (_intervenant == null && _intervenantId != null) _intervenant = (Personne)DomainObjectFactory.GetObject(PERSONNE, _intervenantId);
                return _intervenant;
            }
            set
            {
                if (value != Intervenant)
                    if (value != null)
                    {
                        _intervenantId = value.GetUniqueId();
                        ModifiedProperty["IntervenantId"] = value.GetUniqueId();
                        OnPropertyChange("IntervenantId", value.GetUniqueId());
                        SetValue(ref _intervenant, value, "Intervenant");
                    }
                    else
                    {
                        // Unlinking sets IntervenantId and its ModifiedProperty entry to null, so
                        // the removal is recorded as a change.
                        _intervenantId = null;
                        ModifiedProperty["IntervenantId"] = null;
                        OnPropertyChange("Intervenant", null);
                        SetValue(ref _intervenant, value, "Intervenant");
                    }
            }
        }
        private string _magasinId;
        public string MagasinId => _magasinId;
        private Magasin _magasin;
        public Magasin Magasin
        {
            get
            {
                // The id is resolved under the MAGASIN key and cached; a null MagasinId returns
                // null with no lookup.
                if (_magasin == null && _magasinId != null) _magasin = (Magasin)DomainObjectFactory.GetObject(MAGASIN, _magasinId);
                return _magasin;
            }
            set
            {
                if (value != Magasin)
                    if (value != null)
                    {
                        _magasinId = value.GetUniqueId();
                        ModifiedProperty["MagasinId"] = value.GetUniqueId();
                        OnPropertyChange("MagasinId", value.GetUniqueId());
                        SetValue(ref _magasin, value, "Magasin");
                    }
                    else
                    {
                        _magasinId = null;
                        ModifiedProperty["MagasinId"] = null;
                        OnPropertyChange("Magasin", null);
                        SetValue(ref _magasin, value, "Magasin");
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
                // The id is resolved under the RESSOURCE key on first read only.
                if (_ressource == null && _ressourceId != null) _ressource = (Ressource)DomainObjectFactory.GetObject(RESSOURCE, _ressourceId);
                return _ressource;
            }
            set
            {
                if (value != Ressource)
                    if (value != null)
                    {
                        // The id is stored in the field, in ModifiedProperty and in the
                        // notification before the object, so RessourceId is current when SetValue
                        // runs.
                        _ressourceId = value.GetUniqueId();
                        ModifiedProperty["RessourceId"] = value.GetUniqueId();
                        OnPropertyChange("RessourceId", value.GetUniqueId());
                        SetValue(ref _ressource, value, "Ressource");
                    }
                    else
                    {
                        _ressourceId = null;
                        ModifiedProperty["RessourceId"] = null;
                        OnPropertyChange("Ressource", null);
                        SetValue(ref _ressource, value, "Ressource");
                    }
            }
        }
        /// <summary>
        /// This id has no object property and no setter; only Load sets it in this class.
        /// </summary>
        private string _typeRessourceOMId;
        public string TypeRessourceOMId => _typeRessourceOMId;
        private string _uniteGestionId;
        public string UniteGestionId => _uniteGestionId;
        private UniteGestion _uniteGestion;
        public UniteGestion UniteGestion
        {
            get
            {
                // The id is resolved under the UNITEGESTION key and kept for later reads.
                if (_uniteGestion == null && _uniteGestionId != null) _uniteGestion = (UniteGestion)DomainObjectFactory.GetObject(UNITEGESTION, _uniteGestionId);
                return _uniteGestion;
            }
            set
            {
                if (value != UniteGestion)
                    if (value != null)
                    {
                        _uniteGestionId = value.GetUniqueId();
                        ModifiedProperty["UniteGestionId"] = value.GetUniqueId();
                        OnPropertyChange("UniteGestionId", value.GetUniqueId());
                        SetValue(ref _uniteGestion, value, "UniteGestion");
                    }
                    else
                    {
                        _uniteGestionId = null;
                        ModifiedProperty["UniteGestionId"] = null;
                        OnPropertyChange("UniteGestion", null);
                        SetValue(ref _uniteGestion, value, "UniteGestion");
                    }
            }
        }

        /// <summary>
        /// Copies the stored values into the backing fields, so loading records no modification;
        /// linked objects are fetched from their ids on first read. AfterLoad comes last.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            // The base load runs first, so the assignments below override any value it gave the
            // same fields.
            base.Load(modelBase);
            // The cast is direct, so another model type throws InvalidCastException with base.Load
            // already done.
            ModelRelRessourceOM model = (ModelRelRessourceOM)modelBase;
            _aConsommer = model.AConsommer;
            _quantiteUniteGestion = model.QuantiteUniteGestion;
            _articleId = model.ArticleId;
            _intervenantId = model.IntervenantId;
            _magasinId = model.MagasinId;
            _ressourceId = model.RessourceId;
            _typeRessourceOMId = model.TypeRessourceOMId;
            _uniteGestionId = model.UniteGestionId;

            // The shared fields come from the same model and are set before AfterLoad, which
            // therefore sees every field populated.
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
