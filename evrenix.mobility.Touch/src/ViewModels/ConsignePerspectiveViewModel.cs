/*
 * Presents a ConsignePerspective entity as bindable properties for an editing screen and checks
 * required fields before saving. BindToView copies entity values out, turning the linked type,
 * perspective and consigne records into a label plus an id string each. BindToEntity copies the
 * edited values back and looks the three linked objects up again by id through
 * DomainObjectFactory. CheckMandatory works only on the properties, so it can run before
 * BindToEntity. Both bind methods skip all work while Entity is null.
 */
using System;
using System.Threading.Tasks;
using dao;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
    public class ConsignePerspectiveViewModel : EntityViewModel<ConsignePerspective>
    {
        private string _note;
        private string _typeConsigneLibelle;
        private string _typeConsigne;
        private string _perspectiveLibelle;
        private string _perspective;
        private byte[] _pictogramme;
        private string _consigneLibelle;
        private string _consigne;
        private DateTime _dateDerniereSynchro;
        private string _libelle;
        /// <summary>
        /// Starts as a new instance so the Required checks in CheckMandatory never see null unless
        /// null is assigned later, in which case they throw.
        /// </summary>
        private PersonnalisationConsignePerspective _personnalisation = new();

        public PersonnalisationConsignePerspective Personnalisation
        {
            get => _personnalisation;
            set => SetProperty(ref _personnalisation, value);
        }

        public string Note
        {
            get => _note;
            set => SetProperty(ref _note, value);
        }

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

        /// <summary>
        /// Filled from the linked Perspective's Libelle, or an empty string if there is none, and
        /// never copied back to the entity.
        /// </summary>
        public string PerspectiveLibelle
        {
            get => _perspectiveLibelle;
            set => SetProperty(ref _perspectiveLibelle, value);
        }

        public string Perspective
        {
            get => _perspective;
            set => SetProperty(ref _perspective, value);
        }

        public byte[]? Pictogramme
        {
            get => _pictogramme;
            set => SetProperty(ref _pictogramme, value);
        }

        public string ConsigneLibelle
        {
            get => _consigneLibelle;
            set => SetProperty(ref _consigneLibelle, value);
        }

        public string Consigne
        {
            get => _consigne;
            set => SetProperty(ref _consigne, value);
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

        public override Task Init(ConsignePerspective dao)
        {
            return base.Init(dao);
        }

        public override void BindToView()
        {
            if (Entity != null)
            {
                Note = Entity.Note;
                TypeConsigneLibelle = Entity.TypeConsigne?.Libelle ?? "";
                TypeConsigne = Entity.TypeConsigneId;
                // The null-conditional read means a missing linked record only blanks the label;
                // the id assigned on the next line comes from PerspectiveId and can still be set.
                PerspectiveLibelle = Entity.Perspective?.Libelle ?? "";
                Perspective = Entity.PerspectiveId;
                Pictogramme = Entity.Pictogramme;
                ConsigneLibelle = Entity.Consigne?.Libelle ?? "";
                Consigne = Entity.ConsigneId;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        public override void BindToEntity()
        {
            if (Entity != null)
            {
                Entity.Note = Note;
                Entity.TypeConsigne = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeConsigne);
                // The linked Perspective is looked up from the edited id string; the label
                // properties are not written back, so only the ids decide which records get
                // linked.
                Entity.Perspective = DomainObjectFactory.GetObject<ElementPerspective>(Perspective);
                Entity.Pictogramme = Pictogramme;
                Entity.Consigne = DomainObjectFactory.GetObject<Consigne>(Consigne);
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        public bool CheckMandatory()
        {
            // Stops at the first field whose Required flag is on and whose value is null or empty;
            // fields with the flag off always pass.
            if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note)) return false;
            if (Personnalisation.TypeConsigne.Required && string.IsNullOrEmpty(TypeConsigne)) return false;
            if (Personnalisation.Perspective.Required && string.IsNullOrEmpty(Perspective)) return false;
            if (Personnalisation.Consigne.Required && string.IsNullOrEmpty(Consigne)) return false;
            // Any year up to and including 1901 is treated as unset, so default(DateTime) with
            // year 1 fails while a value in 1902 passes. Pictogramme is never checked.
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901) return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;
            return true;
        }
    }
}
