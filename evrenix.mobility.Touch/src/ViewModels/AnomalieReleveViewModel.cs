/*
 * Maps an AnomalieReleve entity to bindable properties and back, and checks required fields
 * against a personalisation object. BindToView copies the entity's values into the properties, the
 * view edits those, and BindToEntity writes them back. A caller therefore loads before editing and
 * saves afterwards. Both methods do nothing while Entity is null. CheckMandatory reads only the
 * properties, so it sees edits that have not yet been written back.
 */
using dao;
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;
using System.ComponentModel.DataAnnotations;
using Xamarin.Forms;
using tools;
using evrenix.mobility.Touch.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// Holds an editable copy of each entity field. The entity itself changes only when
    /// BindToEntity runs.
    /// </summary>
    public class AnomalieReleveViewModel : EntityViewModel<AnomalieReleve>
    {
        /// <summary>
        /// Per-field settings, of which only the Required flags are read, in CheckMandatory. It
        /// starts as a new instance, so it is not null unless a caller assigns null.
        /// </summary>
        public PersonnalisationAnomalieReleve Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }
        PersonnalisationAnomalieReleve _personnalisation = new PersonnalisationAnomalieReleve();

        #region Properties
        private string _code;
        private string _note;
        private bool _autoriseReleveInferieur;
        private bool _autoriseAbsenceReleve;
        private bool _valeurRecevable;
        private bool _compatibleCompteur;
        private bool _compatibleMesure;
        private bool _compatibleEtat;
        private DateTime _dateDerniereSynchro;
        private string _libelle;

        public string Code { get => _code; set => SetProperty(ref _code, value); }
        public string Note { get => _note; set => SetProperty(ref _note, value); }
        public bool AutoriseReleveInferieur { get => _autoriseReleveInferieur; set => SetProperty(ref _autoriseReleveInferieur, value); }
        public bool AutoriseAbsenceReleve { get => _autoriseAbsenceReleve; set => SetProperty(ref _autoriseAbsenceReleve, value); }
        public bool ValeurRecevable { get => _valeurRecevable; set => SetProperty(ref _valeurRecevable, value); }
        public bool CompatibleCompteur { get => _compatibleCompteur; set => SetProperty(ref _compatibleCompteur, value); }
        public bool CompatibleMesure { get => _compatibleMesure; set => SetProperty(ref _compatibleMesure, value); }
        public bool CompatibleEtat { get => _compatibleEtat; set => SetProperty(ref _compatibleEtat, value); }
        public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
        public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }
        #endregion

        /// <summary>
        /// Adds nothing of its own and relies entirely on the base Init.
        /// </summary>
        public override Task Init(AnomalieReleve dao)
        {
            return base.Init(dao);
        }

        /// <summary>
        /// Overwrites every property from the entity, which discards any unsaved edits. It copies
        /// the same ten fields that BindToEntity writes back.
        /// </summary>
        public override void BindToView()
        {

            if (Entity != null)
            {
                Code = Entity.Code;
                Note = Entity.Note;
                AutoriseReleveInferieur = Entity.AutoriseReleveInferieur;
                AutoriseAbsenceReleve = Entity.AutoriseAbsenceReleve;
                ValeurRecevable = Entity.ValeurRecevable;
                CompatibleCompteur = Entity.CompatibleCompteur;
                CompatibleMesure = Entity.CompatibleMesure;
                CompatibleEtat = Entity.CompatibleEtat;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }
        /// <summary>
        /// Writes all ten properties back, including the booleans and DateDerniereSynchro, so
        /// saving replaces the stored values field by field.
        /// </summary>
        public override void BindToEntity()
        {

            if (Entity != null)
            {
                Entity.Code = Code;
                Entity.Note = Note;
                Entity.AutoriseReleveInferieur = AutoriseReleveInferieur;
                Entity.AutoriseAbsenceReleve = AutoriseAbsenceReleve;
                Entity.ValeurRecevable = ValeurRecevable;
                Entity.CompatibleCompteur = CompatibleCompteur;
                Entity.CompatibleMesure = CompatibleMesure;
                Entity.CompatibleEtat = CompatibleEtat;
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        /// <summary>
        /// Returns false at the first required field found missing, and true otherwise. Only Code,
        /// Note, DateDerniereSynchro and Libelle are checked; the six booleans are never rejected.
        /// A string counts as missing only when it is null or empty, so a single space passes.
        /// </summary>
        public bool CheckMandatory()
        {

            if (Personnalisation.Code.Required && string.IsNullOrEmpty(Code))
                return false;

            if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
                return false;

            // A date in 1901 or earlier counts as unset. The default DateTime, year 1, fails when
            // the date is required, while a date in 1902 passes.
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901)
                return false;

            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;

            return true;
        }
    }
}
