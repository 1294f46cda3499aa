/*
 * Builds a page whose list rows are made in code rather than XAML. Each row has three columns: a
 * tappable main area that runs the page's OpenParcCommand, a thin separator, and a tappable arrow
 * area that runs LoadFilsCommand. The separator and arrow show only when the item's Check value is
 * true; otherwise the main area widens over all three columns. Both commands are read from the
 * page's BindingContext, and each row item is passed as the command parameter.
 */
using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;
namespace evrenix.mobility.Touch.ViewForms.Parc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArboParcView : ContentPage, IBasePage
    {
        /// <summary>
        /// The template is assigned after InitializeComponent, because that call creates the
        /// listeParcs field from the XAML; before it the field is null.
        /// </summary>
        public ArboParcView()
        {
            InitializeComponent();
            listeParcs.ItemTemplate = CreateParcItemTemplate();
        }

        /// <summary>
        /// Looks in the page's own resources first, then falls back to the application's resources.
        /// If neither has the key, the application dictionary's indexer throws; a value of the
        /// wrong type makes the cast throw.
        /// </summary>
        private T GetResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }

        private DataTemplate CreateParcItemTemplate()
        {
            // The factory runs once per created cell, so every GetResource lookup below is
            // repeated for each row.
            return new DataTemplate(() =>
            {
                var cell = new ViewCell();

                var frame = new Frame
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // A dynamic resource follows later changes to the style, unlike the one-time
                // GetResource lookups used elsewhere.
                frame.SetDynamicResource(VisualElement.StyleProperty, "style_list_item_frame");

                var grid = new Grid
                {
                    Style = GetResource<Style>("style_list_item_grid_2ta"),
                    RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var itemLayout = new CustomTappedStackLayout
                {
                    Style = GetResource<Style>("style_list_item_stackLayout"),
                    Padding = new Thickness(15, 5),
                    Spacing = 0,
                    BackgroundColor = GetResource<Color>("White"),
                    TappedBackgroundColor = GetResource<Color>("GrisClair4"),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(itemLayout, 0);
                Grid.SetColumn(itemLayout, 0);
                // A row's BindingContext is its list item, so the command is reached through the
                // page as source, while "." passes the item itself as the parameter.
                itemLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.OpenParcCommand", source: this));
                itemLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("."));

                // When Check matches "False", the main area spans three columns and fills the
                // space of the separator and arrow, which are hidden by the same value.
                var noChildTrigger = new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding("Check"),
                    Value = "False"
                };
                noChildTrigger.Setters.Add(new Setter { Property = Grid.ColumnSpanProperty, Value = 3 });
                itemLayout.Triggers.Add(noChildTrigger);

                itemLayout.Children.Add(new BoxView
                {
                    Style = GetResource<Style>("style_boxView_minimumHeight_50")
                });

                var icon = new Image
                {
                    WidthRequest = 25,
                    HeightRequest = 25,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 10, 0)
                };
                icon.SetBinding(Image.SourceProperty, new Binding("Icone"));
                itemLayout.Children.Add(icon);

                var title = new Label
                {
                    TextColor = Color.Black,
                    FontSize = GetResource<double>("MediumTextSize"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontFamily = GetResource<string>("RegularFont")
                };
                title.SetBinding(Label.TextProperty, new Binding("Title"));
                itemLayout.Children.Add(title);

                grid.Children.Add(itemLayout);

                var separator = new BoxView
                {
                    Color = Color.LightGray,
                    VerticalOptions = LayoutOptions.Fill,
                    WidthRequest = 1.5,
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(separator, 1);
                Grid.SetRow(separator, 0);
                // Bound to Check, so the separator appears only for items whose Check is true.
                separator.SetBinding(VisualElement.IsVisibleProperty, new Binding("Check"));
                grid.Children.Add(separator);

                var arboDown = new CustomTappedStackLayout
                {
                    AutomationId = "ARBOPARCVIEW_arboDown",
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = GetResource<Color>("White"),
                    TappedBackgroundColor = GetResource<Color>("GrisClair4"),
                    VerticalOptions = LayoutOptions.Fill,
                    WidthRequest = 50,
                    ClassId = "arboDown"
                };
                Grid.SetColumn(arboDown, 2);
                Grid.SetRow(arboDown, 0);
                // Same pattern as the main area: the command comes from the page's BindingContext
                // and the tapped item is the parameter.
                arboDown.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.LoadFilsCommand", source: this));
                arboDown.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("."));
                arboDown.SetBinding(VisualElement.IsVisibleProperty, new Binding("Check"));

                arboDown.Children.Add(new Label
                {
                    Style = GetResource<Style>("fa-angle-right"),
                    FontFamily = GetResource<string>("FontAwesome"),
                    TextColor = GetResource<Color>("GrisFonce9"),
                    FontSize = GetResource<double>("fa-lg"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                });

                grid.Children.Add(arboDown);

                frame.Content = grid;
                cell.View = frame;
                return cell;
            });
        }
	    /// <summary>
	    /// Gives outside callers a public way to run the page's protected OnAppearing logic.
	    /// </summary>
	    public void ApplyOnAppearing()
	    {
	        OnAppearing();
	    }
	}
}
