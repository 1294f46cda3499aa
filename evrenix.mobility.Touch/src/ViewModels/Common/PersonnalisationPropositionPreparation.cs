using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de proposition de préparation: one entry per field the forms read.
    /// </summary>
    public class PersonnalisationPropositionPreparation : PersonnalisationObject
    {
        private PersonnalisationViewModel _article = new PersonnalisationViewModel();
        private PersonnalisationViewModel _quantiteAchatVente = new PersonnalisationViewModel();
        private PersonnalisationViewModel _uniteAchatVente = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationPropositionPreparation()
        {
        }

        public PersonnalisationViewModel Article
        {
            get { return _article; }
            set { SetProperty(ref _article, value); }
        }

        public PersonnalisationViewModel QuantiteAchatVente
        {
            get { return _quantiteAchatVente; }
            set { SetProperty(ref _quantiteAchatVente, value); }
        }

        public PersonnalisationViewModel UniteAchatVente
        {
            get { return _uniteAchatVente; }
            set { SetProperty(ref _uniteAchatVente, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            base.Load(persos);
            PersonnalisationModel pModel;

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Article));
            Article = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(QuantiteAchatVente));
            QuantiteAchatVente = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(UniteAchatVente));
            UniteAchatVente = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
