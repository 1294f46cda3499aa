/*
 * Keeps an ElementParc entity as a set of bindable properties, each setter going through
 * SetProperty. BindToView copies the entity into these properties, splitting each referenced
 * object into an id string and a display label. BindToEntity copies the properties back,
 * rebuilding each referenced object from its id through DomainObjectFactory and leaving the labels
 * behind. Both bind methods do nothing while Entity is null, so the entity must be in place before
 * either is called. CheckMandatory then tests the edited values against the per-field Required
 * flags held in Personnalisation.
 */
using System;

using System.Threading.Tasks;















using AsyncAwaitBestPractices.MVVM;









using evrenix.mobility.Touch.Services;



using evrenix.mobility.Touch.ViewModels.Common;



using dao;









using Xamarin.Forms;



namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// Most reference fields come in pairs: a string id that goes to the entity and back, and a
    /// Libelle label that only flows from entity to view model. Plain scalars, dates and flags are
    /// copied both ways unchanged.
    /// </summary>
    public class ElementParcViewModel : evrenix.mobility.Touch.ViewModels.Common.EntityViewModel<ElementParc>
    {
        private string _appellation;
		/// <summary>
		/// Désignation ou marque de l'Element de Parc
		/// </summary>
		public string Appellation
		{
			get{ return _appellation; }
			set{ SetProperty(ref _appellation, value); }
		}
		
        private string _note;
		public string Note
		{
			get{ return _note; }
			set{ SetProperty(ref _note, value); }
		}
		
        private string _noteModele;
		public string NoteModele
		{
			get{ return _noteModele; }
			set{ SetProperty(ref _noteModele, value); }
		}
		
        /// <summary>
        /// Display-only label: BindToView fills it from the referenced object's Libelle, or with an
        /// empty string when that object is null. BindToEntity never copies it back, so edits to it
        /// are lost.
        /// </summary>
        private string _typeElementParcLibelle;
		/// <summary>
		/// Permet entre autres de différencier les tiers bien des composants ou des immeubles
		/// </summary>
		public string TypeElementParcLibelle
		{
			get{ return _typeElementParcLibelle; }
			set{ SetProperty(ref _typeElementParcLibelle, value); }
		}
		
        /// <summary>
        /// Id of the referenced type, kept apart from its label. BindToEntity turns it back into a
        /// dao.CodeLibelle through DomainObjectFactory, and CheckMandatory tests this id rather
        /// than the label.
        /// </summary>
        private string _typeElementParc;
		/// <summary>
		/// Permet entre autres de différencier les tiers bien des composants ou des immeubles
		/// </summary>
		public string TypeElementParc
		{
			get{ return _typeElementParc; }
			set{ SetProperty(ref _typeElementParc, value); }
		}
		
        /// <summary>
        /// Starts as a fresh instance so CheckMandatory can read its Required flags before anything
        /// assigns it. Neither bind method reads or writes it, so it keeps its value across entity
        /// round trips.
        /// </summary>
        private PersonnalisationElementParc _personnalisation = new PersonnalisationElementParc();
        
		/// <summary>
		/// Personnalisation des Element de Parc
		/// </summary>
		 public PersonnalisationElementParc Personnalisation
		{
			get{ return _personnalisation; }
			set{ SetProperty(ref _personnalisation, value); }
		}
		
        private bool _techPreferentiel;
		/// <summary>
		/// Correspond à la technicité dans le cadre du paramètre GMAO_GPA_PRETECH
		/// </summary>
		public bool TechPreferentiel
		{
			get{ return _techPreferentiel; }
			set{ SetProperty(ref _techPreferentiel, value); }
		}
		
        private string _articleLibelle;
		public string ArticleLibelle
		{
			get{ return _articleLibelle; }
			set{ SetProperty(ref _articleLibelle, value); }
		}
		
        private string _article;
		public string Article
		{
			get{ return _article; }
			set{ SetProperty(ref _article, value); }
		}
		
        private bool _surTechPreferentiel;
		/// <summary>
		/// Correspond à la "sur-technicité" dans le cadre du paramètre GMAO_GPA_ST
		/// </summary>
		public bool SurTechPreferentiel
		{
			get{ return _surTechPreferentiel; }
			set{ SetProperty(ref _surTechPreferentiel, value); }
		}
		
        private string _codeParc;
		public string CodeParc
		{
			get{ return _codeParc; }
			set{ SetProperty(ref _codeParc, value); }
		}
		
        private string _adresseLibelle;
		public string AdresseLibelle
		{
			get{ return _adresseLibelle; }
			set{ SetProperty(ref _adresseLibelle, value); }
		}
		
        private string _adresse;
		public string Adresse
		{
			get{ return _adresse; }
			set{ SetProperty(ref _adresse, value); }
		}
		
        /// <summary>
        /// When Personnalisation marks it required, CheckMandatory treats zero or any negative
        /// value as missing. For example, Niveau = 0 fails and Niveau = 1 passes.
        /// </summary>
        private int _niveau;
		public int Niveau
		{
			get{ return _niveau; }
			set{ SetProperty(ref _niveau, value); }
		}
		
        private string _ordonnancementFilsLibelle;
		public string OrdonnancementFilsLibelle
		{
			get{ return _ordonnancementFilsLibelle; }
			set{ SetProperty(ref _ordonnancementFilsLibelle, value); }
		}
		
        private string _ordonnancementFils;
		public string OrdonnancementFils
		{
			get{ return _ordonnancementFils; }
			set{ SetProperty(ref _ordonnancementFils, value); }
		}
		
        private string _criticiteLibelle;
		public string CriticiteLibelle
		{
			get{ return _criticiteLibelle; }
			set{ SetProperty(ref _criticiteLibelle, value); }
		}
		
        private string _criticite;
		public string Criticite
		{
			get{ return _criticite; }
			set{ SetProperty(ref _criticite, value); }
		}
		
        private string _etatInventaireLibelle;
		public string EtatInventaireLibelle
		{
			get{ return _etatInventaireLibelle; }
			set{ SetProperty(ref _etatInventaireLibelle, value); }
		}
		
        private string _etatInventaire;
		public string EtatInventaire
		{
			get{ return _etatInventaire; }
			set{ SetProperty(ref _etatInventaire, value); }
		}
		
        private string _centreProfitLibelle;
		public string CentreProfitLibelle
		{
			get{ return _centreProfitLibelle; }
			set{ SetProperty(ref _centreProfitLibelle, value); }
		}
		
        private string _centreProfit;
		public string CentreProfit
		{
			get{ return _centreProfit; }
			set{ SetProperty(ref _centreProfit, value); }
		}
		
        private string _contratMaintenanceLibelle;
		public string ContratMaintenanceLibelle
		{
			get{ return _contratMaintenanceLibelle; }
			set{ SetProperty(ref _contratMaintenanceLibelle, value); }
		}
		
        private string _contratMaintenance;
		public string ContratMaintenance
		{
			get{ return _contratMaintenance; }
			set{ SetProperty(ref _contratMaintenance, value); }
		}
		
        private string _personneResponsableLibelle;
		public string PersonneResponsableLibelle
		{
			get{ return _personneResponsableLibelle; }
			set{ SetProperty(ref _personneResponsableLibelle, value); }
		}
		
        private string _personneResponsable;
		public string PersonneResponsable
		{
			get{ return _personneResponsable; }
			set{ SetProperty(ref _personneResponsable, value); }
		}
		
        private string _sectionBudgetaireProposeeLibelle;
		public string SectionBudgetaireProposeeLibelle
		{
			get{ return _sectionBudgetaireProposeeLibelle; }
			set{ SetProperty(ref _sectionBudgetaireProposeeLibelle, value); }
		}
		
        private string _sectionBudgetaireProposee;
		public string SectionBudgetaireProposee
		{
			get{ return _sectionBudgetaireProposee; }
			set{ SetProperty(ref _sectionBudgetaireProposee, value); }
		}
		
        /// <summary>
        /// A required market rate must be strictly positive: 0 fails the mandatory check, while
        /// 0.01 passes.
        /// </summary>
        private decimal _tauxMarche;
		public decimal TauxMarche
		{
			get{ return _tauxMarche; }
			set{ SetProperty(ref _tauxMarche, value); }
		}
		
        /// <summary>
        /// CheckMandatory counts a date as filled only when its year is after 1901. The default
        /// DateTime, year 1, therefore reads as empty, and so does 1901-12-31, while 1902-01-01
        /// passes. The same rule applies to every other DateTime field.
        /// </summary>
        private DateTime _dateTauxMarche;
		public DateTime DateTauxMarche
		{
			get{ return _dateTauxMarche; }
			set{ SetProperty(ref _dateTauxMarche, value); }
		}
		
        private string _pereLibelle;
		public string PereLibelle
		{
			get{ return _pereLibelle; }
			set{ SetProperty(ref _pereLibelle, value); }
		}
		
        /// <summary>
        /// Id of the parent element. BindToEntity resolves it as another ElementParc, not as a
        /// CodeLibelle like the coded fields.
        /// </summary>
        private string _pere;
		public string Pere
		{
			get{ return _pere; }
			set{ SetProperty(ref _pere, value); }
		}
		
        /// <summary>
        /// Decimal, like TauxMarche: when required, a value of 0 or below fails, while a fraction
        /// such as 0.5 passes.
        /// </summary>
        private decimal _quantiteInstallee;
		public decimal QuantiteInstallee
		{
			get{ return _quantiteInstallee; }
			set{ SetProperty(ref _quantiteInstallee, value); }
		}
		
        /// <summary>
        /// Copied both ways like any scalar rather than derived from children here. When required,
        /// CheckMandatory needs at least 1.
        /// </summary>
        private int _filsCount;
		/// <summary>
		/// Nombre de sous-ensembles ou composants directement rattachés à cet élément
		/// </summary>
		public int FilsCount
		{
			get{ return _filsCount; }
			set{ SetProperty(ref _filsCount, value); }
		}
		
        private bool _avecImage;
		/// <summary>
		/// Indique s'il y a au moins une image associée à l'élément de parc. On renseigne la zone pour les requêtes futures
		/// </summary>
		public bool AvecImage
		{
			get{ return _avecImage; }
			set{ SetProperty(ref _avecImage, value); }
		}
		
        private DateTime _dateFinContrat;
		public DateTime DateFinContrat
		{
			get{ return _dateFinContrat; }
			set{ SetProperty(ref _dateFinContrat, value); }
		}
		
        private DateTime _dateFinGarantie;
		public DateTime DateFinGarantie
		{
			get{ return _dateFinGarantie; }
			set{ SetProperty(ref _dateFinGarantie, value); }
		}
		
        private DateTime _dateMiseEnService;
		public DateTime DateMiseEnService
		{
			get{ return _dateMiseEnService; }
			set{ SetProperty(ref _dateMiseEnService, value); }
		}
		
        private DateTime _dateFinDeService;
		public DateTime DateFinDeService
		{
			get{ return _dateFinDeService; }
			set{ SetProperty(ref _dateFinDeService, value); }
		}
		
        private int _numeroOrdre;
		/// <summary>
		/// Correspond au numéro d'ordre du bien dans la collectivité (entité)
		/// </summary>
		public int NumeroOrdre
		{
			get{ return _numeroOrdre; }
			set{ SetProperty(ref _numeroOrdre, value); }
		}
		
        private string _numeroSerie;
		public string NumeroSerie
		{
			get{ return _numeroSerie; }
			set{ SetProperty(ref _numeroSerie, value); }
		}
		
        private string _numeroImmo;
		public string NumeroImmo
		{
			get{ return _numeroImmo; }
			set{ SetProperty(ref _numeroImmo, value); }
		}
		
        private string _refExterne;
		public string RefExterne
		{
			get{ return _refExterne; }
			set{ SetProperty(ref _refExterne, value); }
		}
		
        private string _referenceFabricant;
		public string ReferenceFabricant
		{
			get{ return _referenceFabricant; }
			set{ SetProperty(ref _referenceFabricant, value); }
		}
		
        private string _fabricantLibelle;
		public string FabricantLibelle
		{
			get{ return _fabricantLibelle; }
			set{ SetProperty(ref _fabricantLibelle, value); }
		}
		
        private string _fabricant;
		public string Fabricant
		{
			get{ return _fabricant; }
			set{ SetProperty(ref _fabricant, value); }
		}
		
        private string _fournisseurLibelle;
		public string FournisseurLibelle
		{
			get{ return _fournisseurLibelle; }
			set{ SetProperty(ref _fournisseurLibelle, value); }
		}
		
        private string _fournisseur;
		public string Fournisseur
		{
			get{ return _fournisseur; }
			set{ SetProperty(ref _fournisseur, value); }
		}
		
        /// <summary>
        /// Both bind methods assign the array reference, so the view model and the entity share one
        /// array after binding. CheckMandatory never checks this field; only ImagePath can be made
        /// mandatory.
        /// </summary>
        private byte[] _image;
		public byte[] Image
		{
			get{ return _image; }
			set{ SetProperty(ref _image, value); }
		}
		
        private string _imagePath;
		public string ImagePath
		{
			get{ return _imagePath; }
			set{ SetProperty(ref _imagePath, value); }
		}
		
        private string _perspectiveLocalisationLibelle;
		public string PerspectiveLocalisationLibelle
		{
			get{ return _perspectiveLocalisationLibelle; }
			set{ SetProperty(ref _perspectiveLocalisationLibelle, value); }
		}
		
        private string _perspectiveLocalisation;
		public string PerspectiveLocalisation
		{
			get{ return _perspectiveLocalisation; }
			set{ SetProperty(ref _perspectiveLocalisation, value); }
		}
		
        private string _perspectiveFamilleLibelle;
		public string PerspectiveFamilleLibelle
		{
			get{ return _perspectiveFamilleLibelle; }
			set{ SetProperty(ref _perspectiveFamilleLibelle, value); }
		}
		
        private string _perspectiveFamille;
		public string PerspectiveFamille
		{
			get{ return _perspectiveFamille; }
			set{ SetProperty(ref _perspectiveFamille, value); }
		}
		
        /// <summary>
        /// These flag fields are copied both ways and have no mandatory check, since a bool has no
        /// empty state.
        /// </summary>
        private bool _interdireSaisieDI;
		public bool InterdireSaisieDI
		{
			get{ return _interdireSaisieDI; }
			set{ SetProperty(ref _interdireSaisieDI, value); }
		}
		
        private bool _interdireSaisieITV;
		public bool InterdireSaisieITV
		{
			get{ return _interdireSaisieITV; }
			set{ SetProperty(ref _interdireSaisieITV, value); }
		}
		
        private bool _soumisAReglementation;
		public bool SoumisAReglementation
		{
			get{ return _soumisAReglementation; }
			set{ SetProperty(ref _soumisAReglementation, value); }
		}
		
        /// <summary>
        /// Stored as an int, not a bool. When required, CheckMandatory accepts only values above 0.
        /// </summary>
        private int _imputationDirecteAutorisee;
		public int ImputationDirecteAutorisee
		{
			get{ return _imputationDirecteAutorisee; }
			set{ SetProperty(ref _imputationDirecteAutorisee, value); }
		}
		
        private DateTime _dateDerniereSynchro;
		public DateTime DateDerniereSynchro
		{
			get{ return _dateDerniereSynchro; }
			set{ SetProperty(ref _dateDerniereSynchro, value); }
		}
		
        private string _libelle;
		public string Libelle
		{
			get{ return _libelle; }
			set{ SetProperty(ref _libelle, value); }
		}
		
        /// <summary>
        /// Adds nothing to the base initialisation; the dao is passed through unchanged and the
        /// base Task is returned as is.
        /// </summary>
        public override Task Init(ElementParc dao)
        {
			
			
            return base.Init( dao );
        }

        /// <summary>
        /// Pulls every value from Entity. For each reference it reads both the navigation object,
        /// for its Libelle, and the separate Id property, so the id survives even when the object
        /// is null. For example, with Criticite null and CriticiteId set, CriticiteLibelle becomes
        /// "" while Criticite still receives the id.
        /// </summary>
        public override void BindToView()
        {
            if ( Entity != null)
            {
			Appellation = Entity.Appellation;
			Note = Entity.Note;
			NoteModele = Entity.NoteModele;
			// The ?. and ?? "" pair guarantees the label is never null: a missing reference gives
			// an empty label instead of an exception.
			TypeElementParcLibelle = Entity.TypeElementParc?.Libelle ?? "";
			TypeElementParc = Entity.TypeElementParcId;
			TechPreferentiel = Entity.TechPreferentiel;
			ArticleLibelle = Entity.Article?.Libelle ?? "";
			this.Article = Entity.ArticleId;
			SurTechPreferentiel = Entity.SurTechPreferentiel;
			CodeParc = Entity.CodeParc;
			AdresseLibelle = Entity.Adresse?.Libelle ?? "";
			Adresse = Entity.AdresseId;
			Niveau = Entity.Niveau;
			OrdonnancementFilsLibelle = Entity.OrdonnancementFils?.Libelle ?? "";
			OrdonnancementFils = Entity.OrdonnancementFilsId;
			CriticiteLibelle = Entity.Criticite?.Libelle ?? "";
			Criticite = Entity.CriticiteId;
			EtatInventaireLibelle = Entity.EtatInventaire?.Libelle ?? "";
			EtatInventaire = Entity.EtatInventaireId;
			CentreProfitLibelle = Entity.CentreProfit?.Libelle ?? "";
			CentreProfit = Entity.CentreProfitId;
			ContratMaintenanceLibelle = Entity.ContratMaintenance?.Libelle ?? "";
			ContratMaintenance = Entity.ContratMaintenanceId;
			PersonneResponsableLibelle = Entity.PersonneResponsable?.Libelle ?? "";
			PersonneResponsable = Entity.PersonneResponsableId;
			SectionBudgetaireProposeeLibelle = Entity.SectionBudgetaireProposee?.Libelle ?? "";
			SectionBudgetaireProposee = Entity.SectionBudgetaireProposeeId;
			TauxMarche = Entity.TauxMarche;
			DateTauxMarche = Entity.DateTauxMarche;
			PereLibelle = Entity.Pere?.Libelle ?? "";
			Pere = Entity.PereId;
			QuantiteInstallee = Entity.QuantiteInstallee;
			FilsCount = Entity.FilsCount;
			AvecImage = Entity.AvecImage;
			DateFinContrat = Entity.DateFinContrat;
			DateFinGarantie = Entity.DateFinGarantie;
			DateMiseEnService = Entity.DateMiseEnService;
			DateFinDeService = Entity.DateFinDeService;
			NumeroOrdre = Entity.NumeroOrdre;
			NumeroSerie = Entity.NumeroSerie;
			NumeroImmo = Entity.NumeroImmo;
			RefExterne = Entity.RefExterne;
			ReferenceFabricant = Entity.ReferenceFabricant;
			FabricantLibelle = Entity.Fabricant?.Libelle ?? "";
			Fabricant = Entity.FabricantId;
			FournisseurLibelle = Entity.Fournisseur?.Libelle ?? "";
			Fournisseur = Entity.FournisseurId;
			// Image and ImagePath are copied as they stand. No loading or resizing happens here.
			Image = Entity.Image;
			ImagePath = Entity.ImagePath;
			PerspectiveLocalisationLibelle = Entity.PerspectiveLocalisation?.Libelle ?? "";
			PerspectiveLocalisation = Entity.PerspectiveLocalisationId;
			PerspectiveFamilleLibelle = Entity.PerspectiveFamille?.Libelle ?? "";
			PerspectiveFamille = Entity.PerspectiveFamilleId;
			InterdireSaisieDI = Entity.InterdireSaisieDI;
			InterdireSaisieITV = Entity.InterdireSaisieITV;
			SoumisAReglementation = Entity.SoumisAReglementation;
			ImputationDirecteAutorisee = Entity.ImputationDirecteAutorisee;
			DateDerniereSynchro = Entity.DateDerniereSynchro;
			Libelle = Entity.Libelle;
			
			}
        }

        /// <summary>
        /// Mirror of BindToView for the editable values. Scalars are written directly, and each
        /// reference is replaced by whatever DomainObjectFactory.GetObject returns for the stored
        /// id. The id properties on Entity are not set here, and labels, FilsCount's source and
        /// Personnalisation are left untouched apart from the assignments shown.
        /// </summary>
        public override void BindToEntity()
        {
            if ( Entity != null)
            {
			Entity.Appellation = Appellation;
			Entity.Note = Note;
			Entity.NoteModele = NoteModele;
			// The type argument decides which kind of object is requested. Four coded fields use
			// dao.CodeLibelle, and Adresse, CentreProfit, Fabricant and Fournisseur use
			// dao.Etablissement.
			Entity.TypeElementParc = DomainObjectFactory.GetObject<dao.CodeLibelle>( TypeElementParc ); 
			Entity.TechPreferentiel = TechPreferentiel;
			Entity.Article = DomainObjectFactory.GetObject<dao.Article>( this.Article ); 
			Entity.SurTechPreferentiel = SurTechPreferentiel;
			Entity.CodeParc = CodeParc;
			Entity.Adresse = DomainObjectFactory.GetObject<dao.Etablissement>( Adresse ); 
			Entity.Niveau = Niveau;
			Entity.OrdonnancementFils = DomainObjectFactory.GetObject<dao.CodeLibelle>( OrdonnancementFils ); 
			Entity.Criticite = DomainObjectFactory.GetObject<dao.CodeLibelle>( Criticite ); 
			Entity.EtatInventaire = DomainObjectFactory.GetObject<dao.CodeLibelle>( EtatInventaire ); 
			Entity.CentreProfit = DomainObjectFactory.GetObject<dao.Etablissement>( CentreProfit ); 
			Entity.ContratMaintenance = DomainObjectFactory.GetObject<Contrat>( ContratMaintenance ); 
			Entity.PersonneResponsable = DomainObjectFactory.GetObject<dao.Personne>( PersonneResponsable ); 
			Entity.SectionBudgetaireProposee = DomainObjectFactory.GetObject<dao.SectionBudgetaire>( SectionBudgetaireProposee ); 
			Entity.TauxMarche = TauxMarche;
			Entity.DateTauxMarche = DateTauxMarche;
			// The parent is looked up as an ElementParc from the Pere id, so an element can point
			// to another element of the same type.
			Entity.Pere = DomainObjectFactory.GetObject<ElementParc>( Pere ); 
			Entity.QuantiteInstallee = QuantiteInstallee;
			Entity.FilsCount = FilsCount;
			Entity.AvecImage = AvecImage;
			Entity.DateFinContrat = DateFinContrat;
			Entity.DateFinGarantie = DateFinGarantie;
			Entity.DateMiseEnService = DateMiseEnService;
			Entity.DateFinDeService = DateFinDeService;
			Entity.NumeroOrdre = NumeroOrdre;
			Entity.NumeroSerie = NumeroSerie;
			Entity.NumeroImmo = NumeroImmo;
			Entity.RefExterne = RefExterne;
			Entity.ReferenceFabricant = ReferenceFabricant;
			Entity.Fabricant = DomainObjectFactory.GetObject<dao.Etablissement>( Fabricant ); 
			Entity.Fournisseur = DomainObjectFactory.GetObject<dao.Etablissement>( Fournisseur ); 
			Entity.Image = Image;
			Entity.ImagePath = ImagePath;
			// Both perspective fields resolve to ElementPerspective objects from their own
			// separate ids.
			Entity.PerspectiveLocalisation = DomainObjectFactory.GetObject<ElementPerspective>( PerspectiveLocalisation ); 
			Entity.PerspectiveFamille = DomainObjectFactory.GetObject<ElementPerspective>( PerspectiveFamille ); 
			Entity.InterdireSaisieDI = InterdireSaisieDI;
			Entity.InterdireSaisieITV = InterdireSaisieITV;
			Entity.SoumisAReglementation = SoumisAReglementation;
			Entity.ImputationDirecteAutorisee = ImputationDirecteAutorisee;
			Entity.DateDerniereSynchro = DateDerniereSynchro;
			Entity.Libelle = Libelle;			
			}
        }
        
        /// <summary>
        /// Returns false as soon as one field marked Required in Personnalisation is empty, and
        /// true when none is. It does not report which field failed. Strings must be non-null and
        /// non-empty, and ints and decimals must be above 0. Dates need a year after 1901. Flag
        /// fields and Image are never checked, and labels are not checked either, only ids. Every
        /// Personnalisation member that is read must be non-null, or a NullReferenceException is
        /// thrown.
        /// </summary>
        public bool CheckMandatory()
		{
		// Checks run in declaration order, and the first failing one ends the method. Example: if
		// NumeroSerie is required and null, the result is false, whatever the fields checked after
		// it hold.
		if (Personnalisation.Appellation.Required && string.IsNullOrEmpty(Appellation)) return false;		if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note)) return false;else if (Personnalisation.NoteModele.Required && string.IsNullOrEmpty(NoteModele)) return false;else if (Personnalisation.TypeElementParc.Required && string.IsNullOrEmpty(TypeElementParc)) return false;else if (Personnalisation.Article.Required && string.IsNullOrEmpty(this.Article)) return false;else if (Personnalisation.CodeParc.Required && string.IsNullOrEmpty(CodeParc)) return false;else if (Personnalisation.Adresse.Required && string.IsNullOrEmpty(Adresse)) return false;else if (Personnalisation.Niveau.Required && !(Niveau>0)) return false;else if (Personnalisation.OrdonnancementFils.Required && string.IsNullOrEmpty(OrdonnancementFils)) return false;else if (Personnalisation.Criticite.Required && string.IsNullOrEmpty(Criticite)) return false;else if (Personnalisation.EtatInventaire.Required && string.IsNullOrEmpty(EtatInventaire)) return false;else if (Personnalisation.CentreProfit.Required && string.IsNullOrEmpty(CentreProfit)) return false;else if (Personnalisation.ContratMaintenance.Required && string.IsNullOrEmpty(ContratMaintenance)) return false;else if (Personnalisation.PersonneResponsable.Required && string.IsNullOrEmpty(PersonneResponsable)) return false;else if (Personnalisation.SectionBudgetaireProposee.Required && string.IsNullOrEmpty(SectionBudgetaireProposee)) return false;else if (Personnalisation.TauxMarche.Required && TauxMarche<=0) return false;else if (Personnalisation.DateTauxMarche.Required && !(DateTauxMarche.Year>1901)) return false;else if (Personnalisation.Pere.Required && string.IsNullOrEmpty(Pere)) return false;else if (Personnalisation.QuantiteInstallee.Required && QuantiteInstallee<=0) return false;else if (Personnalisation.FilsCount.Required && !(FilsCount>0)) return false;else if (Personnalisation.DateFinContrat.Required && !(DateFinContrat.Year>1901)) return false;else if (Personnalisation.DateFinGarantie.Required && !(DateFinGarantie.Year>1901)) return false;else if (Personnalisation.DateMiseEnService.Required && !(DateMiseEnService.Year>1901)) return false;else if (Personnalisation.DateFinDeService.Required && !(DateFinDeService.Year>1901)) return false;else if (Personnalisation.NumeroOrdre.Required && !(NumeroOrdre>0)) return false;else if (Personnalisation.NumeroSerie.Required && string.IsNullOrEmpty(NumeroSerie)) return false;else if (Personnalisation.NumeroImmo.Required && string.IsNullOrEmpty(NumeroImmo)) return false;else if (Personnalisation.RefExterne.Required && string.IsNullOrEmpty(RefExterne)) return false;else if (Personnalisation.ReferenceFabricant.Required && string.IsNullOrEmpty(ReferenceFabricant)) return false;else if (Personnalisation.Fabricant.Required && string.IsNullOrEmpty(Fabricant)) return false;else if (Personnalisation.Fournisseur.Required && string.IsNullOrEmpty(Fournisseur)) return false;else if (Personnalisation.ImagePath.Required && string.IsNullOrEmpty(ImagePath)) return false;else if (Personnalisation.PerspectiveLocalisation.Required && string.IsNullOrEmpty(PerspectiveLocalisation)) return false;else if (Personnalisation.PerspectiveFamille.Required && string.IsNullOrEmpty(PerspectiveFamille)) return false;else if (Personnalisation.ImputationDirecteAutorisee.Required && !(ImputationDirecteAutorisee>0)) return false;else if (Personnalisation.DateDerniereSynchro.Required && !(DateDerniereSynchro.Year>1901)) return false;else if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;return true;
		}	}
}
