/*
 * Holds the per-field settings for the causal-analysis relation form: seven
 * PersonnalisationViewModel properties, each starting as a placeholder instance that Load
 * replaces. Load runs the base Load, then for each property picks the first PersonnalisationModel
 * whose Property equals that property's name. It builds a new view model from that entry and this
 * object's ReadOnly flag.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de rel analyse causale: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationRelAnalyseCausale : PersonnalisationObject
    {
        /// <summary>
        /// The fields are in alphabetical order, matching the lookup order in Load. A new field
        /// needs a field, a property and a lookup; without the lookup it stays a placeholder after
        /// Load.
        /// </summary>
        private PersonnalisationViewModel _cause = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _demandeIntervention = new PersonnalisationViewModel();
        private PersonnalisationViewModel _intervention = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _remede = new PersonnalisationViewModel();
        private PersonnalisationViewModel _symptome = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationRelAnalyseCausale()
        {
        }

        public PersonnalisationViewModel Cause
        {
            get { return _cause; }
            set { SetProperty(ref _cause, value); }
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel DemandeIntervention
        {
            get { return _demandeIntervention; }
            set { SetProperty(ref _demandeIntervention, value); }
        }

        public PersonnalisationViewModel Intervention
        {
            get { return _intervention; }
            set { SetProperty(ref _intervention, value); }
        }

        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel Remede
        {
            get { return _remede; }
            set { SetProperty(ref _remede, value); }
        }

        public PersonnalisationViewModel Symptome
        {
            get { return _symptome; }
            set { SetProperty(ref _symptome, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // The base Load runs before the lookups, so every field built below reads ReadOnly
            // after it returns.
            base.Load(persos);
            PersonnalisationModel pModel;

            // Each of the seven lookups scans the whole list and yields null when nothing matches,
            // and that null goes to the constructor as is. An entry named "cause" in lowercase
            // never fills Cause.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Cause));
            Cause = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // DemandeIntervention and Intervention are distinct keys. An entry named
            // "Intervention" fills only Intervention, since the match is on the whole string.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(DemandeIntervention));
            DemandeIntervention = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Intervention));
            Intervention = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Remede));
            Remede = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // This is the last lookup. With an empty list, all seven properties end up holding
            // view models built from null.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Symptome));
            Symptome = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
