/*
 * Builds in code the two cell templates for a grouped list of supplies: a header cell showing each
 * group's heading, and an item cell laid out as a card. Every font, size, colour, style and
 * converter is looked up by key through GetResource, which checks the page's own resources before
 * the application's. CreateListItemDataTemplate hands CreateFournitureViewCell to a DataTemplate,
 * so each cell gets its own control tree whose bindings resolve against that cell's item. Optional
 * text fields hide themselves through StringEmptyBooleanConverter instead of leaving empty space.
 */
using evrenix.mobility.Touch.ViewModels;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Fourniture
{
	public partial class ListeFournitureDashboardView : ContentPage, IBasePage
	{
		private void ClearBackButtonTitle()
		{
            // The empty string makes the back button of a page pushed over this one show no text
            // instead of this page's title.
            NavigationPage.SetBackButtonTitle(this, "");
        }

		private object GetResource(string key)
		{
			// Page-level entries win over application-level ones with the same key; when the page
			// has no dictionary or no such key, the application's dictionary indexer is used, and
			// a key missing there too fails at this call rather than returning null.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			// Callers cast the result directly, so a resource stored with a different type, such
			// as an int where a double is expected, throws an InvalidCastException.
			return Application.Current.Resources[key];
		}

		private static FileImageSource GetFileImage(string path)
		{
			// Calls the same markup extension XAML uses for file images, through its generic
			// interface with no service provider, to get a FileImageSource for a bundled file
			// name.
			return ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = path }).ProvideValue(null);
		}

		/// <summary>
		/// Shared accent style for the title, location, bin, designation and group header:
		/// semi-bold, medium size, the blue accent colour, and text bound to the given path and
		/// upper-cased by the converter.
		/// </summary>
		private Label CreateAccentLabel(string path)
		{
			var label = new Label
			{
				FontSize = (double)GetResource("MediumTextSize"),
				TextColor = (Color)GetResource("BlueElectriqueEvrenix"),
				FontFamily = (string)GetResource("SemiBoldFont")
			};
			label.SetBinding(Label.TextProperty, new Binding(path, converter: (IValueConverter)GetResource("ToUpperConverter")));
			return label;
		}

		private ViewCell CreateFournitureViewCell()
		{
			// Fetched once and reused by every visibility binding below, so each optional field
			// disappears when its bound value is empty.
			var stringEmptyConverter = (IValueConverter)GetResource("StringEmptyBooleanConverter");

			// Description badge
			var descriptionLabel = new Label
			{
				FontFamily = (string)GetResource("RegularFont"),
				FontSize = (double)GetResource("DefaultTextSize"),
				TextColor = Color.White
			};
			descriptionLabel.SetBinding(Label.TextProperty, "Description");

			var descriptionFrame = new Frame
			{
				Padding = new Thickness(10, 2),
				IsClippedToBounds = false,
				HasShadow = false,
				CornerRadius = 10,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.Start,
				BackgroundColor = (Color)GetResource("GrayEvrenix"),
				Content = descriptionLabel
			};
			// Hiding the whole frame, not just the label, keeps an empty grey badge from showing
			// when there is no description.
			descriptionFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("Description", converter: stringEmptyConverter));
			Grid.SetColumn(descriptionFrame, 0);
			Grid.SetRow(descriptionFrame, 0);

			// The title sits in row 1, directly under the optional description badge.
			var titleLabel = CreateAccentLabel("Title");
			Grid.SetColumn(titleLabel, 0);
			Grid.SetRow(titleLabel, 1);

			// Location
			var emplacementLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children =
				{
					new Image
					{
						Source = GetFileImage("localisation_adresse.png"),
						WidthRequest = 20,
						HeightRequest = 20,
						VerticalOptions = LayoutOptions.Center
					},
					CreateAccentLabel("Emplacement")
				}
			};
			// The pin icon and the location text are hidden together when the location is empty.
			emplacementLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("Emplacement", converter: stringEmptyConverter));
			Grid.SetColumn(emplacementLayout, 0);
			Grid.SetRow(emplacementLayout, 2);

			// Storage bin
			var casierLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children =
				{
					new Image
					{
						Source = GetFileImage("panier.png"),
						WidthRequest = 20,
						HeightRequest = 20,
						VerticalOptions = LayoutOptions.Center
					},
					CreateAccentLabel("Casier")
				}
			};
			casierLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("Casier", converter: stringEmptyConverter));
			// The bin goes in the auto-width column 1 of the same row as the location, so the
			// location takes the remaining width and the bin keeps its natural size at the right.
			Grid.SetColumn(casierLayout, 1);
			Grid.SetRow(casierLayout, 2);

			var designationLabel = CreateAccentLabel("Designation");
			designationLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Designation", converter: stringEmptyConverter));
			Grid.SetColumn(designationLabel, 0);
			Grid.SetRow(designationLabel, 3);

			// Star then auto columns: the left column absorbs spare width while column 1 is only
			// as wide as the bin content.
			var detailGrid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto }
				},
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto }
				},
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0)
			};
			detailGrid.Children.Add(descriptionFrame);
			detailGrid.Children.Add(titleLabel);
			detailGrid.Children.Add(emplacementLayout);
			detailGrid.Children.Add(casierLayout);
			detailGrid.Children.Add(designationLabel);

			// Intervention reference and status
			var interventionIdLabel = new Label
			{
				FontFamily = (string)GetResource("RegularFont"),
				FontSize = (double)GetResource("DefaultTextSize"),
				TextColor = (Color)GetResource("GrayEvrenix"),
				MaxLines = 1,
				LineBreakMode = LineBreakMode.TailTruncation,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			// Kept to one truncated line in the star column so a long identifier cannot push the
			// status label out of its auto column.
			interventionIdLabel.SetBinding(Label.TextProperty, "ImputationInterventionId");
			Grid.SetRow(interventionIdLabel, 0);
			Grid.SetColumn(interventionIdLabel, 0);

			var statutLabel = new Label
			{
				FontFamily = (string)GetResource("RegularFont"),
				FontSize = (double)GetResource("DefaultTextSize"),
				TextColor = (Color)GetResource("GrayEvrenix")
			};
			statutLabel.SetBinding(Label.TextProperty, "StatutLibelle");
			Grid.SetRow(statutLabel, 0);
			Grid.SetColumn(statutLabel, 1);

			var interventionGrid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto }
				},
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto }
				},
				Padding = new Thickness(0),
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			interventionGrid.Children.Add(interventionIdLabel);
			interventionGrid.Children.Add(statutLabel);

			var interventionLibelleLabel = new Label
			{
				FontFamily = (string)GetResource("SemiBoldFont"),
				FontSize = (double)GetResource("MediumTextSize"),
				TextColor = Color.Black,
				MaxLines = 2,
				LineBreakMode = LineBreakMode.TailTruncation,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			// Allowed up to two lines before truncation, unlike the single-line identifier above
			// it.
			interventionLibelleLabel.SetBinding(Label.TextProperty, "ImputationInterventionLibelle");

			var interventionLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children =
				{
					new Image
					{
						Source = GetFileImage("intervention.png"),
						WidthRequest = 15,
						HeightRequest = 15,
						VerticalOptions = LayoutOptions.Center
					},
					interventionLibelleLabel
				}
			};

			// The left column stacks details, intervention reference and status, and intervention
			// label, with 10 units of right padding before the separator.
			var leftLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Spacing = 2,
				Padding = new Thickness(0, 0, 10, 0),
				Children = { detailGrid, interventionGrid, interventionLayout }
			};
			Grid.SetColumn(leftLayout, 0);

			// Placed in the 1-unit-wide column of the item grid, this box becomes a thin vertical
			// divider between the left and right halves.
			var separator = new BoxView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = (Color)GetResource("LightGrayEvrenix")
			};
			Grid.SetColumn(separator, 1);
			Grid.SetRow(separator, 0);

			// Kind and quantity
			var pictoImage = new Image
			{
				WidthRequest = 25,
				HeightRequest = 25,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			pictoImage.SetBinding(Image.SourceProperty, "ShapetypePicto");

			var shapetypeLabel = new Label
			{
				FontFamily = (string)GetResource("RegularFont"),
				FontSize = (double)GetResource("MediumTextSize"),
				TextColor = Color.Black,
				Margin = new Thickness(0, 5, 0, 0),
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			shapetypeLabel.SetBinding(Label.TextProperty, "ShapetypeLabel");

			var quantiteLibelleLabel = new Label
			{
				TextColor = Color.Gray,
				FontSize = (double)GetResource("DefaultTextSize"),
				FontFamily = (string)GetResource("RegularFont"),
				Margin = new Thickness(0, 5, 0, 0),
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			quantiteLibelleLabel.SetBinding(Label.TextProperty, "QuantiteLabel");

			var quantiteLabel = new Label
			{
				FontSize = (double)GetResource("DefaultTextSize"),
				FontFamily = (string)GetResource("SemiBoldFont"),
				LineBreakMode = LineBreakMode.CharacterWrap,
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			quantiteLabel.SetBinding(Label.TextProperty, "Quantite");

			var quantiteFrame = new Frame
			{
				IsClippedToBounds = false,
				HasShadow = false,
				CornerRadius = 10,
				Padding = new Thickness(10, 2),
				BackgroundColor = (Color)GetResource("GreenEvrenix"),
				HorizontalOptions = LayoutOptions.Center,
				Content = quantiteLabel
			};

			// Picto, kind, quantity caption and quantity badge stack with no spacing and are
			// centred vertically in the right column.
			var quantiteLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				Spacing = 0,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Children = { pictoImage, shapetypeLabel, quantiteLibelleLabel, quantiteFrame }
			};

			// The 90 requested width plus the 10 left margin exactly fills the 100-unit third
			// column of the item grid.
			var rightLayout = new StackLayout
			{
				Padding = new Thickness(0),
				Margin = new Thickness(10, 0, 0, 0),
				WidthRequest = 90,
				Orientation = StackOrientation.Vertical,
				Children = { quantiteLayout }
			};
			Grid.SetColumn(rightLayout, 2);
			Grid.SetRow(rightLayout, 0);

			// Three columns: star for the details, 1 for the divider, and a fixed 100 for the
			// quantity block, so the details get whatever width is left.
			var itemGrid = new Grid
			{
				Style = (Style)GetResource("style_list_item_rich_grid"),
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = 1 },
					new ColumnDefinition { Width = 100 }
				},
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto }
				}
			};
			itemGrid.Children.Add(leftLayout);
			itemGrid.Children.Add(separator);
			itemGrid.Children.Add(rightLayout);

			var itemFrame = new Frame
			{
				Style = (Style)GetResource("style_list_item_frame"),
				BackgroundColor = Color.White,
				Content = itemGrid
			};
			// The opacity comes straight from Ghost with no converter, so that property's value is
			// used as-is on the 0 to 1 opacity scale.
			itemFrame.SetBinding(VisualElement.OpacityProperty, "Ghost");

			return new ViewCell { View = itemFrame };
		}

		/// <summary>
		/// Group header: the group's heading in the accent colour.
		/// </summary>
		private DataTemplate CreateHeaderTemplate()
		{
			// The factory runs each time a header cell is needed, so every header gets its own
			// label bound to its group's Heading.
			return new DataTemplate(() =>
			{
				var label = CreateAccentLabel("Heading");
				// The 10 top and 5 bottom margins leave more space above a heading than between it
				// and the group's first card.
				label.Margin = new Thickness(10, 10, 10, 5);
				return new ViewCell { View = label };
			});
		}

		private DataTemplate CreateListItemDataTemplate()
		{
			// The method group becomes the template's factory, so a fresh card is built for each
			// cell the list creates.
			return new DataTemplate(CreateFournitureViewCell);
		}
	}

}
