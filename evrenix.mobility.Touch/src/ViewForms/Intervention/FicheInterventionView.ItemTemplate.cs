/*
 * Builds, in code, the item view for lists on this tabbed page, with its styles looked up by key.
 * GetResource resolves each key against the page's own Resources first and the application's
 * resources second, and LoadItemTemplate uses it for colors, font sizes, fonts and converters. The
 * returned grid sets no binding context, so its bindings resolve against whatever item object the
 * hosting list assigns.
 */
using System.ComponentModel;
using evrenix.mobility.Touch.ViewForms.Intervention.FormIntervention;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.CustomControls;
namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    public partial class FicheInterventionView : CustomTabbedPage, IBasePage
    {

		private object GetResource(string key)
		{
			// A page-level entry with the same key wins over the application entry; if the key is
			// in neither, the application dictionary's indexer throws.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}

		private View LoadItemTemplate()
		{
			// The star column takes all width left after the fixed 40-unit image column; on a
			// 320-wide cell, 10 padding per side leaves 300, so the text gets 260.
			var grid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = new GridLength(40) }
				},
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto }
				},
				Padding = new Thickness(10),
				BackgroundColor = Color.White,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				ColumnSpacing = 0
			};

			var textStack = new StackLayout();
			Grid.SetRow(textStack, 0);
			Grid.SetColumn(textStack, 0);

			// These direct casts throw if a resource holds a value of another type.
			var titleLabel = new Label
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				TextColor = (Color)GetResource("Candy2"),
				FontSize = (double)GetResource("MediumTextSize"),
				FontFamily = (string)GetResource("SemiBoldFont")
			};
			// Visibility and enablement both come from Title through one converter, while the
			// displayed text goes through a separate uppercase converter.
			titleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Title", converter: (IValueConverter)GetResource("StringEmptyBooleanConverter")));
			titleLabel.SetBinding(VisualElement.IsEnabledProperty, new Binding("Title", converter: (IValueConverter)GetResource("StringEmptyBooleanConverter")));
			titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: (IValueConverter)GetResource("ToUpperConverter")));
			textStack.Children.Add(titleLabel);

			var descriptionLabel = new Label
			{
				TextColor = Color.Black,
				FontSize = (double)GetResource("DefaultTextSize"),
				FontFamily = (string)GetResource("RegularFont")
			};
			descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Description", converter: (IValueConverter)GetResource("StringEmptyBooleanConverter")));
			descriptionLabel.SetBinding(VisualElement.IsEnabledProperty, new Binding("Description", converter: (IValueConverter)GetResource("StringEmptyBooleanConverter")));
			// The description text is bound unconverted, unlike the title.
			descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
			textStack.Children.Add(descriptionLabel);

			grid.Children.Add(textStack);

			var image = new Image
			{
				Aspect = Aspect.AspectFit,
				HeightRequest = 40,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(image, 0);
			Grid.SetColumn(image, 1);
			// The item's SubTitle value supplies the image source, not any label text.
			image.SetBinding(Image.SourceProperty, new Binding("SubTitle"));
			grid.Children.Add(image);

			return grid;
		}
    }
}
