/*
 * Groups per-field customisation settings for a reading anomaly, with one
 * PersonnalisationViewModel per field. Each field starts as an empty view model, so every property
 * is non-null before Load runs. Load replaces all ten fields from a list of PersonnalisationModel
 * entries matched by property name. Each new view model receives the ReadOnly value as it stands
 * after the base Load has run.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common

{
    public class PersonnalisationAnomalieReleve : PersonnalisationObject
    {
        public PersonnalisationAnomalieReleve() : base()
        {
        }
        /// <summary>
        /// Each setter goes through the inherited SetProperty. Load always assigns a new instance,
        /// so every field is replaced on each load.
        /// </summary>
        private PersonnalisationViewModel _code = new PersonnalisationViewModel();
        public PersonnalisationViewModel Code { get { return _code; } set { SetProperty(ref _code, value); } }
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        public PersonnalisationViewModel Note { get { return _note; } set { SetProperty(ref _note, value); } }
        private PersonnalisationViewModel _autoriseReleveInferieur = new PersonnalisationViewModel();
        public PersonnalisationViewModel AutoriseReleveInferieur { get { return _autoriseReleveInferieur; } set { SetProperty(ref _autoriseReleveInferieur, value); } }
        private PersonnalisationViewModel _autoriseAbsenceReleve = new PersonnalisationViewModel();
        public PersonnalisationViewModel AutoriseAbsenceReleve { get { return _autoriseAbsenceReleve; } set { SetProperty(ref _autoriseAbsenceReleve, value); } }
        private PersonnalisationViewModel _valeurRecevable = new PersonnalisationViewModel();
        public PersonnalisationViewModel ValeurRecevable { get { return _valeurRecevable; } set { SetProperty(ref _valeurRecevable, value); } }
        private PersonnalisationViewModel _compatibleCompteur = new PersonnalisationViewModel();
        public PersonnalisationViewModel CompatibleCompteur { get { return _compatibleCompteur; } set { SetProperty(ref _compatibleCompteur, value); } }
        private PersonnalisationViewModel _compatibleMesure = new PersonnalisationViewModel();
        public PersonnalisationViewModel CompatibleMesure { get { return _compatibleMesure; } set { SetProperty(ref _compatibleMesure, value); } }
        private PersonnalisationViewModel _compatibleEtat = new PersonnalisationViewModel();
        public PersonnalisationViewModel CompatibleEtat { get { return _compatibleEtat; } set { SetProperty(ref _compatibleEtat, value); } }
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        public PersonnalisationViewModel DateDerniereSynchro { get { return _dateDerniereSynchro; } set { SetProperty(ref _dateDerniereSynchro, value); } }
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        public PersonnalisationViewModel Libelle { get { return _libelle; } set { SetProperty(ref _libelle, value); } }

        /// <summary>
        /// Needs a non-null list, because FirstOrDefault throws on null; the list is scanned once
        /// per field, ten times in all. An empty list or a missing name leaves prop null, and a
        /// view model is still built from that null, so every property is replaced even when no
        /// setting exists for it.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Runs first so that any state the base class sets from the same list, such as
            // ReadOnly, is in place before it is passed to each new view model below.
            base.Load(persos);
            PersonnalisationModel prop = null;
            // Matching on Property is exact and case-sensitive, and when names repeat, the first
            // entry in list order wins. Example: entries named "code" and "Code", in that order,
            // yield the second one.
            prop = persos.FirstOrDefault(x => x.Property == "Code");
            Code = new PersonnalisationViewModel(prop, ReadOnly);
            prop = persos.FirstOrDefault(x => x.Property == "Note");
            Note = new PersonnalisationViewModel(prop, ReadOnly);
            prop = persos.FirstOrDefault(x => x.Property == "AutoriseReleveInferieur");
            AutoriseReleveInferieur = new PersonnalisationViewModel(prop, ReadOnly);
            prop = persos.FirstOrDefault(x => x.Property == "AutoriseAbsenceReleve");
            AutoriseAbsenceReleve = new PersonnalisationViewModel(prop, ReadOnly);
            prop = persos.FirstOrDefault(x => x.Property == "ValeurRecevable");
            ValeurRecevable = new PersonnalisationViewModel(prop, ReadOnly);
            prop = persos.FirstOrDefault(x => x.Property == "CompatibleCompteur");
            CompatibleCompteur = new PersonnalisationViewModel(prop, ReadOnly);
            prop = persos.FirstOrDefault(x => x.Property == "CompatibleMesure");
            CompatibleMesure = new PersonnalisationViewModel(prop, ReadOnly);
            prop = persos.FirstOrDefault(x => x.Property == "CompatibleEtat");
            CompatibleEtat = new PersonnalisationViewModel(prop, ReadOnly);
            prop = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(prop, ReadOnly);
            prop = persos.FirstOrDefault(x => x.Property == "Libelle");
            // Being last has no effect on the result, since each lookup scans the whole list on
            // its own.
            Libelle = new PersonnalisationViewModel(prop, ReadOnly);
        }

    }


}
