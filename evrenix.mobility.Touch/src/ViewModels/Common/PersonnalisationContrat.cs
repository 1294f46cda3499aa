/*
 * Turns a list of PersonnalisationModel entries into this class's PersonnalisationViewModel
 * properties. Load hands the list to the base class, then for each property finds the first entry
 * with a matching Property string. It assigns a new view model built from that entry and ReadOnly.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationContrat : PersonnalisationObject
    {
        public PersonnalisationContrat()
        {
        }

        /// <summary>
        /// Every property starts with a default view model, so nothing reads as null before Load.
        /// </summary>
        private PersonnalisationViewModel _finValiditeVente = new PersonnalisationViewModel();
        public PersonnalisationViewModel FinValiditeVente
        {
            get { return _finValiditeVente; }
            set
            {
                SetProperty(ref _finValiditeVente, value);
            }
        }
        private PersonnalisationViewModel _finValidite = new PersonnalisationViewModel();
        public PersonnalisationViewModel FinValidite
        {
            get { return _finValidite; }
            set
            {
                SetProperty(ref _finValidite, value);
            }
        }
        private PersonnalisationViewModel _delaiItvContratVendu = new PersonnalisationViewModel();
        public PersonnalisationViewModel DelaiItvContratVendu
        {
            get { return _delaiItvContratVendu; }
            set
            {
                SetProperty(ref _delaiItvContratVendu, value);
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
        /// With five properties and a list of 12 entries, Load performs at most 60 comparisons,
        /// since each FirstOrDefault restarts at the list's head.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Comes first because ReadOnly is read on each following line; the new view models
            // take the value present after the base load.
            base.Load(persos);
            PersonnalisationModel perso = null;
            // This is an exact, case-sensitive match on the nameof name. Duplicates resolve to the
            // first entry, and a missing one leaves perso null for the constructor.
            perso = persos.FirstOrDefault(x => x.Property == nameof(FinValiditeVente));
            FinValiditeVente = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(FinValidite));
            FinValidite = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(DelaiItvContratVendu));
            DelaiItvContratVendu = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(perso, ReadOnly); 
        }
    }
}
