/*
 * Tracks touch activity and raises UserActivityChanged: Active on each touch release, Idle 5 s
 * after the last one, and Inactive at 60 s. A 500 ms timer compares the tick time with
 * _startingDate; ResetTimer restarts that window and clears the flags that stop each event from
 * repeating. Initialize must be called once the main activity exists, so that its touches reach
 * OnTouch.
 */
using Android.Content;
using Android.Views;
using evrenix.mobility.Touch.Core;
using evrenix.mobility.Touch.Services;
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Net;
using Java.IO;
using Android.Content.Res;
using evrenix.pelneLio;
using core;
using Timer = System.Timers.Timer;
using Android.Content.PM;
using AndroidX.Core.App;
using static Xamarin.Essentials.Platform;
using evrenix.mobility.Touch.Cultures;

namespace evrenix.evrenixTouch.Service
{
    public class UserActivityService : IUserActivityService
    {
        const long IDLE_TIME = 5000; //ms
        /// <summary>
        /// Measured from the same start as IDLE_TIME, so Inactive comes 55 s after Idle.
        /// </summary>
        const long INACTIVE_TIME = 60000; //ms
        const long TIMER_INTERVAL = 500 ; //ms


        Timer _timer;
        DateTime _startingDate;

        bool _isIdleRaised;
        bool _isInactiveRaised;
        public event EventHandler<UserActivityChangedEventArgs> UserActivityChanged;

        /// <summary>
        /// The timer starts here, so Idle can be raised before Initialize is called.
        /// </summary>
        public UserActivityService()
        {
            _timer = new Timer
            {
                Interval = TIMER_INTERVAL,
                AutoReset = true,
                Enabled = true
            };
            _timer.Elapsed += _timer_Elapsed;
            _timer.Start();
            _startingDate = DateTime.Now;
        }

        /// <summary>
        /// The as cast yields null when the current context is not MainActivity, and the assignment
        /// then throws NullReferenceException.
        /// </summary>
        public void Initialize()
        {
            (AppManager.CurrentContext as MainActivity).UserActivityAction = this.OnTouch;
            ResetTimer();
        }

        public void OnTouch(MotionEvent e)
        {
            // Only lifting the finger counts as activity; down and move events do not restart the
            // window.
            if(e.Action == MotionEventActions.Up)
            {
                UserActivityChanged?.Invoke(this, new UserActivityChangedEventArgs(UserActivityStatus.Active));
                ResetTimer();
            }
        }

        void CreateTimer()
        {
            _timer = new Timer
            {
                Interval = TIMER_INTERVAL,
                AutoReset = true,
                Enabled = true
            };
            _timer.Elapsed += _timer_Elapsed;
        }

        /// <summary>
        /// Runs every 500 ms on a thread-pool thread, so handlers are called off the UI thread.
        /// Starting from a touch at 0 s, the tick at about 5 s raises Idle and the tick at about 60
        /// s raises Inactive and stops the timer. The else-if keeps both events from firing on the
        /// same tick.
        /// </summary>
        private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            var result = (e.SignalTime - _startingDate).TotalMilliseconds;
            if (result >= IDLE_TIME && !_isIdleRaised)
            {
                UserActivityChanged?.Invoke(this, new UserActivityChangedEventArgs(UserActivityStatus.Idle));

                _isIdleRaised = true;
            }
            else if (result >= INACTIVE_TIME && !_isInactiveRaised)
            {
                UserActivityChanged?.Invoke(this, new UserActivityChangedEventArgs(UserActivityStatus.Inactive));

                _isInactiveRaised = true;
                _timer.Stop();
            }
        }

        /// <summary>
        /// Clears both flags so that each event can fire again, and restarts the window from now.
        /// If the timer has been disposed, it is recreated through the recursive call.
        /// </summary>
        void ResetTimer()
        {
            _isIdleRaised = false;
            _isInactiveRaised = false;

            if(_timer == null)
            {
                CreateTimer();
            }

            try
            {
                _timer.Stop();
                _startingDate = DateTime.Now;
                _timer.Start();
            }
            catch (ObjectDisposedException)
            {
                _timer = null;
                ResetTimer();
            }
        }

    }
}
