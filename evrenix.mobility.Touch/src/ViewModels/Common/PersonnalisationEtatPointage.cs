/*
 * Holds the display settings for four fields of a time-entry state: Code, Note,
 * DateDerniereSynchro and Libelle. Load runs the base load, then picks the matching entry for each
 * field from the given list and wraps it in a new PersonnalisationViewModel. Each property setter
 * passes through SetProperty.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationEtatPointage : PersonnalisationObject
    {
        /// <summary>
        /// Each field starts with a parameterless view model, so the getters return a non-null
        /// value even before Load is called.
        /// </summary>
        private PersonnalisationViewModel _code = new PersonnalisationViewModel();
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();

        public PersonnalisationEtatPointage()
        {

        }

        public PersonnalisationViewModel Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public PersonnalisationViewModel Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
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
        /// persos must not be null, since FirstOrDefault is called on it.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // ReadOnly is read only after the base load returns.
            base.Load(persos);

            PersonnalisationModel perso = null;

            // Matching is exact and case-sensitive. With duplicates, the first entry wins. If
            // there is no match, null is passed to the constructor.
            perso = persos.FirstOrDefault(x => x.Property == "Code");
            Code = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Note");
            Note = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Libelle");
            Libelle = new PersonnalisationViewModel(perso, ReadOnly);
        }
    }
}
