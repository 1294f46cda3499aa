/*
 * Shows the nature list as a modal selection and passes back the chosen NatureReleve. Init stores
 * the parent object and passes the items to the base selection model. LoadItems puts a "nothing to
 * select" entry first and keeps a copy of the full list. Choosing an entry looks up the nature
 * offline, sends it through the callback, and goes back.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;
using data;
using Xamarin.Forms;

using static evrenix.mobility.Touch.ViewModels.Common.ViewModelBase;
using static core.ConfigurationManagerAccess;
using static core.StringExtensions;

namespace evrenix.mobility.Touch.ViewModels.Releve
{
    [SelectionModal]
    public class SelectionNatureReleveViewModel : SelectionViewModel
    {
        #region  Properties
        /// <summary>
        /// Raises a change notification on every assignment, even when the value is the same.
        /// </summary>
        private NatureReleveModel _natureReleveSelected;
        public NatureReleveModel NatureReleveSelected
        {
            get
            {
                return _natureReleveSelected;
            }
            set
            {
                _natureReleveSelected = value;
                OnPropertyChanged("NatureReleveSelected");
            }
        }

        private ObservableCollectionFast<ModelItem> _itemsSource = new ObservableCollectionFast<ModelItem>();
        public ObservableCollectionFast<ModelItem> ItemsSource
        {
            get => base.ItemsSource;
            set => base.ItemsSource = value;
        }

		/// <summary>
		/// Sauvegarde la collection d'origine dataSource en cas d'utilisation de filtre
		/// </summary>
		private ObservableCollectionFast<ModelItem> _officialDataSource = new ObservableCollectionFast<ModelItem>();

        private DomainObject _parentObject = null;

        #endregion

        #region Commands

        public ICommand LoadCommand { get; set; }

        public ICommand SelectNatureReleveCommand { get; private set; }

        #endregion




        #region Life Cycle


        public SelectionNatureReleveViewModel()
        {
            this.SelectNatureReleveCommand = new Command<ModelItem>(this.SelectNatureReleve);
			this.LoadCommand = new Command(this.LoadItems);
		}

        /// <summary>
        /// Clears the visible items before the base model takes the new data source, so items from
        /// an earlier use do not show. The base receives true as its last argument.
        /// </summary>
        public virtual Task Init(string title, List<ModelItem> dataSource, ActionCallBack<object> callback, bool isEmpty = false, DomainObject parentObject = null)
        {
            this.ItemsSource = new ObservableCollectionFast<ModelItem>();
            this._parentObject = parentObject;
				
            return base.Init(title, dataSource, callback, isEmpty, true);
        }

       

        #endregion

        /// <summary>
        /// The default entry is added on a worker thread. After the await, the visible items and
        /// the empty flag are set from DataSource.
        /// </summary>
        protected override async void LoadItems()
        {
            await Task.Run(() =>
            {
                // Has no Tag. It is focused according to DefaultValueSelected from the base model.
                ModelItem def = new ModelItem()
                {
                    Title = Trad.rien_a_select.UpperFirstChar(),
                    SubTitle = Trad.rien_a_select.UpperFirstChar(),
                    Tag = null,
                    Focused = this.DefaultValueSelected
                };

                this.DataSource.Insert(0, def);

                // Copy of the full list, including the default entry, kept apart from the shown
                // items.
                this._officialDataSource = new ObservableCollectionFast<ModelItem>(this.DataSource);
            });

            this.ItemsSource = new ObservableCollectionFast<ModelItem>(this.DataSource);
            // The default entry was just inserted, so the count is at least one here.
            this.ItemsSourceEmpty = this.ItemsSource.Count == 0;
        }

        private void SelectNatureReleve(ModelItem model)
        {
            // When Persistent is not a NatureReleve, the lookup id is an empty string. The
            // callback runs before navigating back.
            this.Callback(DataManager.Offline.GetObject<DomainObject>("NatureReleve", (model?.Persistent as NatureReleve)?.Id ?? ""));
            AbstractAppManager.Instance.Back(true);
        }

    }
}
