/*
 * Builds the per-field settings for the parameter form: fifteen PersonnalisationViewModel
 * properties, each rebuilt by Load from the PersonnalisationModel entry whose Property names it.
 * Load runs base.Load first, because every field built afterwards copies this.ReadOnly as it
 * stands at that point. Until Load is called, the properties hold the placeholder instances from
 * the field initializers. The lookups do not depend on one another, so their order does not change
 * the result.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de parametre: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationParametre : PersonnalisationObject
    {
        /// <summary>
        /// There are fifteen backing fields, one per property below, each non-null from
        /// construction. A property becomes null only if a caller assigns null through its setter.
        /// </summary>
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _deviseDeBase = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _natureReleveDefaut = new PersonnalisationViewModel();
        private PersonnalisationViewModel _natureReleveDepose = new PersonnalisationViewModel();
        private PersonnalisationViewModel _natureRelevePose = new PersonnalisationViewModel();
        private PersonnalisationViewModel _roleTechPrincipal = new PersonnalisationViewModel();
        private PersonnalisationViewModel _roleTechSuppleant = new PersonnalisationViewModel();
        private PersonnalisationViewModel _sousStatutDIITVCreee = new PersonnalisationViewModel();
        private PersonnalisationViewModel _sousStatutDIITVPlanifiee = new PersonnalisationViewModel();
        private PersonnalisationViewModel _statutCreationITV = new PersonnalisationViewModel();
        private PersonnalisationViewModel _typesArret = new PersonnalisationViewModel();
        private PersonnalisationViewModel _typesPanne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _versionFichier = new PersonnalisationViewModel();
        private PersonnalisationViewModel _versionProduit = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationParametre()
        {
        }

        /// <summary>
        /// The setter delegates to SetProperty in the base class instead of writing the field. Load
        /// goes through this same setter for every rebuilt instance.
        /// </summary>
        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel DeviseDeBase
        {
            get { return _deviseDeBase; }
            set { SetProperty(ref _deviseDeBase, value); }
        }

        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel NatureReleveDefaut
        {
            get { return _natureReleveDefaut; }
            set { SetProperty(ref _natureReleveDefaut, value); }
        }

        public PersonnalisationViewModel NatureReleveDepose
        {
            get { return _natureReleveDepose; }
            set { SetProperty(ref _natureReleveDepose, value); }
        }

        public PersonnalisationViewModel NatureRelevePose
        {
            get { return _natureRelevePose; }
            set { SetProperty(ref _natureRelevePose, value); }
        }

        public PersonnalisationViewModel RoleTechPrincipal
        {
            get { return _roleTechPrincipal; }
            set { SetProperty(ref _roleTechPrincipal, value); }
        }

        public PersonnalisationViewModel RoleTechSuppleant
        {
            get { return _roleTechSuppleant; }
            set { SetProperty(ref _roleTechSuppleant, value); }
        }

        /// <summary>
        /// SousStatutDIITVCreee and SousStatutDIITVPlanifiee differ only in their suffix. Matching
        /// is on the full name, so each receives only the entry spelled exactly like it.
        /// </summary>
        public PersonnalisationViewModel SousStatutDIITVCreee
        {
            get { return _sousStatutDIITVCreee; }
            set { SetProperty(ref _sousStatutDIITVCreee, value); }
        }

        public PersonnalisationViewModel SousStatutDIITVPlanifiee
        {
            get { return _sousStatutDIITVPlanifiee; }
            set { SetProperty(ref _sousStatutDIITVPlanifiee, value); }
        }

        public PersonnalisationViewModel StatutCreationITV
        {
            get { return _statutCreationITV; }
            set { SetProperty(ref _statutCreationITV, value); }
        }

        public PersonnalisationViewModel TypesArret
        {
            get { return _typesArret; }
            set { SetProperty(ref _typesArret, value); }
        }

        public PersonnalisationViewModel TypesPanne
        {
            get { return _typesPanne; }
            set { SetProperty(ref _typesPanne, value); }
        }

        /// <summary>
        /// VersionFichier and VersionProduit are handled like every other field here. This class
        /// only matches entries by their Property name and never inspects what an entry contains.
        /// </summary>
        public PersonnalisationViewModel VersionFichier
        {
            get { return _versionFichier; }
            set { SetProperty(ref _versionFichier, value); }
        }

        public PersonnalisationViewModel VersionProduit
        {
            get { return _versionProduit; }
            set { SetProperty(ref _versionProduit, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // The override calls the base Load first. ReadOnly is then read fifteen times, once
            // per field, all after base.Load has returned.
            base.Load(persos);
            // pModel holds the current match and is overwritten by each lookup, so nothing carries
            // over between fields. A field without a match gets null even if the previous field
            // found an entry.
            PersonnalisationModel pModel;

            // Each lookup compares x.Property with the property's nameof string, so renaming a
            // property here also changes the key it expects. Stored entries under the old name
            // then stop matching, and that field gets null.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // If the list has two "DeviseDeBase" entries, the one earlier in the list wins and the
            // other is never read.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(DeviseDeBase));
            DeviseDeBase = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(NatureReleveDefaut));
            NatureReleveDefaut = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(NatureReleveDepose));
            NatureReleveDepose = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(NatureRelevePose));
            NatureRelevePose = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(RoleTechPrincipal));
            RoleTechPrincipal = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(RoleTechSuppleant));
            RoleTechSuppleant = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SousStatutDIITVCreee));
            SousStatutDIITVCreee = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SousStatutDIITVPlanifiee));
            SousStatutDIITVPlanifiee = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(StatutCreationITV));
            StatutCreationITV = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TypesArret));
            TypesArret = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TypesPanne));
            TypesPanne = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(VersionFichier));
            VersionFichier = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // This is the last lookup. All fifteen properties are now new instances whether or not
            // persos had entries, and an empty list simply gives fifteen null lookups.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(VersionProduit));
            VersionProduit = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
