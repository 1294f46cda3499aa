/*
 * Builds the item template for a menu list on this tabbed page: each row is a horizontal tappable
 * layout holding an icon label and a title label, bound to the item's Command, CommandParameter,
 * Icone and Title. Styling values come from GetTemplateResource, which looks keys up in the page
 * resources before the application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using WinSpecific = Xamarin.Forms.PlatformConfiguration.WindowsSpecific;
using System.Windows.Input;
using System.Timers;
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms;
using Plugin.Media.Abstractions;
using Plugin.Media;
using SignaturePad.Forms;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Services;
using evrenix.mobility.Touch.ViewForms.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag;
using Plugin.NFC;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention.EvrenixTag
{
    public partial class FicheDemandeInterventionTagView : CustomTabbedPage, IBasePage
    {
        private DataTemplate CreateMenuItemTemplate()
        {
            // The factory runs for each item shown, so every row gets its own layout and labels,
            // and resources are looked up at that moment rather than when the template is created.
            return new DataTemplate(() =>
            {
                var layout = new CustomTappedStackLayout
                {
                    Padding = new Thickness(10),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White
                };
                layout.SetValue(CustomTappedStackLayout.TappedBackgroundColorProperty, Color.LightGray);
                // Binding paths resolve against each item's binding context, not the page.
                layout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("Command"));
                layout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("CommandParameter"));

                var icon = new Label();
                // The converter turns the Icone value into a Style; the font, colour and size set
                // below are local values, which in Xamarin.Forms override that style's setters.
                icon.SetBinding(VisualElement.StyleProperty,
                    new Binding("Icone", converter: (IValueConverter)GetTemplateResource("TextToStyleConverter")));
                icon.FontFamily = (string)GetTemplateResource("FontAwesome");
                icon.TextColor = Color.Black;
                icon.HorizontalOptions = LayoutOptions.Start;
                icon.VerticalOptions = LayoutOptions.Center;
                // Unboxing to double needs the key to resolve, because a null from
                // GetTemplateResource makes this cast throw.
                icon.FontSize = (double)GetTemplateResource("MediumTextSize");
                layout.Children.Add(icon);

                var title = new Label();
                title.SetBinding(Label.TextProperty,
                    new Binding("Title", converter: (IValueConverter)GetTemplateResource("UpperFirstCharConverter")));
                title.TextColor = Color.Black;
                title.FontFamily = (string)GetTemplateResource("SemiBoldFont");
                title.FontSize = (double)GetTemplateResource("MediumTextSize");
                title.VerticalOptions = LayoutOptions.Center;
                title.HorizontalOptions = LayoutOptions.FillAndExpand;
                layout.Children.Add(title);

                return layout;
            });
        }

        /// <summary>
        /// For the same key, page resources win over application resources; null is returned when
        /// neither holds it.
        /// </summary>
        private object GetTemplateResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
