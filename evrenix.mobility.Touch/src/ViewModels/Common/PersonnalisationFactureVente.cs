/*
 * Holds the per-field display settings for a sales invoice, one PersonnalisationViewModel per
 * invoice field, fifteen in all. Each field starts as an empty default instance, so it is never
 * null before loading. Load takes a flat list of PersonnalisationModel records and, for each
 * field, picks the record whose Property string names that field. It then wraps that record, with
 * the current ReadOnly value, in a fresh view model.
 */
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.ViewModels.Common;
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// The fifteen field properties here all follow one pattern: a backing field initialised to a
    /// default view model and a setter routed through SetProperty. Adding a field means adding the
    /// property and a matching lookup in Load.
    /// </summary>
    public class PersonnalisationFactureVente : PersonnalisationObject
    {
        /// <summary>
        /// Default instance so bindings and readers see an object even if Load is never called.
        /// </summary>
        private PersonnalisationViewModel _numeroFacture = new PersonnalisationViewModel();
        public PersonnalisationViewModel NumeroFacture
        {
            get => _numeroFacture;
            // Load replaces the whole instance through this setter rather than changing the
            // existing one.
            set => SetProperty(ref _numeroFacture, value);
        }

        private PersonnalisationViewModel _statut = new PersonnalisationViewModel();
        public PersonnalisationViewModel Statut
        {
            get => _statut;
            set => SetProperty(ref _statut, value);
        }

        private PersonnalisationViewModel _dateFacture = new PersonnalisationViewModel();
        public PersonnalisationViewModel DateFacture
        {
            get => _dateFacture;
            set => SetProperty(ref _dateFacture, value);
        }

        private PersonnalisationViewModel _dateEcheance = new PersonnalisationViewModel();
        public PersonnalisationViewModel DateEcheance
        {
            get => _dateEcheance;
            set => SetProperty(ref _dateEcheance, value);
        }

        private PersonnalisationViewModel _devise = new PersonnalisationViewModel();
        public PersonnalisationViewModel Devise
        {
            get => _devise;
            set => SetProperty(ref _devise, value);
        }

        /// <summary>
        /// The field properties differ only in name; each key string in Load must match its
        /// property name exactly.
        /// </summary>
        private PersonnalisationViewModel _montantHT = new PersonnalisationViewModel();
        public PersonnalisationViewModel MontantHT
        {
            get => _montantHT;
            set => SetProperty(ref _montantHT, value);
        }

        private PersonnalisationViewModel _montantTTC = new PersonnalisationViewModel();
        public PersonnalisationViewModel MontantTTC
        {
            get => _montantTTC;
            set => SetProperty(ref _montantTTC, value);
        }

        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        public PersonnalisationViewModel Note
        {
            get => _note;
            set => SetProperty(ref _note, value);
        }

        private PersonnalisationViewModel _avoir = new PersonnalisationViewModel();
        public PersonnalisationViewModel Avoir
        {
            get => _avoir;
            set => SetProperty(ref _avoir, value);
        }

        private PersonnalisationViewModel _modeReglement = new PersonnalisationViewModel();
        public PersonnalisationViewModel ModeReglement
        {
            get => _modeReglement;
            set => SetProperty(ref _modeReglement, value);
        }

        private PersonnalisationViewModel _client = new PersonnalisationViewModel();
        public PersonnalisationViewModel Client
        {
            get => _client;
            set => SetProperty(ref _client, value);
        }

        private PersonnalisationViewModel _refExterne = new PersonnalisationViewModel();
        public PersonnalisationViewModel RefExterne
        {
            get => _refExterne;
            set => SetProperty(ref _refExterne, value);
        }

        private PersonnalisationViewModel _dateTransfert = new PersonnalisationViewModel();
        public PersonnalisationViewModel DateTransfert
        {
            get => _dateTransfert;
            set => SetProperty(ref _dateTransfert, value);
        }

        /// <summary>
        /// Same pattern as the other fields; its value comes from the record keyed
        /// "DateDerniereSynchro".
        /// </summary>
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

        /// <summary>
        /// Rebuilds every field from the list. The list is searched once per field, fifteen passes
        /// in total. A field with no matching record is still replaced, and its constructor
        /// receives null data. If two records share a key, only the first in list order is used.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Runs before any field is built, so the ReadOnly value read below is the one in
            // effect after the base class has loaded the same list.
            base.Load(persos);
            // One scratch variable is reused for every lookup and overwritten by each
            // FirstOrDefault.
            PersonnalisationModel data = null;

            // Keys are compared with ordinal, case-sensitive string equality. A record stored as
            // "numeroFacture" would not match, and NumeroFacture would get null data.
            data = persos.FirstOrDefault(x => x.Property == "NumeroFacture");
            NumeroFacture = new PersonnalisationViewModel(data, ReadOnly);

            data = persos.FirstOrDefault(x => x.Property == "Statut");
            Statut = new PersonnalisationViewModel(data, ReadOnly);

            data = persos.FirstOrDefault(x => x.Property == "DateFacture");
            DateFacture = new PersonnalisationViewModel(data, ReadOnly);

            data = persos.FirstOrDefault(x => x.Property == "DateEcheance");
            DateEcheance = new PersonnalisationViewModel(data, ReadOnly);

            data = persos.FirstOrDefault(x => x.Property == "Devise");
            Devise = new PersonnalisationViewModel(data, ReadOnly);

            data = persos.FirstOrDefault(x => x.Property == "MontantHT");
            MontantHT = new PersonnalisationViewModel(data, ReadOnly);

            data = persos.FirstOrDefault(x => x.Property == "MontantTTC");
            MontantTTC = new PersonnalisationViewModel(data, ReadOnly);

            data = persos.FirstOrDefault(x => x.Property == "Note");
            Note = new PersonnalisationViewModel(data, ReadOnly);

            // Each lookup is independent of the others. Reordering these pairs does not change the
            // result, because each one reads only persos and ReadOnly.
            data = persos.FirstOrDefault(x => x.Property == "Avoir");
            Avoir = new PersonnalisationViewModel(data, ReadOnly);

            data = persos.FirstOrDefault(x => x.Property == "ModeReglement");
            ModeReglement = new PersonnalisationViewModel(data, ReadOnly);

            data = persos.FirstOrDefault(x => x.Property == "Client");
            Client = new PersonnalisationViewModel(data, ReadOnly);

            data = persos.FirstOrDefault(x => x.Property == "RefExterne");
            RefExterne = new PersonnalisationViewModel(data, ReadOnly);

            data = persos.FirstOrDefault(x => x.Property == "DateTransfert");
            DateTransfert = new PersonnalisationViewModel(data, ReadOnly);

            data = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(data, ReadOnly);

            data = persos.FirstOrDefault(x => x.Property == "Libelle");
            // Last field rebuilt. Fields are assigned one at a time, so a reader observing
            // mid-load can see some fields rebuilt and others still holding earlier instances.
            Libelle = new PersonnalisationViewModel(data, ReadOnly);

        }
    }
}
