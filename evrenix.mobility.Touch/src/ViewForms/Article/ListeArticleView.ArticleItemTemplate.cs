/*
 * Builds, in code, the row template for the page's article list. Each cell is a frame around a
 * tappable stack layout holding a three-column grid with the article's image, label, designation,
 * manufacturer reference and an Id badge. Fonts, sizes, colours, styles and the converter come
 * from FindArticleResource, which checks the page's resources before the application's. Tapping a
 * row runs the page's OpenArticleCommand with that row's item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SignaturePad.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.PancakeView;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using evrenix.mobility.Touch.CustomControls;

namespace evrenix.mobility.Touch.ViewForms.Article
{
    public partial class ListeArticleView : ContentPage, IBasePage
    {
        /// <summary>
        /// Page resources win over application resources when both define the key. When neither
        /// defines it, or there is no current application, the method returns null.
        /// </summary>
        private object FindArticleResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            value = null;
            // The out variable is reset first, so a failed lookup here leaves it null rather than
            // carrying over a value from the page lookup.
            Application.Current?.Resources.TryGetValue(key, out value);
            return value;
        }

        private DataTemplate CreateArticleItemTemplate()
        {
            // The factory runs once for each cell the list creates, so the controls and resource
            // lookups are new for every row.
            return new DataTemplate(() =>
            {
                var image = new Image
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 25,
                    HeightRequest = 25
                };
                // The image spans all three rows of the 35-unit first column, so it stays beside
                // the text however many text rows show.
                image.SetBinding(Image.SourceProperty, "ImageUrl");
                Grid.SetColumn(image, 0);
                Grid.SetRow(image, 0);
                Grid.SetRowSpan(image, 3);

                var libelleLabel = new Label
                {
                    FontFamily = (string)FindArticleResource("SemiBoldFont"),
                    FontSize = (double)FindArticleResource("MediumTextSize"),
                    TextColor = (Color)FindArticleResource("BlueElectriqueEvrenix"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                libelleLabel.SetBinding(Label.TextProperty, "Libelle");
                Grid.SetColumn(libelleLabel, 1);
                Grid.SetRow(libelleLabel, 0);

                var designationLabel = new Label
                {
                    FontFamily = (string)FindArticleResource("SemiBoldFont"),
                    FontSize = (double)FindArticleResource("MediumTextSize"),
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                designationLabel.SetBinding(Label.TextProperty, "DesignationFormatted");
                // Whether the label shows follows the converter's result on the same
                // DesignationFormatted value it displays. The label spans columns 1 and 2, so it
                // can also use the width below the Id badge.
                designationLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("DesignationFormatted", converter: (IValueConverter)FindArticleResource("StringEmptyBooleanConverter")));
                Grid.SetColumn(designationLabel, 1);
                Grid.SetRow(designationLabel, 1);
                Grid.SetColumnSpan(designationLabel, 2);

                var refFabricantLabel = new Label
                {
                    FontFamily = (string)FindArticleResource("RegularFont"),
                    FontSize = (double)FindArticleResource("DefaultTextSize"),
                    TextColor = Color.Black
                };
                refFabricantLabel.SetBinding(Label.TextProperty, "RefFabricant");
                // The same converter drives visibility for the manufacturer reference, which keeps
                // to column 1 in the third row.
                refFabricantLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("RefFabricant", converter: (IValueConverter)FindArticleResource("StringEmptyBooleanConverter")));
                Grid.SetColumn(refFabricantLabel, 1);
                Grid.SetRow(refFabricantLabel, 2);

                var idLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = (double)FindArticleResource("DefaultTextSize"),
                    FontFamily = (string)FindArticleResource("SemiBoldFont"),
                    TextColor = Color.White
                };
                idLabel.SetBinding(Label.TextProperty, "Id");

                // The Id badge is a rounded, shadowless frame in the 100-unit last column of the
                // first row, next to the label.
                var idFrame = new Frame
                {
                    Padding = new Thickness(2),
                    Margin = new Thickness(5, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    IsClippedToBounds = false,
                    HasShadow = false,
                    CornerRadius = 10f,
                    BackgroundColor = (Color)FindArticleResource("GrayEvrenix"),
                    Content = idLabel
                };
                Grid.SetColumn(idFrame, 2);
                Grid.SetRow(idFrame, 0);

                // All three rows are Auto-sized and RowSpacing is 0, so each row's height depends
                // only on its content.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(35) },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(100) }
                    },
                    Style = (Style)FindArticleResource("style_list_item_rich_grid"),
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                grid.Children.Add(image);
                grid.Children.Add(libelleLabel);
                grid.Children.Add(designationLabel);
                grid.Children.Add(refFabricantLabel);
                grid.Children.Add(idFrame);

                var tappedLayout = new CustomTappedStackLayout
                {
                    Style = (Style)FindArticleResource("style_list_item_stackLayout")
                };
                // Inside the template the BindingContext is the article item, so the command is
                // found through the page itself (source: this) on the page's BindingContext.
                tappedLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.OpenArticleCommand", source: this));
                // The "." path passes the bound article item as the command parameter.
                tappedLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, ".");
                tappedLayout.Children.Add(grid);

                var itemFrame = new Frame
                {
                    Style = (Style)FindArticleResource("style_list_item_frame"),
                    Content = tappedLayout
                };

                // The returned ViewCell holds the whole item layout, whose frame style comes from
                // style_list_item_frame.
                return new ViewCell { View = itemFrame };
            });
        }
    }
}
