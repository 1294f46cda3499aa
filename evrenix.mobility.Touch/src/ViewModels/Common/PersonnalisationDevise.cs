using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Représntation d'une devise dans la personnalisation
    /// </summary>
    public class PersonnalisationDevise : PersonnalisationObject
    {
        /// <summary>
        /// Date de la dernière synchronisation
        /// </summary>
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();

        /// <summary>
        /// Intitulé de la devise
        /// </summary>
        private PersonnalisationViewModel _libelle= new PersonnalisationViewModel();

#pragma warning disable CS8618

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationDevise()
        {
        }

#pragma warning restore CS8618

        /// <summary>
        /// Date de la dernière synchro
        /// </summary>
        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        /// <summary>
        /// Intitulé de la devise
        /// </summary>
        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        /// <summary>
        /// Initialise la personnalisation
        /// </summary>
        /// <param name="persos"></param>
        public override void Load(List<PersonnalisationModel> persos) {
            // The base load runs first, so ReadOnly below reflects anything it sets before the
            // field view models are built.
            base.Load(persos);
            PersonnalisationModel? pModel;

            // Date de la dernière synchro
            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            // A new view model replaces the default one from the field initialiser, so getters
            // never return null, even before Load.
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            // Intitulé
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            // Same rules as the date: null when absent, and the first match wins.
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }

    }
}
