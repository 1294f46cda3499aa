/*
 * Builds, in code, the list cell that shows one email address: a rounded gray frame holding a
 * swipe view, whose left swipe item shows a trash icon and runs the page's RemoveEmailCommand for
 * that row. Styles, colors, fonts and sizes come from FindResource, and the command's source comes
 * from FindReference. Both helpers walk parentValues in order, so that array must be set before
 * LoadDataTemplate runs.
 */
using Xamarin.Forms;
using evrenix.mobility.Touch.CustomControls;

namespace evrenix.mobility.Touch.ViewForms.Devis
{
    public partial class FormEmailsComplementairesView : ContentPage
    {
        private sealed partial class EmailItemTemplate
        {
            internal object[] parentValues;
            internal FormEmailsComplementairesView root;
            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    Padding = new Thickness(0),
                    CornerRadius = 10f,
                    HasShadow = false,
                    Margin = new Thickness(0, 5, 0, 0),
                    IsClippedToBounds = true,
                    BackgroundColor = (Color)FindResource("GrayEvrenix")
                };

                var swipeItems = new SwipeItems
                {
                    Mode = SwipeMode.Reveal
                };

                var swipeItemView = new SwipeItemView
                {
                    Style = (Style)FindResource("style_swipeViewItem_large")
                };
                // The command is read from the BindingContext of the element named "page", found
                // through parentValues, not from the row's own item.
                swipeItemView.SetBinding(SwipeItemView.CommandProperty, new Binding("BindingContext.RemoveEmailCommand", source: FindReference("page")));
                // The "." path passes the whole row item (the email bound to the label below) as
                // the parameter, so the command knows which address to remove.
                swipeItemView.SetBinding(SwipeItemView.CommandParameterProperty, new Binding("."));

                var flexLayout = new FlexLayout
                {
                    Style = (Style)FindResource("style_swipeViewItem_FlexLayout"),
                    BackgroundColor = (Color)FindResource("Candy2")
                };
                // When the item's ReadOnly value matches "True", the swipe item's background
                // switches from Candy2 to light gray.
                var readOnlyLayoutTrigger = new DataTrigger(typeof(FlexLayout))
                {
                    Binding = new Binding("ReadOnly"),
                    Value = "True"
                };
                readOnlyLayoutTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.LightGray });
                flexLayout.Triggers.Add(readOnlyLayoutTrigger);

                var trashLabel = new Label
                {
                    Style = (Style)FindResource("fa-trash-o"),
                    TextColor = Color.White,
                    FontSize = (double)FindResource("fa-lg")
                };
                // The same ReadOnly condition drops the trash icon to half opacity.
                var readOnlyIconTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("ReadOnly"),
                    Value = "True"
                };
                readOnlyIconTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
                trashLabel.Triggers.Add(readOnlyIconTrigger);

                flexLayout.Children.Add(trashLabel);
                swipeItemView.Content = flexLayout;
                swipeItems.Add(swipeItemView);

                // Only LeftItems is set, so the trash action is revealed from the left edge and
                // the right side has no swipe items.
                var swipeView = new SwipeView
                {
                    LeftItems = swipeItems
                };

                var stackLayout = new CustomTappedStackLayout
                {
                    BackgroundColor = Color.White,
                    Padding = new Thickness(0, 5, 0, 5)
                };

                var emailLabel = new Label
                {
                    Margin = new Thickness(5)
                };
                emailLabel.SetBinding(Label.TextProperty, new Binding("."));
                emailLabel.FontFamily = (string)FindResource("SemiBoldFont");
                emailLabel.FontSize = (double)FindResource("MediumTextSize");
                emailLabel.TextColor = Color.Black;
                emailLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                emailLabel.HorizontalTextAlignment = TextAlignment.Start;

                stackLayout.Children.Add(emailLabel);
                swipeView.Content = stackLayout;
                frame.Content = swipeView;

                // Wrapping the frame in a ViewCell makes the result usable as a list row; it is
                // returned as object.
                var viewCell = new ViewCell
                {
                    View = frame
                };
                return viewCell;
            }

            /// <summary>
            /// Checks each VisualElement in parentValues in order and returns the first match in
            /// its Resources, then falls back to application resources. Callers cast the result
            /// directly, so every key used above must exist somewhere in this chain.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (object parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                        return value;
                }

                object appValue = null;
                // The null-conditional calls leave appValue null when there is no current
                // application or it has no resources.
                Application.Current?.Resources?.TryGetValue(key, out appValue);
                return appValue;
            }

            /// <summary>
            /// Asks each Element in parentValues, in order, for a named element and returns the
            /// first non-null result, or null if none has it.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (object parent in parentValues)
                {
                    if (parent is Element element)
                    {
                        object found = element.FindByName<object>(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }
        }
    }
}
