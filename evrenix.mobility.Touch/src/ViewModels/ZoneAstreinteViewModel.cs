/*
 * Keeps the editable state of a ZoneAstreinte for the view. Note, Libelle and DateDerniereSynchro
 * are copied directly, and the related site is held as an id with a separate display label.
 * BindToView fills all of these from a non-null Entity. BindToEntity writes the values back and
 * rebuilds the site from its id through DomainObjectFactory. CheckMandatory applies the Required
 * flags of Personnalisation.
 */
using System;
using System.Threading.Tasks;
using dao;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
    public class ZoneAstreinteViewModel : EntityViewModel<ZoneAstreinte>
    {		
        private PersonnalisationZoneAstreinte _personnalisation = new PersonnalisationZoneAstreinte();
        public PersonnalisationZoneAstreinte Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }

        private string _note;
        public string Note { get => _note; set => SetProperty(ref _note, value); }

        /// <summary>
        /// Display label only, set to an empty string when Entity.Site is null; BindToEntity never
        /// reads it.
        /// </summary>
        private string _siteLibelle;
        public string SiteLibelle { get => _siteLibelle; set => SetProperty(ref _siteLibelle, value); }

        private string _site;
        public string Site { get => _site; set => SetProperty(ref _site, value); }

        private DateTime _dateDerniereSynchro;
        public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }

        private string _libelle;
        public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }


        #region Accesseurs
        #region Méthodes

        public override Task Init(ZoneAstreinte dao)
        {
            return base.Init(dao);
        }
        
        public override void BindToView()
        {
            if (Entity != null)
            {
                Note = Entity.Note;
                SiteLibelle = Entity.Site?.Libelle ?? "";
                Site = Entity.SiteId;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        public override void BindToEntity()
        {
            if (Entity != null)
            {
                Entity.Note = Note;
                // The site is resolved as a dao.Etablissement from the stored id; SiteLibelle is
                // not consulted.
                Entity.Site = DomainObjectFactory.GetObject<dao.Etablissement>(Site);
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        /// <summary>
        /// Stops at the first required field found empty; an unset date with Year 1, or any year up
        /// to 1901, counts as empty.
        /// </summary>
        public bool CheckMandatory()
        {

            if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
                return false;
            if (Personnalisation.Site.Required && string.IsNullOrEmpty(Site))
                return false;
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901 )
                return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;

            return true;
        }

        #endregion
        #endregion
    }
}
