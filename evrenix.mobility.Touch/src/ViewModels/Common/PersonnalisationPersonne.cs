/*
 * Carries the settings for every field of the person form: thirty PersonnalisationViewModel
 * properties whose backing fields start as placeholder instances. Load rebuilds all thirty from a
 * PersonnalisationModel list. It matches each entry's Property against the property's own name
 * through nameof and passes this object's ReadOnly flag into each new view model. The base Load
 * runs first, since ReadOnly is read only afterwards. Properties are replaced, never mutated, so
 * anything holding an old instance keeps it until it reads the property again.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de personne: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationPersonne : PersonnalisationObject
    {
        /// <summary>
        /// The thirty fields are in the same alphabetical order as the properties and the lookups
        /// in Load. Adding a field needs all three; without its lookup, the new property keeps its
        /// placeholder instance after Load.
        /// </summary>
        private PersonnalisationViewModel _adresse1 = new PersonnalisationViewModel();
        private PersonnalisationViewModel _adresse2 = new PersonnalisationViewModel();
        private PersonnalisationViewModel _adresse3 = new PersonnalisationViewModel();
        private PersonnalisationViewModel _articlePrestation = new PersonnalisationViewModel();
        private PersonnalisationViewModel _civilite = new PersonnalisationViewModel();
        private PersonnalisationViewModel _code = new PersonnalisationViewModel();
        private PersonnalisationViewModel _codePostal = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateChangementMDP = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateErreurMDP = new PersonnalisationViewModel();
        private PersonnalisationViewModel _email = new PersonnalisationViewModel();
        private PersonnalisationViewModel _etablissement = new PersonnalisationViewModel();
        private PersonnalisationViewModel _fonctionCode = new PersonnalisationViewModel();
        private PersonnalisationViewModel _groupeUtilisateur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _latitude = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _longitude = new PersonnalisationViewModel();
        private PersonnalisationViewModel _magasinDefaut = new PersonnalisationViewModel();
        private PersonnalisationViewModel _nbErreurMDP = new PersonnalisationViewModel();
        private PersonnalisationViewModel _nom = new PersonnalisationViewModel();
        private PersonnalisationViewModel _prenom = new PersonnalisationViewModel();
        private PersonnalisationViewModel _profil = new PersonnalisationViewModel();
        private PersonnalisationViewModel _qualiteGeocodage = new PersonnalisationViewModel();
        private PersonnalisationViewModel _serviceEquipePreferentiel = new PersonnalisationViewModel();
        private PersonnalisationViewModel _tauxHoraire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _telephoneBureau = new PersonnalisationViewModel();
        private PersonnalisationViewModel _telephoneDomicile = new PersonnalisationViewModel();
        private PersonnalisationViewModel _telephonePortable = new PersonnalisationViewModel();
        private PersonnalisationViewModel _ville = new PersonnalisationViewModel();
        private PersonnalisationViewModel _zoneAstreintePreferentiel = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationPersonne()
        {
        }

        /// <summary>
        /// Adresse1, Adresse2 and Adresse3 are three independent keys. An entry named "Adresse"
        /// without a digit matches none of them.
        /// </summary>
        public PersonnalisationViewModel Adresse1
        {
            // The setter passes through the base SetProperty, and Load assigns through it.
            // Whatever SetProperty does therefore runs thirty times on every Load.
            get { return _adresse1; }
            set { SetProperty(ref _adresse1, value); }
        }

        public PersonnalisationViewModel Adresse2
        {
            get { return _adresse2; }
            set { SetProperty(ref _adresse2, value); }
        }

        public PersonnalisationViewModel Adresse3
        {
            get { return _adresse3; }
            set { SetProperty(ref _adresse3, value); }
        }

        public PersonnalisationViewModel ArticlePrestation
        {
            get { return _articlePrestation; }
            set { SetProperty(ref _articlePrestation, value); }
        }

        public PersonnalisationViewModel Civilite
        {
            get { return _civilite; }
            set { SetProperty(ref _civilite, value); }
        }

        /// <summary>
        /// Code matches only an entry named exactly "Code". Because the comparison is on the whole
        /// string, it never matches CodePostal or FonctionCode.
        /// </summary>
        public PersonnalisationViewModel Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public PersonnalisationViewModel CodePostal
        {
            get { return _codePostal; }
            set { SetProperty(ref _codePostal, value); }
        }

        /// <summary>
        /// The MDP properties follow the same pattern as every other field. Their keys include the
        /// uppercase suffix, so a lowercase variant in stored data would not match.
        /// </summary>
        public PersonnalisationViewModel DateChangementMDP
        {
            get { return _dateChangementMDP; }
            set { SetProperty(ref _dateChangementMDP, value); }
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel DateErreurMDP
        {
            get { return _dateErreurMDP; }
            set { SetProperty(ref _dateErreurMDP, value); }
        }

        public PersonnalisationViewModel Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value); }
        }

        public PersonnalisationViewModel Etablissement
        {
            get { return _etablissement; }
            set { SetProperty(ref _etablissement, value); }
        }

        public PersonnalisationViewModel FonctionCode
        {
            get { return _fonctionCode; }
            set { SetProperty(ref _fonctionCode, value); }
        }

        public PersonnalisationViewModel GroupeUtilisateur
        {
            get { return _groupeUtilisateur; }
            set { SetProperty(ref _groupeUtilisateur, value); }
        }

        /// <summary>
        /// Latitude and Longitude are separate entries, each rebuilt from its own lookup. A missing
        /// Longitude entry does not affect Latitude.
        /// </summary>
        public PersonnalisationViewModel Latitude
        {
            get { return _latitude; }
            set { SetProperty(ref _latitude, value); }
        }

        /// <summary>
        /// Libelle uses the same key in the other field sets, but each class searches only the list
        /// handed to its own Load.
        /// </summary>
        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel Longitude
        {
            get { return _longitude; }
            set { SetProperty(ref _longitude, value); }
        }

        public PersonnalisationViewModel MagasinDefaut
        {
            get { return _magasinDefaut; }
            set { SetProperty(ref _magasinDefaut, value); }
        }

        public PersonnalisationViewModel NbErreurMDP
        {
            get { return _nbErreurMDP; }
            set { SetProperty(ref _nbErreurMDP, value); }
        }

        public PersonnalisationViewModel Nom
        {
            get { return _nom; }
            set { SetProperty(ref _nom, value); }
        }

        public PersonnalisationViewModel Prenom
        {
            get { return _prenom; }
            set { SetProperty(ref _prenom, value); }
        }

        public PersonnalisationViewModel Profil
        {
            get { return _profil; }
            set { SetProperty(ref _profil, value); }
        }

        public PersonnalisationViewModel QualiteGeocodage
        {
            get { return _qualiteGeocodage; }
            set { SetProperty(ref _qualiteGeocodage, value); }
        }

        public PersonnalisationViewModel ServiceEquipePreferentiel
        {
            get { return _serviceEquipePreferentiel; }
            set { SetProperty(ref _serviceEquipePreferentiel, value); }
        }

        public PersonnalisationViewModel TauxHoraire
        {
            get { return _tauxHoraire; }
            set { SetProperty(ref _tauxHoraire, value); }
        }

        public PersonnalisationViewModel TelephoneBureau
        {
            get { return _telephoneBureau; }
            set { SetProperty(ref _telephoneBureau, value); }
        }

        public PersonnalisationViewModel TelephoneDomicile
        {
            get { return _telephoneDomicile; }
            set { SetProperty(ref _telephoneDomicile, value); }
        }

        public PersonnalisationViewModel TelephonePortable
        {
            get { return _telephonePortable; }
            set { SetProperty(ref _telephonePortable, value); }
        }

        public PersonnalisationViewModel Ville
        {
            get { return _ville; }
            set { SetProperty(ref _ville, value); }
        }

        public PersonnalisationViewModel ZoneAstreintePreferentiel
        {
            get { return _zoneAstreintePreferentiel; }
            set { SetProperty(ref _zoneAstreintePreferentiel, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // The base Load must come first: every lookup below reads this.ReadOnly, and it is
            // read only after base.Load returns.
            base.Load(persos);
            // pModel is reused across thirty lookups, each scanning the list from the start with
            // no index built. With 50 entries, that is up to 30 × 50 = 1500 comparisons.
            PersonnalisationModel pModel;

            // FirstOrDefault yields the first entry whose Property exactly equals "Adresse1"
            // (case-sensitive), or null when none does. A null element in persos makes x.Property
            // throw, and a null list makes FirstOrDefault throw ArgumentNullException.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Adresse1));
            // A null pModel is passed through unchanged, so the constructor alone decides what a
            // field without a stored entry looks like.
            Adresse1 = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Adresse2));
            Adresse2 = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Adresse3));
            Adresse3 = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ArticlePrestation));
            ArticlePrestation = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Civilite));
            Civilite = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Code));
            Code = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CodePostal));
            CodePostal = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateChangementMDP));
            DateChangementMDP = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateErreurMDP));
            DateErreurMDP = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // An entry whose Property is null never equals "Email", so it is skipped rather than
            // failing. Only a null element in the list itself throws.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Email));
            Email = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Etablissement));
            Etablissement = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(FonctionCode));
            FonctionCode = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(GroupeUtilisateur));
            GroupeUtilisateur = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Latitude));
            Latitude = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Longitude));
            Longitude = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(MagasinDefaut));
            MagasinDefaut = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // NbErreurMDP is looked up like any other field. This class reads only the entry's
            // Property name, never its other content.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(NbErreurMDP));
            NbErreurMDP = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Trace for persos = [{Property "Nom"}, {Property "nom"}, {Property "Nom"}]: the Nom
            // lookup takes index 0. The lowercase "nom" matches no property at all, and index 2 is
            // never reached.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Nom));
            Nom = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Prenom));
            Prenom = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Profil));
            Profil = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(QualiteGeocodage));
            QualiteGeocodage = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // ServiceEquipePreferentiel and ZoneAstreintePreferentiel are matched by their full
            // identifiers, so a stored key must repeat the whole name exactly.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(ServiceEquipePreferentiel));
            ServiceEquipePreferentiel = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TauxHoraire));
            TauxHoraire = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TelephoneBureau));
            TelephoneBureau = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TelephoneDomicile));
            TelephoneDomicile = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // TelephoneBureau, TelephoneDomicile and TelephonePortable each need their own entry.
            // The shared prefix gives no fallback from one to another.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(TelephonePortable));
            TelephonePortable = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Ville));
            Ville = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // This is the last lookup. All thirty properties are now new instances, and an empty
            // list gives thirty lookups that all return null.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(ZoneAstreintePreferentiel));
            ZoneAstreintePreferentiel = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
