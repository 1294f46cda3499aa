/*
 * Wraps a map marker whose position is kept twice: as doubles for calculations and as
 * invariant-culture strings for the map. Each instance also gets its own id. IsSelected and
 * IsVisible go through SetProperty, which raises this class's PropertyChanged only when the value
 * really changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using Syncfusion.SfMaps.XForms;

namespace evrenix.mobility.Touch.ViewModels.Map
{
    /// <summary>
    /// A map marker placed by its coordinates, which it keeps as numbers (DLatitude, DLongitude)
    /// beside the map's text form, with the selection and visibility the map view changes.
    /// </summary>
    public class BaseMapMarker : MapMarker, INotifyPropertyChanged
    {
        private bool _isSelected;
        private bool _isVisible = true;

        /// <summary>
        /// Declared new, so it is a separate event from any PropertyChanged of the base type;
        /// SetProperty raises only this one.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        public BaseMapMarker(double latitude, double longitude)
        {
            DLatitude = latitude;
            DLongitude = longitude;
            // Invariant culture keeps a dot as decimal separator whatever the device language:
            // 48.85 gives "48.85", never "48,85".
            Latitude = latitude.ToString(CultureInfo.InvariantCulture);
            Longitude = longitude.ToString(CultureInfo.InvariantCulture);
            // A fresh GUID each time, so two markers at the same coordinates still differ by
            // Identifier.
            Identifier = Guid.NewGuid().ToString();
        }

        public string Identifier { get; set; }

        public double DLatitude { get; }

        public double DLongitude { get; }

        public double DistanceFromCurrentLocation { get; set; }

        public int NumeroOrdre { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value); }
        }

        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            // An equal value means no assignment and no event, so setting IsVisible to true on a
            // new marker raises nothing.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;
            backingStore = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
