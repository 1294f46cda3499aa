/*
 * Picks a map marker template from the marker's runtime type. CurrentLocationMapMarker,
 * MapMarker<dao.Intervention> and MapMarker<dao.GeoPositionnement> each get their own template,
 * and any other item uses TemplateMarkerDefault.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    /// <summary>
    /// DataTemplate defined by the type of SelectMarkerPropertySelector.Markers element to be displayed 
    /// </summary>
    [ContentProperty("Templates")]
    public class MapMarkerTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TemplateMarkerDefault { get; set; }
        public DataTemplate TemplateMarkerCurrentLocation { get; set; }
        public DataTemplate TemplateMarkerGeopositionnement { get; set; }
        public DataTemplate TemplateMarkerIntervention { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The is test also matches subclasses of CurrentLocationMapMarker.
            if (item is ViewModels.Map.CurrentLocationMapMarker)
                return TemplateMarkerCurrentLocation;

            // GetType() == typeof compares exact types, so a class derived from
            // MapMarker<dao.Intervention> does not match and falls through to later checks or the
            // default.
            if (item.GetType() == typeof(ViewModels.Map.MapMarker<dao.Intervention>))
                return TemplateMarkerIntervention;

            if (item.GetType() == typeof(ViewModels.Map.MapMarker<dao.GeoPositionnement>))
                return TemplateMarkerGeopositionnement;

            return TemplateMarkerDefault;
        }

    }
}
