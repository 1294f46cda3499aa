/*
 * Base class implementing INotifyPropertyChanged, giving setters a compare-then-assign helper that
 * raises the event.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public abstract class PropertyNotifiable : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChange(string propertyName)
        {
            // Blank names are dropped, so this never sends the empty name that, by convention,
            // means all properties changed.
            if (!string.IsNullOrWhiteSpace(propertyName))
            {
                OnPropertyChanged(propertyName);
            }
        }

        protected bool SetProperty<T>(ref T backingStore, T value, System.Action onChanged = null, [CallerMemberName]string propertyName = "")
        {
            // Equal values return false with no store, callback or event. Otherwise onChanged runs
            // before PropertyChanged, and a call from the Mode setter raises "Mode".
            if (EqualityComparer<T>.Default.Equals(backingStore, value)) return false;

            backingStore = value;

            onChanged?.Invoke();

            OnPropertyChanged(propertyName);

            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
