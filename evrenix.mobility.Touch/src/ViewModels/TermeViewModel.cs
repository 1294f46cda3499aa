/*
 * Presents a Terme entity for editing: two notes, a decimal value, a read-only flag, a site, the
 * last sync date and a label. BindToView copies them from Entity into bindable properties, with
 * the site split into an id and a display label. BindToEntity copies them back, resolving the site
 * as a dao.Etablissement from its id through DomainObjectFactory. CheckMandatory validates the
 * properties against the Required flags in Personnalisation.
 */
using dao;
using evrenix.mobility.Touch.ViewModels.Common;
using System;
using System.Threading.Tasks;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// this class represents the ViewModel for the Terme
    /// </summary>
    public class TermeViewModel : EntityViewModel<Terme>
    {
        private PersonnalisationTerme _personnalisation = new PersonnalisationTerme();
        /// <summary>
        /// Personnalisation for this ViewModel
        /// </summary>
        public PersonnalisationTerme Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }
        private string _note1;
        public string Note1 { get => _note1; set => SetProperty(ref _note1, value); }
        private string _note2;
        public string Note2 { get => _note2; set => SetProperty(ref _note2, value); }
        private decimal _valeur1;
        public decimal Valeur1 { get => _valeur1; set => SetProperty(ref _valeur1, value); }
        /// <summary>
        /// Copied both ways but never validated by CheckMandatory.
        /// </summary>
        private bool _lectureSeule;
        public bool LectureSeule { get => _lectureSeule; set => SetProperty(ref _lectureSeule, value); }
        private string _siteLibelle;
        public string SiteLibelle { get => _siteLibelle; set => SetProperty(ref _siteLibelle, value); }
        private string _site;
        public string Site { get => _site; set => SetProperty(ref _site, value); }
        private DateTime _dateDerniereSynchro;
        public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
        private string _libelle;
        public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }
        /// <summary>
        /// Delegates entirely to the base class.
        /// </summary>
        public override Task Init(Terme dao)
        {
            return base.Init(dao);
        }


        public override void BindToView()
        {
            // evaluate if the bind to entity properties is necessary
            if (Entity != null)
            {
                Note1 = Entity.Note1;
                Note2 = Entity.Note2;
                Valeur1 = Entity.Valeur1;
                LectureSeule = Entity.LectureSeule;
                // Empty string when no site object is loaded; the id still comes from SiteId.
                SiteLibelle = Entity.Site?.Libelle??"";
                Site = Entity.SiteId;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        public override void BindToEntity()
        {
            // evaluate if the bind to view properties is necessary
            if (Entity != null)
            {
                Entity.Note1 = Note1;
                Entity.Note2 = Note2;
                Entity.Valeur1 = Valeur1;
                Entity.LectureSeule = LectureSeule;
                // SiteLibelle is not written back; the site is resolved from the Site id alone.
                Entity.Site = DomainObjectFactory.GetObject<dao.Etablissement>(Site);
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        public bool CheckMandatory()
        {
            if (Personnalisation.Note1.Required && string.IsNullOrEmpty(Note1))
                return false;
            if (Personnalisation.Note2.Required && string.IsNullOrEmpty(Note2))
                return false;
            // Required values must be strictly positive: 0 and -0.5 fail, while 0.01 passes.
            if (Personnalisation.Valeur1.Required && Valeur1 <= 0)
                return false;
            if (Personnalisation.Site.Required && string.IsNullOrEmpty(Site))
                return false;
            // A year of 1901 or earlier is taken as unset, which includes the default date of year
            // 1.
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901)
                return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;

            return true;
        }
    }
}
