/*
 * Keeps ten PersonnalisationViewModel slots on top of PersonnalisationObject and rebuilds them
 * from a list of PersonnalisationModel entries. Each slot starts as a default instance. Load then
 * lets the base class handle the list first, and replaces every slot with a new view model built
 * from the first entry whose Property equals the slot's key, plus the current ReadOnly flag.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationConsigneIntervention : PersonnalisationObject
    {

        /// <summary>
        /// Declared with default instances so each property returns a non-null object before Load,
        /// which replaces all ten.
        /// </summary>
        private PersonnalisationViewModel _intervention = new PersonnalisationViewModel();
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        private PersonnalisationViewModel _origine = new PersonnalisationViewModel();
        private PersonnalisationViewModel _typeConsigne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _consigne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _contexteActivation = new PersonnalisationViewModel();
        private PersonnalisationViewModel _pictogramme = new PersonnalisationViewModel();
        private PersonnalisationViewModel _pictogrammePath = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();


        #region Properties

        /// <summary>
        /// Every setter here stores through the base class's SetProperty instead of writing the
        /// field, the same path Load uses.
        /// </summary>
        public PersonnalisationViewModel Intervention
        {
            get
            {
                return _intervention;
            }
            set
            {
                SetProperty(ref _intervention, value);
            }
        }

        public PersonnalisationViewModel Note
        {
            get
            {
                return _note;
            }
            set
            {
                SetProperty(ref _note, value);
            }
        }

        public PersonnalisationViewModel Origine
        {
            get
            {
                return _origine;
            }
            set
            {
                SetProperty(ref _origine, value);
            }
        }

        public PersonnalisationViewModel TypeConsigne
        {
            get
            {
                return _typeConsigne;
            }
            set
            {
                SetProperty(ref _typeConsigne, value);
            }
        }

        public PersonnalisationViewModel Consigne
        {
            get
            {
                return _consigne;
            }
            set
            {
                SetProperty(ref _consigne, value);
            }
        }

        public PersonnalisationViewModel ContexteActivation
        {
            get
            {
                return _contexteActivation;
            }
            set
            {
                SetProperty(ref _contexteActivation, value);
            }
        }

        public PersonnalisationViewModel Pictogramme
        {
            get
            {
                return _pictogramme;
            }
            set
            {
                SetProperty(ref _pictogramme, value);
            }
        }

        public PersonnalisationViewModel PictogrammePath
        {
            get
            {
                return _pictogrammePath;
            }
            set
            {
                SetProperty(ref _pictogrammePath, value);
            }
        }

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


        #endregion

        #region Methods
        /// <summary>
        /// Field initialisers already set every slot, so the constructor body is empty.
        /// </summary>
        public PersonnalisationConsigneIntervention()
        {
        }

        /// <summary>
        /// persos must not be null, because FirstOrDefault throws on a null source. A key with no
        /// entry gives the slot a view model built from null, since FirstOrDefault returns null
        /// when nothing matches.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Called first so the ReadOnly value read for each slot below is the one in effect
            // once the base class has processed the list.
            base.Load(persos);

            PersonnalisationModel matchingModel = null;

            // Matching is exact and case-sensitive; if two entries share "Intervention", only the
            // first in list order is used.
            matchingModel = persos.FirstOrDefault(x => x.Property == "Intervention");
            this.Intervention = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "Note");
            this.Note = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "Origine");
            this.Origine = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "TypeConsigne");
            this.TypeConsigne = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "Consigne");
            this.Consigne = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "ContexteActivation");
            this.ContexteActivation = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            // Equality is not a prefix test, so an entry keyed "PictogrammePath" never matches
            // here and only feeds the next slot.
            matchingModel = persos.FirstOrDefault(x => x.Property == "Pictogramme");
            this.Pictogramme = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "PictogrammePath");
            this.PictogrammePath = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            // Each lookup rescans the whole list, so ten entries cost at most 10·10 = 100
            // comparisons per Load.
            matchingModel = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            this.DateDerniereSynchro = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            // Last slot rebuilt; a new slot needs its own lookup here or it keeps its default
            // instance after Load.
            matchingModel = persos.FirstOrDefault(x => x.Property == "Libelle");
            this.Libelle = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

        }

        #endregion
    }
}
