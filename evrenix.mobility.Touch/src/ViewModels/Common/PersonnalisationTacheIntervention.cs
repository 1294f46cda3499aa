/*
 * Holds the display settings of twelve form fields, one PersonnalisationViewModel each, and
 * rebuilds them all in Load. For every field, Load takes the first PersonnalisationModel whose
 * Property text equals the field's property name. Load pairs that entry with the ReadOnly flag of
 * the whole object and assigns the result through the property setter. base.Load runs before the
 * lookups, so its effect on ReadOnly reaches every field. Entries whose names match no property
 * here have no effect.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de tache intervention: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationTacheIntervention : PersonnalisationObject
    {
        /// <summary>
        /// Every field starts as a default-constructed object, so bindings read a non-null value
        /// before Load runs.
        /// </summary>
        private PersonnalisationViewModel _causeNonRealisation = new PersonnalisationViewModel();
        private PersonnalisationViewModel _compteRendu = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _descriptifCompteRendu = new PersonnalisationViewModel();
        private PersonnalisationViewModel _intervention = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        private PersonnalisationViewModel _numeroOrdre = new PersonnalisationViewModel();
        private PersonnalisationViewModel _sousStatut = new PersonnalisationViewModel();
        private PersonnalisationViewModel _statut = new PersonnalisationViewModel();
        private PersonnalisationViewModel _tache = new PersonnalisationViewModel();
        private PersonnalisationViewModel _typeTache = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationTacheIntervention()
        {
        }

        /// <summary>
        /// Each setter goes through SetProperty, and Load relies on it by assigning the properties,
        /// never the fields.
        /// </summary>
        public PersonnalisationViewModel CauseNonRealisation
        {
            get { return _causeNonRealisation; }
            set { SetProperty(ref _causeNonRealisation, value); }
        }

        public PersonnalisationViewModel CompteRendu
        {
            get { return _compteRendu; }
            set { SetProperty(ref _compteRendu, value); }
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel DescriptifCompteRendu
        {
            get { return _descriptifCompteRendu; }
            set { SetProperty(ref _descriptifCompteRendu, value); }
        }

        public PersonnalisationViewModel Intervention
        {
            get { return _intervention; }
            set { SetProperty(ref _intervention, value); }
        }

        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        public PersonnalisationViewModel NumeroOrdre
        {
            get { return _numeroOrdre; }
            set { SetProperty(ref _numeroOrdre, value); }
        }

        public PersonnalisationViewModel SousStatut
        {
            get { return _sousStatut; }
            set { SetProperty(ref _sousStatut, value); }
        }

        public PersonnalisationViewModel Statut
        {
            get { return _statut; }
            set { SetProperty(ref _statut, value); }
        }

        public PersonnalisationViewModel Tache
        {
            get { return _tache; }
            set { SetProperty(ref _tache, value); }
        }

        public PersonnalisationViewModel TypeTache
        {
            get { return _typeTache; }
            set { SetProperty(ref _typeTache, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Runs before any field is built, so the ReadOnly handed to all twelve fields is the
            // value in place once the base has handled this list.
            base.Load(persos);
            // Reused for every lookup. Each assignment overwrites it, so the match found for one
            // field never carries into the next.
            PersonnalisationModel pModel;

            // The lookup key is nameof the property, compared exactly and case-sensitively.
            // Renaming a property changes which stored entry it reads. When two entries share a
            // name, only the first in the list is used.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(CauseNonRealisation));
            CauseNonRealisation = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Each field looks up its own entry independently, so one missing entry leaves only
            // that field on defaults and does not affect the other eleven.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(CompteRendu));
            CompteRendu = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DescriptifCompteRendu));
            DescriptifCompteRendu = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Intervention));
            Intervention = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Note));
            Note = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(NumeroOrdre));
            NumeroOrdre = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // SousStatut and Statut are separate entries: an entry for Statut does not configure
            // SousStatut, and an entry for Tache does not configure TypeTache.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(SousStatut));
            SousStatut = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Statut));
            Statut = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Tache));
            Tache = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Adding a field takes a backing field, a property and a lookup here. A property left
            // out of Load keeps its default object whatever the list holds.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(TypeTache));
            TypeTache = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
