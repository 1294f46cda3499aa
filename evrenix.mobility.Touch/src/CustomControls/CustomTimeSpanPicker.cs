/*
 * Picker that edits a duration. Its items are "h:mm" strings from 0:00 up to hour 999, and the
 * two-way Time property mirrors the selection, with TimeSpan.MinValue meaning nothing is selected.
 * Selecting an item parses it into Time; setting Time computes the matching index from the same
 * layout the constructor built, so the two must change together. On UWP the list uses 1-minute
 * steps in hour 0, 5-minute steps for hours 1 to 23 and 30-minute steps from hour 24; elsewhere
 * every minute is listed. Setting SelectedIndex raises SelectedIndexChanged, so a Time between two
 * items may be written back as the item below it.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    public class CustomTimeSpanPicker : Picker
    {
        #region attributes

        public static readonly BindableProperty TimeProperty = BindableProperty.Create("Time", typeof(TimeSpan), typeof(CustomTimeSpanPicker), TimeSpan.MinValue, BindingMode.TwoWay, null, OnTimePropertyPropertyChanged);

        public TimeSpan Time
        {
            get { return (TimeSpan)GetValue(TimeProperty); }
            set { SetValue(TimeProperty, value); }
        }

        #endregion

        #region variables

        private static string _runningPlatform = "";

        /// <summary>
        /// Static, so shared by all instances; the UWP branch resets it before building each list.
        /// </summary>
        private static int _minutesIncrement = 1;
        private readonly static int _incrementLittle = 1;
        private readonly static int _incrementMedium = 5;
        private readonly static int _incrementLong = 30;

        #endregion

        #region constructor

        public CustomTimeSpanPicker()
        {
            if (DeviceInfo.Platform == DevicePlatform.UWP)
            {
                _minutesIncrement = _incrementLittle;
                // UWP counts: 60 items for hour 0, 12 per hour for hours 1–23 (276), then 2 per
                // hour, so 24:00 sits at index 336.
                for (int hours = 0; hours <= 999; hours++)
                {
                    if (hours == 1)
                    {
                        _minutesIncrement = _incrementMedium;
                    }
                    if (hours == 24)
                    {
                        _minutesIncrement = _incrementLong;
                    }
                    for (int mins = 0; mins < 60; mins += _minutesIncrement)
                    {
                        // Hours 5 and minutes 5 give "5:05"; hours have no padding, so "99:59" is
                        // followed by "100:00".
                        Items.Add(string.Format("{0:D}:{1:D2}", hours, mins));
                    }
                }
            }
            else
            {
                for (int hours = 0; hours <= 999; hours++)
                {
                    for (int mins = 0; mins < 60; mins += _incrementLittle)
                    {
                        Items.Add(string.Format("{0:D}:{1:D2}", hours, mins));
                    }
                }
            }

            SelectedIndexChanged += (object o, EventArgs e) =>
            {
                if (SelectedIndex < 0)
                {
                    Time = TimeSpan.MinValue;
                }
                else
                {
                    // Finds the item at SelectedIndex and parses both parts: "25:30" becomes 25
                    // hours plus 30 minutes, a TimeSpan of 1.01:30:00.
                    int count = 0;

                    foreach (String item in Items)
                    {
                        if (count == SelectedIndex)
                        {
                            Time = TimeSpan.FromHours(int.Parse(item.Split(':')[0])).Add(TimeSpan.FromMinutes(int.Parse(item.Split(':')[1])));
                            break;
                        }
                        count++;
                    }
                }
            };
        }
        #endregion

        #region private methodes

        private static void OnTimePropertyPropertyChanged(BindableObject bindable, object value, object newValue)
        {
            CustomTimeSpanPicker customTimespanPicker = (CustomTimeSpanPicker)bindable;

            if (_runningPlatform.Contains("windows") || DeviceInfo.Platform == DevicePlatform.UWP)
            {
                if (value != newValue && value is TimeSpan && newValue is TimeSpan)
                {
                    int index = -1;
                    if (((TimeSpan)newValue).Days >= 1)
                    {
                        // From one day on: 60 + 276 + 2 per hour past 24 + 1 for a :30 minute;
                        // 1.02:30 gives 60+276+0+4+1 = 341, the "26:30" item.
                        index = (60 / _incrementLittle) + 23 * (60 / _incrementMedium) + (((TimeSpan)newValue).Days * 24 - 24) * (60 / _incrementLong) + ((TimeSpan)newValue).Hours * (60 / _incrementLong) + (((TimeSpan)newValue).Minutes / _incrementLong);
                    }
                    else if (((TimeSpan)newValue).Hours == 0)
                    {
                        // Hour 0: the index is the minute, so 0:45 gives 45.
                        index = ((TimeSpan)newValue).Minutes / _incrementLittle;
                    }
                    else if (((TimeSpan)newValue).Hours >= 1 && ((TimeSpan)newValue).Hours < 24)
                    {
                        // Hours 1–23: 3:22 gives 60 + 2*12 + 22/5 = 88, the "3:20" item; minutes
                        // off a 5-minute step round down.
                        index = (60 / _incrementLittle) + (((TimeSpan)newValue).Hours - 1) * (60 / _incrementMedium) + (((TimeSpan)newValue).Minutes / _incrementMedium);
                    }

                    customTimespanPicker.SelectedIndex = index;
                }
            }
            else
            {
                if (value != newValue && value is TimeSpan && newValue is TimeSpan)
                {
                    // One item per minute: 1.02:30 gives (24+2)*60+30 = 1590; seconds are ignored.
                    int index = (((24 * ((TimeSpan)newValue).Days + ((TimeSpan)newValue).Hours)) * 60 + ((TimeSpan)newValue).Minutes);

                    customTimespanPicker.SelectedIndex = index;
                }
            }
        }


        #endregion
    }
}
