/*
 * Mirrors a Statut entity's code, background and text colours, note, last sync date and label as
 * bindable properties. BindToView pulls them from Entity and BindToEntity pushes them back, each
 * doing nothing while Entity is null. All six fields are plain values, so the copy is one-to-one
 * with no lookups. CheckMandatory then judges the current property values against the Required
 * flags held in Personnalisation.
 */
using dao;
using evrenix.mobility.Touch.ViewModels.Common;
using System;
using System.Threading.Tasks;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// this class represents the ViewModel for the Statut
    /// </summary>
    public class StatutViewModel : EntityViewModel<Statut>
    {
        /// <summary>
        /// Supplies the Required flags; the default is a fresh instance created with the view
        /// model.
        /// </summary>
        private PersonnalisationStatut _personnalisation = new PersonnalisationStatut();
        /// <summary>
        /// Personnalisation for this ViewModel
        /// </summary>
        public PersonnalisationStatut Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }
        private string _code;
        public string Code { get => _code; set => SetProperty(ref _code, value); }
        private string _couleurFond;
        public string CouleurFond { get => _couleurFond; set => SetProperty(ref _couleurFond, value); }
        private string _couleurTexte;
        public string CouleurTexte { get => _couleurTexte; set => SetProperty(ref _couleurTexte, value); }
        private string _note;
        public string Note { get => _note; set => SetProperty(ref _note, value); }
        private DateTime _dateDerniereSynchro;
        public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
        private string _libelle;
        public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }
        public override Task Init(Statut dao)
        {
            return base.Init(dao);
        }


        /// <summary>
        /// Overwrites any unsaved edits in the properties with the entity's current values.
        /// </summary>
        public override void BindToView()
        {
            // evaluate if the bind to entity properties is necessary
            if (Entity != null)
            {
                Code = Entity.Code;
                CouleurFond = Entity.CouleurFond;
                CouleurTexte = Entity.CouleurTexte;
                Note = Entity.Note;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        /// <summary>
        /// Colour values are copied as strings with no format check here.
        /// </summary>
        public override void BindToEntity()
        {
            // evaluate if the bind to view properties is necessary
            if (Entity != null)
            {
                Entity.Code = Code;
                Entity.CouleurFond = CouleurFond;
                Entity.CouleurTexte = CouleurTexte;
                Entity.Note = Note;
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        public bool CheckMandatory()
        {
            if (Personnalisation.Code.Required && string.IsNullOrEmpty(Code))
                return false;
            if (Personnalisation.CouleurFond.Required && string.IsNullOrEmpty(CouleurFond))
                return false;
            if (Personnalisation.CouleurTexte.Required && string.IsNullOrEmpty(CouleurTexte))
                return false;
            if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
                return false;
            // Example: a date of 1900-06-01 has year 1900, which is <= 1901, so a required date
            // fails; 1902-01-01 passes.
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901)
                return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;

            // Fields whose Required flag is false are never looked at, so empty values there still
            // pass.
            return true;
        }
    }
}
