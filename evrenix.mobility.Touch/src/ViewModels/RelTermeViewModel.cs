/*
 * Connects a RelTerme entity to editable, bindable properties for a screen. After Init hands the
 * entity to the base class, BindToView copies entity values into the properties and BindToEntity
 * copies them back, so edits reach the entity only when BindToEntity runs. The related Terme and
 * Entite are each held as an id string plus a display label. CheckMandatory tests the current
 * properties against the Required flags of Personnalisation.
 */
using dao;
using evrenix.mobility.Touch.ViewModels.Common;
using System;
using System.Threading.Tasks;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// this class represents the ViewModel for the RelTerme
    /// </summary>
    public class RelTermeViewModel : EntityViewModel<RelTerme>
    {
        /// <summary>
        /// Rule set read by CheckMandatory; replacing it through the setter changes which fields
        /// are required on the next check.
        /// </summary>
        private PersonnalisationRelTerme _personnalisation = new PersonnalisationRelTerme();
        /// <summary>
        /// Personnalisation for this ViewModel
        /// </summary>
        public PersonnalisationRelTerme Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }
        private string _shapetype;
        public string Shapetype { get => _shapetype; set => SetProperty(ref _shapetype, value); }
        private string _termeLibelle;
        public string TermeLibelle { get => _termeLibelle; set => SetProperty(ref _termeLibelle, value); }
        private string _terme;
        public string Terme { get => _terme; set => SetProperty(ref _terme, value); }
        private string _entiteLibelle;
        public string EntiteLibelle { get => _entiteLibelle; set => SetProperty(ref _entiteLibelle, value); }
        private string _entite;
        public string Entite { get => _entite; set => SetProperty(ref _entite, value); }
        private DateTime _dateDerniereSynchro;
        public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
        private string _libelle;
        public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }
        /// <summary>
        /// Passes the entity straight to the base class without extra setup.
        /// </summary>
        public override Task Init(RelTerme dao)
        {
            return base.Init(dao);
        }


        public override void BindToView()
        {
            // evaluate if the bind to entity properties is necessary
            if (Entity != null)
            {
                Shapetype = Entity.Shapetype;
                // A missing related Terme gives an empty label rather than null, while the id is
                // copied as is.
                TermeLibelle = Entity.Terme?.Libelle??"";
                Terme = Entity.TermeId;
                EntiteLibelle = Entity.Entite?.Libelle??"";
                Entite = Entity.EntiteId;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        public override void BindToEntity()
        {
            // evaluate if the bind to view properties is necessary
            if (Entity != null)
            {
                Entity.Shapetype = Shapetype;
                // Only the id is written back: the related object is fetched from
                // DomainObjectFactory by that id, and TermeLibelle is never copied to the entity.
                Entity.Terme = DomainObjectFactory.GetObject<Terme>(Terme);
                Entity.Entite = DomainObjectFactory.GetObject<dao.CodeLibelle>(Entite);
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        public bool CheckMandatory()
        {
            if (Personnalisation.Shapetype.Required && string.IsNullOrEmpty(Shapetype))
                return false;
            if (Personnalisation.Terme.Required && string.IsNullOrEmpty(Terme))
                return false;
            if (Personnalisation.Entite.Required && string.IsNullOrEmpty(Entite))
                return false;
            // A date whose year is 1901 or earlier counts as unset; default(DateTime) has year 1,
            // so an untouched date fails when required.
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901)
                return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;

            // Reached only when every required field passed; the method returns false at the first
            // one missing.
            return true;
        }
    }
}
