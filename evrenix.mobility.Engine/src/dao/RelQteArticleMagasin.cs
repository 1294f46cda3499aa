/*
 * Represents a stock-quantity record tying an Article to a Magasin, with Designation, Emplacement,
 * QuantiteStock and a UniteGestion link. Each of the three links is stored as an id and resolved
 * through DomainObjectFactory the first time its object is read, then cached. Load copies the ids
 * and values from the model without touching the objects. The setters keep the id, the
 * ModifiedProperty entry and the object aligned, and the scalar setters hand off to SetValue.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelRelQteArticleMagasin.
    /// </summary>
    public class RelQteArticleMagasin : DomainObject
    {
        public RelQteArticleMagasin() : this("") { }
        public RelQteArticleMagasin(string id) : base(id) { }
        public RelQteArticleMagasin(ModelBase model) : base(model) { }

        private string _designation;
        public string Designation { get { return _designation; } set { SetValue(ref _designation, value, "Designation"); } }
        private string _articleId;
        public string ArticleId => _articleId;
        private Article _article;
        public Article Article
        {
            get
            {
                // The fetch happens once per cached object: when _article is null but _articleId
                // is set, the factory is asked with the ARTICLE key, and later reads return the
                // stored object.
                if (_article == null && _articleId != null) _article = (Article)DomainObjectFactory.GetObject(ARTICLE, _articleId);
                return _article;
            }
            set
            {
                // The getter runs in this comparison, so an assignment may load the current
                // Article first. Assigning the same object, or null when nothing is linked,
                // returns without any change.
                if (value != Article)
                    if (value != null)
                    {
                        // The new id comes from GetUniqueId and is written to the field,
                        // ModifiedProperty and the notification before SetValue stores the object.
                        _articleId = value.GetUniqueId();
                        ModifiedProperty["ArticleId"] = value.GetUniqueId();
                        OnPropertyChange("ArticleId", value.GetUniqueId());
                        SetValue(ref _article, value, "Article");
                    }
                    else
                    {
                        // Setting null clears the id and records null under ArticleId, so the
                        // removal is tracked.
                        _articleId = null;
                        ModifiedProperty["ArticleId"] = null;
                        OnPropertyChange("Article", null);
                        SetValue(ref _article, value, "Article");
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
                // The id is resolved under the MAGASIN key. With no MagasinId the getter returns
                // null without a lookup.
                if (_magasin == null && _magasinId != null) _magasin = (Magasin)DomainObjectFactory.GetObject(MAGASIN, _magasinId);
                return _magasin;
            }
            set
            {
                if (value != Magasin)
                    if (value != null)
                    {
                        // For example, assigning a Magasin whose GetUniqueId gives "M3" sets
                        // MagasinId to "M3" and ModifiedProperty["MagasinId"] to "M3", then stores
                        // the object.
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
        private string _emplacement;
        public string Emplacement { get { return _emplacement; } set { SetValue(ref _emplacement, value, "Emplacement"); } }
        private decimal _quantiteStock;
        /// <summary>
        /// The quantity is not checked, so zero or negative amounts pass to SetValue as given.
        /// </summary>
        public decimal QuantiteStock { get { return _quantiteStock; } set { SetValue(ref _quantiteStock, value, "QuantiteStock"); } }
        private string _uniteGestionId;
        public string UniteGestionId => _uniteGestionId;
        private UniteGestion _uniteGestion;
        public UniteGestion UniteGestion
        {
            get
            {
                // The id is resolved under the UNITEGESTION key and cached after the first read.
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
            base.Load(modelBase);
            // The cast is direct, so any other model type throws InvalidCastException after
            // base.Load has already run.
            ModelRelQteArticleMagasin model = (ModelRelQteArticleMagasin)modelBase;
            _designation = model.Designation;
            _articleId = model.ArticleId;
            _magasinId = model.MagasinId;
            _emplacement = model.Emplacement;
            _quantiteStock = model.QuantiteStock;
            _uniteGestionId = model.UniteGestionId;

            // These shared fields are set after this class's own values and before AfterLoad, so
            // AfterLoad sees a fully populated object.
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
