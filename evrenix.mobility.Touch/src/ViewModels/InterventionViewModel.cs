/*
 * Holds the editable state of one intervention record for a screen and moves it between the stored
 * record and the screen. Each bindable property wraps one backing field and is set through
 * SetProperty. BindToView reads the record held in Entity into the properties, and BindToEntity
 * writes them back, turning each link id into its object through DomainObjectFactory.
 * CheckMandatory reads only the properties and never Entity, so it sees edits made on the screen
 * even before BindToEntity has run. Both binding methods do nothing while Entity is null.
 */
using System;
using System.Threading.Tasks;
using dao;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// Base of the Intervention screens. BindToView copies the stored record into the bindable
    /// properties, BindToEntity copies them back; a link is kept as its id with its label beside it.
    /// CheckMandatory tests the screen values against the required flags of Personnalisation.
    /// </summary>
    public class InterventionViewModel : EntityViewModel<dao.Intervention>
    {
        #region Attributes

        /// <summary>
        /// Starts as a new instance rather than null, because CheckMandatory dereferences
        /// Personnalisation on every check and would throw if it were null.
        /// </summary>
        private PersonnalisationIntervention _personnalisation = new PersonnalisationIntervention();
        private bool _aLire;
        private string _commentaireInterne;
        private DateTime _dateButee;
        private DateTime _dateHeureAppel;
        private DateTime _dateOuverture;
        private DateTime _dateRemiseEnService;
        private DateTime _debutPrevu;
        /// <summary>
        /// Each link is kept as two fields: the label, which is only shown, and the id, which is
        /// the only part written back and tested as required.
        /// </summary>
        private string _demandeurLibelle;
        private string _demandeur;
        private string _descriptifCompteRendu;
        private string _descriptifDemande;
        /// <summary>
        /// Durations are decimals, and CheckMandatory treats zero or a negative value as not filled
        /// in.
        /// </summary>
        private decimal _dureeArret;
        private decimal _dureeReparation;
        private DateTime _finPrevu;
        private string _interlocuteur;
        private string _libelle;
        private string _natureTechniqueLibelle;
        private string _natureTechnique;
        private string _parcLibelle;
        private string _parc;
        private string _prioriteLibelle;
        private string _priorite;
        private string _sectionBudgetaireLibelle;
        private string _sectionBudgetaire;
        private string _sousTypeMaintenanceLibelle;
        private string _sousTypeMaintenance;
        private string _typeMaintenanceLibelle;
        private string _typeMaintenance;
        #endregion

        #region Properties

        /// <summary>
        /// Replacing this object changes which fields CheckMandatory requires, with no change to
        /// the values already on the screen.
        /// </summary>
        public PersonnalisationIntervention Personnalisation
        {
            get => _personnalisation;
            set => SetProperty(ref _personnalisation, value);
        }
        public bool ALire
        {
            get => _aLire;
            set => SetProperty(ref _aLire, value);
        }

        public string CommentaireInterne
        {
            get => _commentaireInterne;
            set => SetProperty(ref _commentaireInterne, value);
        }

        public DateTime DateButee
        {
            get => _dateButee;
            set => SetProperty(ref _dateButee, value);
        }

        public DateTime DateHeureAppel
        {
            get => _dateHeureAppel;
            set => SetProperty(ref _dateHeureAppel, value);
        }

        public DateTime DateOuverture
        {
            get => _dateOuverture;
            set => SetProperty(ref _dateOuverture, value);
        }

        public DateTime DateRemiseEnService
        {
            get => _dateRemiseEnService;
            set => SetProperty(ref _dateRemiseEnService, value);
        }

        public DateTime DebutPrevu
        {
            get => _debutPrevu;
            set => SetProperty(ref _debutPrevu, value);
        }

        /// <summary>
        /// Filled by BindToView from the linked object's Libelle, or "" when there is no linked
        /// object. Neither BindToEntity nor CheckMandatory reads it, so changing only the label
        /// leaves the record unchanged.
        /// </summary>
        public string DemandeurLibelle
        {
            get => _demandeurLibelle;
            set => SetProperty(ref _demandeurLibelle, value);
        }

        /// <summary>
        /// Holds the id of the linked Personne. BindToEntity resolves it to an object, and
        /// CheckMandatory checks it when the Demandeur field is required.
        /// </summary>
        public string Demandeur
        {
            get => _demandeur;
            set => SetProperty(ref _demandeur, value);
        }

        public string DescriptifCompteRendu
        {
            get => _descriptifCompteRendu;
            set => SetProperty(ref _descriptifCompteRendu, value);
        }

        public string DescriptifDemande
        {
            get => _descriptifDemande;
            set => SetProperty(ref _descriptifDemande, value);
        }

        public decimal DureeArret
        {
            get => _dureeArret;
            set => SetProperty(ref _dureeArret, value);
        }

        public decimal DureeReparation
        {
            get => _dureeReparation;
            set => SetProperty(ref _dureeReparation, value);
        }

        public DateTime FinPrevu
        {
            get => _finPrevu;
            set => SetProperty(ref _finPrevu, value);
        }

        public string Interlocuteur
        {
            get => _interlocuteur;
            set => SetProperty(ref _interlocuteur, value);
        }

        public string Libelle
        {
            get => _libelle;
            set => SetProperty(ref _libelle, value);
        }

        public string NatureTechniqueLibelle
        {
            get => _natureTechniqueLibelle;
            set => SetProperty(ref _natureTechniqueLibelle, value);
        }

        public string NatureTechnique
        {
            get => _natureTechnique;
            set => SetProperty(ref _natureTechnique, value);
        }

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

        public string PrioriteLibelle
        {
            get => _prioriteLibelle;
            set => SetProperty(ref _prioriteLibelle, value);
        }

        public string Priorite
        {
            get => _priorite;
            set => SetProperty(ref _priorite, value);
        }

        public string SectionBudgetaireLibelle
        {
            get => _sectionBudgetaireLibelle;
            set => SetProperty(ref _sectionBudgetaireLibelle, value);
        }

        public string SectionBudgetaire
        {
            get => _sectionBudgetaire;
            set => SetProperty(ref _sectionBudgetaire, value);
        }

        public string SousTypeMaintenanceLibelle
        {
            get => _sousTypeMaintenanceLibelle;
            set => SetProperty(ref _sousTypeMaintenanceLibelle, value);
        }

        public string SousTypeMaintenance
        {
            get => _sousTypeMaintenance;
            set => SetProperty(ref _sousTypeMaintenance, value);
        }

        public string TypeMaintenanceLibelle
        {
            get => _typeMaintenanceLibelle;
            set => SetProperty(ref _typeMaintenanceLibelle, value);
        }

        public string TypeMaintenance
        {
            get => _typeMaintenance;
            set => SetProperty(ref _typeMaintenance, value);
        }
        #endregion

        #region Binding

        /// <summary>
        /// Copies every stored value and link into the properties. When Entity is null nothing is
        /// assigned, so the values from any earlier binding stay on the screen.
        /// </summary>
        public override void BindToView()
        {
            if (Entity != null)
            {
                ALire = Entity.ALire;
                CommentaireInterne = Entity.CommentaireInterne;
                DateButee = Entity.DateButee;
                DateHeureAppel = Entity.DateHeureAppel;
                DateOuverture = Entity.DateOuverture;
                DateRemiseEnService = Entity.DateRemiseEnService;
                DebutPrevu = Entity.DebutPrevu;
                // The label and the id are read from different members of the record. A missing
                // link object gives an empty label rather than null, while the id is copied as the
                // record holds it.
                DemandeurLibelle = Entity.Demandeur?.Libelle ?? "";
                Demandeur = Entity.DemandeurId;
                DescriptifCompteRendu = Entity.DescriptifCompteRendu;
                DescriptifDemande = Entity.DescriptifDemande;
                DureeArret = Entity.DureeArret;
                DureeReparation = Entity.DureeReparation;
                FinPrevu = Entity.FinPrevu;
                Interlocuteur = Entity.Interlocuteur;
                Libelle = Entity.Libelle;
                NatureTechniqueLibelle = Entity.NatureTechnique?.Libelle ?? "";
                NatureTechnique = Entity.NatureTechniqueId;
                ParcLibelle = Entity.Parc?.Libelle ?? "";
                Parc = Entity.ParcId;
                PrioriteLibelle = Entity.Priorite?.Libelle ?? "";
                Priorite = Entity.PrioriteId;
                SectionBudgetaireLibelle = Entity.SectionBudgetaire?.Libelle ?? "";
                SectionBudgetaire = Entity.SectionBudgetaireId;
                SousTypeMaintenanceLibelle = Entity.SousTypeMaintenance?.Libelle ?? "";
                SousTypeMaintenance = Entity.SousTypeMaintenanceId;
                TypeMaintenanceLibelle = Entity.TypeMaintenance?.Libelle ?? "";
                TypeMaintenance = Entity.TypeMaintenanceId;
            }
        }

        /// <summary>
        /// Scalar values are copied as they are. Each link is replaced by the object that
        /// DomainObjectFactory returns for the id on the screen, so the record's link objects are
        /// swapped for the looked-up ones. Label properties are never written back.
        /// </summary>
        public override void BindToEntity()
        {
            if (Entity != null)
            {
                Entity.ALire = ALire;
                Entity.CommentaireInterne = CommentaireInterne;
                Entity.DateButee = DateButee;
                Entity.DateHeureAppel = DateHeureAppel;
                Entity.DateOuverture = DateOuverture;
                Entity.DateRemiseEnService = DateRemiseEnService;
                Entity.DebutPrevu = DebutPrevu;
                // GetObject receives only the target type and the id. Its result is cast
                // explicitly to the property's type before assignment.
                Entity.Demandeur = (dao.Personne)DomainObjectFactory.GetObject<dao.Personne>(Demandeur);
                Entity.DescriptifCompteRendu = DescriptifCompteRendu;
                Entity.DescriptifDemande = DescriptifDemande;
                Entity.DureeArret = DureeArret;
                Entity.DureeReparation = DureeReparation;
                Entity.FinPrevu = FinPrevu;
                Entity.Interlocuteur = Interlocuteur;
                Entity.Libelle = Libelle;
                // NatureTechnique, Priorite, SousTypeMaintenance and TypeMaintenance are all
                // looked up as dao.CodeLibelle. The lookup gets the same type for all four, so
                // only the id separates one code list from another.
                Entity.NatureTechnique = (dao.CodeLibelle)DomainObjectFactory.GetObject<dao.CodeLibelle>(NatureTechnique);
                Entity.Parc = (dao.ElementParc)DomainObjectFactory.GetObject<dao.ElementParc>(Parc);
                Entity.Priorite = (dao.CodeLibelle)DomainObjectFactory.GetObject<dao.CodeLibelle>(Priorite);
                Entity.SectionBudgetaire = (dao.SectionBudgetaire)DomainObjectFactory.GetObject<dao.SectionBudgetaire>(SectionBudgetaire);
                Entity.SousTypeMaintenance = (dao.CodeLibelle)DomainObjectFactory.GetObject<dao.CodeLibelle>(SousTypeMaintenance);
                Entity.TypeMaintenance = (dao.CodeLibelle)DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeMaintenance);
            }
        }

        /// <summary>
        /// False as soon as one required field is empty: null or "" for a text or a link, a year
        /// before 1902 for a date, zero or less for a number.
        /// </summary>
        public bool CheckMandatory()
        {
            // Checks run one field at a time and return at the first failure, so a false result
            // does not say which field is missing. string.IsNullOrEmpty counts a text of only
            // spaces, such as " ", as filled in.
            if (Personnalisation.CommentaireInterne.Required && string.IsNullOrEmpty(CommentaireInterne))
                return false;
            // An unset DateTime is year 1, so a required date that was never given fails here. For
            // example, 31 December 1901 fails and 1 January 1902 passes.
            if (Personnalisation.DateButee.Required && DateButee.Year < 1902)
                return false;
            if (Personnalisation.DateHeureAppel.Required && DateHeureAppel.Year < 1902)
                return false;
            if (Personnalisation.DateOuverture.Required && DateOuverture.Year < 1902)
                return false;
            if (Personnalisation.DateRemiseEnService.Required && DateRemiseEnService.Year < 1902)
                return false;
            if (Personnalisation.DebutPrevu.Required && DebutPrevu.Year < 1902)
                return false;
            // For a link, only the id is tested. A link showing a label but holding an empty id
            // still fails when required.
            if (Personnalisation.Demandeur.Required && string.IsNullOrEmpty(Demandeur))
                return false;
            if (Personnalisation.DescriptifCompteRendu.Required && string.IsNullOrEmpty(DescriptifCompteRendu))
                return false;
            if (Personnalisation.DescriptifDemande.Required && string.IsNullOrEmpty(DescriptifDemande))
                return false;
            // For example, 0 fails, -1 fails and 0.5 passes when the stop duration is required.
            if (Personnalisation.DureeArret.Required && DureeArret <= 0)
                return false;
            if (Personnalisation.DureeReparation.Required && DureeReparation <= 0)
                return false;
            if (Personnalisation.FinPrevu.Required && FinPrevu.Year < 1902)
                return false;
            if (Personnalisation.Interlocuteur.Required && string.IsNullOrEmpty(Interlocuteur))
                return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;
            if (Personnalisation.NatureTechnique.Required && string.IsNullOrEmpty(NatureTechnique))
                return false;
            if (Personnalisation.Parc.Required && string.IsNullOrEmpty(Parc))
                return false;
            if (Personnalisation.Priorite.Required && string.IsNullOrEmpty(Priorite))
                return false;
            if (Personnalisation.SectionBudgetaire.Required && string.IsNullOrEmpty(SectionBudgetaire))
                return false;
            if (Personnalisation.SousTypeMaintenance.Required && string.IsNullOrEmpty(SousTypeMaintenance))
                return false;
            if (Personnalisation.TypeMaintenance.Required && string.IsNullOrEmpty(TypeMaintenance))
                return false;
            // Reached only when every required field passed, and also when no field is marked
            // required. ALire and the label properties are never checked.
            return true;
        }

        #endregion
    }
}

