/*
 * Holds personalization view models for four properties and rebuilds them in Load. Load runs the
 * base Load first. For each property name, it wraps the first entry of the list whose Property
 * equals that name in a new view model, with the inherited ReadOnly flag.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationRelAnomalieNature : PersonnalisationObject
    {
        /// <summary>
        /// Starts as a default instance, as do the other three fields, so each property is non-null
        /// before Load.
        /// </summary>
        private PersonnalisationViewModel _anomalie = new PersonnalisationViewModel();
        public PersonnalisationViewModel Anomalie
        {
            get => _anomalie;
            set => SetProperty(ref _anomalie, value);
        }

        private PersonnalisationViewModel _nature = new PersonnalisationViewModel();
        public PersonnalisationViewModel Nature
        {
            get => _nature;
            set => SetProperty(ref _nature, value);
        }

        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        public PersonnalisationViewModel DateDerniereSynchro
        {
            get => _dateDerniereSynchro;
            set => SetProperty(ref _dateDerniereSynchro, value);
        }

        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        public PersonnalisationViewModel Libelle
        {
            get => _libelle;
            set => SetProperty(ref _libelle, value);
        }
        public PersonnalisationRelAnomalieNature() : base() { }
        /// <summary>
        /// persos must be non-null, since FirstOrDefault throws ArgumentNullException on a null
        /// source.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Called before the lookups, so the ReadOnly flag passed below is the one base.Load
            // leaves.
            base.Load(persos);
            PersonnalisationModel perso = null;
            // The match is exact and case-sensitive, and yields null when absent. Anomalie is
            // still replaced by a new view model built from that null.
            perso = persos.FirstOrDefault(x => x.Property == "Anomalie");
            Anomalie = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Nature");
            Nature = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Libelle");
            Libelle = new PersonnalisationViewModel(perso, ReadOnly);
        }
    }
}
