/*
 * Keeps one display-settings object per field of a form and refreshes all six in Load. Each field
 * is rebuilt from the first PersonnalisationModel whose Property matches the field's property
 * name. The new object also receives the object-wide ReadOnly flag. base.Load is called before any
 * lookup, and each result goes through the property setter, so every replaced field is signalled
 * through SetProperty.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de terme: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationTerme : PersonnalisationObject
    {
        /// <summary>
        /// Every field starts as a default-constructed object, so a view bound before Load reads a
        /// non-null value.
        /// </summary>
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _note1 = new PersonnalisationViewModel();
        private PersonnalisationViewModel _note2 = new PersonnalisationViewModel();
        private PersonnalisationViewModel _site = new PersonnalisationViewModel();
        private PersonnalisationViewModel _valeur1 = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationTerme()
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

        /// <summary>
        /// Note1 and Note2 are looked up under their full names, so each needs its own stored
        /// entry; an entry named "Note" matches neither.
        /// </summary>
        public PersonnalisationViewModel Note1
        {
            get { return _note1; }
            set { SetProperty(ref _note1, value); }
        }

        public PersonnalisationViewModel Note2
        {
            get { return _note2; }
            set { SetProperty(ref _note2, value); }
        }

        public PersonnalisationViewModel Site
        {
            get { return _site; }
            set { SetProperty(ref _site, value); }
        }

        public PersonnalisationViewModel Valeur1
        {
            get { return _valeur1; }
            set { SetProperty(ref _valeur1, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Runs first, so the ReadOnly given to the six fields below is the value left once the
            // base has processed the list.
            base.Load(persos);
            PersonnalisationModel pModel;

            // Only the first entry with an exactly equal, case-sensitive name is used, and later
            // duplicates are ignored.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Note1));
            Note1 = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Note2));
            Note2 = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Site));
            Site = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Valeur1));
            Valeur1 = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
