/*
 * Holds one PersonnalisationViewModel for each of 28 named properties and rebuilds all of them
 * from a flat list of PersonnalisationModel entries. Before Load runs, every property already
 * holds a parameterless PersonnalisationViewModel, so bindings never see null. Load must run after
 * construction: it first calls the base Load, then looks up each entry by its Property string and
 * wraps it together with the inherited ReadOnly value. Each property setter goes through the
 * inherited SetProperty instead of writing its field directly.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// The property names in Load must stay identical to the string literals matched there. If a
    /// property is renamed without updating its literal, that property silently gets a view model
    /// built from a null entry.
    /// </summary>
    public class PersonnalisationHistoriqueCompteurMesure : PersonnalisationObject
    {
        /// <summary>
        /// Every field starts as a parameterless PersonnalisationViewModel, so a getter returns a
        /// usable object even when Load is never called. A field becomes null only if a caller
        /// assigns null through its setter.
        /// </summary>
        PersonnalisationViewModel _releveFait = new PersonnalisationViewModel();
        PersonnalisationViewModel _obligatoire = new PersonnalisationViewModel();
        PersonnalisationViewModel _valeurVide = new PersonnalisationViewModel();
        PersonnalisationViewModel _valeurLue = new PersonnalisationViewModel();
        PersonnalisationViewModel _valeurReelle = new PersonnalisationViewModel();
        PersonnalisationViewModel _numeroOrdre = new PersonnalisationViewModel();
        PersonnalisationViewModel _conformite = new PersonnalisationViewModel();
        PersonnalisationViewModel _conforme = new PersonnalisationViewModel();
        PersonnalisationViewModel _dateHeure = new PersonnalisationViewModel();
        PersonnalisationViewModel _consigneProchainReleve = new PersonnalisationViewModel();
        PersonnalisationViewModel _matriculeAppareil = new PersonnalisationViewModel();
        PersonnalisationViewModel _lieu = new PersonnalisationViewModel();
        PersonnalisationViewModel _intervention = new PersonnalisationViewModel();
        PersonnalisationViewModel _rapport = new PersonnalisationViewModel();
        PersonnalisationViewModel _compteurMesure = new PersonnalisationViewModel();
        PersonnalisationViewModel _proprieteDesc = new PersonnalisationViewModel();
        PersonnalisationViewModel _natureReleve = new PersonnalisationViewModel();
        PersonnalisationViewModel _anomalieReleve = new PersonnalisationViewModel();
        PersonnalisationViewModel _elementParc = new PersonnalisationViewModel();
        PersonnalisationViewModel _valeurString = new PersonnalisationViewModel();
        PersonnalisationViewModel _valeurTexte = new PersonnalisationViewModel();
        PersonnalisationViewModel _valeurInt = new PersonnalisationViewModel();
        PersonnalisationViewModel _valeurEnum = new PersonnalisationViewModel();
        PersonnalisationViewModel _valeurDecimal = new PersonnalisationViewModel();
        PersonnalisationViewModel _valeurBool = new PersonnalisationViewModel();
        PersonnalisationViewModel _valeurDate = new PersonnalisationViewModel();
        PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        /// <summary>
        /// Left empty because the field initializers above already give all 28 properties their
        /// default view models.
        /// </summary>
        public PersonnalisationHistoriqueCompteurMesure()
        {
        }
        /// <summary>
        /// All 28 properties follow this same pattern. The getter returns the field, and the setter
        /// passes the field by reference to SetProperty, so whatever that inherited method does
        /// when a value changes applies to each property.
        /// </summary>
        public PersonnalisationViewModel ReleveFait
        {
            get { return _releveFait; }
            set { SetProperty(ref _releveFait, value); }
        }
        public PersonnalisationViewModel Obligatoire
        {
            get { return _obligatoire; }
            set { SetProperty(ref _obligatoire, value); }
        }
        public PersonnalisationViewModel ValeurVide
        {
            get { return _valeurVide; }
            set { SetProperty(ref _valeurVide, value); }
        }
        public PersonnalisationViewModel ValeurLue
        {
            get { return _valeurLue; }
            set { SetProperty(ref _valeurLue, value); }
        }
        public PersonnalisationViewModel ValeurReelle
        {
            get { return _valeurReelle; }
            set { SetProperty(ref _valeurReelle, value); }
        }
        public PersonnalisationViewModel NumeroOrdre
        {
            get { return _numeroOrdre; }
            set { SetProperty(ref _numeroOrdre, value); }
        }
        public PersonnalisationViewModel Conformite
        {
            get { return _conformite; }
            set { SetProperty(ref _conformite, value); }
        }
        public PersonnalisationViewModel Conforme
        {
            get { return _conforme; }
            set { SetProperty(ref _conforme, value); }
        }
        public PersonnalisationViewModel DateHeure
        {
            get { return _dateHeure; }
            set { SetProperty(ref _dateHeure, value); }
        }
        public PersonnalisationViewModel ConsigneProchainReleve
        {
            get { return _consigneProchainReleve; }
            set { SetProperty(ref _consigneProchainReleve, value); }
        }
        public PersonnalisationViewModel MatriculeAppareil
        {
            get { return _matriculeAppareil; }
            set { SetProperty(ref _matriculeAppareil, value); }
        }
        public PersonnalisationViewModel Lieu
        {
            get { return _lieu; }
            set { SetProperty(ref _lieu, value); }
        }
        public PersonnalisationViewModel Intervention
        {
            get { return _intervention; }
            set { SetProperty(ref _intervention, value); }
        }
        public PersonnalisationViewModel Rapport
        {
            get { return _rapport; }
            set { SetProperty(ref _rapport, value); }
        }
        public PersonnalisationViewModel CompteurMesure
        {
            get { return _compteurMesure; }
            set { SetProperty(ref _compteurMesure, value); }
        }
        public PersonnalisationViewModel ProprieteDesc
        {
            get { return _proprieteDesc; }
            set { SetProperty(ref _proprieteDesc, value); }
        }
        public PersonnalisationViewModel NatureReleve
        {
            get { return _natureReleve; }
            set { SetProperty(ref _natureReleve, value); }
        }
        public PersonnalisationViewModel AnomalieReleve
        {
            get { return _anomalieReleve; }
            set { SetProperty(ref _anomalieReleve, value); }
        }
        public PersonnalisationViewModel ElementParc
        {
            get { return _elementParc; }
            set { SetProperty(ref _elementParc, value); }
        }
        public PersonnalisationViewModel ValeurString
        {
            get { return _valeurString; }
            set { SetProperty(ref _valeurString, value); }
        }
        public PersonnalisationViewModel ValeurTexte
        {
            get { return _valeurTexte; }
            set { SetProperty(ref _valeurTexte, value); }
        }
        public PersonnalisationViewModel ValeurInt
        {
            get { return _valeurInt; }
            set { SetProperty(ref _valeurInt, value); }
        }
        public PersonnalisationViewModel ValeurEnum
        {
            get { return _valeurEnum; }
            set { SetProperty(ref _valeurEnum, value); }
        }
        public PersonnalisationViewModel ValeurDecimal
        {
            get { return _valeurDecimal; }
            set { SetProperty(ref _valeurDecimal, value); }
        }
        public PersonnalisationViewModel ValeurBool
        {
            get { return _valeurBool; }
            set { SetProperty(ref _valeurBool, value); }
        }
        public PersonnalisationViewModel ValeurDate
        {
            get { return _valeurDate; }
            set { SetProperty(ref _valeurDate, value); }
        }
        /// <summary>
        /// Like every other property here, Load replaces this one wholesale with a new instance;
        /// nothing carries over from the previous view model.
        /// </summary>
        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }
        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        /// <summary>
        /// Rebuilds every property from persos by scanning the list once per property name, which
        /// means 28 linear passes, each stopping at its first match. A property with no matching
        /// entry is still reassigned, with a view model built from null. Calling Load again
        /// therefore resets properties that are missing from the new list rather than keeping their
        /// old view models.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Runs before any lookup, and ReadOnly is read only after it returns. Any value the
            // base Load leaves in ReadOnly is therefore the one passed to all 28 view models.
            base.Load(persos);

            // Reused as a scratch variable for every lookup below. Each lookup overwrites it
            // before use, so a value from one property never leaks into the next.
            PersonnalisationModel perso = null;

            // If persos is null and the base Load returns normally, this first FirstOrDefault
            // throws ArgumentNullException before any property is replaced. Each Property is
            // compared with == against the literal, which for strings is an exact, case-sensitive
            // match, so an entry named "relevefait" is not found here.
            perso = persos.FirstOrDefault(x => x.Property == "ReleveFait");
            // When no entry matched, perso is null here and is still passed to the constructor.
            // For example, with persos holding only an entry named "Lieu", ReleveFait and 26 other
            // properties receive view models built from null, and only Lieu gets its entry.
            ReleveFait = new PersonnalisationViewModel(perso, ReadOnly);

            // When the list contains duplicates, only the earliest entry counts. For example,
            // given two "Obligatoire" entries at positions 3 and 7, FirstOrDefault returns the one
            // at position 3 and the later entry is ignored.
            perso = persos.FirstOrDefault(x => x.Property == "Obligatoire");
            Obligatoire = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ValeurVide");
            ValeurVide = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ValeurLue");
            ValeurLue = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ValeurReelle");
            ValeurReelle = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "NumeroOrdre");
            NumeroOrdre = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Conformite");
            Conformite = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Conforme");
            Conforme = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "DateHeure");
            DateHeure = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ConsigneProchainReleve");
            ConsigneProchainReleve = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "MatriculeAppareil");
            MatriculeAppareil = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Lieu");
            Lieu = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Intervention");
            Intervention = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Rapport");
            Rapport = new PersonnalisationViewModel(perso, ReadOnly);

            // Each entry is matched by name alone, so list order only matters between duplicates.
            // An entry for "CompteurMesure" placed anywhere in the list is found, and each later
            // duplicate of it is ignored.
            perso = persos.FirstOrDefault(x => x.Property == "CompteurMesure");
            CompteurMesure = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ProprieteDesc");
            ProprieteDesc = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "NatureReleve");
            NatureReleve = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "AnomalieReleve");
            AnomalieReleve = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ElementParc");
            ElementParc = new PersonnalisationViewModel(perso, ReadOnly);

            // The typed value properties from ValeurString through ValeurDate each get their own
            // lookup and are filled independently. Supplying one of them has no effect on the
            // others.
            perso = persos.FirstOrDefault(x => x.Property == "ValeurString");
            ValeurString = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ValeurTexte");
            ValeurTexte = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ValeurInt");
            ValeurInt = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ValeurEnum");
            ValeurEnum = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ValeurDecimal");
            ValeurDecimal = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ValeurBool");
            ValeurBool = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ValeurDate");
            ValeurDate = new PersonnalisationViewModel(perso, ReadOnly);

            // Entries in persos whose Property matches none of the 28 literals are never read by
            // this method; only the base Load may still use them.
            perso = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly);

            // Last of the 28 lookups. With an empty persos list, every lookup returns null, so all
            // 28 properties end up holding view models built from null, each sharing the same
            // ReadOnly value.
            perso = persos.FirstOrDefault(x => x.Property == "Libelle");
            Libelle = new PersonnalisationViewModel(perso, ReadOnly);

        }
    }
}
