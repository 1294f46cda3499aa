/*
 * Exposes a ConsigneOperation entity as bindable properties. BindToView copies the entity's ids,
 * descriptive labels and plain values into these properties. BindToEntity writes the edited values
 * back, turning each id string into a related object through DomainObjectFactory. CheckMandatory
 * tests the values against the per-field Required flags held in Personnalisation. Entity belongs
 * to the base class. Both bind methods do nothing while it is null, so Init must supply it first.
 */
using System;
using dao;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// Every setter below goes through the base class's SetProperty with its own backing field. The
    /// *Libelle properties are display-only: BindToEntity never reads them.
    /// </summary>
    public class ConsigneOperationViewModel : ViewModels.Common.EntityViewModel<ConsigneOperation>
    {
        private string _operationLibelle;
        public string OperationLibelle
        {
            get { return _operationLibelle; }
            set { SetProperty(ref _operationLibelle, value); }
        }
        private string _operation;
        public string Operation
        {
            get { return _operation; }
            set { SetProperty(ref _operation, value); }
        }
        private string _note;
        public string Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }
        private string _typeConsigneLibelle;
        public string TypeConsigneLibelle
        {
            get { return _typeConsigneLibelle; }
            set { SetProperty(ref _typeConsigneLibelle, value); }
        }
        private string _typeConsigne;
        public string TypeConsigne
        {
            get { return _typeConsigne; }
            set { SetProperty(ref _typeConsigne, value); }
        }
        private string _perspectiveLibelle;
        public string PerspectiveLibelle
        {
            get { return _perspectiveLibelle; }
            set { SetProperty(ref _perspectiveLibelle, value); }
        }
        private string _perspective;
        public string Perspective
        {
            get { return _perspective; }
            set { SetProperty(ref _perspective, value); }
        }
        private byte[] _pictogramme;
        public byte[] Pictogramme
        {
            get { return _pictogramme; }
            set { SetProperty(ref _pictogramme, value); }
        }
        private string _consigneLibelle;
        public string ConsigneLibelle
        {
            get { return _consigneLibelle; }
            set { SetProperty(ref _consigneLibelle, value); }
        }
        private string _consigne;
        public string Consigne
        {
            get { return _consigne; }
            set { SetProperty(ref _consigne, value); }
        }
        private string _contexteActivationLibelle;
        public string ContexteActivationLibelle
        {
            get { return _contexteActivationLibelle; }
            set { SetProperty(ref _contexteActivationLibelle, value); }
        }
        private string _contexteActivation;
        public string ContexteActivation
        {
            get { return _contexteActivation; }
            set { SetProperty(ref _contexteActivation, value); }
        }
        private DateTime _dateDerniereSynchro;
        public DateTime DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }
        private string _libelle;
        public string Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }
        /// <summary>
        /// Created up front so that CheckMandatory can read the Required flags without any extra
        /// setup. Setting this property to null would make CheckMandatory throw on its first
        /// dereference.
        /// </summary>
        private ViewModels.Common.PersonnalisationConsigneOperation _personnalisation = new ViewModels.Common.PersonnalisationConsigneOperation();
        public ViewModels.Common.PersonnalisationConsigneOperation Personnalisation
        {
            get { return _personnalisation; }
            set { SetProperty(ref _personnalisation, value); }
        }

        /// <summary>
        /// Adds nothing to the base Init and only forwards the entity to it.
        /// </summary>
        public override System.Threading.Tasks.Task Init(ConsigneOperation dao)
        {
            return base.Init(dao);
        }

        /// <summary>
        /// Fills the id properties and their matching labels side by side, so a view can show the
        /// label while keeping the id for BindToEntity.
        /// </summary>
        public override void BindToView()
        {
            if (Entity != null)
            {
                // When a related object is not loaded, its label becomes "" while the id is still
                // copied. For example, an entity with OperationId set but Operation null shows an
                // empty OperationLibelle next to a non-empty Operation.
                OperationLibelle = Entity.Operation?.Libelle ?? "";
                Operation = Entity.OperationId;
                Note = Entity.Note;
                TypeConsigneLibelle = Entity.TypeConsigne?.Libelle ?? "";
                TypeConsigne = Entity.TypeConsigneId;
                PerspectiveLibelle = Entity.Perspective?.Libelle ?? "";
                Perspective = Entity.PerspectiveId;
                Pictogramme = Entity.Pictogramme;
                ConsigneLibelle = Entity.Consigne?.Libelle ?? "";
                Consigne = Entity.ConsigneId;
                ContexteActivationLibelle = Entity.ContexteActivation?.Libelle ?? "";
                ContexteActivation = Entity.ContexteActivationId;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        /// <summary>
        /// Assigns the navigation objects rather than the *Id properties, and leaves the labels
        /// untouched. A changed id therefore reaches the entity only through the object that
        /// GetObject returns for it.
        /// </summary>
        public override void BindToEntity()
        {
            if (Entity != null)
            {
                // Each lookup is keyed by the id string that BindToView copied or the view edited.
                // The object's type is chosen per field, for example OperationMaintenance for
                // Operation and CodeLibelle for TypeConsigne.
                Entity.Operation = DomainObjectFactory.GetObject<dao.OperationMaintenance>(Operation);
                Entity.Note = Note;
                Entity.TypeConsigne = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeConsigne);
                Entity.Perspective = DomainObjectFactory.GetObject<ElementPerspective>(Perspective);
                Entity.Pictogramme = Pictogramme;
                Entity.Consigne = DomainObjectFactory.GetObject<Consigne>(Consigne);
                Entity.ContexteActivation = DomainObjectFactory.GetObject<ContexteActivation>(ContexteActivation);
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }
        /// <summary>
        /// Reports only whether every required field is filled. It does not say which field failed.
        /// Pictogramme is never checked.
        /// </summary>
        public bool CheckMandatory()
        {
            // The chain stops at the first required field that is empty and returns false,
            // checking in declaration order. A string counts as empty when it is null or "". The
            // date counts as missing when its year is 1901 or earlier, so default(DateTime), whose
            // year is 1, fails when required, while 1902-01-01 passes. When no required field is
            // empty, the method returns true.
            if (Personnalisation.Operation.Required && string.IsNullOrEmpty(Operation) == true) return false; else
            if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note) == true) return false; else
            if (Personnalisation.TypeConsigne.Required && string.IsNullOrEmpty(TypeConsigne) == true) return false; else
            if (Personnalisation.Perspective.Required && string.IsNullOrEmpty(Perspective) == true) return false; else
            if (Personnalisation.Consigne.Required && string.IsNullOrEmpty(Consigne) == true) return false; else
            if (Personnalisation.ContexteActivation.Required && string.IsNullOrEmpty(ContexteActivation) == true) return false; else
            if (Personnalisation.DateDerniereSynchro.Required && !(DateDerniereSynchro.Year > 1901)) return false; else
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle) == true) return false; else
            return true;
        }

    }
}
