using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    /// <summary>
    /// DataTemplate defined by the type of properties containing entries 
    /// </summary>
    [ContentProperty("Templates")]
    public class FlyOverTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TemplateIntervention { get; set; }
        public DataTemplate TemplateDefault { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // élément parent type MapViewModel : selon l'élément fournit, on affiche son nom
            if (container == null ||
                container.BindingContext == null ||
                !(container.BindingContext is ViewModels.Map.MapViewModel))
                return TemplateDefault;
            else if (item.GetType() == typeof(ViewModels.Map.MapMarker<dao.Intervention>))
            {
                return TemplateIntervention;
            }
            else
                return TemplateDefault;
        }

    }
}
