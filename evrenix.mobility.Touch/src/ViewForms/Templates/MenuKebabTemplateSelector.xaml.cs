using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    /// <summary>
    /// DataTemplate defined by the type of command 
    /// </summary>
    [ContentProperty("Templates")]
    public class MenuKebabTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Template utilisant des FontAwesome pour la génération de l'icone
        /// </summary>
        public DataTemplate TemplateMenuKebabFontAwesome { get; set; }

        /// <summary>
        /// Template utilisant des images pour la génération de l'icone
        /// </summary>
        public DataTemplate TemplateMenuKebabImageSource { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Null or non-ModelCommand items fall through to the image template.
            ViewModels.Common.ModelCommand modele = item as ViewModels.Common.ModelCommand;
            // Only FontAwesome icons get the glyph template; every other icon type is drawn from
            // an image source.
            if (modele != null && modele.IconType == ViewModels.Common.IconType.FontAwesome)
                return TemplateMenuKebabFontAwesome;
            else
                return TemplateMenuKebabImageSource;
        }
    }
}
