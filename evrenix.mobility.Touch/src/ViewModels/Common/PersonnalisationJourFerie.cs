/*
 * Holds per-field settings for four fields (DateDerniereSynchro, Jour, Libelle, Site), each a
 * PersonnalisationViewModel. Every field starts as a default-built instance, and Load replaces all
 * four. Load runs the base load first, then for each field takes the first PersonnalisationModel
 * whose Property equals that field's name and builds a new view model from that entry and the
 * object's ReadOnly flag. The fields only hold stored settings once Load has run.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de jour ferie: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationJourFerie : PersonnalisationObject
    {
        /// <summary>
        /// Starting with a built instance lets a view read any field before Load without getting
        /// null. Load swaps in new instances, so a reference taken earlier keeps the old settings.
        /// </summary>
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _jour = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _site = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationJourFerie()
        {
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel Jour
        {
            get { return _jour; }
            set { SetProperty(ref _jour, value); }
        }

        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel Site
        {
            get { return _site; }
            set { SetProperty(ref _site, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Called before ReadOnly is read below, so whatever base.Load leaves in ReadOnly is
            // what each field receives.
            base.Load(persos);
            PersonnalisationModel pModel;

            // The key comes from nameof, so renaming a property changes the entry it looks for. A
            // null list makes FirstOrDefault throw ArgumentNullException.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // The match is exact and case-sensitive. With entries "Jour", "jour", "Jour", the
            // first "Jour" is used and "jour" is ignored. With no "Jour" entry, pModel is null.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Jour));
            Jour = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Site));
            Site = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
