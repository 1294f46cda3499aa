/*
 * Holds the customisation entries for a file record: six PersonnalisationViewModel properties,
 * among them Nom, Chemin and EnBase. Each property is default-built until Load replaces it with a
 * wrapper around the first model entry whose Property string matches the field name, paired with
 * the inherited ReadOnly value taken after base.Load has run.
 */
using evrenix.mobility.Touch.ViewModels.Common;
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationFichier : PersonnalisationObject
    {
        /// <summary>
        /// Non-null from construction, so a view bound before Load still has an object to read.
        /// </summary>
        private PersonnalisationViewModel _nom = new  PersonnalisationViewModel();
        public PersonnalisationViewModel Nom
        {
            get { return _nom; }
            set { SetProperty(ref _nom, value); }
        }

        private PersonnalisationViewModel _chemin = new  PersonnalisationViewModel();
        public PersonnalisationViewModel Chemin
        {
            get { return _chemin; }
            set { SetProperty(ref _chemin, value); }
        }

        private PersonnalisationViewModel _note = new  PersonnalisationViewModel();
        public PersonnalisationViewModel Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        private PersonnalisationViewModel _enBase = new  PersonnalisationViewModel();
        public PersonnalisationViewModel EnBase
        {
            get { return _enBase; }
            set { SetProperty(ref _enBase, value); }
        }

        private PersonnalisationViewModel _dateDerniereSynchro = new  PersonnalisationViewModel();
        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        private PersonnalisationViewModel _libelle = new  PersonnalisationViewModel();
        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }



        /// <summary>
        /// Sets up nothing beyond the default view models; callers must call Load to attach stored
        /// settings.
        /// </summary>
        public PersonnalisationFichier() : base()
        {
        }

        /// <summary>
        /// Makes six scans of the list, comparing names with ordinal, case-sensitive string
        /// equality. Entries that name none of the six fields are not used here, although base.Load
        /// receives the whole list.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            base.Load(persos);

            // Holds only the current match. It is null when a name is absent, and a new view model
            // is still built from it.
            PersonnalisationModel tempPerso = null;

            tempPerso = persos.FirstOrDefault(x => x.Property == "Nom");
            Nom = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "Chemin");
            Chemin = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "Note");
            Note = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "EnBase");
            EnBase = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "Libelle");
            // Every one of the six properties is now a fresh instance, so references taken before
            // Load point to objects that have been replaced.
            Libelle = new  PersonnalisationViewModel(tempPerso, ReadOnly);



        }
    }

}
