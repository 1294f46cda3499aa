/*
 * Builds, in code, the visual for one document entry: a rounded, transparent frame that holds a
 * tappable horizontal row with a right-aligned title label and a round icon button. The row and
 * the button both bind to the item's Command and CommandParameter, so tapping either one runs the
 * same command. FindResource supplies the styling values. It searches the parentValues elements in
 * order, then root's resources, then the application's resources. For local overrides to apply,
 * set parentValues and root before calling LoadDataTemplate.
 */
using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

namespace evrenix.mobility.Touch.ViewForms.Document
{
    public partial class ListeDocumentView
    {
        private sealed class DocumentItemTemplate
        {
            /// <summary>
            /// Searched in array order, and the first element whose Resources contain the key wins.
            /// Entries that are not a VisualElement are skipped.
            /// </summary>
            internal object[] parentValues;
            internal ListeDocumentView root;

            public DocumentItemTemplate()
            {
            }

            internal object LoadDataTemplate()
            {
                // CornerRadius 30 together with IsClippedToBounds keeps the row's tap highlight
                // inside the rounded corners.
                Frame frame = new Frame
                {
                    HasShadow = false,
                    CornerRadius = 30f,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(0)
                };

                CustomTappedStackLayout customTappedStackLayout = new CustomTappedStackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.Transparent,
                    TappedBackgroundColor = (Color)FindResource("GrisClair4"),
                    Padding = new Thickness(5)
                };
                customTappedStackLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("Command"));
                customTappedStackLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("CommandParameter"));

                Label label = new Label();
                // Title passes through the UpperFirstCharConverter resource before it is shown.
                // The cast throws if that resource is not an IValueConverter.
                label.SetBinding(Label.TextProperty,
                    new Binding("Title", converter: (IValueConverter)FindResource("UpperFirstCharConverter")));
                label.VerticalOptions = LayoutOptions.Center;
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                label.TextColor = Color.Black;
                label.FontSize = (double)FindResource("MediumTextSize");
                label.HorizontalTextAlignment = TextAlignment.End;
                label.FontFamily = (string)FindResource("SemiBoldFont");
                customTappedStackLayout.Children.Add(label);

                CustomImageButton customImageButton = new CustomImageButton
                {
                    HeightRequest = 50.0,
                    WidthRequest = 50.0
                };
                customImageButton.SetBinding(ImageButton.SourceProperty, new Binding("Icone"));
                customImageButton.BackgroundColor = (Color)FindResource("BlueElectriqueEvrenix");
                customImageButton.SetBinding(ImageButton.CommandProperty, new Binding("Command"));
                customImageButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("CommandParameter"));
                customImageButton.HorizontalOptions = LayoutOptions.End;
                // 25 is half of the 50 width and height, which makes the button a circle.
                customImageButton.CornerRadius = 25;
                customImageButton.Padding = new Thickness(15);
                customTappedStackLayout.Children.Add(customImageButton);

                frame.Content = customTappedStackLayout;
                return frame;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null
                            && element.Resources.TryGetValue(key, out object value))
                        {
                            return value;
                        }
                    }
                }

                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out object rootValue))
                {
                    return rootValue;
                }

                // This is the last fallback. The indexer throws if no dictionary holds the key, so
                // every key used above must exist in one of them.
                return Application.Current.Resources[key];
            }
        }
    }
}
