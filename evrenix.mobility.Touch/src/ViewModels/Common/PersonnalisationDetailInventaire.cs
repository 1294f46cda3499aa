/*
 * Holds one PersonnalisationViewModel for each of the nine named fields of an inventory-detail
 * form and fills them from a list of stored PersonnalisationModel entries. After the base Load
 * handles the list, each property is set to a new view model. That view model is built from the
 * first entry whose Property equals the property's name and from the object's current ReadOnly
 * flag. Lookups are independent of each other, so their order in Load does not change the result.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de detail inventaire: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationDetailInventaire : PersonnalisationObject
    {
        /// <summary>
        /// Inline instances keep every property non-null from construction until Load replaces
        /// them.
        /// </summary>
        private PersonnalisationViewModel _article = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateComptage = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _emplacement = new PersonnalisationViewModel();
        private PersonnalisationViewModel _inventaire = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _quantiteReelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _quantiteStock = new PersonnalisationViewModel();
        private PersonnalisationViewModel _uniteGestion = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationDetailInventaire()
        {
        }

        public PersonnalisationViewModel Article
        {
            get { return _article; }
            set { SetProperty(ref _article, value); }
        }

        public PersonnalisationViewModel DateComptage
        {
            get { return _dateComptage; }
            set { SetProperty(ref _dateComptage, value); }
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel Emplacement
        {
            get { return _emplacement; }
            set { SetProperty(ref _emplacement, value); }
        }

        public PersonnalisationViewModel Inventaire
        {
            get { return _inventaire; }
            set { SetProperty(ref _inventaire, value); }
        }

        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel QuantiteReelle
        {
            get { return _quantiteReelle; }
            set { SetProperty(ref _quantiteReelle, value); }
        }

        public PersonnalisationViewModel QuantiteStock
        {
            get { return _quantiteStock; }
            set { SetProperty(ref _quantiteStock, value); }
        }

        public PersonnalisationViewModel UniteGestion
        {
            get { return _uniteGestion; }
            set { SetProperty(ref _uniteGestion, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Must stay ahead of the lookups, because each one reads ReadOnly as it stands after
            // the base has processed persos.
            base.Load(persos);
            PersonnalisationModel pModel;

            // Given entries named "Article" and "Articles", only "Article" matches: == compares
            // whole strings, so a longer or differently cased name is never taken for this field.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Article));
            Article = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateComptage));
            // Each field's lookup is independent. An entry found for DateComptage does not affect
            // DateDerniereSynchro or any other field, and one entry can serve only the property
            // whose name it carries.
            DateComptage = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Emplacement));
            Emplacement = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Inventaire));
            Inventaire = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(QuantiteReelle));
            // QuantiteReelle and QuantiteStock have separate keys; if only one of them is stored,
            // the other still gets a fresh instance built from the default result.
            QuantiteReelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(QuantiteStock));
            QuantiteStock = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(UniteGestion));
            // Last lookup; with 9 fields and 40 entries Load makes up to 360 string comparisons,
            // since every FirstOrDefault starts again at the head of the list.
            UniteGestion = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
