// Stands in for Syncfusion.SfMaps.XForms.MapMarker (package Syncfusion.Xamarin.SfMaps): the base of
// the app's markers (BaseMapMarker), placed by its latitude and longitude as text.
namespace Syncfusion.SfMaps.XForms
{
    public class MapMarker
    {
        public string Latitude { get; set; }
        public string Longitude { get; set; }
    }
}
