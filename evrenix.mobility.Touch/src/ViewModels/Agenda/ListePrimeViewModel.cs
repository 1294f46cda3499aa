/*
 * Lists the pay items the current user entered on one intervention and opens them or a new one in
 * the pay-item form. Init must be called with the intervention before LoadData does anything,
 * since LoadData returns at once while _intervention is null. LoadData runs the device query on a
 * worker thread and hands the finished list back to the main thread, replacing DataSource as a
 * whole. Opening and adding both build a FormPrimeViewModel, bind it to a FormPrimeView and push
 * that page on the main thread.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using core;
using dao;
using data;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.Pointage;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Pointage;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Agenda
{
    using LigneDepense = dao.LigneDepense;

    /// <summary>
    /// The bonuses and expenses (pay items) the current user entered on an intervention, with the
    /// command to add one.
    /// </summary>
    public class ListePrimeViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only by Init; stays null until then, which turns LoadData into a no-op.
        /// </summary>
        private dao.Intervention _intervention;

        private ObservableCollectionFast<InterventionModel> _dataSource = new ObservableCollectionFast<InterventionModel>();
        public ObservableCollectionFast<InterventionModel> DataSource
        {
            get => _dataSource;
            set
            {
                SetProperty(ref _dataSource, value);
                // DataSourceEmpty is computed, so it is notified by hand each time the collection
                // is replaced.
                RaisePropertyChange(nameof(DataSourceEmpty));
            }
        }

        public bool DataSourceEmpty => DataSource == null || DataSource.Count == 0;

        private bool _contextualMenuButtonVisible = false;
        public bool ContextualMenuButtonVisible
        {
            get => _contextualMenuButtonVisible;
            set => SetProperty(ref _contextualMenuButtonVisible, value);
        }

        public ICommand LoadCommand { get; private set; }
        public ICommand RefreshCommand { get; private set; }
        public ICommand OpenPrimeCommand { get; private set; }
        public ICommand AddPrimeCommand { get; private set; }

        public ListePrimeViewModel() : base()
        {
            // The bool says whether the load is a pull to refresh, which picks the indicator
            // LoadData shows.
            LoadCommand = new Command<bool>(refresh => LoadData(refresh));
            RefreshCommand = new Command(() => LoadData(true));
            OpenPrimeCommand = new Command<InterventionModel>(OpenPrime);
            AddPrimeCommand = new Command(AddPrime);
            Title = Trad.primes_frais.UpperFirstChar();
        }

        public Task Init(dao.Intervention intervention)
        {
            _intervention = intervention;
            // A null intervention is still stored, but the factory's current object is left as it
            // was.
            if (intervention != null) InterventionFactory.Factory.Persistent = intervention;
            return base.Init();
        }

        /// <summary>
        /// Pay-item entries of the current user charged to the intervention, newest first.
        /// </summary>
        public async void LoadData(bool refresh = false)
        {
            if (_intervention == null) return;

            // A first load shows the loading indicator, a refresh shows the pull-to-refresh one;
            // both are cleared together on the main thread.
            IsLoading = !refresh;
            IsRefreshing = refresh;

            await Task.Run(() =>
            {
                // The add-button flag depends on the user's right to create a pay item on an
                // intervention and is re-read on every load.
                ContextualMenuButtonVisible = DroitManager.Authorized("elementPaye.nouveau", "intervention");

                string id = _intervention.GetUniqueId();
                // Entries marked for deletion, those without a pay element and those charged to
                // another intervention are dropped; the intervention is matched by unique id, so
                // another instance of the same record still matches.
                List<LigneDepense> primes = DataManager.Offline.GetObjects<LigneDepense>(engine.Filtres.GetPrimesFiltre(), 0)
                    .Where(p => !p.ToDelete && p.ElementPaye != null && p.ImputationIntervention?.GetUniqueId() == id)
                    .OrderByDescending(p => p.DateAchatVente)
                    .ToList();

                var items = primes.Select(p => new InterventionModel(p)).ToList();

                // The list is replaced on the main thread, since the bound view reads DataSource
                // there.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    DataSource = new ObservableCollectionFast<InterventionModel>(items);
                    IsLoading = false;
                    IsRefreshing = false;
                });
            });
        }

        private void OpenPrime(InterventionModel model)
        {
            if (model?.Pointage == null) return;

            FormPrimeViewModel vm = new FormPrimeViewModel();
            vm.Init(model.Pointage);
            FormPrimeView page = new FormPrimeView { BindingContext = vm };
            MainThread.BeginInvokeOnMainThread(() => Navigation.PushAsync(page, true));
        }

        private void AddPrime()
        {
            FormPrimeViewModel vm = new FormPrimeViewModel();
            // Create starts a new pay item charged to the intervention given to Init.
            vm.Create(_intervention);
            FormPrimeView page = new FormPrimeView { BindingContext = vm };
            MainThread.BeginInvokeOnMainThread(() => Navigation.PushAsync(page, true));
        }
    }
}
