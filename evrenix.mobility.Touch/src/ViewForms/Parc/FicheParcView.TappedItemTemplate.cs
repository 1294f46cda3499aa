/*
 * Builds, in code, the visual for one tappable row: a borderless transparent frame holding a
 * horizontal stack with a small icon button and a title label. Both the stack and the icon are
 * bound to the item's Command and CommandParameter, and the icon also binds Icone while the label
 * binds Title. Colours, fonts, sizes and the converter come from FindResource, which looks through
 * parentValues before the application's resources.
 */
using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    public partial class FicheParcView : CustomTabbedPage, IBasePage
    {
        private sealed partial class TappedItemTemplate
        {
            /// <summary>
            /// Searched in array order by FindResource, so an earlier entry overrides a later one
            /// for the same key; when null, only Application.Current.Resources is used.
            /// </summary>
            internal object[] parentValues;
            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    HasShadow = false,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(0.0),
                };

                // The tapped colour is cast straight to Color, so a resource of another type under
                // GrisMoyen5 throws here.
                var stack = new CustomTappedStackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.Transparent,
                    TappedBackgroundColor = (Color)FindResource("GrisMoyen5"),
                    Padding = new Thickness(5.0),
                };
                // The same command is bound on both the stack and the icon, so a tap on the row or
                // on the icon runs it with the same parameter.
                stack.SetBinding(CustomTappedStackLayout.CommandProperty, "Command");
                stack.SetBinding(CustomTappedStackLayout.CommandParameterProperty, "CommandParameter");

                var iconButton = new CustomImageButton
                {
                    HeightRequest = 15.0,
                    WidthRequest = 15.0,
                };
                iconButton.SetBinding(ImageButton.SourceProperty, "Icone");
                iconButton.SetBinding(ImageButton.CommandProperty, "Command");
                iconButton.SetBinding(ImageButton.CommandParameterProperty, "CommandParameter");
                iconButton.HorizontalOptions = LayoutOptions.End;
                stack.Children.Add(iconButton);

                var titleLabel = new Label();
                // Title passes through the UpperFirstCharConverter resource before display.
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: (IValueConverter)FindResource("UpperFirstCharConverter")));
                titleLabel.VerticalOptions = LayoutOptions.Center;
                titleLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                titleLabel.TextColor = Color.Black;
                titleLabel.FontSize = (double)FindResource("MediumTextSize");
                titleLabel.HorizontalTextAlignment = TextAlignment.Start;
                titleLabel.FontFamily = (string)FindResource("SemiBoldFont");
                stack.Children.Add(titleLabel);

                frame.Content = stack;
                return frame;
            }

            /// <summary>
            /// For each parent, checks a VisualElement's Resources, then an Application's
            /// Resources, then a bare ResourceDictionary, and returns the first hit.
            /// </summary>
            private object FindResource(string key)
            {
                object value;
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out value))
                            return value;
                        if (parent is Application application && application.Resources != null && application.Resources.TryGetValue(key, out value))
                            return value;
                        if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out value))
                            return value;
                    }
                }
                // Reached when parentValues is null or no parent holds the key; this indexer
                // lookup is the last fallback.
                return Application.Current.Resources[key];
            }
        }
    }
}
