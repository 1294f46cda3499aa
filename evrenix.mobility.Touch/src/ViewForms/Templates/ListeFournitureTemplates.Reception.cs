/*
 * Builds, in code, the list cell for one line: a ViewCell holding a styled frame, a SwipeView with
 * one action on each side, and a three-column grid showing the line's status, title, location,
 * designation, shape and quantity. LoadDataTemplate creates a fresh control tree on each call. The
 * labels bind to the row item's properties. The two swipe actions bind to commands on the
 * BindingContext of an enclosing StackLayout. Every style, color, font, size and converter comes
 * through FindResource, which reads parentValues, so that field must be filled before the first
 * cell is built.
 */
namespace evrenix.mobility.Touch.ViewForms.Templates
{
    using System.Collections.Generic;
    using evrenix.mobility.Touch.Cultures;
    using evrenix.mobility.Touch.Extensions;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;

    public partial class ListeFournitureTemplates : ResourceDictionary
    {
        private sealed partial class LigneCommandeAchatTemplate
        {
            /// <summary>
            /// Resource holders searched by FindResource, in array order, and the first one holding
            /// a key wins. It must be non-null before LoadDataTemplate runs, because iterating a
            /// null array throws NullReferenceException. Each lookup scans it again, so a holder
            /// changed later affects only cells built afterwards.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Returns a new ViewCell on every call, with no controls shared between rows, so each
            /// row carries its own bindings. A missing resource key makes the whole call throw
            /// KeyNotFoundException, and a resource of the wrong type throws InvalidCastException
            /// at its cast.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                // Gives this cell its own name scope, so names registered in one row's tree cannot
                // clash with another row's.
                NameScope.SetNameScope(cell, new NameScope());

                var frame = new Frame();
                frame.Style = (Style)FindResource("style_list_item_frame");
                frame.BackgroundColor = (Color)FindResource("White");
                // Opacity follows the row item's Ghost value and applies to the frame, so it fades
                // the row content and both swipe sides together.
                frame.SetBinding(VisualElement.OpacityProperty, new Binding("Ghost"));

                var swipeView = new SwipeView();
                swipeView.BackgroundColor = (Color)FindResource("White");

                // Right swipe: receive the supply line
                var receptionItem = new SwipeItemView();
                // FindAncestor walks up from the swipe item to the first StackLayout above it and
                // uses that layout's BindingContext. This reaches the list-level object rather
                // than the row item. The StackLayouts inside this template sit under the row grid,
                // not above the swipe items, so they are not matched.
                receptionItem.SetBinding(SwipeItemView.CommandProperty,
                    new Binding("BindingContext.AddNewReceptionCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(StackLayout))));
                // The command receives the row item's Persistent value, not the row item itself.
                receptionItem.SetBinding(SwipeItemView.CommandParameterProperty, new Binding("Persistent"));
                receptionItem.Style = (Style)FindResource("style_swipeViewItem_large");
                // Both swipe actions share this visibility condition, so when
                // IsCommandeReceptionnable is false on the ancestor context, neither side offers
                // an action.
                receptionItem.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("BindingContext.IsCommandeReceptionnable", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(StackLayout))));

                var receptionLayout = new FlexLayout();
                receptionLayout.Style = (Style)FindResource("style_swipeViewItem_FlexLayout");
                receptionLayout.BackgroundColor = (Color)FindResource("BlueEvrenix");

                var receptionImage = new Image();
                // Runs the markup extension by hand to get a FileImageSource for a fixed file;
                // ProvideValue gets null because there is no XAML service provider here.
                receptionImage.SetValue(Image.SourceProperty,
                    ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "cartAdd.png" }).ProvideValue(null));
                receptionImage.Style = (Style)FindResource("style_swipeViewItem_Image");
                receptionLayout.Children.Add(receptionImage);

                var receptionLabel = new Label();
                // Path "." binds to the source object itself, so the label shows Trad.receptionner
                // passed through UpperFirstCharConverter.
                receptionLabel.SetBinding(Label.TextProperty,
                    new Binding(".", converter: (IValueConverter)FindResource("UpperFirstCharConverter"), source: Trad.receptionner));
                receptionLabel.Style = (Style)FindResource("style_swipeViewItem_Label");
                receptionLayout.Children.Add(receptionLabel);

                receptionItem.Content = receptionLayout;
                var rightItems = new SwipeItems();
                rightItems.Add(receptionItem);
                swipeView.RightItems = rightItems;

                // Left swipe: open the supply menu
                var menuItem = new SwipeItemView();
                menuItem.SetBinding(SwipeItemView.CommandProperty,
                    new Binding("BindingContext.OpenFournitureMenuCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(StackLayout))));
                // Same parameter as the reception action, so both commands identify the row
                // through Persistent.
                menuItem.SetBinding(SwipeItemView.CommandParameterProperty, new Binding("Persistent"));
                menuItem.Style = (Style)FindResource("style_swipeViewItem_large");
                menuItem.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("BindingContext.IsCommandeReceptionnable", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(StackLayout))));

                var menuLayout = new FlexLayout();
                menuLayout.Style = (Style)FindResource("style_swipeViewItem_FlexLayout");
                menuLayout.BackgroundColor = (Color)FindResource("Candy2");

                var menuLabel = new Label();
                menuLabel.Text = "Menu";
                menuLabel.Style = (Style)FindResource("style_swipeViewItem_Label");
                menuLayout.Children.Add(menuLabel);

                menuItem.Content = menuLayout;
                var leftItems = new SwipeItems();
                leftItems.Add(menuItem);
                swipeView.LeftItems = leftItems;

                // Row content
                var rowGrid = new Grid();
                rowGrid.Style = (Style)FindResource("style_list_item_rich_grid");
                // Three columns: the star column takes whatever width is left after the fixed 2
                // and 100. In a grid 360 units wide with no column spacing, the text column gets
                // 360 - 2 - 100 = 258. Any spacing from the grid style is also taken out of the
                // star column.
                rowGrid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,2,100"));
                rowGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto"));
                rowGrid.BackgroundColor = Color.White;

                var infoLayout = new StackLayout();
                Grid.SetColumn(infoLayout, 0);
                infoLayout.Orientation = StackOrientation.Vertical;
                infoLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                infoLayout.BackgroundColor = Color.Transparent;
                infoLayout.Spacing = 0;
                // The right margin of 10 keeps the text clear of the 2-unit separator in column 1.
                infoLayout.Margin = new Thickness(0, 0, 10, 0);

                var statusGrid = new Grid();
                statusGrid.ColumnSpacing = 0;
                statusGrid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*, Auto"));
                statusGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("25"));
                // The fixed height matches the single 25-unit row, so the strip keeps the same
                // height whether it shows the status label, the description badge, or both.
                statusGrid.HeightRequest = 25;
                statusGrid.BackgroundColor = Color.Transparent;

                // Hides the status strip only when both conditions hold at once:
                // StringEmptyBooleanConverter must yield a result matching "False" for
                // StatutLibelle and for Description. If either condition stops holding, the setter
                // is withdrawn and the grid returns to its normal visibility.
                var hideWhenEmpty = new MultiTrigger(typeof(Grid));
                hideWhenEmpty.Conditions.Add(new BindingCondition
                {
                    Binding = new Binding("StatutLibelle", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")),
                    Value = "False"
                });
                hideWhenEmpty.Conditions.Add(new BindingCondition
                {
                    Binding = new Binding("Description", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")),
                    Value = "False"
                });
                hideWhenEmpty.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                statusGrid.Triggers.Add(hideWhenEmpty);

                var statusLabel = new Label();
                Grid.SetRow(statusLabel, 0);
                Grid.SetColumn(statusLabel, 0);
                statusLabel.SetBinding(Label.TextProperty, new Binding("StatutLibelle"));
                statusLabel.FontFamily = (string)FindResource("RegularFont");
                statusLabel.FontSize = (double)FindResource("DefaultTextSize");
                statusLabel.VerticalTextAlignment = TextAlignment.Center;
                statusLabel.HorizontalOptions = LayoutOptions.Start;
                statusLabel.TextColor = (Color)FindResource("GrayEvrenix");
                statusGrid.Children.Add(statusLabel);

                var descriptionFrame = new Frame();
                Grid.SetRow(descriptionFrame, 0);
                Grid.SetColumn(descriptionFrame, 1);
                descriptionFrame.Padding = new Thickness(10, 2);
                descriptionFrame.IsClippedToBounds = false;
                descriptionFrame.HasShadow = false;
                descriptionFrame.CornerRadius = 10f;
                descriptionFrame.VerticalOptions = LayoutOptions.Center;
                descriptionFrame.HorizontalOptions = LayoutOptions.End;
                descriptionFrame.BackgroundColor = (Color)FindResource("GrayEvrenix");
                // Driven by the same converter used in the trigger, so the badge and the strip's
                // trigger react to Description in the same way.
                descriptionFrame.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Description", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));

                var descriptionLabel = new Label();
                descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
                descriptionLabel.FontFamily = (string)FindResource("RegularFont");
                descriptionLabel.FontSize = (double)FindResource("DefaultTextSize");
                descriptionLabel.TextColor = Color.White;
                descriptionFrame.Content = descriptionLabel;
                statusGrid.Children.Add(descriptionFrame);

                // infoLayout stacks its children in the order they are added: status strip, then
                // title, location and designation.
                infoLayout.Children.Add(statusGrid);

                var titleLabel = new Label();
                Grid.SetColumn(titleLabel, 0);
                Grid.SetRow(titleLabel, 1);
                titleLabel.SetBinding(Label.TextProperty,
                    new Binding("Title", converter: (IValueConverter)FindResource("ToUpperConverter")));
                titleLabel.FontSize = (double)FindResource("MediumTextSize");
                titleLabel.TextColor = (Color)FindResource("BlueElectriqueEvrenix");
                titleLabel.FontFamily = (string)FindResource("SemiBoldFont");
                infoLayout.Children.Add(titleLabel);

                var locationLabel = new Label();
                Grid.SetColumn(locationLabel, 0);
                Grid.SetRow(locationLabel, 2);
                locationLabel.SetBinding(Label.TextProperty,
                    new Binding("Emplacement", converter: (IValueConverter)FindResource("ToUpperConverter")));
                locationLabel.FontSize = (double)FindResource("MediumTextSize");
                locationLabel.TextColor = (Color)FindResource("BlueElectriqueEvrenix");
                locationLabel.FontFamily = (string)FindResource("SemiBoldFont");
                // Location and designation hide through StringEmptyBooleanConverter, and the
                // StackLayout closes the gap a hidden label leaves. The title has no such binding
                // and keeps its place.
                locationLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Emplacement", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
                infoLayout.Children.Add(locationLabel);

                var designationLabel = new Label();
                Grid.SetColumn(designationLabel, 0);
                Grid.SetRow(designationLabel, 3);
                designationLabel.SetBinding(Label.TextProperty,
                    new Binding("Designation", converter: (IValueConverter)FindResource("ToUpperConverter")));
                designationLabel.FontSize = (double)FindResource("MediumTextSize");
                designationLabel.TextColor = (Color)FindResource("BlueElectriqueEvrenix");
                designationLabel.FontFamily = (string)FindResource("SemiBoldFont");
                designationLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Designation", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
                infoLayout.Children.Add(designationLabel);

                rowGrid.Children.Add(infoLayout);

                // Fills the whole 2-unit column 1 as a vertical divider between the text column
                // and the shape column.
                var separator = new BoxView();
                Grid.SetColumn(separator, 1);
                Grid.SetRow(separator, 0);
                separator.VerticalOptions = LayoutOptions.FillAndExpand;
                separator.HorizontalOptions = LayoutOptions.FillAndExpand;
                separator.BackgroundColor = (Color)FindResource("LightGrayEvrenix");
                rowGrid.Children.Add(separator);

                var shapeLayout = new StackLayout();
                Grid.SetColumn(shapeLayout, 2);
                Grid.SetRow(shapeLayout, 0);
                shapeLayout.Spacing = 0;
                shapeLayout.Margin = new Thickness(10, 0, 0, 0);
                // A width of 90 plus the left margin of 10 equals the 100-unit width of column 2.
                shapeLayout.WidthRequest = 90;
                shapeLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;

                var shapeImage = new Image();
                // ShapetypePicto is bound to the image source with no converter, and the picture
                // is sized at 25 by 25.
                shapeImage.SetBinding(Image.SourceProperty, new Binding("ShapetypePicto"));
                shapeImage.WidthRequest = 25;
                shapeImage.HeightRequest = 25;
                shapeImage.HorizontalOptions = LayoutOptions.CenterAndExpand;
                shapeLayout.Children.Add(shapeImage);

                var shapeLabel = new Label();
                shapeLabel.SetBinding(Label.TextProperty, new Binding("ShapetypeLabel"));
                shapeLabel.FontFamily = (string)FindResource("RegularFont");
                shapeLabel.FontSize = (double)FindResource("MediumTextSize");
                shapeLabel.TextColor = Color.Black;
                shapeLabel.Margin = new Thickness(0, 5, 0, 0);
                shapeLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                shapeLayout.Children.Add(shapeLabel);

                var quantityCaption = new Label();
                quantityCaption.SetBinding(Label.TextProperty, new Binding("QuantiteLabel"));
                quantityCaption.FontFamily = (string)FindResource("RegularFont");
                quantityCaption.FontSize = (double)FindResource("DefaultTextSize");
                quantityCaption.Margin = new Thickness(0, 5, 0, 0);
                quantityCaption.TextColor = Color.Gray;
                quantityCaption.HorizontalTextAlignment = TextAlignment.Center;
                quantityCaption.HorizontalOptions = LayoutOptions.CenterAndExpand;
                shapeLayout.Children.Add(quantityCaption);

                var quantityFrame = new Frame();
                quantityFrame.IsClippedToBounds = false;
                quantityFrame.HasShadow = false;
                quantityFrame.CornerRadius = 10f;
                quantityFrame.Padding = new Thickness(10, 2);
                quantityFrame.BackgroundColor = (Color)FindResource("GreenEvrenix");
                quantityFrame.HorizontalOptions = LayoutOptions.Center;

                var quantityLabel = new Label();
                quantityLabel.SetBinding(Label.TextProperty, new Binding("Quantite"));
                quantityLabel.FontSize = (double)FindResource("DefaultTextSize");
                quantityLabel.FontFamily = (string)FindResource("SemiBoldFont");
                // CharacterWrap lets a long quantity break across lines inside the badge rather
                // than stretching past the 90-unit column.
                quantityLabel.LineBreakMode = LineBreakMode.CharacterWrap;
                quantityLabel.TextColor = Color.White;
                quantityLabel.HorizontalTextAlignment = TextAlignment.Center;
                quantityLabel.HorizontalOptions = LayoutOptions.Center;
                quantityFrame.Content = quantityLabel;
                shapeLayout.Children.Add(quantityFrame);

                rowGrid.Children.Add(shapeLayout);

                // The tree is attached from the inside out: grid into the SwipeView, SwipeView
                // into the frame, frame into the cell. As a result, the frame's style and opacity
                // wrap everything.
                swipeView.Content = rowGrid;
                frame.Content = swipeView;
                cell.View = frame;
                return cell;
            }

            /// <summary>
            /// Resolves a resource the way a XAML StaticResource lookup would. Each entry of
            /// parentValues is checked in order: a VisualElement through its own Resources, skipped
            /// when null, and a ResourceDictionary directly. The application's resources are
            /// checked last. For example, if parentValues holds a page whose Resources lack
            /// "White", followed by a dictionary containing it, the dictionary's value is returned.
            /// It throws only when nothing matches.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (object parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object elementValue))
                        return elementValue;
                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out object dictionaryValue))
                        return dictionaryValue;
                }
                // The application fallback is skipped when there is no current Application, which
                // leads straight to the exception.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object applicationValue))
                    return applicationValue;
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
