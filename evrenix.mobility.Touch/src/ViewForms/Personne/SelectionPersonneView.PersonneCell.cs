/*
 * Builds in code the list cell that shows one person: a frame holding a touchable stack, which
 * holds a three-column grid with a user icon, the bound title and a green check mark. A tap or
 * long press on the stack runs a command taken from the page's BindingContext, with the row's item
 * as the parameter. Styles, colours, fonts and sizes come from FindResource, which looks in the
 * page's resources before the application's.
 */
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.Models;
using evrenix.mobility.Touch.Services;
using evrenix.mobility.Touch.ViewModels.Personne;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfMaps.XForms;
using System.Net.Http.Headers;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Personne
{
    public partial class SelectionPersonneView : ContentPage, IBasePage
    {
        /// <summary>
        /// Page-level keys take precedence over application-level ones, and null comes back when
        /// neither dictionary has the key. Casts to Color or double on the result therefore need
        /// the key to exist.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            // The null-conditional covers the case of no current Application.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private ViewCell CreatePersonneCell()
        {
            var cell = new ViewCell();

            var frame = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)FindResource("style_list_item_frame")
            };

            var stack = new StackLayout();
            // Touch colours are set on the stack, so the whole row area changes colour while
            // pressed.
            stack.SetValue(TouchEffect.NormalBackgroundColorProperty, (Color)FindResource("White"));
            stack.SetValue(TouchEffect.PressedBackgroundColorProperty, (Color)FindResource("TappedBgColorWhiteArea"));
            // Inside a cell the BindingContext is the list item, so the source is set to the page
            // and the path reaches into the page's BindingContext for the command.
            stack.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.SelectPersonneCommand", source: this));
            // The "." path passes the bound list item itself to the command.
            stack.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));
            stack.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("BindingContext.SelectLongPressPersonneCommand", source: this));
            stack.SetBinding(TouchEffect.LongPressCommandParameterProperty, new Binding("."));

            // The fixed 35-unit columns frame the icon on the left and the check on the right, and
            // the star column gives the title all remaining width.
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(35) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(35) }
                },
                Style = (Style)FindResource("style_list_item_grid_icon"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var icon = new Image
            {
                Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "fa_user.png" }).ProvideValue(null),
                WidthRequest = 25d,
                HeightRequest = 25d,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent
            };
            Grid.SetColumn(icon, 0);
            Grid.SetRow(icon, 0);
            grid.Children.Add(icon);

            var title = new Label
            {
                TextColor = Color.Black,
                FontSize = (double)FindResource("MediumTextSize"),
                FontFamily = (string)FindResource("RegularFont"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            title.SetBinding(Label.TextProperty, new Binding("Title"));
            Grid.SetColumn(title, 1);
            Grid.SetRow(title, 0);
            grid.Children.Add(title);

            var check = new Label
            {
                Style = (Style)FindResource("fa-check"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                TextColor = (Color)FindResource("Green"),
                FontSize = (double)FindResource("StrongTextSize")
            };
            // The check mark shows only while the item's Focused value is true.
            check.SetBinding(VisualElement.IsVisibleProperty, new Binding("Focused"));
            Grid.SetColumn(check, 2);
            Grid.SetRow(check, 0);
            grid.Children.Add(check);

            // The nesting is frame, then stack, then grid, and the frame becomes the cell's view.
            stack.Children.Add(grid);
            frame.Content = stack;
            cell.View = frame;
            return cell;
        }
    }
}
