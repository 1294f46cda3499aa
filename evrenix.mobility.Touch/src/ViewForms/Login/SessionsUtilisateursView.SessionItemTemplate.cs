/*
 * Builds one row of the sessions list as a ViewCell: a styled frame holding a tappable horizontal
 * layout with a user icon next to two stacked, single-line labels bound to the item's Libelle and
 * Url. Tap and press are bound to commands on the page's binding context, and each command
 * receives the row's item. Styles, fonts, sizes, colours and the converter are resolved by
 * FindResource, and the page is resolved by FindByName. Both helpers walk parentValues, so it must
 * be set before LoadDataTemplate is called; if it is null, either helper throws
 * NullReferenceException.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Engine;
using Plugin.NFC;
using System.IO;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Forms.Internals;

namespace evrenix.mobility.Touch.ViewForms.Login
{
    public partial class SessionsUtilisateursView : ContentPage, IBasePage
    {
        private sealed partial class SessionItemTemplate
        {
            /// <summary>
            /// Searched front to back by both lookup helpers, so an earlier entry shadows a later
            /// one holding the same key or name.
            /// </summary>
            internal object[] parentValues;
            internal object LoadDataTemplate()
            {
                ViewCell viewCell = new ViewCell();
                // Gives each cell its own name scope, separate from the page's scope that
                // FindByName searches.
                NameScope.SetNameScope(viewCell, new NameScope());

                Frame frame = new Frame();
                frame.Style = (Style)FindResource("style_list_item_frame");

                CustomControls.CustomTappedStackLayout customTappedStackLayout = new CustomControls.CustomTappedStackLayout();
                customTappedStackLayout.Orientation = StackOrientation.Horizontal;
                customTappedStackLayout.Style = (Style)FindResource("style_list_item_stackLayout");
                customTappedStackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                object page = FindByName("page");
                // Using the page as the source makes the path resolve on the page's view model
                // rather than on the row item; the "." parameter then passes the row item itself
                // to the command.
                customTappedStackLayout.SetBinding(CustomControls.CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.SessionOpenCommand", source: page));
                customTappedStackLayout.SetBinding(CustomControls.CustomTappedStackLayout.CommandParameterProperty, new Binding("."));
                object pressPage = FindByName("page");
                // Press goes through the same page-sourced pattern as tap, so a long press and a
                // tap can run different commands on the same item.
                customTappedStackLayout.SetBinding(CustomControls.CustomTappedStackLayout.PressCommandProperty, new Binding("BindingContext.SessionPressCommand", source: pressPage));
                customTappedStackLayout.SetBinding(CustomControls.CustomTappedStackLayout.PressCommandParameterProperty, new Binding("."));

                Grid grid = new Grid();
                grid.Style = (Style)FindResource("style_list_item_grid_icon");
                // The fixed 35-unit first column holds the 25-unit icon; the star column gives all
                // remaining width to the text.
                grid.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(35) },
                    new ColumnDefinition { Width = GridLength.Star }
                };

                Image image = new Image();
                image.Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "fa_user.png" }).ProvideValue(null);
                Grid.SetColumn(image, 0);
                Grid.SetRow(image, 0);
                image.WidthRequest = 25.0;
                image.HeightRequest = 25.0;
                image.VerticalOptions = LayoutOptions.Center;
                image.HorizontalOptions = LayoutOptions.Start;
                grid.Children.Add(image);

                StackLayout stackLayout = new StackLayout();
                Grid.SetColumn(stackLayout, 1);
                Grid.SetRow(stackLayout, 0);
                stackLayout.Orientation = StackOrientation.Vertical;
                stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                stackLayout.VerticalOptions = LayoutOptions.CenterAndExpand;

                Label label = new Label();
                // The converter upper-cases Libelle on display only, so the item's own value is
                // unchanged.
                label.SetBinding(Label.TextProperty, new Binding("Libelle", converter: (IValueConverter)FindResource("ToUpperConverter")));
                label.FontFamily = (string)FindResource("RegularFont");
                label.FontSize = (double)FindResource("MediumTextSize");
                label.TextColor = Color.Black;
                // One line with tail truncation cuts long names and URLs with an ellipsis, so
                // every row keeps the same height.
                label.MaxLines = 1;
                label.LineBreakMode = LineBreakMode.TailTruncation;
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                stackLayout.Children.Add(label);

                Label label2 = new Label();
                label2.SetBinding(Label.TextProperty, new Binding("Url"));
                label2.FontFamily = (string)FindResource("RegularFont");
                label2.FontSize = (double)FindResource("DefaultTextSize");
                label2.TextColor = (Color)FindResource("GrisMoyen6");
                label2.MaxLines = 1;
                label2.LineBreakMode = LineBreakMode.TailTruncation;
                label2.HorizontalOptions = LayoutOptions.FillAndExpand;
                stackLayout.Children.Add(label2);

                grid.Children.Add(stackLayout);
                customTappedStackLayout.Children.Add(grid);
                frame.Content = customTappedStackLayout;
                viewCell.View = frame;
                return viewCell;
            }

            private object FindResource(string key)
            {
                foreach (object parent in parentValues)
                {
                    // A visual parent's own resources are checked before an Application entry, and
                    // the first parent holding the key wins.
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out object value))
                        return value;
                    if (parent is Application application && application.Resources.TryGetValue(key, out object applicationValue))
                        return applicationValue;
                }
                // Falls back to the running application's resources when no parent in parentValues
                // has the key.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object currentValue))
                    return currentValue;
                // A missing key fails while the cell is being built; a found value of the wrong
                // type fails in the cast at the call site.
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }

            private object FindByName(string name)
            {
                foreach (object parent in parentValues)
                {
                    // Parents with no name scope are skipped, and a scope that lacks the name
                    // returns null, so the search moves on to the next parent.
                    if (parent is BindableObject bindable && NameScope.GetNameScope(bindable) is INameScope scope)
                    {
                        object found = scope.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                // Throws when no parent scope knows the name, so the row's command bindings can
                // never end up without a source.
                throw new KeyNotFoundException("Can not find the object referenced by " + name);
            }
        }
    }
}
