/*
 * Holds one node of a parent/child tree of elements, loaded from a ModelElementParc and kept as
 * DomainObject state. References to other domain objects are stored as id strings and only turned
 * into objects when their getter is first read, through DomainObjectFactory. Every setter routes
 * through SetValue, and the reference setters also write to ModifiedProperty and raise
 * OnPropertyChange, so edits are tracked and announced. The custom region walks the Pere chain to
 * build full and short paths and to inherit the responsible person and budget section, and it
 * loads children from the offline store. It also adds move and declaration operations to the save
 * state in PrepareState and FinalizeState. Load must run first, since every lazy getter depends on
 * the ids it copies in.
 */
using data;
using static data.Referentiel;
using service;
using SQLite;
using System;
using System.Collections.Generic;

namespace dao
{
    /// <summary>
    /// Inherits from DomainObject, which supplies SetValue, ModifiedProperty, OnPropertyChange, the
    /// shared fields assigned at the end of Load, and the PrepareState/FinalizeState hooks
    /// overridden below.
    /// </summary>
    public class ElementParc : DomainObject
    {
        /// <summary>
        /// The parameterless constructor passes an empty string to the id constructor, so every
        /// construction path reaches a base constructor.
        /// </summary>
        public ElementParc() : this(string.Empty)
        {
        }
        
        private string _appellation;       
        private string _note;       
        private string _noteModele;       
        /// <summary>
        /// References are kept in pairs: an id string, filled by Load or by the object setter, and
        /// a cached object that stays null until its getter first resolves the id. The article,
        /// adresse, magasin, criticite and the other *Id fields below follow the same pairing.
        /// </summary>
        private string _typeElementParcId;
        private CodeLibelle _typeElementParc;
        private bool _techPreferentiel;       
        private string _articleId;
        private Article _article;
        private string _elementParcModeleId;       
        private bool _surTechPreferentiel;       
        private string _codeParc;       
        private string _adresseId;
        private Etablissement _adresse;
        private string _magasinId;
        private Magasin _magasin;       
        private int _niveau;       
        private string _ordonnancementFilsId;
        private CodeLibelle _ordonnancementFils;
        private string _criticiteId;
        private CodeLibelle _criticite;
        private string _etatInventaireId;
        private CodeLibelle _etatInventaire;
        private string _centreProfitId;
        private Etablissement _centreProfit;
        private string _contratMaintenanceId;
        private Contrat _contratMaintenance;
        private string _personneResponsableId;
        private Personne _personneResponsable;
        private string _sectionBudgetaireProposeeId;
        private SectionBudgetaire _sectionBudgetaireProposee;       
        private decimal _tauxMarche;       
        private DateTime _dateTauxMarche;       
        private string _pereId;
        private ElementParc _pere;       
        private decimal _quantiteInstallee;       
        /// <summary>
        /// _filsCount is a stored value copied from the model, while FilsCountSQL further down
        /// counts the children in the database on each read.
        /// </summary>
        private int _filsCount;       
        private bool _avecImage;       
        private DateTime _dateFinContrat;       
        private DateTime _dateFinGarantie;       
        private DateTime _dateMiseEnService;       
        private DateTime _dateFinDeService;       
        private int _numeroOrdre;       
        private string _numeroSerie;       
        private string _numeroImmo;       
        private string _refExterne;       
        private string _referenceFabricant;       
        private string _fabricantId;
        private Etablissement _fabricant;
        private string _fournisseurId;
        private Etablissement _fournisseur;       
        private byte[] _image;       
        private string _imagePath;       
        private string _perspectiveLocalisationId;
        private ElementPerspective _perspectiveLocalisation;
        private string _perspectiveFamilleId;
        private ElementPerspective _perspectiveFamille;       
        private bool _interdireSaisieDI;
        private bool _interdireSaisieITV;
        private bool _soumisAReglementation;       
        private int _imputationDirecteAutorisee;       

        /// <summary>
        /// Hands the id to the base constructor; the element's own fields keep their defaults until
        /// Load or the setters fill them.
        /// </summary>
        public

ElementParc(string id) : base(id)
        {
        }

        /// <summary>
        /// Passes the model to the base constructor. This class's own fields are copied from a
        /// model by Load, not by this constructor body.
        /// </summary>
        public ElementParc(ModelBase model) : base(model)
        {
        }

        /// <summary>
        /// Plain value properties like this one return the field on read and send writes through
        /// SetValue with the property name, so the base class handles recording and announcing the
        /// change.
        /// </summary>
        public string Appellation 
        {
            get { return this._appellation; } 
            set { this.SetValue(ref _appellation, value, "Appellation"); }
        }
        
        public string Note 
        {
            get { return this._note; } 
            set { this.SetValue(ref _note, value, "Note"); }
        }
        
        public string NoteModele 
        {
            get { return this._noteModele; } 
            set { this.SetValue(ref _noteModele, value, "NoteModele"); }
        }
        
        /// <summary>
        /// Id properties have no setter. An id changes only through Load or by assigning the
        /// matching object property, which keeps the id and the cached object in step.
        /// </summary>
        public string TypeElementParcId 
        {
            get { return this._typeElementParcId; } 
        }
        
        /// <summary>
        /// On the first read with a non-null id, the getter fetches the object from
        /// DomainObjectFactory under the CODELIBELLE key and caches it. A null id always gives
        /// null, and a lookup that returns null is tried again on every later read because the
        /// cache stays null.
        /// </summary>
        public CodeLibelle TypeElementParc{
            get { 
                if (this._typeElementParc == null && this._typeElementParcId != null) {
                    this._typeElementParc = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, this._typeElementParcId);
                }
                return this._typeElementParc; 
            }
            set { 
                // The setter compares against the property, not the field, so the lazy load runs
                // first. Assigning the object the getter already returns then changes nothing and
                // records no modification.
                if (value != this.TypeElementParc){
                    if(value != null) {
                        // In the non-null branch the steps run in this order: set the id field,
                        // store the new id in ModifiedProperty under the Id name, announce the id
                        // change, then SetValue the object itself.
                        this._typeElementParcId = value.GetUniqueId();
                        ModifiedProperty["TypeElementParcId"] = value.GetUniqueId();
                        this.OnPropertyChange("TypeElementParcId", value.GetUniqueId());
                        this.SetValue(ref _typeElementParc, value, "TypeElementParc");
                    }
                    else {
                        // Clearing the link stores null under the Id key in ModifiedProperty, so
                        // removing a reference is recorded like any other change.
                        this._typeElementParcId = null;
                        ModifiedProperty["TypeElementParcId"] = null;
                        this.OnPropertyChange("TypeElementParc", null);
                        this.SetValue(ref _typeElementParc, value, "TypeElementParc");
                    }
                }
            }
        }
        
        public bool TechPreferentiel 
        {
            get { return this._techPreferentiel; } 
            set { this.SetValue(ref _techPreferentiel, value, "TechPreferentiel"); }
        }
        
        public string ArticleId 
        {
            get { return this._articleId; } 
        }
        
        /// <summary>
        /// Resolves through the ARTICLE key. The same constant is also passed as the property name
        /// to SetValue and OnPropertyChange, where other properties use a string literal.
        /// </summary>
        public Article Article{
            get { 
                if (this._article == null && this._articleId != null) {
                    this._article = (Article)DomainObjectFactory.GetObject(ARTICLE, this._articleId);
                }
                return this._article; 
            }
            set { 
                if (value != this.Article){
                    if(value != null) {
                        this._articleId = value.GetUniqueId();
                        ModifiedProperty["ArticleId"] = value.GetUniqueId();
                        this.OnPropertyChange("ArticleId", value.GetUniqueId());
                        this.SetValue(ref _article, value, ARTICLE);
                    }
                    else {
                        this._articleId = null;
                        ModifiedProperty["ArticleId"] = null;
                        this.OnPropertyChange(ARTICLE, null);
                        this.SetValue(ref _article, value, ARTICLE);
                    }
                }
            }
        }
        
        public string ElementParcModeleId 
        {
            get { return this._elementParcModeleId; } 
            set { this.SetValue(ref _elementParcModeleId, value, "ElementParcModeleId"); }
        }
        
        public bool SurTechPreferentiel 
        {
            get { return this._surTechPreferentiel; } 
            set { this.SetValue(ref _surTechPreferentiel, value, "SurTechPreferentiel"); }
        }
        
        public string CodeParc 
        {
            get { return this._codeParc; } 
            set { this.SetValue(ref _codeParc, value, "CodeParc"); }
        }
        
        public string AdresseId 
        {
            get { return this._adresseId; } 
        }
        
        /// <summary>
        /// Resolves through the ETABLISSEMENT key. Client, AdresseComplete, IsSousAdresse and the
        /// short-path logic read through this property, so any of them can trigger this load.
        /// </summary>
        public Etablissement Adresse{
            get { 
                if (this._adresse == null && this._adresseId != null) {
                    this._adresse = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, this._adresseId);
                }
                return this._adresse; 
            }
            set { 
                if (value != this.Adresse){
                    if(value != null) {
                        this._adresseId = value.GetUniqueId();
                        ModifiedProperty["AdresseId"] = value.GetUniqueId();
                        this.OnPropertyChange("AdresseId", value.GetUniqueId());
                        this.SetValue(ref _adresse, value, "Adresse");
                    }
                    else {
                        this._adresseId = null;
                        ModifiedProperty["AdresseId"] = null;
                        this.OnPropertyChange("Adresse", null);
                        this.SetValue(ref _adresse, value, "Adresse");
                    }
                }
            }
        }
        
        public string MagasinId 
        {
            get { return this._magasinId; } 
        }
        
        /// <summary>
        /// MAGASIN serves both as the factory key and as the property name in the change calls.
        /// </summary>
        public Magasin Magasin{
            get { 
                if (this._magasin == null && this._magasinId != null) {
                    this._magasin = (Magasin)DomainObjectFactory.GetObject(MAGASIN, this._magasinId);
                }
                return this._magasin; 
            }
            set { 
                if (value != this.Magasin){
                    if(value != null) {
                        this._magasinId = value.GetUniqueId();
                        ModifiedProperty["MagasinId"] = value.GetUniqueId();
                        this.OnPropertyChange("MagasinId", value.GetUniqueId());
                        this.SetValue(ref _magasin, value, MAGASIN);
                    }
                    else {
                        this._magasinId = null;
                        ModifiedProperty["MagasinId"] = null;
                        this.OnPropertyChange(MAGASIN, null);
                        this.SetValue(ref _magasin, value, MAGASIN);
                    }
                }
            }
        }
        
        public int Niveau 
        {
            get { return this._niveau; } 
            set { this.SetValue(ref _niveau, value, "Niveau"); }
        }
        
        public string OrdonnancementFilsId 
        {
            get { return this._ordonnancementFilsId; } 
        }
        
        /// <summary>
        /// Uses the same CODELIBELLE key as TypeElementParc, Criticite and EtatInventaire; only the
        /// stored id tells the referenced entries apart.
        /// </summary>
        public CodeLibelle OrdonnancementFils{
            get { 
                if (this._ordonnancementFils == null && this._ordonnancementFilsId != null) {
                    this._ordonnancementFils = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, this._ordonnancementFilsId);
                }
                return this._ordonnancementFils; 
            }
            set { 
                if (value != this.OrdonnancementFils){
                    if(value != null) {
                        this._ordonnancementFilsId = value.GetUniqueId();
                        ModifiedProperty["OrdonnancementFilsId"] = value.GetUniqueId();
                        this.OnPropertyChange("OrdonnancementFilsId", value.GetUniqueId());
                        this.SetValue(ref _ordonnancementFils, value, "OrdonnancementFils");
                    }
                    else {
                        this._ordonnancementFilsId = null;
                        ModifiedProperty["OrdonnancementFilsId"] = null;
                        this.OnPropertyChange("OrdonnancementFils", null);
                        this.SetValue(ref _ordonnancementFils, value, "OrdonnancementFils");
                    }
                }
            }
        }
        
        public string CriticiteId 
        {
            get { return this._criticiteId; } 
        }
        
        public CodeLibelle Criticite{
            get { 
                if (this._criticite == null && this._criticiteId != null) {
                    this._criticite = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, this._criticiteId);
                }
                return this._criticite; 
            }
            set { 
                if (value != this.Criticite){
                    if(value != null) {
                        this._criticiteId = value.GetUniqueId();
                        ModifiedProperty["CriticiteId"] = value.GetUniqueId();
                        this.OnPropertyChange("CriticiteId", value.GetUniqueId());
                        this.SetValue(ref _criticite, value, "Criticite");
                    }
                    else {
                        this._criticiteId = null;
                        ModifiedProperty["CriticiteId"] = null;
                        this.OnPropertyChange("Criticite", null);
                        this.SetValue(ref _criticite, value, "Criticite");
                    }
                }
            }
        }
        
        public string EtatInventaireId 
        {
            get { return this._etatInventaireId; } 
        }
        
        public CodeLibelle EtatInventaire{
            get { 
                if (this._etatInventaire == null && this._etatInventaireId != null) {
                    this._etatInventaire = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, this._etatInventaireId);
                }
                return this._etatInventaire; 
            }
            set { 
                if (value != this.EtatInventaire){
                    if(value != null) {
                        this._etatInventaireId = value.GetUniqueId();
                        ModifiedProperty["EtatInventaireId"] = value.GetUniqueId();
                        this.OnPropertyChange("EtatInventaireId", value.GetUniqueId());
                        this.SetValue(ref _etatInventaire, value, "EtatInventaire");
                    }
                    else {
                        this._etatInventaireId = null;
                        ModifiedProperty["EtatInventaireId"] = null;
                        this.OnPropertyChange("EtatInventaire", null);
                        this.SetValue(ref _etatInventaire, value, "EtatInventaire");
                    }
                }
            }
        }
        
        public string CentreProfitId 
        {
            get { return this._centreProfitId; } 
        }
        
        /// <summary>
        /// CentreProfit, Fabricant and Fournisseur share the Etablissement type and the
        /// ETABLISSEMENT key with Adresse, each with its own id field.
        /// </summary>
        public Etablissement CentreProfit{
            get { 
                if (this._centreProfit == null && this._centreProfitId != null) {
                    this._centreProfit = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, this._centreProfitId);
                }
                return this._centreProfit; 
            }
            set { 
                if (value != this.CentreProfit){
                    if(value != null) {
                        this._centreProfitId = value.GetUniqueId();
                        ModifiedProperty["CentreProfitId"] = value.GetUniqueId();
                        this.OnPropertyChange("CentreProfitId", value.GetUniqueId());
                        this.SetValue(ref _centreProfit, value, "CentreProfit");
                    }
                    else {
                        this._centreProfitId = null;
                        ModifiedProperty["CentreProfitId"] = null;
                        this.OnPropertyChange("CentreProfit", null);
                        this.SetValue(ref _centreProfit, value, "CentreProfit");
                    }
                }
            }
        }
        
        public string ContratMaintenanceId 
        {
            get { return this._contratMaintenanceId; } 
        }
        
        /// <summary>
        /// Resolves the maintenance contract through the CONTRAT key using _contratMaintenanceId.
        /// </summary>
        public Contrat ContratMaintenance{
            get { 
                if (this._contratMaintenance == null && this._contratMaintenanceId != null) {
                    this._contratMaintenance = (Contrat)DomainObjectFactory.GetObject(CONTRAT, this._contratMaintenanceId);
                }
                return this._contratMaintenance; 
            }
            set { 
                if (value != this.ContratMaintenance){
                    if(value != null) {
                        this._contratMaintenanceId = value.GetUniqueId();
                        ModifiedProperty["ContratMaintenanceId"] = value.GetUniqueId();
                        this.OnPropertyChange("ContratMaintenanceId", value.GetUniqueId());
                        this.SetValue(ref _contratMaintenance, value, "ContratMaintenance");
                    }
                    else {
                        this._contratMaintenanceId = null;
                        ModifiedProperty["ContratMaintenanceId"] = null;
                        this.OnPropertyChange("ContratMaintenance", null);
                        this.SetValue(ref _contratMaintenance, value, "ContratMaintenance");
                    }
                }
            }
        }
        
        public string PersonneResponsableId 
        {
            get { return this._personneResponsableId; } 
        }
        
        /// <summary>
        /// Holds only this element's own value. GetPersonneResponsable below falls back to the
        /// ancestors when this is null.
        /// </summary>
        public Personne PersonneResponsable{
            get { 
                if (this._personneResponsable == null && this._personneResponsableId != null) {
                    this._personneResponsable = (Personne)DomainObjectFactory.GetObject(PERSONNE, this._personneResponsableId);
                }
                return this._personneResponsable; 
            }
            set { 
                if (value != this.PersonneResponsable){
                    if(value != null) {
                        this._personneResponsableId = value.GetUniqueId();
                        ModifiedProperty["PersonneResponsableId"] = value.GetUniqueId();
                        this.OnPropertyChange("PersonneResponsableId", value.GetUniqueId());
                        this.SetValue(ref _personneResponsable, value, "PersonneResponsable");
                    }
                    else {
                        this._personneResponsableId = null;
                        ModifiedProperty["PersonneResponsableId"] = null;
                        this.OnPropertyChange("PersonneResponsable", null);
                        this.SetValue(ref _personneResponsable, value, "PersonneResponsable");
                    }
                }
            }
        }
        
        public string SectionBudgetaireProposeeId 
        {
            get { return this._sectionBudgetaireProposeeId; } 
        }
        
        /// <summary>
        /// Holds only this element's own value. GetSectionBudgetaireProposee below falls back to
        /// the ancestors when this is null.
        /// </summary>
        public SectionBudgetaire SectionBudgetaireProposee{
            get { 
                if (this._sectionBudgetaireProposee == null && this._sectionBudgetaireProposeeId != null) {
                    this._sectionBudgetaireProposee = (SectionBudgetaire)DomainObjectFactory.GetObject(SECTIONBUDGETAIRE, this._sectionBudgetaireProposeeId);
                }
                return this._sectionBudgetaireProposee; 
            }
            set { 
                if (value != this.SectionBudgetaireProposee){
                    if(value != null) {
                        this._sectionBudgetaireProposeeId = value.GetUniqueId();
                        ModifiedProperty["SectionBudgetaireProposeeId"] = value.GetUniqueId();
                        this.OnPropertyChange("SectionBudgetaireProposeeId", value.GetUniqueId());
                        this.SetValue(ref _sectionBudgetaireProposee, value, "SectionBudgetaireProposee");
                    }
                    else {
                        this._sectionBudgetaireProposeeId = null;
                        ModifiedProperty["SectionBudgetaireProposeeId"] = null;
                        this.OnPropertyChange("SectionBudgetaireProposee", null);
                        this.SetValue(ref _sectionBudgetaireProposee, value, "SectionBudgetaireProposee");
                    }
                }
            }
        }
        
        public decimal TauxMarche 
        {
            get { return this._tauxMarche; } 
            set { this.SetValue(ref _tauxMarche, value, "TauxMarche"); }
        }
        
        public DateTime DateTauxMarche 
        {
            get { return this._dateTauxMarche; } 
            set { this.SetValue(ref _dateTauxMarche, value, "DateTauxMarche"); }
        }
        
        public string PereId 
        {
            get { return this._pereId; } 
        }
        
        /// <summary>
        /// Resolves the parent as another ElementParc through the ELEMENTPARC key. Every path and
        /// inheritance method below walks upward through this property, loading each ancestor on
        /// demand.
        /// </summary>
        public ElementParc Pere{
            get { 
                if (this._pere == null && this._pereId != null) {
                    this._pere = (ElementParc)DomainObjectFactory.GetObject(ELEMENTPARC, this._pereId);
                }
                return this._pere; 
            }
            // Changing Pere leaves the cached paths (_chemin, _cheminString, _cheminCourt,
            // _cheminCourtString) untouched. ResetCheminParc clears the list cache.
            set { 
                if (value != this.Pere){
                    if(value != null) {
                        this._pereId = value.GetUniqueId();
                        ModifiedProperty["PereId"] = value.GetUniqueId();
                        this.OnPropertyChange("PereId", value.GetUniqueId());
                        this.SetValue(ref _pere, value, "Pere");
                    }
                    else {
                        this._pereId = null;
                        ModifiedProperty["PereId"] = null;
                        this.OnPropertyChange("Pere", null);
                        this.SetValue(ref _pere, value, "Pere");
                    }
                }
            }
        }
        
        public decimal QuantiteInstallee 
        {
            get { return this._quantiteInstallee; } 
            set { this.SetValue(ref _quantiteInstallee, value, "QuantiteInstallee"); }
        }
        
        public int FilsCount 
        {
            get { return this._filsCount; } 
            set { this.SetValue(ref _filsCount, value, "FilsCount"); }
        }
        
        public bool AvecImage 
        {
            get { return this._avecImage; } 
            set { this.SetValue(ref _avecImage, value, "AvecImage"); }
        }
        
        public DateTime DateFinContrat 
        {
            get { return this._dateFinContrat; } 
            set { this.SetValue(ref _dateFinContrat, value, "DateFinContrat"); }
        }
        
        public DateTime DateFinGarantie 
        {
            get { return this._dateFinGarantie; } 
            set { this.SetValue(ref _dateFinGarantie, value, "DateFinGarantie"); }
        }
        
        public DateTime DateMiseEnService 
        {
            get { return this._dateMiseEnService; } 
            set { this.SetValue(ref _dateMiseEnService, value, "DateMiseEnService"); }
        }
        
        public DateTime DateFinDeService 
        {
            get { return this._dateFinDeService; } 
            set { this.SetValue(ref _dateFinDeService, value, "DateFinDeService"); }
        }
        
        public int NumeroOrdre 
        {
            get { return this._numeroOrdre; } 
            set { this.SetValue(ref _numeroOrdre, value, "NumeroOrdre"); }
        }
        
        public string NumeroSerie 
        {
            get { return this._numeroSerie; } 
            set { this.SetValue(ref _numeroSerie, value, "NumeroSerie"); }
        }
        
        public string NumeroImmo 
        {
            get { return this._numeroImmo; } 
            set { this.SetValue(ref _numeroImmo, value, "NumeroImmo"); }
        }
        
        public string RefExterne 
        {
            get { return this._refExterne; } 
            set { this.SetValue(ref _refExterne, value, "RefExterne"); }
        }
        
        public string ReferenceFabricant 
        {
            get { return this._referenceFabricant; } 
            set { this.SetValue(ref _referenceFabricant, value, "ReferenceFabricant"); }
        }
        
        public string FabricantId 
        {
            get { return this._fabricantId; } 
        }
        
        public Etablissement Fabricant{
            get { 
                if (this._fabricant == null && this._fabricantId != null) {
                    this._fabricant = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, this._fabricantId);
                }
                return this._fabricant; 
            }
            set { 
                if (value != this.Fabricant){
                    if(value != null) {
                        this._fabricantId = value.GetUniqueId();
                        ModifiedProperty["FabricantId"] = value.GetUniqueId();
                        this.OnPropertyChange("FabricantId", value.GetUniqueId());
                        this.SetValue(ref _fabricant, value, "Fabricant");
                    }
                    else {
                        this._fabricantId = null;
                        ModifiedProperty["FabricantId"] = null;
                        this.OnPropertyChange("Fabricant", null);
                        this.SetValue(ref _fabricant, value, "Fabricant");
                    }
                }
            }
        }
        
        public string FournisseurId 
        {
            get { return this._fournisseurId; } 
        }
        
        public Etablissement Fournisseur{
            get { 
                if (this._fournisseur == null && this._fournisseurId != null) {
                    this._fournisseur = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, this._fournisseurId);
                }
                return this._fournisseur; 
            }
            set { 
                if (value != this.Fournisseur){
                    if(value != null) {
                        this._fournisseurId = value.GetUniqueId();
                        ModifiedProperty["FournisseurId"] = value.GetUniqueId();
                        this.OnPropertyChange("FournisseurId", value.GetUniqueId());
                        this.SetValue(ref _fournisseur, value, "Fournisseur");
                    }
                    else {
                        this._fournisseurId = null;
                        ModifiedProperty["FournisseurId"] = null;
                        this.OnPropertyChange("Fournisseur", null);
                        this.SetValue(ref _fournisseur, value, "Fournisseur");
                    }
                }
            }
        }
        
        /// <summary>
        /// Raw image bytes copied from the model by Load; AvecImage and ImagePath are set
        /// independently of this array.
        /// </summary>
        public byte[] Image 
        {
            get { return this._image; } 
            set { this.SetValue(ref _image, value, "Image"); }
        }
        
        public string ImagePath 
        {
            get { return this._imagePath; } 
            set { this.SetValue(ref _imagePath, value, "ImagePath"); }
        }
        
        public string PerspectiveLocalisationId 
        {
            get { return this._perspectiveLocalisationId; } 
        }
        
        /// <summary>
        /// Both perspective references resolve through the ELEMENTPERSPECTIVE key, each from its
        /// own id field.
        /// </summary>
        public ElementPerspective PerspectiveLocalisation{
            get { 
                if (this._perspectiveLocalisation == null && this._perspectiveLocalisationId != null) {
                    this._perspectiveLocalisation = (ElementPerspective)DomainObjectFactory.GetObject(ELEMENTPERSPECTIVE, this._perspectiveLocalisationId);
                }
                return this._perspectiveLocalisation; 
            }
            set { 
                if (value != this.PerspectiveLocalisation){
                    if(value != null) {
                        this._perspectiveLocalisationId = value.GetUniqueId();
                        ModifiedProperty["PerspectiveLocalisationId"] = value.GetUniqueId();
                        this.OnPropertyChange("PerspectiveLocalisationId", value.GetUniqueId());
                        this.SetValue(ref _perspectiveLocalisation, value, "PerspectiveLocalisation");
                    }
                    else {
                        this._perspectiveLocalisationId = null;
                        ModifiedProperty["PerspectiveLocalisationId"] = null;
                        this.OnPropertyChange("PerspectiveLocalisation", null);
                        this.SetValue(ref _perspectiveLocalisation, value, "PerspectiveLocalisation");
                    }
                }
            }
        }
        
        public string PerspectiveFamilleId 
        {
            get { return this._perspectiveFamilleId; } 
        }
        
        public ElementPerspective PerspectiveFamille{
            get { 
                if (this._perspectiveFamille == null && this._perspectiveFamilleId != null) {
                    this._perspectiveFamille = (ElementPerspective)DomainObjectFactory.GetObject(ELEMENTPERSPECTIVE, this._perspectiveFamilleId);
                }
                return this._perspectiveFamille; 
            }
            set { 
                if (value != this.PerspectiveFamille){
                    if(value != null) {
                        this._perspectiveFamilleId = value.GetUniqueId();
                        ModifiedProperty["PerspectiveFamilleId"] = value.GetUniqueId();
                        this.OnPropertyChange("PerspectiveFamilleId", value.GetUniqueId());
                        this.SetValue(ref _perspectiveFamille, value, "PerspectiveFamille");
                    }
                    else {
                        this._perspectiveFamilleId = null;
                        ModifiedProperty["PerspectiveFamilleId"] = null;
                        this.OnPropertyChange("PerspectiveFamille", null);
                        this.SetValue(ref _perspectiveFamille, value, "PerspectiveFamille");
                    }
                }
            }
        }
        
        public bool InterdireSaisieDI 
        {
            get { return this._interdireSaisieDI; } 
            set { this.SetValue(ref _interdireSaisieDI, value, "InterdireSaisieDI"); }
        }
        
        public bool InterdireSaisieITV 
        {
            get { return this._interdireSaisieITV; } 
            set { this.SetValue(ref _interdireSaisieITV, value, "InterdireSaisieITV"); }
        }
        
        public bool SoumisAReglementation 
        {
            get { return this._soumisAReglementation; } 
            set { this.SetValue(ref _soumisAReglementation, value, "SoumisAReglementation"); }
        }
        
        public int ImputationDirecteAutorisee 
        {
            get { return this._imputationDirecteAutorisee; } 
            set { this.SetValue(ref _imputationDirecteAutorisee, value, "ImputationDirecteAutorisee"); }
        }


        #region Custom Code - do not remove this comment
        /// <summary>
        /// base.Load runs first, then the model is cast to ModelElementParc. Passing any other
        /// ModelBase type throws an InvalidCastException at the cast.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            ModelElementParc model = (ModelElementParc)modelBase;
            
                    // Fields are assigned directly, so no setter runs. Nothing is added to
                    // ModifiedProperty, no change notifications fire, and cached reference objects
                    // are left as they were while only their ids are refreshed.
                    this._appellation = model.Appellation;
                    this._note = model.Note;
                    this._noteModele = model.NoteModele;
                    this._typeElementParcId = model.TypeElementParcId;
                    this._techPreferentiel = model.TechPreferentiel;
                    this._articleId = model.ArticleId;
                    this._elementParcModeleId = model.ElementParcModeleId;
                    this._surTechPreferentiel = model.SurTechPreferentiel;
                    this._codeParc = model.CodeParc;
                    this._adresseId = model.AdresseId;
                    this._magasinId = model.MagasinId;
                    this._niveau = model.Niveau;
                    this._ordonnancementFilsId = model.OrdonnancementFilsId;
                    this._criticiteId = model.CriticiteId;
                    this._etatInventaireId = model.EtatInventaireId;
                    this._centreProfitId = model.CentreProfitId;
                    this._contratMaintenanceId = model.ContratMaintenanceId;
                    this._personneResponsableId = model.PersonneResponsableId;
                    this._sectionBudgetaireProposeeId = model.SectionBudgetaireProposeeId;
                    this._tauxMarche = model.TauxMarche;
                    this._dateTauxMarche = model.DateTauxMarche;
                    this._pereId = model.PereId;
                    this._quantiteInstallee = model.QuantiteInstallee;
                    this._filsCount = model.FilsCount;
                    this._avecImage = model.AvecImage;
                    this._dateFinContrat = model.DateFinContrat;
                    this._dateFinGarantie = model.DateFinGarantie;
                    this._dateMiseEnService = model.DateMiseEnService;
                    this._dateFinDeService = model.DateFinDeService;
                    this._numeroOrdre = model.NumeroOrdre;
                    this._numeroSerie = model.NumeroSerie;
                    this._numeroImmo = model.NumeroImmo;
                    this._refExterne = model.RefExterne;
                    this._referenceFabricant = model.ReferenceFabricant;
                    this._fabricantId = model.FabricantId;
                    this._fournisseurId = model.FournisseurId;
                    this._image = model.Image;
                    this._imagePath = model.ImagePath;
                    this._perspectiveLocalisationId = model.PerspectiveLocalisationId;
                    this._perspectiveFamilleId = model.PerspectiveFamilleId;
                    this._interdireSaisieDI = model.InterdireSaisieDI;
                    this._interdireSaisieITV = model.InterdireSaisieITV;
                    this._soumisAReglementation = model.SoumisAReglementation;
                    this._imputationDirecteAutorisee = model.ImputationDirecteAutorisee;
                
                    // Fields held by the base class are also overwritten from the model here,
                    // after base.Load has already run.
                    this._dateCreation = model.DateCreation;
                    this._dateModif = model.DateModif;
                    this._dateDerniereSynchro = model.DateDerniereSynchro;
                    this._id = model.Id;
                    this._libelle = model.Libelle;
                    this._userModifId = model.UserModifId;
                    this._userCreationId = model.UserCreationId;
                    this._actif = model.Actif;
                    this._uniqueId = model.UniqueId;
                 // AfterLoad runs last, once every field holds the model's value.
                 AfterLoad(model);
        }

        /// <summary>
        /// Records whether Fils has already run its query. Setting FilsLoaded back to false makes
        /// the next Fils read query again.
        /// </summary>
        bool _filsLoaded = false;
        public bool FilsLoaded
        {
            get => this._filsLoaded;
            set => this._filsLoaded = value;
        }
        public int FilsCountSQL
        {
            // Runs a COUNT query on every read and caches nothing. Single quotes in Id are doubled
            // so they stay inside the SQL literal: an Id of a'b produces WHERE PereId = 'a''b'.
            get => SQLiteToolbox.Instance.GetDatabaseGenericValue<int>($"SELECT COUNT(1) FROM SQLiteModelElementParc WHERE PereId = '{this.Id?.Replace("'", "''")}'");
        }

        /// <summary>
        /// Null when Adresse is null; otherwise returns that establishment's EtablissementClient.
        /// </summary>
        public Etablissement Client => this.Adresse?.EtablissementClient;

        /// <summary>
        /// Returns an empty string instead of null when there is no address or no full address.
        /// </summary>
        public string AdresseComplete => Adresse?.AdresseComplete ?? string.Empty;

        /// <summary>
        /// The appellation is added in parentheses only when it is non-empty. For example, Libelle
        /// "P12" with Appellation "Pompe" gives "P12 (Pompe)", and an empty appellation gives just
        /// "P12".
        /// </summary>
        public string LibelleAppellation => this.Libelle + (string.IsNullOrEmpty(this.Appellation) ? string.Empty : " (" + this.Appellation + ")");



        /// <summary>
        /// Caches the full root-to-self list. An empty list is treated the same as null, so it is
        /// rebuilt.
        /// </summary>
        List<ElementParc> _chemin = null;
        public List<ElementParc> Chemin
        {
            get
            {
                if (this._chemin == null || this._chemin.Count == 0)
                {
                    // GetCheminParc always ends with this element, so a freshly built list is
                    // never empty. The Count check matters only if a caller emptied the returned
                    // list, which is the shared cached instance.
                    this._chemin = this.GetCheminParc();
                }

                return this._chemin;
            }
        }

        /// <summary>
        /// The string path is cached only when non-empty. An element with an empty Libelle produces
        /// "" and is therefore recomputed on every read.
        /// </summary>
        string _cheminString = null;
        public string CheminString
        {
            get
            {
                if (string.IsNullOrEmpty(this._cheminString))
                {
                    this._cheminString = this.GetCheminParcString();
                }
                return this._cheminString;
            }
        }

        /// <summary>
        /// The short-path list follows the same caching rule as Chemin: null or empty means
        /// rebuild.
        /// </summary>
        List<ElementParc> _cheminCourt = null;
        public List<ElementParc> CheminCourt
        {
            get
            {
                if (this._cheminCourt == null || this._cheminCourt.Count == 0)
                {
                    this._cheminCourt = this.GetCheminCourtParc();
                }
                return this._cheminCourt;
            }
        }

        string _cheminCourtString = null;
        /// <summary>
        /// The short-path string follows the same rule as CheminString: an empty result is never
        /// kept.
        /// </summary>
        public string CheminCourtString
        {
            get
            {
                if (string.IsNullOrEmpty(this._cheminCourtString))
                {
                    this._cheminCourtString = this.GetCheminCourtParcString();
                }
                return this._cheminCourtString;
            }
        }
        public bool IsSousAdresse
        {
            // True only when the type id matches ObjSurTech, a parent exists, and the address's
            // EtablissementPrincipalId differs from AdresseId. When Adresse resolves to null, the
            // left side of that comparison is null and is compared with AdresseId.
            get => this.TypeElementParcId == CodeLibelles.TypeElementParc.ObjSurTech.Id && this.Pere != null && this.Adresse?.EtablissementPrincipalId != this.AdresseId;
        }

        /// <summary>
        /// Builds the path from the root down to this element by reusing the parent's cached
        /// Chemin. For a chain Site → Batiment → Pompe, Pompe gets [Site, Batiment, Pompe], and
        /// each ancestor's own list is cached along the way.
        /// </summary>
        List<ElementParc> GetCheminParc()
        {
            List<ElementParc> chemin = null;
            if (this.Pere != null) 
            {
                // Copies the parent's list instead of sharing it, so appending this element leaves
                // the parent's Chemin unchanged.
                chemin = new List<ElementParc>(this.Pere.Chemin);
            }

            if (chemin == null) chemin = new List<ElementParc>();

            chemin.Add(this);
            return chemin;
        }

        /// <summary>
        /// Clears this element's cached list and then each ancestor's, walking up through Pere.
        /// Descendants and the string caches are not touched.
        /// </summary>
        public void ResetCheminParc()
        {
            this._chemin = null;
            if (this.Pere != null)
            {
                this.Pere.ResetCheminParc();
            }
        }

        /// <summary>
        /// Joins the trimmed labels with "/" from the root down. For example, "Site", "Bat " and
        /// "Pompe" give "Site/Bat/Pompe".
        /// </summary>
        string GetCheminParcString()
        {
            if (string.IsNullOrEmpty(this.Libelle))
            {
                return "";
            }
            string chemin = this.Libelle.Trim();
            // A parent with an empty Libelle returns "" as its CheminString, so the path stops
            // there even if older ancestors have labels.
            if (!string.IsNullOrEmpty(this.Pere?.CheminString))
            {
                chemin = this.Pere.CheminString + "/" + chemin;
            }

            return chemin;
        }

        /// <summary>
        /// Builds a shorter path that keeps only flagged ancestors, ordered root first, with this
        /// element last.
        /// </summary>
        List<ElementParc> GetCheminCourtParc()
        {
            List<ElementParc> chemin = new List<ElementParc>();

            ElementParc parent = this.Pere;

            //partie tech
            if (!this.TechPreferentiel)
            {
                // Runs only when this element is not TechPreferentiel. It visits every ancestor,
                // and because each match is inserted at index 0 while walking upward, the matches
                // end up ordered root first.
                while (parent != null)
                {
                    if (parent.TechPreferentiel)
                    {
                        chemin.Insert(0, parent);
                    }
                    parent = parent.Pere;
                }
            }

            //partie sur tech
            parent = this.Pere;
            // Runs only when this element is not SurTechPreferentiel. It keeps ancestors flagged
            // both SurTechPreferentiel and TechPreferentiel, and inserts them ahead of everything
            // the first loop added. An ancestor with both flags can be added by both loops when
            // this element has neither flag.
            if (!this.SurTechPreferentiel)
            {
                while (parent != null)
                {
                    if (parent.SurTechPreferentiel)
                    {
                        if (parent.TechPreferentiel) //uniquement tech pref... des fois le sur tech pref est utilisé en complément du tech... 
                        {
                            chemin.Insert(0, parent);
                        }
                    }
                    parent = parent.Pere;
                }
            }

            // Only when EvrenixServices.ModeService is set and an address exists: the element
            // found by ParcFactory for this address, if any, goes to the very front.
            if (EvrenixServices.ModeService)
            {
                if (this.Adresse != null)
                {
                    ElementParc parc = ParcFactory.Factory.RechercheParcAdresse(this);
                    if (parc != null)
                    {
                        chemin.Insert(0, parc);
                    }
                }
            }

            // The element itself is always the last entry, so the list has at least one item.
            chemin.Add(this);


            return chemin;
        }

        /// <summary>
        /// Unlike GetCheminCourtParc, each loop adds at most one label, the nearest flagged
        /// ancestor, and the second loop only needs SurTechPreferentiel. Returns "" when this
        /// element has no Libelle.
        /// </summary>
        string GetCheminCourtParcString()
        {
            if (string.IsNullOrEmpty(this.Libelle))
            {
                return "";
            }

            string chemin = this.Libelle.Trim();
            
            ElementParc parent = this.Pere;
            
            //partie tech
            if (!this.TechPreferentiel)
            {
                while (parent != null)
                {
                    if (parent.TechPreferentiel)
                    {
                        //on ne réaffiche pas le client si c'est le premier
                        if (!string.IsNullOrEmpty(parent.Libelle) && parent.Libelle != Client?.Nom)//par défaut adresse objectif au début
                        {
                            chemin = parent.Libelle.Trim() + "/" + chemin;
                        }
                        // The loop breaks at the first TechPreferentiel ancestor even when its
                        // label is skipped because it is empty or equals the client's name. For
                        // example, Pompe under a TechPreferentiel "Local" gives "Local/Pompe".
                        break;
                    }
                    parent = parent.Pere;
                }
            }

            //partie sur tech
            parent = this.Pere;
            if (!this.SurTechPreferentiel)
            {
                while (parent != null)
                {
                    if (parent.SurTechPreferentiel)
                    {
                        //on ne réaffiche pas le client si c'est le premier
                        if (!string.IsNullOrEmpty(parent.Libelle) && parent.Libelle != Client?.Nom)//par défaut adresse objectif au début
                        {
                            chemin = parent.Libelle.Trim() + "/" + chemin;
                        }
                        // The nearest SurTechPreferentiel ancestor is added before the tech part.
                        // Continuing the example, with "Bat" as that ancestor the result is
                        // "Bat/Local/Pompe".
                        break;
                    }
                    parent = parent.Pere;
                }
            }

            return chemin;
        }

        /// <summary>
        /// The do-while checks this element first and then each ancestor in turn, returning the
        /// first non-null responsible person. If nothing is set anywhere up to the root, it returns
        /// null.
        /// </summary>
        public Personne GetPersonneResponsable()
        {
            ElementParc parc = this;
            do
            {
                if (parc.PersonneResponsable != null)
                {
                    return parc.PersonneResponsable;
                }
                parc = parc.Pere;
            } while (parc != null);
            return null;
        }

        public SectionBudgetaire GetSectionBudgetaireProposee()
        {
            // Searches the same way as GetPersonneResponsable: the nearest non-null
            // SectionBudgetaireProposee, starting from this element and moving up to the root.
            ElementParc parc = this;
            do
            {
                if (parc.SectionBudgetaireProposee != null)
                {
                    return parc.SectionBudgetaireProposee;
                }

                parc = parc.Pere;
            } while (parc != null);
            return null;
        }

        List<ElementParc> _fils;
        /// <summary>
        /// Children are queried at most once per FilsLoaded cycle. Later reads return the cached
        /// list without checking whether the children changed.
        /// </summary>
        public List<ElementParc> Fils
        {
            get
            {
                if (FilsLoaded)
                    return this._fils;

                // The flag is set before the query runs. If the query throws, FilsLoaded stays
                // true and later reads return the still-null _fils.
                this.FilsLoaded = true;

                Filtre f = new Filtre(ELEMENTPARC);
                // The filter matches the PereId attribute against the value built from this
                // element's Id, and the result comes from the offline DataManager.
                f.AddFiltreAttribute("PereId", this.Id + "!");
                this._fils = DataManager.Offline.GetObjects<ElementParc>(f, 0);
                return this._fils;
            }
        }

        /// <summary>
        /// Destination is state held only in memory; it is not copied by Load. A non-null value
        /// makes PrepareState turn the save into a move.
        /// </summary>
        ElementParc _destination = null;
        public ElementParc Destination
        {
            get => this._destination;
            set => this.SetValue(ref this._destination, value, "Destination");
        }

        /// <summary>
        /// After the base preparation, a set Destination switches the operation type and appends
        /// one move operation. The origin and destination are added as persistent parameters, and
        /// the current user is added as a plain parameter.
        /// </summary>
        internal override void PrepareState(ref ModificationState state)
        {
            base.PrepareState(ref state);

            if (this.Destination != null)
            {
                state.OperationType = "achatWeb.enregistrerSortie";
                OperationState opVerif = new OperationState("operation.ElementParcWeb.deplacer", null);
                tools.EvrenixUtils.AddPersistentParametre(opVerif, "origine", this);
                tools.EvrenixUtils.AddPersistentParametre(opVerif, "destination", this.Destination);
                tools.EvrenixUtils.AddParametre(opVerif, "personne", EvrenixServices.Utilisateur);

                state.Operations.Add(opVerif);
            }
        }

        /// <summary>
        /// For a new element, FinalizeState adjusts the state before base.FinalizeState runs, so
        /// the base receives the state with these changes already applied.
        /// </summary>
        internal override void FinalizeState(ref ModificationState state, List<SaveState> states)
        {
            if(this.ToCreate)
            {
                // On creation, CodeParc and Niveau are dropped from the modified properties sent
                // with the state.
                state.ModifiedProperties.Remove("CodeParc");
                state.ModifiedProperties.Remove("Niveau");

                //si on est sur la création d'un parc sur modele, on ajoute l'opération de génération depuis le procide
                if (!string.IsNullOrEmpty(this.ElementParcModeleId))
                {
                    // Only when the element is created from a model (ElementParcModeleId set): the
                    // operation type becomes declarerElementParc, and an operation named
                    // "operation.declarerElementParc.nouveau" receives the parent and the model
                    // reference, built as "ElementParc." + id with the given parameter type name.
                    state.OperationType = "declarerElementParc";
                    OperationState opVerif = new OperationState("operation." + state.OperationType + ".nouveau", null);
                    tools.EvrenixUtils.AddParametre(opVerif, "pere", this.Pere);
                    tools.EvrenixUtils.AddParametre(opVerif, "modele", "ElementParc." + this.ElementParcModeleId, "evrenix.antenna.batch.CPersistentBatchParam,evrenix.antenna.business");

                    //déclaration de l'instance en tant que reparable si c'est bien le typeelementparc associé 
                    if (this.TypeElementParc?.Code == data.Referentiel.CodeLibelles.TypeElementParc.CodeReparable)
                    {
                        tools.EvrenixUtils.AddParametre(opVerif, "facette", "Reparable");
                    }
                    else
                    {
                        //dans le cas où une personnalisation custom est présente pour passer cet élément en temps que reparable
                        ElementParc modele = DomainObjectFactory.GetObject<ElementParc>(this.ElementParcModeleId);
                        // When the element's own type code is not CodeReparable, the model element
                        // is fetched, and the Reparable facette is still added if the model's type
                        // code equals CodeReparableTypeUser. A model that cannot be found simply
                        // adds no facette.
                        if(modele != null && modele.TypeElementParc?.Code == data.Referentiel.CodeLibelles.TypeElementParc.CodeReparableTypeUser)
                        {
                            tools.EvrenixUtils.AddParametre(opVerif, "facette", "Reparable");
                        }
                    }


                    // The declaration operation is appended only in this model-based creation
                    // branch. Other creations change only the modified properties.
                    state.Operations.Add(opVerif);
                }

            }

            base.FinalizeState(ref state, states);
        }


        #endregion
    }
}
