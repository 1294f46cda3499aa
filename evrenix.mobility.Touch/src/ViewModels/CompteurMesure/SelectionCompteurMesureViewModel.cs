/*
 * Lists meter models for selection. Init passes them to the base as ModelItems, and LoadItems
 * casts them back and sorts them by label into ItemsSource on the main thread. Selecting a meter
 * either opens a reading form for it, when no callback is set, or passes the meter's domain
 * object, looked up by Tag, to the callback.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using core;
using evrenix.mobility.Touch.ViewModels.Releve;
using evrenix.mobility.Touch.ViewForms.Releve;
using dao;
using data;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.CompteurMesure
{
    public class SelectionCompteurMesureViewModel : SelectionViewModel
    {
        /// <summary>
        /// Contient les items de compteurs 
        /// </summary>
        private List<CompteurModel> _itemsSource = new List<CompteurModel>();
        public List<CompteurModel> ItemsSource 
        {
            get => _itemsSource;
            set => SetProperty(ref _itemsSource, value);
        }

        public ICommand SelectCompteurMesureCommand { get; set; }
        public ICommand LoadCommand { get; set; }
        public SelectionCompteurMesureViewModel()
        {
            SelectCompteurMesureCommand = new Command<CompteurModel>(SelectCompteurMesure);
            LoadCommand = new Command(LoadItems);
        }

        public Task Init(string title, List<CompteurModel> dataSource, 
            ActionCallBack<object> callback, bool isEmpty = false)
        {
            // dataSource must not be null, since Cast is called on it directly.
            var source = dataSource.Cast<ModelItem>().ToList();
            return base.Init(title, source, callback, isEmpty);
        }
        
        protected override async void LoadItems()
        {
            await Task.Run(() =>
            {
                IsLoading = true;

                // Every DataSource entry must be a CompteurModel or the cast fails.
                // BeginInvokeOnMainThread returns at once, so IsLoading may be reset before
                // ItemsSource is assigned.
                MainThread.BeginInvokeOnMainThread(() => ItemsSource = DataSource.Cast<CompteurModel>().OrderBy(x => x.Libelle).ToList());
                
                IsLoading = false;
            });

        }
        void SelectCompteurMesure(CompteurModel model)
        {
            // Selections with no model or no Tag are ignored.
            if (model == null || model?.Tag == null) { return; }

            if (Callback == null)
            {
                var viewModel = new FormReleveCompteurViewModel();
                viewModel.Create(model.Persistent as dao.CompteurMesure, null);
                var view = new FormReleveCompteurView { BindingContext = viewModel };
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await App.CurrentPage.Navigation.PushAsync(view);
                    // After the form is pushed, the page that was previous is removed from the
                    // navigation stack.
                    App.CurrentPage.Navigation.RemovePage(App.PreviousPage);
                });
                
            }
            else
            {
                Callback(DataManager.Offline.GetObject<DomainObject>("CompteurMesure", model.Tag.ToString() ?? ""));
            }
        }
    }
}
