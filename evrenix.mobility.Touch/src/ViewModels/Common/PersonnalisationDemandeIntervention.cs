/*
 * Holds one PersonnalisationViewModel for each of the seventeen named fields of an
 * intervention-request form and fills them from a list of stored PersonnalisationModel entries.
 * The base Load sees the list first. Each property then takes the first entry whose Property
 * string equals its own name, wrapped in a new view model together with the object's ReadOnly
 * flag. Assignment goes through the properties' setters, so each field is replaced, not updated in
 * place. Entries whose names match no property are left unused, and properties with no matching
 * entry still get a fresh view model built from the lookup's default.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de demande d'intervention: one entry per field the forms read.
    /// </summary>
    public class PersonnalisationDemandeIntervention : PersonnalisationObject
    {
        /// <summary>
        /// Every backing field starts with a parameterless instance, so no property returns null
        /// before the first Load.
        /// </summary>
        private PersonnalisationViewModel _alerteArret = new PersonnalisationViewModel();
        private PersonnalisationViewModel _codeExterne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _commentaireInterne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _debutDemande = new PersonnalisationViewModel();
        private PersonnalisationViewModel _demandeur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _descriptifDemande = new PersonnalisationViewModel();
        private PersonnalisationViewModel _destinataire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _finDemande = new PersonnalisationViewModel();
        private PersonnalisationViewModel _interlocuteur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _natureTechnique = new PersonnalisationViewModel();
        private PersonnalisationViewModel _parc = new PersonnalisationViewModel();
        private PersonnalisationViewModel _priorite = new PersonnalisationViewModel();
        private PersonnalisationViewModel _reponse = new PersonnalisationViewModel();
        private PersonnalisationViewModel _sousTypeMaintenance = new PersonnalisationViewModel();
        private PersonnalisationViewModel _specialite = new PersonnalisationViewModel();
        private PersonnalisationViewModel _typeMaintenance = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationDemandeIntervention()
        {
        }

        /// <summary>
        /// Like every property below, the setter goes through the inherited SetProperty rather than
        /// writing the field directly, and Load assigns through these setters.
        /// </summary>
        public PersonnalisationViewModel AlerteArret
        {
            get { return _alerteArret; }
            set { SetProperty(ref _alerteArret, value); }
        }

        public PersonnalisationViewModel CodeExterne
        {
            get { return _codeExterne; }
            set { SetProperty(ref _codeExterne, value); }
        }

        public PersonnalisationViewModel CommentaireInterne
        {
            get { return _commentaireInterne; }
            set { SetProperty(ref _commentaireInterne, value); }
        }

        public PersonnalisationViewModel DebutDemande
        {
            get { return _debutDemande; }
            set { SetProperty(ref _debutDemande, value); }
        }

        public PersonnalisationViewModel Demandeur
        {
            get { return _demandeur; }
            set { SetProperty(ref _demandeur, value); }
        }

        public PersonnalisationViewModel DescriptifDemande
        {
            get { return _descriptifDemande; }
            set { SetProperty(ref _descriptifDemande, value); }
        }

        public PersonnalisationViewModel Destinataire
        {
            get { return _destinataire; }
            set { SetProperty(ref _destinataire, value); }
        }

        public PersonnalisationViewModel FinDemande
        {
            get { return _finDemande; }
            set { SetProperty(ref _finDemande, value); }
        }

        public PersonnalisationViewModel Interlocuteur
        {
            get { return _interlocuteur; }
            set { SetProperty(ref _interlocuteur, value); }
        }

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

        public PersonnalisationViewModel Reponse
        {
            get { return _reponse; }
            set { SetProperty(ref _reponse, value); }
        }

        public PersonnalisationViewModel SousTypeMaintenance
        {
            get { return _sousTypeMaintenance; }
            set { SetProperty(ref _sousTypeMaintenance, value); }
        }

        public PersonnalisationViewModel Specialite
        {
            get { return _specialite; }
            set { SetProperty(ref _specialite, value); }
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
            // Called before the lookups so that whatever the base does with persos, including
            // anything that affects ReadOnly, is done before the first field reads that flag.
            base.Load(persos);
            // Reused for every lookup and overwritten by each one; persos must not be null, since
            // Enumerable.FirstOrDefault throws ArgumentNullException on a null source.
            PersonnalisationModel pModel;

            // If persos holds entries named "AlerteArret", "alerteArret" and "AlerteArret" again,
            // only the first is used: the lowercase one fails the case-sensitive == and the later
            // duplicate is never reached.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(AlerteArret));
            // A new instance is built on every Load, so a reference kept to the previous
            // AlerteArret object does not see a reload.
            AlerteArret = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CodeExterne));
            // When no entry matches, FirstOrDefault yields the default and it is handed to the
            // constructor unchanged, so the result for a missing entry is whatever
            // PersonnalisationViewModel builds from it.
            CodeExterne = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(CommentaireInterne));
            CommentaireInterne = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DebutDemande));
            DebutDemande = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Demandeur));
            Demandeur = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DescriptifDemande));
            DescriptifDemande = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Destinataire));
            Destinataire = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(FinDemande));
            FinDemande = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Interlocuteur));
            Interlocuteur = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Entries in persos whose Property names none of these seventeen properties are
            // ignored; nothing reports them.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(NatureTechnique));
            NatureTechnique = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Each lookup scans persos from the start, so with 17 fields and a list of 50 entries
            // Load makes up to 850 comparisons.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Parc));
            Parc = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Priorite));
            Priorite = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Reponse));
            Reponse = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SousTypeMaintenance));
            SousTypeMaintenance = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Specialite));
            Specialite = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Last lookup. Adding a property means adding a field, a property and a matching pair
            // of lines here; without the pair, the new property keeps its initializer instance
            // forever.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(TypeMaintenance));
            TypeMaintenance = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
