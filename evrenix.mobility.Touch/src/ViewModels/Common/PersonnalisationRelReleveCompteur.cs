/*
 * Keeps eight PersonnalisationViewModel slots on top of PersonnalisationObject and rebuilds them
 * from a list of PersonnalisationModel entries. Load passes the list to the base class first. It
 * then replaces each slot with a view model built from the first entry whose Property equals the
 * slot's key, together with ReadOnly as it stands after the base call.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationRelReleveCompteur : PersonnalisationObject
    {

        /// <summary>
        /// Default instances keep each property non-null until Load replaces all eight.
        /// </summary>
        private PersonnalisationViewModel _numeroOrdre = new PersonnalisationViewModel();
        private PersonnalisationViewModel _releveObligatoire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _compteur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _natureReleve = new PersonnalisationViewModel();
        private PersonnalisationViewModel _operation = new PersonnalisationViewModel();
        private PersonnalisationViewModel _proprieteDesc = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();


        #region Properties

        /// <summary>
        /// Setters store through the base class's SetProperty rather than the field, which is the
        /// path Load's assignments take.
        /// </summary>
        public PersonnalisationViewModel NumeroOrdre
        {
            get
            {
                return _numeroOrdre;
            }
            set
            {
                SetProperty(ref _numeroOrdre, value);
            }
        }

        public PersonnalisationViewModel ReleveObligatoire
        {
            get
            {
                return _releveObligatoire;
            }
            set
            {
                SetProperty(ref _releveObligatoire, value);
            }
        }

        public PersonnalisationViewModel Compteur
        {
            get
            {
                return _compteur;
            }
            set
            {
                SetProperty(ref _compteur, value);
            }
        }

        public PersonnalisationViewModel NatureReleve
        {
            get
            {
                return _natureReleve;
            }
            set
            {
                SetProperty(ref _natureReleve, value);
            }
        }

        public PersonnalisationViewModel Operation
        {
            get
            {
                return _operation;
            }
            set
            {
                SetProperty(ref _operation, value);
            }
        }

        public PersonnalisationViewModel ProprieteDesc
        {
            get
            {
                return _proprieteDesc;
            }
            set
            {
                SetProperty(ref _proprieteDesc, value);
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
        public PersonnalisationRelReleveCompteur()
        {
        }

        /// <summary>
        /// persos must not be null, since FirstOrDefault throws on a null source. An unmatched key
        /// makes the slot's view model be built from null.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Runs before the lookups so the ReadOnly flag captured by each new slot reflects
            // whatever base.Load leaves in place.
            base.Load(persos);

            PersonnalisationModel matchingModel = null;

            // Exact, case-sensitive match; among duplicates only the first in list order is used.
            // For a list of ten entries the eight lookups make at most 80 comparisons.
            matchingModel = persos.FirstOrDefault(x => x.Property == "NumeroOrdre");
            this.NumeroOrdre = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "ReleveObligatoire");
            this.ReleveObligatoire = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "Compteur");
            this.Compteur = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "NatureReleve");
            this.NatureReleve = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "Operation");
            this.Operation = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "ProprieteDesc");
            this.ProprieteDesc = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            this.DateDerniereSynchro = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            // Worked case: a list with only "Compteur" and "Libelle" entries gives matched models
            // to those two slots, and the other six are built from null.
            matchingModel = persos.FirstOrDefault(x => x.Property == "Libelle");
            this.Libelle = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

        }

        #endregion
    }
}
