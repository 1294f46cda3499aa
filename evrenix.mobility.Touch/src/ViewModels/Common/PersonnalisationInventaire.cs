/*
 * Holds one PersonnalisationViewModel for each of nine named fields and rebuilds them from a list
 * of PersonnalisationModel entries. The fields start as parameterless instances. Load runs the
 * base class over the list, then assigns each property a new instance made from the first entry
 * whose Property equals that property's nameof string, and from this object's ReadOnly flag.
 * Setters, Load's included, go through the inherited SetProperty.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de inventaire: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationInventaire : PersonnalisationObject
    {
        /// <summary>
        /// Initialized here so the getters have an instance before Load, since the constructor is
        /// empty.
        /// </summary>
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateTransfert = new PersonnalisationViewModel();
        private PersonnalisationViewModel _description = new PersonnalisationViewModel();
        private PersonnalisationViewModel _imputationEtablissement = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _magasin = new PersonnalisationViewModel();
        private PersonnalisationViewModel _refExterne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _sousStatut = new PersonnalisationViewModel();
        private PersonnalisationViewModel _statut = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationInventaire()
        {
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel DateTransfert
        {
            get { return _dateTransfert; }
            set { SetProperty(ref _dateTransfert, value); }
        }

        public PersonnalisationViewModel Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        /// <summary>
        /// Keyed as "ImputationEtablissement", the same string PersonnalisationLigneDepense looks
        /// up; each object reads it from whatever list its own Load receives.
        /// </summary>
        public PersonnalisationViewModel ImputationEtablissement
        {
            get { return _imputationEtablissement; }
            set { SetProperty(ref _imputationEtablissement, value); }
        }

        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel Magasin
        {
            get { return _magasin; }
            set { SetProperty(ref _magasin, value); }
        }

        public PersonnalisationViewModel RefExterne
        {
            get { return _refExterne; }
            set { SetProperty(ref _refExterne, value); }
        }

        /// <summary>
        /// A separate key from Statut; an entry named "Statut" never fills SousStatut, because
        /// equality covers the whole string.
        /// </summary>
        public PersonnalisationViewModel SousStatut
        {
            get { return _sousStatut; }
            set { SetProperty(ref _sousStatut, value); }
        }

        public PersonnalisationViewModel Statut
        {
            get { return _statut; }
            set { SetProperty(ref _statut, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Comes first so anything the base sets from persos is in place before this.ReadOnly
            // is read below.
            base.Load(persos);
            PersonnalisationModel pModel;

            // The match is ordinal, case-sensitive and on the whole string, and takes the first
            // entry in list order: with two "DateDerniereSynchro" entries the earlier one is used,
            // and with none pModel is null. If a scan throws on a null list or element, fields not
            // yet reached keep their previous instances.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            // Replaces rather than updates the field, so references to the old instance go stale.
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateTransfert));
            DateTransfert = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Description));
            Description = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(ImputationEtablissement));
            ImputationEtablissement = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Magasin));
            Magasin = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(RefExterne));
            RefExterne = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(SousStatut));
            SousStatut = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Statut));
            // Nine independent scans: with 25 entries, Load makes at most 9 × 25 = 225
            // comparisons.
            Statut = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
