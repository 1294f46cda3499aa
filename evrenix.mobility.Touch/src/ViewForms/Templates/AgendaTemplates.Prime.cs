/*
 * Builds in code the list row used for a prime item of the agenda. The row is a ViewCell holding a
 * Frame, then a tappable stack layout, then a one-row, four-column grid with a spacer, an icon,
 * the title and subtitle text, and a state column. LoadDataTemplate creates the whole visual tree
 * and binds it against whatever binding context the cell receives. Every style, converter, font,
 * size and colour comes from FindResource, which searches parentValues and then the application
 * resources, so parentValues must be set before LoadDataTemplate runs. Images are built from file
 * names through the FileImageExtension markup extension.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class AgendaTemplates : ResourceDictionary
    {
        private sealed partial class PrimeCellTemplate
        {
            /// <summary>
            /// Ordered list of resource holders searched by FindResource, first match wins. An
            /// entry that is a ResourceDictionary is used directly, a VisualElement contributes its
            /// Resources, and any other entry is skipped. A null array makes FindResource throw
            /// inside its foreach.
            /// </summary>
            internal object[] parentValues;
            internal object LoadDataTemplate()
            {
                ViewCell viewCell = new ViewCell();
                // Each created cell gets its own fresh NameScope rather than sharing one with
                // other rows.
                NameScope.SetNameScope(viewCell, new NameScope());

                Frame frame = new Frame();
                frame.HorizontalOptions = LayoutOptions.FillAndExpand;
                frame.Style = (Style)FindResource("style_list_item_frame");

                CustomTappedStackLayout tappedLayout = new CustomTappedStackLayout();
                tappedLayout.Style = (Style)FindResource("style_list_item_stackLayout");
                tappedLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                // These four bindings resolve against the cell's binding context, so that object
                // must expose OpenPrimeCommand, DeletePrimeCommand and Model. The tap command and
                // the press command both receive the same Model as their parameter.
                tappedLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("OpenPrimeCommand"));
                tappedLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("Model"));
                tappedLayout.SetBinding(CustomTappedStackLayout.PressCommandProperty, new Binding("DeletePrimeCommand"));
                tappedLayout.SetBinding(CustomTappedStackLayout.PressCommandParameterProperty, new Binding("Model"));

                Grid grid = new Grid();
                // Column 0 has zero width, so the BoxView placed in it takes no horizontal space.
                // Because the only row is Auto height, the BoxView's style can still raise the
                // row's height. Columns 1 and 3 are fixed at 35 and 85, and the text column takes
                // the rest.
                grid.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(0) },
                    new ColumnDefinition { Width = new GridLength(35) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(85) }
                };
                grid.Style = (Style)FindResource("style_list_item_grid_icon");
                grid.RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto }
                };
                grid.HorizontalOptions = LayoutOptions.FillAndExpand;

                BoxView boxView = new BoxView();
                boxView.Style = (Style)FindResource("style_boxView_minimumHeight_50");
                Grid.SetColumn(boxView, 0);
                Grid.SetRow(boxView, 0);
                grid.Children.Add(boxView);

                Image interventionImage = new Image();
                interventionImage.Source = ImageFile("intervention_spanner.png");
                Grid.SetColumn(interventionImage, 1);
                Grid.SetRow(interventionImage, 0);
                // Uses the same binding and converter as the subtitle label's visibility, so the
                // spanner icon and the subtitle appear and disappear together.
                interventionImage.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Model.SubTitle", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
                interventionImage.WidthRequest = 25d;
                interventionImage.HeightRequest = 25d;
                interventionImage.HorizontalOptions = LayoutOptions.Start;
                interventionImage.VerticalOptions = LayoutOptions.CenterAndExpand;
                interventionImage.BackgroundColor = Color.Transparent;
                grid.Children.Add(interventionImage);

                StackLayout textLayout = new StackLayout();
                Grid.SetRow(textLayout, 0);
                Grid.SetColumn(textLayout, 2);
                textLayout.Orientation = StackOrientation.Vertical;
                textLayout.Spacing = 0d;
                textLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                textLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                textLayout.BackgroundColor = Color.Transparent;

                Label titleLabel = new Label();
                titleLabel.SetBinding(Label.TextProperty,
                    new Binding("Model.Libelle", converter: (IValueConverter)FindResource("UpperFirstCharConverter")));
                titleLabel.FontFamily = (string)FindResource("RegularFont");
                titleLabel.FontSize = (double)FindResource("MediumTextSize");
                titleLabel.TextColor = Color.Black;
                titleLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                titleLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                titleLabel.VerticalTextAlignment = TextAlignment.Center;
                textLayout.Children.Add(titleLabel);

                Label subTitleLabel = new Label();
                // Binds the text and the visibility of the same label to Model.SubTitle, through
                // two different converters.
                subTitleLabel.SetBinding(Label.TextProperty,
                    new Binding("Model.SubTitle", converter: (IValueConverter)FindResource("UpperFirstCharConverter")));
                subTitleLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Model.SubTitle", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
                subTitleLabel.FontFamily = (string)FindResource("RegularFont");
                subTitleLabel.FontSize = (double)FindResource("MediumTextSize");
                subTitleLabel.TextColor = (Color)FindResource("BlueElectriqueEvrenix");
                subTitleLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                subTitleLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                subTitleLabel.VerticalTextAlignment = TextAlignment.Center;
                textLayout.Children.Add(subTitleLabel);

                grid.Children.Add(textLayout);

                StackLayout stateLayout = new StackLayout();
                Grid.SetRow(stateLayout, 0);
                Grid.SetColumn(stateLayout, 3);
                stateLayout.Orientation = StackOrientation.Vertical;
                stateLayout.Spacing = 0d;
                stateLayout.VerticalOptions = LayoutOptions.Center;
                stateLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;
                stateLayout.BackgroundColor = Color.Transparent;

                Image timeImage = new Image();
                timeImage.Source = ImageFile("temps.png");
                timeImage.WidthRequest = 20d;
                timeImage.HorizontalOptions = LayoutOptions.CenterAndExpand;
                timeImage.VerticalOptions = LayoutOptions.CenterAndExpand;
                // Hides the clock image when Model.State matches "8". The prime image below is
                // hidden on "7". So with State "8" only the prime image shows, with "7" only the
                // clock shows, and with any other value both are visible.
                DataTrigger timeTrigger = new DataTrigger(typeof(Image));
                timeTrigger.Binding = new Binding("Model.State");
                timeTrigger.Value = "8";
                timeTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                timeImage.Triggers.Add(timeTrigger);
                stateLayout.Children.Add(timeImage);

                Image primeImage = new Image();
                primeImage.Source = ImageFile("primes.png");
                primeImage.WidthRequest = 20d;
                primeImage.HorizontalOptions = LayoutOptions.CenterAndExpand;
                primeImage.VerticalOptions = LayoutOptions.CenterAndExpand;
                DataTrigger primeTrigger = new DataTrigger(typeof(Image));
                primeTrigger.Binding = new Binding("Model.State");
                primeTrigger.Value = "7";
                primeTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                primeImage.Triggers.Add(primeTrigger);
                stateLayout.Children.Add(primeImage);

                Label scheduleLabel = new Label();
                // Shows Model.Horaire beneath the two state images, centred in the fixed 85-wide
                // column.
                scheduleLabel.SetBinding(Label.TextProperty,
                    new Binding("Model.Horaire", converter: (IValueConverter)FindResource("UpperFirstCharConverter")));
                scheduleLabel.FontFamily = (string)FindResource("RegularFont");
                scheduleLabel.FontSize = (double)FindResource("DefaultTextSize");
                scheduleLabel.TextColor = Color.Black;
                scheduleLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                scheduleLabel.HorizontalTextAlignment = TextAlignment.Center;
                stateLayout.Children.Add(scheduleLabel);

                grid.Children.Add(stateLayout);
                tappedLayout.Children.Add(grid);
                frame.Content = tappedLayout;
                viewCell.View = frame;
                // Returned as object. The caller is expected to use the result as the cell for one
                // list item.
                return viewCell;
            }

            /// <summary>
            /// Looks up a key in the same spirit as a StaticResource lookup. Each parent is tried
            /// in array order, then Application.Current.Resources, and only if all of these miss is
            /// KeyNotFoundException thrown. Callers cast the result directly, so the stored value
            /// must already have the cast type. For example, (double)FindResource("MediumTextSize")
            /// needs a boxed double and fails on a string.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (object parent in parentValues)
                {
                    // If the parent is not a ResourceDictionary, it falls back to a
                    // VisualElement's Resources. For any other type the expression is null and the
                    // parent is skipped.
                    ResourceDictionary resources = parent as ResourceDictionary ?? (parent as VisualElement)?.Resources;
                    if (resources != null && resources.TryGetValue(key, out object value))
                        return value;
                }
                // Application.Current is checked for null so that a missing application leads to
                // the KeyNotFoundException below rather than a null dereference.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object applicationValue))
                    return applicationValue;
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }

            private static FileImageSource ImageFile(string path)
            {
                // Calling through the generic IMarkupExtension interface returns a FileImageSource
                // with no cast. Only Path is set, and no service provider is passed to
                // ProvideValue.
                IMarkupExtension<FileImageSource> extension = new FileImageExtension { Path = path };
                return extension.ProvideValue(null);
            }
        }
    }
}
