/*
 * Builds in code the list cell for one item: a narrow colored strip on the left, then a rounded
 * card holding a swipeable row. The row shows a meter image beside up to three text lines, and
 * swiping it reveals a delete button. Text, visibility, margins and corner radii bind to
 * properties of the item, while the open and delete commands bind to the BindingContext of the
 * enclosing ListView. Every style, color and size is looked up through FindResource, which
 * searches parentValues and then the application resources, so parentValues must be filled in
 * before LoadDataTemplate if some keys exist only outside the application resources.
 */
using System.Collections.Generic;

using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
	public partial class ListeRapportRelevesTemplates : Xamarin.Forms.ResourceDictionary
	{
		private sealed partial class ReleveCellTemplate
		{
			/// <summary>
			/// Ordered list of resource holders searched by FindResource; when it is null only
			/// application resources are searched.
			/// </summary>
			internal object[] parentValues;
			internal object LoadDataTemplate()
			{
				var viewCell = new ViewCell();

				// Horizontal root with zero spacing so the separator strip sits directly against
				// the card.
				var rootLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0d,
					BackgroundColor = (Color)FindResource("LightGrayEvrenix")
				};

				var separatorLine = new BoxView
				{
					WidthRequest = 4d,
					BackgroundColor = (Color)FindResource("GrayEvrenix"),
					VerticalOptions = LayoutOptions.Fill
				};
				// The strip is wrapped in a PancakeView so its corners can follow the bound
				// radius, and IsClippedToBounds makes that rounding actually clip the BoxView.
				var separatorFrame = new PancakeView
				{
					Padding = new Thickness(0d),
					IsClippedToBounds = true,
					Content = separatorLine
				};
				separatorFrame.SetBinding(PancakeView.CornerRadiusProperty, "CornerRadiusSeparatorLine");
				separatorFrame.SetBinding(View.MarginProperty, "MarginSeparatorLine");
				rootLayout.Children.Add(separatorFrame);

				var releveFrame = new PancakeView
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = (Color)FindResource("LightGrayEvrenix"),
					IsClippedToBounds = true,
					Padding = new Thickness(0d)
				};
				releveFrame.SetBinding(View.MarginProperty, "MarginReleve");
				releveFrame.SetBinding(PancakeView.CornerRadiusProperty, "CornerRadiusReleve");

				// Reveal mode uncovers the delete button behind the content instead of running the
				// command at the end of a full swipe.
				var swipeItems = new SwipeItems { Mode = SwipeMode.Reveal };

				var deleteIcon = new Label
				{
					Style = (Style)FindResource("fa-trash-o"),
					TextColor = Color.White,
					FontSize = (double)FindResource("fa-small")
				};
				var deleteLayout = new FlexLayout
				{
					Style = (Style)FindResource("style_swipeViewItem_FlexLayout"),
					BackgroundColor = (Color)FindResource("Candy2")
				};
				deleteLayout.Children.Add(deleteIcon);

				var deleteItem = new SwipeItemView
				{
					Style = (Style)FindResource("style_swipeViewItem_small"),
					Content = deleteLayout
				};
				// The cell's own BindingContext is the item, so the command is taken from the
				// ListView ancestor's BindingContext, and the "." parameter passes the whole item
				// to it.
				deleteItem.SetBinding(SwipeItemView.CommandProperty,
					new Binding("BindingContext.DeleteReleveCommand",
						source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ListView))));
				deleteItem.SetBinding(SwipeItemView.CommandParameterProperty, ".");
				// Negated ReadOnly: read-only items show no delete button.
				deleteItem.SetBinding(VisualElement.IsVisibleProperty, "ReadOnly",
					converter: (IValueConverter)FindResource("NegateBooleanConverter"));
				swipeItems.Add(deleteItem);

				var contentLayout = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0d,
					BackgroundColor = Color.Transparent
				};

				var tappedLayout = new CustomTappedStackLayout
				{
					BackgroundColor = (Color)FindResource("White"),
					TappedBackgroundColor = (Color)FindResource("RollOver"),
					Orientation = StackOrientation.Horizontal,
					Padding = new Thickness(15d, 5d),
					Spacing = 15d
				};
				// Tapping the row uses the same ancestor lookup as delete, but passes only the
				// item's Id rather than the item itself.
				tappedLayout.SetBinding(CustomTappedStackLayout.CommandProperty,
					new Binding("BindingContext.OpenReleveCommand",
						source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ListView))));
				tappedLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, "Id");

				var compteurImage = new Image
				{
					WidthRequest = 20d,
					Margin = new Thickness(0d),
					BackgroundColor = Color.Transparent,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "compteurBleu.png" }).ProvideValue(null)
				};
				tappedLayout.Children.Add(compteurImage);

				var textLayout = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = Color.Transparent,
					VerticalOptions = LayoutOptions.Center,
					Spacing = 2d,
					Padding = new Thickness(0d)
				};

				var titleLabel = new Label
				{
					LineBreakMode = LineBreakMode.TailTruncation,
					MaxLines = 2,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalOptions = LayoutOptions.Fill,
					FontFamily = (string)FindResource("RegularFont"),
					FontSize = (double)FindResource("MediumTextSize"),
					TextColor = (Color)FindResource("BlueEvrenix")
				};
				Grid.SetColumn(titleLabel, 0);
				Grid.SetRow(titleLabel, 0);
				titleLabel.SetBinding(Label.TextProperty, "Title",
					converter: (IValueConverter)FindResource("UpperFirstCharConverter"));
				textLayout.Children.Add(titleLabel);

				var lieuLabel = new Label
				{
					LineBreakMode = LineBreakMode.TailTruncation,
					MaxLines = 2,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalOptions = LayoutOptions.Fill,
					FontFamily = (string)FindResource("RegularFont"),
					FontSize = (double)FindResource("MediumTextSize"),
					TextColor = (Color)FindResource("GrayEvrenix")
				};
				Grid.SetColumn(lieuLabel, 0);
				Grid.SetRow(lieuLabel, 1);
				lieuLabel.SetBinding(Label.TextProperty, "Lieu",
					converter: (IValueConverter)FindResource("UpperFirstCharConverter"));
				// Visibility follows Lieu through StringEmptyBooleanConverter, while the text
				// itself uses a different converter.
				lieuLabel.SetBinding(VisualElement.IsVisibleProperty, "Lieu",
					converter: (IValueConverter)FindResource("StringEmptyBooleanConverter"));
				textLayout.Children.Add(lieuLabel);

				var descriptionLabel = new Label
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					FontFamily = (string)FindResource("RegularFont"),
					FontSize = (double)FindResource("DefaultTextSize"),
					TextColor = Color.Black
				};
				Grid.SetColumn(descriptionLabel, 0);
				Grid.SetRow(descriptionLabel, 2);
				descriptionLabel.SetBinding(Label.TextProperty, "Description",
					converter: (IValueConverter)FindResource("UpperFirstCharConverter"));
				textLayout.Children.Add(descriptionLabel);

				tappedLayout.Children.Add(textLayout);
				contentLayout.Children.Add(tappedLayout);

				var bottomLine = new BoxView
				{
					HeightRequest = 2d,
					BackgroundColor = (Color)FindResource("LightGrayEvrenix"),
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				// Negated IsLast: the divider under the row is hidden for the item flagged as
				// last.
				bottomLine.SetBinding(VisualElement.IsVisibleProperty, "IsLast",
					converter: (IValueConverter)FindResource("NegateBooleanConverter"));
				contentLayout.Children.Add(bottomLine);

				// Delete is placed in LeftItems, so it is revealed by swiping from the left edge.
				var swipeView = new SwipeView
				{
					LeftItems = swipeItems,
					Content = contentLayout
				};

				releveFrame.Content = swipeView;
				rootLayout.Children.Add(releveFrame);

				viewCell.View = rootLayout;
				return viewCell;
			}

			/// <summary>
			/// Returns the first match found, searching each entry of parentValues in order before
			/// the application, so earlier entries shadow later ones. For example, if "GrayEvrenix"
			/// exists both in parentValues[0] and in the application resources, the parentValues[0]
			/// value is returned. Callers cast the result directly, so a value of the wrong type
			/// fails at the cast rather than here.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						// A ResourceDictionary entry is searched directly, while a VisualElement
						// entry is searched through its Resources; entries of any other type are
						// skipped.
						if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var dictionaryValue))
							return dictionaryValue;
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var elementValue))
							return elementValue;
					}
				}

				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
					return applicationValue;

				// An unknown key throws here instead of yielding null, so a missing resource stops
				// the cell from being built.
				throw new KeyNotFoundException($"StaticResource not found for key {key}");
			}
		}
	}
}
