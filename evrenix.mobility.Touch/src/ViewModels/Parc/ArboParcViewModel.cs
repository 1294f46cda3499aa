using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using core;
using dao;
using evrenix.mobility.Touch.ViewModels.Common;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Parc
{
    /// <summary>
    /// Equipment tree, one level at a time: the arrow of a row goes down to its children, the
    /// back button goes up a level before leaving the page. A tapped row is handed to the
    /// selection callback when the caller gave one, to the move callback (through the move row)
    /// otherwise, and opens the equipment sheet when the tree is only looked at.
    /// </summary>
    public class ArboParcViewModel : ViewModelBase
    {
        /// <summary>
        /// A tree row: the equipment, and whether it has children (the arrow is shown then).
        /// </summary>
        public class ArboParcModel : ParcModel
        {
            public bool Check { get; set; }

            public ArboParcModel(ElementParc parc) : base(parc)
            {
                Check = parc.FilsCountSQL > 0;
            }
        }

        private ObservableCollectionFast<ArboParcModel> _dataSource = new ObservableCollectionFast<ArboParcModel>();
        public ObservableCollectionFast<ArboParcModel> DataSource
        {
            get => _dataSource;
            set
            {
                SetProperty(ref _dataSource, value);
                RaisePropertyChange(nameof(DataSourceEmpty));
            }
        }

        public bool DataSourceEmpty => DataSource.Count <= 0;

        public ICommand OpenParcCommand { get; private set; }
        public ICommand LoadFilsCommand { get; private set; }

        public string ParcIdParcInitial { get; private set; }
        public dao.Intervention InterventionInitiale { get; private set; }
        public DomainObject InterventionCourante { get; private set; }
        public bool IsAfficheDemandeurEtOmSiPossible { get; private set; }
        public bool IsDepuisIntervention { get; private set; }
        public bool IsModeSelectionParc { get; private set; }
        public bool CodeTypeElementParcFusionTetePoteau { get; private set; }

        /// <summary>
        /// The level shown (null: the roots) and the levels above it, the nearest last.
        /// </summary>
        private ElementParc _niveau;
        private readonly Stack<ElementParc> _niveauxPrecedents = new Stack<ElementParc>();

        private Func<DomainObject, bool> _selectionCallBack;
        private Func<object, bool> _deplacementCallBack;
        private ModelDeplacement _deplacementModelItem;
        private List<ElementParc> _referentielElementsParc;

        public ArboParcViewModel()
        {
            OpenParcCommand = new Command<ArboParcModel>(OpenParc);
            LoadFilsCommand = new Command<ArboParcModel>(LoadFils);
        }

        public Task Init(string equipement = null, string consultationEquipement = null, string parcIdParcInitial = null,
            dao.Intervention interventionInitiale = null, DomainObject interventionCourante = null,
            bool sIsAfficheedemandeurEtOmSiPossible = false, bool sIsDepuisIntervention = false, bool sIsModeSelectionParc = false,
            Func<DomainObject, bool> selectionCallBack = null, Func<object, bool> deplacementCallBack = null,
            string debutEcranV1V2 = null, string modeSelectionParc = null, ModelDeplacement deplacementModelItem = null,
            List<ElementParc> referentielElementsParc = null, bool codeTypeElementParcFusionTetePoteau = false)
        {
            ParcIdParcInitial = parcIdParcInitial;
            InterventionInitiale = interventionInitiale;
            InterventionCourante = interventionCourante;
            IsAfficheDemandeurEtOmSiPossible = sIsAfficheedemandeurEtOmSiPossible;
            IsDepuisIntervention = sIsDepuisIntervention;
            IsModeSelectionParc = sIsModeSelectionParc;
            CodeTypeElementParcFusionTetePoteau = codeTypeElementParcFusionTetePoteau;
            _selectionCallBack = selectionCallBack;
            _deplacementCallBack = deplacementCallBack;
            _deplacementModelItem = deplacementModelItem;
            _referentielElementsParc = referentielElementsParc;

            // The tree opens on the given equipment (or the consulted one); otherwise on the level
            // holding the initial equipment, so it shows among its siblings; otherwise on the roots.
            string racineId = equipement ?? consultationEquipement;
            if (!string.IsNullOrEmpty(racineId))
                _niveau = ParcFactory.Factory.RechercheParc(racineId);
            else if (!string.IsNullOrEmpty(parcIdParcInitial))
                _niveau = ParcFactory.Factory.RechercheParc(parcIdParcInitial)?.Pere;

            Title = string.IsNullOrEmpty(modeSelectionParc) ? debutEcranV1V2 : modeSelectionParc;
            Charger();
            return base.Init();
        }

        /// <summary>
        /// Fills the list with the children of the level shown, or with the roots of the tree (the
        /// given reference list when there is one).
        /// </summary>
        private void Charger()
        {
            IsLoading = true;
            Task.Run(() =>
            {
                List<ElementParc> elements;
                if (_niveau != null)
                {
                    _niveau.FilsLoaded = false;
                    elements = _niveau.Fils ?? new List<ElementParc>();
                }
                else if (_referentielElementsParc != null)
                {
                    elements = _referentielElementsParc;
                }
                else
                {
                    elements = SQLiteToolbox.Instance.GetIdsFromTable("SELECT Id FROM SQLiteModelElementParc WHERE PereId IS NULL OR PereId = ''")
                        .Select(id => ParcFactory.Factory.RechercheParc(id, false))
                        .Where(p => p != null)
                        .ToList();
                }

                var items = elements.OrderBy(p => p.Libelle).Select(p => new ArboParcModel(p)).ToList();
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    DataSource = new ObservableCollectionFast<ArboParcModel>(items);
                    IsLoading = false;
                });
            });
        }

        private void LoadFils(ArboParcModel item)
        {
            if (item?.ElementParc == null) return;

            _niveauxPrecedents.Push(_niveau);
            _niveau = item.ElementParc;
            Charger();
        }

        protected override void Back()
        {
            // Up one level while there is one; the page is left from the level it opened on.
            if (_niveauxPrecedents.Count > 0)
            {
                _niveau = _niveauxPrecedents.Pop();
                Charger();
                return;
            }
            base.Back();
        }

        private void OpenParc(ArboParcModel item)
        {
            ElementParc parc = item?.ElementParc;
            if (parc == null) return;

            if (_selectionCallBack != null)
            {
                // The caller checks the choice and leaves the tree itself when it accepts it.
                _selectionCallBack(parc);
            }
            else if (_deplacementCallBack != null && _deplacementModelItem != null)
            {
                _deplacementModelItem.DestinationReparableItem = item;
                _deplacementModelItem.DestinationReparableId = parc.Id;
                _deplacementModelItem.DestinationReparableTitle = parc.LibelleAppellation;
                if (_deplacementCallBack(_deplacementModelItem))
                    base.Back();
            }
            else
            {
                OuvrirParc(parc);
            }
        }
    }
}
