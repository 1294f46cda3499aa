/*
 * Wraps an ElementPaye entity for a Xamarin.Forms screen as a set of observable properties, each
 * setter raising change notification through SetProperty. BindToView copies the entity's fields
 * into these properties, and BindToEntity copies them back, rebuilding the coded fields as
 * CodeLibelle objects through DomainObjectFactory. For each coded field the view model keeps both
 * the code and a display label, but only the code travels back to the entity. When Entity is null,
 * both binding methods do nothing. CheckMandatory reads the Required flags in Personnalisation to
 * decide whether the current values are complete enough to accept.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels
{
    public class ElementPayeViewModel : EntityViewModel<ElementPaye>
    {
        #region Attributes

        /// <summary>
        /// Created up front so that CheckMandatory can read its Required flags without a null
        /// check. Assigning null through the setter would make CheckMandatory throw a
        /// NullReferenceException.
        /// </summary>
        private PersonnalisationElementPaye _personnalisation = new PersonnalisationElementPaye();

        #endregion

        #region Constructors

        public ElementPayeViewModel()
        {
        }

        #endregion

        #region Properties

        public PersonnalisationElementPaye Personnalisation
        {
            get => _personnalisation;
            set => SetProperty(ref _personnalisation, value);
        }

        private decimal _montantForfaitaire;

        public decimal MontantForfaitaire
        {
            get => _montantForfaitaire;
            set => SetProperty(ref _montantForfaitaire, value);
        }

        private decimal _montantPlafond;

        public decimal MontantPlafond
        {
            get => _montantPlafond;
            set => SetProperty(ref _montantPlafond, value);
        }

        private bool _interventionObligatoire;

        public bool InterventionObligatoire
        {
            get => _interventionObligatoire;
            set => SetProperty(ref _interventionObligatoire, value);
        }


        private string _modeSaisieMontantLibelle;

        public string ModeSaisieMontantLibelle
        {
            get => _modeSaisieMontantLibelle;
            set => SetProperty(ref _modeSaisieMontantLibelle, value);
        }

        private string _modeSaisieMontant;

        public string ModeSaisieMontant
        {
            get => _modeSaisieMontant;
            set => SetProperty(ref _modeSaisieMontant, value);
        }

        private string _typeElementPayeLibelle;

        public string TypeElementPayeLibelle
        {
            get => _typeElementPayeLibelle;
            set => SetProperty(ref _typeElementPayeLibelle, value);
        }

        private string _typeElementPaye;

        public string TypeElementPaye
        {
            get => _typeElementPaye;
            set => SetProperty(ref _typeElementPaye, value);
        }

        private string _typeAchatVenteLibelle;

        public string TypeAchatVenteLibelle
        {
            get => _typeAchatVenteLibelle;
            set => SetProperty(ref _typeAchatVenteLibelle, value);
        }

        private string _typeAchatVente;

        public string TypeAchatVente
        {
            get => _typeAchatVente;
            set => SetProperty(ref _typeAchatVente, value);
        }

        private DateTime _dateDerniereSynchro;

        public DateTime DateDerniereSynchro
        {
            get => _dateDerniereSynchro;
            set => SetProperty(ref _dateDerniereSynchro, value);
        }

        private string _libelle;

        public string Libelle
        {
            get => _libelle;
            set => SetProperty(ref _libelle, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only delegates to the base class and adds no setup of its own.
        /// </summary>
        public override Task Init(ElementPaye dao)
        {
            return base.Init(dao);
        }

        public override void BindToView()
        {
            if (Entity != null)
            {
                MontantForfaitaire = Entity.MontantForfaitaire;
                MontantPlafond = Entity.MontantPlafond;
                InterventionObligatoire = Entity.InterventionObligatoire;
                // When the related CodeLibelle is missing, the label becomes an empty string
                // rather than null, so a bound label shows blank.
                ModeSaisieMontantLibelle = Entity.ModeSaisieMontant?.Libelle ?? "";
                // The code is kept apart from the label because BindToEntity rebuilds the related
                // object from this string alone.
                ModeSaisieMontant = Entity.ModeSaisieMontantId;
                TypeElementPayeLibelle = Entity.TypeElementPaye?.Libelle ?? "";
                TypeElementPaye = Entity.TypeElementPayeId;
                TypeAchatVenteLibelle = Entity.TypeAchatVente?.Libelle ?? "";
                TypeAchatVente = Entity.TypeAchatVenteId;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        public override void BindToEntity()
        {
            if (Entity != null)
            {
                Entity.MontantForfaitaire = MontantForfaitaire;
                Entity.MontantPlafond = MontantPlafond;
                Entity.InterventionObligatoire = InterventionObligatoire;
                // Only the code strings are sent back. The *Libelle properties are display-only
                // and are never copied to the entity, so editing a label has no effect on what is
                // saved.
                Entity.ModeSaisieMontant = DomainObjectFactory.GetObject<dao.CodeLibelle>(ModeSaisieMontant);
                Entity.TypeElementPaye = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeElementPaye);
                Entity.TypeAchatVente = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeAchatVente);
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        /// <summary>
        /// Stops at the first field that is required but unset and returns false. "Unset" means
        /// zero or negative for amounts, null or empty for codes and Libelle, and a year of 1901 or
        /// earlier for the sync date. For example, if MontantPlafond is required and holds 0, the
        /// method returns false. InterventionObligatoire is not checked.
        /// </summary>
        public bool CheckMandatory()
        {
            if (Personnalisation.MontantForfaitaire.Required && (MontantForfaitaire <= 0)) return false;
            if (Personnalisation.MontantPlafond.Required && (MontantPlafond <= 0)) return false;
            if (Personnalisation.ModeSaisieMontant.Required && String.IsNullOrEmpty(ModeSaisieMontant)) return false;
            if (Personnalisation.TypeElementPaye.Required && String.IsNullOrEmpty(TypeElementPaye)) return false;
            if (Personnalisation.TypeAchatVente.Required && String.IsNullOrEmpty(TypeAchatVente)) return false;
            // An uninitialised DateTime has year 1, so a date that was never set fails this test
            // when the field is required.
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901) return false;
            if (Personnalisation.Libelle.Required && String.IsNullOrEmpty(Libelle)) return false;
            return true;
        }

        #endregion
    }
}
