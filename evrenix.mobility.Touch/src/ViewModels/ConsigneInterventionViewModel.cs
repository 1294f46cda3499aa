/*
 * Exposes a dao.ConsigneIntervention as bindable properties, each stored in its own backing field
 * through SetProperty. BindToView loads the properties from the entity, and BindToEntity writes
 * them back. Each related object is held as a display label plus an id, and only the id is
 * resolved into an object through dao.DomainObjectFactory on save. CheckMandatory tests the fields
 * flagged Required in Personnalisation. Both bind methods skip all work while Entity is null.
 */
using System;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// Follows the same pattern as the other entity view models: a property per field, a line in
    /// each bind method, and an optional check in CheckMandatory.
    /// </summary>
    public class ConsigneInterventionViewModel : Common.EntityViewModel<dao.ConsigneIntervention>
    {
        /// <summary>
        /// Required flags read by CheckMandatory. The field starts as a new instance. Assigning
        /// null makes CheckMandatory throw at its first test.
        /// </summary>
        public Common.PersonnalisationConsigneIntervention Personnalisation
        {
            get
            {
                return _personnalisation;
            }
            set
            {
                SetProperty<Common.PersonnalisationConsigneIntervention>(ref _personnalisation, value);
            }
        }
        
        private Common.PersonnalisationConsigneIntervention _personnalisation = new Common.PersonnalisationConsigneIntervention();
        /// <summary>
        /// Display label of the linked intervention. BindToView sets it to "" when none is loaded,
        /// and BindToEntity never reads it.
        /// </summary>
        public string InterventionLibelle
        {
            get
            {
                return _interventionLibelle;
            }
            set
            {
                SetProperty<string>(ref _interventionLibelle, value);
            }
        }
        /// <summary>
        /// Intervention id, copied from InterventionId and resolved as a dao.Intervention on save.
        /// </summary>
        public string Intervention
        {
            get
            {
                return _intervention;
            }
            set
            {
                SetProperty<string>(ref _intervention, value);
            }
        }

        private string _interventionLibelle;
        private string _intervention;
        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                SetProperty<string>(ref _note, value);
            }
        }

        private string _note;
        /// <summary>
        /// Origine and TypeConsigne are label and id pairs whose ids resolve as dao.CodeLibelle.
        /// Consigne and ContexteActivation resolve to their own dao types.
        /// </summary>
        public string OrigineLibelle
        {
            get
            {
                return _origineLibelle;
            }
            set
            {
                SetProperty<string>(ref _origineLibelle, value);
            }
        }
        public string Origine
        {
            get
            {
                return _origine;
            }
            set
            {
                SetProperty<string>(ref _origine, value);
            }
        }

        private string _origineLibelle;
        private string _origine;
        public string TypeConsigneLibelle
        {
            get
            {
                return _typeConsigneLibelle;
            }
            set
            {
                SetProperty<string>(ref _typeConsigneLibelle, value);
            }
        }
        public string TypeConsigne
        {
            get
            {
                return _typeConsigne;
            }
            set
            {
                SetProperty<string>(ref _typeConsigne, value);
            }
        }

        private string _typeConsigneLibelle;
        private string _typeConsigne;
        public string ConsigneLibelle
        {
            get
            {
                return _consigneLibelle;
            }
            set
            {
                SetProperty<string>(ref _consigneLibelle, value);
            }
        }
        public string Consigne
        {
            get
            {
                return _consigne;
            }
            set
            {
                SetProperty<string>(ref _consigne, value);
            }
        }

        private string _consigneLibelle;
        private string _consigne;
        public string ContexteActivationLibelle
        {
            get
            {
                return _contexteActivationLibelle;
            }
            set
            {
                SetProperty<string>(ref _contexteActivationLibelle, value);
            }
        }
        public string ContexteActivation
        {
            get
            {
                return _contexteActivation;
            }
            set
            {
                SetProperty<string>(ref _contexteActivation, value);
            }
        }

        private string _contexteActivationLibelle;
        private string _contexteActivation;
        /// <summary>
        /// Raw image bytes, copied as the same array reference in both directions. CheckMandatory
        /// does not test them; only PictogrammePath can be required.
        /// </summary>
        public byte[] Pictogramme
        {
            get
            {
                return _pictogramme;
            }
            set
            {
                SetProperty<byte[]>(ref _pictogramme, value);
            }
        }

        private byte[] _pictogramme;
        public string PictogrammePath
        {
            get
            {
                return _pictogrammePath;
            }
            set
            {
                SetProperty<string>(ref _pictogrammePath, value);
            }
        }

        private string _pictogrammePath;
        /// <summary>
        /// CheckMandatory treats a year up to 1901 as unset. The default DateTime, year 1,
        /// therefore fails when required.
        /// </summary>
        public DateTime DateDerniereSynchro
        {
            get
            {
                return _dateDerniereSynchro;
            }
            set
            {
                SetProperty<DateTime>(ref _dateDerniereSynchro, value);
            }
        }

        private DateTime _dateDerniereSynchro;
        public string Libelle
        {
            get
            {
                return _libelle;
            }
            set
            {
                SetProperty<string>(ref _libelle, value);
            }
        }

        private string _libelle;
        /// <summary>
        /// Adds nothing of its own and simply returns the task from base.Init.
        /// </summary>
        public override System.Threading.Tasks.Task Init(dao.ConsigneIntervention dao)
        {
            return base.Init(dao);
        }

        /// <summary>
        /// Loads every property from Entity. Labels fall back to "" when a related object is null,
        /// while the ids come from the entity's separate id properties.
        /// </summary>
        public override void BindToView()
        {
            if (Entity != null)
            {
                InterventionLibelle = Entity.Intervention?.Libelle ?? "";
                this.Intervention = Entity.InterventionId;
                Note = Entity.Note;
                OrigineLibelle = Entity.Origine?.Libelle ?? "";
                Origine = Entity.OrigineId;
                TypeConsigneLibelle = Entity.TypeConsigne?.Libelle ?? "";
                TypeConsigne = Entity.TypeConsigneId;
                ConsigneLibelle = Entity.Consigne?.Libelle ?? "";
                Consigne = Entity.ConsigneId;
                ContexteActivationLibelle = Entity.ContexteActivation?.Libelle ?? "";
                ContexteActivation = Entity.ContexteActivationId;
                Pictogramme = Entity.Pictogramme;
                PictogrammePath = Entity.PictogrammePath;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        /// <summary>
        /// Writes the properties back to Entity. Each related object is replaced by the one the
        /// factory returns for the stored id, and the label properties are not used.
        /// </summary>
        public override void BindToEntity()
        {
            if (Entity != null)
            {
                Entity.Intervention = dao.DomainObjectFactory.GetObject<dao.Intervention>(this.Intervention);
                Entity.Note = Note;
                Entity.Origine = dao.DomainObjectFactory.GetObject<dao.CodeLibelle>(this.Origine);
                Entity.TypeConsigne = dao.DomainObjectFactory.GetObject<dao.CodeLibelle>(this.TypeConsigne);
                Entity.Consigne = dao.DomainObjectFactory.GetObject<dao.Consigne>(this.Consigne);
                Entity.ContexteActivation = dao.DomainObjectFactory.GetObject<dao.ContexteActivation>(this.ContexteActivation);
                Entity.Pictogramme = Pictogramme;
                Entity.PictogrammePath = PictogrammePath;
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }
        /// <summary>
        /// Returns false at the first required field that is empty, checked in declaration order,
        /// and true otherwise. Strings count as empty when null or "", and the date counts as empty
        /// when its year is 1901 or earlier.
        /// </summary>
        public bool CheckMandatory()
        {
            // `this.` names the property explicitly. Here the check is on the id, so a label
            // without an id still fails.
            if (Personnalisation.Intervention.Required && string.IsNullOrEmpty(this.Intervention))
                return false;
            if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
                return false;
            if (Personnalisation.Origine.Required && string.IsNullOrEmpty(Origine))
                return false;
            if (Personnalisation.TypeConsigne.Required && string.IsNullOrEmpty(TypeConsigne))
                return false;
            if (Personnalisation.Consigne.Required && string.IsNullOrEmpty(Consigne))
                return false;
            if (Personnalisation.ContexteActivation.Required && string.IsNullOrEmpty(ContexteActivation))
                return false;
            if (Personnalisation.PictogrammePath.Required && string.IsNullOrEmpty(PictogrammePath))
                return false;
            // Example: a date of 1901-12-31 is rejected when required because 1901 <= 1901, while
            // 1902-01-01 passes.
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901)
                return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;
            return true;
        }
    }
}
