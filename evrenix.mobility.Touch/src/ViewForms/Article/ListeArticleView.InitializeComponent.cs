/*
 * Builds the article list page in code rather than XAML. The title bar holds the back and refresh
 * commands and a search toggle. Below it sit a collapsible search zone, with a search box and a
 * family picker, and a grid holding an establishment filter switch, a loading indicator, and
 * either the list or an empty message. The list and the empty message both bind to
 * DataSourceEmpty, one through NegateBooleanConverter, so only one is visible. Fields assigned
 * here keep the search zone, search box, content grid, loading bar and footer reachable after
 * construction.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewForms.Components;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Article
{
	public partial class ListeArticleView : ContentPage, IBasePage
	{
		/// <summary>
		/// Builds the whole page in code. The title view is a five-column grid: back at 0, title at
		/// 2, search at 3, refresh at 4, column 1 left empty.
		/// </summary>
		private void InitializeComponent()
		{
			page = this;
			NavigationPage.SetHasBackButton(this, false);

			// Title bar
			var titleGrid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = 35 },
					new ColumnDefinition { Width = 35 },
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = 35 },
					new ColumnDefinition { Width = 35 }
				},
				RowDefinitions = { new RowDefinition { Height = 40 } },
				ColumnSpacing = 2,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = StaticResource<Color>("BlueElectriqueEvrenix"),
				Margin = Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.UWP
					? new Thickness(0, 0, 15, 0)
					: new Thickness(0)
			};

			var backButton = CreateTitleButton("BackButton", "ic_back.png");
			backButton.SetBinding(CustomTappedStackLayout.CommandProperty, "BackCommand");
			titleGrid.Children.Add(CreateTitleButtonFrame(0, backButton));

			var titleLabel = new Label
			{
				AutomationId = "LISTEARTICLEVIEW_ArticlesLabel",
				FontSize = StaticResource<double>("LargeTextSize"),
				TextColor = Color.White,
				MaxLines = 2,
				LineBreakMode = LineBreakMode.TailTruncation,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center
			};
			Grid.SetColumn(titleLabel, 2);
			Grid.SetRow(titleLabel, 0);
			titleLabel.SetBinding(Label.TextProperty, TranslatedText(Trad.articles));
			titleGrid.Children.Add(titleLabel);

			var searchButton = CreateTitleButton("LISTEARTICLEVIEW_SearchIcon", "ic_search.png");
			var searchTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			searchTap.Tapped += onVisibleSearch;
			searchButton.GestureRecognizers.Add(searchTap);
			titleGrid.Children.Add(CreateTitleButtonFrame(3, searchButton));

			var refreshButton = CreateTitleButton("LISTEARTICLEVIEW_RefreshButton", "ic_refresh.png");
			refreshButton.SetBinding(CustomTappedStackLayout.CommandProperty, "RefreshCommand");
			titleGrid.Children.Add(CreateTitleButtonFrame(4, refreshButton));

			NavigationPage.SetTitleView(this, titleGrid);

			// Article item template
			var templateItemLoader = new TemplateItemLoader { root = this };
			var templateItem = new DataTemplate(templateItemLoader.LoadDataTemplate);
			templateItemLoader.parentValues = new object[] { templateItem, this };
			Resources.Add("template-item", templateItem);

			// Page content
			var rootLayout = new AbsoluteLayout
			{
				BackgroundColor = StaticResource<Color>("LightGrayEvrenix")
			};

			var mainStack = new StackLayout
			{
				BackgroundColor = StaticResource<Color>("LightGrayEvrenix"),
				Spacing = 0
			};
			AbsoluteLayout.SetLayoutBounds(mainStack, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(mainStack, AbsoluteLayoutFlags.All);

			loadingBar = new LoadingBar
			{
				BackgroundColor = StaticResource<Color>("LightGrayEvrenix")
			};
			loadingBar.SetBinding(LoadingBar.IsRunningProperty, "IsBackgroundSynchronizationPerforming");
			mainStack.Children.Add(loadingBar);

			// Search zone
			SearchZone = new Xamarin.Forms.PancakeView.PancakeView
			{
				HeightRequest = 0,
				CornerRadius = new CornerRadius(0, 0, 10, 10)
			};

			SearchBar = new StackLayout
			{
				Padding = 10,
				Orientation = StackOrientation.Vertical,
				Spacing = 4,
				BackgroundColor = StaticResource<Color>("BlueElectriqueEvrenix"),
				VerticalOptions = LayoutOptions.FillAndExpand,
				IsVisible = true
			};

			search = new CustomSearchBarWithIcon
			{
				AutomationId = "LISTEARTICLEVIEW_SearchBar",
				BackgroundColor = Color.White,
				TextColor = Color.Black,
				FontSize = StaticResource<double>("MediumTextSize"),
				FontFamily = StaticResource<string>("RegularFont"),
				PlaceholderColor = Color.LightGray,
				CancelButtonColor = Color.Gray,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			search.TextChanged += Search_TextChanged;
			search.SetBinding(Xamarin.Forms.SearchBar.SearchCommandProperty, "SearchCommand");
			search.SetBinding(Xamarin.Forms.SearchBar.SearchCommandParameterProperty, new Binding("Text", source: search));
			search.SetBinding(Xamarin.Forms.SearchBar.PlaceholderProperty, TranslatedText(Trad.recherche_liste));

			var searchFrame = new Frame
			{
				CornerRadius = 10,
				Padding = 0,
				HasShadow = false,
				IsClippedToBounds = true,
				Content = search
			};
			SearchBar.Children.Add(searchFrame);

			var famillePicker = new CustomPicker();
			famillePicker.SetBinding(Picker.ItemsSourceProperty, "ListeFamilleArticle");
			famillePicker.SetValue(CustomPicker.UseSearchBarStyleProperty, true);
			famillePicker.ItemDisplayBinding = new Binding("Title");
			famillePicker.SetBinding(Picker.SelectedIndexProperty, "PickerFamilleIndex");
			famillePicker.SetBinding(Picker.TitleProperty, TranslatedText(Trad.famille));
			famillePicker.TitleColor = Color.LightGray;
			famillePicker.FontSize = StaticResource<double>("MediumTextSize");
			famillePicker.FontFamily = StaticResource<string>("RegularFont");
			famillePicker.TextColor = Color.Black;
			famillePicker.BackgroundColor = Color.White;
			famillePicker.Unfocused += OnModificationFamille;

			var familleFrame = new Frame
			{
				CornerRadius = 10,
				Padding = 0,
				HasShadow = false,
				IsClippedToBounds = true,
				Content = famillePicker
			};
			SearchBar.Children.Add(familleFrame);

			SearchZone.Content = SearchBar;
			mainStack.Children.Add(SearchZone);

			// List area
			content = new Grid
			{
				ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
				RowDefinitions =
				{
					new RowDefinition { Height = 40 },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Star }
				},
				ColumnSpacing = 0,
				RowSpacing = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = StaticResource<Color>("GrisClair3")
			};
			AbsoluteLayout.SetLayoutBounds(content, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(content, AbsoluteLayoutFlags.All);

			var filterStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = 2
			};
			Grid.SetColumn(filterStack, 0);
			Grid.SetRow(filterStack, 0);

			var filterLabel = new Label
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Center,
				FontSize = StaticResource<double>("MediumTextSize"),
				FontFamily = StaticResource<string>("RegularFont"),
				TextColor = Color.Black
			};
			filterLabel.SetBinding(Label.TextProperty, TranslatedText(Trad.filtre_article_etablisement_utilisateur_only));
			filterStack.Children.Add(filterLabel);

			var filterSwitch = new Switch
			{
				Style = StaticResource<Style>("style_Switch"),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.End,
				AutomationId = "LISTEARTICLEVIEW_SwitchEtablissement"
			};
			filterSwitch.SetBinding(VisualElement.IsEnabledProperty, "IsSwitchFilterEnabled");
			filterSwitch.SetBinding(Switch.IsToggledProperty, "ArticleEtablissementUtilisateurOnly");
			filterSwitch.Toggled += FiltreArticleEtablissementUtilisateur_Changed;
			filterStack.Children.Add(filterSwitch);

			content.Children.Add(filterStack);

			var regionLoader = new ActivityIndicator
			{
				AutomationId = "LISTEARTICLEVIEW_RegionLoader",
				Color = StaticResource<Color>("BlueElectriqueEvrenix"),
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(0, 10),
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetColumn(regionLoader, 0);
			Grid.SetRow(regionLoader, 1);
			regionLoader.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
			regionLoader.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
			content.Children.Add(regionLoader);

			bottomInset = new BoxView
			{
				HeightRequest = 0,
				BackgroundColor = Color.Transparent
			};

			var articlesList = new ListView(ListViewCachingStrategy.RecycleElement);
			articlesList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ArticlesDataSource");
			Grid.SetColumn(articlesList, 0);
			Grid.SetRow(articlesList, 2);
			articlesList.SetBinding(VisualElement.IsVisibleProperty, new Binding("DataSourceEmpty", converter: StaticResource<IValueConverter>("NegateBooleanConverter")));
			articlesList.Style = StaticResource<Style>("style_list_container");
			articlesList.VerticalOptions = LayoutOptions.FillAndExpand;
			articlesList.HorizontalOptions = LayoutOptions.FillAndExpand;
			articlesList.ItemTemplate = templateItem;
			articlesList.Footer = bottomInset;
			content.Children.Add(articlesList);

			var emptyStack = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			emptyStack.SetBinding(VisualElement.IsVisibleProperty, "DataSourceEmpty");
			Grid.SetColumn(emptyStack, 0);
			Grid.SetRow(emptyStack, 2);

			var emptyLabel = new Label
			{
				FontFamily = StaticResource<string>("SemiBoldFont"),
				FontSize = StaticResource<double>("TextHeaderSize"),
				TextColor = Color.Gray,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Start,
				HorizontalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(0, 50)
			};
			emptyLabel.SetBinding(Label.TextProperty, TranslatedText(Trad.aucun_element));
			emptyStack.Children.Add(emptyLabel);

			content.Children.Add(emptyStack);
			mainStack.Children.Add(content);
			rootLayout.Children.Add(mainStack);

			Content = rootLayout;
		}

		/// <summary>
		/// Returns a tappable stack layout with normal and pressed colours taken from application
		/// resources; it holds the icon at 0.8 scale. The caller attaches a command binding or a
		/// gesture to it.
		/// </summary>
		private static CustomTappedStackLayout CreateTitleButton(string automationId, string icon)
		{
			var button = new CustomTappedStackLayout
			{
				AutomationId = automationId,
				Padding = 5,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				TappedBackgroundColor = StaticResource<Color>("BlueMarineEvrenix"),
				BackgroundColor = StaticResource<Color>("BlueEvrenix")
			};

			var image = new Image
			{
				Source = FileImage(icon),
				Scale = 0.8
			};
			// Only the back icon is pinned to the start, so it aligns differently from the other
			// title icons.
			if (icon == "ic_back.png")
			{
				image.Margin = new Thickness(0);
				image.HorizontalOptions = LayoutOptions.Start;
				image.VerticalOptions = LayoutOptions.Start;
			}
			button.Children.Add(image);

			return button;
		}

		/// <summary>
		/// Wraps the button in a transparent, rounded frame that clips to its bounds, so the
		/// pressed colour keeps the corners. The frame is placed in row 0 of the given column, and
		/// the caller still adds it to the grid.
		/// </summary>
		private static Frame CreateTitleButtonFrame(int column, CustomTappedStackLayout button)
		{
			var frame = new Frame
			{
				HasShadow = false,
				Padding = 0,
				CornerRadius = 5,
				BackgroundColor = Color.Transparent,
				BorderColor = Color.Transparent,
				IsClippedToBounds = true,
				Content = button
			};
			Grid.SetColumn(frame, column);
			Grid.SetRow(frame, 0);
			return frame;
		}

		/// <summary>
		/// Throws if the key is missing from the application resources or holds another type, so
		/// every key used here must exist at startup.
		/// </summary>
		private static T StaticResource<T>(string key)
		{
			return (T)Application.Current.Resources[key];
		}

		private static FileImageSource FileImage(string path)
		{
			// Builds the image source through the markup extension directly, passing no service
			// provider.
			return ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = path }).ProvideValue(null);
		}

		private static Binding TranslatedText(string text)
		{
			// Binds to the string itself as source, so the converter reformats the translation
			// once and never follows later changes.
			return new Binding(".", converter: StaticResource<IValueConverter>("UpperFirstCharConverter"), source: text);
		}
	}
}
