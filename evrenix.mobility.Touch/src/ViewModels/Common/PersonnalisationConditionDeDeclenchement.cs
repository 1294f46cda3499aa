/*
 * Holds one PersonnalisationViewModel per setting of a trigger condition and fills them from a
 * flat list of PersonnalisationModel entries. Every backing field starts as a parameterless
 * PersonnalisationViewModel, so each property has a value before Load runs. Load first calls the
 * base Load and then, for each of the 38 properties, finds the first entry whose Property string
 * equals that property's name. It then replaces the property with a new view model built from that
 * entry, or from null when none matches, together with the inherited ReadOnly value.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Each property is a PersonnalisationViewModel, not a raw value, so each setting carries its
    /// own entry and the ReadOnly value passed in by Load.
    /// </summary>
    public class PersonnalisationConditionDeDeclenchement : PersonnalisationObject
    {
        /// <summary>
        /// Only chains to the base constructor; the fields below get their default view models from
        /// their initializers.
        /// </summary>
        public PersonnalisationConditionDeDeclenchement() : base()
        {
        }

        /// <summary>
        /// Each field is initialized to a parameterless view model, so reading a property before
        /// Load gives that default object rather than null. It stays non-null until Load or a
        /// caller assigns something else.
        /// </summary>
        PersonnalisationViewModel _baseEnCombientieme = new PersonnalisationViewModel();
        /// <summary>
        /// All properties use this same pattern: the getter returns the field and the setter goes
        /// through the inherited SetProperty. Load assigns through the property, not the field, so
        /// its replacements also pass through SetProperty.
        /// </summary>
        public PersonnalisationViewModel BaseEnCombientieme { get { return _baseEnCombientieme; } set { SetProperty(ref _baseEnCombientieme, value); } }

        PersonnalisationViewModel _baseEnSemaine = new PersonnalisationViewModel();
        public PersonnalisationViewModel BaseEnSemaine { get { return _baseEnSemaine; } set { SetProperty(ref _baseEnSemaine, value); } }

        PersonnalisationViewModel _borneMax = new PersonnalisationViewModel();
        public PersonnalisationViewModel BorneMax { get { return _borneMax; } set { SetProperty(ref _borneMax, value); } }

        PersonnalisationViewModel _borneMin = new PersonnalisationViewModel();
        public PersonnalisationViewModel BorneMin { get { return _borneMin; } set { SetProperty(ref _borneMin, value); } }

        /// <summary>
        /// Load looks this property up by the literal "DeclenchementSurOff". Renaming the property
        /// without changing that string leaves it built from a null entry.
        /// </summary>
        PersonnalisationViewModel _declenchementSurOff = new PersonnalisationViewModel();
        public PersonnalisationViewModel DeclenchementSurOff { get { return _declenchementSurOff; } set { SetProperty(ref _declenchementSurOff, value); } }

        PersonnalisationViewModel _frequenceMini = new PersonnalisationViewModel();
        public PersonnalisationViewModel FrequenceMini { get { return _frequenceMini; } set { SetProperty(ref _frequenceMini, value); } }

        PersonnalisationViewModel _jourDuMois = new PersonnalisationViewModel();
        public PersonnalisationViewModel JourDuMois { get { return _jourDuMois; } set { SetProperty(ref _jourDuMois, value); } }

        PersonnalisationViewModel _periodiciteCalendaire = new PersonnalisationViewModel();
        public PersonnalisationViewModel PeriodiciteCalendaire { get { return _periodiciteCalendaire; } set { SetProperty(ref _periodiciteCalendaire, value); } }

        PersonnalisationViewModel _periodiciteCompteur = new PersonnalisationViewModel();
        public PersonnalisationViewModel PeriodiciteCompteur { get { return _periodiciteCompteur; } set { SetProperty(ref _periodiciteCompteur, value); } }

        /// <summary>
        /// The seven weekday properties, Dimanche to Samedi, each get their own entry. Load matches
        /// each by its own name string, so one weekday's settings never affect another's.
        /// </summary>
        PersonnalisationViewModel _dimanche = new PersonnalisationViewModel();
        public PersonnalisationViewModel Dimanche { get { return _dimanche; } set { SetProperty(ref _dimanche, value); } }

        PersonnalisationViewModel _lundi = new PersonnalisationViewModel();
        public PersonnalisationViewModel Lundi { get { return _lundi; } set { SetProperty(ref _lundi, value); } }

        PersonnalisationViewModel _mardi = new PersonnalisationViewModel();
        public PersonnalisationViewModel Mardi { get { return _mardi; } set { SetProperty(ref _mardi, value); } }

        PersonnalisationViewModel _mercredi = new PersonnalisationViewModel();
        public PersonnalisationViewModel Mercredi { get { return _mercredi; } set { SetProperty(ref _mercredi, value); } }

        PersonnalisationViewModel _jeudi = new PersonnalisationViewModel();
        public PersonnalisationViewModel Jeudi { get { return _jeudi; } set { SetProperty(ref _jeudi, value); } }

        PersonnalisationViewModel _vendredi = new PersonnalisationViewModel();
        public PersonnalisationViewModel Vendredi { get { return _vendredi; } set { SetProperty(ref _vendredi, value); } }

        PersonnalisationViewModel _samedi = new PersonnalisationViewModel();
        public PersonnalisationViewModel Samedi { get { return _samedi; } set { SetProperty(ref _samedi, value); } }

        /// <summary>
        /// The twelve month properties, Janvier to Decembre, follow the same one-entry-per-name
        /// rule as the weekdays. Aout and Fevrier are spelled here without accents, and Load's
        /// lookup strings are spelled the same way, so entries must use these exact spellings.
        /// </summary>
        PersonnalisationViewModel _janvier = new PersonnalisationViewModel();
        public PersonnalisationViewModel Janvier { get { return _janvier; } set { SetProperty(ref _janvier, value); } }

        PersonnalisationViewModel _fevrier = new PersonnalisationViewModel();
        public PersonnalisationViewModel Fevrier { get { return _fevrier; } set { SetProperty(ref _fevrier, value); } }

        PersonnalisationViewModel _mars = new PersonnalisationViewModel();
        public PersonnalisationViewModel Mars { get { return _mars; } set { SetProperty(ref _mars, value); } }

        PersonnalisationViewModel _avril = new PersonnalisationViewModel();
        public PersonnalisationViewModel Avril { get { return _avril; } set { SetProperty(ref _avril, value); } }

        PersonnalisationViewModel _mai = new PersonnalisationViewModel();
        public PersonnalisationViewModel Mai { get { return _mai; } set { SetProperty(ref _mai, value); } }

        PersonnalisationViewModel _juin = new PersonnalisationViewModel();
        public PersonnalisationViewModel Juin { get { return _juin; } set { SetProperty(ref _juin, value); } }

        PersonnalisationViewModel _juillet = new PersonnalisationViewModel();
        public PersonnalisationViewModel Juillet { get { return _juillet; } set { SetProperty(ref _juillet, value); } }

        PersonnalisationViewModel _aout = new PersonnalisationViewModel();
        public PersonnalisationViewModel Aout { get { return _aout; } set { SetProperty(ref _aout, value); } }

        PersonnalisationViewModel _septembre = new PersonnalisationViewModel();
        public PersonnalisationViewModel Septembre { get { return _septembre; } set { SetProperty(ref _septembre, value); } }

        PersonnalisationViewModel _octobre = new PersonnalisationViewModel();
        public PersonnalisationViewModel Octobre { get { return _octobre; } set { SetProperty(ref _octobre, value); } }

        PersonnalisationViewModel _novembre = new PersonnalisationViewModel();
        public PersonnalisationViewModel Novembre { get { return _novembre; } set { SetProperty(ref _novembre, value); } }

        PersonnalisationViewModel _decembre = new PersonnalisationViewModel();
        public PersonnalisationViewModel Decembre { get { return _decembre; } set { SetProperty(ref _decembre, value); } }


        /// <summary>
        /// These remaining settings sit after the calendar blocks. Load fills them in the same
        /// order they are declared.
        /// </summary>
        PersonnalisationViewModel _cible = new PersonnalisationViewModel();
        public PersonnalisationViewModel Cible { get { return _cible; } set { SetProperty(ref _cible, value); } }

        PersonnalisationViewModel _combientieme = new PersonnalisationViewModel();
        public PersonnalisationViewModel Combientieme { get { return _combientieme; } set { SetProperty(ref _combientieme, value); } }

        PersonnalisationViewModel _compteurMesure = new PersonnalisationViewModel();
        public PersonnalisationViewModel CompteurMesure { get { return _compteurMesure; } set { SetProperty(ref _compteurMesure, value); } }

        PersonnalisationViewModel _conditionModele = new PersonnalisationViewModel();
        public PersonnalisationViewModel ConditionModele { get { return _conditionModele; } set { SetProperty(ref _conditionModele, value); } }

        PersonnalisationViewModel _jourDeSemaine = new PersonnalisationViewModel();
        public PersonnalisationViewModel JourDeSemaine { get { return _jourDeSemaine; } set { SetProperty(ref _jourDeSemaine, value); } }

        PersonnalisationViewModel _mois = new PersonnalisationViewModel();
        public PersonnalisationViewModel Mois { get { return _mois; } set { SetProperty(ref _mois, value); } }

        PersonnalisationViewModel _typeConditionDeclenchement = new PersonnalisationViewModel();
        public PersonnalisationViewModel TypeConditionDeclenchement { get { return _typeConditionDeclenchement; } set { SetProperty(ref _typeConditionDeclenchement, value); } }

        PersonnalisationViewModel _uniteCalendaire = new PersonnalisationViewModel();
        public PersonnalisationViewModel UniteCalendaire { get { return _uniteCalendaire; } set { SetProperty(ref _uniteCalendaire, value); } }

        /// <summary>
        /// DateDerniereSynchro is held as a view model like every other setting. This class reads
        /// no date from it and does no conversion.
        /// </summary>
        PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        public PersonnalisationViewModel DateDerniereSynchro { get { return _dateDerniereSynchro; } set { SetProperty(ref _dateDerniereSynchro, value); } }

        PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        public PersonnalisationViewModel Libelle { get { return _libelle; } set { SetProperty(ref _libelle, value); } }

        /// <summary>
        /// Replaces every property with a fresh view model, so references taken from a property
        /// before the call still point to the old objects afterwards. persos must not be null,
        /// because FirstOrDefault throws on a null source. Each lookup is a separate linear scan,
        /// so a list of n entries costs up to 38·n string comparisons.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // The base Load runs before any lookup. ReadOnly is read only after it returns, so
            // whatever the base call leaves in inherited state is what every new view model
            // receives.
            base.Load(persos);

            // One variable is reused for every lookup. It is overwritten before each use, so a
            // missing entry yields null and never a value left over from the previous lookup.
            PersonnalisationModel perso = null;

            // The string == comparison is ordinal and case-sensitive, and FirstOrDefault keeps the
            // first match. For example, given entries ["BorneMin", "baseencombientieme",
            // "BaseEnCombientieme", "BaseEnCombientieme"], this picks the third entry. The
            // lowercase one is skipped, and the later duplicate is ignored.
            perso = persos.FirstOrDefault(x => x.Property == "BaseEnCombientieme");
            // When no entry matches, perso is null and is passed to the constructor as is. The
            // property therefore ends up as whatever PersonnalisationViewModel builds from a null
            // model, not the parameterless default from the field initializer.
            BaseEnCombientieme = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "BaseEnSemaine");
            BaseEnSemaine = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "BorneMax");
            BorneMax = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "BorneMin");
            BorneMin = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "DeclenchementSurOff");
            DeclenchementSurOff = new PersonnalisationViewModel(perso, ReadOnly);


            // Each lookup is independent of the others, so the order of these blocks only changes
            // the order of the setter calls, not which entry each property gets.
            perso = persos.FirstOrDefault(x => x.Property == "FrequenceMini");
            FrequenceMini = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "JourDuMois");
            JourDuMois = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "PeriodiciteCalendaire");
            PeriodiciteCalendaire = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "PeriodiciteCompteur");
            PeriodiciteCompteur = new PersonnalisationViewModel(perso, ReadOnly);

            // Weekday lookups: an entry list with only "Lundi" still replaces all seven weekday
            // properties, six of them from a null model.
            perso = persos.FirstOrDefault(x => x.Property == "Dimanche");
            Dimanche = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Lundi");
            Lundi = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Mardi");
            Mardi = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Mercredi");
            Mercredi = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Jeudi");
            Jeudi = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Vendredi");
            Vendredi = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Samedi");
            Samedi = new PersonnalisationViewModel(perso, ReadOnly);

            // The month keys must match the unaccented property names exactly. An entry whose
            // Property reads with an accent, or with a different case, would match nothing.
            perso = persos.FirstOrDefault(x => x.Property == "Janvier");
            Janvier = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Fevrier");
            Fevrier = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Mars");
            Mars = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Avril");
            Avril = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Mai");
            Mai = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Juin");
            Juin = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Juillet");
            Juillet = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Aout");
            Aout = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Septembre");
            Septembre = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Octobre");
            Octobre = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Novembre");
            Novembre = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Decembre");
            Decembre = new PersonnalisationViewModel(perso, ReadOnly);


            // Lookups for the remaining settings, in declaration order.
            perso = persos.FirstOrDefault(x => x.Property == "Cible");
            Cible = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Combientieme");
            Combientieme = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "CompteurMesure");
            CompteurMesure = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ConditionModele");
            ConditionModele = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "JourDeSemaine");
            JourDeSemaine = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Mois");
            Mois = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "TypeConditionDeclenchement");
            TypeConditionDeclenchement = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "UniteCalendaire");
            UniteCalendaire = new PersonnalisationViewModel(perso, ReadOnly);

            // DateDerniereSynchro is looked up by name like the others, with no special handling.
            perso = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly);

            // Libelle is the last assignment. Once Load returns, all 38 properties have been
            // replaced, whether or not their entries were found.
            perso = persos.FirstOrDefault(x => x.Property == "Libelle");
            Libelle = new PersonnalisationViewModel(perso, ReadOnly);

        }
    }
}
