/*
 * Holds a purchase order (CommandeAchat) as flat bindable properties so a page can edit it and
 * then write the result back. BindToView copies the order held in the inherited Entity into the
 * properties, splitting each linked object into an id property and a display-label property.
 * BindToEntity does the reverse: it copies the properties back and turns each id into an object
 * through DomainObjectFactory. CheckMandatory reads the same properties and checks them against
 * the Required flags in Personnalisation. BindToEntity overwrites every field it maps, so the
 * properties must be filled by BindToView or by the user before it runs.
 */
namespace evrenix.mobility.Touch.ViewModels
{
    using dao;
    using System;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using evrenix.mobility.Touch.ViewModels.Common;
    using System.Windows.Input;
    using AsyncAwaitBestPractices;
    using AsyncAwaitBestPractices.MVVM;
    using Xamarin.CommunityToolkit.Extensions;

    /// <summary>
    /// Entity comes from EntityViewModel&lt;CommandeAchat&gt; and is the only state shared with the
    /// base class. Every setter goes through SetProperty, so bound controls see changes made by the
    /// bind methods.
    /// </summary>
    public class CommandeAchatViewModel : EntityViewModel<CommandeAchat>
    {
        #region Attributes

        /// <summary>
        /// Created here so Personnalisation is not null before a caller assigns one. If
        /// Personnalisation is set to null, CheckMandatory throws on its first line.
        /// </summary>
        private PersonnalisationCommandeAchat _personnalisation = new PersonnalisationCommandeAchat();
        private string _note;
        /// <summary>
        /// Each linked field has a pair: the *Libelle string holds display text, and the plain
        /// string holds the id that BindToEntity resolves.
        /// </summary>
        private string _statutLibelle;
        private string _statut;
        private string _sousStatutLibelle;
        private string _sousStatut;
        private string _fournisseurLibelle;
        private string _fournisseur;
        private string _acheteurLibelle;
        private string _acheteur;
        private string _refExterne;
        /// <summary>
        /// A DateTime field left unset holds DateTime.MinValue, which is year 1. CheckMandatory
        /// treats any year before 1902 as empty.
        /// </summary>
        private DateTime _dateTransfert;
        private string _deviseLibelle;
        private string _devise;
        private string _incotermLibelle;
        private string _incoterm;
        private string _modeTransportLibelle;
        private string _modeTransport;
        private string _interlocuteurLibelle;
        private string _interlocuteur;
        private string _modeReglementLibelle;
        private string _modeReglement;
        private string _conditionPaiementLibelle;
        private string _conditionPaiement;
        private string _siteGestionnaireLibelle;
        private string _siteGestionnaire;
        private string _signataireLibelle;
        private string _signataire;
        private bool _controleQualite;
        private bool _commandeOuverte;
        private DateTime _dateLivraisonSouhaite;
        private DateTime _dateLivraisonPrevue;
        private DateTime _dateDerniereImpression;
        private string _adresseFacturationLibelle;
        private string _adresseFacturation;
        private string _commentaireDebut;
        private string _commentaireFin;
        /// <summary>
        /// The decimal fields default to 0. CheckMandatory treats 0 as missing when the field is
        /// required.
        /// </summary>
        private decimal _montant;
        private decimal _montantDevise;
        private decimal _tauxDevise;
        /// <summary>
        /// The six CMDA*_Qui id fields are all resolved as dao.Personne in BindToEntity.
        /// </summary>
        private string _cMDACREEE_QuiLibelle;
        private string _cMDACREEE_Qui;
        private string _cMDAAR_QuiLibelle;
        private string _cMDAAR_Qui;
        private string _cMDAENCOUR_QuiLibelle;
        private string _cMDAENCOUR_Qui;
        private string _cMDASIGNEE_QuiLibelle;
        private string _cMDASIGNEE_Qui;
        private string _cMDASM_QuiLibelle;
        private string _cMDASM_Qui;
        private string _cMDASR_QuiLibelle;
        private string _cMDASR_Qui;
        private DateTime _dateDerniereSynchro;
        private string _libelle;


        #endregion

        #region Binding properties

        /// <summary>
        /// CheckMandatory reads this value at the moment it is called, so replacing it changes
        /// which fields are required from then on.
        /// </summary>
        public PersonnalisationCommandeAchat Personnalisation
        {
            get => _personnalisation;
            set => SetProperty(ref _personnalisation, value);
        }

        public string Note
        {
            get => _note;
            set => SetProperty(ref _note, value);
        }

        /// <summary>
        /// Display only: BindToEntity never writes this or any other *Libelle property back to the
        /// entity, except Libelle itself.
        /// </summary>
        public string StatutLibelle
        {
            get => _statutLibelle;
            set => SetProperty(ref _statutLibelle, value);
        }

        /// <summary>
        /// The status id. BindToEntity passes it to DomainObjectFactory to rebuild Entity.Statut.
        /// </summary>
        public string Statut
        {
            get => _statut;
            set => SetProperty(ref _statut, value);
        }

        public string SousStatutLibelle
        {
            get => _sousStatutLibelle;
            set => SetProperty(ref _sousStatutLibelle, value);
        }

        public string SousStatut
        {
            get => _sousStatut;
            set => SetProperty(ref _sousStatut, value);
        }

        public string FournisseurLibelle
        {
            get => _fournisseurLibelle;
            set => SetProperty(ref _fournisseurLibelle, value);
        }

        public string Fournisseur
        {
            get => _fournisseur;
            set => SetProperty(ref _fournisseur, value);
        }

        public string AcheteurLibelle
        {
            get => _acheteurLibelle;
            set => SetProperty(ref _acheteurLibelle, value);
        }

        public string Acheteur
        {
            get => _acheteur;
            set => SetProperty(ref _acheteur, value);
        }

        public string RefExterne
        {
            get => _refExterne;
            set => SetProperty(ref _refExterne, value);
        }

        /// <summary>
        /// Not nullable, so an unset date shows up as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DateTransfert
        {
            get => _dateTransfert;
            set => SetProperty(ref _dateTransfert, value);
        }

        public string DeviseLibelle
        {
            get => _deviseLibelle;
            set => SetProperty(ref _deviseLibelle, value);
        }

        public string Devise
        {
            get => _devise;
            set => SetProperty(ref _devise, value);
        }

        public string IncotermLibelle
        {
            get => _incotermLibelle;
            set => SetProperty(ref _incotermLibelle, value);
        }

        public string Incoterm
        {
            get => _incoterm;
            set => SetProperty(ref _incoterm, value);
        }

        public string ModeTransportLibelle
        {
            get => _modeTransportLibelle;
            set => SetProperty(ref _modeTransportLibelle, value);
        }

        public string ModeTransport
        {
            get => _modeTransport;
            set => SetProperty(ref _modeTransport, value);
        }

        public string InterlocuteurLibelle
        {
            get => _interlocuteurLibelle;
            set => SetProperty(ref _interlocuteurLibelle, value);
        }

        public string Interlocuteur
        {
            get => _interlocuteur;
            set => SetProperty(ref _interlocuteur, value);
        }

        public string ModeReglementLibelle
        {
            get => _modeReglementLibelle;
            set => SetProperty(ref _modeReglementLibelle, value);
        }

        public string ModeReglement
        {
            get => _modeReglement;
            set => SetProperty(ref _modeReglement, value);
        }

        public string ConditionPaiementLibelle
        {
            get => _conditionPaiementLibelle;
            set => SetProperty(ref _conditionPaiementLibelle, value);
        }

        public string ConditionPaiement
        {
            get => _conditionPaiement;
            set => SetProperty(ref _conditionPaiement, value);
        }

        public string SiteGestionnaireLibelle
        {
            get => _siteGestionnaireLibelle;
            set => SetProperty(ref _siteGestionnaireLibelle, value);
        }

        public string SiteGestionnaire
        {
            get => _siteGestionnaire;
            set => SetProperty(ref _siteGestionnaire, value);
        }

        public string SignataireLibelle
        {
            get => _signataireLibelle;
            set => SetProperty(ref _signataireLibelle, value);
        }

        public string Signataire
        {
            get => _signataire;
            set => SetProperty(ref _signataire, value);
        }

        /// <summary>
        /// CheckMandatory never checks ControleQualite or CommandeOuverte.
        /// </summary>
        public bool ControleQualite
        {
            get => _controleQualite;
            set => SetProperty(ref _controleQualite, value);
        }

        public bool CommandeOuverte
        {
            get => _commandeOuverte;
            set => SetProperty(ref _commandeOuverte, value);
        }

        public DateTime DateLivraisonSouhaite
        {
            get => _dateLivraisonSouhaite;
            set => SetProperty(ref _dateLivraisonSouhaite, value);
        }

        public DateTime DateLivraisonPrevue
        {
            get => _dateLivraisonPrevue;
            set => SetProperty(ref _dateLivraisonPrevue, value);
        }

        public DateTime DateDerniereImpression
        {
            get => _dateDerniereImpression;
            set => SetProperty(ref _dateDerniereImpression, value);
        }

        public string AdresseFacturationLibelle
        {
            get => _adresseFacturationLibelle;
            set => SetProperty(ref _adresseFacturationLibelle, value);
        }

        public string AdresseFacturation
        {
            get => _adresseFacturation;
            set => SetProperty(ref _adresseFacturation, value);
        }

        public string CommentaireDebut
        {
            get => _commentaireDebut;
            set => SetProperty(ref _commentaireDebut, value);
        }

        public string CommentaireFin
        {
            get => _commentaireFin;
            set => SetProperty(ref _commentaireFin, value);
        }

        /// <summary>
        /// When Personnalisation.Montant is required, zero or any negative amount counts as
        /// missing. For example, 0 fails and 0.01 passes.
        /// </summary>
        public decimal Montant
        {
            get => _montant;
            set => SetProperty(ref _montant, value);
        }

        public decimal MontantDevise
        {
            get => _montantDevise;
            set => SetProperty(ref _montantDevise, value);
        }

        /// <summary>
        /// This is checked like Montant: it must be greater than 0 when required.
        /// </summary>
        public decimal TauxDevise
        {
            get => _tauxDevise;
            set => SetProperty(ref _tauxDevise, value);
        }

        public string CMDACREEE_QuiLibelle
        {
            get => _cMDACREEE_QuiLibelle;
            set => SetProperty(ref _cMDACREEE_QuiLibelle, value);
        }

        public string CMDACREEE_Qui
        {
            get => _cMDACREEE_Qui;
            set => SetProperty(ref _cMDACREEE_Qui, value);
        }

        public string CMDAAR_QuiLibelle
        {
            get => _cMDAAR_QuiLibelle;
            set => SetProperty(ref _cMDAAR_QuiLibelle, value);
        }

        public string CMDAAR_Qui
        {
            get => _cMDAAR_Qui;
            set => SetProperty(ref _cMDAAR_Qui, value);
        }

        public string CMDAENCOUR_QuiLibelle
        {
            get => _cMDAENCOUR_QuiLibelle;
            set => SetProperty(ref _cMDAENCOUR_QuiLibelle, value);
        }

        public string CMDAENCOUR_Qui
        {
            get => _cMDAENCOUR_Qui;
            set => SetProperty(ref _cMDAENCOUR_Qui, value);
        }

        public string CMDASIGNEE_QuiLibelle
        {
            get => _cMDASIGNEE_QuiLibelle;
            set => SetProperty(ref _cMDASIGNEE_QuiLibelle, value);
        }

        public string CMDASIGNEE_Qui
        {
            get => _cMDASIGNEE_Qui;
            set => SetProperty(ref _cMDASIGNEE_Qui, value);
        }

        public string CMDASM_QuiLibelle
        {
            get => _cMDASM_QuiLibelle;
            set => SetProperty(ref _cMDASM_QuiLibelle, value);
        }

        public string CMDASM_Qui
        {
            get => _cMDASM_Qui;
            set => SetProperty(ref _cMDASM_Qui, value);
        }

        public string CMDASR_QuiLibelle
        {
            get => _cMDASR_QuiLibelle;
            set => SetProperty(ref _cMDASR_QuiLibelle, value);
        }

        public string CMDASR_Qui
        {
            get => _cMDASR_Qui;
            set => SetProperty(ref _cMDASR_Qui, value);
        }

        /// <summary>
        /// This date is copied both ways like the other dates and checked with the same
        /// year-before-1902 rule.
        /// </summary>
        public DateTime DateDerniereSynchro
        {
            get => _dateDerniereSynchro;
            set => SetProperty(ref _dateDerniereSynchro, value);
        }

        /// <summary>
        /// Unlike the *Libelle display properties, this one is written back directly to
        /// Entity.Libelle.
        /// </summary>
        public string Libelle
        {
            get => _libelle;
            set => SetProperty(ref _libelle, value);
        }

        


        #endregion


        /// <summary>
        /// Adds nothing to the base implementation. Whatever setup it performs, including how
        /// Entity is set, comes from EntityViewModel.
        /// </summary>
        public override Task Init(CommandeAchat dao)
        {
            return base.Init(dao);
        }

        /// <summary>
        /// Copies the entity into the bindable properties. For each linked object it takes the
        /// label from the object's Libelle, or "" when the object is null, and the id from the
        /// matching *Id property. Scalars, dates and amounts are copied unchanged.
        /// </summary>
        public override void BindToView()
        {
            // With no entity, every property keeps its current value. A later BindToEntity would
            // then have no entity to write to either.
            if (Entity != null)
            {
                Note = Entity.Note;
                // Example: if Entity.Statut is null but Entity.StatutId is "X", StatutLibelle
                // becomes "" and Statut becomes "X". The label and the id are read independently.
                StatutLibelle = Entity.Statut?.Libelle ?? "";
                Statut = Entity.StatutId;
                SousStatutLibelle = Entity.SousStatut?.Libelle ?? "";
                SousStatut = Entity.SousStatutId;
                FournisseurLibelle = Entity.Fournisseur?.Libelle ?? "";
                Fournisseur = Entity.FournisseurId;
                AcheteurLibelle = Entity.Acheteur?.Libelle ?? "";
                Acheteur = Entity.AcheteurId;
                RefExterne = Entity.RefExterne;
                // DateTime.MinValue is copied as is. If the field is required, CheckMandatory then
                // fails on it.
                DateTransfert = Entity.DateTransfert;
                DeviseLibelle = Entity.Devise?.Libelle ?? "";
                Devise = Entity.DeviseId;
                IncotermLibelle = Entity.Incoterm?.Libelle ?? "";
                Incoterm = Entity.IncotermId;
                ModeTransportLibelle = Entity.ModeTransport?.Libelle ?? "";
                ModeTransport = Entity.ModeTransportId;
                InterlocuteurLibelle = Entity.Interlocuteur?.Libelle ?? "";
                Interlocuteur = Entity.InterlocuteurId;
                ModeReglementLibelle = Entity.ModeReglement?.Libelle ?? "";
                ModeReglement = Entity.ModeReglementId;
                ConditionPaiementLibelle = Entity.ConditionPaiement?.Libelle ?? "";
                ConditionPaiement = Entity.ConditionPaiementId;
                SiteGestionnaireLibelle = Entity.SiteGestionnaire?.Libelle ?? "";
                SiteGestionnaire = Entity.SiteGestionnaireId;
                SignataireLibelle = Entity.Signataire?.Libelle ?? "";
                Signataire = Entity.SignataireId;
                // Booleans are copied straight across; there is no label or lookup for them.
                ControleQualite = Entity.ControleQualite;
                CommandeOuverte = Entity.CommandeOuverte;
                DateLivraisonSouhaite = Entity.DateLivraisonSouhaite;
                DateLivraisonPrevue = Entity.DateLivraisonPrevue;
                DateDerniereImpression = Entity.DateDerniereImpression;
                AdresseFacturationLibelle = Entity.AdresseFacturation?.Libelle ?? "";
                AdresseFacturation = Entity.AdresseFacturationId;
                CommentaireDebut = Entity.CommentaireDebut;
                CommentaireFin = Entity.CommentaireFin;
                // Amounts and the rate are copied unchanged, with no rounding or conversion.
                Montant = Entity.Montant;
                MontantDevise = Entity.MontantDevise;
                TauxDevise = Entity.TauxDevise;
                // The label falls back to "" like the others, so the page shows an empty text
                // rather than null when no person is linked.
                CMDACREEE_QuiLibelle = Entity.CMDACREEE_Qui?.Libelle ?? "";
                CMDACREEE_Qui = Entity.CMDACREEE_QuiId;
                CMDAAR_QuiLibelle = Entity.CMDAAR_Qui?.Libelle ?? "";
                CMDAAR_Qui = Entity.CMDAAR_QuiId;
                CMDAENCOUR_QuiLibelle = Entity.CMDAENCOUR_Qui?.Libelle ?? "";
                CMDAENCOUR_Qui = Entity.CMDAENCOUR_QuiId;
                CMDASIGNEE_QuiLibelle = Entity.CMDASIGNEE_Qui?.Libelle ?? "";
                CMDASIGNEE_Qui = Entity.CMDASIGNEE_QuiId;
                CMDASM_QuiLibelle = Entity.CMDASM_Qui?.Libelle ?? "";
                CMDASM_Qui = Entity.CMDASM_QuiId;
                CMDASR_QuiLibelle = Entity.CMDASR_Qui?.Libelle ?? "";
                CMDASR_Qui = Entity.CMDASR_QuiId;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                // Libelle is copied directly as a plain string, like Note and the comments.
                Libelle = Entity.Libelle;
            }
        }
        
        /// <summary>
        /// Writes the properties back into Entity, overwriting every mapped field. Linked objects
        /// are rebuilt from their id properties through DomainObjectFactory.GetObject&lt;T&gt;, and
        /// the *Libelle display properties are ignored. If this runs before BindToView, the default
        /// property values (null ids, MinValue dates, 0 amounts) replace what the entity held.
        /// </summary>
        public override void BindToEntity()
        {
            // Without an entity nothing is written and the edited values stay only in the view
            // model.
            if (Entity != null)
            {
                Entity.Note = Note;
                // The explicit cast converts the factory result to the property's type. What comes
                // back for a null or unknown id is decided inside DomainObjectFactory, not here.
                Entity.Statut = (dao.Statut)DomainObjectFactory.GetObject<dao.Statut>(Statut);
                Entity.SousStatut = (dao.SousStatut)DomainObjectFactory.GetObject<dao.SousStatut>(SousStatut);
                // Fournisseur, SiteGestionnaire and AdresseFacturation all resolve through
                // dao.Etablissement, so only the id tells them apart.
                Entity.Fournisseur = (dao.Etablissement)DomainObjectFactory.GetObject<dao.Etablissement>(Fournisseur);
                Entity.Acheteur = (dao.Personne)DomainObjectFactory.GetObject<dao.Personne>(Acheteur);
                Entity.RefExterne = RefExterne;
                // This cast leaves the value unchanged because DateTransfert is already a
                // DateTime. The same holds for the bool, DateTime and decimal casts below.
                Entity.DateTransfert = (DateTime)DateTransfert;
                Entity.Devise = (dao.Devise)DomainObjectFactory.GetObject<dao.Devise>(Devise);
                // Incoterm, ModeTransport and ModeReglement all resolve through the same
                // dao.CodeLibelle type. A wrong id here would silently link a code of another
                // kind.
                Entity.Incoterm = (dao.CodeLibelle)DomainObjectFactory.GetObject<dao.CodeLibelle>(Incoterm);
                Entity.ModeTransport = (dao.CodeLibelle)DomainObjectFactory.GetObject<dao.CodeLibelle>(ModeTransport);
                Entity.Interlocuteur = (dao.Personne)DomainObjectFactory.GetObject<dao.Personne>(Interlocuteur);
                Entity.ModeReglement = (dao.CodeLibelle)DomainObjectFactory.GetObject<dao.CodeLibelle>(ModeReglement);
                // ConditionPaiement has its own dao type, unlike the three CodeLibelle fields
                // above.
                Entity.ConditionPaiement = (dao.ConditionPaiement)DomainObjectFactory.GetObject<dao.ConditionPaiement>(ConditionPaiement);
                Entity.SiteGestionnaire = (dao.Etablissement)DomainObjectFactory.GetObject<dao.Etablissement>(SiteGestionnaire);
                Entity.Signataire = (dao.Personne)DomainObjectFactory.GetObject<dao.Personne>(Signataire);
                Entity.ControleQualite = (bool)ControleQualite;
                Entity.CommandeOuverte = (bool)CommandeOuverte;
                Entity.DateLivraisonSouhaite = (DateTime)DateLivraisonSouhaite;
                Entity.DateLivraisonPrevue = (DateTime)DateLivraisonPrevue;
                Entity.DateDerniereImpression = (DateTime)DateDerniereImpression;
                // The billing address is looked up as an Etablissement, not as a separate address
                // type.
                Entity.AdresseFacturation = (dao.Etablissement)DomainObjectFactory.GetObject<dao.Etablissement>(AdresseFacturation);
                Entity.CommentaireDebut = CommentaireDebut;
                Entity.CommentaireFin = CommentaireFin;
                Entity.Montant = (decimal)Montant;
                Entity.MontantDevise = (decimal)MontantDevise;
                Entity.TauxDevise = (decimal)TauxDevise;
                // All six CMDA*_Qui links are rebuilt as dao.Personne, as are Acheteur,
                // Interlocuteur and Signataire.
                Entity.CMDACREEE_Qui = (dao.Personne)DomainObjectFactory.GetObject<dao.Personne>(CMDACREEE_Qui);
                Entity.CMDAAR_Qui = (dao.Personne)DomainObjectFactory.GetObject<dao.Personne>(CMDAAR_Qui);
                Entity.CMDAENCOUR_Qui = (dao.Personne)DomainObjectFactory.GetObject<dao.Personne>(CMDAENCOUR_Qui);
                Entity.CMDASIGNEE_Qui = (dao.Personne)DomainObjectFactory.GetObject<dao.Personne>(CMDASIGNEE_Qui);
                Entity.CMDASM_Qui = (dao.Personne)DomainObjectFactory.GetObject<dao.Personne>(CMDASM_Qui);
                Entity.CMDASR_Qui = (dao.Personne)DomainObjectFactory.GetObject<dao.Personne>(CMDASR_Qui);
                Entity.DateDerniereSynchro = (DateTime)DateDerniereSynchro;
                // Libelle is written last as a plain string, with no lookup.
                Entity.Libelle = Libelle;
            }
        }

        /// <summary>
        /// Returns false at the first field whose Personnalisation flag is Required and whose value
        /// counts as missing, and true otherwise; it does not report which field failed. It reads
        /// the view model properties, not Entity, so it checks what is on screen even before
        /// BindToEntity. Strings are missing when null or "", so a string of spaces passes. Dates
        /// are missing when the year is before 1902. Decimals are missing when less than or equal
        /// to 0.
        /// </summary>
        public bool CheckMandatory()
        {
            // Each field has its own settings object in Personnalisation, and only its Required
            // flag is read here.
            if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
                return false;
            if (Personnalisation.Statut.Required && string.IsNullOrEmpty(Statut))
                return false;
            if (Personnalisation.SousStatut.Required && string.IsNullOrEmpty(SousStatut))
                return false;
            if (Personnalisation.Fournisseur.Required && string.IsNullOrEmpty(Fournisseur))
                return false;
            if (Personnalisation.Acheteur.Required && string.IsNullOrEmpty(Acheteur))
                return false;
            if (Personnalisation.RefExterne.Required && string.IsNullOrEmpty(RefExterne))
                return false;
            // Example: DateTime.MinValue has year 1 and fails; 1902-01-01 has year 1902 and
            // passes.
            if (Personnalisation.DateTransfert.Required && DateTransfert.Year<1902)
                return false;
            if (Personnalisation.Devise.Required && string.IsNullOrEmpty(Devise))
                return false;
            if (Personnalisation.Incoterm.Required && string.IsNullOrEmpty(Incoterm))
                return false;
            if (Personnalisation.ModeTransport.Required && string.IsNullOrEmpty(ModeTransport))
                return false;
            if (Personnalisation.Interlocuteur.Required && string.IsNullOrEmpty(Interlocuteur))
                return false;
            if (Personnalisation.ModeReglement.Required && string.IsNullOrEmpty(ModeReglement))
                return false;
            if (Personnalisation.ConditionPaiement.Required && string.IsNullOrEmpty(ConditionPaiement))
                return false;
            if (Personnalisation.SiteGestionnaire.Required && string.IsNullOrEmpty(SiteGestionnaire))
                return false;
            if (Personnalisation.Signataire.Required && string.IsNullOrEmpty(Signataire))
                return false;
            // Both delivery dates use the same year-before-1902 rule, so each must be set
            // separately when required.
            if (Personnalisation.DateLivraisonSouhaite.Required && DateLivraisonSouhaite.Year < 1902)
                return false;
            if (Personnalisation.DateLivraisonPrevue.Required && DateLivraisonPrevue.Year < 1902)
                return false;
            if (Personnalisation.DateDerniereImpression.Required && DateDerniereImpression.Year < 1902)
                return false;
            if (Personnalisation.AdresseFacturation.Required && string.IsNullOrEmpty(AdresseFacturation))
                return false;
            if (Personnalisation.CommentaireDebut.Required && string.IsNullOrEmpty(CommentaireDebut))
                return false;
            if (Personnalisation.CommentaireFin.Required && string.IsNullOrEmpty(CommentaireFin))
                return false;
            // Required amounts must be strictly positive. A required Montant of 0 returns false
            // even if 0 is a real total.
            if (Personnalisation.Montant.Required && Montant <= 0)
                return false;
            if (Personnalisation.MontantDevise.Required && MontantDevise <= 0)
                return false;
            if (Personnalisation.TauxDevise.Required && TauxDevise <= 0)
                return false;
            // The person id checks below use the same null-or-empty rule as the other ids. Their
            // labels are never checked.
            if (Personnalisation.CMDACREEE_Qui.Required && string.IsNullOrEmpty(CMDACREEE_Qui))
                return false;
            if (Personnalisation.CMDAAR_Qui.Required && string.IsNullOrEmpty(CMDAAR_Qui))
                return false;
            if (Personnalisation.CMDAENCOUR_Qui.Required && string.IsNullOrEmpty(CMDAENCOUR_Qui))
                return false;
            if (Personnalisation.CMDASIGNEE_Qui.Required && string.IsNullOrEmpty(CMDASIGNEE_Qui))
                return false;
            if (Personnalisation.CMDASM_Qui.Required && string.IsNullOrEmpty(CMDASM_Qui))
                return false;
            if (Personnalisation.CMDASR_Qui.Required && string.IsNullOrEmpty(CMDASR_Qui))
                return false;
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year < 1902)
                return false;
            // Libelle is the last check. Its empty value is judged only by string.IsNullOrEmpty,
            // like the other strings.
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;
            // Reached only when no required field failed. If no flag is Required, it returns true
            // even when every property is empty.
            return true;
        }
    }
}
