using System.Collections.Generic;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ListeGeolocalisationTemplates : ResourceDictionary
    {
        private sealed partial class GeopositionnementItemTemplate
        {
            internal object[] parentValues;
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                var frame = new Frame();
                frame.Style = Resource<Style>("style_list_item_frame");
                frame.HorizontalOptions = LayoutOptions.FillAndExpand;

                var swipeView = new SwipeView();

                // Swipe to the right: route to the place
                var itineraryItem = new SwipeItemView();
                itineraryItem.SetBinding(SwipeItemView.CommandProperty,
                    new Binding("BindingContext.ItineraryCommand",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(StackLayout))));
                itineraryItem.SetBinding(SwipeItemView.CommandParameterProperty, new Binding("Persistent"));
                itineraryItem.Style = Resource<Style>("style_swipeViewItem_large");

                var itineraryLayout = new FlexLayout();
                itineraryLayout.Style = Resource<Style>("style_swipeViewItem_FlexLayout");
                itineraryLayout.BackgroundColor = Resource<Color>("BlueEvrenix");

                var itineraryIcon = new Label();
                itineraryIcon.Style = Resource<Style>("fa-map-marker");
                itineraryIcon.TextColor = Color.White;
                itineraryIcon.FontSize = Resource<double>("fa-lg");
                itineraryLayout.Children.Add(itineraryIcon);

                var itineraryLabel = new Label();
                itineraryLabel.SetBinding(Label.TextProperty,
                    new Binding(Binding.SelfPath,
                        converter: Resource<IValueConverter>("UpperFirstCharConverter"),
                        source: Trad.localiser));
                itineraryLabel.Style = Resource<Style>("style_swipeViewItem_Label");
                itineraryLayout.Children.Add(itineraryLabel);

                itineraryItem.Content = itineraryLayout;
                var rightItems = new SwipeItems();
                rightItems.Add(itineraryItem);
                swipeView.RightItems = rightItems;

                // Swipe to the left: delete the place
                var deleteItem = new SwipeItemView();
                deleteItem.SetBinding(SwipeItemView.CommandProperty,
                    new Binding("BindingContext.DeleteGeopositionnementCommand",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(StackLayout))));
                deleteItem.SetBinding(SwipeItemView.CommandParameterProperty, new Binding("Persistent"));
                deleteItem.Style = Resource<Style>("style_swipeViewItem_large");

                var deleteLayout = new FlexLayout();
                deleteLayout.Style = Resource<Style>("style_swipeViewItem_FlexLayout");
                deleteLayout.BackgroundColor = Resource<Color>("Candy2");

                var deleteIcon = new Label();
                deleteIcon.Style = Resource<Style>("fa-trash-o");
                deleteIcon.TextColor = Color.White;
                deleteIcon.FontSize = Resource<double>("fa-lg");
                deleteLayout.Children.Add(deleteIcon);

                deleteItem.Content = deleteLayout;
                var leftItems = new SwipeItems();
                leftItems.Add(deleteItem);
                swipeView.LeftItems = leftItems;

                // Row content
                var grid = new Grid();
                grid.SetValue(Grid.ColumnDefinitionsProperty,
                    new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,35,*,35"));
                grid.Style = Resource<Style>("style_list_item_grid_icon");
                grid.BackgroundColor = Color.White;
                grid.SetValue(Grid.RowDefinitionsProperty,
                    new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto"));

                var subTitleTrigger = new DataTrigger(typeof(Grid))
                {
                    Binding = new Binding("SubTitle", converter: Resource<IValueConverter>("StringEmptyBooleanConverter")),
                    Value = "False"
                };
                subTitleTrigger.Setters.Add(new Setter
                {
                    Property = Grid.RowDefinitionsProperty,
                    Value = new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("50")
                });
                grid.Triggers.Add(subTitleTrigger);

                var minimumHeightBox = new BoxView();
                minimumHeightBox.Style = Resource<Style>("style_boxView_minimumHeight_50");
                minimumHeightBox.HeightRequest = 55d;
                Grid.SetColumn(minimumHeightBox, 0);
                Grid.SetRow(minimumHeightBox, 0);
                grid.Children.Add(minimumHeightBox);

                var itineraryImage = new Image();
                Grid.SetColumn(itineraryImage, 1);
                Grid.SetRow(itineraryImage, 0);
                itineraryImage.WidthRequest = 25d;
                itineraryImage.HeightRequest = 25d;
                itineraryImage.HorizontalOptions = LayoutOptions.Start;
                itineraryImage.VerticalOptions = LayoutOptions.CenterAndExpand;
                itineraryImage.BackgroundColor = Color.Transparent;
                itineraryImage.Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "itinerary_blue.png" }).ProvideValue(null);
                grid.Children.Add(itineraryImage);

                var titleLabel = new Label();
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
                Grid.SetColumn(titleLabel, 2);
                Grid.SetRow(titleLabel, 0);
                titleLabel.TextColor = Color.Black;
                titleLabel.FontSize = Resource<double>("MediumTextSize");
                titleLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                titleLabel.VerticalOptions = LayoutOptions.Center;
                titleLabel.HorizontalTextAlignment = TextAlignment.Start;
                titleLabel.FontFamily = Resource<string>("RegularFont");
                grid.Children.Add(titleLabel);

                var sortKeyFrame = new Frame();
                Grid.SetColumn(sortKeyFrame, 3);
                Grid.SetRow(sortKeyFrame, 0);
                sortKeyFrame.HorizontalOptions = LayoutOptions.Center;
                sortKeyFrame.VerticalOptions = LayoutOptions.Center;
                sortKeyFrame.HeightRequest = 35d;
                sortKeyFrame.CornerRadius = 17.5f;
                sortKeyFrame.WidthRequest = 35d;
                sortKeyFrame.Padding = new Thickness(0d);
                sortKeyFrame.HasShadow = false;
                sortKeyFrame.Margin = new Thickness(0d);
                sortKeyFrame.BackgroundColor = Resource<Color>("Azur1");
                sortKeyFrame.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("SortKey", converter: Resource<IValueConverter>("StringEmptyBooleanConverter")));

                var sortKeyLabel = new Label();
                sortKeyLabel.SetBinding(Label.TextProperty, new Binding("SortKey"));
                sortKeyLabel.BackgroundColor = Color.Transparent;
                sortKeyLabel.TextColor = Resource<Color>("White");
                sortKeyLabel.FontSize = Resource<double>("MediumTextSize");
                sortKeyLabel.FontFamily = Resource<string>("SemiBoldFont");
                sortKeyLabel.VerticalTextAlignment = TextAlignment.Center;
                sortKeyLabel.HorizontalOptions = LayoutOptions.Center;
                sortKeyFrame.Content = sortKeyLabel;
                grid.Children.Add(sortKeyFrame);

                swipeView.Content = grid;
                frame.Content = swipeView;
                cell.View = frame;
                return cell;
            }

            private T Resource<T>(string key)
            {
                foreach (object parent in parentValues)
                {
                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out object dictionaryValue))
                        return (T)dictionaryValue;
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out object elementValue))
                        return (T)elementValue;
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object applicationValue))
                    return (T)applicationValue;
                throw new KeyNotFoundException(key);
            }
        }
    }
}
