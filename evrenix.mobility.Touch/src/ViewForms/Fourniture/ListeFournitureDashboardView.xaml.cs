/*
 * Builds a page entirely in code: a coloured title bar with a back button and a localized title,
 * over a content area that stacks a loading spinner, a grouped list and an empty-state message.
 * Every dynamic part is bound by property name to the view model set as BindingContext, so the
 * constructor builds the whole view tree first and assigns the context last. When the page
 * appears, it asks that view model to load its data. ApplyOnAppearing lets outside code run the
 * same appearing logic on demand.
 */
using System.Linq;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evrenix.mobility.Touch.Cultures;
using Xamarin.CommunityToolkit.ObjectModel;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewModels.Fourniture;

namespace evrenix.mobility.Touch.ViewForms.Fourniture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeFournitureDashboardView : ContentPage, IBasePage
    {
        #region ATTRIBUTES

        /// <summary>
        /// Supplied by the constructor and may be null when the parameterless constructor is used;
        /// the page then has no binding context and nothing loads.
        /// </summary>
        private ListeFournitureDashboardViewModel _presentation;

        /// <summary>
        /// Holds the spinner, the list and the empty-state layout in that order; it is sized to
        /// fill the whole absolute layout.
        /// </summary>
        private StackLayout content;

        private int _idGammeUp = -1;
        public int IdGammeUp => _idGammeUp;

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Chains with a null view model, so the page builds but its bindings resolve to nothing
        /// until a context is set.
        /// </summary>
        public ListeFournitureDashboardView() : this(null)
        {

        }

        public ListeFournitureDashboardView(ListeFournitureDashboardViewModel fourniturePresentation)
        {
            // Builds the view tree before the binding context is set; once the context is
            // assigned, the bindings for BackCommand, IsLoading, FournituresDataSource and
            // DataSourceEmpty all resolve against it.
            InitializeComponent();
            ClearBackButtonTitle();

            this._presentation = fourniturePresentation;

            this.BindingContext = this._presentation;
        }

        #endregion

        #region METHODS

        /// <summary>
        /// The two templates must go into Resources before GetContentView runs, because the list
        /// looks them up by key there and would throw a KeyNotFoundException otherwise. Adding the
        /// same keys again would also throw, so this must run only once per instance.
        /// </summary>
        private void InitializeComponent()
        {
            this.SetValue(NavigationPage.TitleViewProperty, this.GetTitleView());

            this.Resources.Add("template-header", this.CreateHeaderTemplate());
            this.Resources.Add("template-item", this.CreateListItemDataTemplate());

            this.Content = this.GetContentView();
        }

        /// <summary>
        /// The five columns are 35, 35, star, 35 and 35 units wide, and the title sits in the star
        /// column. The equal fixed columns on each side keep it centred even though only the first
        /// holds a button.
        /// </summary>
        private Grid GetTitleView()
        {
            Grid ret = new Grid()
            {
                ColumnSpacing = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)Application.Current.Resources["BlueElectriqueEvrenix"],
                Margin = (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.UWP)
                    ? new Thickness(0, 0, 15, 0)
                    : new Thickness(0, 0, 0, 0)
            };
            ret.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
            ret.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
            ret.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ret.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
            ret.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
            ret.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            #region BACK BUTTON

            Frame frameBackButton = new Frame
            {
                HasShadow = false,
                Padding = 0,
                CornerRadius = 5,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true,
                Content = new CustomTappedStackLayout
                {
                    Padding = 5,
                    TappedBackgroundColor = (Color)Application.Current.Resources["BlueMarineEvrenix"],
                    BackgroundColor = (Color)Application.Current.Resources["BlueEvrenix"],
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                }
            };
            Grid.SetColumn(frameBackButton, 0);
            Grid.SetRow(frameBackButton, 0);
            // Tapping the stack runs the binding context's BackCommand, so navigating back is left
            // to the view model.
            frameBackButton.Content.SetBinding(CustomTappedStackLayout.CommandProperty, "BackCommand");

            ((frameBackButton.Content as StackLayout).Children as IList<View>).Insert(0, new Image()
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "ic_back.png" }).ProvideValue(null),
                Scale = 0.8
            });
            ret.Children.Add(frameBackButton);
            #endregion

            Label titleLabel = new Label()
            {
                AutomationId = "LISTEFOURNITUREDASHBOARDVIEW_Title",
                FontSize = (double)Application.Current.Resources["LargeTextSize"],
                TextColor = Color.White,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // The path "." with an explicit source binds to the localized string itself rather
            // than to the view model, passing it through UpperFirstCharConverter.
            titleLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"], source: Trad.fournitures));
            Grid.SetColumn(titleLabel, 2);
            Grid.SetRow(titleLabel, 0);
            ret.Children.Add(titleLabel);
            return ret;
        }

        private AbsoluteLayout GetContentView()
        {
            AbsoluteLayout ret = new AbsoluteLayout()
            {
                BackgroundColor = (Color)Application.Current.Resources["LightGrayEvrenix"]
            };

            this.content = new StackLayout()
            {
                StyleId = "content",
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            // Proportional bounds of (0, 0, 1, 1) with AbsoluteLayoutFlags.All make the stack
            // cover the entire absolute layout.
            AbsoluteLayout.SetLayoutBounds(this.content, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(this.content, AbsoluteLayoutFlags.All);

            ActivityIndicator loadingIndicator = new ActivityIndicator()
            {
                Color = (Color)Application.Current.Resources["BlueElectriqueEvrenix"],
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // The same flag drives both spinning and visibility, so the indicator takes no space
            // once loading ends.
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            loadingIndicator.SetBinding(IsVisibleProperty, "IsLoading");
            this.content.Children.Add(loadingIndicator);

            // Grouping is enabled, so each item of FournituresDataSource is treated as a group
            // rendered with the header template, and its elements are rendered with the item
            // template.
            CustomCleanListView listView = new CustomCleanListView(ListViewCachingStrategy.RecycleElement)
            {
                Style = (Style)Application.Current.Resources["style_list_container"],
                GroupHeaderTemplate = (DataTemplate)this.Resources["template-header"],
                ItemTemplate = (DataTemplate)this.Resources["template-item"],
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsGroupingEnabled = true,
                BackgroundColor = Color.Transparent
            };
            listView.SetBinding(ListView.ItemsSourceProperty, "FournituresDataSource", BindingMode.OneWay);
            // The list binds to DataSourceEmpty through NegateBooleanConverter and the empty
            // layout binds to it directly, so the list shows while the flag is false and the
            // message shows while it is true.
            listView.SetBinding(IsVisibleProperty, new Binding("DataSourceEmpty", converter: (IValueConverter)Application.Current.Resources["NegateBooleanConverter"]));
            this.content.Children.Add(listView);

            StackLayout emptyLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            emptyLayout.SetBinding(IsVisibleProperty, "DataSourceEmpty");

            Label emptyLabel = new Label
            {
                FontFamily = (string)Application.Current.Resources["SemiBoldFont"],
                FontSize = (double)Application.Current.Resources["TextHeaderSize"],
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 50)
            };
            emptyLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"], source: Trad.aucun_element));
            emptyLayout.Children.Add(emptyLabel);
            this.content.Children.Add(emptyLayout);

            ret.Children.Add(this.content);
            return ret;
        }

        #endregion

        protected override void OnAppearing()
        {
            // Casts the current BindingContext rather than using _presentation, so a context
            // replaced after construction is the one loaded. If the context is null or of another
            // type, no load happens.
            base.OnAppearing();
            (BindingContext as ListeFournitureDashboardViewModel)?.LoadData();
        }

        /// <summary>
        /// Runs base.OnAppearing and LoadData again, letting callers refresh the page without it
        /// actually reappearing.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
