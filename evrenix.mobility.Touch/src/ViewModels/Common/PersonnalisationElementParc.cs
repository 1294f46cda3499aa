/*
 * Holds one PersonnalisationViewModel for each of the thirty-eight named fields of an
 * equipment-element form and fills them from a list of stored PersonnalisationModel entries. Load
 * first passes the list to the base. It then looks up, per property, the first entry whose
 * Property string equals that property's name. The match and the object's ReadOnly flag go into a
 * new view model, which replaces the field through the property's setter. Every field is handled
 * the same way and independently of the others, so a missing or duplicated entry affects only the
 * one property whose name it carries.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de element parc: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationElementParc : PersonnalisationObject
    {
        /// <summary>
        /// Every backing field starts with a parameterless instance, so each property is non-null
        /// from construction and stays so unless a setter is given null.
        /// </summary>
        private PersonnalisationViewModel _adresse = new PersonnalisationViewModel();
        private PersonnalisationViewModel _appellation = new PersonnalisationViewModel();
        private PersonnalisationViewModel _article = new PersonnalisationViewModel();
        private PersonnalisationViewModel _centreProfit = new PersonnalisationViewModel();
        private PersonnalisationViewModel _codeParc = new PersonnalisationViewModel();
        private PersonnalisationViewModel _contratMaintenance = new PersonnalisationViewModel();
        private PersonnalisationViewModel _criticite = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateFinContrat = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateFinDeService = new PersonnalisationViewModel();
        /// <summary>
        /// Sits between the date fields out of alphabetical order; that has no effect, because each
        /// field is tied to its property and lookup by name, not by position.
        /// </summary>
        private PersonnalisationViewModel _soumisAReglementation = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateFinGarantie = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateMiseEnService = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateTauxMarche = new PersonnalisationViewModel();
        private PersonnalisationViewModel _etatInventaire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _fabricant = new PersonnalisationViewModel();
        private PersonnalisationViewModel _filsCount = new PersonnalisationViewModel();
        private PersonnalisationViewModel _fournisseur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imagePath = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationDirecteAutorisee = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _niveau = new PersonnalisationViewModel();
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        private PersonnalisationViewModel _noteModele = new PersonnalisationViewModel();
        private PersonnalisationViewModel _numeroImmo = new PersonnalisationViewModel();
        private PersonnalisationViewModel _numeroOrdre = new PersonnalisationViewModel();
        private PersonnalisationViewModel _numeroSerie = new PersonnalisationViewModel();
        private PersonnalisationViewModel _ordonnancementFils = new PersonnalisationViewModel();
        private PersonnalisationViewModel _pere = new PersonnalisationViewModel();
        private PersonnalisationViewModel _personneResponsable = new PersonnalisationViewModel();
        private PersonnalisationViewModel _perspectiveFamille = new PersonnalisationViewModel();
        private PersonnalisationViewModel _perspectiveLocalisation = new PersonnalisationViewModel();
        private PersonnalisationViewModel _quantiteInstallee = new PersonnalisationViewModel();
        private PersonnalisationViewModel _refExterne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _referenceFabricant = new PersonnalisationViewModel();
        private PersonnalisationViewModel _sectionBudgetaireProposee = new PersonnalisationViewModel();
        private PersonnalisationViewModel _tauxMarche = new PersonnalisationViewModel();
        /// <summary>
        /// Last of the 38 backing fields; each pairs with exactly one property and one lookup in
        /// Load.
        /// </summary>
        private PersonnalisationViewModel _typeElementParc = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationElementParc()
        {
        }

        /// <summary>
        /// Like every property below, the setter routes through the inherited SetProperty rather
        /// than assigning the field, and Load relies on these setters to replace the instances.
        /// </summary>
        public PersonnalisationViewModel Adresse
        {
            get { return _adresse; }
            set { SetProperty(ref _adresse, value); }
        }

        public PersonnalisationViewModel Appellation
        {
            get { return _appellation; }
            set { SetProperty(ref _appellation, value); }
        }

        public PersonnalisationViewModel Article
        {
            get { return _article; }
            set { SetProperty(ref _article, value); }
        }

        public PersonnalisationViewModel CentreProfit
        {
            get { return _centreProfit; }
            set { SetProperty(ref _centreProfit, value); }
        }

        public PersonnalisationViewModel CodeParc
        {
            get { return _codeParc; }
            set { SetProperty(ref _codeParc, value); }
        }

        public PersonnalisationViewModel ContratMaintenance
        {
            get { return _contratMaintenance; }
            set { SetProperty(ref _contratMaintenance, value); }
        }

        public PersonnalisationViewModel Criticite
        {
            get { return _criticite; }
            set { SetProperty(ref _criticite, value); }
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel DateFinContrat
        {
            get { return _dateFinContrat; }
            set { SetProperty(ref _dateFinContrat, value); }
        }

        public PersonnalisationViewModel DateFinDeService
        {
            get { return _dateFinDeService; }
            set { SetProperty(ref _dateFinDeService, value); }
        }

        /// <summary>
        /// Declared among the date properties, but declaration order plays no part in binding or in
        /// Load, which names each property explicitly.
        /// </summary>
        public PersonnalisationViewModel SoumisAReglementation
        {
            get { return _soumisAReglementation; }
            set { SetProperty(ref _soumisAReglementation, value); }
        }

        public PersonnalisationViewModel DateFinGarantie
        {
            get { return _dateFinGarantie; }
            set { SetProperty(ref _dateFinGarantie, value); }
        }

        public PersonnalisationViewModel DateMiseEnService
        {
            get { return _dateMiseEnService; }
            set { SetProperty(ref _dateMiseEnService, value); }
        }

        public PersonnalisationViewModel DateTauxMarche
        {
            get { return _dateTauxMarche; }
            set { SetProperty(ref _dateTauxMarche, value); }
        }

        public PersonnalisationViewModel EtatInventaire
        {
            get { return _etatInventaire; }
            set { SetProperty(ref _etatInventaire, value); }
        }

        public PersonnalisationViewModel Fabricant
        {
            get { return _fabricant; }
            set { SetProperty(ref _fabricant, value); }
        }

        public PersonnalisationViewModel FilsCount
        {
            get { return _filsCount; }
            set { SetProperty(ref _filsCount, value); }
        }

        public PersonnalisationViewModel Fournisseur
        {
            get { return _fournisseur; }
            set { SetProperty(ref _fournisseur, value); }
        }

        public PersonnalisationViewModel ImagePath
        {
            get { return _imagePath; }
            set { SetProperty(ref _imagePath, value); }
        }

        public PersonnalisationViewModel ImputationDirecteAutorisee
        {
            get { return _imputationDirecteAutorisee; }
            set { SetProperty(ref _imputationDirecteAutorisee, value); }
        }

        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel Niveau
        {
            get { return _niveau; }
            set { SetProperty(ref _niveau, value); }
        }

        public PersonnalisationViewModel Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        public PersonnalisationViewModel NoteModele
        {
            get { return _noteModele; }
            set { SetProperty(ref _noteModele, value); }
        }

        public PersonnalisationViewModel NumeroImmo
        {
            get { return _numeroImmo; }
            set { SetProperty(ref _numeroImmo, value); }
        }

        public PersonnalisationViewModel NumeroOrdre
        {
            get { return _numeroOrdre; }
            set { SetProperty(ref _numeroOrdre, value); }
        }

        public PersonnalisationViewModel NumeroSerie
        {
            get { return _numeroSerie; }
            set { SetProperty(ref _numeroSerie, value); }
        }

        public PersonnalisationViewModel OrdonnancementFils
        {
            get { return _ordonnancementFils; }
            set { SetProperty(ref _ordonnancementFils, value); }
        }

        public PersonnalisationViewModel Pere
        {
            get { return _pere; }
            set { SetProperty(ref _pere, value); }
        }

        public PersonnalisationViewModel PersonneResponsable
        {
            get { return _personneResponsable; }
            set { SetProperty(ref _personneResponsable, value); }
        }

        public PersonnalisationViewModel PerspectiveFamille
        {
            get { return _perspectiveFamille; }
            set { SetProperty(ref _perspectiveFamille, value); }
        }

        public PersonnalisationViewModel PerspectiveLocalisation
        {
            get { return _perspectiveLocalisation; }
            set { SetProperty(ref _perspectiveLocalisation, value); }
        }

        public PersonnalisationViewModel QuantiteInstallee
        {
            get { return _quantiteInstallee; }
            set { SetProperty(ref _quantiteInstallee, value); }
        }

        public PersonnalisationViewModel RefExterne
        {
            get { return _refExterne; }
            set { SetProperty(ref _refExterne, value); }
        }

        public PersonnalisationViewModel ReferenceFabricant
        {
            get { return _referenceFabricant; }
            set { SetProperty(ref _referenceFabricant, value); }
        }

        public PersonnalisationViewModel SectionBudgetaireProposee
        {
            get { return _sectionBudgetaireProposee; }
            set { SetProperty(ref _sectionBudgetaireProposee, value); }
        }

        public PersonnalisationViewModel TauxMarche
        {
            get { return _tauxMarche; }
            set { SetProperty(ref _tauxMarche, value); }
        }

        /// <summary>
        /// A view model assigned here from outside lasts only until the next Load, which builds a
        /// new one from persos.
        /// </summary>
        public PersonnalisationViewModel TypeElementParc
        {
            get { return _typeElementParc; }
            set { SetProperty(ref _typeElementParc, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Called before any lookup so that every ReadOnly read below sees the value left after
            // the base has handled persos.
            base.Load(persos);
            // Reused and overwritten by each of the 38 lookups; persos must not be null, since
            // Enumerable.FirstOrDefault throws ArgumentNullException on a null source.
            PersonnalisationModel pModel;

            // With persos holding "adresse", "Adresse" (entry A) and "Adresse" (entry B), the
            // lowercase one fails the case-sensitive ==. Entry A matches and the scan stops there,
            // so entry B is never used.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Adresse));
            // A new instance is created on each Load, so a reference kept to the previous Adresse
            // object is not updated by a reload.
            Adresse = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Appellation));
            // The same ReadOnly value goes to all 38 constructors, so any per-field difference in
            // the result can come only from the entry passed alongside it.
            Appellation = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Article));
            Article = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CentreProfit));
            CentreProfit = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CodeParc));
            CodeParc = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ContratMaintenance));
            ContratMaintenance = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Criticite));
            Criticite = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // This key also appears in other personnalisation classes; each class looks it up on
            // its own in whatever list its Load is given.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateFinContrat));
            DateFinContrat = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // DateFinContrat, DateFinDeService and DateFinGarantie are separate keys; no value is
            // shared or derived between them here.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateFinDeService));
            DateFinDeService = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Looked up in its own slot between the dates; swapping the order of any two lookups
            // would give the same result, as none reads another's outcome.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(SoumisAReglementation));
            SoumisAReglementation = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateFinGarantie));
            DateFinGarantie = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateMiseEnService));
            DateMiseEnService = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateTauxMarche));
            DateTauxMarche = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(EtatInventaire));
            EtatInventaire = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Fabricant));
            Fabricant = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(FilsCount));
            FilsCount = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Fournisseur));
            Fournisseur = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ImagePath));
            ImagePath = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // nameof yields exactly "ImputationDirecteAutorisee", so the stored entry must carry
            // that full spelling and casing to be picked up.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(ImputationDirecteAutorisee));
            ImputationDirecteAutorisee = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Niveau));
            Niveau = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Note));
            Note = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // NoteModele and Note use distinct keys; because == compares whole strings, an entry
            // named "Note" never satisfies this match and "NoteModele" never satisfies the
            // previous one.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(NoteModele));
            NoteModele = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(NumeroImmo));
            NumeroImmo = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(NumeroOrdre));
            NumeroOrdre = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // NumeroImmo, NumeroOrdre and NumeroSerie share a prefix but not a key; an entry named
            // just "Numero" matches none of them and is ignored.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(NumeroSerie));
            NumeroSerie = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(OrdonnancementFils));
            OrdonnancementFils = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Pere));
            Pere = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(PersonneResponsable));
            PersonneResponsable = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(PerspectiveFamille));
            PerspectiveFamille = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(PerspectiveLocalisation));
            // When no entry named PerspectiveLocalisation exists, FirstOrDefault yields the
            // default and the constructor receives it as is, together with ReadOnly.
            PerspectiveLocalisation = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(QuantiteInstallee));
            QuantiteInstallee = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(RefExterne));
            RefExterne = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ReferenceFabricant));
            // An entry named "ReferenceExterne" would match neither RefExterne nor
            // ReferenceFabricant; only the exact property names are looked up.
            ReferenceFabricant = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SectionBudgetaireProposee));
            SectionBudgetaireProposee = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TauxMarche));
            // Each FirstOrDefault rescans persos from its start, so with 38 fields and 200 entries
            // Load makes up to 7,600 comparisons.
            TauxMarche = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TypeElementParc));
            // Last lookup. A new property needs a field, a property and a matching pair of lines
            // here; without the pair it keeps its initializer instance whatever persos holds.
            TypeElementParc = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
