/*
 * Presents a ConsigneParc entity as bindable properties for an editing screen and checks them
 * against per-field Required flags. BindToView copies the entity's values into the properties,
 * splitting each linked record into a display label and an id string. BindToEntity copies edited
 * values back and rebuilds each linked object from its id through DomainObjectFactory.
 * CheckMandatory reads only the view-model properties, so it sees edits made since the last
 * BindToView whether or not BindToEntity has run yet. Both bind methods do nothing while Entity is
 * null.
 */
using System;
using System.Threading.Tasks;
using dao;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
    public class ConsigneParcViewModel : EntityViewModel<ConsigneParc>
    {
        private string _parcLibelle;
        private string _parc;
        private string _note;
        private string _typeConsigneLibelle;
        private string _typeConsigne;
        private string _codeSite;
        private string _consigneLibelle;
        private string _consigne;
        private byte[] _pictogramme;
        private string _pictogrammePath;
        private DateTime _dateDerniereSynchro;
        private string _libelle;
        /// <summary>
        /// Created with new() so CheckMandatory can read its Required flags before anyone assigns
        /// it; setting it to null makes every later CheckMandatory call throw
        /// NullReferenceException.
        /// </summary>
        private PersonnalisationConsigneParc _personnalisation = new();

        public PersonnalisationConsigneParc Personnalisation
        {
            get => _personnalisation;
            set => SetProperty(ref _personnalisation, value);
        }

        /// <summary>
        /// Display text only: BindToView fills it from the linked Parc's Libelle, and BindToEntity
        /// never writes it back, so changing it has no effect on the entity.
        /// </summary>
        public string ParcLibelle
        {
            get => _parcLibelle;
            set => SetProperty(ref _parcLibelle, value);
        }

        public string Parc
        {
            get => _parc;
            set => SetProperty(ref _parc, value);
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

        public string CodeSite
        {
            get => _codeSite;
            set => SetProperty(ref _codeSite, value);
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

        public byte[]? Pictogramme
        {
            get => _pictogramme;
            set => SetProperty(ref _pictogramme, value);
        }

        public string PictogrammePath
        {
            get => _pictogrammePath;
            set => SetProperty(ref _pictogrammePath, value);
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

        public override Task Init(ConsigneParc dao)
        {
            return base.Init(dao);
        }

        public override void BindToView()
        {
            if (Entity != null)
            {
                // A missing linked Parc gives an empty label rather than null, while Parc on the
                // next line takes the raw ParcId, which may still hold a value.
                ParcLibelle = Entity.Parc?.Libelle ?? "";
                Parc = Entity.ParcId;
                Note = Entity.Note;
                TypeConsigneLibelle = Entity.TypeConsigne?.Libelle ?? "";
                TypeConsigne = Entity.TypeConsigneId;
                CodeSite = Entity.CodeSite;
                ConsigneLibelle = Entity.Consigne?.Libelle ?? "";
                Consigne = Entity.ConsigneId;
                Pictogramme = Entity.Pictogramme;
                PictogrammePath = Entity.PictogrammePath;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        public override void BindToEntity()
        {
            if (Entity != null)
            {
                // Each link is rebuilt from its id string instead of copying ParcId,
                // TypeConsigneId or ConsigneId directly; the three label properties are not
                // written back at all.
                Entity.Parc = DomainObjectFactory.GetObject<ElementParc>(this.Parc);
                Entity.Note = Note;
                Entity.TypeConsigne = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeConsigne);
                Entity.CodeSite = CodeSite;
                Entity.Consigne = DomainObjectFactory.GetObject<Consigne>(Consigne);
                Entity.Pictogramme = Pictogramme;
                Entity.PictogrammePath = PictogrammePath;
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        public bool CheckMandatory()
        {
            // Returns false at the first field that is flagged Required and is null or empty; a
            // field whose flag is off is never looked at, whatever its value.
            if (Personnalisation.Parc.Required && string.IsNullOrEmpty(Parc)) return false;
            if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note)) return false;
            if (Personnalisation.TypeConsigne.Required && string.IsNullOrEmpty(TypeConsigne)) return false;
            if (Personnalisation.CodeSite.Required && string.IsNullOrEmpty(CodeSite)) return false;
            if (Personnalisation.Consigne.Required && string.IsNullOrEmpty(Consigne)) return false;
            // Only the path is checked here; the Pictogramme bytes and the three label properties
            // have no check of their own.
            if (Personnalisation.PictogrammePath.Required && string.IsNullOrEmpty(PictogrammePath)) return false;
            // A date counts as missing when its year is 1901 or earlier: default(DateTime), with
            // year 1, fails, any value in 1901 fails, and any value in 1902 passes.
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901) return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;
            return true;
        }
    }
}
