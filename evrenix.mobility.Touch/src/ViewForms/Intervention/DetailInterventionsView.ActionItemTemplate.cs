using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    public partial class DetailInterventionsView : ContentPage, IBasePage
    {
#if CULTUREMANAGER // another variant's constructor: CultureManager and its CONs_ keys stand nowhere in the tree
        private void TranslateTitle()
        {
            // The XAML sets Title to a culture key, so this must run after InitializeComponent,
            // which replaces the key with its translated text.
            this.Title = $"{CultureManager.GetValue("CONs_00019")} de {CultureManager.GetValue(this.Title)}";
        }
#endif

        private DataTemplate CreateActionItemTemplate()
        {
            // The factory runs once per action item, and each binding below resolves against that
            // item's properties.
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
                layout.SetBinding(CustomTappedStackLayout.CommandProperty, "Command");
                layout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, "CommandParameter");

                var iconLabel = new Label();
                // The style is picked from the item's Icone text, and properties set locally
                // afterwards take precedence over the same properties in that style.
                iconLabel.SetBinding(VisualElement.StyleProperty, "Icone",
                    converter: FindResource<IValueConverter>("TextToStyleConverter"));
                iconLabel.FontFamily = FindResource<string>("FontAwesome");
                iconLabel.TextColor = Color.Black;
                iconLabel.HorizontalOptions = LayoutOptions.Start;
                iconLabel.VerticalOptions = LayoutOptions.Center;
                iconLabel.FontSize = FindResource<double>("MediumTextSize");
                layout.Children.Add(iconLabel);

                var titleLabel = new Label();
                titleLabel.SetBinding(Label.TextProperty, "Title",
                    converter: FindResource<IValueConverter>("UpperFirstCharConverter"));
                titleLabel.TextColor = Color.Black;
                titleLabel.FontFamily = FindResource<string>("SemiBoldFont");
                titleLabel.FontSize = FindResource<double>("MediumTextSize");
                titleLabel.VerticalOptions = LayoutOptions.Center;
                titleLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                layout.Children.Add(titleLabel);

                return layout;
            });
        }

        /// <summary>
        /// Page resources are searched before application resources. When neither has the key,
        /// value stays null, and the cast then throws for value types such as double.
        /// </summary>
        private T FindResource<T>(string key)
        {
            object value = null;
            if (!Resources.TryGetValue(key, out value) && Application.Current != null)
                Application.Current.Resources.TryGetValue(key, out value);
            // OnPlatform converts implicitly to the value for the running platform.
            if (value is OnPlatform<T> onPlatform)
                return onPlatform;
            return (T)value;
        }
    }
}
