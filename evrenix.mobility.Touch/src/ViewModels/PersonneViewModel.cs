/*
 * Holds an editable copy of a person record as one bindable property per field, and moves data
 * between these properties and the Entity given to Init. BindToView copies from Entity into the
 * properties, turning each linked object into an identifier plus a display label. BindToEntity
 * copies back, rebuilding each linked object from its identifier through DomainObjectFactory.
 * CheckMandatory tests the current property values against the Required flags in Personnalisation,
 * so the properties should be filled, by BindToView or by the user, before it is called.
 */
using evrenix.mobility.Touch.ViewModels.Common;
using dao;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace evrenix.mobility.Touch.ViewModels
{
	/// <summary>
	/// The base class declares Init, BindToView and BindToEntity, which are overridden here, and
	/// supplies the Entity and SetProperty members used by every property below.
	/// </summary>
	public class PersonneViewModel : EntityViewModel<dao.Personne>
	{
		//Représente les élèments de validation de la vue
		PersonnalisationPersonne _personnalisation = new PersonnalisationPersonne();
		/// <summary>
		/// Created with the instance so CheckMandatory can read it straight away; assigning another
		/// value through the setter changes which fields CheckMandatory demands, and CheckMandatory
		/// needs it to be non-null because its first test reads it.
		/// </summary>
		public PersonnalisationPersonne Personnalisation
		{
			get { return _personnalisation; }
			set { SetProperty(ref _personnalisation, value); }
		}

		/// <summary>
		/// Each property below stores its value through SetProperty from the base class, so the
		/// view and the bind methods both go through the same setter.
		/// </summary>
		private string _code;
		public string Code
		{
			get { return this._code; }
			set { SetProperty(ref this._code, value); }
		}

		private string _nom;
		public string Nom
		{
			get { return this._nom; }
			set { SetProperty(ref this._nom, value); }
		}

		private string _prenom;
		public string Prenom
		{
			get { return this._prenom; }
			set { SetProperty(ref this._prenom, value); }
		}

        /// <summary>
        /// Display text only: BindToView fills it from the linked object's Libelle, but
        /// BindToEntity never reads it, so a change made here does not reach Entity; the other
        /// properties ending in Libelle follow the same rule.
        /// </summary>
        private string _civiliteLibelle;
        public string CiviliteLibelle
        {
            get { return this._civiliteLibelle; }
            set { SetProperty(ref this._civiliteLibelle, value); }
        }

        /// <summary>
        /// Holds the identifier of the linked civility rather than its text; this is the value
        /// BindToEntity turns back into an object and the value CheckMandatory tests.
        /// </summary>
        private string _civilite;
		public string Civilite
		{
			get { return this._civilite; }
			set { SetProperty(ref this._civilite, value); }
		}

        private string _email;
		public string Email
		{
			get { return this._email; }
			set { SetProperty(ref this._email, value); }
		}

		private string _telephonePortable;
		public string TelephonePortable
		{
			get { return this._telephonePortable; }
			set { SetProperty(ref this._telephonePortable, value); }
		}

		private string _telephoneBureau;
		public string TelephoneBureau
		{
			get { return this._telephoneBureau; }
			set { SetProperty(ref this._telephoneBureau, value); }
		}

		private string _telephoneDomicile;
		public string TelephoneDomicile
		{
			get { return this._telephoneDomicile; }
			set { SetProperty(ref this._telephoneDomicile, value); }
		}

		/// <summary>
		/// Neither this flag nor Ressource is tested by CheckMandatory, so any true or false value
		/// passes validation.
		/// </summary>
		private bool _utilisateur = false;
		public bool Utilisateur
		{
			get { return this._utilisateur; }
			set { SetProperty(ref this._utilisateur, value); }
		}

		private bool _ressource = false;
		public bool Ressource
		{
			get { return this._ressource; }
			set { SetProperty(ref this._ressource, value); }
		}

        /// <summary>
        /// Paired with Etablissement in the same way as CiviliteLibelle and Civilite: label for
        /// display, identifier for storage and validation.
        /// </summary>
        private string _etablissementLibelle;
        public string EtablissementLibelle
        {
            get { return this._etablissementLibelle; }
            set { SetProperty(ref this._etablissementLibelle, value); }
        }

        private string _etablissement;
		public string Etablissement
		{
			get { return this._etablissement; }
			set { SetProperty(ref this._etablissement, value); }
		}

        private string _magasinDefautLibelle;
        public string MagasinDefautLibelle
        {
            get { return this._magasinDefautLibelle; }
            set { SetProperty(ref this._magasinDefautLibelle, value); }
        }

        private string _magasinDefaut;
		public string MagasinDefaut
		{
			get { return this._magasinDefaut; }
			set { SetProperty(ref this._magasinDefaut, value); }
		}

        private string _serviceEquipePreferentielLibelle;
        public string ServiceEquipePreferentielLibelle
        {
            get { return this._serviceEquipePreferentielLibelle; }
            set { SetProperty(ref this._serviceEquipePreferentielLibelle, value); }
        }

        private string _serviceEquipePreferentiel;
		public string ServiceEquipePreferentiel
		{
			get { return this._serviceEquipePreferentiel; }
			set { SetProperty(ref this._serviceEquipePreferentiel, value); }
		}

        private string _zoneAstreintePreferentielLibelle;
        public string ZoneAstreintePreferentielLibelle
        {
            get { return this._zoneAstreintePreferentielLibelle; }
            set { SetProperty(ref this._zoneAstreintePreferentielLibelle, value); }
        }

        private string _zoneAstreintePreferentiel;
		public string ZoneAstreintePreferentiel
		{
			get { return this._zoneAstreintePreferentiel; }
			set { SetProperty(ref this._zoneAstreintePreferentiel, value); }
		}

        private string _tauxHoraireLibelle;
        public string TauxHoraireLibelle
        {
            get { return this._tauxHoraireLibelle; }
            set { SetProperty(ref this._tauxHoraireLibelle, value); }
        }

        private string _tauxHoraire;
		public string TauxHoraire
		{
			get { return this._tauxHoraire; }
			set { SetProperty(ref this._tauxHoraire, value); }
		}

        private string _profilLibelle;
        public string ProfilLibelle
        {
            get { return this._profilLibelle; }
            set { SetProperty(ref this._profilLibelle, value); }
        }

        private string _profil;
		public string Profil
		{
			get { return this._profil; }
			set { SetProperty(ref this._profil, value); }
		}

        private string _groupeUtilisateurLibelle;
        public string GroupeUtilisateurLibelle
        {
            get { return this._groupeUtilisateurLibelle; }
            set { SetProperty(ref this._groupeUtilisateurLibelle, value); }
        }

        private string _groupeUtilisateur;
		public string GroupeUtilisateur
		{
			get { return this._groupeUtilisateur; }
			set { SetProperty(ref this._groupeUtilisateur, value); }
		}

        private string _articlePrestationLibelle;
        public string ArticlePrestationLibelle
        {
            get { return this._articlePrestationLibelle; }
            set { SetProperty(ref this._articlePrestationLibelle, value); }
        }

        private string _articlePrestation;
		public string ArticlePrestation
		{
			get { return this._articlePrestation; }
			set { SetProperty(ref this._articlePrestation, value); }
		}

        /// <summary>
        /// Unlike the identifier fields above, FonctionCode has no label partner and is copied in
        /// both directions as a plain string, with no lookup.
        /// </summary>
        private string _fonctionCode;
		public string FonctionCode
		{
			get { return this._fonctionCode; }
			set { SetProperty(ref this._fonctionCode, value); }
		}

        private string _adresse1;
		public string Adresse1
		{
			get { return this._adresse1; }
			set { SetProperty(ref this._adresse1, value); }
		}

		private string _adresse2;
		public string Adresse2
		{
			get { return this._adresse2; }
			set { SetProperty(ref this._adresse2, value); }
		}

		private string _adresse3;
		public string Adresse3
		{
			get { return this._adresse3; }
			set { SetProperty(ref this._adresse3, value); }
		}

		private string _codePostal;
		public string CodePostal
		{
			get { return this._codePostal; }
			set { SetProperty(ref this._codePostal, value); }
		}

		private string _ville;
		public string Ville
		{
			get { return this._ville; }
			set { SetProperty(ref this._ville, value); }
		}

		/// <summary>
		/// Starts at zero, which CheckMandatory treats as empty, so a new instance fails a required
		/// latitude until a value is bound or entered.
		/// </summary>
		private decimal _latitude = decimal.Zero;
		public decimal Latitude
		{
			get { return this._latitude; }
			set { SetProperty(ref this._latitude, value); }
		}

		private decimal _longitude = decimal.Zero;
		public decimal Longitude
		{
			get { return this._longitude; }
			set { SetProperty(ref this._longitude, value); }
		}

		/// <summary>
		/// Default 0 fails a required check, because CheckMandatory only accepts values of 1 or
		/// more.
		/// </summary>
		private int _qualiteGeocodage;
		public int QualiteGeocodage
		{
			get { return this._qualiteGeocodage; }
			set { SetProperty(ref this._qualiteGeocodage, value); }
		}

		/// <summary>
		/// When this field is marked Required, CheckMandatory demands a count of at least 1, so a
		/// count of 0 fails.
		/// </summary>
		private int _nbErreurMDP;
		public int NbErreurMDP
		{
			get { return this._nbErreurMDP; }
			set { SetProperty(ref this._nbErreurMDP, value); }
		}

		/// <summary>
		/// DateTime.MinValue has year 1, so this default fails a required check until a real date
		/// is set.
		/// </summary>
		private DateTime _dateErreurMDP = DateTime.MinValue;
		public DateTime DateErreurMDP
		{
			get { return this._dateErreurMDP; }
			set { SetProperty(ref this._dateErreurMDP, value); }
		}

		private DateTime _dateChangementMDP = DateTime.MinValue;
		public DateTime DateChangementMDP
		{
			get { return this._dateChangementMDP; }
			set { SetProperty(ref this._dateChangementMDP, value); }
		}

		/// <summary>
		/// Without an initializer this field takes default(DateTime), the same value as
		/// DateTime.MinValue used for the two fields above, and so it also fails a required check.
		/// </summary>
		private DateTime _dateDerniereSynchro;
		public DateTime DateDerniereSynchro
		{
			get { return this._dateDerniereSynchro; }
			set { SetProperty(ref this._dateDerniereSynchro, value); }
		}

		/// <summary>
		/// A plain text field of the person itself, copied both ways like Nom; it is not one of the
		/// label fields filled from linked objects.
		/// </summary>
		private string _libelle;
		public string Libelle
		{
			get { return this._libelle; }
			set { SetProperty(ref this._libelle, value); }
		}


        /// <summary>
        /// Initialise le ViewModel avec l'objet du domaine métier
        /// </summary>
        public override Task Init(dao.Personne dao)
        {
            // Appel du parent
            return base.Init(dao);
        }

        /// <summary>
        /// BindToView
        /// </summary>
        /// Bind les donées vers le ViewModel
        public override void BindToView()
        {
            // With no entity nothing is copied and every property keeps its previous value.
            if (Entity != null)
            {
                // Plain fields are copied as they are, so a null from Entity becomes a null
                // property, which CheckMandatory counts as empty.
                Code = Entity.Code;
                Nom = Entity.Nom;
                Prenom = Entity.Prenom;
                // The null-conditional read with a fallback of "" gives an empty label when the
                // linked object is absent. For example, a null Entity.Civilite gives
                // CiviliteLibelle = "", while Civilite still takes CiviliteId, so the identifier
                // can be set while the label is blank.
                CiviliteLibelle = Entity.Civilite?.Libelle ?? "";
                Civilite = Entity.CiviliteId;
                Email = Entity.Email;
                TelephonePortable = Entity.TelephonePortable;
                TelephoneBureau = Entity.TelephoneBureau;
                TelephoneDomicile = Entity.TelephoneDomicile;
                Utilisateur = Entity.Utilisateur;
                Ressource = Entity.Ressource;
                // Each remaining linked object is read the same way: its label comes from the
                // object and its identifier comes from the matching Id property of Entity.
                EtablissementLibelle = Entity.Etablissement?.Libelle ?? "";
                Etablissement = Entity.EtablissementId;
                MagasinDefautLibelle = Entity.MagasinDefaut?.Libelle ?? "";
                MagasinDefaut = Entity.MagasinDefautId;
                ServiceEquipePreferentielLibelle = Entity.ServiceEquipePreferentiel?.Libelle ?? "";
                ServiceEquipePreferentiel = Entity.ServiceEquipePreferentielId;
                ZoneAstreintePreferentielLibelle = Entity.ZoneAstreintePreferentiel?.Libelle ?? "";
                ZoneAstreintePreferentiel = Entity.ZoneAstreintePreferentielId;
                TauxHoraireLibelle = Entity.TauxHoraire?.Libelle ?? "";
                TauxHoraire = Entity.TauxHoraireId;
                ProfilLibelle = Entity.Profil?.Libelle ?? "";
                Profil = Entity.ProfilId;
                GroupeUtilisateurLibelle = Entity.GroupeUtilisateur?.Libelle ?? "";
                GroupeUtilisateur = Entity.GroupeUtilisateurId;
                ArticlePrestationLibelle = Entity.ArticlePrestation?.Libelle ?? "";
                ArticlePrestation = Entity.ArticlePrestationId;
                FonctionCode = Entity.FonctionCode;
                Adresse1 = Entity.Adresse1;
                Adresse2 = Entity.Adresse2;
                Adresse3 = Entity.Adresse3;
                CodePostal = Entity.CodePostal;
                Ville = Entity.Ville;
                // Latitude and Longitude are decimals copied as they are, so an entity with no
                // position shows 0, which a required check rejects.
                Latitude = Entity.Latitude;
                Longitude = Entity.Longitude;
                QualiteGeocodage = Entity.QualiteGeocodage;
                NbErreurMDP = Entity.NbErreurMDP;
                DateErreurMDP = Entity.DateErreurMDP;
                DateChangementMDP = Entity.DateChangementMDP;
                // All three dates are copied unchanged, including DateTime.MinValue, which a
                // required check rejects.
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        /// <summary>
        /// BindToEntity
        /// </summary>
        /// Bind les donées vers l'objet du domaine métier
        public override void BindToEntity()
        {
            // As in BindToView, a null Entity makes this a no-op, and the user's edits stay only
            // in the view model.
            if (Entity != null)
            {
                // Plain fields overwrite the entity's values as they stand, including null or
                // empty strings.
                Entity.Code = Code;
                Entity.Nom = Nom;
                Entity.Prenom = Prenom;
                // The linked object is rebuilt from the identifier held in Civilite through
                // DomainObjectFactory.GetObject. The label property plays no part, and CiviliteId
                // on Entity is not assigned directly here.
                Entity.Civilite = DomainObjectFactory.GetObject<dao.CodeLibelle>(Civilite);
                Entity.Email = Email;
                Entity.TelephonePortable = TelephonePortable;
                Entity.TelephoneBureau = TelephoneBureau;
                Entity.TelephoneDomicile = TelephoneDomicile;
                Entity.Utilisateur = Utilisateur;
                Entity.Ressource = Ressource;
                // Each identifier is fetched as its own domain type: Etablissement, Magasin,
                // ZoneAstreinte, TauxHoraire and Article, while civility, service/team, profile
                // and user group all use CodeLibelle.
                Entity.Etablissement = DomainObjectFactory.GetObject<dao.Etablissement>(Etablissement);
                Entity.MagasinDefaut = DomainObjectFactory.GetObject<Magasin>(MagasinDefaut);
                Entity.ServiceEquipePreferentiel = DomainObjectFactory.GetObject<dao.CodeLibelle>(ServiceEquipePreferentiel);
                Entity.ZoneAstreintePreferentiel = DomainObjectFactory.GetObject<ZoneAstreinte>(ZoneAstreintePreferentiel);
                Entity.TauxHoraire = DomainObjectFactory.GetObject<TauxHoraire>(TauxHoraire);
                Entity.Profil = DomainObjectFactory.GetObject<dao.CodeLibelle>(Profil);
                Entity.GroupeUtilisateur = DomainObjectFactory.GetObject<dao.CodeLibelle>(GroupeUtilisateur);
                Entity.ArticlePrestation = DomainObjectFactory.GetObject<dao.Article>(ArticlePrestation);
                Entity.FonctionCode = FonctionCode;
                Entity.Adresse1 = Adresse1;
                Entity.Adresse2 = Adresse2;
                Entity.Adresse3 = Adresse3;
                Entity.CodePostal = CodePostal;
                Entity.Ville = Ville;
                // The geocoding fields and the password counters are written back even though the
                // view only shows them, so Entity ends up with whatever values the properties
                // hold.
                Entity.Latitude = Latitude;
                Entity.Longitude = Longitude;
                Entity.QualiteGeocodage = QualiteGeocodage;
                Entity.NbErreurMDP = NbErreurMDP;
                Entity.DateErreurMDP = DateErreurMDP;
                Entity.DateChangementMDP = DateChangementMDP;
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        /// <summary>
        /// CheckMandatory
        /// </summary>
        /// Contrôle pour chaque élèment de la vue si le champs a été rempli si c'est demandé
        public bool CheckMandatory()
        {
            // Returns false at the first required field that is empty, without saying which field
            // it was. The order of the checks does not change the result, only how many are
            // evaluated. IsNullOrEmpty lets a string of spaces pass, so " " counts as filled.
            if (Personnalisation.Code.Required && string.IsNullOrEmpty(Code)) return false;
            if (Personnalisation.Nom.Required && string.IsNullOrEmpty(Nom)) return false;
            if (Personnalisation.Prenom.Required && string.IsNullOrEmpty(Prenom)) return false;
            // For linked fields the identifier is tested, not the label: Civilite = "X" with
            // CiviliteLibelle = "" passes.
            if (Personnalisation.Civilite.Required && string.IsNullOrEmpty(Civilite)) return false;
            if (Personnalisation.Email.Required && string.IsNullOrEmpty(Email)) return false;
            if (Personnalisation.TelephonePortable.Required && string.IsNullOrEmpty(TelephonePortable)) return false;
            if (Personnalisation.TelephoneBureau.Required && string.IsNullOrEmpty(TelephoneBureau)) return false;
            if (Personnalisation.TelephoneDomicile.Required && string.IsNullOrEmpty(TelephoneDomicile)) return false;
            if (Personnalisation.Etablissement.Required && string.IsNullOrEmpty(Etablissement)) return false;
            if (Personnalisation.MagasinDefaut.Required && string.IsNullOrEmpty(MagasinDefaut)) return false;
            if (Personnalisation.ServiceEquipePreferentiel.Required && string.IsNullOrEmpty(ServiceEquipePreferentiel)) return false;
            if (Personnalisation.ZoneAstreintePreferentiel.Required && string.IsNullOrEmpty(ZoneAstreintePreferentiel)) return false;
            if (Personnalisation.TauxHoraire.Required && string.IsNullOrEmpty(TauxHoraire)) return false;
            if (Personnalisation.Profil.Required && string.IsNullOrEmpty(Profil)) return false;
            if (Personnalisation.GroupeUtilisateur.Required && string.IsNullOrEmpty(GroupeUtilisateur)) return false;
            if (Personnalisation.ArticlePrestation.Required && string.IsNullOrEmpty(ArticlePrestation)) return false;
            if (Personnalisation.FonctionCode.Required && string.IsNullOrEmpty(FonctionCode)) return false;
            if (Personnalisation.Adresse1.Required && string.IsNullOrEmpty(Adresse1)) return false;
            if (Personnalisation.Adresse2.Required && string.IsNullOrEmpty(Adresse2)) return false;
            if (Personnalisation.Adresse3.Required && string.IsNullOrEmpty(Adresse3)) return false;
            if (Personnalisation.CodePostal.Required && string.IsNullOrEmpty(CodePostal)) return false;
            if (Personnalisation.Ville.Required && string.IsNullOrEmpty(Ville)) return false;
            // A value of exactly zero counts as not filled in; a negative latitude or longitude
            // is a valid coordinate and passes.
            if (Personnalisation.Latitude.Required && Latitude == decimal.Zero) return false;
            if (Personnalisation.Longitude.Required && Longitude == decimal.Zero) return false;
            // Integers must be strictly positive: QualiteGeocodage 0 fails, and 1 passes.
            if (Personnalisation.QualiteGeocodage.Required && QualiteGeocodage <= 0) return false;
            if (Personnalisation.NbErreurMDP.Required && NbErreurMDP <= 0) return false;
            // A date counts as filled only from year 1902 onward: 1901-12-31 fails, 1902-01-01
            // passes, and DateTime.MinValue (year 1) fails.
            if (Personnalisation.DateErreurMDP.Required && DateErreurMDP.Year <= 1901) return false;
            if (Personnalisation.DateChangementMDP.Required && DateChangementMDP.Year <= 1901) return false;
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901) return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;
            // Reached only when every field whose Required flag is set holds a value; fields
            // without the flag are never examined.
            return true;
        }
    }
}
