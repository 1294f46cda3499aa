/*
 * Builds the list-item template for `FicheParcView`: a grid with a title and a description stacked
 * on the left and an image on the right, all bound to the item's `Title`, `Description` and
 * `SubTitle`. Styling comes from `GetStaticResource`, which looks in the page's resources before
 * the application's. Every read of the template property creates a fresh `DataTemplate`.
 */
using evrenix.mobility.Touch.CustomControls;
using Plugin.NFC;
using Xamarin.Forms;
using AsyncAwaitBestPractices.MVVM;
using System.Runtime.CompilerServices;
using evrenix.mobility.Touch.ViewForms.Parc.FormParc;
using Xamarin.Forms.PancakeView;
using AsyncAwaitBestPractices;
using Newtonsoft.Json;
using evrenix.mobility.Touch.Extensions;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    public partial class FicheParcView : CustomTabbedPage, IBasePage
    {
        /// <summary>
        /// Expression-bodied, so each read returns a new template; its factory runs once per
        /// realized item, giving every item its own controls and bindings.
        /// </summary>
        private DataTemplate TitleDescriptionItemTemplate => new DataTemplate(() =>
        {
            // The fixed 40-unit column is taken first and the star column gets the rest; for
            // example, a 360-wide item minus 20 of padding leaves 300 for the text, since column
            // spacing is zero.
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

            // Fetched once per item and shared by the four bindings below.
            var stringEmptyConverter = GetStaticResource<IValueConverter>("StringEmptyBooleanConverter");

            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = GetStaticResource<Color>("Candy2"),
                FontSize = GetStaticResource<double>("MediumTextSize"),
                FontFamily = GetStaticResource<string>("SemiBoldFont")
            };
            titleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Title", converter: stringEmptyConverter));
            titleLabel.SetBinding(VisualElement.IsEnabledProperty, new Binding("Title", converter: stringEmptyConverter));
            // Only the displayed text goes through `ToUpperConverter`; the bound `Title` is left
            // unchanged.
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: GetStaticResource<IValueConverter>("ToUpperConverter")));
            textStack.Children.Add(titleLabel);

            var descriptionLabel = new Label
            {
                TextColor = Color.Black,
                FontSize = GetStaticResource<double>("DefaultTextSize"),
                FontFamily = GetStaticResource<string>("RegularFont")
            };
            descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Description", converter: stringEmptyConverter));
            descriptionLabel.SetBinding(VisualElement.IsEnabledProperty, new Binding("Description", converter: stringEmptyConverter));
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
            // The image source comes from `SubTitle`, not from an image-named property.
            image.SetBinding(Image.SourceProperty, new Binding("SubTitle"));
            grid.Children.Add(image);

            return grid;
        });

        private T GetStaticResource<T>(string key)
        {
            // The page's own dictionary is checked first, so its keys override application-level
            // ones.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            // Throws if the key is missing here too. The cast also throws when the stored type
            // differs, such as an `int` unboxed as `double`.
            return (T)Application.Current.Resources[key];
        }
    }
}
