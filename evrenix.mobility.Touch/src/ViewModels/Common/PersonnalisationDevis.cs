/*
 * Holds one PersonnalisationViewModel for each of 35 fields of a devis and fills them from a list
 * of PersonnalisationModel entries keyed by property name. Every backing field starts as a
 * parameterless PersonnalisationViewModel, so each property returns a non-null default object
 * before Load runs. Load hands the whole list to the base class first, then for each field takes
 * the first entry whose Property string equals that field's name and wraps it, together with the
 * inherited ReadOnly value, in a new view model. Every property write, including those done by
 * Load, passes through SetProperty.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Each of the 35 properties below follows one pattern: a private backing field initialised to
    /// a fresh PersonnalisationViewModel, and a public property whose setter calls SetProperty with
    /// that field by ref. Load is the only method here that replaces them from data.
    /// </summary>
    public class PersonnalisationDevis : PersonnalisationObject
    {
        /// <summary>
        /// Initialised inline rather than in the constructor, so Code is non-null from construction
        /// until Load or a caller assigns something else.
        /// </summary>
        private PersonnalisationViewModel _code = new PersonnalisationViewModel();
        public PersonnalisationViewModel Code
        {
            get { return _code; }
            // Passing the field by ref lets SetProperty store the value itself. Writing _code
            // directly would skip whatever SetProperty does, so code outside Load should assign
            // through the property, as Load itself does.
            set { SetProperty(ref _code, value); }
        }

        private PersonnalisationViewModel _commentaireDebut = new PersonnalisationViewModel();
        public PersonnalisationViewModel CommentaireDebut
        {
            get { return _commentaireDebut; }
            set { SetProperty(ref _commentaireDebut, value); }
        }

        private PersonnalisationViewModel _commentaireFin = new PersonnalisationViewModel();
        public PersonnalisationViewModel CommentaireFin
        {
            get { return _commentaireFin; }
            set { SetProperty(ref _commentaireFin, value); }
        }

        private PersonnalisationViewModel _dateRelance = new PersonnalisationViewModel();
        public PersonnalisationViewModel DateRelance
        {
            get { return _dateRelance; }
            set { SetProperty(ref _dateRelance, value); }
        }

        private PersonnalisationViewModel _dateValidite = new PersonnalisationViewModel();
        public PersonnalisationViewModel DateValidite
        {
            get { return _dateValidite; }
            set { SetProperty(ref _dateValidite, value); }
        }

        private PersonnalisationViewModel _imputationsCodeParc = new PersonnalisationViewModel();
        public PersonnalisationViewModel ImputationsCodeParc
        {
            get { return _imputationsCodeParc; }
            set { SetProperty(ref _imputationsCodeParc, value); }
        }

        /// <summary>
        /// Montant, MontantTTC, MontantDevise and MontantDeviseTTC are four independent view
        /// models. Nothing in this class computes one from another, and each is loaded from its own
        /// entry.
        /// </summary>
        private PersonnalisationViewModel _montant = new PersonnalisationViewModel();
        public PersonnalisationViewModel Montant
        {
            get { return _montant; }
            set { SetProperty(ref _montant, value); }
        }

        private PersonnalisationViewModel _montantTTC = new PersonnalisationViewModel();
        public PersonnalisationViewModel MontantTTC
        {
            get { return _montantTTC; }
            set { SetProperty(ref _montantTTC, value); }
        }

        private PersonnalisationViewModel _montantDevise = new PersonnalisationViewModel();
        public PersonnalisationViewModel MontantDevise
        {
            get { return _montantDevise; }
            set { SetProperty(ref _montantDevise, value); }
        }

        private PersonnalisationViewModel _montantDeviseTTC = new PersonnalisationViewModel();
        public PersonnalisationViewModel MontantDeviseTTC
        {
            get { return _montantDeviseTTC; }
            set { SetProperty(ref _montantDeviseTTC, value); }
        }

        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        public PersonnalisationViewModel Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        private PersonnalisationViewModel _noteAcceptation = new PersonnalisationViewModel();
        public PersonnalisationViewModel NoteAcceptation
        {
            get { return _noteAcceptation; }
            set { SetProperty(ref _noteAcceptation, value); }
        }

        private PersonnalisationViewModel _numCommande = new PersonnalisationViewModel();
        public PersonnalisationViewModel NumCommande
        {
            get { return _numCommande; }
            set { SetProperty(ref _numCommande, value); }
        }

        /// <summary>
        /// TauxDevise and Devise are filled from separate entries and are not tied to each other
        /// here.
        /// </summary>
        private PersonnalisationViewModel _tauxDevise = new PersonnalisationViewModel();
        public PersonnalisationViewModel TauxDevise
        {
            get { return _tauxDevise; }
            set { SetProperty(ref _tauxDevise, value); }
        }

        private PersonnalisationViewModel _client = new PersonnalisationViewModel();
        public PersonnalisationViewModel Client
        {
            get { return _client; }
            set { SetProperty(ref _client, value); }
        }

        private PersonnalisationViewModel _causeRefus = new PersonnalisationViewModel();
        public PersonnalisationViewModel CauseRefus
        {
            get { return _causeRefus; }
            set { SetProperty(ref _causeRefus, value); }
        }

        private PersonnalisationViewModel _conditionsPaiement = new PersonnalisationViewModel();
        public PersonnalisationViewModel ConditionsPaiement
        {
            get { return _conditionsPaiement; }
            set { SetProperty(ref _conditionsPaiement, value); }
        }

        private PersonnalisationViewModel _modeReglement = new PersonnalisationViewModel();
        public PersonnalisationViewModel ModeReglement
        {
            get { return _modeReglement; }
            set { SetProperty(ref _modeReglement, value); }
        }

        private PersonnalisationViewModel _incoterm = new PersonnalisationViewModel();
        public PersonnalisationViewModel Incoterm
        {
            get { return _incoterm; }
            set { SetProperty(ref _incoterm, value); }
        }

        private PersonnalisationViewModel _devise = new PersonnalisationViewModel();
        public PersonnalisationViewModel Devise
        {
            get { return _devise; }
            set { SetProperty(ref _devise, value); }
        }

        private PersonnalisationViewModel _opportunite = new PersonnalisationViewModel();
        public PersonnalisationViewModel Opportunite
        {
            get { return _opportunite; }
            set { SetProperty(ref _opportunite, value); }
        }

        private PersonnalisationViewModel _typeDevis = new PersonnalisationViewModel();
        public PersonnalisationViewModel TypeDevis
        {
            get { return _typeDevis; }
            set { SetProperty(ref _typeDevis, value); }
        }

        private PersonnalisationViewModel _statut = new PersonnalisationViewModel();
        public PersonnalisationViewModel Statut
        {
            get { return _statut; }
            set { SetProperty(ref _statut, value); }
        }

        private PersonnalisationViewModel _sousStatut = new PersonnalisationViewModel();
        public PersonnalisationViewModel SousStatut
        {
            get { return _sousStatut; }
            set { SetProperty(ref _sousStatut, value); }
        }

        private PersonnalisationViewModel _interlocuteur = new PersonnalisationViewModel();
        public PersonnalisationViewModel Interlocuteur
        {
            get { return _interlocuteur; }
            set { SetProperty(ref _interlocuteur, value); }
        }

        private PersonnalisationViewModel _vendeur = new PersonnalisationViewModel();
        public PersonnalisationViewModel Vendeur
        {
            get { return _vendeur; }
            set { SetProperty(ref _vendeur, value); }
        }

        private PersonnalisationViewModel _serviceEquipeVendeur = new PersonnalisationViewModel();
        public PersonnalisationViewModel ServiceEquipeVendeur
        {
            get { return _serviceEquipeVendeur; }
            set { SetProperty(ref _serviceEquipeVendeur, value); }
        }

        private PersonnalisationViewModel _indice = new PersonnalisationViewModel();
        public PersonnalisationViewModel Indice
        {
            get { return _indice; }
            set { SetProperty(ref _indice, value); }
        }

        /// <summary>
        /// The four DEV..._Quand properties keep these exact upper-case, underscore names because
        /// Load looks them up by identical strings. A renamed property must have its lookup literal
        /// changed in step, or it will silently stop matching.
        /// </summary>
        private PersonnalisationViewModel _dEVCREE_Quand = new PersonnalisationViewModel();
        public PersonnalisationViewModel DEVCREE_Quand
        {
            get { return _dEVCREE_Quand; }
            set { SetProperty(ref _dEVCREE_Quand, value); }
        }

        private PersonnalisationViewModel _dEVENVOYE_Quand = new PersonnalisationViewModel();
        public PersonnalisationViewModel DEVENVOYE_Quand
        {
            get { return _dEVENVOYE_Quand; }
            set { SetProperty(ref _dEVENVOYE_Quand, value); }
        }

        private PersonnalisationViewModel _dEVACCEPTE_Quand = new PersonnalisationViewModel();
        public PersonnalisationViewModel DEVACCEPTE_Quand
        {
            get { return _dEVACCEPTE_Quand; }
            set { SetProperty(ref _dEVACCEPTE_Quand, value); }
        }

        private PersonnalisationViewModel _dEVREFUSE_Quand = new PersonnalisationViewModel();
        public PersonnalisationViewModel DEVREFUSE_Quand
        {
            get { return _dEVREFUSE_Quand; }
            set { SetProperty(ref _dEVREFUSE_Quand, value); }
        }

        private PersonnalisationViewModel _refExterne = new PersonnalisationViewModel();
        public PersonnalisationViewModel RefExterne
        {
            get { return _refExterne; }
            set { SetProperty(ref _refExterne, value); }
        }

        /// <summary>
        /// Like every other property, DateDerniereSynchro is only set from the list by Load;
        /// nothing in this class updates it on its own.
        /// </summary>
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        /// <summary>
        /// The body is empty because all defaults come from the field initialisers, so a new
        /// instance already exposes 35 default view models without Load being called.
        /// </summary>
        public PersonnalisationDevis()
        {
        }

        /// <summary>
        /// Rebuilds every property from persos. For example, with entries whose Property values are
        /// "Code", "Note" and a second "Code", Code and Note are built from the first matching
        /// entries, the second "Code" entry is ignored, and the other 33 properties are built with
        /// a null model. Entries whose Property matches none of the 35 names are not read here.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // base.Load runs before any lookup, so ReadOnly, read on every following line, has
            // whatever value the base holds once it returns. If persos is null and base.Load does
            // not throw first, the first FirstOrDefault call below throws ArgumentNullException.
            base.Load(persos);
            // One variable is reused for every lookup. Each FirstOrDefault overwrites it before it
            // is used, so a miss leaves null there and never the previous field's entry.
            PersonnalisationModel p = null;
            // The match uses string equality, which is exact and case-sensitive, so "code" or
            // "Code " would not match. Each lookup scans the list from the start, so Load makes 35
            // passes over persos.
            p = persos.FirstOrDefault(x => x.Property == "Code");
            // A new view model is created for every property on each call, whether or not an entry
            // matched, so earlier instances are replaced rather than updated. Because the
            // assignment goes through the property, each replacement passes through SetProperty.
            Code = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "CommentaireDebut");
            CommentaireDebut = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "CommentaireFin");
            CommentaireFin = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "DateRelance");
            DateRelance = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "DateValidite");
            DateValidite = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "ImputationsCodeParc");
            ImputationsCodeParc = new PersonnalisationViewModel(p, ReadOnly);
            // The amount fields are matched one by one like the rest; a list entry for Montant has
            // no effect on MontantTTC or the currency amounts.
            p = persos.FirstOrDefault(x => x.Property == "Montant");
            Montant = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "MontantTTC");
            MontantTTC = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "MontantDevise");
            MontantDevise = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "MontantDeviseTTC");
            MontantDeviseTTC = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "Note");
            Note = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "NoteAcceptation");
            NoteAcceptation = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "NumCommande");
            NumCommande = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "TauxDevise");
            TauxDevise = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "Client");
            Client = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "CauseRefus");
            CauseRefus = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "ConditionsPaiement");
            ConditionsPaiement = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "ModeReglement");
            ModeReglement = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "Incoterm");
            Incoterm = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "Devise");
            Devise = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "Opportunite");
            Opportunite = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "TypeDevis");
            TypeDevis = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "Statut");
            Statut = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "SousStatut");
            SousStatut = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "Interlocuteur");
            Interlocuteur = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "Vendeur");
            Vendeur = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "ServiceEquipeVendeur");
            ServiceEquipeVendeur = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "Indice");
            Indice = new PersonnalisationViewModel(p, ReadOnly);
            // These literals must equal the Property values exactly, including the upper-case
            // prefix and the underscore, or the corresponding property is built with a null model.
            p = persos.FirstOrDefault(x => x.Property == "DEVCREE_Quand");
            DEVCREE_Quand = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "DEVENVOYE_Quand");
            DEVENVOYE_Quand = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "DEVACCEPTE_Quand");
            DEVACCEPTE_Quand = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "DEVREFUSE_Quand");
            DEVREFUSE_Quand = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "RefExterne");
            RefExterne = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(p, ReadOnly);
            // Libelle is assigned last. If any earlier constructor call throws, properties already
            // handled are replaced while Libelle and the others after the failing one keep their
            // previous instances.
            p = persos.FirstOrDefault(x => x.Property == "Libelle");
            Libelle = new PersonnalisationViewModel(p, ReadOnly);
        }
    }
}
