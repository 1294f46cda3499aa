/*
 * Presents a ContexteActivation entity as bindable properties for an editing screen and checks
 * required fields. It links four other records: a ConsigneParc, a ConsignePerspective, and two
 * CodeLibelle entries for the activation type and the alerted entity. BindToView shows each link
 * as a label plus an id string, and BindToEntity rebuilds each link from its id through
 * DomainObjectFactory, ignoring the labels. CheckMandatory validates only the id, date and Libelle
 * properties. Both bind methods skip all work while Entity is null.
 */
using System;
using System.Threading.Tasks;
using dao;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
    public class ContexteActivationViewModel : EntityViewModel<ContexteActivation>
    {
        /// <summary>
        /// Copied straight to and from Entity.AImprimer; CheckMandatory never checks it, because a
        /// bool has no empty value.
        /// </summary>
        private bool _aImprimer;
        private string _consigneParcLibelle;
        /// <summary>
        /// Holds the id of the linked ConsigneParc, the same entity type that ConsigneParcViewModel
        /// edits; the label beside it comes from that record's Libelle.
        /// </summary>
        private string _consigneParc;
        private string _consignePerspectiveLibelle;
        private string _consignePerspective;
        private string _typeActivationConsigneLibelle;
        private string _typeActivationConsigne;
        private string _entiteAlerteeConsigneLibelle;
        private string _entiteAlerteeConsigne;
        private DateTime _dateDerniereSynchro;
        private string _libelle;
        /// <summary>
        /// Created with new() so the Required reads in CheckMandatory work before any assignment;
        /// assigning null makes them throw.
        /// </summary>
        private PersonnalisationContexteActivation _personnalisation = new();

        public PersonnalisationContexteActivation Personnalisation
        {
            get => _personnalisation;
            set => SetProperty(ref _personnalisation, value);
        }

        public bool AImprimer
        {
            get => _aImprimer;
            set => SetProperty(ref _aImprimer, value);
        }

        public string ConsigneParcLibelle
        {
            get => _consigneParcLibelle;
            set => SetProperty(ref _consigneParcLibelle, value);
        }

        public string ConsigneParc
        {
            get => _consigneParc;
            set => SetProperty(ref _consigneParc, value);
        }

        public string ConsignePerspectiveLibelle
        {
            get => _consignePerspectiveLibelle;
            set => SetProperty(ref _consignePerspectiveLibelle, value);
        }

        public string ConsignePerspective
        {
            get => _consignePerspective;
            set => SetProperty(ref _consignePerspective, value);
        }

        public string TypeActivationConsigneLibelle
        {
            get => _typeActivationConsigneLibelle;
            set => SetProperty(ref _typeActivationConsigneLibelle, value);
        }

        public string TypeActivationConsigne
        {
            get => _typeActivationConsigne;
            set => SetProperty(ref _typeActivationConsigne, value);
        }

        public string EntiteAlerteeConsigneLibelle
        {
            get => _entiteAlerteeConsigneLibelle;
            set => SetProperty(ref _entiteAlerteeConsigneLibelle, value);
        }

        public string EntiteAlerteeConsigne
        {
            get => _entiteAlerteeConsigne;
            set => SetProperty(ref _entiteAlerteeConsigne, value);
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

        public override Task Init(ContexteActivation dao)
        {
            return base.Init(dao);
        }

        public override void BindToView()
        {
            if (Entity != null)
            {
                AImprimer = Entity.AImprimer;
                // Each link is read null-safely, so a missing record gives an empty label while
                // the matching id on the next line is still taken from the entity's id property.
                ConsigneParcLibelle = Entity.ConsigneParc?.Libelle ?? "";
                ConsigneParc = Entity.ConsigneParcId;
                ConsignePerspectiveLibelle = Entity.ConsignePerspective?.Libelle ?? "";
                ConsignePerspective = Entity.ConsignePerspectiveId;
                TypeActivationConsigneLibelle = Entity.TypeActivationConsigne?.Libelle ?? "";
                TypeActivationConsigne = Entity.TypeActivationConsigneId;
                EntiteAlerteeConsigneLibelle = Entity.EntiteAlerteeConsigne?.Libelle ?? "";
                EntiteAlerteeConsigne = Entity.EntiteAlerteeConsigneId;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        public override void BindToEntity()
        {
            if (Entity != null)
            {
                Entity.AImprimer = AImprimer;
                // The linked record is looked up from the edited id string rather than written as
                // ConsigneParcId; changing only ConsigneParcLibelle changes nothing here.
                Entity.ConsigneParc = DomainObjectFactory.GetObject<ConsigneParc>(ConsigneParc);
                Entity.ConsignePerspective = DomainObjectFactory.GetObject<ConsignePerspective>(ConsignePerspective);
                // Both code lists resolve through the same CodeLibelle type, so the type and
                // alerted-entity links differ only by the id string passed in.
                Entity.TypeActivationConsigne = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeActivationConsigne);
                Entity.EntiteAlerteeConsigne = DomainObjectFactory.GetObject<dao.CodeLibelle>(EntiteAlerteeConsigne);
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        public bool CheckMandatory()
        {
            // Returns false at the first field flagged Required whose id is null or empty; fields
            // with the flag off are not checked.
            if (Personnalisation.ConsigneParc.Required && string.IsNullOrEmpty(ConsigneParc)) return false;
            if (Personnalisation.ConsignePerspective.Required && string.IsNullOrEmpty(ConsignePerspective)) return false;
            if (Personnalisation.TypeActivationConsigne.Required && string.IsNullOrEmpty(TypeActivationConsigne)) return false;
            if (Personnalisation.EntiteAlerteeConsigne.Required && string.IsNullOrEmpty(EntiteAlerteeConsigne)) return false;
            // A year of 1901 or earlier counts as unset: default(DateTime), with year 1, fails,
            // and any value in 1902 passes.
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901) return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;
            return true;
        }
    }
}
