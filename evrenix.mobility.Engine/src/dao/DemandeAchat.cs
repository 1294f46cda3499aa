/*
 * Holds one purchase request as a DomainObject, loaded from a ModelDemandeAchat. Plain values
 * (designation, supplier reference, quantity, note, date) are stored through SetValue. The nine
 * links (status, purchase type, unit, intervention, article, store, supplier, person,
 * establishment and delivery address) are each kept as an id string plus a cached object that
 * DomainObjectFactory supplies on first read. Each link setter writes the id, records it in
 * ModifiedProperty under the id's name, raises the change and then stores the object. Stock and
 * QuantiteReceptionnee live only in memory and Load never fills them.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelDemandeAchat.
    /// </summary>
    public class DemandeAchat : DomainObject
    {
        /// <summary>
        /// An object built this way starts with the empty string as its id, passed on to the base
        /// through the string constructor.
        /// </summary>
        public DemandeAchat() : this("") { }
        public DemandeAchat(string id) : base(id) { }
        public DemandeAchat(ModelBase model) : base(model) { }

        /// <summary>
        /// Free-text label of the requested item, kept separate from the linked Article.
        /// </summary>
        private string _designation;
        public string Designation { get { return _designation; } set { SetValue(ref _designation, value, "Designation"); } }
        private string _referenceFournisseur;
        public string ReferenceFournisseur { get { return _referenceFournisseur; } set { SetValue(ref _referenceFournisseur, value, "ReferenceFournisseur"); } }
        /// <summary>
        /// Id of the request's status; read-only, so it changes only through Load or the Statut
        /// setter.
        /// </summary>
        private string _statutId;
        public string StatutId => _statutId;
        private Statut _statut;
        public Statut Statut
        {
            get
            {
                // With _statutId "S2" and nothing cached, the first read asks the factory for "S2"
                // under STATUT and reuses that object afterwards. A null result is asked for again
                // on the next read, and an object of another type makes the cast throw.
                if (_statut == null && _statutId != null) _statut = (Statut)DomainObjectFactory.GetObject(STATUT, _statutId);
                return _statut;
            }
            set
            {
                // The comparison reads Statut, so a status known only by id is fetched before
                // being compared. Assigning the same object records nothing.
                if (value != Statut)
                    if (value != null)
                    {
                        // For a status whose GetUniqueId gives "S3", _statutId,
                        // ModifiedProperty["StatutId"] and the change value all become "S3" before
                        // SetValue stores the object.
                        _statutId = value.GetUniqueId();
                        ModifiedProperty["StatutId"] = value.GetUniqueId();
                        OnPropertyChange("StatutId", value.GetUniqueId());
                        SetValue(ref _statut, value, "Statut");
                    }
                    else
                    {
                        // Clearing leaves "StatutId" in ModifiedProperty with a null value, so the
                        // cleared link counts as modified.
                        _statutId = null;
                        ModifiedProperty["StatutId"] = null;
                        OnPropertyChange("Statut", null);
                        SetValue(ref _statut, value, "Statut");
                    }
            }
        }
        /// <summary>
        /// Id of the purchase type, resolved as a CodeLibelle under the CODELIBELLE key like the
        /// other coded lists.
        /// </summary>
        private string _typeAchatVenteId;
        public string TypeAchatVenteId => _typeAchatVenteId;
        private CodeLibelle _typeAchatVente;
        public CodeLibelle TypeAchatVente
        {
            get
            {
                // Fetched once per object while the cache is empty and the id is set; later reads
                // return the cached CodeLibelle.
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
                        _typeAchatVenteId = null;
                        ModifiedProperty["TypeAchatVenteId"] = null;
                        OnPropertyChange("TypeAchatVente", null);
                        SetValue(ref _typeAchatVente, value, "TypeAchatVente");
                    }
            }
        }
        /// <summary>
        /// A decimal, so fractional quantities keep their exact value. It is zero until it is set
        /// or loaded.
        /// </summary>
        private decimal _quantiteAchatVente;
        public decimal QuantiteAchatVente { get { return _quantiteAchatVente; } set { SetValue(ref _quantiteAchatVente, value, "QuantiteAchatVente"); } }
        private string _uniteAchatVenteId;
        public string UniteAchatVenteId => _uniteAchatVenteId;
        private UniteGestion _uniteAchatVente;
        public UniteGestion UniteAchatVente
        {
            get
            {
                // Resolves the unit under UNITEGESTION from _uniteAchatVenteId and caches it. The
                // quantity above has no shown link to this unit beyond sitting on the same
                // request.
                if (_uniteAchatVente == null && _uniteAchatVenteId != null) _uniteAchatVente = (UniteGestion)DomainObjectFactory.GetObject(UNITEGESTION, _uniteAchatVenteId);
                return _uniteAchatVente;
            }
            set
            {
                if (value != UniteAchatVente)
                    if (value != null)
                    {
                        // The id is recorded under "UniteAchatVenteId", not under the property
                        // name passed to SetValue.
                        _uniteAchatVenteId = value.GetUniqueId();
                        ModifiedProperty["UniteAchatVenteId"] = value.GetUniqueId();
                        OnPropertyChange("UniteAchatVenteId", value.GetUniqueId());
                        SetValue(ref _uniteAchatVente, value, "UniteAchatVente");
                    }
                    else
                    {
                        _uniteAchatVenteId = null;
                        ModifiedProperty["UniteAchatVenteId"] = null;
                        OnPropertyChange("UniteAchatVente", null);
                        SetValue(ref _uniteAchatVente, value, "UniteAchatVente");
                    }
            }
        }
        /// <summary>
        /// Id of the intervention the request is charged to, one of three charge targets alongside
        /// ImputationPersonneId and ImputationEtablissementId; each has its own field.
        /// </summary>
        private string _imputationInterventionId;
        public string ImputationInterventionId => _imputationInterventionId;
        private Intervention _imputationIntervention;
        public Intervention ImputationIntervention
        {
            get
            {
                // Resolves the intervention under INTERVENTION on first read; a null answer leaves
                // the cache empty, so the next read asks again.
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
        /// <summary>
        /// Id of the requested article, loaded independently of Designation.
        /// </summary>
        private string _articleId;
        public string ArticleId => _articleId;
        private Article _article;
        public Article Article
        {
            get
            {
                // Resolves the article under ARTICLE from _articleId and keeps it for later reads.
                if (_article == null && _articleId != null) _article = (Article)DomainObjectFactory.GetObject(ARTICLE, _articleId);
                return _article;
            }
            set
            {
                // The comparison triggers the getter, so the current article may be fetched before
                // a new one is assigned.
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
        /// <summary>
        /// Id of the store the request concerns.
        /// </summary>
        private string _magasinId;
        public string MagasinId => _magasinId;
        private Magasin _magasin;
        public Magasin Magasin
        {
            get
            {
                // Resolves the store under MAGASIN on first read while the id is set.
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
        /// <summary>
        /// Fournisseur, ImputationEtablissement and AdresseLivraison are all Etablissement objects
        /// fetched under the same ETABLISSEMENT key. Each keeps its own id and cache, so the same
        /// establishment may be fetched three times as three separate reads.
        /// </summary>
        private string _fournisseurId;
        public string FournisseurId => _fournisseurId;
        private Etablissement _fournisseur;
        public Etablissement Fournisseur
        {
            get
            {
                // With _fournisseurId "E1" the first read asks the factory for "E1"; reading
                // AdresseLivraison afterwards does not reuse this cache, even if its id is also
                // "E1".
                if (_fournisseur == null && _fournisseurId != null) _fournisseur = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _fournisseurId);
                return _fournisseur;
            }
            set
            {
                if (value != Fournisseur)
                    if (value != null)
                    {
                        // The supplier id is recorded under "FournisseurId", apart from the two
                        // other establishment links.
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
        /// <summary>
        /// Id of the person the request is charged to.
        /// </summary>
        private string _imputationPersonneId;
        public string ImputationPersonneId => _imputationPersonneId;
        private Personne _imputationPersonne;
        public Personne ImputationPersonne
        {
            get
            {
                // Resolves the person under PERSONNE from _imputationPersonneId and caches it.
                if (_imputationPersonne == null && _imputationPersonneId != null) _imputationPersonne = (Personne)DomainObjectFactory.GetObject(PERSONNE, _imputationPersonneId);
                return _imputationPersonne;
            }
            set
            {
                if (value != ImputationPersonne)
                    if (value != null)
                    {
                        _imputationPersonneId = value.GetUniqueId();
                        ModifiedProperty["ImputationPersonneId"] = value.GetUniqueId();
                        OnPropertyChange("ImputationPersonneId", value.GetUniqueId());
                        SetValue(ref _imputationPersonne, value, "ImputationPersonne");
                    }
                    else
                    {
                        _imputationPersonneId = null;
                        ModifiedProperty["ImputationPersonneId"] = null;
                        OnPropertyChange("ImputationPersonne", null);
                        SetValue(ref _imputationPersonne, value, "ImputationPersonne");
                    }
            }
        }
        /// <summary>
        /// Free-text note stored through SetValue like the other plain values.
        /// </summary>
        private string _note;
        public string Note { get { return _note; } set { SetValue(ref _note, value, "Note"); } }
        private string _imputationEtablissementId;
        public string ImputationEtablissementId => _imputationEtablissementId;
        private Etablissement _imputationEtablissement;
        public Etablissement ImputationEtablissement
        {
            get
            {
                // Resolves the charged establishment under ETABLISSEMENT into its own cache,
                // separate from the supplier's.
                if (_imputationEtablissement == null && _imputationEtablissementId != null) _imputationEtablissement = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _imputationEtablissementId);
                return _imputationEtablissement;
            }
            set
            {
                if (value != ImputationEtablissement)
                    if (value != null)
                    {
                        // Recorded under "ImputationEtablissementId", so only this link is marked
                        // modified, not the other two Etablissement links.
                        _imputationEtablissementId = value.GetUniqueId();
                        ModifiedProperty["ImputationEtablissementId"] = value.GetUniqueId();
                        OnPropertyChange("ImputationEtablissementId", value.GetUniqueId());
                        SetValue(ref _imputationEtablissement, value, "ImputationEtablissement");
                    }
                    else
                    {
                        _imputationEtablissementId = null;
                        ModifiedProperty["ImputationEtablissementId"] = null;
                        OnPropertyChange("ImputationEtablissement", null);
                        SetValue(ref _imputationEtablissement, value, "ImputationEtablissement");
                    }
            }
        }
        /// <summary>
        /// A DateTime value, so it holds DateTime.MinValue until it is set or loaded rather than
        /// being null.
        /// </summary>
        private DateTime _dateAchatVente;
        public DateTime DateAchatVente { get { return _dateAchatVente; } set { SetValue(ref _dateAchatVente, value, "DateAchatVente"); } }
        private string _adresseLivraisonId;
        public string AdresseLivraisonId => _adresseLivraisonId;
        private Etablissement _adresseLivraison;
        public Etablissement AdresseLivraison
        {
            get
            {
                // Resolves the delivery address as an Etablissement from _adresseLivraisonId under
                // ETABLISSEMENT and caches it.
                if (_adresseLivraison == null && _adresseLivraisonId != null) _adresseLivraison = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _adresseLivraisonId);
                return _adresseLivraison;
            }
            set
            {
                if (value != AdresseLivraison)
                    if (value != null)
                    {
                        // Recorded under "AdresseLivraisonId" before the object is stored.
                        _adresseLivraisonId = value.GetUniqueId();
                        ModifiedProperty["AdresseLivraisonId"] = value.GetUniqueId();
                        OnPropertyChange("AdresseLivraisonId", value.GetUniqueId());
                        SetValue(ref _adresseLivraison, value, "AdresseLivraison");
                    }
                    else
                    {
                        // Clearing the delivery address records a null "AdresseLivraisonId" while
                        // the other Etablissement links keep their ids.
                        _adresseLivraisonId = null;
                        ModifiedProperty["AdresseLivraisonId"] = null;
                        OnPropertyChange("AdresseLivraison", null);
                        SetValue(ref _adresseLivraison, value, "AdresseLivraison");
                    }
            }
        }

        /// <summary>
        /// The stock line the request was made from, as DemandeSortieMagasin keeps it; not stored.
        /// </summary>
        public RelQteArticleMagasin Stock { get; set; }

        /// <summary>
        /// Quantity received so far, summed by the synchronisation from the delivery lines of the
        /// request; not stored.
        /// </summary>
        public decimal QuantiteReceptionnee { get; set; }

        /// <summary>
        /// Copies the stored values into the backing fields, so loading records no modification;
        /// linked objects are fetched from their ids on first read. AfterLoad comes last.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            // Throws InvalidCastException for any other model type, after base.Load has already
            // run.
            ModelDemandeAchat model = (ModelDemandeAchat)modelBase;
            _designation = model.Designation;
            _referenceFournisseur = model.ReferenceFournisseur;
            _statutId = model.StatutId;
            _typeAchatVenteId = model.TypeAchatVenteId;
            // Quantity and date are copied as values, while links are copied only as ids.
            _quantiteAchatVente = model.QuantiteAchatVente;
            _uniteAchatVenteId = model.UniteAchatVenteId;
            _imputationInterventionId = model.ImputationInterventionId;
            _articleId = model.ArticleId;
            _magasinId = model.MagasinId;
            _fournisseurId = model.FournisseurId;
            _imputationPersonneId = model.ImputationPersonneId;
            _note = model.Note;
            _imputationEtablissementId = model.ImputationEtablissementId;
            _dateAchatVente = model.DateAchatVente;
            // Stock and QuantiteReceptionnee are not copied, so they keep whatever they held
            // before Load, or null and zero on a new object.
            _adresseLivraisonId = model.AdresseLivraisonId;

            // Assigned after base.Load, so the model's values replace whatever base.Load set in
            // the common fields.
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
