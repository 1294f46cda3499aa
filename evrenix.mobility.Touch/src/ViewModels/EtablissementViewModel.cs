/*
 * Exposes a dao.Etablissement to the view as flat properties, each backed by a private field and
 * set through the base class's SetProperty. BindToView copies the entity into these properties,
 * and BindToEntity copies them back. A related object becomes two properties: its Libelle, shown
 * as text and replaced by an empty string when the object is null, and its identifier. On the way
 * back, each related object is rebuilt from the identifier alone through
 * DomainObjectFactory.GetObject, and the Libelle properties are never read. CheckMandatory reads
 * the per-field Required flags held by Personnalisation and reports whether each required field
 * has a value. Both binding methods do nothing while Entity is null.
 */
using System;
using dao;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;
using Microsoft.AppCenter.Crashes;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// Class représentant le viewModel de l'entité <see cref="Etablissement"/>
    /// </summary>
    public class EtablissementViewModel : EntityViewModel<dao.Etablissement>
    {
        #region Personnalisation
        #region Propriété Personnalisation

        /// <summary>
        /// Personnallisation des propriétés de l'établissement
        /// </summary>
        private PersonnalisationEtablissement _personnalisation = new PersonnalisationEtablissement();

        /// <summary>
        /// Accesseur pour la vue
        /// </summary>
        public PersonnalisationEtablissement Personnalisation
        {
            get => _personnalisation;
            // Replacing this object swaps the full set of Required flags that CheckMandatory
            // reads. The field starts with a new instance, so the checks can run before any
            // assignment. Assigning null would make CheckMandatory throw on its first flag access.
            set => SetProperty(ref _personnalisation, value);
        }

        #endregion Propriété Personnalisation

        #endregion Personnalisation

        #region Propriétés

        /// <summary>
        /// Like every string field here, this holds null until BindToView runs. CheckMandatory
        /// treats null and an empty string the same way.
        /// </summary>
        private string _code;
        /// <summary>
        /// Accesseur Code
        /// </summary>
        public string Code { get => _code; set => SetProperty(ref _code, value); }

        /// <summary>
        /// Copied straight from the entity and back, with no trimming or length check in this
        /// class.
        /// </summary>
        private string _nom;
        /// <summary>
        /// Accesseur Nom
        /// </summary>
        public string Nom { get => _nom; set => SetProperty(ref _nom, value); }

        /// <summary>
        /// Copied to and from the entity as is. It is only checked when Personnalisation.Note is
        /// marked required.
        /// </summary>
        private string _note;
        /// <summary>
        /// Accesseur Note
        /// </summary>
        public string Note { get => _note; set => SetProperty(ref _note, value); }

        /// <summary>
        /// Handled exactly like Note. It has its own Required flag in Personnalisation, so the two
        /// can be made mandatory independently.
        /// </summary>
        private string _noteSecurise;
        /// <summary>
        /// Accesseur NoteSecurise
        /// </summary>
        public string NoteSecurise { get => _noteSecurise; set => SetProperty(ref _noteSecurise, value); }

        /// <summary>
        /// Each of the three address lines has its own Required flag. Making Adresse2 mandatory
        /// does not make Adresse1 mandatory.
        /// </summary>
        private string _adresse1;
        /// <summary>
        /// Accesseur Adresse1
        /// </summary>
        public string Adresse1 { get => _adresse1; set => SetProperty(ref _adresse1, value); }

        private string _adresse2;
        /// <summary>
        /// Accesseur Adresse2
        /// </summary>
        public string Adresse2 { get => _adresse2; set => SetProperty(ref _adresse2, value); }

        private string _adresse3;
        /// <summary>
        /// Accesseur Adresse3
        /// </summary>
        public string Adresse3 { get => _adresse3; set => SetProperty(ref _adresse3, value); }

        /// <summary>
        /// Held as free text. No format or length rule is applied here, so any non-empty value
        /// satisfies a required postal code.
        /// </summary>
        private string _codePostal;
        /// <summary>
        /// Accesseur CodePostal
        /// </summary>
        public string CodePostal { get => _codePostal; set => SetProperty(ref _codePostal, value); }

        private string _ville;
        /// <summary>
        /// Accesseur Ville
        /// </summary>
        public string Ville { get => _ville; set => SetProperty(ref _ville, value); }

        /// <summary>
        /// Display text only. BindToEntity never reads it, so editing this value does not change
        /// the country stored on the entity. Pays holds the value that is written back.
        /// </summary>
        private string _paysLibelle;
        /// <summary>
        /// Accesseur PaysLibelle
        /// </summary>
        public string PaysLibelle { get => _paysLibelle; set => SetProperty(ref _paysLibelle, value); }

        /// <summary>
        /// Holds the identifier of the related country object. BindToEntity turns it into a
        /// dao.CodeLibelle through DomainObjectFactory, and CheckMandatory tests this value, not
        /// PaysLibelle.
        /// </summary>
        private string _pays;
        /// <summary>
        /// Accesseur Pays
        /// </summary>
        public string Pays { get => _pays; set => SetProperty(ref _pays, value); }

        /// <summary>
        /// Telephone and Fax are plain strings with independent Required flags and no format check.
        /// </summary>
        private string _telephone;
        /// <summary>
        /// Accesseur Telephone
        /// </summary>
        public string Telephone { get => _telephone; set => SetProperty(ref _telephone, value); }

        private string _fax;
        /// <summary>
        /// Accesseur Fax
        /// </summary>
        public string Fax { get => _fax; set => SetProperty(ref _fax, value); }

        /// <summary>
        /// No range is enforced on the coordinates. CheckMandatory only rejects a value of exactly
        /// zero, and only when the field is required.
        /// </summary>
        private decimal _latitude;
        /// <summary>
        /// Accesseur Latitude
        /// </summary>
        public decimal Latitude { get => _latitude; set => SetProperty(ref _latitude, value); }

        /// <summary>
        /// Decimal like Latitude, so CheckMandatory's comparison with zero is exact: 0 and 0.000
        /// are both rejected when the field is required.
        /// </summary>
        private decimal _longitude;
        /// <summary>
        /// Accesseur Longitude
        /// </summary>
        public decimal Longitude { get => _longitude; set => SetProperty(ref _longitude, value); }

        /// <summary>
        /// An integer whose required check is stricter than the coordinates' check: when required,
        /// 0 and any negative value fail, so only values of 1 or more pass.
        /// </summary>
        private int _qualiteGeocodage;
        /// <summary>
        /// Accesseur QualiteGeocodage
        /// </summary>
        public int QualiteGeocodage { get => _qualiteGeocodage; set => SetProperty(ref _qualiteGeocodage, value); }

        /// <summary>
        /// When required, it must be strictly positive. 0.5 passes, while 0 and -2 fail.
        /// </summary>
        private decimal _qteStockHeuresTeleAssistance;
        /// <summary>
        /// Accesseur QteStockHeuresTeleAssistance
        /// </summary>
        public decimal QteStockHeuresTeleAssistance { get => _qteStockHeuresTeleAssistance; set => SetProperty(ref _qteStockHeuresTeleAssistance, value); }

        /// <summary>
        /// Label of the related client establishment, filled by BindToView from
        /// EtablissementClient?.Libelle. BindToEntity ignores it.
        /// </summary>
        private string _etablissementClientLibelle;
        /// <summary>
        /// Accesseur EtablissementClientLibelle
        /// </summary>
        public string EtablissementClientLibelle { get => _etablissementClientLibelle; set => SetProperty(ref _etablissementClientLibelle, value); }

        /// <summary>
        /// Identifier of the client establishment. BindToEntity passes it to
        /// DomainObjectFactory.GetObject&lt;dao.Etablissement&gt; to rebuild the reference.
        /// </summary>
        private string _etablissementClient;
        /// <summary>
        /// Accesseur EtablissementClient
        /// </summary>
        public string EtablissementClient { get => _etablissementClient; set => SetProperty(ref _etablissementClient, value); }

        /// <summary>
        /// The seven boolean flags from here to Societe are copied both ways, but CheckMandatory
        /// has no check for them, so a Required flag on them has no effect there.
        /// </summary>
        private bool _adresseLivraisonIntervention;
        /// <summary>
        /// Accesseur AdresseLivraisonIntervention
        /// </summary>
        public bool AdresseLivraisonIntervention { get => _adresseLivraisonIntervention; set => SetProperty(ref _adresseLivraisonIntervention, value); }

        private bool _adresseFacturation;
        /// <summary>
        /// Accesseur AdresseFacturation
        /// </summary>
        public bool AdresseFacturation { get => _adresseFacturation; set => SetProperty(ref _adresseFacturation, value); }

        private bool _client;
        /// <summary>
        /// Accesseur Client
        /// </summary>
        public bool Client { get => _client; set => SetProperty(ref _client, value); }

        private bool _fournisseur;
        /// <summary>
        /// Accesseur Fournisseur
        /// </summary>
        public bool Fournisseur { get => _fournisseur; set => SetProperty(ref _fournisseur, value); }

        private bool _fabricant;
        /// <summary>
        /// Accesseur Fabricant
        /// </summary>
        public bool Fabricant { get => _fabricant; set => SetProperty(ref _fabricant, value); }

        private bool _site;
        /// <summary>
        /// Accesseur Site
        /// </summary>
        public bool Site { get => _site; set => SetProperty(ref _site, value); }

        private bool _societe;
        /// <summary>
        /// Accesseur Societe
        /// </summary>
        public bool Societe { get => _societe; set => SetProperty(ref _societe, value); }

        /// <summary>
        /// Both binding methods assign the array itself. CheckMandatory has no rule for it, so an
        /// empty or null logo never blocks validation.
        /// </summary>
        private byte[] _logo;
        /// <summary>
        /// Accesseur Logo
        /// </summary>
        public byte[] Logo { get => _logo; set => SetProperty(ref _logo, value); }

        /// <summary>
        /// Label of the labour article, shown in the view only. The article is written back from
        /// ArticleMainOeuvre.
        /// </summary>
        private string _articleMainOeuvreLibelle;
        /// <summary>
        /// Accesseur ArticleMainOeuvreLibelle
        /// </summary>
        public string ArticleMainOeuvreLibelle { get => _articleMainOeuvreLibelle; set => SetProperty(ref _articleMainOeuvreLibelle, value); }

        /// <summary>
        /// Identifier turned back into a dao.Article by BindToEntity. This is the only relation in
        /// this class rebuilt as an Article.
        /// </summary>
        private string _articleMainOeuvre;
        /// <summary>
        /// Accesseur ArticleMainOeuvre
        /// </summary>
        public string ArticleMainOeuvre { get => _articleMainOeuvre; set => SetProperty(ref _articleMainOeuvre, value); }

        /// <summary>
        /// The four establishment relations from here down to AdresseFacturationClient each follow
        /// the same label and identifier pattern. Each identifier is rebuilt as a dao.Etablissement
        /// on the way back.
        /// </summary>
        private string _etablissementSocieteLibelle;
        /// <summary>
        /// Accesseur EtablissementSocieteLibelle
        /// </summary>
        public string EtablissementSocieteLibelle { get => _etablissementSocieteLibelle; set => SetProperty(ref _etablissementSocieteLibelle, value); }

        private string _etablissementSociete;
        /// <summary>
        /// Accesseur EtablissementSociete
        /// </summary>
        public string EtablissementSociete { get => _etablissementSociete; set => SetProperty(ref _etablissementSociete, value); }

        private string _etablissementPrincipalLibelle;
        /// <summary>
        /// Accesseur EtablissementPrincipalLibelle
        /// </summary>
        public string EtablissementPrincipalLibelle { get => _etablissementPrincipalLibelle; set => SetProperty(ref _etablissementPrincipalLibelle, value); }

        private string _etablissementPrincipal;
        /// <summary>
        /// Accesseur EtablissementPrincipal
        /// </summary>
        public string EtablissementPrincipal { get => _etablissementPrincipal; set => SetProperty(ref _etablissementPrincipal, value); }

        private string _etablissementGroupeLibelle;
        /// <summary>
        /// Accesseur EtablissementGroupeLibelle
        /// </summary>
        public string EtablissementGroupeLibelle { get => _etablissementGroupeLibelle; set => SetProperty(ref _etablissementGroupeLibelle, value); }

        private string _etablissementGroupe;
        /// <summary>
        /// Accesseur EtablissementGroupe
        /// </summary>
        public string EtablissementGroupe { get => _etablissementGroupe; set => SetProperty(ref _etablissementGroupe, value); }

        /// <summary>
        /// Label of the billing client establishment. An entity with no such relation shows an
        /// empty string here, not null.
        /// </summary>
        private string _adresseFacturationClientLibelle;
        /// <summary>
        /// Accesseur AdresseFacturationClientLibelle
        /// </summary>
        public string AdresseFacturationClientLibelle { get => _adresseFacturationClientLibelle; set => SetProperty(ref _adresseFacturationClientLibelle, value); }

        private string _adresseFacturationClient;
        /// <summary>
        /// Accesseur AdresseFacturationClient
        /// </summary>
        public string AdresseFacturationClient { get => _adresseFacturationClient; set => SetProperty(ref _adresseFacturationClient, value); }

        /// <summary>
        /// Stored as an integer, not a boolean. When required, CheckMandatory rejects 0 and
        /// negatives, so a value of 0 cannot pass a required check even if it is a meaningful
        /// setting.
        /// </summary>
        private int _imputDirecteSectionAutorisee;
        /// <summary>
        /// Accesseur ImputDirecteSectionAutorisee
        /// </summary>
        public int ImputDirecteSectionAutorisee { get => _imputDirecteSectionAutorisee; set => SetProperty(ref _imputDirecteSectionAutorisee, value); }

        /// <summary>
        /// Same integer rule as ImputDirecteSectionAutorisee: when required, only values of 1 or
        /// more pass.
        /// </summary>
        private int _aDIArticleStockeAutorise;
        /// <summary>
        /// Accesseur ADIArticleStockeAutorise
        /// </summary>
        public int ADIArticleStockeAutorise { get => _aDIArticleStockeAutorise; set => SetProperty(ref _aDIArticleStockeAutorise, value); }

        /// <summary>
        /// Integer with the same strictly positive rule when required.
        /// </summary>
        private int _imputationDirecteParcAutorisee;
        /// <summary>
        /// Accesseur ImputationDirecteParcAutorisee
        /// </summary>
        public int ImputationDirecteParcAutorisee { get => _imputationDirecteParcAutorisee; set => SetProperty(ref _imputationDirecteParcAutorisee, value); }

        /// <summary>
        /// When required, it must be greater than zero: 1000 passes and 0 fails.
        /// </summary>
        private decimal _capitalSocial;
        /// <summary>
        /// Accesseur CapitalSocial
        /// </summary>
        public decimal CapitalSocial { get => _capitalSocial; set => SetProperty(ref _capitalSocial, value); }

        /// <summary>
        /// The three number fields below are plain strings with independent Required flags and no
        /// format check.
        /// </summary>
        private string _numeroEtablissement;
        /// <summary>
        /// Accesseur NumeroEtablissement
        /// </summary>
        public string NumeroEtablissement { get => _numeroEtablissement; set => SetProperty(ref _numeroEtablissement, value); }

        private string _numeroIntraComm;
        /// <summary>
        /// Accesseur NumeroIntraComm
        /// </summary>
        public string NumeroIntraComm { get => _numeroIntraComm; set => SetProperty(ref _numeroIntraComm, value); }

        private string _numeroSociete;
        /// <summary>
        /// Accesseur NumeroSociete
        /// </summary>
        public string NumeroSociete { get => _numeroSociete; set => SetProperty(ref _numeroSociete, value); }

        /// <summary>
        /// Display label of the NAF code. It is filled from CodeNAF?.Libelle and never written
        /// back.
        /// </summary>
        private string _codeNAFLibelle;
        /// <summary>
        /// Accesseur CodeNAFLibelle
        /// </summary>
        public string CodeNAFLibelle { get => _codeNAFLibelle; set => SetProperty(ref _codeNAFLibelle, value); }

        /// <summary>
        /// Identifier rebuilt as a dao.CodeLibelle by BindToEntity.
        /// </summary>
        private string _codeNAF;
        /// <summary>
        /// Accesseur CodeNAF
        /// </summary>
        public string CodeNAF { get => _codeNAF; set => SetProperty(ref _codeNAF, value); }

        private string _refExterne;
        /// <summary>
        /// Accesseur RefExterne
        /// </summary>
        public string RefExterne { get => _refExterne; set => SetProperty(ref _refExterne, value); }

        /// <summary>
        /// The four payment-condition pairs from here to ConditionsPaiementGest share one pattern.
        /// The label is for display, and the identifier is rebuilt as a ConditionPaiement.
        /// </summary>
        private string _conditionsPaiementAchatLibelle;
        /// <summary>
        /// Accesseur ConditionsPaiementAchatLibelle
        /// </summary>
        public string ConditionsPaiementAchatLibelle { get => _conditionsPaiementAchatLibelle; set => SetProperty(ref _conditionsPaiementAchatLibelle, value); }

        private string _conditionsPaiementAchat;
        /// <summary>
        /// Accesseur ConditionsPaiementAchat
        /// </summary>
        public string ConditionsPaiementAchat { get => _conditionsPaiementAchat; set => SetProperty(ref _conditionsPaiementAchat, value); }

        private string _conditionsPaiementClientLibelle;
        /// <summary>
        /// Accesseur ConditionsPaiementClientLibelle
        /// </summary>
        public string ConditionsPaiementClientLibelle { get => _conditionsPaiementClientLibelle; set => SetProperty(ref _conditionsPaiementClientLibelle, value); }

        private string _conditionsPaiementClient;
        /// <summary>
        /// Accesseur ConditionsPaiementClient
        /// </summary>
        public string ConditionsPaiementClient { get => _conditionsPaiementClient; set => SetProperty(ref _conditionsPaiementClient, value); }

        private string _conditionsPaiementFourLibelle;
        /// <summary>
        /// Accesseur ConditionsPaiementFourLibelle
        /// </summary>
        public string ConditionsPaiementFourLibelle { get => _conditionsPaiementFourLibelle; set => SetProperty(ref _conditionsPaiementFourLibelle, value); }

        private string _conditionsPaiementFour;
        /// <summary>
        /// Accesseur ConditionsPaiementFour
        /// </summary>
        public string ConditionsPaiementFour { get => _conditionsPaiementFour; set => SetProperty(ref _conditionsPaiementFour, value); }

        private string _conditionsPaiementGestLibelle;
        /// <summary>
        /// Accesseur ConditionsPaiementGestLibelle
        /// </summary>
        public string ConditionsPaiementGestLibelle { get => _conditionsPaiementGestLibelle; set => SetProperty(ref _conditionsPaiementGestLibelle, value); }

        private string _conditionsPaiementGest;
        /// <summary>
        /// Accesseur ConditionsPaiementGest
        /// </summary>
        public string ConditionsPaiementGest { get => _conditionsPaiementGest; set => SetProperty(ref _conditionsPaiementGest, value); }

        /// <summary>
        /// The four payment-mode pairs from here to ModeReglementGestionnaire rebuild their
        /// identifiers as dao.CodeLibelle, the same type used for the country, NAF code and
        /// currency.
        /// </summary>
        private string _modeReglementAchatLibelle;
        /// <summary>
        /// Accesseur ModeReglementAchatLibelle
        /// </summary>
        public string ModeReglementAchatLibelle { get => _modeReglementAchatLibelle; set => SetProperty(ref _modeReglementAchatLibelle, value); }

        private string _modeReglementAchat;
        /// <summary>
        /// Accesseur ModeReglementAchat
        /// </summary>
        public string ModeReglementAchat { get => _modeReglementAchat; set => SetProperty(ref _modeReglementAchat, value); }

        private string _modeReglementClientLibelle;
        /// <summary>
        /// Accesseur ModeReglementClientLibelle
        /// </summary>
        public string ModeReglementClientLibelle { get => _modeReglementClientLibelle; set => SetProperty(ref _modeReglementClientLibelle, value); }

        private string _modeReglementClient;
        /// <summary>
        /// Accesseur ModeReglementClient
        /// </summary>
        public string ModeReglementClient { get => _modeReglementClient; set => SetProperty(ref _modeReglementClient, value); }

        private string _modeReglementFournisseurLibelle;
        /// <summary>
        /// Accesseur ModeReglementFournisseurLibelle
        /// </summary>
        public string ModeReglementFournisseurLibelle { get => _modeReglementFournisseurLibelle; set => SetProperty(ref _modeReglementFournisseurLibelle, value); }

        private string _modeReglementFournisseur;
        /// <summary>
        /// Accesseur ModeReglementFournisseur
        /// </summary>
        public string ModeReglementFournisseur { get => _modeReglementFournisseur; set => SetProperty(ref _modeReglementFournisseur, value); }

        private string _modeReglementGestionnaireLibelle;
        /// <summary>
        /// Accesseur ModeReglementGestionnaireLibelle
        /// </summary>
        public string ModeReglementGestionnaireLibelle { get => _modeReglementGestionnaireLibelle; set => SetProperty(ref _modeReglementGestionnaireLibelle, value); }

        private string _modeReglementGestionnaire;
        /// <summary>
        /// Accesseur ModeReglementGestionnaire
        /// </summary>
        public string ModeReglementGestionnaire { get => _modeReglementGestionnaire; set => SetProperty(ref _modeReglementGestionnaire, value); }

        /// <summary>
        /// Label of the budget section, shown in the view only.
        /// </summary>
        private string _sectionBudgetaireRegulLibelle;
        /// <summary>
        /// Accesseur SectionBudgetaireRegulLibelle
        /// </summary>
        public string SectionBudgetaireRegulLibelle { get => _sectionBudgetaireRegulLibelle; set => SetProperty(ref _sectionBudgetaireRegulLibelle, value); }

        /// <summary>
        /// Identifier rebuilt as a dao.SectionBudgetaire. It is the only relation here of that
        /// type.
        /// </summary>
        private string _sectionBudgetaireRegul;
        /// <summary>
        /// Accesseur SectionBudgetaireRegul
        /// </summary>
        public string SectionBudgetaireRegul { get => _sectionBudgetaireRegul; set => SetProperty(ref _sectionBudgetaireRegul, value); }

        /// <summary>
        /// Label of the supplier currency, used for display only.
        /// </summary>
        private string _deviseFournisseurLibelle;
        /// <summary>
        /// Accesseur DeviseFournisseurLibelle
        /// </summary>
        public string DeviseFournisseurLibelle { get => _deviseFournisseurLibelle; set => SetProperty(ref _deviseFournisseurLibelle, value); }

        /// <summary>
        /// Identifier of the supplier currency, written back as a dao.CodeLibelle.
        /// </summary>
        private string _deviseFournisseur;
        /// <summary>
        /// Accesseur DeviseFournisseur
        /// </summary>
        public string DeviseFournisseur { get => _deviseFournisseur; set => SetProperty(ref _deviseFournisseur, value); }

        /// <summary>
        /// An unset DateTime defaults to year 1, which CheckMandatory rejects when this field is
        /// required, because it only accepts a year after 1901.
        /// </summary>
        private DateTime _dateDerniereSynchro;
        /// <summary>
        /// Accesseur DateDerniereSynchro
        /// </summary>
        public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }

        /// <summary>
        /// Copied both ways like the other plain strings. It is the last field checked by
        /// CheckMandatory.
        /// </summary>
        private string _libelle;
        /// <summary>
        /// Accesseur Libelle
        /// </summary>
        public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }
        #endregion

        #region Méthodes

        /// <summary>
        /// Initialise le viewModel
        /// </summary>
        /// <param name="dao">dao <see cref="Etablissement"/></param>
        public override Task Init(dao.Etablissement dao)
        {
            // Adds nothing to the base initialisation. Any set-up of Entity or a later call to
            // BindToView depends on the base class.
            return base.Init(dao);
        }

        /// <summary>
        /// Met à jour le viewModel à partir de l'entité <see cref="Entity"/>
        /// </summary>
        public override void BindToView()
        {
            // With no entity, the properties keep their current values instead of being cleared.
            if (Entity != null)
            {
                // Plain values are copied as they are. Each related object gives two assignments:
                // its label first, then its identifier.
                Code = Entity.Code;
                Nom = Entity.Nom;
                Note = Entity.Note;
                NoteSecurise = Entity.NoteSecurise;
                Adresse1 = Entity.Adresse1;
                Adresse2 = Entity.Adresse2;
                Adresse3 = Entity.Adresse3;
                CodePostal = Entity.CodePostal;
                Ville = Entity.Ville;
                // When Entity.Pays is null, the label becomes an empty string rather than null.
                // The identifier on the next line is read from the separate PaysId property, so it
                // can hold a value even when the object is not loaded.
                PaysLibelle = Entity.Pays?.Libelle ?? "";
                Pays = Entity.PaysId;
                Telephone = Entity.Telephone;
                Fax = Entity.Fax;
                Latitude = Entity.Latitude;
                Longitude = Entity.Longitude;
                QualiteGeocodage = Entity.QualiteGeocodage;
                QteStockHeuresTeleAssistance = Entity.QteStockHeuresTeleAssistance;
                // Same pattern for the client establishment. A missing related object shows as an
                // empty label while EtablissementClientId is still copied.
                EtablissementClientLibelle = Entity.EtablissementClient?.Libelle ?? "";
                EtablissementClient = Entity.EtablissementClientId;
                AdresseLivraisonIntervention = Entity.AdresseLivraisonIntervention;
                AdresseFacturation = Entity.AdresseFacturation;
                Client = Entity.Client;
                Fournisseur = Entity.Fournisseur;
                Fabricant = Entity.Fabricant;
                Site = Entity.Site;
                Societe = Entity.Societe;
                // Assigns the entity's array to the view model unchanged. No copy is made in this
                // method.
                Logo = Entity.Logo;
                // Each related object from here down to DeviseFournisseur is copied the same way:
                // a null object gives an empty label, and the identifier comes from the matching
                // Id property.
                ArticleMainOeuvreLibelle = Entity.ArticleMainOeuvre?.Libelle ?? "";
                ArticleMainOeuvre = Entity.ArticleMainOeuvreId;
                EtablissementSocieteLibelle = Entity.EtablissementSociete?.Libelle ?? "";
                EtablissementSociete = Entity.EtablissementSocieteId;
                EtablissementPrincipalLibelle = Entity.EtablissementPrincipal?.Libelle ?? "";
                EtablissementPrincipal = Entity.EtablissementPrincipalId;
                EtablissementGroupeLibelle = Entity.EtablissementGroupe?.Libelle ?? "";
                EtablissementGroupe = Entity.EtablissementGroupeId;
                AdresseFacturationClientLibelle = Entity.AdresseFacturationClient?.Libelle ?? "";
                AdresseFacturationClient = Entity.AdresseFacturationClientId;
                ImputDirecteSectionAutorisee = Entity.ImputDirecteSectionAutorisee;
                ADIArticleStockeAutorise = Entity.ADIArticleStockeAutorise;
                ImputationDirecteParcAutorisee = Entity.ImputationDirecteParcAutorisee;
                CapitalSocial = Entity.CapitalSocial;
                NumeroEtablissement = Entity.NumeroEtablissement;
                NumeroIntraComm = Entity.NumeroIntraComm;
                NumeroSociete = Entity.NumeroSociete;
                CodeNAFLibelle = Entity.CodeNAF?.Libelle ?? "";
                CodeNAF = Entity.CodeNAFId;
                RefExterne = Entity.RefExterne;
                ConditionsPaiementAchatLibelle = Entity.ConditionsPaiementAchat?.Libelle ?? "";
                ConditionsPaiementAchat = Entity.ConditionsPaiementAchatId;
                ConditionsPaiementClientLibelle = Entity.ConditionsPaiementClient?.Libelle ?? "";
                ConditionsPaiementClient = Entity.ConditionsPaiementClientId;
                ConditionsPaiementFourLibelle = Entity.ConditionsPaiementFour?.Libelle ?? "";
                ConditionsPaiementFour = Entity.ConditionsPaiementFourId;
                ConditionsPaiementGestLibelle = Entity.ConditionsPaiementGest?.Libelle ?? "";
                ConditionsPaiementGest = Entity.ConditionsPaiementGestId;
                ModeReglementAchatLibelle = Entity.ModeReglementAchat?.Libelle ?? "";
                ModeReglementAchat = Entity.ModeReglementAchatId;
                ModeReglementClientLibelle = Entity.ModeReglementClient?.Libelle ?? "";
                ModeReglementClient = Entity.ModeReglementClientId;
                ModeReglementFournisseurLibelle = Entity.ModeReglementFournisseur?.Libelle ?? "";
                ModeReglementFournisseur = Entity.ModeReglementFournisseurId;
                ModeReglementGestionnaireLibelle = Entity.ModeReglementGestionnaire?.Libelle ?? "";
                ModeReglementGestionnaire = Entity.ModeReglementGestionnaireId;
                SectionBudgetaireRegulLibelle = Entity.SectionBudgetaireRegul?.Libelle ?? "";
                SectionBudgetaireRegul = Entity.SectionBudgetaireRegulId;
                DeviseFournisseurLibelle = Entity.DeviseFournisseur?.Libelle ?? "";
                DeviseFournisseur = Entity.DeviseFournisseurId;
                // The date is copied unchanged, including the default value when the entity has
                // none.
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        /// <summary>
        /// Met à jour l'entité <see cref="Entity"/> à partir du viewmodel
        /// </summary>
        public override void BindToEntity()
        {
            // Without an entity, nothing is written back and the method returns silently.
            if (Entity != null)
            {
                // Plain values are written back first in the same order as BindToView. Label
                // properties are skipped because only identifiers are stored.
                Entity.Code = Code;
                Entity.Nom = Nom;
                Entity.Note = Note;
                Entity.NoteSecurise = NoteSecurise;
                Entity.Adresse1 = Adresse1;
                Entity.Adresse2 = Adresse2;
                Entity.Adresse3 = Adresse3;
                Entity.CodePostal = CodePostal;
                Entity.Ville = Ville;
                // The related country is replaced by whatever DomainObjectFactory returns for the
                // identifier. Label changes made in the view do not reach the entity.
                Entity.Pays = DomainObjectFactory.GetObject<dao.CodeLibelle>(Pays);
                Entity.Telephone = Telephone;
                Entity.Fax = Fax;
                Entity.Latitude = Latitude;
                Entity.Longitude = Longitude;
                Entity.QualiteGeocodage = QualiteGeocodage;
                Entity.QteStockHeuresTeleAssistance = QteStockHeuresTeleAssistance;
                // Establishment relations are rebuilt as dao.Etablissement. Each one replaces the
                // entity's current object, even when the identifier did not change.
                Entity.EtablissementClient = DomainObjectFactory.GetObject<dao.Etablissement>(EtablissementClient);
                Entity.AdresseLivraisonIntervention = AdresseLivraisonIntervention;
                Entity.AdresseFacturation = AdresseFacturation;
                Entity.Client = Client;
                Entity.Fournisseur = Fournisseur;
                Entity.Fabricant = Fabricant;
                Entity.Site = Site;
                Entity.Societe = Societe;
                // Writes back the array held by the view model as it is.
                Entity.Logo = Logo;
                // The labour article is rebuilt from its identifier as a dao.Article.
                Entity.ArticleMainOeuvre = DomainObjectFactory.GetObject<dao.Article>(ArticleMainOeuvre);
                Entity.EtablissementSociete = DomainObjectFactory.GetObject<dao.Etablissement>(EtablissementSociete);
                Entity.EtablissementPrincipal = DomainObjectFactory.GetObject<dao.Etablissement>(EtablissementPrincipal);
                Entity.EtablissementGroupe = DomainObjectFactory.GetObject<dao.Etablissement>(EtablissementGroupe);
                Entity.AdresseFacturationClient = DomainObjectFactory.GetObject<dao.Etablissement>(AdresseFacturationClient);
                Entity.ImputDirecteSectionAutorisee = ImputDirecteSectionAutorisee;
                Entity.ADIArticleStockeAutorise = ADIArticleStockeAutorise;
                Entity.ImputationDirecteParcAutorisee = ImputationDirecteParcAutorisee;
                Entity.CapitalSocial = CapitalSocial;
                Entity.NumeroEtablissement = NumeroEtablissement;
                Entity.NumeroIntraComm = NumeroIntraComm;
                Entity.NumeroSociete = NumeroSociete;
                // The NAF code is rebuilt as a dao.CodeLibelle from its identifier.
                Entity.CodeNAF = DomainObjectFactory.GetObject<dao.CodeLibelle>(CodeNAF);
                Entity.RefExterne = RefExterne;
                // The four payment conditions are rebuilt as ConditionPaiement from their
                // identifiers.
                Entity.ConditionsPaiementAchat = DomainObjectFactory.GetObject<ConditionPaiement>(ConditionsPaiementAchat);
                Entity.ConditionsPaiementClient = DomainObjectFactory.GetObject<ConditionPaiement>(ConditionsPaiementClient);
                Entity.ConditionsPaiementFour = DomainObjectFactory.GetObject<ConditionPaiement>(ConditionsPaiementFour);
                Entity.ConditionsPaiementGest = DomainObjectFactory.GetObject<ConditionPaiement>(ConditionsPaiementGest);
                // Payment modes and, below, the supplier currency are rebuilt as dao.CodeLibelle
                // from their identifiers.
                Entity.ModeReglementAchat = DomainObjectFactory.GetObject<dao.CodeLibelle>(ModeReglementAchat);
                Entity.ModeReglementClient = DomainObjectFactory.GetObject<dao.CodeLibelle>(ModeReglementClient);
                Entity.ModeReglementFournisseur = DomainObjectFactory.GetObject<dao.CodeLibelle>(ModeReglementFournisseur);
                Entity.ModeReglementGestionnaire = DomainObjectFactory.GetObject<dao.CodeLibelle>(ModeReglementGestionnaire);
                // The budget section is rebuilt as a dao.SectionBudgetaire.
                Entity.SectionBudgetaireRegul = DomainObjectFactory.GetObject<dao.SectionBudgetaire>(SectionBudgetaireRegul);
                Entity.DeviseFournisseur = DomainObjectFactory.GetObject<dao.CodeLibelle>(DeviseFournisseur);
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        /// <summary>
        /// Valide les propriétés obligatoires
        /// </summary>
        /// <returns></returns>
        public bool CheckMandatory()
        {
            // Each check tests the Required flag first, so a field that is not required is never
            // looked at. The method returns false at the first required field left empty and does
            // not report which one.
            if (Personnalisation.Code.Required && string.IsNullOrEmpty( Code ))
                return false;
            if (Personnalisation.Nom.Required && string.IsNullOrEmpty( Nom ))
                return false;
            if (Personnalisation.Note.Required && string.IsNullOrEmpty( Note ))
                return false;
            if (Personnalisation.NoteSecurise.Required && string.IsNullOrEmpty( NoteSecurise ))
                return false;
            if (Personnalisation.Adresse1.Required && string.IsNullOrEmpty( Adresse1 ))
                return false;
            if (Personnalisation.Adresse2.Required && string.IsNullOrEmpty( Adresse2 ))
                return false;
            if (Personnalisation.Adresse3.Required && string.IsNullOrEmpty( Adresse3 ))
                return false;
            if (Personnalisation.CodePostal.Required && string.IsNullOrEmpty( CodePostal ))
                return false;
            if (Personnalisation.Ville.Required && string.IsNullOrEmpty( Ville ))
                return false;
            // The country is validated through its identifier, not through PaysLibelle. A label
            // without an identifier still fails.
            if (Personnalisation.Pays.Required && string.IsNullOrEmpty( Pays ))
                return false;
            if (Personnalisation.Telephone.Required && string.IsNullOrEmpty( Telephone ))
                return false;
            if (Personnalisation.Fax.Required && string.IsNullOrEmpty( Fax ))
                return false;
            // Only zero counts as not filled in, since coordinates may be negative. A required
            // latitude of -12.5 therefore passes, while 0 is rejected. No upper bound is checked.
            if (Personnalisation.Latitude.Required && Latitude == 0)
                return false;
            // Same rule as the latitude: a required longitude must be non-zero, so -1.2 passes
            // and 0 fails.
            if (Personnalisation.Longitude.Required && Longitude == 0)
                return false;
            // The integer and decimal fields from here use "<= 0" rather than the coordinates' "==
            // 0". For example, a required QualiteGeocodage of -1 fails, while a required Latitude
            // of -1 passes.
            if (Personnalisation.QualiteGeocodage.Required && QualiteGeocodage <= 0)
                return false;
            if (Personnalisation.QteStockHeuresTeleAssistance.Required && QteStockHeuresTeleAssistance <= 0)
                return false;
            // Relations are checked through their identifier strings only. None of the Libelle
            // properties is checked anywhere in this method.
            if (Personnalisation.EtablissementClient.Required && string.IsNullOrEmpty( EtablissementClient ))
                return false;
            if (Personnalisation.ArticleMainOeuvre.Required && string.IsNullOrEmpty( ArticleMainOeuvre ))
                return false;
            if (Personnalisation.EtablissementSociete.Required && string.IsNullOrEmpty( EtablissementSociete ))
                return false;
            if (Personnalisation.EtablissementPrincipal.Required && string.IsNullOrEmpty( EtablissementPrincipal ))
                return false;
            if (Personnalisation.EtablissementGroupe.Required && string.IsNullOrEmpty( EtablissementGroupe ))
                return false;
            if (Personnalisation.AdresseFacturationClient.Required && string.IsNullOrEmpty( AdresseFacturationClient ))
                return false;
            // Integer settings fail when they are 0 or negative, so a required setting cannot be
            // left at 0.
            if (Personnalisation.ImputDirecteSectionAutorisee.Required && ImputDirecteSectionAutorisee <= 0)
                return false;
            if (Personnalisation.ADIArticleStockeAutorise.Required && ADIArticleStockeAutorise <= 0)
                return false;
            if (Personnalisation.ImputationDirecteParcAutorisee.Required && ImputationDirecteParcAutorisee <= 0)
                return false;
            // A required capital of 0 fails, and so does a negative one.
            if (Personnalisation.CapitalSocial.Required && CapitalSocial <= 0)
                return false;
            if (Personnalisation.NumeroEtablissement.Required && string.IsNullOrEmpty( NumeroEtablissement ))
                return false;
            if (Personnalisation.NumeroIntraComm.Required && string.IsNullOrEmpty( NumeroIntraComm ))
                return false;
            if (Personnalisation.NumeroSociete.Required && string.IsNullOrEmpty( NumeroSociete ))
                return false;
            if (Personnalisation.CodeNAF.Required && string.IsNullOrEmpty( CodeNAF ))
                return false;
            if (Personnalisation.RefExterne.Required && string.IsNullOrEmpty( RefExterne ))
                return false;
            if (Personnalisation.ConditionsPaiementAchat.Required && string.IsNullOrEmpty( ConditionsPaiementAchat ))
                return false;
            if (Personnalisation.ConditionsPaiementClient.Required && string.IsNullOrEmpty( ConditionsPaiementClient ))
                return false;
            if (Personnalisation.ConditionsPaiementFour.Required && string.IsNullOrEmpty( ConditionsPaiementFour ))
                return false;
            if (Personnalisation.ConditionsPaiementGest.Required && string.IsNullOrEmpty( ConditionsPaiementGest ))
                return false;
            if (Personnalisation.ModeReglementAchat.Required && string.IsNullOrEmpty( ModeReglementAchat ))
                return false;
            if (Personnalisation.ModeReglementClient.Required && string.IsNullOrEmpty( ModeReglementClient ))
                return false;
            if (Personnalisation.ModeReglementFournisseur.Required && string.IsNullOrEmpty( ModeReglementFournisseur ))
                return false;
            if (Personnalisation.ModeReglementGestionnaire.Required && string.IsNullOrEmpty( ModeReglementGestionnaire ))
                return false;
            if (Personnalisation.SectionBudgetaireRegul.Required && string.IsNullOrEmpty( SectionBudgetaireRegul ))
                return false;
            if (Personnalisation.DeviseFournisseur.Required && string.IsNullOrEmpty( DeviseFournisseur ))
                return false;
            // Only the year is checked. 31 December 1901 fails, 1 January 1902 passes, and the
            // default DateTime (year 1) fails.
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901)
                return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty( Libelle ))
                return false;
            // Reached only when every required field checked above holds a value. The booleans,
            // Logo and the labels never affect the result.
            return true;
        }

        #endregion methodes
    }
}
