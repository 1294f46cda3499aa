/*
 * Exposes a TacheIntervention entity to the screen as bindable properties. These are an order
 * number, notes, report text, an administrative flag, the last sync date, a label, and six related
 * records: task type, task, status, sub-status, intervention and non-completion cause. Each
 * related record is kept as an id string plus a display label. BindToView copies the entity into
 * the properties, and BindToEntity copies them back, rebuilding each related record from its id
 * through DomainObjectFactory. CheckMandatory compares the current properties against the Required
 * flags of Personnalisation and stops at the first missing field.
 */
using dao;
using evrenix.mobility.Touch.ViewModels.Common;
using System;
using System.Threading.Tasks;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// this class represents the ViewModel for the TacheIntervention
    /// </summary>
    public class TacheInterventionViewModel : EntityViewModel<TacheIntervention>
    {
        /// <summary>
        /// Holds the Required flags consulted by CheckMandatory; swap it to change which fields a
        /// check demands.
        /// </summary>
        private PersonnalisationTacheIntervention _personnalisation = new PersonnalisationTacheIntervention();
        /// <summary>
        /// Personnalisation for this ViewModel
        /// </summary>
        public PersonnalisationTacheIntervention Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }
        /// <summary>
        /// Zero, the int default, is treated as not filled in by CheckMandatory.
        /// </summary>
        private int _numeroOrdre;
        public int NumeroOrdre { get => _numeroOrdre; set => SetProperty(ref _numeroOrdre, value); }
        private string _note;
        public string Note { get => _note; set => SetProperty(ref _note, value); }
        private string _compteRendu;
        public string CompteRendu { get => _compteRendu; set => SetProperty(ref _compteRendu, value); }
        private string _typeTacheLibelle;
        public string TypeTacheLibelle { get => _typeTacheLibelle; set => SetProperty(ref _typeTacheLibelle, value); }
        private string _typeTache;
        public string TypeTache { get => _typeTache; set => SetProperty(ref _typeTache, value); }
        private string _tacheLibelle;
        public string TacheLibelle { get => _tacheLibelle; set => SetProperty(ref _tacheLibelle, value); }
        private string _tache;
        public string Tache { get => _tache; set => SetProperty(ref _tache, value); }
        private string _statutLibelle;
        public string StatutLibelle { get => _statutLibelle; set => SetProperty(ref _statutLibelle, value); }
        private string _statut;
        public string Statut { get => _statut; set => SetProperty(ref _statut, value); }
        private string _sousStatutLibelle;
        public string SousStatutLibelle { get => _sousStatutLibelle; set => SetProperty(ref _sousStatutLibelle, value); }
        private string _sousStatut;
        public string SousStatut { get => _sousStatut; set => SetProperty(ref _sousStatut, value); }
        /// <summary>
        /// Plain flag copied both ways; CheckMandatory has no test for it.
        /// </summary>
        private bool _administrative;
        public bool Administrative { get => _administrative; set => SetProperty(ref _administrative, value); }
        private string _interventionLibelle;
        public string InterventionLibelle { get => _interventionLibelle; set => SetProperty(ref _interventionLibelle, value); }
        private string _intervention;
        public string Intervention { get => _intervention; set => SetProperty(ref _intervention, value); }
        private string _descriptifCompteRendu;
        public string DescriptifCompteRendu { get => _descriptifCompteRendu; set => SetProperty(ref _descriptifCompteRendu, value); }
        private string _causeNonRealisationLibelle;
        public string CauseNonRealisationLibelle { get => _causeNonRealisationLibelle; set => SetProperty(ref _causeNonRealisationLibelle, value); }
        private string _causeNonRealisation;
        public string CauseNonRealisation { get => _causeNonRealisation; set => SetProperty(ref _causeNonRealisation, value); }
        private DateTime _dateDerniereSynchro;
        public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
        private string _libelle;
        public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }
        /// <summary>
        /// Only forwards the entity to the base class.
        /// </summary>
        public override Task Init(TacheIntervention dao)
        {
            return base.Init(dao);
        }


        /// <summary>
        /// Overwrites all current properties, so unsaved edits are lost if this runs after the user
        /// typed.
        /// </summary>
        public override void BindToView()
        {
            // evaluate if the bind to entity properties is necessary
            if (Entity != null)
            {
                NumeroOrdre = Entity.NumeroOrdre;
                Note = Entity.Note;
                CompteRendu = Entity.CompteRendu;
                // Each label comes from the related object's Libelle and becomes an empty string
                // when that object is absent; the paired id property is taken from the entity's id
                // field.
                TypeTacheLibelle = Entity.TypeTache?.Libelle??"";
                TypeTache = Entity.TypeTacheId;
                TacheLibelle = Entity.Tache?.Libelle??"";
                Tache = Entity.TacheId;
                StatutLibelle = Entity.Statut?.Libelle??"";
                Statut = Entity.StatutId;
                SousStatutLibelle = Entity.SousStatut?.Libelle??"";
                SousStatut = Entity.SousStatutId;
                Administrative = Entity.Administrative;
                InterventionLibelle = Entity.Intervention?.Libelle??"";
                Intervention = Entity.InterventionId;
                DescriptifCompteRendu = Entity.DescriptifCompteRendu;
                CauseNonRealisationLibelle = Entity.CauseNonRealisation?.Libelle??"";
                CauseNonRealisation = Entity.CauseNonRealisationId;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        /// <summary>
        /// Labels are not written back; the six related records are resolved only from the id
        /// properties.
        /// </summary>
        public override void BindToEntity()
        {
            // evaluate if the bind to view properties is necessary
            if (Entity != null)
            {
                Entity.NumeroOrdre = NumeroOrdre;
                Entity.Note = Note;
                Entity.CompteRendu = CompteRendu;
                // TypeTache and CauseNonRealisation both resolve as dao.CodeLibelle, while Tache,
                // Statut, SousStatut and Intervention use their own types.
                Entity.TypeTache = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeTache);
                Entity.Tache = DomainObjectFactory.GetObject<Tache>(Tache);
                Entity.Statut = DomainObjectFactory.GetObject<Statut>(Statut);
                Entity.SousStatut = DomainObjectFactory.GetObject<SousStatut>(SousStatut);
                Entity.Administrative = Administrative;
                Entity.Intervention = DomainObjectFactory.GetObject<dao.Intervention>(Intervention);
                Entity.DescriptifCompteRendu = DescriptifCompteRendu;
                Entity.CauseNonRealisation = DomainObjectFactory.GetObject<dao.CodeLibelle>(CauseNonRealisation);
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }

        public bool CheckMandatory()
        {
            // Example: a NumeroOrdre of 0 or -3 fails when required, while 1 passes.
            if (Personnalisation.NumeroOrdre.Required && NumeroOrdre <= 0)
                return false;
            if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
                return false;
            if (Personnalisation.CompteRendu.Required && string.IsNullOrEmpty(CompteRendu))
                return false;
            if (Personnalisation.TypeTache.Required && string.IsNullOrEmpty(TypeTache))
                return false;
            if (Personnalisation.Tache.Required && string.IsNullOrEmpty(Tache))
                return false;
            // Status and sub-status are checked independently, so requiring one does not imply the
            // other.
            if (Personnalisation.Statut.Required && string.IsNullOrEmpty(Statut))
                return false;
            if (Personnalisation.SousStatut.Required && string.IsNullOrEmpty(SousStatut))
                return false;
            if (Personnalisation.Intervention.Required && string.IsNullOrEmpty(Intervention))
                return false;
            if (Personnalisation.DescriptifCompteRendu.Required && string.IsNullOrEmpty(DescriptifCompteRendu))
                return false;
            if (Personnalisation.CauseNonRealisation.Required && string.IsNullOrEmpty(CauseNonRealisation))
                return false;
            // A year of 1901 or earlier means unset; the default date, year 1, therefore fails
            // when required.
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901)
                return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;

            // True also when no flag is set at all.
            return true;
        }
    }
}
