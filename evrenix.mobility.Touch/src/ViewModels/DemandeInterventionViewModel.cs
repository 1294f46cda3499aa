/*
 * Carries one DemandeIntervention between its stored record and an edit screen. BindToView fills
 * the bindable properties from Entity, the user edits them, and BindToEntity writes them back onto
 * the same Entity. Text, dates and the flag are copied as they are. Each link is shown through a
 * label read from the linked object, but only its id is written back, where it is resolved again
 * into an object. CheckMandatory can run at any time on the current screen values and reads
 * nothing from Entity, so a caller typically checks it before BindToEntity and saving.
 */
using System;
using System.Threading.Tasks;
using dao;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// Base of the DemandeIntervention screens. BindToView copies the stored record into the bindable
    /// properties, BindToEntity copies them back; a link is kept as its id with its label beside it.
    /// CheckMandatory tests the screen values against the required flags of Personnalisation.
    /// </summary>
    public class DemandeInterventionViewModel : EntityViewModel<dao.DemandeIntervention>
    {
        #region Attributes

        /// <summary>
        /// Starts as a fresh instance so CheckMandatory can read its Required flags before any
        /// customisation is assigned. Setting Personnalisation to null would make CheckMandatory
        /// throw on its first test.
        /// </summary>
        private PersonnalisationDemandeIntervention _personnalisation = new PersonnalisationDemandeIntervention();
        private bool _alerteArret;
        private string _codeExterne;
        private string _commentaireInterne;
        /// <summary>
        /// Until bound or set, this holds default(DateTime), whose year is 1, so CheckMandatory
        /// treats it as empty when DebutDemande is required.
        /// </summary>
        private DateTime _debutDemande;
        /// <summary>
        /// Each link is kept as a pair: the id field below it and this display label. Only the id
        /// is written back and tested.
        /// </summary>
        private string _demandeurLibelle;
        private string _demandeur;
        private string _descriptifDemande;
        private string _destinataireLibelle;
        private string _destinataire;
        private DateTime _finDemande;
        private string _interlocuteur;
        private string _libelle;
        private string _natureTechniqueLibelle;
        private string _natureTechnique;
        private string _parcLibelle;
        private string _parc;
        private string _prioriteLibelle;
        private string _priorite;
        private string _reponse;
        private string _sousTypeMaintenanceLibelle;
        private string _sousTypeMaintenance;
        private string _specialiteLibelle;
        private string _specialite;
        private string _typeMaintenanceLibelle;
        private string _typeMaintenance;
        #endregion

        #region Properties

        public PersonnalisationDemandeIntervention Personnalisation
        {
            get => _personnalisation;
            set => SetProperty(ref _personnalisation, value);
        }
        /// <summary>
        /// The only boolean of the record. CheckMandatory has no test for it, so its Required flag
        /// has no effect there.
        /// </summary>
        public bool AlerteArret
        {
            get => _alerteArret;
            set => SetProperty(ref _alerteArret, value);
        }

        public string CodeExterne
        {
            get => _codeExterne;
            set => SetProperty(ref _codeExterne, value);
        }

        public string CommentaireInterne
        {
            get => _commentaireInterne;
            set => SetProperty(ref _commentaireInterne, value);
        }

        public DateTime DebutDemande
        {
            get => _debutDemande;
            set => SetProperty(ref _debutDemande, value);
        }

        /// <summary>
        /// Display text of the linked person. It is filled by BindToView and never read by
        /// BindToEntity, so changing it alone does not change the link.
        /// </summary>
        public string DemandeurLibelle
        {
            get => _demandeurLibelle;
            set => SetProperty(ref _demandeurLibelle, value);
        }

        /// <summary>
        /// Id of the linked person. BindToEntity turns it back into a dao.Personne, and
        /// CheckMandatory counts it as empty when null or "".
        /// </summary>
        public string Demandeur
        {
            get => _demandeur;
            set => SetProperty(ref _demandeur, value);
        }

        public string DescriptifDemande
        {
            get => _descriptifDemande;
            set => SetProperty(ref _descriptifDemande, value);
        }

        public string DestinataireLibelle
        {
            get => _destinataireLibelle;
            set => SetProperty(ref _destinataireLibelle, value);
        }

        /// <summary>
        /// Id of the recipient person, handled like Demandeur: resolved as dao.Personne on
        /// write-back, paired with DestinataireLibelle for display.
        /// </summary>
        public string Destinataire
        {
            get => _destinataire;
            set => SetProperty(ref _destinataire, value);
        }

        public DateTime FinDemande
        {
            get => _finDemande;
            set => SetProperty(ref _finDemande, value);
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

        /// <summary>
        /// Code id resolved as dao.CodeLibelle on write-back. Priorite, SousTypeMaintenance,
        /// Specialite and TypeMaintenance follow the same rule with their own label fields.
        /// </summary>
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

        /// <summary>
        /// Id of the linked equipment, resolved as dao.ElementParc on write-back rather than as a
        /// code.
        /// </summary>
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

        public string Reponse
        {
            get => _reponse;
            set => SetProperty(ref _reponse, value);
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

        public string SpecialiteLibelle
        {
            get => _specialiteLibelle;
            set => SetProperty(ref _specialiteLibelle, value);
        }

        public string Specialite
        {
            get => _specialite;
            set => SetProperty(ref _specialite, value);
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
        /// Copies every value from Entity into the properties, labels included. Each assignment
        /// goes through the property setter, not the field.
        /// </summary>
        public override void BindToView()
        {
            // With no Entity nothing is touched, and the properties keep whatever they held
            // before.
            if (Entity != null)
            {
                AlerteArret = Entity.AlerteArret;
                CodeExterne = Entity.CodeExterne;
                CommentaireInterne = Entity.CommentaireInterne;
                DebutDemande = Entity.DebutDemande;
                // A missing link yields an empty label rather than null. The id on the next line
                // is copied as is, so it can stay null while the label is "".
                DemandeurLibelle = Entity.Demandeur?.Libelle ?? "";
                Demandeur = Entity.DemandeurId;
                DescriptifDemande = Entity.DescriptifDemande;
                DestinataireLibelle = Entity.Destinataire?.Libelle ?? "";
                Destinataire = Entity.DestinataireId;
                FinDemande = Entity.FinDemande;
                Interlocuteur = Entity.Interlocuteur;
                Libelle = Entity.Libelle;
                NatureTechniqueLibelle = Entity.NatureTechnique?.Libelle ?? "";
                NatureTechnique = Entity.NatureTechniqueId;
                ParcLibelle = Entity.Parc?.Libelle ?? "";
                Parc = Entity.ParcId;
                PrioriteLibelle = Entity.Priorite?.Libelle ?? "";
                Priorite = Entity.PrioriteId;
                Reponse = Entity.Reponse;
                SousTypeMaintenanceLibelle = Entity.SousTypeMaintenance?.Libelle ?? "";
                SousTypeMaintenance = Entity.SousTypeMaintenanceId;
                SpecialiteLibelle = Entity.Specialite?.Libelle ?? "";
                Specialite = Entity.SpecialiteId;
                TypeMaintenanceLibelle = Entity.TypeMaintenance?.Libelle ?? "";
                TypeMaintenance = Entity.TypeMaintenanceId;
            }
        }

        /// <summary>
        /// Writes the screen values onto Entity. Labels are left out, and every link is rebuilt
        /// from its id alone through DomainObjectFactory.GetObject.
        /// </summary>
        public override void BindToEntity()
        {
            // With no Entity, the edited values stay only in the view model.
            if (Entity != null)
            {
                Entity.AlerteArret = AlerteArret;
                Entity.CodeExterne = CodeExterne;
                Entity.CommentaireInterne = CommentaireInterne;
                Entity.DebutDemande = DebutDemande;
                // The read side uses DemandeurId while this side assigns the Demandeur object, so
                // a later BindToView sees the id of whatever object GetObject returned for this
                // id.
                Entity.Demandeur = (dao.Personne)DomainObjectFactory.GetObject<dao.Personne>(Demandeur);
                Entity.DescriptifDemande = DescriptifDemande;
                Entity.Destinataire = (dao.Personne)DomainObjectFactory.GetObject<dao.Personne>(Destinataire);
                Entity.FinDemande = FinDemande;
                Entity.Interlocuteur = Interlocuteur;
                Entity.Libelle = Libelle;
                // The returned object is cast explicitly to the link's type, so an object of
                // another type would throw here.
                Entity.NatureTechnique = (dao.CodeLibelle)DomainObjectFactory.GetObject<dao.CodeLibelle>(NatureTechnique);
                Entity.Parc = (dao.ElementParc)DomainObjectFactory.GetObject<dao.ElementParc>(Parc);
                Entity.Priorite = (dao.CodeLibelle)DomainObjectFactory.GetObject<dao.CodeLibelle>(Priorite);
                Entity.Reponse = Reponse;
                Entity.SousTypeMaintenance = (dao.CodeLibelle)DomainObjectFactory.GetObject<dao.CodeLibelle>(SousTypeMaintenance);
                Entity.Specialite = (dao.CodeLibelle)DomainObjectFactory.GetObject<dao.CodeLibelle>(Specialite);
                Entity.TypeMaintenance = (dao.CodeLibelle)DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeMaintenance);
            }
        }

        /// <summary>
        /// False as soon as one required field is empty: null or "" for a text or a link, a year
        /// before 1902 for a date, zero or less for a number.
        /// </summary>
        public bool CheckMandatory()
        {
            // The tests run in field order and stop at the first required field found empty, so
            // the result says only that some field failed, not which one.
            if (Personnalisation.CodeExterne.Required && string.IsNullOrEmpty(CodeExterne))
                return false;
            if (Personnalisation.CommentaireInterne.Required && string.IsNullOrEmpty(CommentaireInterne))
                return false;
            // Example: an unset date has year 1, which is below 1902, so the method returns false
            // when DebutDemande is required. A date in 1902 or later passes.
            if (Personnalisation.DebutDemande.Required && DebutDemande.Year < 1902)
                return false;
            // Only the id is tested here. A filled DemandeurLibelle with a null Demandeur still
            // fails.
            if (Personnalisation.Demandeur.Required && string.IsNullOrEmpty(Demandeur))
                return false;
            if (Personnalisation.DescriptifDemande.Required && string.IsNullOrEmpty(DescriptifDemande))
                return false;
            if (Personnalisation.Destinataire.Required && string.IsNullOrEmpty(Destinataire))
                return false;
            if (Personnalisation.FinDemande.Required && FinDemande.Year < 1902)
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
            if (Personnalisation.Reponse.Required && string.IsNullOrEmpty(Reponse))
                return false;
            if (Personnalisation.SousTypeMaintenance.Required && string.IsNullOrEmpty(SousTypeMaintenance))
                return false;
            if (Personnalisation.Specialite.Required && string.IsNullOrEmpty(Specialite))
                return false;
            // The last test. AlerteArret and the label fields are never examined.
            if (Personnalisation.TypeMaintenance.Required && string.IsNullOrEmpty(TypeMaintenance))
                return false;
            // Also reached when no flag is Required, whatever the values are.
            return true;
        }

        #endregion
    }
}

