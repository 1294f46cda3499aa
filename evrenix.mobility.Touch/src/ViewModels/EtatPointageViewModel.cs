/*
 * Holds four EtatPointage fields as bindable properties. BindToView copies them in from Entity and
 * BindToEntity copies them back, so edits on the properties reach the entity only when
 * BindToEntity runs. CheckMandatory uses the Personnalisation rules to decide whether every
 * required field has a value.
 */
using System;
using dao;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;
using Xamarin.Forms.Internals;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// Keeping all members through the Xamarin linker lets bindings that look properties up by name
    /// still find them.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class EtatPointageViewModel : EntityViewModel<EtatPointage>
    {
        public PersonnalisationEtatPointage Personnalisation
        {
            get => _personnalisation; 
            set => SetProperty(ref _personnalisation, value);
        }

        /// <summary>
        /// Starts with a fresh rules object, so CheckMandatory can read it before any other
        /// Personnalisation is assigned.
        /// </summary>
        private PersonnalisationEtatPointage _personnalisation = new PersonnalisationEtatPointage();
        
        private string _code;
        public string Code {get => _code; set => SetProperty(ref _code, value);}
        
        private string _note;
        public string Note {get => _note; set => SetProperty(ref _note, value);}
        
        private DateTime _dateDerniereSynchro;
        public DateTime DateDerniereSynchro {get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value);}
        
        private string _libelle;
        public string Libelle {get => _libelle; set => SetProperty(ref _libelle, value);}


        public override Task Init(EtatPointage dao)
        {
            return base.Init(dao);
        }
 
        public override void BindToView()
        {
            // With no Entity both bind methods do nothing, leaving the properties as they were.
            if (Entity != null)
            {
                Code = Entity.Code;
                Note = Entity.Note;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        public override void BindToEntity()
        {
            if (Entity != null)
            {
                Entity.Code = Code;
                Entity.Note = Note;
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }
        
        public bool CheckMandatory()
        {
            // Checks run in field order and return false at the first required field that is
            // empty. Null and "" both count as empty.
            if(Personnalisation.Code.Required && string.IsNullOrEmpty(Code))
            {
                return false;
            }
            if(Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
            {
                return false;
            }
            // A date counts as filled only when its year is above 1901. The default DateTime, year
            // 1, fails a required check, while a date in 1902 passes.
            if(Personnalisation.DateDerniereSynchro.Required && !(DateDerniereSynchro.Year > 1901))
            {
                return false;
            }
            if(Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
            {
                return false;
            }

            return true;
        }
    }
}
