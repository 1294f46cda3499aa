/*
 * Mirrors the two editable fields of a Devise, DateDerniereSynchro and Libelle, in properties set
 * through SetProperty. BindToView and BindToEntity copy these fields between the view model and a
 * non-null Entity. CheckMandatory checks them against the Required flags of Personnalisation.
 */
using System;
using System.Threading.Tasks;
using dao;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
    public class DeviseViewModel : EntityViewModel<Devise>
    {		
        private PersonnalisationDevise _personnalisation = new PersonnalisationDevise();
        public PersonnalisationDevise Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }

        private DateTime _dateDerniereSynchro;
        public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }

        private string _libelle;
        public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }


        #region Accesseurs
        #region Méthodes

        /// <summary>
        /// Only delegates to the base initialisation.
        /// </summary>
        public override Task Init(Devise dao)
        {
            return base.Init(dao);
        }
        
        public override void BindToView()
        {
            if (Entity != null)
            {
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        public override void BindToEntity()
        {
            if (Entity != null)
            {
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        /// <summary>
        /// Fails when a required date has a year of 1901 or earlier, such as the default Year 1, or
        /// when a required Libelle is null or empty; otherwise returns true.
        /// </summary>
        public bool CheckMandatory()
        {

            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901 )
                return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;

            return true;
        }

        #endregion
        #endregion
    }
}
