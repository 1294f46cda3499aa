/*
 * Pairs a list of PersonnalisationModel entries with this class's PersonnalisationViewModel
 * properties by name. Load lets the base class process the list, then looks up each property's
 * entry with FirstOrDefault on the Property string. It assigns a new view model built from that
 * entry and ReadOnly.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationConsignePerspective : PersonnalisationObject
    {
        public PersonnalisationConsignePerspective()
        {
        }

        /// <summary>
        /// Starts as a default view model so Note is usable before Load; Load replaces the instance
        /// instead of updating it.
        /// </summary>
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        public PersonnalisationViewModel Note
        {
            get { return _note; }
            set
            {
                SetProperty(ref _note, value);
            }
        }
        private PersonnalisationViewModel _typeConsigne = new PersonnalisationViewModel();
        public PersonnalisationViewModel TypeConsigne
        {
            get { return _typeConsigne; }
            set
            {
                SetProperty(ref _typeConsigne, value);
            }
        }
        private PersonnalisationViewModel _perspective = new PersonnalisationViewModel();
        public PersonnalisationViewModel Perspective
        {
            get { return _perspective; }
            set
            {
                SetProperty(ref _perspective, value);
            }
        }
        private PersonnalisationViewModel _pictogramme = new PersonnalisationViewModel();
        public PersonnalisationViewModel Pictogramme
        {
            get { return _pictogramme; }
            set
            {
                SetProperty(ref _pictogramme, value);
            }
        }
        private PersonnalisationViewModel _consigne = new PersonnalisationViewModel();
        public PersonnalisationViewModel Consigne
        {
            get { return _consigne; }
            set
            {
                SetProperty(ref _consigne, value);
            }
        }
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set
            {
                SetProperty(ref _dateDerniereSynchro, value);
            }
        }
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set
            {
                SetProperty(ref _libelle, value);
            }
        }

        /// <summary>
        /// Every lookup walks the list from the start, so seven properties over a 50-entry list
        /// mean up to 350 string comparisons per Load.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Runs before the lookups because each view model below captures ReadOnly; calling it
            // afterwards would pass the value from before the base load.
            base.Load(persos);
            // Reused across lookups; each FirstOrDefault result overwrites the previous one.
            PersonnalisationModel perso = null;
            // String equality here is ordinal and case-sensitive; a missing entry yields null,
            // which is passed unchanged to the view-model constructor.
            perso = persos.FirstOrDefault(x => x.Property == nameof(Note));
            Note = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(TypeConsigne));
            TypeConsigne = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(Perspective));
            Perspective = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(Pictogramme));
            Pictogramme = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(Consigne));
            Consigne = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            // Assignments go through the setters, so each one reaches SetProperty in the base
            // class rather than writing the field directly.
            Libelle = new PersonnalisationViewModel(perso, ReadOnly); 
        }
    }
}
