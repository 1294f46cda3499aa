/*
 * Sets up, in code, the row template for the page's list. The constructor builds the XAML part and
 * then calls InitData, which colors a swipe item and gives lstCompteurMesure a DataTemplate. Each
 * time the list needs a row, the template builds a frame holding a swipe view, a tappable layout
 * and a four-column grid. Item values bind to each row's own data, while the tap and swipe
 * commands bind to the page's BindingContext. GetResource finds styles, converters, fonts and
 * colors in the page resources first, then in the application resources. pl_back_Tapped empties
 * the search bar.
 */
using evrenix.mobility.Engine.iQuartzServices;
using evrenix.mobility.Touch.Api.DTO.Models;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.Services;
using evrenix.mobility.Touch.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.CompteurMesure
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeCompteurMesureView : ContentPage, IBasePage
    {
        public ListeCompteurMesureView()
        {
            // InitializeComponent must come first because it creates the named elements, such as
            // lstCompteurMesure and pl_swipeViewItem_CreateCompteurMesure, that InitData uses.
            InitializeComponent();

            // The result is not awaited. InitData's body contains no await, so it runs to
            // completion here, and the template is already set when IsBusy is cleared.
            this.InitData();
            this.IsBusy = false;
        }

        #region Base Properties

        /// <summary>
        /// Only builds the template and sets one color. No data is loaded, so it does not matter
        /// whether the list's ItemsSource is set before or after this call.
        /// </summary>
        public async Task InitData()
        {
            // The color is set in code, because it comes from ParamsAccess and not from a XAML
            // resource.
            pl_swipeViewItem_CreateCompteurMesure.BackgroundColor = ParamsAccess.GetColor(C_Entite.VEHICULE);
            // The factory runs once for each cell the list creates, so every row gets its own
            // control tree and bindings. Each of those controls inherits the row item as its
            // BindingContext.
            lstCompteurMesure.ItemTemplate = new DataTemplate(() =>
            {
                Frame frmContainer = new Frame() { Style = (Style)GetResource("style_list_item_frame") };

                SwipeView maSwipeCompteurMesureContainer = new SwipeView();
                // When IsSwipable is false, the whole swipe view is disabled, and this also blocks
                // the tap on its content.
                maSwipeCompteurMesureContainer.SetBinding(VisualElement.IsEnabledProperty, new Binding { Path = "IsSwipable" });

                #region Content

                CustomTappedStackLayout stlCompteurMesureContainer = new CustomTappedStackLayout { Style = (Style)GetResource("style_list_item_stackLayout") };
                // Source = this makes the command resolve against the page's view model instead of
                // the row item, which is the default binding source inside the template.
                stlCompteurMesureContainer.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding { Source = this, Path = "BindingContext.OpenCompteurCommand" });
                // The path "." passes the row item itself as the command parameter.
                stlCompteurMesureContainer.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding { Path = "." });
                stlCompteurMesureContainer.BackgroundColor = Color.White;

                // Columns are icon 35, info star, separator 1 and date 100, so the info column
                // gets the width left after 136 units plus the 10-unit padding on each side.
                Grid grdCompteurMesure = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = new GridLength(35) },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(1) },
                        new ColumnDefinition { Width = new GridLength(100) }
                    },
                    Style = (Style)GetResource("style_list_item_rich_grid"),
                    Padding = new Thickness(10),
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                // The separator and date column use the same DateMinValueConverter for IsVisible.
                // When its result matches "False", those two are hidden, and this trigger cuts the
                // grid to two columns so the info column takes their width.
                DataTrigger dtGridSansReleve = new DataTrigger(typeof(Grid))
                {
                    Binding = new Binding { Path = "DateHeureReleve", Converter = (IValueConverter)GetResource("DateMinValueConverter") },
                    Value = "False"
                };
                dtGridSansReleve.Setters.Add(new Setter
                {
                    Property = Grid.ColumnDefinitionsProperty,
                    Value = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = new GridLength(35) },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                });
                grdCompteurMesure.Triggers.Add(dtGridSansReleve);

                // The fixed 25x25 size keeps every row's icon the same in the 35-wide first
                // column.
                Image imgIcone = new Image
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 25,
                    HeightRequest = 25
                };
                Grid.SetColumn(imgIcone, 0);
                Grid.SetRow(imgIcone, 0);
                imgIcone.SetBinding(Image.SourceProperty, new Binding { Path = "IconeName" });
                grdCompteurMesure.Children.Add(imgIcone);

                StackLayout stlInfos = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(0, 0, 10, 0),
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(stlInfos, 1);
                Grid.SetRow(stlInfos, 0);

                // The Grid row and column set on the labels below have no layout effect, because
                // their parent is stlInfos, a StackLayout, and not the grid.
                Label lblTitle = new Label { Margin = new Thickness(0) };
                Grid.SetColumn(lblTitle, 1);
                Grid.SetRow(lblTitle, 0);
                lblTitle.SetBinding(Label.TextProperty, new Binding { Path = "Title", Converter = (IValueConverter)GetResource("UpperFirstCharConverter") });
                lblTitle.FontFamily = (string)GetResource("SemiBoldFont");
                lblTitle.FontSize = (double)GetResource("MediumTextSize");
                lblTitle.TextColor = (Color)GetResource("BlueElectriqueEvrenix");
                lblTitle.HorizontalOptions = LayoutOptions.FillAndExpand;

                // This uses the same converter that hides lblValeurReleve. When its result matches
                // "False", the title gets a vertical margin of 15 in place of the missing value
                // line.
                DataTrigger dtTitleSansValeur = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding { Path = "InfosValeurRelevePrecedent", Converter = (IValueConverter)GetResource("StringEmptyBooleanConverter") },
                    Value = "False"
                };
                dtTitleSansValeur.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 15) });
                lblTitle.Triggers.Add(dtTitleSansValeur);
                stlInfos.Children.Add(lblTitle);

                Label lblInfosReleve = new Label { Margin = new Thickness(0, 5, 0, 0) };
                Grid.SetColumn(lblInfosReleve, 1);
                Grid.SetRow(lblInfosReleve, 1);
                Grid.SetColumnSpan(lblInfosReleve, 2);
                lblInfosReleve.SetBinding(Label.TextProperty, new Binding { Path = "InfosRelevePrecedent" });
                lblInfosReleve.FontFamily = (string)GetResource("SemiBoldFont");
                lblInfosReleve.FontSize = (double)GetResource("DefaultTextSize");
                lblInfosReleve.TextColor = Color.Black;
                lblInfosReleve.HorizontalOptions = LayoutOptions.FillAndExpand;
                // The label is shown only when the converter's result for InfosRelevePrecedent is
                // true, so the stack does not reserve space for it otherwise.
                lblInfosReleve.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "InfosRelevePrecedent", Converter = (IValueConverter)GetResource("StringEmptyBooleanConverter") });
                stlInfos.Children.Add(lblInfosReleve);

                Label lblValeurReleve = new Label();
                Grid.SetColumn(lblValeurReleve, 1);
                Grid.SetRow(lblValeurReleve, 2);
                lblValeurReleve.SetBinding(Label.TextProperty, new Binding { Path = "InfosValeurRelevePrecedent" });
                lblValeurReleve.FontFamily = (string)GetResource("RegularFont");
                lblValeurReleve.FontSize = (double)GetResource("DefaultTextSize");
                lblValeurReleve.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "InfosValeurRelevePrecedent", Converter = (IValueConverter)GetResource("StringEmptyBooleanConverter") });
                lblValeurReleve.TextColor = Color.Black;
                stlInfos.Children.Add(lblValeurReleve);

                // The whole client line, with the parc icon and client text, is shown or hidden
                // through a single binding on Client.
                StackLayout stlClient = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetColumn(stlClient, 1);
                Grid.SetRow(stlClient, 2);
                stlClient.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "Client", Converter = (IValueConverter)GetResource("StringEmptyBooleanConverter") });

                Image imgParc = new Image
                {
                    WidthRequest = 20,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                imgParc.SetBinding(Image.SourceProperty, new Binding { Path = "IconeParc" });
                stlClient.Children.Add(imgParc);

                Label lblClient = new Label();
                lblClient.SetBinding(Label.TextProperty, new Binding { Path = "Client" });
                lblClient.FontFamily = (string)GetResource("RegularFont");
                lblClient.FontSize = (double)GetResource("DefaultTextSize");
                lblClient.VerticalTextAlignment = TextAlignment.Center;
                lblClient.TextColor = Color.Black;
                stlClient.Children.Add(lblClient);

                stlInfos.Children.Add(stlClient);
                grdCompteurMesure.Children.Add(stlInfos);

                // The BoxView is one unit wide because it fills the 1-unit third column, drawing a
                // vertical line between the info and the date.
                BoxView bxSeparateur = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(bxSeparateur, 2);
                Grid.SetRow(bxSeparateur, 0);
                bxSeparateur.BackgroundColor = (Color)GetResource("LightGrayEvrenix");
                bxSeparateur.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "DateHeureReleve", Converter = (IValueConverter)GetResource("DateMinValueConverter") });
                grdCompteurMesure.Children.Add(bxSeparateur);

                StackLayout stlDateReleve = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(10, 0, 0, 0),
                    Spacing = 5,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(stlDateReleve, 0);
                Grid.SetColumn(stlDateReleve, 3);
                stlDateReleve.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "DateHeureReleve", Converter = (IValueConverter)GetResource("DateMinValueConverter") });

                Label lblDateReleveTitre = new Label();
                // A binding with a Source and no Path passes the Trad string itself through
                // ToUpperConverter, which uppercases the fixed text.
                lblDateReleveTitre.SetBinding(Label.TextProperty, new Binding { Source = Trad.date_releve, Converter = (IValueConverter)GetResource("ToUpperConverter") });
                lblDateReleveTitre.TextColor = Color.Gray;
                lblDateReleveTitre.FontFamily = (string)GetResource("SemiBoldFont");
                lblDateReleveTitre.FontSize = (double)GetResource("SmallTextSize");
                lblDateReleveTitre.HorizontalTextAlignment = TextAlignment.Center;
                lblDateReleveTitre.HorizontalOptions = LayoutOptions.Center;
                stlDateReleve.Children.Add(lblDateReleveTitre);

                Label lblDateReleve = new Label();
                // The "DATETIME" converter parameter is passed to DateTimeToStringConverter with
                // the bound DateHeureReleve value.
                lblDateReleve.SetBinding(Label.TextProperty, new Binding { Path = "DateHeureReleve", Converter = (IValueConverter)GetResource("DateTimeToStringConverter"), ConverterParameter = "DATETIME" });
                lblDateReleve.TextColor = (Color)GetResource("GrayEvrenix");
                lblDateReleve.FontFamily = (string)GetResource("SemiBoldFont");
                lblDateReleve.FontSize = (double)GetResource("DefaultTextSize");
                lblDateReleve.HorizontalTextAlignment = TextAlignment.Center;
                lblDateReleve.HorizontalOptions = LayoutOptions.Center;
                stlDateReleve.Children.Add(lblDateReleve);

                grdCompteurMesure.Children.Add(stlDateReleve);
                stlCompteurMesureContainer.Children.Add(grdCompteurMesure);
                maSwipeCompteurMesureContainer.Content = stlCompteurMesureContainer;

                #endregion

                #region SwipeItems

                // In Reveal mode the swiped item stays open until it is tapped, instead of running
                // its command as soon as the swipe ends.
                SwipeItems swipeElements = new SwipeItems { Mode = SwipeMode.Reveal };

                SwipeItemView siAddReleveElement = new SwipeItemView();
                // Like the row tap, the command is taken from the page's view model, and the row
                // item is passed as the parameter.
                siAddReleveElement.SetBinding(SwipeItemView.CommandProperty, new Binding { Source = this, Path = "BindingContext.AddNewReadingCommand" });
                siAddReleveElement.SetBinding(SwipeItemView.CommandParameterProperty, new Binding { Path = "." });
                // This repeats the IsSwipable condition on the item itself, in addition to the
                // swipe view's IsEnabled binding.
                siAddReleveElement.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "IsSwipable" });
                siAddReleveElement.Style = (Style)GetResource("style_swipeViewItem_large");

                var flAddReleveItemContainer = new FlexLayout { Style = (Style)GetResource("style_swipeViewItem_FlexLayout"), BackgroundColor = (Color)GetResource("Azur1") };
                // FileImageExtension is called in code to get the same FileImageSource that
                // "plus.png" would give in XAML. ProvideValue is given null because no XAML
                // service provider is available.
                Image imgAddReleveElement = new Image { Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "plus.png" }).ProvideValue(null), Style = (Style)GetResource("style_swipeViewItem_Image_small") };
                flAddReleveItemContainer.Children.Add(imgAddReleveElement);
                Label lblAddReleveElement = new Label();
                lblAddReleveElement.SetBinding(Label.TextProperty, new Binding { Source = Trad.nouveau_releve, Converter = (IValueConverter)GetResource("UpperFirstCharConverter") });
                lblAddReleveElement.Style = (Style)GetResource("style_swipeViewItem_Label");
                flAddReleveItemContainer.Children.Add(lblAddReleveElement);

                siAddReleveElement.Content = flAddReleveItemContainer;
                swipeElements.Add(siAddReleveElement);

                #endregion

                // RightItems means the action is revealed by swiping the row from right to left.
                maSwipeCompteurMesureContainer.RightItems = swipeElements;
                frmContainer.Content = maSwipeCompteurMesureContainer;
                // The list needs a Cell, so the frame is wrapped in a ViewCell.
                return new ViewCell() { View = frmContainer};
            });
        }
    


        #endregion

        /// <summary>
        /// Cherche une ressource dans la page puis dans l'application
        /// </summary>
        private object GetResource(string key)
        {
            // Page resources are checked first, so a page-level key overrides an application-level
            // key with the same name.
            if (this.Resources.TryGetValue(key, out object value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // A missing key returns null. Callers that cast the result to double or Color need the
            // key to exist, because unboxing null to those types throws.
            return null;
        }

        /// <summary>
        /// Méthode pour forcer la recherche
        /// </summary>
        private void pl_back_Tapped(object sender, EventArgs e)
        {
            // Empties the search bar text, which is what the summary above calls forcing the
            // search.
            this.MySearchBar.Text = "";
        }


    }
}
