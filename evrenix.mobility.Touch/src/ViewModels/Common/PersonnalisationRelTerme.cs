/*
 * Gives a form, field by field, the display settings stored for it. Each property holds one
 * PersonnalisationViewModel. Load replaces all five from a list of PersonnalisationModel entries,
 * matched on their Property text. Load runs base.Load before any lookup, so the ReadOnly value
 * that every field receives is the one in place after the base has handled the same list. Each new
 * object is assigned through its property setter, never straight into the field.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de rel terme: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationRelTerme : PersonnalisationObject
    {
        /// <summary>
        /// Until Load runs, each field holds a default-constructed object, so bindings read a
        /// non-null object from the start.
        /// </summary>
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _entite = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _shapetype = new PersonnalisationViewModel();
        private PersonnalisationViewModel _terme = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationRelTerme()
        {
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel Entite
        {
            get { return _entite; }
            set { SetProperty(ref _entite, value); }
        }

        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel Shapetype
        {
            get { return _shapetype; }
            set { SetProperty(ref _shapetype, value); }
        }

        public PersonnalisationViewModel Terme
        {
            get { return _terme; }
            set { SetProperty(ref _terme, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            base.Load(persos);
            PersonnalisationModel pModel;

            // The key is the property's own name, compared with == (exact and case-sensitive).
            // Renaming a property also changes which stored entry it reads, and a second entry
            // with the same name is never used.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Entite));
            Entite = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Shapetype));
            Shapetype = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Terme));
            Terme = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
