/*
 * Holds one PersonnalisationViewModel for each of nine named fields and rebuilds them all from a
 * list of PersonnalisationModel entries on Load. The fields start as parameterless instances. Load
 * lets the base class process the list, then gives each field a fresh instance built from the
 * first entry whose Property equals the property's nameof string, together with this object's
 * ReadOnly flag. Properties set through the inherited SetProperty, and Load assigns through them.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de history trace: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationHistoryTrace : PersonnalisationObject
    {
        /// <summary>
        /// Initialized here so each getter returns an instance before Load, since the constructor
        /// adds nothing; Load then replaces all nine of these fields.
        /// </summary>
        private PersonnalisationViewModel _codeUtilisateur = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateAction = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _identifiant = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _machine = new PersonnalisationViewModel();
        private PersonnalisationViewModel _motifModification = new PersonnalisationViewModel();
        private PersonnalisationViewModel _shapetype = new PersonnalisationViewModel();
        private PersonnalisationViewModel _typeAction = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationHistoryTrace()
        {
        }

        public PersonnalisationViewModel CodeUtilisateur
        {
            get { return _codeUtilisateur; }
            set { SetProperty(ref _codeUtilisateur, value); }
        }

        public PersonnalisationViewModel DateAction
        {
            get { return _dateAction; }
            set { SetProperty(ref _dateAction, value); }
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel Identifiant
        {
            get { return _identifiant; }
            set { SetProperty(ref _identifiant, value); }
        }

        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel Machine
        {
            get { return _machine; }
            set { SetProperty(ref _machine, value); }
        }

        public PersonnalisationViewModel MotifModification
        {
            get { return _motifModification; }
            set { SetProperty(ref _motifModification, value); }
        }

        /// <summary>
        /// The key Load looks for is exactly "Shapetype", as nameof spells it, so a stored entry
        /// named "ShapeType" or "shapetype" matches nothing and this field is built from a null
        /// entry.
        /// </summary>
        public PersonnalisationViewModel Shapetype
        {
            get { return _shapetype; }
            set { SetProperty(ref _shapetype, value); }
        }

        public PersonnalisationViewModel TypeAction
        {
            get { return _typeAction; }
            set { SetProperty(ref _typeAction, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Must run before the lookups, which read this.ReadOnly only after the base has seen
            // the same list.
            base.Load(persos);
            PersonnalisationModel pModel;

            // With an empty list every lookup returns null, so all nine fields are rebuilt from
            // null entries with the same ReadOnly flag; with two entries named "CodeUtilisateur",
            // the earlier one in the list wins.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(CodeUtilisateur));
            // Assigning a new instance means any reference kept to the old CodeUtilisateur object
            // goes stale after a reload.
            CodeUtilisateur = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateAction));
            DateAction = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Identifiant));
            Identifiant = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Machine));
            Machine = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(MotifModification));
            MotifModification = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Shapetype));
            Shapetype = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TypeAction));
            // Nine independent scans: a 30-entry list means at most 9 × 30 = 270 Property
            // comparisons per Load, and reordering the steps only changes the order of setter
            // calls.
            TypeAction = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
