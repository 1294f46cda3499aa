/*
 * Builds the view for one tapped item: a rounded, transparent Frame around a vertical tappable
 * stack that holds a title label above a round icon button. The stack and the button both bind to
 * the same Command and CommandParameter of the binding context, so tapping either one runs that
 * command. Colors, fonts, sizes and the converter come from FindResource, which looks through
 * parentValues first and then the application's resources, so parentValues must be set before
 * LoadDataTemplate for page-level resources to take precedence.
 */
using System.Collections.Generic;
using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    public partial class FicheInterventionView : CustomTabbedPage, IBasePage
    {
        private sealed partial class TappedItemTemplate
        {
            /// <summary>
            /// Elements searched for resources in array order; entries that are not VisualElement
            /// are skipped, and a null array means only application resources are used.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var _Frame = new Frame
                {
                    HasShadow = false,
                    CornerRadius = 30f,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(0)
                };

                var _CustomTappedStackLayout = new CustomTappedStackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    BackgroundColor = Color.Transparent
                };
                // Each cast assumes the resource has exactly that type, and a missing key makes
                // FindResource throw, so a typo in any key fails while the template is built.
                _CustomTappedStackLayout.TappedBackgroundColor = (Color)FindResource("GrisClair4");
                _CustomTappedStackLayout.Padding = new Thickness(5);
                _CustomTappedStackLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("Command"));
                _CustomTappedStackLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("CommandParameter"));

                var _Label = new Label();
                // The bound Title passes through the converter before it is displayed.
                _Label.SetBinding(Label.TextProperty, new Binding("Title", converter: (IValueConverter)FindResource("UpperFirstCharConverter")));
                _Label.VerticalOptions = LayoutOptions.Center;
                _Label.HorizontalOptions = LayoutOptions.FillAndExpand;
                _Label.TextColor = Color.Black;
                _Label.FontSize = (double)FindResource("MediumTextSize");
                _Label.HorizontalTextAlignment = TextAlignment.End;
                _Label.FontFamily = (string)FindResource("SemiBoldFont");
                _CustomTappedStackLayout.Children.Add(_Label);

                var _CustomImageButton = new CustomImageButton
                {
                    HeightRequest = 50,
                    WidthRequest = 50
                };
                _CustomImageButton.SetBinding(ImageButton.SourceProperty, new Binding("Icone"));
                _CustomImageButton.BackgroundColor = (Color)FindResource("BlueElectriqueEvrenix");
                _CustomImageButton.SetBinding(ImageButton.CommandProperty, new Binding("Command"));
                _CustomImageButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("CommandParameter"));
                _CustomImageButton.HorizontalOptions = LayoutOptions.End;
                // A radius of 25 is half of the 50 by 50 size, which makes the button a circle.
                _CustomImageButton.CornerRadius = 25;
                _CustomImageButton.Padding = new Thickness(15);
                _CustomTappedStackLayout.Children.Add(_CustomImageButton);

                _Frame.Content = _CustomTappedStackLayout;
                return _Frame;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    // The first parent that defines the key wins, so it overrides the same key on
                    // later parents and in the application.
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element
                            && element.Resources != null
                            && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                var appResources = Application.Current?.Resources;
                if (appResources != null && appResources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }

                // There is no default value, so every key used above must exist somewhere.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
