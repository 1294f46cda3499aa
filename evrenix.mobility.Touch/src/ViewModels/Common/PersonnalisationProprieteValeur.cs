/*
 * Holds one personalization view model for each of fifteen properties and rebuilds all of them
 * from a list of personalization models. Each property starts as a default
 * PersonnalisationViewModel, so none is null before Load runs. Load runs the base Load first. For
 * each property, it then takes the first model whose Property string equals that property's name.
 * It wraps that model, with the inherited ReadOnly flag, in a new view model and assigns it
 * through the property setter.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// The keys searched in Load are string literals, not nameof expressions. Renaming a property
    /// therefore leaves its key unchanged, and each key must stay in step with the Property values
    /// the models carry.
    /// </summary>
    public class PersonnalisationProprieteValeur : PersonnalisationObject
    {
        /// <summary>
        /// The default instance keeps Identifiant non-null until Load replaces it, and every field
        /// below is initialized the same way.
        /// </summary>
        private PersonnalisationViewModel _identifiant = new PersonnalisationViewModel();
        public PersonnalisationViewModel Identifiant
        {
            get => _identifiant;
            // Assignment goes through SetProperty rather than writing the field directly, as in
            // every setter of this class.
            set => SetProperty(ref _identifiant, value);
        }

        private PersonnalisationViewModel _shapetype = new PersonnalisationViewModel();
        public PersonnalisationViewModel Shapetype
        {
            get => _shapetype;
            set => SetProperty(ref _shapetype, value);
        }

        private PersonnalisationViewModel _valeurString = new PersonnalisationViewModel();
        public PersonnalisationViewModel ValeurString
        {
            get => _valeurString;
            set => SetProperty(ref _valeurString, value);
        }

        private PersonnalisationViewModel _valeurInt = new PersonnalisationViewModel();
        public PersonnalisationViewModel ValeurInt
        {
            get => _valeurInt;
            set => SetProperty(ref _valeurInt, value);
        }

        private PersonnalisationViewModel _valeurBool = new PersonnalisationViewModel();
        public PersonnalisationViewModel ValeurBool
        {
            get => _valeurBool;
            set => SetProperty(ref _valeurBool, value);
        }

        private PersonnalisationViewModel _valeurId = new PersonnalisationViewModel();
        public PersonnalisationViewModel ValeurId
        {
            get => _valeurId;
            set => SetProperty(ref _valeurId, value);
        }

        private PersonnalisationViewModel _valeurDecimal = new PersonnalisationViewModel();
        public PersonnalisationViewModel ValeurDecimal
        {
            get => _valeurDecimal;
            set => SetProperty(ref _valeurDecimal, value);
        }

        private PersonnalisationViewModel _valeurDate = new PersonnalisationViewModel();
        public PersonnalisationViewModel ValeurDate
        {
            get => _valeurDate;
            set => SetProperty(ref _valeurDate, value);
        }

        private PersonnalisationViewModel _valeurTexte = new PersonnalisationViewModel();
        public PersonnalisationViewModel ValeurTexte
        {
            get => _valeurTexte;
            set => SetProperty(ref _valeurTexte, value);
        }

        private PersonnalisationViewModel _description = new PersonnalisationViewModel();
        public PersonnalisationViewModel Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        private PersonnalisationViewModel _typeElementParc = new PersonnalisationViewModel();
        public PersonnalisationViewModel TypeElementParc
        {
            get => _typeElementParc;
            set => SetProperty(ref _typeElementParc, value);
        }

        private PersonnalisationViewModel _entite = new PersonnalisationViewModel();
        public PersonnalisationViewModel Entite
        {
            get => _entite;
            set => SetProperty(ref _entite, value);
        }

        private PersonnalisationViewModel _elementPerspective = new PersonnalisationViewModel();
        public PersonnalisationViewModel ElementPerspective
        {
            get => _elementPerspective;
            set => SetProperty(ref _elementPerspective, value);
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
        public PersonnalisationProprieteValeur() : base() { }

        /// <summary>
        /// Replaces all fifteen properties from persos. persos must not be null, since
        /// FirstOrDefault throws ArgumentNullException on a null source.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Runs before the lookups, so ReadOnly, which every constructor call below reads,
            // holds whatever value base.Load leaves in it.
            base.Load(persos);
            // Reused for each lookup, and holds null whenever no model carries the name being
            // searched.
            PersonnalisationModel perso = null;
            // The == comparison on strings is ordinal and case-sensitive, so a model with Property
            // "identifiant" is not matched. If two models both carry "Identifiant", only the first
            // in list order is used.
            perso = persos.FirstOrDefault(x => x.Property == "Identifiant");
            // A new view model is assigned even when perso is null, so a value from an earlier
            // Load is always replaced, never kept.
            Identifiant = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Shapetype");
            Shapetype = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ValeurString");
            ValeurString = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ValeurInt");
            ValeurInt = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ValeurBool");
            ValeurBool = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ValeurId");
            ValeurId = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ValeurDecimal");
            ValeurDecimal = new PersonnalisationViewModel(perso, ReadOnly);
            // Each remaining pair repeats the same first-match lookup and wrap, one property at a
            // time, in declaration order.
            perso = persos.FirstOrDefault(x => x.Property == "ValeurDate");
            ValeurDate = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ValeurTexte");
            ValeurTexte = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Description");
            Description = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "TypeElementParc");
            TypeElementParc = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Entite");
            Entite = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ElementPerspective");
            ElementPerspective = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Libelle");
            // Last lookup. Entries in persos whose Property matches none of the fifteen names are
            // ignored by this override.
            Libelle = new PersonnalisationViewModel(perso, ReadOnly);
        }
    }
}
