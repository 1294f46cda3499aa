/*
 * Holds four per-field settings wrappers for a resource, named Code, Note, DateDerniereSynchro and
 * Libelle. Load runs the base loading, then picks each field's entry from the list by its Property
 * name and wraps it together with the current ReadOnly value.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationRessource : PersonnalisationObject
    {
        /// <summary>
        /// Fields start as default instances, so the getters return non-null wrappers even before
        /// Load runs.
        /// </summary>
        private PersonnalisationViewModel _code = new PersonnalisationViewModel();
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();

        public PersonnalisationRessource()
        {
        }
        public PersonnalisationViewModel Code
        {
            get => _code;
            set => SetProperty(ref _code, value, null, nameof(Code));
        }
        public PersonnalisationViewModel Note
        {
            get => _note;
            set => SetProperty(ref _note, value, null, nameof(Note));
        }
        public PersonnalisationViewModel DateDerniereSynchro
        {
            get => _dateDerniereSynchro;
            set => SetProperty(ref _dateDerniereSynchro, value, null, nameof(DateDerniereSynchro));
        }
        public PersonnalisationViewModel Libelle
        {
            get => _libelle;
            set => SetProperty(ref _libelle, value, null, nameof(Libelle));
        }

        /// <summary>
        /// Replaces all four wrappers. A field with no matching entry gets a null model, and if
        /// names repeat, the first match wins.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            base.Load(persos);

            var persoModel = persos.FirstOrDefault(x => x.Property == "Code");
            // ReadOnly is read after base.Load, so any value that call leaves is what each wrapper
            // receives.
            Code = new PersonnalisationViewModel(persoModel, ReadOnly);

            persoModel = persos.FirstOrDefault(x => x.Property == "Note");
            Note = new PersonnalisationViewModel(persoModel, ReadOnly);

            persoModel = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(persoModel, ReadOnly);

            persoModel = persos.FirstOrDefault(x => x.Property == "Libelle");
            Libelle = new PersonnalisationViewModel(persoModel, ReadOnly);
        }
    }
}
