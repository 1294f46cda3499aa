/*
 * Maps a flat list of PersonnalisationModel entries onto a fixed set of PersonnalisationViewModel
 * properties, one per displayed field. Load lets the base class handle the list first. Then, for
 * each property, it takes the first entry whose Property string equals that property's name and
 * wraps it with the current ReadOnly value.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationConsigne : PersonnalisationObject
    {
        public PersonnalisationConsigne()
        {
        }

        /// <summary>
        /// Each backing field starts as a default-constructed view model, so getters return an
        /// object, not null, before Load runs.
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
        private PersonnalisationViewModel _pictogramme = new PersonnalisationViewModel();
        public PersonnalisationViewModel Pictogramme
        {
            get { return _pictogramme; }
            set
            {
                SetProperty(ref _pictogramme, value);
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

        public override void Load(List<PersonnalisationModel> persos)
        {
            // Runs before ReadOnly is read below, so each new view model gets the ReadOnly value
            // left after the base class processed the list.
            base.Load(persos);
            PersonnalisationModel perso = null;
            // Keys come from nameof, so renaming a property changes what it matches. Equality is
            // case-sensitive, duplicates resolve to the first entry, and a missing entry passes
            // null to the constructor.
            perso = persos.FirstOrDefault(x => x.Property == nameof(Note));
            Note = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(TypeConsigne));
            TypeConsigne = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(Pictogramme));
            Pictogramme = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(perso, ReadOnly); 
        }
    }
}
