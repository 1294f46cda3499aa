/*
 * Builds the row template for the tabbed page's header items. Each row is a white horizontal
 * layout holding an icon, a title and a small busy spinner, all bound to the item's properties,
 * and tapping the row runs the item's bound command. Fonts, sizes, colors and converters are
 * looked up by key, first in the page's resources and then in the application's.
 */
using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Devis
{
    public partial class FicheDevisView : CustomTabbedPage
    {
        private DataTemplate CreateHeaderTemplate()
        {
			// The factory lambda runs each time the template is realized, so every row gets its
			// own controls and tap recognizer.
			DataTemplate header = new DataTemplate(() =>
			{
				TapGestureRecognizer tapGesture = new TapGestureRecognizer
				{
					NumberOfTapsRequired = 1
				};
				// Command and parameter resolve against the row's binding context, so each item
				// supplies its own action.
				tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("Command"));
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("CommandParameter"));

				Label icon = new Label
				{
					FontFamily = (string)GetResource("FontAwesome"),
					TextColor = Color.Black,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center,
					FontSize = (double)GetResource("MediumTextSize")
				};
				// "Icone" drives the icon's whole style through the converter, not its text.
				icon.SetBinding(VisualElement.StyleProperty, new Binding("Icone", converter: (IValueConverter)GetResource("TextToStyleConverter")));

				Label title = new Label
				{
					TextColor = Color.Black,
					FontFamily = (string)GetResource("SemiBoldFont"),
					FontSize = (double)GetResource("MediumTextSize"),
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				title.SetBinding(Label.TextProperty, new Binding("Title", converter: (IValueConverter)GetResource("UpperFirstCharConverter")));

				ActivityIndicator busyIndicator = new ActivityIndicator
				{
					Color = (Color)GetResource("GrayEvrenix"),
					HorizontalOptions = LayoutOptions.End,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(10, 0, 0, 0),
					HeightRequest = 20,
					WidthRequest = 20
				};
				// Binding visibility as well as running to the same flag removes the idle spinner
				// from the row.
				busyIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
				busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));

				return new CustomTappedStackLayout
				{
					Padding = new Thickness(10),
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = Color.White,
					TappedBackgroundColor = Color.LightGray,
					GestureRecognizers =
					{
						tapGesture
					},
					Children =
					{
						icon,
						title,
						busyIndicator
					}
				};
			});
			return header;
        }

        /// <summary>
        /// Page resources take precedence over application ones; a key in neither makes the
        /// application indexer throw.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
