/*
 * Gives TemplateOrigineIntervention to rows whose ModelItem.Persistent is a GeoPositionnement with
 * Origine equal to "Intervention" or empty. Every other row uses TemplateDefault.
 */
using core;
using dao;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    /// <summary>
    /// DataTemplate defined by the type of ModelItem.Persistent to be displayed
    /// </summary>
    [ContentProperty("Templates")]
    public class ListeGeolocalisationTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TemplateDefault { get; set; }
        public DataTemplate TemplateOrigineIntervention { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            ModelItem modele = item as ModelItem;

            if (modele.Persistent != null)
            {
                GeoPositionnement geolocalisation = modele.Persistent as GeoPositionnement;
                // A null Origine matches neither comparison and gets TemplateDefault, unlike an
                // empty Origine.
                if (geolocalisation != null && (geolocalisation.Origine == "Intervention"
                    || geolocalisation.Origine == string.Empty))
                {
                    return TemplateOrigineIntervention;
                }
            }

            return TemplateDefault;
        }

    }
}
