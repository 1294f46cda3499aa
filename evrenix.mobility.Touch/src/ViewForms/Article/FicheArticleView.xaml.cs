/*
 * Builds an article-group accordion view in code for a partial page class. An outer white grid
 * holds a location icon, a thin separator and an AccordionComponent. The accordion's header shows
 * a bound title, a translated location caption, a subtitle and a badge, and its content lists the
 * articles through a bindable layout and an item template. Every style, font, size and color is
 * fetched by key through FindStaticResource, which checks the page's own resources before the
 * application's. ApplyOnAppearing lets callers outside the class run the page's OnAppearing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewForms.Components;

namespace evrenix.mobility.Touch.ViewForms.Article
{
	public partial class FicheArticleView
	{
		/// <summary>
		/// Each child is configured and placed in its column before its parent is added, and the
		/// accordion gets its Header and Content before it joins the outer grid.
		/// </summary>
		private object CreateArticleGroupView()
		{
			// With ColumnSpacing 0 and 20 units of padding on each side, a 360-wide grid gives the
			// icon 40, the separator 1 and the accordion's star column 360 - 40 - 40 - 1 = 279.
			var grid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(40) },
					new ColumnDefinition { Width = new GridLength(1) },
					new ColumnDefinition { Width = GridLength.Star }
				},
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto }
				},
				Padding = new Thickness(20d, 10d),
				ColumnSpacing = 0d,
				BackgroundColor = Color.White
			};

			var locationImage = new Image
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				Aspect = Aspect.AspectFit,
				Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "localisation_adresse.png" }).ProvideValue(null),
				WidthRequest = 25d
			};
			Grid.SetColumn(locationImage, 0);
			grid.Children.Add(locationImage);

			var separator = new BoxView
			{
				Style = (Style)FindStaticResource("style_accordion_header_separator_bv")
			};
			grid.Children.Add(separator);

			// IconName matches the name that is registered for the arrow label in this grid's name
			// scope at the end of the method.
			var accordion = new AccordionComponent
			{
				IsVisible = true,
				IconName = "iconArticle",
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetColumn(accordion, 2);

			var headerFrame = new Frame
			{
				Style = (Style)FindStaticResource("style_accordion_header_frame")
			};

			// The title column takes the leftover width, while the badge and arrow columns size to
			// their content, with a 1-unit separator column between them.
			var headerGrid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = new GridLength(1) },
					new ColumnDefinition { Width = GridLength.Auto }
				},
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto }
				},
				ColumnSpacing = 0d,
				BackgroundColor = Color.White
			};

			var titleStack = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(10d, 0d, 0d, 0d),
				Spacing = 0d
			};
			Grid.SetColumn(titleStack, 0);

			var titleLabel = new Label
			{
				FontFamily = (string)FindStaticResource("SemiBoldFont"),
				FontSize = (double)FindStaticResource("MediumTextSize"),
				TextColor = (Color)FindStaticResource("BlueElectriqueEvrenix"),
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			// The bound Title is upper-cased by the ToUpperConverter resource before it is shown.
			titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: (IValueConverter)FindStaticResource("ToUpperConverter")));
			titleStack.Children.Add(titleLabel);

			var locationCaptionLabel = new Label
			{
				FontFamily = (string)FindStaticResource("SemiBoldFont"),
				FontSize = (double)FindStaticResource("SmallTextSize"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(0d, 5d, 0d, 0d)
			};
			// With path "." and an explicit source, this label binds to the translated string
			// itself and ignores the binding context, so the text changes only through the
			// converter.
			locationCaptionLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindStaticResource("ToUpperConverter"), source: Trad.emplacement));
			titleStack.Children.Add(locationCaptionLabel);

			var subTitleLabel = new Label
			{
				FontFamily = (string)FindStaticResource("RegularFont"),
				FontSize = (double)FindStaticResource("DefaultTextSize"),
				TextColor = Color.Black
			};
			subTitleLabel.SetBinding(Label.TextProperty, new Binding("SubTitle"));
			titleStack.Children.Add(subTitleLabel);

			headerGrid.Children.Add(titleStack);

			var quantityStack = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(10d, 0d, 10d, 0d),
				Spacing = 5d
			};
			Grid.SetColumn(quantityStack, 1);

			var quantityCaptionLabel = new Label
			{
				FontFamily = (string)FindStaticResource("RegularFont"),
				FontSize = (double)FindStaticResource("SmallTextSize")
			};
			// Same fixed-source pattern as the location caption, here with the translated quantity
			// word.
			quantityCaptionLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindStaticResource("ToUpperConverter"), source: Trad.quantite));
			quantityStack.Children.Add(quantityCaptionLabel);

			var quantityFrame = new Frame
			{
				Padding = new Thickness(7d, 2d, 7d, 2d),
				IsClippedToBounds = false,
				HasShadow = false,
				CornerRadius = 10f,
				BackgroundColor = (Color)FindStaticResource("BlueEvrenix")
			};

			var descriptionLabel = new Label
			{
				FontSize = (double)FindStaticResource("DefaultTextSize"),
				FontFamily = (string)FindStaticResource("SemiBoldFont"),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				TextColor = Color.White
			};
			descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
			quantityFrame.Content = descriptionLabel;
			quantityStack.Children.Add(quantityFrame);

			headerGrid.Children.Add(quantityStack);

			var headerSeparator = new BoxView
			{
				Style = (Style)FindStaticResource("style_accordion_header_separator_bv")
			};
			Grid.SetColumn(headerSeparator, 2);
			headerGrid.Children.Add(headerSeparator);

			var arrowLabel = new Label
			{
				Style = (Style)FindStaticResource("style_accordion_header_arrowIcon"),
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(15d, 0d, 0d, 0d)
			};
			Grid.SetColumn(arrowLabel, 3);
			headerGrid.Children.Add(arrowLabel);

			headerFrame.Content = headerGrid;
			accordion.Header = headerFrame;

			var contentStack = new StackLayout
			{
				Style = (Style)FindStaticResource("style_accordion_content_sl"),
				Padding = new Thickness(3d, 3d, 3d, 1d)
			};

			var articlesLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0d),
				Spacing = 1d,
				BackgroundColor = Color.White
			};
			// BindableLayout creates one child view for every item in ListeArticles at once, with
			// no virtualization, so long lists build every card up front.
			articlesLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ListeArticles"));
			// The template builds one card per article, so each row gets its own view
			// tree.
			BindableLayout.SetItemTemplate(articlesLayout, CreateSortieArticleReparableTemplate());
			contentStack.Children.Add(articlesLayout);

			accordion.Content = contentStack;
			grid.Children.Add(accordion);

			// Every call creates its own scope on its own grid, so several groups built this way
			// do not clash over the "iconArticle" name.
			var nameScope = new NameScope();
			NameScope.SetNameScope(grid, nameScope);
			((INameScope)nameScope).RegisterName("iconArticle", arrowLabel);
			// StyleId is filled in only when unset, so a value that is already there is kept.
			if (arrowLabel.StyleId == null)
				arrowLabel.StyleId = "iconArticle";

			return grid;
		}

		/// <summary>
		/// Callers cast the result directly, so each key must hold the matching type, for example a
		/// double under "MediumTextSize". A key missing from the page's resources falls through to
		/// Application.Current.Resources.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}
	    public void ApplyOnAppearing()
	    {
	        // Public wrapper that runs the page's appearing logic on demand.
	        OnAppearing();
	    }
	}
}
