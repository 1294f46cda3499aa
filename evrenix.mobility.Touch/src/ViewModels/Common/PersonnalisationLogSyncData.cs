/*
 * Holds eleven PersonnalisationViewModel properties, one for each field of a sync log record. Load
 * rebuilds each of them from the PersonnalisationModel entry whose Property equals that field's
 * name. The base class's Load is called on the same list before the field lookups. Each assignment
 * passes through SetProperty, so bound views get a PropertyChanged for every field whose new
 * wrapper is not equal to the old one.
 */
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationLogSyncData : PersonnalisationObject
    {
        /// <summary>
        /// Each backing field starts with a default-constructed view model, and this class replaces
        /// it only through its setter, which raises PropertyChanged.
        /// </summary>
        private PersonnalisationViewModel _utilisateur = new PersonnalisationViewModel();
        public PersonnalisationViewModel Utilisateur
        {
            get => _utilisateur; set => SetProperty(ref _utilisateur, value);
        }

        private PersonnalisationViewModel _dateLog = new PersonnalisationViewModel();
        public PersonnalisationViewModel DateLog
        {
            get => _dateLog; set => SetProperty(ref _dateLog, value);
        }

        private PersonnalisationViewModel _moduleEmetteur = new PersonnalisationViewModel();
        public PersonnalisationViewModel ModuleEmetteur
        {
            get => _moduleEmetteur; set => SetProperty(ref _moduleEmetteur, value);
        }

        private PersonnalisationViewModel _token = new PersonnalisationViewModel();
        public PersonnalisationViewModel Token
        {
            get => _token; set => SetProperty(ref _token, value);
        }

        private PersonnalisationViewModel _action = new PersonnalisationViewModel();
        public PersonnalisationViewModel Action
        {
            get => _action; set => SetProperty(ref _action, value);
        }

        private PersonnalisationViewModel _direction = new PersonnalisationViewModel();
        public PersonnalisationViewModel Direction
        {
            get => _direction; set => SetProperty(ref _direction, value);
        }

        private PersonnalisationViewModel _data = new PersonnalisationViewModel();
        public PersonnalisationViewModel Data
        {
            get => _data; set => SetProperty(ref _data, value);
        }

        private PersonnalisationViewModel _transactionFailed = new PersonnalisationViewModel();
        public PersonnalisationViewModel TransactionFailed
        {
            get => _transactionFailed; set => SetProperty(ref _transactionFailed, value);
        }

        private PersonnalisationViewModel _transactionRepaired = new PersonnalisationViewModel();
        public PersonnalisationViewModel TransactionRepaired
        {
            get => _transactionRepaired; set => SetProperty(ref _transactionRepaired, value);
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

        /// <summary>
        /// Replaces the eleven wrappers in declaration order, so any PropertyChanged events fire in
        /// that order.
        /// </summary>
        public override void Load(System.Collections.Generic.List<PersonnalisationModel> persos)
        {
            // The inherited Load runs before any wrapper is built, and the ReadOnly value passed
            // to each field is read after it.
            base.Load(persos);

            PersonnalisationModel perso = null;
            // Lookup is an exact, case-sensitive match on Property: an entry named "utilisateur"
            // would not match, and if two entries are named "Utilisateur" the first in list order
            // is used.
            perso = persos.FirstOrDefault(x => x.Property == "Utilisateur");
            // When no entry matches, null is passed to the constructor; nothing here keeps the
            // value left by a previous Load.
            Utilisateur = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "DateLog");
            DateLog = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ModuleEmetteur");
            ModuleEmetteur = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Token");
            Token = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Action");
            Action = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Direction");
            Direction = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Data");
            Data = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "TransactionFailed");
            TransactionFailed = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "TransactionRepaired");
            TransactionRepaired = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Libelle");
            Libelle = new PersonnalisationViewModel(perso, ReadOnly);
        }
    }
}
