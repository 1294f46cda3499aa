/*
 * Builds in code the row cell of a supply list, which is a white frame around a swipe view.
 * Swiping reveals one reintegration action. The action's command and visibility come from the
 * binding context of the nearest StackLayout above the cell, and its parameter comes from the
 * row's own item. The visible content is a three-column grid: status, description badge, title,
 * designation and location on the left, a thin separator, then type pictogram, labels and quantity
 * badge on the right. Styles, colours, fonts, sizes and converters are looked up by key through
 * GetResource, and images come through GetImage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ListeFournitureTemplates : ResourceDictionary
    {
        /// <summary>
        /// Each call creates a new, independent tree of controls, so no two cells share a view. The
        /// declared return type is object, but the value returned is always a ViewCell.
        /// </summary>
        private object LoadDataTemplate()
        {
            // Le contenu swipable
            var frame = new Frame
            {
                Style = GetResource<Style>("style_list_item_frame"),
                BackgroundColor = Color.White
            };

            // FillAndExpand lets the swipe view take the frame's full height, so the revealed
            // action is as tall as the row.
            var swipeView = new SwipeView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            var reintegrationItem = new SwipeItemView
            {
                Style = GetResource<Style>("style_swipeViewItem_large")
            };
            // Inside the cell, BindingContext is the list item, so the page-level command is
            // reached through the BindingContext of the first StackLayout found above this
            // element.
            reintegrationItem.SetBinding(SwipeItemView.CommandProperty, new Binding(
                "BindingContext.AddNewReintegrationCommand",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(StackLayout))));
            // The command receives the item's Persistent value, not the whole item.
            reintegrationItem.SetBinding(SwipeItemView.CommandParameterProperty, new Binding("Persistent"));
            // The action shows or hides according to the ancestor's IsSortieReintegrable flag, so
            // it follows the same ancestor context as the command.
            reintegrationItem.SetBinding(VisualElement.IsVisibleProperty, new Binding(
                "BindingContext.IsSortieReintegrable",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(StackLayout))));

            var reintegrationImage = new Image
            {
                Source = GetImage("cartAdd.png"),
                Style = GetResource<Style>("style_swipeViewItem_Image")
            };

            var reintegrationLabel = new Label
            {
                Style = GetResource<Style>("style_swipeViewItem_Label")
            };
            // The source is the localised text itself and the path "." binds to that source.
            // Binding it, rather than assigning Text, lets UpperFirstCharConverter reshape the
            // string.
            reintegrationLabel.SetBinding(Label.TextProperty, new Binding(
                ".",
                converter: GetResource<IValueConverter>("UpperFirstCharConverter"),
                source: Cultures.Trad.reintegrer));

            reintegrationItem.Content = new FlexLayout
            {
                Style = GetResource<Style>("style_swipeViewItem_FlexLayout"),
                BackgroundColor = GetResource<Color>("BlueEvrenix"),
                Children =
                {
                    reintegrationImage,
                    reintegrationLabel
                }
            };

            // The only swipe item goes into RightItems, so it is revealed by swiping the row from
            // right to left.
            var swipeItems = new SwipeItems();
            swipeItems.Add(reintegrationItem);
            swipeView.RightItems = swipeItems;

            // Column "*" takes whatever width remains, "2" holds the separator line and "100"
            // holds the type and quantity block. The single Auto row sizes the grid to its tallest
            // column.
            var richGrid = new Grid
            {
                Style = GetResource<Style>("style_list_item_rich_grid"),
                BackgroundColor = GetResource<Color>("White"),
                ColumnDefinitions = new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,2,100") as ColumnDefinitionCollection,
                RowDefinitions = new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto") as RowDefinitionCollection,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Le contenu principal
            var mainStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Margin = new Thickness(0, 0, 10, 0),
                BackgroundColor = Color.Transparent
            };
            // Column 0 is the star column, so this stack shrinks or grows with the screen width
            // while the other two columns keep fixed widths.
            Grid.SetColumn(mainStack, 0);

            // The single row is fixed at 25 and HeightRequest matches it, so status text and
            // description badge share one header line of constant height.
            var headerGrid = new Grid
            {
                ColumnSpacing = 0,
                ColumnDefinitions = new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*, Auto") as ColumnDefinitionCollection,
                RowDefinitions = new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("25") as RowDefinitionCollection,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
            // Both conditions must match at the same time for the setter to apply.
            headerGrid.Triggers.Add(new MultiTrigger(typeof(Grid))
            {
                Conditions =
                {
                    new BindingCondition
                    {
                        // Each condition compares the converter's output for its string with
                        // "False". The grid hides only when StatutLibelle and Description both
                        // match.
                        Binding = new Binding("StatutLibelle", converter: GetResource<IValueConverter>("StringEmptyBooleanConverter")),
                        Value = "False"
                    },
                    new BindingCondition
                    {
                        Binding = new Binding("Description", converter: GetResource<IValueConverter>("StringEmptyBooleanConverter")),
                        Value = "False"
                    }
                },
                Setters =
                {
                    new Setter
                    {
                        // When either condition stops matching, the trigger is undone and
                        // IsVisible returns to its default.
                        Property = VisualElement.IsVisibleProperty,
                        Value = false
                    }
                }
            });

            var statutLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = GetResource<string>("RegularFont"),
                FontSize = GetResource<double>("DefaultTextSize"),
                TextColor = GetResource<Color>("GrayEvrenix")
            };
            // The status takes the star column, so a long status gives way to the description
            // badge in the Auto column.
            Grid.SetRow(statutLabel, 0);
            Grid.SetColumn(statutLabel, 0);
            statutLabel.SetBinding(Label.TextProperty, new Binding("StatutLibelle"));
            headerGrid.Children.Add(statutLabel);

            // This is a rounded grey badge aligned to the right end of the header. The shadow is
            // disabled so it stays flat inside the row.
            var descriptionFrame = new Frame
            {
                Padding = new Thickness(10, 2),
                IsClippedToBounds = false,
                HasShadow = false,
                CornerRadius = 10,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = GetResource<Color>("GrayEvrenix")
            };
            Grid.SetColumn(descriptionFrame, 1);
            Grid.SetRow(descriptionFrame, 0);
            // The badge's own visibility follows Description, so a header with only a status shows
            // no empty grey badge.
            descriptionFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("Description", converter: GetResource<IValueConverter>("StringEmptyBooleanConverter")));

            var descriptionLabel = new Label
            {
                FontFamily = GetResource<string>("RegularFont"),
                FontSize = GetResource<double>("DefaultTextSize"),
                TextColor = Color.White
            };
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
            descriptionFrame.Content = descriptionLabel;
            headerGrid.Children.Add(descriptionFrame);

            mainStack.Children.Add(headerGrid);

            var titleLabel = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = GetResource<double>("MediumTextSize"),
                TextColor = GetResource<Color>("BlueElectriqueEvrenix"),
                FontFamily = GetResource<string>("SemiBoldFont")
            };
            // The title is shown upper-cased through ToUpperConverter while the bound Title value
            // itself is left as is.
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: GetResource<IValueConverter>("ToUpperConverter")));
            mainStack.Children.Add(titleLabel);

            var designationLabel = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = GetResource<double>("DefaultTextSize"),
                TextColor = Color.Black,
                FontFamily = GetResource<string>("RegularFont")
            };
            // The same Designation value drives both the text, with its first character raised by
            // UpperFirstCharConverter, and the label's visibility.
            designationLabel.SetBinding(Label.TextProperty, new Binding("Designation", converter: GetResource<IValueConverter>("UpperFirstCharConverter")));
            designationLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Designation", converter: GetResource<IValueConverter>("StringEmptyBooleanConverter")));
            mainStack.Children.Add(designationLabel);

            var emplacementStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Visibility sits on the whole horizontal stack, so the location icon and its text
            // appear or disappear together.
            emplacementStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("Emplacement", converter: GetResource<IValueConverter>("StringEmptyBooleanConverter")));

            emplacementStack.Children.Add(new Image
            {
                Source = GetImage("localisation_adresse.png"),
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center
            });

            var emplacementLabel = new Label
            {
                FontSize = GetResource<double>("MediumTextSize"),
                TextColor = GetResource<Color>("GrayEvrenix"),
                FontFamily = GetResource<string>("RegularFont")
            };
            emplacementLabel.SetBinding(Label.TextProperty, new Binding("Emplacement", converter: GetResource<IValueConverter>("ToUpperConverter")));
            emplacementStack.Children.Add(emplacementLabel);

            mainStack.Children.Add(emplacementStack);
            richGrid.Children.Add(mainStack);

            // The BoxView fills the 2-wide column for the full row height and draws the vertical
            // divider between the two content areas.
            var separator = new BoxView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = GetResource<Color>("LightGrayEvrenix")
            };
            Grid.SetColumn(separator, 1);
            Grid.SetRow(separator, 0);
            richGrid.Children.Add(separator);

            // A left margin of 10 plus a width request of 90 adds up to the 100 set for column 2.
            var typeStack = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(10, 0, 0, 0),
                WidthRequest = 90,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(typeStack, 2);
            Grid.SetRow(typeStack, 0);

            var pictoImage = new Image
            {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // The pictogram source comes straight from ShapetypePicto with no converter, and it
            // has only a height request of 20.
            pictoImage.SetBinding(Image.SourceProperty, new Binding("ShapetypePicto"));
            typeStack.Children.Add(pictoImage);

            var shapetypeLabel = new Label
            {
                FontFamily = GetResource<string>("RegularFont"),
                FontSize = GetResource<double>("MediumTextSize"),
                TextColor = Color.Black,
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            shapetypeLabel.SetBinding(Label.TextProperty, new Binding("ShapetypeLabel"));
            // Empty-text handling matches the other labels, so a row without a type label keeps
            // the pictogram but collapses the text below it.
            shapetypeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShapetypeLabel", converter: GetResource<IValueConverter>("StringEmptyBooleanConverter")));
            typeStack.Children.Add(shapetypeLabel);

            var quantiteLabel = new Label
            {
                Margin = new Thickness(0, 5, 0, 0),
                FontFamily = GetResource<string>("RegularFont"),
                FontSize = GetResource<double>("DefaultTextSize"),
                TextColor = Color.Gray,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            quantiteLabel.SetBinding(Label.TextProperty, new Binding("QuantiteLabel"));
            // QuantiteLabel sets both the text and the visibility of this caption, in the same way
            // as the type label above.
            quantiteLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("QuantiteLabel", converter: GetResource<IValueConverter>("StringEmptyBooleanConverter")));
            typeStack.Children.Add(quantiteLabel);

            // Unlike the captions, the green quantity badge has no visibility binding, so it
            // appears in every row.
            var quantiteFrame = new Frame
            {
                IsClippedToBounds = false,
                HasShadow = false,
                CornerRadius = 10,
                Padding = new Thickness(10, 2),
                BackgroundColor = GetResource<Color>("GreenEvrenix"),
                HorizontalOptions = LayoutOptions.Center
            };

            var quantiteValueLabel = new Label
            {
                FontSize = GetResource<double>("DefaultTextSize"),
                FontFamily = GetResource<string>("SemiBoldFont"),
                LineBreakMode = LineBreakMode.CharacterWrap,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // CharacterWrap lets a long quantity break across lines inside the fixed-width column
            // instead of being cut off.
            quantiteValueLabel.SetBinding(Label.TextProperty, new Binding("Quantite"));
            quantiteFrame.Content = quantiteValueLabel;
            typeStack.Children.Add(quantiteFrame);

            richGrid.Children.Add(typeStack);

            // The nesting order, frame then swipe view then grid, keeps the swipe gesture inside
            // the styled frame. The frame then becomes the cell's view.
            swipeView.Content = richGrid;
            frame.Content = swipeView;

            return new ViewCell
            {
                View = frame
            };
        }

        /// <summary>
        /// Looks in this dictionary first and otherwise falls back to the application resources. A
        /// key in neither place makes the indexer throw. A value of another type makes the cast
        /// throw.
        /// </summary>
        private T GetResource<T>(string key)
        {
            if (TryGetValue(key, out object value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }

        private static FileImageSource GetImage(string path)
        {
            // The explicit interface cast is what exposes the typed ProvideValue. Null is passed
            // as the service provider, so only Path feeds the extension here.
            return ((IMarkupExtension<FileImageSource>)new Extensions.FileImageExtension { Path = path }).ProvideValue(null);
        }
    }
}
