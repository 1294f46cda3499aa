/*
 * Builds the item template for a menu of actions, where each item is a rounded frame holding a
 * tappable row with a title and a round icon button. The row and the button bind to the same
 * Command and CommandParameter of the item, so a tap on either runs that command. Colors, sizes
 * and fonts come from GetStaticResource.
 */
using System.Runtime.CompilerServices;
using evrenix.mobility.Touch.CustomControls;
using ZenriVan;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Devis
{
	public partial class FicheDevisView : CustomTabbedPage
	{
		private DataTemplate CreateMenuButtonTemplate()
		{
			// The factory is called once for each item created, so every item gets its own frame,
			// row, label and button.
			return new DataTemplate(() =>
			{
				var frame = new Frame
				{
					HasShadow = false,
					CornerRadius = 30f,
					IsClippedToBounds = true,
					BackgroundColor = Color.Transparent,
					Padding = new Thickness(0)
				};

				var stack = new CustomTappedStackLayout
				{
					Orientation = StackOrientation.Horizontal,
					BackgroundColor = Color.Transparent,
					TappedBackgroundColor = (Color)GetStaticResource("GrisClair4"),
					Padding = new Thickness(5)
				};
				stack.SetBinding(CustomTappedStackLayout.CommandProperty, "Command");
				stack.SetBinding(CustomTappedStackLayout.CommandParameterProperty, "CommandParameter");

				var title = new Label
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					TextColor = Color.Black,
					FontSize = (double)GetStaticResource("MediumTextSize"),
					HorizontalTextAlignment = TextAlignment.End,
					FontFamily = (string)GetStaticResource("SemiBoldFont")
				};
				title.SetBinding(Label.TextProperty, new Binding("Title", converter: (IValueConverter)GetStaticResource("UpperFirstCharConverter")));
				stack.Children.Add(title);

				var button = new CustomImageButton
				{
					HeightRequest = 50d,
					WidthRequest = 50d,
					BackgroundColor = (Color)GetStaticResource("BlueElectriqueEvrenix"),
					HorizontalOptions = LayoutOptions.End,
					CornerRadius = 25,
					Padding = new Thickness(15)
				};
				button.SetBinding(ImageButton.SourceProperty, "Icone");
				button.SetBinding(ImageButton.CommandProperty, "Command");
				button.SetBinding(ImageButton.CommandParameterProperty, "CommandParameter");
				stack.Children.Add(button);

				frame.Content = stack;
				return frame;
			});
		}

		/// <summary>
		/// Page resources win over application resources when both hold the key. Null comes back
		/// when neither has it, and the Color and double casts above then throw.
		/// </summary>
		private object GetStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
