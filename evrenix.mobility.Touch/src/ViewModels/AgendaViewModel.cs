/*
 * Shows the user's agenda for one selected day, with the seven days of its week above as the day
 * picker. Init builds the week and loads the day; picking a day marks it in the week and reloads;
 * refreshing syncs that day from the server when it can be reached, then reloads. LoadPage reads
 * the day's entries from the device on a worker thread, groups and sorts them, and replaces
 * DataSource on the main thread. IsLoading and IsRefreshing are shared by these paths, so LoadPage
 * shows the loading indicator only when no refresh is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using core;
using dao;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using service;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// The user's agenda, one day at a time: the days of the selected day's week to pick from, and
    /// the entries (interventions, activities, bonuses and expenses) planned or done that day,
    /// grouped as the agenda lines group themselves.
    /// </summary>
    public class AgendaViewModel : ViewModelBase
    {
        /// <summary>
        /// One group of the day's lines.
        /// </summary>
        public class AgendaGroup : List<AgendaDataViewModel>
        {
            public string Header { get; set; }

            public string Horaire { get; set; }

            public AgendaGroup(IEnumerable<AgendaDataViewModel> items) : base(items) { }
        }

        private DateTime _selectedDay = DateTime.Today;
        public DateTime SelectedDay
        {
            get => _selectedDay;
            set => SetProperty(ref _selectedDay, value);
        }

        private List<AgendaDateSelector> _daysDataSource = new List<AgendaDateSelector>();
        public List<AgendaDateSelector> DaysDataSource
        {
            get => _daysDataSource;
            set => SetProperty(ref _daysDataSource, value);
        }

        private ObservableCollectionFast<AgendaGroup> _dataSource = new ObservableCollectionFast<AgendaGroup>();
        public ObservableCollectionFast<AgendaGroup> DataSource
        {
            get => _dataSource;
            set
            {
                SetProperty(ref _dataSource, value);
                RaisePropertyChange(nameof(DataSourceEmpty));
            }
        }

        /// <summary>
        /// No null check here, since DataSource starts as an empty collection and LoadPage always
        /// replaces it with a new one.
        /// </summary>
        public bool DataSourceEmpty => DataSource.Count == 0;

        public ICommand ChangeDayCommand { get; private set; }
        public ICommand RefreshCommand { get; private set; }
        public ICommand MenuUserCommand { get; private set; }

        public AgendaViewModel()
        {
            ChangeDayCommand = new Command<AgendaDateSelector>(ChangeDay);
            RefreshCommand = new Command(Refresh);
            // Menu entries carry their own command and parameter, so this command only forwards
            // them; a null entry or command does nothing.
            MenuUserCommand = new Command<ModelCommand>(item => item?.Command?.Execute(item.CommandParameter));
        }

        public override Task Init()
        {
            Title = Trad.agenda.UpperFirstChar();
            ChargerSemaine();
            LoadPage();
            return base.Init();
        }

        /// <summary>
        /// The seven days, Monday first, of the selected day's week.
        /// </summary>
        private void ChargerSemaine()
        {
            // Shifts back to Monday: DayOfWeek counts Sunday as 0, so Sunday gives (0+6)%7 = 6
            // days back and Wednesday (3) gives 2.
            DateTime lundi = SelectedDay.Date.AddDays(-(((int)SelectedDay.DayOfWeek + 6) % 7));
            DaysDataSource = Enumerable.Range(0, 7)
                .Select(i => new AgendaDateSelector(this) { Date = lundi.AddDays(i), IsSelectedDay = lundi.AddDays(i) == SelectedDay.Date })
                .ToList();
        }

        private void ChangeDay(AgendaDateSelector day)
        {
            if (day == null) return;

            SelectedDay = day.Date;
            // Only the selection flags change; the week list is kept, so the week shown stays the
            // same while days inside it are picked.
            foreach (AgendaDateSelector d in DaysDataSource)
                d.IsSelectedDay = d.Date.Date == SelectedDay.Date;
            LoadPage();
        }

        /// <summary>
        /// Reads the selected day's entries of the current user from the device.
        /// </summary>
        public void LoadPage()
        {
            // During a refresh IsRefreshing is already true, so the spinner of the list stays and
            // no second loading indicator appears.
            IsLoading = !IsRefreshing;
            // The day is captured before the worker thread starts, so a later change of
            // SelectedDay does not alter this load.
            DateTime jour = SelectedDay.Date;
            Task.Run(() =>
            {
                List<dao.LigneDepense> pointages = DashBoardFactory.Factory.RecupererPointages(jour);
                // Entries marked for deletion or dated on another day are dropped; groups come in
                // GroupPosition order, lines inside a group by SortDate, and a group without a
                // title of its own is headed by the date of the day.
                List<AgendaGroup> groups = pointages
                    .Where(p => !p.ToDelete && p.DateAchatVente.Date == jour)
                    .Select(p => new AgendaDataViewModel { Model = new InterventionModel(p), FeuilleTemps = false })
                    .GroupBy(d => d.Model.GroupPosition)
                    .OrderBy(g => g.Key)
                    .Select(g => new AgendaGroup(g.OrderBy(d => d.Model.SortDate))
                    {
                        Header = g.First().Model.GroupTitle ?? EvrenixUtils.DateToString(jour)
                    })
                    .ToList();

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // The whole collection is replaced on the main thread, which also notifies
                    // DataSourceEmpty.
                    DataSource = new ObservableCollectionFast<AgendaGroup>(groups);
                    IsLoading = false;
                    IsRefreshing = false;
                });
            });
        }

        /// <summary>
        /// Fetches the selected day's agenda from the server when it can be reached, then reloads.
        /// </summary>
        private void Refresh()
        {
            IsRefreshing = true;
            DateTime jour = SelectedDay.Date;
            Task.Run(async () =>
            {
                // The synced range runs from the day to the next one; without a connection the
                // list is only reloaded from the device.
                if (EvrenixServices.CanConnect)
                    await engine.Sync.Engine.SyncAgenda(jour, jour.AddDays(1), engine.Sync.Engine.CurrentUser);
                // LoadPage is called from the worker thread while IsRefreshing is still true, and
                // clears both flags when it is done.
                LoadPage();
            });
        }
    }
}
