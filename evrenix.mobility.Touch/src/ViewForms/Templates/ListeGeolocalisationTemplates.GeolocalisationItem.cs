/*
 * Builds, in code, the list cell for one geolocation entry. A white frame wraps a swipe view whose
 * right-side item runs an itinerary command. The visible row is a grid with a fixed icon, the
 * bound title and a round badge for the sort key. Styles, colours, sizes and converters come from
 * the application's resources through FindResource. The row's binding context must expose Title,
 * SubTitle, SortKey and Persistent, and an ancestor StackLayout's binding context must expose
 * ItineraryCommand.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates {
    public partial class ListeGeolocalisationTemplates : ResourceDictionary {
        private sealed partial class GeolocalisationItemTemplate {
            /// <summary>
            /// Each call creates a new, independent view tree and returns it as a ViewCell typed as
            /// object.
            /// </summary>
            internal object LoadDataTemplate () {
                var cell = new ViewCell ();

                var frame = new Frame {
                    Style = FindResource<Style> ("style_list_item_frame"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var swipeView = new SwipeView ();

                var itineraryItem = new SwipeItemView ();
                // The command is resolved from the nearest StackLayout ancestor's binding context,
                // not from the row's own data, so one command serves every row.
                itineraryItem.SetBinding (SwipeItemView.CommandProperty, new Binding ("BindingContext.ItineraryCommand", source: new RelativeBindingSource (RelativeBindingSourceMode.FindAncestor, typeof (StackLayout))));
                // The row's Persistent value is passed to the command, which tells it which entry
                // was swiped.
                itineraryItem.SetBinding (SwipeItemView.CommandParameterProperty, new Binding ("Persistent"));
                itineraryItem.Style = FindResource<Style> ("style_swipeViewItem_large");

                var itineraryLayout = new FlexLayout {
                    Style = FindResource<Style> ("style_swipeViewItem_FlexLayout"),
                    BackgroundColor = FindResource<Color> ("BlueEvrenix")
                };

                var markerLabel = new Label {
                    Style = FindResource<Style> ("fa-map-marker"),
                    TextColor = Color.White,
                    FontSize = FindResource<double> ("fa-lg")
                };
                itineraryLayout.Children.Add (markerLabel);

                var itineraryLabel = new Label ();
                // The source is Trad.localiser rather than the row, and the path "." hands that
                // whole object to UpperFirstCharConverter to produce the label text.
                itineraryLabel.SetBinding (Label.TextProperty, new Binding (".", converter: FindResource<IValueConverter> ("UpperFirstCharConverter"), source: Trad.localiser));
                itineraryLabel.Style = FindResource<Style> ("style_swipeViewItem_Label");
                itineraryLayout.Children.Add (itineraryLabel);

                itineraryItem.Content = itineraryLayout;

                var rightItems = new SwipeItems { itineraryItem };
                swipeView.RightItems = rightItems;

                // The columns are 35 for the icon, the remaining width for the title and 35 for
                // the badge, over one auto-height row.
                var grid = new Grid {
                    ColumnDefinitions = {
                        new ColumnDefinition { Width = 35 },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 35 }
                    },
                    Style = FindResource<Style> ("style_list_item_grid_icon"),
                    BackgroundColor = Color.White,
                    RowDefinitions = {
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                // When StringEmptyBooleanConverter turns SubTitle into a value equal to "False",
                // the trigger swaps the auto row for a single fixed row of height 50; otherwise
                // the auto row stays.
                var subTitleTrigger = new DataTrigger (typeof (Grid)) {
                    Binding = new Binding ("SubTitle", converter: FindResource<IValueConverter> ("StringEmptyBooleanConverter")),
                    Value = "False"
                };
                subTitleTrigger.Setters.Add (new Setter {
                    Property = Grid.RowDefinitionsProperty,
                    Value = new RowDefinitionCollection { new RowDefinition { Height = 50 } }
                });
                grid.Triggers.Add (subTitleTrigger);

                var itineraryImage = new Image {
                    WidthRequest = 25,
                    HeightRequest = 25,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = Color.Transparent,
                    Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "itinerary_blue.png" }).ProvideValue (null)
                };
                Grid.SetColumn (itineraryImage, 0);
                Grid.SetRow (itineraryImage, 0);
                grid.Children.Add (itineraryImage);

                var titleLabel = new Label {
                    TextColor = Color.Black,
                    FontSize = FindResource<double> ("MediumTextSize"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontFamily = FindResource<string> ("RegularFont")
                };
                titleLabel.SetBinding (Label.TextProperty, new Binding ("Title"));
                Grid.SetColumn (titleLabel, 1);
                Grid.SetRow (titleLabel, 0);
                grid.Children.Add (titleLabel);

                var sortKeyFrame = new Frame {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 35,
                    CornerRadius = 17.5f,
                    WidthRequest = 35,
                    Padding = new Thickness (0),
                    HasShadow = false,
                    Margin = new Thickness (0),
                    BackgroundColor = FindResource<Color> ("Azur1")
                };
                // The badge is shown or hidden from SortKey through the same empty-string
                // converter used by the row trigger.
                sortKeyFrame.SetBinding (VisualElement.IsVisibleProperty, new Binding ("SortKey", converter: FindResource<IValueConverter> ("StringEmptyBooleanConverter")));
                Grid.SetColumn (sortKeyFrame, 2);
                Grid.SetRow (sortKeyFrame, 0);

                var sortKeyLabel = new Label {
                    BackgroundColor = Color.Transparent,
                    TextColor = FindResource<Color> ("White"),
                    FontSize = FindResource<double> ("MediumTextSize"),
                    FontFamily = FindResource<string> ("SemiBoldFont"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                sortKeyLabel.SetBinding (Label.TextProperty, new Binding ("SortKey"));

                sortKeyFrame.Content = sortKeyLabel;
                // The label is set as the frame's content before the frame is added, so the badge
                // enters the grid complete in column 2.
                grid.Children.Add (sortKeyFrame);

                // The nesting runs cell, then frame, then swipe view, then grid, so the swipe
                // actions slide over the grid inside the framed border.
                swipeView.Content = grid;
                frame.Content = swipeView;
                cell.View = frame;
                return cell;
            }

            /// <summary>
            /// Looks only in Application.Current.Resources and never throws. If there is no current
            /// application, the key is missing or the value is not a T, it returns default(T): null
            /// for a Style or converter and 0 for a double, so a missing "MediumTextSize" yields a
            /// font size of 0.
            /// </summary>
            private static T FindResource<T> (string key) {
                if (Application.Current != null && Application.Current.Resources.TryGetValue (key, out object value) && value is T typed)
                    return typed;
                return default (T);
            }
        }
    }
}
