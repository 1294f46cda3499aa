/*
 * Builds, in code, the visual tree of one list cell for a supplier entry in a purchase-receiving
 * list. Swiping the cell reveals a route action, tapping the main area opens the supplier's
 * orders, and tapping the contact row places a call. All three commands come from the binding
 * context of an outer StackLayout, while the item itself supplies the titles, the distance and the
 * contact text. Every style, colour, font and converter is looked up through FindResource, so a
 * missing key stops the build of the cell with an exception.
 */
namespace evrenix.mobility.Touch.ViewForms.Templates {
    using System.Collections.Generic;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using evrenix.mobility.Touch.Cultures;
    using evrenix.mobility.Touch.CustomControls;
    using evrenix.mobility.Touch.Extensions;

    public partial class ListeReceptionnerAchatTemplates : ResourceDictionary {

        private sealed partial class CommandeAchatTemplate {

            /// <summary>
            /// Creates a new ViewCell on each call, so each list row gets its own controls. It
            /// builds the swipe action, the order area, the separator and the contact area, and
            /// only then nests content in swipeView, swipeView in frame and frame in the cell.
            /// </summary>
            internal object LoadDataTemplate() {
                var cell = new ViewCell();
                // Gives each generated cell its own name scope, so cells built from the same
                // template do not share one.
                Xamarin.Forms.Internals.NameScope.SetNameScope(cell, new Xamarin.Forms.Internals.NameScope());

                var frame = new Frame();
                frame.Style = (Style)FindResource("style_list_item_frame");
                frame.HorizontalOptions = LayoutOptions.FillAndExpand;

                var swipeView = new SwipeView();

                // Swipe action: route to the supplier
                var itineraryItem = new SwipeItemView();
                // FindAncestor with level 2 skips the first StackLayout found above the element
                // and takes the second. The command therefore comes from that ancestor's
                // BindingContext, not from the row's item.
                itineraryItem.SetBinding(SwipeItemView.CommandProperty, new Binding(
                    "BindingContext.ItineraryCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(StackLayout), 2)));
                // The "." path passes the whole row item to the command, so the handler knows
                // which supplier to route to.
                itineraryItem.SetBinding(SwipeItemView.CommandParameterProperty, new Binding("."));
                itineraryItem.Style = (Style)FindResource("style_swipeViewItem_large");

                var itineraryLayout = new FlexLayout();
                itineraryLayout.Style = (Style)FindResource("style_swipeViewItem_FlexLayout");
                itineraryLayout.BackgroundColor = (Color)FindResource("BlueEvrenix");

                var itineraryImage = new Image();
                itineraryImage.Source = ImageFile("itinerary_blanc");
                itineraryImage.Style = (Style)FindResource("style_swipeViewItem_Image");
                itineraryLayout.Children.Add(itineraryImage);

                var itineraryLabel = new Label();
                // The source is the localised string itself rather than the row item, and the "."
                // path binds to that string. UpperFirstCharConverter then formats it for display.
                itineraryLabel.SetBinding(Label.TextProperty, new Binding(
                    ".",
                    converter: (IValueConverter)FindResource("UpperFirstCharConverter"),
                    source: Trad.localiser));
                itineraryLabel.Style = (Style)FindResource("style_swipeViewItem_Label");
                itineraryLayout.Children.Add(itineraryLabel);

                itineraryItem.Content = itineraryLayout;

                var rightItems = new SwipeItems();
                rightItems.Add(itineraryItem);
                // In a SwipeView, RightItems are shown when the user swipes the row from right to
                // left.
                swipeView.RightItems = rightItems;

                var content = new StackLayout();
                content.HorizontalOptions = LayoutOptions.FillAndExpand;
                content.Orientation = StackOrientation.Vertical;
                content.Spacing = 0;

                // Main area: opens the supplier's orders
                var orderLayout = new CustomTappedStackLayout();
                // This uses the same level-2 ancestor lookup as the swipe item. Here the first
                // StackLayout above orderLayout is content, which is inside this cell, so the
                // command comes from a StackLayout outside it.
                orderLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding(
                    "BindingContext.OpenListOrderCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(StackLayout), 2)));
                orderLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("."));
                orderLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                orderLayout.Spacing = 0;
                orderLayout.Margin = new Thickness(0);
                orderLayout.BackgroundColor = (Color)FindResource("White");
                orderLayout.TappedBackgroundColor = (Color)FindResource("TappedBgColorWhiteArea");

                var orderGrid = new Grid();
                // The first column takes whatever width is left and the second is fixed at 100.
                // For example, a grid 360 wide with padding 10 on each side has 340 inside, which
                // leaves 240 for the title column.
                orderGrid.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,100");
                // Both rows size to their content, so the title and the subtitle stack with no
                // extra gap because RowSpacing is 0.
                orderGrid.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto");
                orderGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                orderGrid.RowSpacing = 0;
                orderGrid.Padding = new Thickness(10);

                var titleLabel = new Label();
                Grid.SetColumn(titleLabel, 0);
                Grid.SetRow(titleLabel, 0);
                titleLabel.SetBinding(Label.TextProperty, new Binding(
                    "Title",
                    converter: (IValueConverter)FindResource("UpperFirstCharConverter")));
                titleLabel.FontFamily = (string)FindResource("SemiBoldFont");
                titleLabel.FontSize = (double)FindResource("MediumTextSize");
                titleLabel.TextColor = Color.Black;
                titleLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                titleLabel.HorizontalTextAlignment = TextAlignment.Start;
                orderGrid.Children.Add(titleLabel);

                var subTitleLabel = new Label();
                Grid.SetColumn(subTitleLabel, 0);
                Grid.SetRow(subTitleLabel, 1);
                subTitleLabel.SetBinding(Label.TextProperty, new Binding(
                    "SubTitle",
                    converter: (IValueConverter)FindResource("UpperFirstCharConverter")));
                subTitleLabel.FontFamily = (string)FindResource("RegularFont");
                subTitleLabel.FontSize = (double)FindResource("DefaultTextSize");
                subTitleLabel.TextColor = (Color)FindResource("GrayEvrenix");
                subTitleLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                subTitleLabel.HorizontalTextAlignment = TextAlignment.Start;
                orderGrid.Children.Add(subTitleLabel);

                var distanceLayout = new StackLayout();
                Grid.SetColumn(distanceLayout, 1);
                Grid.SetRow(distanceLayout, 0);
                // The distance block sits in the fixed right column and spans both rows. With
                // vertical centring, it lines up with the middle of the title-and-subtitle pair.
                Grid.SetRowSpan(distanceLayout, 2);
                distanceLayout.VerticalOptions = LayoutOptions.Center;
                distanceLayout.HorizontalOptions = LayoutOptions.End;
                // NegateBooleanConverter inverts the flag, so the distance block is hidden while
                // IsDistanceUnknown is true.
                distanceLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding(
                    "IsDistanceUnknown",
                    converter: (IValueConverter)FindResource("NegateBooleanConverter")));

                var distanceImage = new Image();
                Grid.SetColumn(distanceImage, 0);
                Grid.SetRow(distanceImage, 0);
                distanceImage.Source = ImageFile("distance.png");
                distanceImage.WidthRequest = 50;
                distanceImage.HeightRequest = 50;
                distanceImage.Aspect = Aspect.AspectFit;
                distanceImage.HorizontalOptions = LayoutOptions.Center;
                distanceImage.VerticalOptions = LayoutOptions.Center;
                distanceLayout.Children.Add(distanceImage);

                var distanceLabel = new Label();
                distanceLabel.SetBinding(Label.TextProperty, new Binding(
                    "DistanceFromUser",
                    stringFormat: "{0:0.00} km"));
                distanceLabel.TextColor = (Color)FindResource("BlueElectriqueEvrenix");
                distanceLabel.HorizontalTextAlignment = TextAlignment.End;
                distanceLabel.FontSize = (double)FindResource("MediumTextSize");
                distanceLabel.FontFamily = (string)FindResource("RegularFont");
                distanceLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(
                    "IsDistanceUnknown",
                    converter: (IValueConverter)FindResource("NegateBooleanConverter")));
                distanceLayout.Children.Add(distanceLabel);

                orderGrid.Children.Add(distanceLayout);
                orderLayout.Children.Add(orderGrid);
                content.Children.Add(orderLayout);

                var separateurBoxView = new BoxView();
                separateurBoxView.HorizontalOptions = LayoutOptions.FillAndExpand;
                separateurBoxView.BackgroundColor = (Color)FindResource("LightGrayEvrenix");
                separateurBoxView.HeightRequest = 1;
                // This uses the same path and converter as the contact area's IsVisible binding.
                // As a result, the separator line and the contact row always show or hide
                // together.
                separateurBoxView.SetBinding(VisualElement.IsVisibleProperty, new Binding(
                    "Description",
                    converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
                content.Children.Add(separateurBoxView);

                // Contact area: calls the supplier
                var callFournisseurLayout = new CustomTappedStackLayout();
                callFournisseurLayout.Orientation = StackOrientation.Horizontal;
                callFournisseurLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding(
                    "Description",
                    converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
                // This is the same ancestor lookup as the other commands, so all three actions are
                // handled by one outer binding context.
                callFournisseurLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding(
                    "BindingContext.CallFournisseurCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(StackLayout), 2)));
                // Unlike the other two commands, the parameter is the Description string rather
                // than the whole item, so the call handler receives only that text.
                callFournisseurLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("Description"));
                callFournisseurLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                callFournisseurLayout.BackgroundColor = (Color)FindResource("White");
                callFournisseurLayout.TappedBackgroundColor = (Color)FindResource("TappedBgColorWhiteArea");
                callFournisseurLayout.Padding = new Thickness(10);

                var contactLabel = new Label();
                Grid.SetColumn(contactLabel, 1);
                Grid.SetRow(contactLabel, 1);
                contactLabel.SetBinding(Label.TextProperty, new Binding("Description"));
                contactLabel.TextColor = (Color)FindResource("BlueElectriqueEvrenix");
                contactLabel.FontSize = (double)FindResource("MediumTextSize");
                contactLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                contactLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                contactLabel.HorizontalTextAlignment = TextAlignment.Start;
                contactLabel.FontFamily = (string)FindResource("SemiBoldFont");

                // The label's text is made of three spans: the localised "contacter" word with its
                // first letter upper-cased, a literal space, and the row's Description.
                var formattedStringSF = new FormattedString();

                var contactSpan = new Span();
                // As in the swipe label, the binding source is the localised string and not the
                // row item. The converter alone shapes the displayed word.
                contactSpan.SetBinding(Span.TextProperty, new Binding(
                    ".",
                    converter: (IValueConverter)FindResource("UpperFirstCharConverter"),
                    source: Trad.contacter));
                formattedStringSF.Spans.Add(contactSpan);

                var spaceSpan = new Span();
                spaceSpan.Text = " ";
                formattedStringSF.Spans.Add(spaceSpan);

                var descriptionSpan = new Span();
                descriptionSpan.SetBinding(Span.TextProperty, new Binding("Description"));
                formattedStringSF.Spans.Add(descriptionSpan);

                contactLabel.FormattedText = formattedStringSF;
                callFournisseurLayout.Children.Add(contactLabel);

                var contactImage = new Image();
                Grid.SetColumn(contactImage, 0);
                Grid.SetRow(contactImage, 1);
                contactImage.Source = ImageFile("contact_tel.png");
                contactImage.WidthRequest = 30;
                contactImage.HeightRequest = 30;
                contactImage.Aspect = Aspect.AspectFit;
                contactImage.HorizontalOptions = LayoutOptions.Center;
                contactImage.VerticalOptions = LayoutOptions.Center;
                // The image is added after the label, so in this horizontal row the phone icon
                // appears to the right of the text.
                callFournisseurLayout.Children.Add(contactImage);

                content.Children.Add(callFournisseurLayout);

                // The nesting order is content in swipeView, swipeView in frame, and frame as the
                // cell's View. The swipe actions therefore move inside the frame's styled border.
                swipeView.Content = content;
                frame.Content = swipeView;
                cell.View = frame;
                return cell;
            }

            /// <summary>
            /// Builds a FileImageSource by running the FileImageExtension markup extension
            /// directly. No service provider is passed, so the path is used as given.
            /// </summary>
            private static FileImageSource ImageFile(string path) {
                var extension = new FileImageExtension { Path = path };
                return ((IMarkupExtension<FileImageSource>)extension).ProvideValue(null);
            }

            /// <summary>
            /// Walks parentValues in order and returns the first match from either a
            /// ResourceDictionary or a VisualElement's Resources. Earlier entries therefore
            /// override later ones that share a key.
            /// </summary>
            private object FindResource(string key) {
                foreach (var parent in parentValues) {
                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var dictionaryValue))
                        return dictionaryValue;
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var elementValue))
                        return elementValue;
                }
                // Application-level resources are consulted only after every entry in parentValues
                // has missed. If Application.Current is null, this step is skipped and the lookup
                // goes straight to the exception.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                    return applicationValue;
                // An unknown key throws instead of returning null. A key that resolves to a value
                // of the wrong type fails later, at the caller's cast.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
