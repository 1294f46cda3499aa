/*
 * Holds the customization settings for one pay-element record as eight PersonnalisationViewModel
 * wrappers, one per field, such as the flat amount, cap, label or last sync date. Each wrapper
 * starts as an empty instance, so the properties are never null before loading. Load first hands
 * the list to the base class. Then, for each field, it takes the first entry whose Property text
 * matches that field's name and wraps it with the current ReadOnly flag. Every later Load call
 * replaces all eight wrappers rather than updating them in place.
 */
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationElementPaye : PersonnalisationObject
    {
        public PersonnalisationElementPaye() 
        {
           
        }

        /// <summary>
        /// A default empty wrapper keeps this property non-null until Load runs; the other seven
        /// fields follow the same pattern.
        /// </summary>
        private PersonnalisationViewModel _montantForfaitaire = new PersonnalisationViewModel();

        public PersonnalisationViewModel MontantForfaitaire
        {
            get
            {
                return _montantForfaitaire;
            }
            set
            {
                SetProperty(ref _montantForfaitaire, value);
            }
        }

        private PersonnalisationViewModel _montantPlafond = new PersonnalisationViewModel();

        public PersonnalisationViewModel MontantPlafond
        {
            get
            {
                return _montantPlafond;
            }
            set
            {
                SetProperty(ref _montantPlafond, value);
            }
        }

        private PersonnalisationViewModel _interventionObligatoire = new PersonnalisationViewModel();

        public PersonnalisationViewModel InterventionObligatoire
        {
            get
            {
                return _interventionObligatoire;
            }
            set
            {
                SetProperty(ref _interventionObligatoire, value);
            }
        }

        private PersonnalisationViewModel _modeSaisieMontant = new PersonnalisationViewModel();

        public PersonnalisationViewModel ModeSaisieMontant
        {
            get
            {
                return _modeSaisieMontant;
            }
            set
            {
                SetProperty(ref _modeSaisieMontant, value);
            }
        }

        private PersonnalisationViewModel _typeElementPaye = new PersonnalisationViewModel();

        public PersonnalisationViewModel TypeElementPaye
        {
            get
            {
                return _typeElementPaye;
            }
            set
            {
                SetProperty(ref _typeElementPaye, value);
            }
        }

        private PersonnalisationViewModel _typeAchatVente = new PersonnalisationViewModel();

        public PersonnalisationViewModel TypeAchatVente
        {
            get
            {
                return _typeAchatVente;
            }
            set
            {
                SetProperty(ref _typeAchatVente, value);
            }
        }

        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get
            {
                return _dateDerniereSynchro;
            }
            set
            {
                SetProperty(ref _dateDerniereSynchro, value);
            }
        }

        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();

        public PersonnalisationViewModel Libelle
        {
            get
            {
                return _libelle;
            }
            set
            {
                SetProperty(ref _libelle, value);
            }
        }

        /// <summary>
        /// Rebuilds all eight wrappers from the list. Entries whose Property matches none of the
        /// eight names are not used here.
        /// </summary>
        public override void Load(System.Collections.Generic.List<PersonnalisationModel> persos)
        {
            // This call runs before the lookups, so the ReadOnly value passed to each wrapper
            // below is whatever state the base Load leaves behind.
            base.Load(persos);

            PersonnalisationModel perso = null;
            // Matching is exact, case-sensitive string equality. If the list has duplicates, the
            // first entry wins. If nothing matches, perso is null and the wrapper is built from
            // null.
            perso = persos.FirstOrDefault(x => x.Property == "MontantForfaitaire");
            // Example: an entry with Property "MontantForfaitaire" becomes the new
            // MontantForfaitaire wrapper. A list that lacks such an entry still replaces the old
            // wrapper with one built from null.
            MontantForfaitaire = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "MontantPlafond");
            MontantPlafond = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "InterventionObligatoire");
            InterventionObligatoire = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ModeSaisieMontant");
            ModeSaisieMontant = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "TypeElementPaye");
            TypeElementPaye = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "TypeAchatVente");
            TypeAchatVente = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly);
            // The same perso variable is reassigned before every wrapper is built, so a missing
            // entry yields null here rather than the previous field's entry.
            perso = persos.FirstOrDefault(x => x.Property == "Libelle");
            Libelle = new PersonnalisationViewModel(perso, ReadOnly);
        }

    }
}
