/*
 * Builds the personalisation settings for the fields of a perspective element from a list of
 * PersonnalisationModel entries, keeping one PersonnalisationViewModel per field. Load first runs
 * the inherited load, then looks up each field's entry by its Property name and wraps it, together
 * with the inherited ReadOnly flag, in a new view model assigned through the property setter.
 * Until Load runs, every field holds a default-constructed view model.
 */
using System.Collections.Generic;
using System.Linq;
using evrenix.mobility.UIKit;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationElementPerspective : PersonnalisationObject
    {
        /// <summary>
        /// Each field starts as a parameterless PersonnalisationViewModel, so every property
        /// returns a non-null object even before Load has been called.
        /// </summary>
        PersonnalisationViewModel _code = new PersonnalisationViewModel();
        PersonnalisationViewModel _codePerspective = new PersonnalisationViewModel();
        PersonnalisationViewModel _appellation = new PersonnalisationViewModel();
        PersonnalisationViewModel _pere = new PersonnalisationViewModel();
        PersonnalisationViewModel _typePerspective = new PersonnalisationViewModel();
        PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        PersonnalisationViewModel _libelle = new PersonnalisationViewModel();

        public PersonnalisationElementPerspective() { }

        /// <summary>
        /// Setters go through the inherited SetProperty instead of writing the field directly; Load
        /// relies on this, because it assigns a whole new view model per field rather than changing
        /// the existing one.
        /// </summary>
        public PersonnalisationViewModel Code { get => _code; set => SetProperty(ref _code, value); }
        public PersonnalisationViewModel CodePerspective { get => _codePerspective; set => SetProperty(ref _codePerspective, value); }
        public PersonnalisationViewModel Appellation { get => _appellation; set => SetProperty(ref _appellation, value); }
        public PersonnalisationViewModel Pere { get => _pere; set => SetProperty(ref _pere, value); }
        public PersonnalisationViewModel TypePerspective { get => _typePerspective; set => SetProperty(ref _typePerspective, value); }
        public PersonnalisationViewModel DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
        public PersonnalisationViewModel Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }


        public override void Load(List<PersonnalisationModel> persos)
        {
            // The base load runs before the lookups, so ReadOnly is only read after it has
            // finished.
            base.Load(persos);

            PersonnalisationModel perso = null;

            // The match is an exact, case-sensitive string comparison on Property; if several
            // entries match, the first in list order wins, and if none matches, perso is null and
            // that null is passed to the constructor.
            perso = persos.FirstOrDefault(x => x.Property == "Code");
            Code = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "CodePerspective");
            CodePerspective = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Appellation");
            Appellation = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Pere");
            Pere = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "TypePerspective");
            TypePerspective = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Libelle");
            Libelle = new PersonnalisationViewModel(perso, ReadOnly);


        }
    }
}
