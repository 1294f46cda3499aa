/*
 * Builds the data template for list group headers: each instance is a styled stack layout whose
 * visibility is bound to Header through a converter, holding a label that shows Header. Fonts,
 * colour and size come from resources found by key.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.CustomControls.CustomBehaviors;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ComplementsInterventionTemplates : ResourceDictionary
    {
        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory runs once for each header created, so every header gets its own layout
            // and label, and the resource lookups happen then rather than when the template is
            // built.
            return new DataTemplate(() =>
            {
                var layoutStack = new StackLayout
                {
                    Style = (Style)FindStaticResource("style_list_groupHeader_stackLayout")
                };
                layoutStack.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Header", converter: (IValueConverter)FindStaticResource("StringEmptyBooleanConverter")));

                var headerLabel = new Label();
                headerLabel.SetBinding(Label.TextProperty, "Header");
                headerLabel.FontFamily = (string)FindStaticResource("SemiBoldFont");
                headerLabel.MaxLines = 3;
                headerLabel.TextColor = (Color)FindStaticResource("BlueElectriqueEvrenix");
                headerLabel.FontSize = (double)FindStaticResource("TextHeaderSize");

                layoutStack.Children.Add(headerLabel);
                return layoutStack;
            });
        }

        /// <summary>
        /// This dictionary is searched first, then the application's resources, and null is
        /// returned if neither has the key. The Color and double casts therefore need their keys to
        /// exist.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
