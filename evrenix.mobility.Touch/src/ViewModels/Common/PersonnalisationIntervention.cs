/*
 * Holds one PersonnalisationViewModel for each of 21 named fields and rebuilds them from a list of
 * PersonnalisationModel entries. Each backing field begins as a parameterless instance, so the
 * properties return an object before Load is called. Load first passes the list to the base class,
 * then works field by field. For each one it finds the first entry whose Property equals the
 * property's nameof string and assigns, through the property setter, a new
 * PersonnalisationViewModel built from that entry and this object's ReadOnly flag. Every call
 * replaces all 21 instances, so consumers must read the properties again after each Load.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs d'intervention: one entry per field the forms read.
    /// </summary>
    public class PersonnalisationIntervention : PersonnalisationObject
    {
        /// <summary>
        /// The constructor does nothing, so all 21 fields get their instance here; each one is
        /// overwritten by the matching step in Load.
        /// </summary>
        private PersonnalisationViewModel _aLire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _commentaireInterne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateButee = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateHeureAppel = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateOuverture = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateRemiseEnService = new PersonnalisationViewModel();
        private PersonnalisationViewModel _debutPrevu = new PersonnalisationViewModel();
        private PersonnalisationViewModel _demandeur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _descriptifCompteRendu = new PersonnalisationViewModel();
        private PersonnalisationViewModel _descriptifDemande = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dureeArret = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dureeReparation = new PersonnalisationViewModel();
        private PersonnalisationViewModel _finPrevu = new PersonnalisationViewModel();
        private PersonnalisationViewModel _interlocuteur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _natureTechnique = new PersonnalisationViewModel();
        private PersonnalisationViewModel _parc = new PersonnalisationViewModel();
        private PersonnalisationViewModel _priorite = new PersonnalisationViewModel();
        private PersonnalisationViewModel _sectionBudgetaire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _sousTypeMaintenance = new PersonnalisationViewModel();
        private PersonnalisationViewModel _typeMaintenance = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationIntervention()
        {
        }

        /// <summary>
        /// Its Load key is the literal "ALire" produced by nameof, with a capital A and a capital
        /// L, and entries are matched only on that exact string.
        /// </summary>
        public PersonnalisationViewModel ALire
        {
            get { return _aLire; }
            // Setting goes through SetProperty with the field passed by reference, and Load uses
            // this path for every field.
            set { SetProperty(ref _aLire, value); }
        }

        public PersonnalisationViewModel CommentaireInterne
        {
            get { return _commentaireInterne; }
            set { SetProperty(ref _commentaireInterne, value); }
        }

        public PersonnalisationViewModel DateButee
        {
            get { return _dateButee; }
            set { SetProperty(ref _dateButee, value); }
        }

        public PersonnalisationViewModel DateHeureAppel
        {
            get { return _dateHeureAppel; }
            set { SetProperty(ref _dateHeureAppel, value); }
        }

        public PersonnalisationViewModel DateOuverture
        {
            get { return _dateOuverture; }
            set { SetProperty(ref _dateOuverture, value); }
        }

        public PersonnalisationViewModel DateRemiseEnService
        {
            get { return _dateRemiseEnService; }
            set { SetProperty(ref _dateRemiseEnService, value); }
        }

        public PersonnalisationViewModel DebutPrevu
        {
            get { return _debutPrevu; }
            set { SetProperty(ref _debutPrevu, value); }
        }

        public PersonnalisationViewModel Demandeur
        {
            get { return _demandeur; }
            set { SetProperty(ref _demandeur, value); }
        }

        public PersonnalisationViewModel DescriptifCompteRendu
        {
            get { return _descriptifCompteRendu; }
            set { SetProperty(ref _descriptifCompteRendu, value); }
        }

        public PersonnalisationViewModel DescriptifDemande
        {
            get { return _descriptifDemande; }
            set { SetProperty(ref _descriptifDemande, value); }
        }

        public PersonnalisationViewModel DureeArret
        {
            get { return _dureeArret; }
            set { SetProperty(ref _dureeArret, value); }
        }

        public PersonnalisationViewModel DureeReparation
        {
            get { return _dureeReparation; }
            set { SetProperty(ref _dureeReparation, value); }
        }

        public PersonnalisationViewModel FinPrevu
        {
            get { return _finPrevu; }
            set { SetProperty(ref _finPrevu, value); }
        }

        public PersonnalisationViewModel Interlocuteur
        {
            get { return _interlocuteur; }
            set { SetProperty(ref _interlocuteur, value); }
        }

        /// <summary>
        /// Libelle is keyed by the bare name with no prefix naming this class, so any "Libelle"
        /// entry in the list passed to this object's Load sets this field.
        /// </summary>
        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel NatureTechnique
        {
            get { return _natureTechnique; }
            set { SetProperty(ref _natureTechnique, value); }
        }

        public PersonnalisationViewModel Parc
        {
            get { return _parc; }
            set { SetProperty(ref _parc, value); }
        }

        public PersonnalisationViewModel Priorite
        {
            get { return _priorite; }
            set { SetProperty(ref _priorite, value); }
        }

        /// <summary>
        /// Matched as "SectionBudgetaire", while PersonnalisationLigneDepense looks up the separate
        /// key "ImputationSectionBudgetaire", so one stored entry never feeds both.
        /// </summary>
        public PersonnalisationViewModel SectionBudgetaire
        {
            get { return _sectionBudgetaire; }
            set { SetProperty(ref _sectionBudgetaire, value); }
        }

        public PersonnalisationViewModel SousTypeMaintenance
        {
            get { return _sousTypeMaintenance; }
            set { SetProperty(ref _sousTypeMaintenance, value); }
        }

        public PersonnalisationViewModel TypeMaintenance
        {
            get { return _typeMaintenance; }
            set { SetProperty(ref _typeMaintenance, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // The base runs first, so whatever it derives from the list is settled before
            // this.ReadOnly is read in each step below.
            base.Load(persos);
            // Reused by every step; each step overwrites it before building its instance, so a
            // previous field's entry never carries over, even when a later lookup finds nothing.
            PersonnalisationModel pModel;

            // FirstOrDefault stops at the first entry, in list order, whose Property equals
            // "ALire" under ordinal, case-sensitive comparison; "Alire" would not match, and no
            // match yields null. If a null persos or a null element makes a scan throw, fields
            // whose steps already ran keep their new instances and the later ones keep their old
            // ones.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(ALire));
            // A new instance replaces the old one, so a caller holding the previous ALire object
            // will not see the reload.
            ALire = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CommentaireInterne));
            CommentaireInterne = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateButee));
            DateButee = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateHeureAppel));
            DateHeureAppel = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateOuverture));
            DateOuverture = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateRemiseEnService));
            DateRemiseEnService = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // DebutPrevu and FinPrevu are looked up independently, and nothing in this class
            // relates one entry to the other.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(DebutPrevu));
            DebutPrevu = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Demandeur));
            Demandeur = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DescriptifCompteRendu));
            DescriptifCompteRendu = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DescriptifDemande));
            DescriptifDemande = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // DureeArret and DureeReparation are separate keys; an entry named "Duree" matches
            // neither, because matching is whole-string equality, not a prefix test.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(DureeArret));
            DureeArret = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DureeReparation));
            DureeReparation = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(FinPrevu));
            FinPrevu = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Interlocuteur));
            Interlocuteur = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(NatureTechnique));
            NatureTechnique = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Parc));
            Parc = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Priorite));
            Priorite = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SectionBudgetaire));
            SectionBudgetaire = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SousTypeMaintenance));
            SousTypeMaintenance = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TypeMaintenance));
            // 21 scans of the same list: for 50 stored entries Load performs at most 21 × 50 =
            // 1,050 Property comparisons, and since the steps are independent their order only
            // sets the order of setter calls.
            TypeMaintenance = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
