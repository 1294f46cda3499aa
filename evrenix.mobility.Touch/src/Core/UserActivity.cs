using System;
using evrenix.mobility.Touch.Services;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.Core
{
    /// <summary>
    /// Where the user stands: touching the screen (Active, also spelt IsActive), idle for a few
    /// seconds, or inactive for a minute.
    /// </summary>
    public enum UserActivityStatus
    {
        Active = 0,
        IsActive = Active,
        Idle = 1,
        Inactive = 2
    }

    public class UserActivityChangedEventArgs : EventArgs
    {
        public UserActivityChangedEventArgs(UserActivityStatus status)
        {
            Status = status;
        }

        public UserActivityStatus Status { get; }
    }

    /// <summary>
    /// Hands each change of the platform's user activity service to the given callback.
    /// </summary>
    public class UserActivityHandler
    {
        private readonly Action<UserActivityStatus> _onChanged;

        public UserActivityHandler(Action<UserActivityStatus> onChanged)
        {
            _onChanged = onChanged;
            var service = DependencyService.Get<IUserActivityService>();
            if (service != null)
                service.UserActivityChanged += (sender, e) => _onChanged?.Invoke(e.Status);
        }
    }
}
