/*
 * Mirrors a RapportReleve in bindable properties so the screen can edit the values without
 * touching the record until BindToEntity. The two links travel as ids in Intervention and
 * TypeRapportReleve, and their labels are only filled from the record for display. Validation is a
 * separate call: CheckMandatory looks only at the current property values and the Required flags,
 * never at Entity.
 */
using System;
using System.Threading.Tasks;
using dao;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// Base of the RapportReleve screens. BindToView copies the stored record into the bindable
    /// properties, BindToEntity copies them back; a link is kept as its id with its label beside it.
    /// CheckMandatory tests the screen values against the required flags of Personnalisation.
    /// </summary>
    public class RapportReleveViewModel : EntityViewModel<dao.RapportReleve>
    {
        #region Attributes

        /// <summary>
        /// Starts as a fresh instance so CheckMandatory can read its flags before another is
        /// assigned; assigning null would make CheckMandatory throw.
        /// </summary>
        private PersonnalisationRapportReleve _personnalisation = new PersonnalisationRapportReleve();
        private string _prenomSignataire;
        private string _nomSignataire;
        private string _complementAdresse;
        private string _commentaire;
        private bool _signe;
        private string _interventionLibelle;
        private string _intervention;
        private string _typeRapportReleveLibelle;
        private string _typeRapportReleve;
        private string _libelle;
        #endregion

        #region Properties

        public PersonnalisationRapportReleve Personnalisation
        {
            get => _personnalisation;
            set => SetProperty(ref _personnalisation, value);
        }
        public string PrenomSignataire
        {
            get => _prenomSignataire;
            set => SetProperty(ref _prenomSignataire, value);
        }

        public string NomSignataire
        {
            get => _nomSignataire;
            set => SetProperty(ref _nomSignataire, value);
        }

        public string ComplementAdresse
        {
            get => _complementAdresse;
            set => SetProperty(ref _complementAdresse, value);
        }

        public string Commentaire
        {
            get => _commentaire;
            set => SetProperty(ref _commentaire, value);
        }

        public bool Signe
        {
            get => _signe;
            set => SetProperty(ref _signe, value);
        }

        public string InterventionLibelle
        {
            get => _interventionLibelle;
            set => SetProperty(ref _interventionLibelle, value);
        }

        public string Intervention
        {
            get => _intervention;
            set => SetProperty(ref _intervention, value);
        }

        public string TypeRapportReleveLibelle
        {
            get => _typeRapportReleveLibelle;
            set => SetProperty(ref _typeRapportReleveLibelle, value);
        }

        public string TypeRapportReleve
        {
            get => _typeRapportReleve;
            set => SetProperty(ref _typeRapportReleve, value);
        }

        public string Libelle
        {
            get => _libelle;
            set => SetProperty(ref _libelle, value);
        }
        #endregion

        #region Binding

        public override void BindToView()
        {
            // With no Entity the properties keep their current values.
            if (Entity != null)
            {
                PrenomSignataire = Entity.PrenomSignataire;
                NomSignataire = Entity.NomSignataire;
                ComplementAdresse = Entity.ComplementAdresse;
                Commentaire = Entity.Commentaire;
                Signe = Entity.Signe;
                // A missing link shows an empty label, while the id is copied as is and may be
                // null.
                InterventionLibelle = Entity.Intervention?.Libelle ?? "";
                Intervention = Entity.InterventionId;
                TypeRapportReleveLibelle = Entity.TypeRapportReleve?.Libelle ?? "";
                TypeRapportReleve = Entity.TypeRapportReleveId;
                Libelle = Entity.Libelle;
            }
        }

        /// <summary>
        /// Copies every screen value into Entity, overwriting what it held, and does nothing when
        /// Entity is null.
        /// </summary>
        public override void BindToEntity()
        {
            if (Entity != null)
            {
                Entity.PrenomSignataire = PrenomSignataire;
                Entity.NomSignataire = NomSignataire;
                Entity.ComplementAdresse = ComplementAdresse;
                Entity.Commentaire = Commentaire;
                Entity.Signe = Signe;
                // The ids are looked up again on each call, so the entity gets the objects
                // matching the ids on screen; the labels are never written back, being display
                // only.
                Entity.Intervention = (dao.Intervention)DomainObjectFactory.GetObject<dao.Intervention>(Intervention);
                Entity.TypeRapportReleve = (dao.CodeLibelle)DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeRapportReleve);
                Entity.Libelle = Libelle;
            }
        }

        /// <summary>
        /// False as soon as one required field is empty: null or "" for a text or a link, a year
        /// before 1902 for a date, zero or less for a number.
        /// </summary>
        public bool CheckMandatory()
        {
            // Tests run in field order and stop at the first missing value, so the caller learns
            // that a field is missing but not which one; a value of only spaces counts as filled.
            if (Personnalisation.PrenomSignataire.Required && string.IsNullOrEmpty(PrenomSignataire))
                return false;
            if (Personnalisation.NomSignataire.Required && string.IsNullOrEmpty(NomSignataire))
                return false;
            if (Personnalisation.ComplementAdresse.Required && string.IsNullOrEmpty(ComplementAdresse))
                return false;
            if (Personnalisation.Commentaire.Required && string.IsNullOrEmpty(Commentaire))
                return false;
            // For the links it is the id that is tested, so a label alone does not satisfy the
            // requirement.
            if (Personnalisation.Intervention.Required && string.IsNullOrEmpty(Intervention))
                return false;
            if (Personnalisation.TypeRapportReleve.Required && string.IsNullOrEmpty(TypeRapportReleve))
                return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;
            // Signe is not tested, so its value never makes validation fail.
            return true;
        }

        #endregion
    }
}

