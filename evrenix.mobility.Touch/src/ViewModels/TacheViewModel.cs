/*
 * Binds a Tache entity's note, task type, order number, last sync date and label to view
 * properties. BindToView fills the properties from Entity, with the task type split into an id and
 * a display label. BindToEntity writes them back, resolving the task type from its id through
 * DomainObjectFactory. Both skip silently while Entity is null. CheckMandatory returns false as
 * soon as a field flagged Required in Personnalisation is empty or unset.
 */
using dao;
using evrenix.mobility.Touch.ViewModels.Common;
using System;
using System.Threading.Tasks;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// this class represents the ViewModel for the Tache
    /// </summary>
    public class TacheViewModel : EntityViewModel<Tache>
    {
        private PersonnalisationTache _personnalisation = new PersonnalisationTache();
        /// <summary>
        /// Personnalisation for this ViewModel
        /// </summary>
        public PersonnalisationTache Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }
        private string _note;
        public string Note { get => _note; set => SetProperty(ref _note, value); }
        private string _typeTacheLibelle;
        public string TypeTacheLibelle { get => _typeTacheLibelle; set => SetProperty(ref _typeTacheLibelle, value); }
        private string _typeTache;
        public string TypeTache { get => _typeTache; set => SetProperty(ref _typeTache, value); }
        private int _numeroOrdre;
        public int NumeroOrdre { get => _numeroOrdre; set => SetProperty(ref _numeroOrdre, value); }
        private DateTime _dateDerniereSynchro;
        public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
        private string _libelle;
        public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }
        public override Task Init(Tache dao)
        {
            return base.Init(dao);
        }


        public override void BindToView()
        {
            // evaluate if the bind to entity properties is necessary
            if (Entity != null)
            {
                Note = Entity.Note;
                // An absent task type gives an empty label instead of null.
                TypeTacheLibelle = Entity.TypeTache?.Libelle??"";
                TypeTache = Entity.TypeTacheId;
                NumeroOrdre = Entity.NumeroOrdre;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        public override void BindToEntity()
        {
            // evaluate if the bind to view properties is necessary
            if (Entity != null)
            {
                Entity.Note = Note;
                // The label is display-only; only the id travels back, and the type object is
                // looked up again from it.
                Entity.TypeTache = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeTache);
                Entity.NumeroOrdre = NumeroOrdre;
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        public bool CheckMandatory()
        {
            if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
                return false;
            if (Personnalisation.TypeTache.Required && string.IsNullOrEmpty(TypeTache))
                return false;
            // Order numbers must be positive when required: 0, the int default, fails, as does any
            // negative value.
            if (Personnalisation.NumeroOrdre.Required && NumeroOrdre <= 0)
                return false;
            // Dates in 1901 or earlier count as not entered, including the default date of year 1.
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901)
                return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;

            return true;
        }
    }
}
