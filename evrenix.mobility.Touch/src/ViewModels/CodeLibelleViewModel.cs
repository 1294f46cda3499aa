/*
 * Maps a CodeLibelle entity to bindable properties and back, and checks required fields against a
 * personalisation object. BindToView copies values from the entity, the view edits them, and
 * BindToEntity writes them back. Both methods skip their work when Entity is null. The parent link
 * is held as an id string in Parent plus a display label in ParentLibelle, and it is rebuilt as an
 * object from that id on write-back. CheckMandatory looks only at the properties, never at the
 * entity.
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
    public class CodeLibelleViewModel : EntityViewModel<dao.CodeLibelle>
    {
        /// <summary>
        /// Per-field settings whose Required flags drive CheckMandatory. It starts as a new
        /// instance.
        /// </summary>
        public PersonnalisationCodeLibelle Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }
        PersonnalisationCodeLibelle _personnalisation = new PersonnalisationCodeLibelle();

        #region Properties
        private string _code;
        private int _numeroOrdre;
        private string _couleurFond;
        private string _couleurTexte;
        private string _refExterne;
        private string _note;
        private string _parentLibelle;
        private string _parent;
        private DateTime _dateDerniereSynchro;
        private string _libelle;

        public string Code { get => _code; set => SetProperty(ref _code, value); }
        public int NumeroOrdre { get => _numeroOrdre; set => SetProperty(ref _numeroOrdre, value); }
        public string CouleurFond { get => _couleurFond; set => SetProperty(ref _couleurFond, value); }
        public string CouleurTexte { get => _couleurTexte; set => SetProperty(ref _couleurTexte, value); }
        public string RefExterne { get => _refExterne; set => SetProperty(ref _refExterne, value); }
        public string Note { get => _note; set => SetProperty(ref _note, value); }
        public string ParentLibelle { get => _parentLibelle; set => SetProperty(ref _parentLibelle, value); }
        public string Parent { get => _parent; set => SetProperty(ref _parent, value); }
        public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
        public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }
        #endregion

        /// <summary>
        /// Delegates entirely to the base Init.
        /// </summary>
        public override Task Init(dao.CodeLibelle dao)
        {
            return base.Init(dao);
        }

        /// <summary>
        /// Overwrites every property from the entity, which discards unsaved edits.
        /// </summary>
        public override void BindToView()
        {

            if (Entity != null)
            {
                Code = Entity.Code;
                NumeroOrdre = Entity.NumeroOrdre;
                CouleurFond = Entity.CouleurFond;
                CouleurTexte = Entity.CouleurTexte;
                RefExterne = Entity.RefExterne;
                Note = Entity.Note;
                // A missing parent gives an empty label rather than null.
                ParentLibelle = Entity.Parent?.Libelle ?? "";
                // Keeps only the parent's id here; BindToEntity turns that id back into an object.
                Parent = Entity.ParentId;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }
        /// <summary>
        /// ParentLibelle is never written back, so the parent is set from the Parent id alone.
        /// </summary>
        public override void BindToEntity()
        {

            if (Entity != null)
            {
                Entity.Code = Code;
                Entity.NumeroOrdre = NumeroOrdre;
                Entity.CouleurFond = CouleurFond;
                Entity.CouleurTexte = CouleurTexte;
                Entity.RefExterne = RefExterne;
                Entity.Note = Note;
                // Looks up the parent through DomainObjectFactory by the id in Parent. Changing
                // Parent, not ParentLibelle, is therefore what moves the entity to another parent.
                Entity.Parent = DomainObjectFactory.GetObject<dao.CodeLibelle>(Parent);
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        /// <summary>
        /// Returns false at the first required field found missing, and true otherwise.
        /// ParentLibelle is not checked; only the Parent id is.
        /// </summary>
        public bool CheckMandatory()
        {

            if (Personnalisation.Code.Required && string.IsNullOrEmpty(Code))
                return false;

            // A required NumeroOrdre must be positive. The int default of 0 and any negative value
            // fail, while 1 passes.
            if (Personnalisation.NumeroOrdre.Required && NumeroOrdre <= 0)
                return false;

            if (Personnalisation.CouleurFond.Required && string.IsNullOrEmpty(CouleurFond))
                return false;

            if (Personnalisation.CouleurTexte.Required && string.IsNullOrEmpty(CouleurTexte))
                return false;

            if (Personnalisation.RefExterne.Required && string.IsNullOrEmpty(RefExterne))
                return false;

            if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
                return false;

            // The parent counts as present whenever the id string is non-empty, whether or not an
            // object exists for it.
            if (Personnalisation.Parent.Required && string.IsNullOrEmpty(Parent))
                return false;

            // A date in 1901 or earlier counts as unset, so the default DateTime (year 1) fails
            // when the date is required.
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901)
                return false;

            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;

            return true;
        }
    }
}
