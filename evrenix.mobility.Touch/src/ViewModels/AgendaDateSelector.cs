/*
 * Describes one agenda day tile: its date, weekend and today flags, a short day label, and whether
 * it is selected, which follows the parent AgendaViewModel until set explicitly.
 */
using System;
using evrenix.mobility.Touch.ViewModels.Common;
using core;
using tools;
using dao;
using Xamarin.Forms;
using Xamarin.Essentials;
using evrenix.mobility.Touch.Services;

namespace evrenix.mobility.Touch.ViewModels
{
    public class AgendaDateSelector : ViewModelBase
    {
        private bool? _isSelected = null;
        private readonly AgendaViewModel vm = null;
        /// <summary>
        /// Captured once at construction, so IsCurrentDay keeps comparing against the day the tile
        /// was built, even after midnight passes.
        /// </summary>
        private readonly DateTime _currentDay = DateTime.Now;

        /// <summary>
        /// The view model must be non-null while IsSelectedDay is unset, because the getter then
        /// reads its SelectedDay.
        /// </summary>
        public AgendaDateSelector(AgendaViewModel vm)
        {
            this.vm = vm;
        }

        public DateTime Date { get; set; }
        public bool IsWeekEnd => Date.DayOfWeek == DayOfWeek.Saturday || Date.DayOfWeek == DayOfWeek.Sunday;

        public string DayShortName
        {
            get
            {
                // Takes the first three characters of the day name in EvrenixUtils.CurrentCulture.
                return EvrenixUtils.CurrentCulture.DateTimeFormat.GetDayName(Date.DayOfWeek).Substring(0, 3).UpperFirstChar();
            }
        }

        public bool IsCurrentDay
        {
            get => Date.Date.Equals(_currentDay.Date);
        }

        public bool? IsSelectedDay
        {
            get
            {
                // An explicit true or false overrides the agenda's selected day, and setting null
                // hands the choice back, so this getter never returns null.
                return _isSelected ?? vm.SelectedDay.Date == Date.Date;
            }
            set
            {
                SetProperty(ref _isSelected, value);
            }
        }
    }
}
