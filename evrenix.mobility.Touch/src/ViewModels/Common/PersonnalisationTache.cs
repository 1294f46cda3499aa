/*
 * Builds the per-field display settings of a form from stored entries. Each of the five properties
 * holds a PersonnalisationViewModel. Load swaps every one of them for a new object made from the
 * first PersonnalisationModel whose Property equals that property's name, together with the
 * object-wide ReadOnly flag. Load calls base.Load before any lookup, and the lookups do not depend
 * on one another.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de tache: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationTache : PersonnalisationObject
    {
        /// <summary>
        /// Every field starts as a default-constructed object, so a view bound before Load still
        /// reads a non-null value.
        /// </summary>
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        private PersonnalisationViewModel _numeroOrdre = new PersonnalisationViewModel();
        private PersonnalisationViewModel _typeTache = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationTache()
        {
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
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
            // Runs first, and the ReadOnly passed to the five fields below is read only after it
            // returns.
            base.Load(persos);
            PersonnalisationModel pModel;

            // Matching is exact and case-sensitive against nameof, so an entry stored as "libelle"
            // would not reach Libelle. Entries whose names are not listed here are skipped, and of
            // two entries with the same name only the first counts.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Note));
            Note = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(NumeroOrdre));
            NumeroOrdre = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TypeTache));
            TypeTache = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
