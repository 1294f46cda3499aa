/*
 * Holds sixteen customisation entries for a purchase-invoice screen, one PersonnalisationViewModel
 * per field such as NumeroFacture, MontantHT or Libelle. Each entry starts as a default instance,
 * so a binding made before any data arrives still finds a non-null object. Load first passes the
 * list to the base class. It then searches the list once per field for the entry whose Property
 * string equals that field's name, and wraps that entry, with the inherited ReadOnly value, in a
 * new view model. Every setter goes through the inherited SetProperty, so Load assigns the
 * properties by the same path as any outside caller.
 */
using evrenix.mobility.Touch.ViewModels.Common;
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationFactureAchat : PersonnalisationObject
    {
        /// <summary>
        /// The default instance only lasts until Load runs; after that this field holds the wrapper
        /// built from the matching model entry, or built from null when no entry matched.
        /// </summary>
        private PersonnalisationViewModel _numeroFacture = new  PersonnalisationViewModel();
        public PersonnalisationViewModel NumeroFacture
        {
            get { return _numeroFacture; }
            // Load replaces the whole view model instead of changing the existing one, so code
            // that kept a reference to the previous instance keeps reading the previous settings.
            set { SetProperty(ref _numeroFacture, value); }
        }

        private PersonnalisationViewModel _statut = new  PersonnalisationViewModel();
        public PersonnalisationViewModel Statut
        {
            get { return _statut; }
            set { SetProperty(ref _statut, value); }
        }

        private PersonnalisationViewModel _dateFacture = new  PersonnalisationViewModel();
        public PersonnalisationViewModel DateFacture
        {
            get { return _dateFacture; }
            set { SetProperty(ref _dateFacture, value); }
        }

        private PersonnalisationViewModel _dateComptable = new  PersonnalisationViewModel();
        public PersonnalisationViewModel DateComptable
        {
            get { return _dateComptable; }
            set { SetProperty(ref _dateComptable, value); }
        }

        private PersonnalisationViewModel _dateEcheance = new  PersonnalisationViewModel();
        public PersonnalisationViewModel DateEcheance
        {
            get { return _dateEcheance; }
            set { SetProperty(ref _dateEcheance, value); }
        }

        private PersonnalisationViewModel _devise = new  PersonnalisationViewModel();
        public PersonnalisationViewModel Devise
        {
            get { return _devise; }
            set { SetProperty(ref _devise, value); }
        }

        private PersonnalisationViewModel _montantHT = new  PersonnalisationViewModel();
        public PersonnalisationViewModel MontantHT
        {
            get { return _montantHT; }
            set { SetProperty(ref _montantHT, value); }
        }

        /// <summary>
        /// Kept as a separate entry from MontantHT; Load fills each of the two from its own model
        /// entry, so they can carry different settings.
        /// </summary>
        private PersonnalisationViewModel _montantTTC = new  PersonnalisationViewModel();
        public PersonnalisationViewModel MontantTTC
        {
            get { return _montantTTC; }
            set { SetProperty(ref _montantTTC, value); }
        }

        private PersonnalisationViewModel _note = new  PersonnalisationViewModel();
        public PersonnalisationViewModel Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        private PersonnalisationViewModel _avoir = new  PersonnalisationViewModel();
        public PersonnalisationViewModel Avoir
        {
            get { return _avoir; }
            set { SetProperty(ref _avoir, value); }
        }

        private PersonnalisationViewModel _modeReglement = new  PersonnalisationViewModel();
        public PersonnalisationViewModel ModeReglement
        {
            get { return _modeReglement; }
            set { SetProperty(ref _modeReglement, value); }
        }

        private PersonnalisationViewModel _imputationSociete = new  PersonnalisationViewModel();
        public PersonnalisationViewModel ImputationSociete
        {
            get { return _imputationSociete; }
            set { SetProperty(ref _imputationSociete, value); }
        }

        private PersonnalisationViewModel _refExterne = new  PersonnalisationViewModel();
        public PersonnalisationViewModel RefExterne
        {
            get { return _refExterne; }
            set { SetProperty(ref _refExterne, value); }
        }

        private PersonnalisationViewModel _dateTransfert = new  PersonnalisationViewModel();
        public PersonnalisationViewModel DateTransfert
        {
            get { return _dateTransfert; }
            set { SetProperty(ref _dateTransfert, value); }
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
        /// Leaves all sixteen properties at their default view models; Load must be called to
        /// attach stored settings to them.
        /// </summary>
        public PersonnalisationFactureAchat() : base()
        {
        }

        /// <summary>
        /// Each field lookup is its own linear scan, so a list of n entries is walked sixteen
        /// times. Names are compared with string ==, which is ordinal and case-sensitive: an entry
        /// whose Property is "note" does not match Note, and entries naming none of the sixteen
        /// fields are ignored here.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Runs before the lookups, so the ReadOnly value read below is whatever base.Load
            // leaves in it. If the list is null and base.Load returns normally, the first
            // FirstOrDefault call throws ArgumentNullException.
            base.Load(persos);

            // Reused for every lookup; each FirstOrDefault result overwrites it, so a match for
            // one field never carries over to the next.
            PersonnalisationModel tempPerso = null;

            // When no entry has this name, FirstOrDefault yields null and the view model is still
            // created, built from null.
            tempPerso = persos.FirstOrDefault(x => x.Property == "NumeroFacture");
            NumeroFacture = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "Statut");
            Statut = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "DateFacture");
            DateFacture = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "DateComptable");
            DateComptable = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "DateEcheance");
            DateEcheance = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "Devise");
            Devise = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "MontantHT");
            MontantHT = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "MontantTTC");
            MontantTTC = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            // With duplicates the first entry wins: for a list holding Note(A) then Note(B), Note
            // is built from A and B is never read.
            tempPerso = persos.FirstOrDefault(x => x.Property == "Note");
            Note = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "Avoir");
            Avoir = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "ModeReglement");
            ModeReglement = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "ImputationSociete");
            ImputationSociete = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "RefExterne");
            RefExterne = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "DateTransfert");
            DateTransfert = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            // The same name is looked up in the file customisation class, but each class searches
            // only the list passed to its own Load.
            tempPerso = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new  PersonnalisationViewModel(tempPerso, ReadOnly);

            tempPerso = persos.FirstOrDefault(x => x.Property == "Libelle");
            // Last field. After this line every one of the sixteen properties has been replaced,
            // including those whose name was absent from the list.
            Libelle = new  PersonnalisationViewModel(tempPerso, ReadOnly);

        }
    }

}
