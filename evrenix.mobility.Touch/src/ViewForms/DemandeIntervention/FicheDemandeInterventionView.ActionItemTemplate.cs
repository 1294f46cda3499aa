/*
 * Builds the item template for an action row: a horizontal tappable stack holding a right-aligned
 * title label and a round icon button, wrapped in a rounded frame. The row and the button bind to
 * the same Command and CommandParameter, so tapping either one runs the same command. Colours,
 * sizes, fonts and the converter come from Application.Current.Resources, and each cast fails if a
 * key is absent or has another type.
 */
using evrenix.mobility.Touch.CustomControls;
using SignaturePad.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention
{
	public partial class FicheDemandeInterventionView : CustomTabbedPage, IBasePage
	{
		private static DataTemplate CreateActionItemTemplate()
		{
			// The factory runs once for each item the template creates, so each row gets its own
			// views.
			return new DataTemplate(() =>
			{
				var stack = new CustomTappedStackLayout
				{
					Orientation = StackOrientation.Horizontal,
					BackgroundColor = Color.Transparent,
					TappedBackgroundColor = (Color)Application.Current.Resources["GrisClair4"],
					Padding = 5,
				};
				stack.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("Command"));
				stack.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("CommandParameter"));

				var label = new Label
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					TextColor = Color.Black,
					FontSize = (double)Application.Current.Resources["MediumTextSize"],
					HorizontalTextAlignment = TextAlignment.End,
					FontFamily = (string)Application.Current.Resources["SemiBoldFont"]
				};
				label.SetBinding(Label.TextProperty, new Binding("Title", converter: (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"]));
				stack.Children.Add(label);

				// A CornerRadius of 25 is half the 50 by 50 size, which makes the button a circle.
				var button = new CustomImageButton
				{
					HeightRequest = 50,
					WidthRequest = 50,
					BackgroundColor = (Color)Application.Current.Resources["BlueElectriqueEvrenix"],
					HorizontalOptions = LayoutOptions.End,
					CornerRadius = 25,
					Padding = 15
				};
				button.SetBinding(Xamarin.Forms.ImageButton.SourceProperty, new Binding("Icone"));
				button.SetBinding(Xamarin.Forms.ImageButton.CommandProperty, new Binding("Command"));
				button.SetBinding(Xamarin.Forms.ImageButton.CommandParameterProperty, new Binding("CommandParameter"));
				stack.Children.Add(button);

				// IsClippedToBounds clips the stack's tapped background colour to the frame's
				// corners of radius 30.
				return new Frame
				{
					HasShadow = false,
					CornerRadius = 30,
					IsClippedToBounds = true,
					BackgroundColor = Color.Transparent,
					Padding = 0,
					Content = stack
				};
			});
		}
    }
}
