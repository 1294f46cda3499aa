/*
 * Keeps one PersonnalisationViewModel slot for each of twenty-one named fields on top of
 * PersonnalisationObject, and rebuilds them all from a list of PersonnalisationModel entries.
 * Before Load runs, each slot holds an instance made with the parameterless constructor, so a
 * binding reads a non-null object from the start. Load first hands the same list to the base
 * class. Then, for every slot in turn, it takes the first entry whose Property string equals that
 * slot's key and wraps it with the current ReadOnly flag. It assigns the result through the slot's
 * property setter. Entries whose key matches no slot are not read by this class's part of Load.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationCompteurMesure : PersonnalisationObject
    {

        /// <summary>
        /// Each field starts as a default-constructed view model so its property never returns null
        /// before Load; Load then replaces every one of these twenty-one instances, whether or not
        /// the list holds an entry for it.
        /// </summary>
        private PersonnalisationViewModel _codeParc = new PersonnalisationViewModel();
        private PersonnalisationViewModel _codeBarreExterne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _sensValeurRelevee = new PersonnalisationViewModel();
        private PersonnalisationViewModel _suiviHistorique = new PersonnalisationViewModel();
        private PersonnalisationViewModel _valeurReelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _borneMin = new PersonnalisationViewModel();
        private PersonnalisationViewModel _borneMax = new PersonnalisationViewModel();
        private PersonnalisationViewModel _valeurLue = new PersonnalisationViewModel();
        private PersonnalisationViewModel _limiteCompteur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateHeureReleve = new PersonnalisationViewModel();
        private PersonnalisationViewModel _consigneProchainRelevage = new PersonnalisationViewModel();
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        private PersonnalisationViewModel _lieu = new PersonnalisationViewModel();
        private PersonnalisationViewModel _uniteComptageMesure = new PersonnalisationViewModel();
        private PersonnalisationViewModel _grandeurPhysique = new PersonnalisationViewModel();
        private PersonnalisationViewModel _typeCompteur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _sousTypeCompteur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _derniereNatureRelevee = new PersonnalisationViewModel();
        private PersonnalisationViewModel _elementParc = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();


        #region Properties

        /// <summary>
        /// This setter, like every one below, stores through the base class's SetProperty rather
        /// than writing the field directly, so the assignments made in Load take the same path as
        /// any other assignment.
        /// </summary>
        public PersonnalisationViewModel CodeParc
        {
            get
            {
                return _codeParc;
            }
            set
            {
                SetProperty(ref _codeParc, value);
            }
        }

        public PersonnalisationViewModel CodeBarreExterne
        {
            get
            {
                return _codeBarreExterne;
            }
            set
            {
                SetProperty(ref _codeBarreExterne, value);
            }
        }

        public PersonnalisationViewModel SensValeurRelevee
        {
            get
            {
                return _sensValeurRelevee;
            }
            set
            {
                SetProperty(ref _sensValeurRelevee, value);
            }
        }

        public PersonnalisationViewModel SuiviHistorique
        {
            get
            {
                return _suiviHistorique;
            }
            set
            {
                SetProperty(ref _suiviHistorique, value);
            }
        }

        public PersonnalisationViewModel ValeurReelle
        {
            get
            {
                return _valeurReelle;
            }
            set
            {
                SetProperty(ref _valeurReelle, value);
            }
        }

        public PersonnalisationViewModel BorneMin
        {
            get
            {
                return _borneMin;
            }
            set
            {
                SetProperty(ref _borneMin, value);
            }
        }

        public PersonnalisationViewModel BorneMax
        {
            get
            {
                return _borneMax;
            }
            set
            {
                SetProperty(ref _borneMax, value);
            }
        }

        public PersonnalisationViewModel ValeurLue
        {
            get
            {
                return _valeurLue;
            }
            set
            {
                SetProperty(ref _valeurLue, value);
            }
        }

        public PersonnalisationViewModel LimiteCompteur
        {
            get
            {
                return _limiteCompteur;
            }
            set
            {
                SetProperty(ref _limiteCompteur, value);
            }
        }

        public PersonnalisationViewModel DateHeureReleve
        {
            get
            {
                return _dateHeureReleve;
            }
            set
            {
                SetProperty(ref _dateHeureReleve, value);
            }
        }

        public PersonnalisationViewModel ConsigneProchainRelevage
        {
            get
            {
                return _consigneProchainRelevage;
            }
            set
            {
                SetProperty(ref _consigneProchainRelevage, value);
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

        public PersonnalisationViewModel Lieu
        {
            get
            {
                return _lieu;
            }
            set
            {
                SetProperty(ref _lieu, value);
            }
        }

        public PersonnalisationViewModel UniteComptageMesure
        {
            get
            {
                return _uniteComptageMesure;
            }
            set
            {
                SetProperty(ref _uniteComptageMesure, value);
            }
        }

        public PersonnalisationViewModel GrandeurPhysique
        {
            get
            {
                return _grandeurPhysique;
            }
            set
            {
                SetProperty(ref _grandeurPhysique, value);
            }
        }

        public PersonnalisationViewModel TypeCompteur
        {
            get
            {
                return _typeCompteur;
            }
            set
            {
                SetProperty(ref _typeCompteur, value);
            }
        }

        public PersonnalisationViewModel SousTypeCompteur
        {
            get
            {
                return _sousTypeCompteur;
            }
            set
            {
                SetProperty(ref _sousTypeCompteur, value);
            }
        }

        public PersonnalisationViewModel DerniereNatureRelevee
        {
            get
            {
                return _derniereNatureRelevee;
            }
            set
            {
                SetProperty(ref _derniereNatureRelevee, value);
            }
        }

        public PersonnalisationViewModel ElementParc
        {
            get
            {
                return _elementParc;
            }
            set
            {
                SetProperty(ref _elementParc, value);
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
        /// All fields are already initialised where they are declared, so the constructor has
        /// nothing left to set.
        /// </summary>
        public PersonnalisationCompteurMesure()
        {
        }

        /// <summary>
        /// Rebuilds all twenty-one slots from persos. The list must not be null, since
        /// FirstOrDefault throws ArgumentNullException on a null source. A key absent from the list
        /// still yields a new slot, because FirstOrDefault then returns null and that null is what
        /// the constructor receives.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Runs before any slot is rebuilt, so the ReadOnly value passed to each new view model
            // below is the one in effect after base.Load returns, not the one from before the
            // call.
            base.Load(persos);

            // One variable serves every lookup; each assignment overwrites the previous match, so
            // no result carries over from one key to the next.
            PersonnalisationModel matchingModel = null;

            // The match is exact, case-sensitive string equality on Property. With duplicates,
            // e.g. two entries keyed "CodeParc", only the first in list order is used and the
            // second is never read. The literal must equal the stored Property text; renaming the
            // C# property does not change the key.
            matchingModel = persos.FirstOrDefault(x => x.Property == "CodeParc");
            // A new wrapper is built on every call, so the previous CodeParc instance is replaced
            // rather than updated. The ReadOnly flag is captured at construction, so a later
            // change to ReadOnly does not reach this slot until Load runs again.
            this.CodeParc = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "CodeBarreExterne");
            this.CodeBarreExterne = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "SensValeurRelevee");
            this.SensValeurRelevee = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "SuiviHistorique");
            this.SuiviHistorique = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "ValeurReelle");
            this.ValeurReelle = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "BorneMin");
            this.BorneMin = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "BorneMax");
            this.BorneMax = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "ValeurLue");
            this.ValeurLue = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "LimiteCompteur");
            this.LimiteCompteur = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            // Each lookup scans persos again from the start, so one Load makes up to twenty-one
            // passes. For a list of n entries that is at most 21·n comparisons, e.g. 210 for ten
            // entries.
            matchingModel = persos.FirstOrDefault(x => x.Property == "DateHeureReleve");
            this.DateHeureReleve = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "ConsigneProchainRelevage");
            this.ConsigneProchainRelevage = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "Note");
            this.Note = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "Lieu");
            this.Lieu = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "UniteComptageMesure");
            this.UniteComptageMesure = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            // Lookups are independent of one another, so their order here does not change which
            // model a slot receives; only the order of entries inside persos decides between
            // duplicates.
            matchingModel = persos.FirstOrDefault(x => x.Property == "GrandeurPhysique");
            this.GrandeurPhysique = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "TypeCompteur");
            this.TypeCompteur = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "SousTypeCompteur");
            this.SousTypeCompteur = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "DerniereNatureRelevee");
            this.DerniereNatureRelevee = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            matchingModel = persos.FirstOrDefault(x => x.Property == "ElementParc");
            this.ElementParc = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            // Worked case: for a list holding only entries keyed "Note" and "Lieu", just Note and
            // Lieu get a matched model, and the other nineteen slots, this one included, are built
            // from null.
            matchingModel = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            this.DateDerniereSynchro = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

            // This is the last slot rebuilt; a slot added to the class needs its own field,
            // property and lookup here, or it keeps its default instance after Load.
            matchingModel = persos.FirstOrDefault(x => x.Property == "Libelle");
            this.Libelle = new PersonnalisationViewModel(matchingModel, this.ReadOnly);

        }

        #endregion
    }
}
