/*
 * Holds one PersonnalisationViewModel for each field of an entity sync record and rebuilds all six
 * of them from a list of PersonnalisationModel entries when Load is called. Every setter goes
 * through the inherited SetProperty, so each replacement made by Load notifies bound views under
 * that property's name. Until Load runs, each property holds the default-constructed view model
 * from its field initializer.
 */
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationEntitySyncData : PersonnalisationObject
    {
        /// <summary>
        /// Field initializers give every property an object, so bindings can read it even when Load
        /// has not been called yet.
        /// </summary>
        private PersonnalisationViewModel _mode = new PersonnalisationViewModel();
        public PersonnalisationViewModel Mode
        {
            get => _mode; set => SetProperty(ref _mode, value);
        }

        private PersonnalisationViewModel _remoteEntity = new PersonnalisationViewModel();
        public PersonnalisationViewModel RemoteEntity
        {
            get => _remoteEntity; set => SetProperty(ref _remoteEntity, value);
        }

        private PersonnalisationViewModel _evrenixEntity = new PersonnalisationViewModel();
        public PersonnalisationViewModel EvrenixEntity
        {
            get => _evrenixEntity; set => SetProperty(ref _evrenixEntity, value);
        }

        private PersonnalisationViewModel _fK_LogSyncData = new PersonnalisationViewModel();
        public PersonnalisationViewModel FK_LogSyncData
        {
            get => _fK_LogSyncData; set => SetProperty(ref _fK_LogSyncData, value);
        }

        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        public PersonnalisationViewModel DateDerniereSynchro
        {
            get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value);
        }

        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        public PersonnalisationViewModel Libelle
        {
            get => _libelle; set => SetProperty(ref _libelle, value);
        }

        public override void Load(System.Collections.Generic.List<PersonnalisationModel> persos)
        {
            // Base loading runs first, and every wrapper below is then built with ReadOnly as it
            // stands after that call.
            base.Load(persos);

            PersonnalisationModel perso = null;
            // Matching is an exact, case-sensitive string comparison on Property. With duplicates
            // the first entry wins. With no match perso is null and is handed to the constructor
            // unchanged.
            perso = persos.FirstOrDefault(x => x.Property == "Mode");
            Mode = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "RemoteEntity");
            RemoteEntity = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "EvrenixEntity");
            EvrenixEntity = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "FK_LogSyncData");
            FK_LogSyncData = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Libelle");
            Libelle = new PersonnalisationViewModel(perso, ReadOnly);
        }
    }
}
