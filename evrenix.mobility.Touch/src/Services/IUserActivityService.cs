/*
 * Contract pairing a UserActivityChanged event with a parameterless Initialize method.
 */
using System;
using evrenix.mobility.Touch.Core;

namespace evrenix.mobility.Touch.Services
{
    public interface IUserActivityService
    {
        event EventHandler<UserActivityChangedEventArgs> UserActivityChanged;

        void Initialize();
    }
}
