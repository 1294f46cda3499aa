/*
 * Builds the personalisation settings for the fields of an hourly rate from a list of
 * PersonnalisationModel entries, with one PersonnalisationViewModel per field. Load runs the
 * inherited load, then picks each field's entry by its Property name and wraps it, with the
 * inherited ReadOnly flag, in a new view model set through the property setter.
 */
using System.Collections.Generic;
using System.Linq;
using evrenix.mobility.UIKit;


namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationTauxHoraire : PersonnalisationObject
    {
        /// <summary>
        /// Default-constructed view models keep each property non-null until Load replaces them.
        /// </summary>
        PersonnalisationViewModel _code = new PersonnalisationViewModel();
        PersonnalisationViewModel _numeroOrdre = new PersonnalisationViewModel();
        PersonnalisationViewModel _astreinte = new PersonnalisationViewModel();
        PersonnalisationViewModel _articlePrestation = new PersonnalisationViewModel();
        PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        PersonnalisationViewModel _libelle = new PersonnalisationViewModel();

        public PersonnalisationTauxHoraire() { }

        public PersonnalisationViewModel Code { get => _code; set => SetProperty(ref _code, value); }
        public PersonnalisationViewModel NumeroOrdre { get => _numeroOrdre; set => SetProperty(ref _numeroOrdre, value); }
        public PersonnalisationViewModel Astreinte { get => _astreinte; set => SetProperty(ref _astreinte, value); }
        public PersonnalisationViewModel ArticlePrestation { get => _articlePrestation; set => SetProperty(ref _articlePrestation, value); }
        public PersonnalisationViewModel DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
        public PersonnalisationViewModel Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }


        public override void Load(List<PersonnalisationModel> persos)
        {
            // This call comes first so that ReadOnly, which is passed to every new view model
            // below, is read after the base load.
            base.Load(persos);

            PersonnalisationModel perso = null;

            // FirstOrDefault takes the first entry whose Property equals the name exactly; with no
            // such entry it yields null, and the field still receives a new view model built from
            // that null.
            perso = persos.FirstOrDefault(x => x.Property == "Code");
            Code = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "NumeroOrdre");
            NumeroOrdre = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Astreinte");
            Astreinte = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ArticlePrestation");
            ArticlePrestation = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Libelle");
            // A field added to this class also needs its own lookup in this method, or it keeps
            // the view model it held before Load.
            Libelle = new PersonnalisationViewModel(perso, ReadOnly);
        }
    }
}
