/*
 * Builds in code the list cell for one Devis item. The cell is a ViewCell holding a frame, and
 * inside it a swipe view whose left item runs the page's remove command, around a tappable layout
 * that runs the open command and holds a two-column grid of bound labels and badges. Styles,
 * colours, sizes and converters come from FindResource, which searches the VisualElement entries
 * of parentValues and then the application resources. The "page" element used as the command
 * binding source comes from FindReference, which searches the name scopes of the same objects.
 * parentValues must be assigned before LoadDataTemplate runs, because both helpers enumerate it
 * with LINQ, and a null array makes that throw.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

using evrenix.mobility.Touch.CustomControls;

namespace evrenix.mobility.Touch.ViewForms.Devis
{
    public partial class ListeDevisView : ContentPage, IBasePage
    {
        private sealed partial class DevisCellTemplate
        {
            /// <summary>
            /// Both helpers search these objects in array order and return the first match, so an
            /// earlier entry shadows later ones that hold the same resource key or name.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Load and assign the generated DataTemplate
            /// for inflation of controls.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Each call builds a new control tree, so no control is shared between cells. The
                // final nesting is ViewCell, Frame, SwipeView, CustomTappedStackLayout, Grid.
                var viewCell = new ViewCell();

                var cellFrame = new Frame
                {
                    Style = (Style)FindResource("style_list_item_frame"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var swipeView = new SwipeView();

                var swipeItems = new SwipeItems { Mode = SwipeMode.Reveal };

                var removeItem = new SwipeItemView();
                // The command comes from the element named "page" rather than from the row,
                // because inside the cell BindingContext is the list item itself. The item's
                // Persistent value is what the command receives.
                removeItem.SetBinding(SwipeItemView.CommandProperty, new Binding("BindingContext.RemoveDevisCommand", source: FindReference("page")));
                removeItem.SetBinding(SwipeItemView.CommandParameterProperty, new Binding("Persistent"));
                removeItem.Style = (Style)FindResource("style_swipeViewItem_large");

                var removeLayout = new FlexLayout
                {
                    Style = (Style)FindResource("style_swipeViewItem_FlexLayout"),
                    BackgroundColor = (Color)FindResource("Candy2")
                };
                // While ReadOnly matches "True", the setter replaces the Candy2 background with
                // LightGray. When it stops matching, the Candy2 colour set above applies again.
                // Only the look changes; the command bindings stay in place.
                var removeLayoutTrigger = new DataTrigger(typeof(FlexLayout))
                {
                    Binding = new Binding("ReadOnly"),
                    Value = "True"
                };
                removeLayoutTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.LightGray });
                removeLayout.Triggers.Add(removeLayoutTrigger);

                var removeIcon = new Label
                {
                    Style = (Style)FindResource("fa-trash-o"),
                    TextColor = Color.White,
                    FontSize = (double)FindResource("fa-lg")
                };
                // Under the same ReadOnly condition, this trigger dims the trash icon to half
                // opacity, so the icon fades together with its greyed background.
                var removeIconTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("ReadOnly"),
                    Value = "True"
                };
                removeIconTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
                removeIcon.Triggers.Add(removeIconTrigger);

                removeLayout.Children.Add(removeIcon);
                removeItem.Content = removeLayout;
                swipeItems.Add(removeItem);
                // SwipeMode.Reveal keeps the remove item exposed after the swipe, so the user must
                // tap it to run the command.
                swipeView.LeftItems = swipeItems;

                var tappedLayout = new CustomTappedStackLayout
                {
                    Style = (Style)FindResource("style_list_item_stackLayout"),
                    BackgroundColor = (Color)FindResource("White"),
                    TappedBackgroundColor = (Color)FindResource("TappedBgColorWhiteArea")
                };
                // A tap on the row passes the same Persistent value as the remove item, but to
                // OpenDevisCommand. Both commands therefore identify the item the same way.
                tappedLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.OpenDevisCommand", source: FindReference("page")));
                tappedLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("Persistent"));

                // Column 0 takes the remaining width for text, and column 1 is fixed at 110 units
                // for the code and status badges. The three Auto rows size to their content, and
                // RowSpacing 0 removes the gaps between them.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(110) }
                    },
                    Style = (Style)FindResource("style_list_item_rich_grid"),
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                var clientLabel = new Label
                {
                    FontFamily = (string)FindResource("SemiBoldFont"),
                    FontSize = (double)FindResource("MediumTextSize"),
                    TextColor = (Color)FindResource("BlueElectriqueEvrenix"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(clientLabel, 0);
                Grid.SetRow(clientLabel, 0);
                clientLabel.SetBinding(Label.TextProperty, new Binding("Client"));
                grid.Children.Add(clientLabel);

                var libelleLabel = new Label
                {
                    FontFamily = (string)FindResource("RegularFont"),
                    FontSize = (double)FindResource("DefaultTextSize"),
                    TextColor = Color.Black
                };
                Grid.SetColumn(libelleLabel, 0);
                Grid.SetRow(libelleLabel, 1);
                libelleLabel.SetBinding(Label.TextProperty, new Binding("Libelle"));
                // The label's visibility is driven by its own text through
                // StringEmptyBooleanConverter, so its row can collapse when Libelle has no text.
                libelleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Libelle", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
                grid.Children.Add(libelleLabel);

                var montantLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                Grid.SetColumn(montantLayout, 0);
                Grid.SetRow(montantLayout, 2);
                // The amount row spans both columns because nothing else sits in row 2. Its
                // visibility follows Montant alone, so a currency without an amount is hidden with
                // it.
                Grid.SetColumnSpan(montantLayout, 2);
                montantLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("Montant", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));

                var montantLabel = new Label
                {
                    FontFamily = (string)FindResource("SemiBoldFont"),
                    FontSize = (double)FindResource("MediumTextSize"),
                    TextColor = Color.Black
                };
                montantLabel.SetBinding(Label.TextProperty, new Binding("Montant"));
                montantLayout.Children.Add(montantLabel);

                // The 2-unit left margin is the only gap between amount and currency, since the
                // parent StackLayout has Spacing 0.
                var deviseLabel = new Label
                {
                    Margin = new Thickness(2, 0, 0, 0),
                    FontFamily = (string)FindResource("SemiBoldFont"),
                    FontSize = (double)FindResource("MediumTextSize"),
                    TextColor = Color.Black
                };
                deviseLabel.SetBinding(Label.TextProperty, new Binding("Devise"));
                montantLayout.Children.Add(deviseLabel);

                grid.Children.Add(montantLayout);

                // Grid cell (0, 1) holds the code badge. Its bottom margin of 10 separates it from
                // the status badge below in row 1.
                var codeFrame = new Frame
                {
                    Padding = new Thickness(2),
                    Margin = new Thickness(5, 0, 0, 10),
                    VerticalOptions = LayoutOptions.Center,
                    IsClippedToBounds = false,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    CornerRadius = 10f,
                    BackgroundColor = (Color)FindResource("GrayEvrenix")
                };
                Grid.SetColumn(codeFrame, 1);
                Grid.SetRow(codeFrame, 0);

                var codeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FontSize = (double)FindResource("DefaultTextSize"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White
                };
                codeLabel.SetBinding(Label.TextProperty, new Binding("Code"));
                codeFrame.Content = codeLabel;
                grid.Children.Add(codeFrame);

                var statutFrame = new Frame
                {
                    Padding = new Thickness(2),
                    Margin = new Thickness(5, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    IsClippedToBounds = true,
                    HasShadow = false,
                    CornerRadius = 10f,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(statutFrame, 1);
                Grid.SetRow(statutFrame, 1);
                // Both the background here and the text colour below are bound to item properties,
                // so each status supplies its own badge colours.
                statutFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("CouleurStatut"));

                var statutLabel = new Label
                {
                    FontSize = (double)FindResource("DefaultTextSize"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                statutLabel.SetBinding(Label.TextProperty, new Binding("Statut"));
                statutLabel.SetBinding(Label.TextColorProperty, new Binding("ForeColor"));
                statutFrame.Content = statutLabel;
                grid.Children.Add(statutFrame);

                // Assembly runs from the inside out. The filled grid goes into the tappable
                // layout, that layout into the swipe view, the swipe view into the frame, and the
                // frame becomes the cell's View.
                tappedLayout.Children.Add(grid);
                swipeView.Content = tappedLayout;
                cellFrame.Content = swipeView;
                viewCell.View = cellFrame;
                return viewCell;
            }

            /// <summary>
            /// Only VisualElement entries are checked, each through its own Resources, and the
            /// first hit wins. Application.Current resources are the fallback, and null is returned
            /// when the key is found nowhere. Callers cast the result directly: a missing Style or
            /// converter becomes null, but unboxing null into Color or double throws, so those keys
            /// must exist.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues.OfType<VisualElement>())
                {
                    if (parent.Resources != null && parent.Resources.TryGetValue(key, out var value))
                        return value;
                }

                var appResources = Application.Current?.Resources;
                if (appResources != null && appResources.TryGetValue(key, out var appValue))
                    return appValue;

                return null;
            }

            /// <summary>
            /// Each BindableObject entry is asked through its NameScope for the name. Entries
            /// without a name scope yield null and are passed over, and the first element found is
            /// returned. If none has the name, the result is null.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var parent in parentValues.OfType<BindableObject>())
                {
                    var found = NameScope.GetNameScope(parent)?.FindByName(name);
                    if (found != null)
                        return found;
                }

                return null;
            }
        }
    }
}
