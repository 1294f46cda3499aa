/*
 * Presents a Consigne entity as bindable properties for an editing screen. BindToView copies the
 * entity's fields out, and BindToEntity copies them back; the linked type travels as an id string
 * and is rebuilt from that id through DomainObjectFactory on the way back. CheckMandatory
 * validates the current property values against the Required flags in Personnalisation. Neither
 * bind method does anything while Entity is null.
 */
using System;
using System.Threading.Tasks;
using dao;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
    public class ConsigneViewModel : EntityViewModel<Consigne>
    {
        private string _note;
        private string _typeConsigneLibelle;
        private string _typeConsigne;
        private byte[] _pictogramme;
        private DateTime _dateDerniereSynchro;
        private string _libelle;
        private PersonnalisationConsigne _personnalisation = new();

        public PersonnalisationConsigne Personnalisation
        {
            get => _personnalisation;
            set => SetProperty(ref _personnalisation, value);
        }

        public string Note
        {
            get => _note;
            set => SetProperty(ref _note, value);
        }

        /// <summary>
        /// Display text only, taken from the linked TypeConsigne's Libelle; BindToEntity ignores
        /// it.
        /// </summary>
        public string TypeConsigneLibelle
        {
            get => _typeConsigneLibelle;
            set => SetProperty(ref _typeConsigneLibelle, value);
        }

        public string TypeConsigne
        {
            get => _typeConsigne;
            set => SetProperty(ref _typeConsigne, value);
        }

        public byte[]? Pictogramme
        {
            get => _pictogramme;
            set => SetProperty(ref _pictogramme, value);
        }

        public DateTime DateDerniereSynchro
        {
            get => _dateDerniereSynchro;
            set => SetProperty(ref _dateDerniereSynchro, value);
        }

        public string Libelle
        {
            get => _libelle;
            set => SetProperty(ref _libelle, value);
        }

        public override Task Init(Consigne dao)
        {
            return base.Init(dao);
        }

        public override void BindToView()
        {
            if (Entity != null)
            {
                Note = Entity.Note;
                // An absent linked type gives an empty label, while TypeConsigne on the next line
                // still takes TypeConsigneId unchanged.
                TypeConsigneLibelle = Entity.TypeConsigne?.Libelle ?? "";
                TypeConsigne = Entity.TypeConsigneId;
                Pictogramme = Entity.Pictogramme;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        public override void BindToEntity()
        {
            if (Entity != null)
            {
                Entity.Note = Note;
                // Only the id string decides the linked type written back; the label is not used.
                Entity.TypeConsigne = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeConsigne);
                Entity.Pictogramme = Pictogramme;
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        public bool CheckMandatory()
        {
            // The first Required field that is null or empty makes the result false; fields whose
            // flag is off are skipped.
            if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note)) return false;
            if (Personnalisation.TypeConsigne.Required && string.IsNullOrEmpty(TypeConsigne)) return false;
            // Any year up to and including 1901 counts as unset, so the default DateTime value,
            // with year 1, fails.
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901) return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;
            return true;
        }
    }
}
