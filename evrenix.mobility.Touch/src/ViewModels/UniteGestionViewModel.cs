/*
 * Holds a UniteGestion entity's code, last sync date and label as bindable properties. BindToView
 * and BindToEntity copy these three values between Entity and the properties, doing nothing while
 * Entity is null. CheckMandatory reports whether every field flagged Required in Personnalisation
 * has a value.
 */
using dao;
using evrenix.mobility.Touch.ViewModels.Common;
using System;
using System.Threading.Tasks;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// this class represents the ViewModel for the UniteGestion
    /// </summary>
    public class UniteGestionViewModel : EntityViewModel<UniteGestion>
    {
        private PersonnalisationUniteGestion _personnalisation = new PersonnalisationUniteGestion();
        /// <summary>
        /// Personnalisation for this ViewModel
        /// </summary>
        public PersonnalisationUniteGestion Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }
        private string _code;
        public string Code { get => _code; set => SetProperty(ref _code, value); }
        private DateTime _dateDerniereSynchro;
        public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
        private string _libelle;
        public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }
        /// <summary>
        /// Adds nothing to the base initialisation.
        /// </summary>
        public override Task Init(UniteGestion dao)
        {
            return base.Init(dao);
        }


        public override void BindToView()
        {
            // evaluate if the bind to entity properties is necessary
            if (Entity != null)
            {
                Code = Entity.Code;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        public override void BindToEntity()
        {
            // evaluate if the bind to view properties is necessary
            if (Entity != null)
            {
                Entity.Code = Code;
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        /// <summary>
        /// A required code or label fails when null or empty, while whitespace-only text passes. A
        /// required date fails when its year is 1901 or earlier, such as the default date of year
        /// 1.
        /// </summary>
        public bool CheckMandatory()
        {
            if (Personnalisation.Code.Required && string.IsNullOrEmpty(Code))
                return false;
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901)
                return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;

            return true;
        }
    }
}
