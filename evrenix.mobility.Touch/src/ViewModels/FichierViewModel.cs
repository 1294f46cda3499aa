/*
 * Mirrors the fields of a Fichier entity as bindable properties. BindToView copies them in from
 * Entity and BindToEntity copies them back, and both do nothing when Entity is null.
 * CheckMandatory reads the Personnalisation rules and returns false at the first required field
 * that has no value.
 */
using System;
using dao;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;
using Xamarin.Forms.Internals;

namespace evrenix.mobility.Touch.ViewModels
{
    [Preserve(AllMembers = true)]
    public class FichierViewModel : EntityViewModel<Fichier>
    {
        public PersonnalisationFichier Personnalisation
        {
            get => _personnalisation; 
            set => SetProperty(ref _personnalisation, value);
        }

        /// <summary>
        /// A fresh rules object is in place from the start, so CheckMandatory can run before any
        /// other Personnalisation is set.
        /// </summary>
        private PersonnalisationFichier _personnalisation = new PersonnalisationFichier();
        
        private string _nom;
        public string Nom {get => _nom; set => SetProperty(ref _nom, value);}
        
        private string _chemin;
        public string Chemin {get => _chemin; set => SetProperty(ref _chemin, value);}
        
        private string _note;
        public string Note {get => _note; set => SetProperty(ref _note, value);}
        
        /// <summary>
        /// Copied both ways by the bind methods, but CheckMandatory never tests it, so this flag
        /// cannot make the form fail.
        /// </summary>
        private bool _enBase;
        public bool EnBase {get => _enBase; set => SetProperty(ref _enBase, value);}
        
        private DateTime _dateDerniereSynchro;
        public DateTime DateDerniereSynchro {get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value);}
        
        private string _libelle;
        public string Libelle {get => _libelle; set => SetProperty(ref _libelle, value);}


        public override Task Init(Fichier dao)
        {
            return base.Init(dao);
        }
 
        public override void BindToView()
        {
            if (Entity != null)
            {
                Nom = Entity.Nom;
                Chemin = Entity.Chemin;
                Note = Entity.Note;
                EnBase = Entity.EnBase;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        public override void BindToEntity()
        {
            if (Entity != null)
            {
                // Entity fields are overwritten with whatever the properties hold, including null
                // strings.
                Entity.Nom = Nom;
                Entity.Chemin = Chemin;
                Entity.Note = Note;
                Entity.EnBase = EnBase;
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }
        
        public bool CheckMandatory()
        {
            // Null and "" both count as missing for the string fields, and the first required miss
            // returns false at once.
            if(Personnalisation.Nom.Required && string.IsNullOrEmpty(Nom))
            {
                return false;
            }
            if(Personnalisation.Chemin.Required && string.IsNullOrEmpty(Chemin))
            {
                return false;
            }
            if(Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
            {
                return false;
            }
            // A date passes only with a year above 1901. An unset DateTime, year 1, fails when
            // required.
            if(Personnalisation.DateDerniereSynchro.Required && !(DateDerniereSynchro.Year > 1901))
            {
                return false;
            }
            if(Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
            {
                return false;
            }

            // True when every required field has a value, and also when nothing is marked
            // required.
            return true;
        }
    }
}
