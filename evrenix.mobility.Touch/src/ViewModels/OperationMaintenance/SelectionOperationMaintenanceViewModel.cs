/*
 * Loads the maintenance operations of one parc code from the offline store and lists them for
 * selection in a modal. Init sets the titles and CodeParc, and LoadData must follow it because the
 * query filters on CodeParc. The query and mapping run on a worker thread, while the list, the
 * empty flag and the loader state are pushed back on the main thread. Choosing an item hands its
 * persisted object to ParcUtils.GammeSelected.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using evrenix.mobility.Touch.ViewModels.Common;
using Xamarin.Forms;
using evrenix.mobility.Touch.Cultures;
using dao;
using System.Linq;
using data;
using System;
using core;
using Xamarin.Essentials;
using evrenix.mobility.Touch.ViewModels.Parc;

namespace evrenix.mobility.Touch.ViewModels.OperationMaintenance
{
    [SelectionModal]
    public class SelectionOperationMaintenanceViewModel : ViewModelBase
    {
        private List<OperationMaintenanceModel> _operationsMaintenanceDataSource;
        private bool _dataSourceEmpty = false;
        private string _codeParc;
        private string _subTitle;

        private OperationMaintenanceModel _operationMaintenanceSelected;
        public List<OperationMaintenanceModel> OperationsMaintenanceDataSource
        {
            get
            {
                return _operationsMaintenanceDataSource;
            }
            set
            {
                SetProperty(ref _operationsMaintenanceDataSource, value);
            }
        }
        public bool DataSourceEmpty { get => _dataSourceEmpty; set => SetProperty(ref _dataSourceEmpty, value); }

        public OperationMaintenanceModel OperationMaintenanceSelected
        {
            get
            {
                return _operationMaintenanceSelected;
            }
            set
            {
                // Unlike the other setters, this one assigns and raises the change notification on
                // every set, even when the value is unchanged.
                _operationMaintenanceSelected = value;
                OnPropertyChanged("OperationMaintenanceSelected");
            }
        }

        public string CodeParc { get => _codeParc; set {
                SetProperty(ref _codeParc, value);
            } }

        public string SubTitle { get => _subTitle; set{ SetProperty(ref _subTitle, value); } }
        public ICommand SelectOperationMaintenanceCommand { get; private set; }

        public SelectionOperationMaintenanceViewModel()
        {
            SelectOperationMaintenanceCommand = new Command<ModelItem>(SelectOperationMaintenance);
        }

        public Task Init(string codeParc)
        {
            Title = Trad.operation_maintenance.UpperFirstChar();

            SubTitle = Trad.selection_gamme.UpperFirstChar();

            CodeParc = codeParc;
            return base.Init();
        }

        public void LoadData()
        {
            LoadDataSource();
        }

        /// <summary>
        /// Being async void, the load is not awaited by LoadData and its exceptions cannot be
        /// observed by the caller.
        /// </summary>
        private async void LoadDataSource()
        {
            await Task.Run(() =>
            {
                ShowLoader();
                List<OperationMaintenanceModel> temp = new List<OperationMaintenanceModel>();
                Filtre filtreGamme = new Filtre("OperationMaintenance");
                // The filter reads CodeParc, so a load before Init runs with whatever value the
                // property holds.
                filtreGamme.AddFiltreAttribute("CodeParc", CodeParc);
                filtreGamme.AddFiltreAttribute("Mere", "()");
                List<dao.OperationMaintenance> operationsMaintenance = DataManager.Offline.GetObjects<dao.OperationMaintenance>(filtreGamme, 0);

                foreach (dao.OperationMaintenance item in operationsMaintenance)
                {
                    // Tag and Code both take the unique id; Type uses the subtype label, else the
                    // type label, else an empty string, and Nature falls back to an empty string.
                    temp.Add(new OperationMaintenanceModel()
                    {
                        Title = item.Libelle,
                        Tag = item.GetUniqueId(),
                        Code = item.GetUniqueId(),
                        Libelle = item.Libelle,
                        CheminParc = item.ElementParc.CheminString,
                        Description = item.DescriptifDemande,
                        Type = item.SousTypeMaintenance?.Libelle ?? item.TypeMaintenance?.Libelle ?? "",
                        Nature = item.NatureTechnique?.Libelle ?? "",
                        Persistent = item
                    });
                }
                // Sorting by path text puts operations of the same parc element next to each
                // other.
                temp = temp.OrderBy(x => x.CheminParc).ToList();

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    OperationsMaintenanceDataSource = new List<OperationMaintenanceModel>(temp);
                    // True when no operation matched, so the view can show its empty state.
                    DataSourceEmpty = OperationsMaintenanceDataSource.Count <= 0;
                });

                ShowLoader(false);
            });
        }

        private void SelectOperationMaintenance(ModelItem model)
        {
            // Only the persisted object of the tapped item is passed on.
            ParcUtils.GammeSelected(model.Persistent);
        }

        private void ShowLoader(bool showLoader = true)
        {
            // IsLoading is bound to the view, so it is set on the main thread even when called
            // from the worker.
            MainThread.BeginInvokeOnMainThread(() => IsLoading = showLoader);
        }
    }
}
