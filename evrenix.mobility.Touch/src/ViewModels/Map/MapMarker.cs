/*
 * Markers for a Syncfusion map: a generic marker that carries a domain entity and an optional edit
 * model, and a current-location marker with a fixed identifier and a bindable mock-location flag.
 */
using evrenix.mobility.UIKit.Dialogs;
using dao;
using Syncfusion.SfMaps.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Map
{
    public class MapMarker<T> : BaseMapMarker where T: DomainObject
    {
        public T Entity { get; private set; }
        public EditModel<DomainObject> Model { get; set; }

        public MapMarker(T domainObject, double latitude, double longitude): base(latitude, longitude)
        {
            Entity = domainObject;
        }
    }
    public class CurrentLocationMapMarker : BaseMapMarker
    {
        /// <summary>
        /// Shared identifier given to every current-location marker so it can be told apart from
        /// entity markers.
        /// </summary>
        public static readonly string ID = "CURRENT_LOCATION_MARKER";
        private bool _isMockLocation = false;
        public bool IsMockLocation
        {
            get
            {
                return _isMockLocation;
            }

            set
            {
                // Notifies bindings, so the marker's look can follow whether the reported location
                // is mocked.
                SetProperty(ref _isMockLocation, value);
            }
        }


        public CurrentLocationMapMarker(double latitude, double longitude) : base(latitude, longitude)
        {
            Identifier = ID;
        }
    }
}
