/*
 * Holds one purchase delivery line and gives typed access to it. Its quantity goes through
 * SetValue. Each link (status, article, header, order line, order, purchase request, imputation
 * targets, type, unit) is kept as an id plus a cached object: the object is fetched lazily from
 * DomainObjectFactory, and its setter updates the id, the ModifiedProperty entry and the object in
 * a fixed order. Load copies the stored model into the fields without going through the setters,
 * then calls AfterLoad.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelLigneLivraisonAchat.
    /// </summary>
    public class LigneLivraisonAchat : DomainObject
    {
        /// <summary>
        /// Chains to the string constructor with an empty id; the instance has no unique id until
        /// one is assigned.
        /// </summary>
        public LigneLivraisonAchat() : this("") { }
        public LigneLivraisonAchat(string id) : base(id) { }
        public LigneLivraisonAchat(ModelBase model) : base(model) { }

        /// <summary>
        /// The quantity is a decimal starting at 0 and passed to SetValue with its name as a
        /// literal; nothing here checks its sign or its unit.
        /// </summary>
        private decimal _quantiteAchatVente;
        public decimal QuantiteAchatVente { get { return _quantiteAchatVente; } set { SetValue(ref _quantiteAchatVente, value, "QuantiteAchatVente"); } }
        /// <summary>
        /// The id is the persisted half of the status link; StatutId exposes it read-only, and it
        /// changes only through the Statut setter or Load.
        /// </summary>
        private string _statutId;
        public string StatutId => _statutId;
        private Statut _statut;
        public Statut Statut
        {
            get
            {
                // Fetches under STATUT only while nothing is cached and an id exists; a null
                // result is retried on the next read.
                if (_statut == null && _statutId != null) _statut = (Statut)DomainObjectFactory.GetObject(STATUT, _statutId);
                return _statut;
            }
            set
            {
                // Comparing against the getter may fetch the current status first; an equal value
                // writes nothing.
                if (value != Statut)
                    if (value != null)
                    {
                        // The id, the ModifiedProperty entry and the id event come before SetValue
                        // on the object field, so the id side is already updated when the object
                        // is set.
                        _statutId = value.GetUniqueId();
                        ModifiedProperty["StatutId"] = value.GetUniqueId();
                        OnPropertyChange("StatutId", value.GetUniqueId());
                        SetValue(ref _statut, value, "Statut");
                    }
                    else
                    {
                        // Clearing nulls the id and stores null under the id name in
                        // ModifiedProperty, then clears the cached status.
                        _statutId = null;
                        ModifiedProperty["StatutId"] = null;
                        OnPropertyChange("Statut", null);
                        SetValue(ref _statut, value, "Statut");
                    }
            }
        }
        /// <summary>
        /// Article link, fetched under ARTICLE, with the same id/cache pair and setter order as
        /// Statut.
        /// </summary>
        private string _articleId;
        public string ArticleId => _articleId;
        private Article _article;
        public Article Article
        {
            get
            {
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
        /// <summary>
        /// Intervention the line is imputed to. Intervention.Pointages queries LigneDepense
        /// records, so lines of this type do not appear there.
        /// </summary>
        private string _imputationInterventionId;
        public string ImputationInterventionId => _imputationInterventionId;
        private Intervention _imputationIntervention;
        public Intervention ImputationIntervention
        {
            get
            {
                // Fetched under INTERVENTION; loading a line does not fetch its intervention until
                // this property is read.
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
        /// Header link to the LivraisonAchat the line belongs to. Setting it changes only this
        /// line's id; the header object is not touched here.
        /// </summary>
        private string _enteteId;
        public string EnteteId => _enteteId;
        private LivraisonAchat _entete;
        public LivraisonAchat Entete
        {
            get
            {
                if (_entete == null && _enteteId != null) _entete = (LivraisonAchat)DomainObjectFactory.GetObject(LIVRAISONACHAT, _enteteId);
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
        /// Purchase order line link. It is set independently of Commande below, and nothing here
        /// checks that the order line belongs to that order.
        /// </summary>
        private string _ligneCommandeId;
        public string LigneCommandeId => _ligneCommandeId;
        private LigneCommandeAchat _ligneCommande;
        public LigneCommandeAchat LigneCommande
        {
            get
            {
                if (_ligneCommande == null && _ligneCommandeId != null) _ligneCommande = (LigneCommandeAchat)DomainObjectFactory.GetObject(LIGNECOMMANDEACHAT, _ligneCommandeId);
                return _ligneCommande;
            }
            set
            {
                if (value != LigneCommande)
                    if (value != null)
                    {
                        _ligneCommandeId = value.GetUniqueId();
                        ModifiedProperty["LigneCommandeId"] = value.GetUniqueId();
                        OnPropertyChange("LigneCommandeId", value.GetUniqueId());
                        SetValue(ref _ligneCommande, value, "LigneCommande");
                    }
                    else
                    {
                        _ligneCommandeId = null;
                        ModifiedProperty["LigneCommandeId"] = null;
                        OnPropertyChange("LigneCommande", null);
                        SetValue(ref _ligneCommande, value, "LigneCommande");
                    }
            }
        }
        /// <summary>
        /// Purchase request link, fetched under DEMANDEACHAT.
        /// </summary>
        private string _demandeAchatId;
        public string DemandeAchatId => _demandeAchatId;
        private DemandeAchat _demandeAchat;
        public DemandeAchat DemandeAchat
        {
            get
            {
                if (_demandeAchat == null && _demandeAchatId != null) _demandeAchat = (DemandeAchat)DomainObjectFactory.GetObject(DEMANDEACHAT, _demandeAchatId);
                return _demandeAchat;
            }
            set
            {
                if (value != DemandeAchat)
                    if (value != null)
                    {
                        _demandeAchatId = value.GetUniqueId();
                        ModifiedProperty["DemandeAchatId"] = value.GetUniqueId();
                        OnPropertyChange("DemandeAchatId", value.GetUniqueId());
                        SetValue(ref _demandeAchat, value, "DemandeAchat");
                    }
                    else
                    {
                        _demandeAchatId = null;
                        ModifiedProperty["DemandeAchatId"] = null;
                        OnPropertyChange("DemandeAchat", null);
                        SetValue(ref _demandeAchat, value, "DemandeAchat");
                    }
            }
        }
        /// <summary>
        /// Imputation to a person. It sits beside ImputationIntervention and
        /// ImputationEtablissement, and none of the three setters clears the others, so several can
        /// be set at once.
        /// </summary>
        private string _imputationPersonneId;
        public string ImputationPersonneId => _imputationPersonneId;
        private Personne _imputationPersonne;
        public Personne ImputationPersonne
        {
            get
            {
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
        /// Order link, fetched under COMMANDEACHAT, held apart from LigneCommande.
        /// </summary>
        private string _commandeId;
        public string CommandeId => _commandeId;
        private CommandeAchat _commande;
        public CommandeAchat Commande
        {
            get
            {
                if (_commande == null && _commandeId != null) _commande = (CommandeAchat)DomainObjectFactory.GetObject(COMMANDEACHAT, _commandeId);
                return _commande;
            }
            set
            {
                if (value != Commande)
                    if (value != null)
                    {
                        _commandeId = value.GetUniqueId();
                        ModifiedProperty["CommandeId"] = value.GetUniqueId();
                        OnPropertyChange("CommandeId", value.GetUniqueId());
                        SetValue(ref _commande, value, "Commande");
                    }
                    else
                    {
                        _commandeId = null;
                        ModifiedProperty["CommandeId"] = null;
                        OnPropertyChange("Commande", null);
                        SetValue(ref _commande, value, "Commande");
                    }
            }
        }
        /// <summary>
        /// Imputation to an establishment, fetched under ETABLISSEMENT.
        /// </summary>
        private string _imputationEtablissementId;
        public string ImputationEtablissementId => _imputationEtablissementId;
        private Etablissement _imputationEtablissement;
        public Etablissement ImputationEtablissement
        {
            get
            {
                if (_imputationEtablissement == null && _imputationEtablissementId != null) _imputationEtablissement = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _imputationEtablissementId);
                return _imputationEtablissement;
            }
            set
            {
                if (value != ImputationEtablissement)
                    if (value != null)
                    {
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
        /// Purchase/sale type link, a CODELIBELLE entry resolved lazily.
        /// </summary>
        private string _typeAchatVenteId;
        public string TypeAchatVenteId => _typeAchatVenteId;
        private CodeLibelle _typeAchatVente;
        public CodeLibelle TypeAchatVente
        {
            get
            {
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
        /// Unit link, fetched under UNITEGESTION; QuantiteAchatVente is not converted when the unit
        /// changes.
        /// </summary>
        private string _uniteAchatVenteId;
        public string UniteAchatVenteId => _uniteAchatVenteId;
        private UniteGestion _uniteAchatVente;
        public UniteGestion UniteAchatVente
        {
            get
            {
                if (_uniteAchatVente == null && _uniteAchatVenteId != null) _uniteAchatVente = (UniteGestion)DomainObjectFactory.GetObject(UNITEGESTION, _uniteAchatVenteId);
                return _uniteAchatVente;
            }
            set
            {
                if (value != UniteAchatVente)
                    if (value != null)
                    {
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
        /// Copies the stored values into the backing fields, so loading records no modification;
        /// linked objects are fetched from their ids on first read. AfterLoad comes last.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            // Base loading first. The cast then throws InvalidCastException for any model that is
            // not a ModelLigneLivraisonAchat.
            base.Load(modelBase);
            ModelLigneLivraisonAchat model = (ModelLigneLivraisonAchat)modelBase;
            // Direct field writes, so loading raises no change events and writes no
            // ModifiedProperty entries.
            _quantiteAchatVente = model.QuantiteAchatVente;
            // Only link ids are copied; cached link objects are left as they were.
            _statutId = model.StatutId;
            _articleId = model.ArticleId;
            _imputationInterventionId = model.ImputationInterventionId;
            _enteteId = model.EnteteId;
            _ligneCommandeId = model.LigneCommandeId;
            _demandeAchatId = model.DemandeAchatId;
            _imputationPersonneId = model.ImputationPersonneId;
            _commandeId = model.CommandeId;
            _imputationEtablissementId = model.ImputationEtablissementId;
            _typeAchatVenteId = model.TypeAchatVenteId;
            _uniteAchatVenteId = model.UniteAchatVenteId;

            // The common DomainObject fields are copied from the model as well.
            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;
            // AfterLoad is called last, once every field holds the model's values.
            AfterLoad(model);
        }
    }
}
