/*
 * Presents a Contrat entity as bindable properties for an editing screen and checks its required
 * fields. Unlike the other entity view models, it has no linked records, so BindToView and
 * BindToEntity copy the same five values in each direction, and neither does anything while Entity
 * is null. CheckMandatory applies the Required flags in Personnalisation to the current property
 * values.
 */
using System;
using System.Threading.Tasks;
using dao;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
    public class ContratViewModel : EntityViewModel<Contrat>
    {
        private DateTime _finValiditeVente;
        private DateTime _finValidite;
        /// <summary>
        /// A decimal whose value of zero or less is treated as missing by CheckMandatory when its
        /// Required flag is on.
        /// </summary>
        private decimal _delaiItvContratVendu;
        private DateTime _dateDerniereSynchro;
        private string _libelle;
        private PersonnalisationContrat _personnalisation = new();

        public PersonnalisationContrat Personnalisation
        {
            get => _personnalisation;
            set => SetProperty(ref _personnalisation, value);
        }

        public DateTime FinValiditeVente
        {
            get => _finValiditeVente;
            set => SetProperty(ref _finValiditeVente, value);
        }

        public DateTime FinValidite
        {
            get => _finValidite;
            set => SetProperty(ref _finValidite, value);
        }

        public decimal DelaiItvContratVendu
        {
            get => _delaiItvContratVendu;
            set => SetProperty(ref _delaiItvContratVendu, value);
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

        public override Task Init(Contrat dao)
        {
            return base.Init(dao);
        }

        public override void BindToView()
        {
            if (Entity != null)
            {
                FinValiditeVente = Entity.FinValiditeVente;
                FinValidite = Entity.FinValidite;
                DelaiItvContratVendu = Entity.DelaiItvContratVendu;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        public override void BindToEntity()
        {
            if (Entity != null)
            {
                Entity.FinValiditeVente = FinValiditeVente;
                Entity.FinValidite = FinValidite;
                Entity.DelaiItvContratVendu = DelaiItvContratVendu;
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        public bool CheckMandatory()
        {
            // A required date fails when its year is 1901 or earlier, so the default DateTime,
            // with year 1, fails, and any value in 1902 passes.
            if (Personnalisation.FinValiditeVente.Required && FinValiditeVente.Year <= 1901) return false;
            if (Personnalisation.FinValidite.Required && FinValidite.Year <= 1901) return false;
            // Zero and negatives count as missing: 0 and -2 fail, while 0.5 passes.
            if (Personnalisation.DelaiItvContratVendu.Required && DelaiItvContratVendu <= 0) return false;
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901) return false;
            // Null or empty fails; a string of spaces passes, because IsNullOrEmpty does not trim.
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;
            return true;
        }
    }
}
