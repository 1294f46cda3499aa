/*
 * Builds, in code, the card used to show a complement whose value is an identifier: a rounded
 * frame holding a header row (bound caption plus a required-field asterisk) and a bound value
 * label under it. Every style, color, size, font and converter comes from FindResource. It
 * searches the parentValues chain first, then application resources, and throws if nothing
 * matches. So all those keys must resolve before LoadDataTemplate is called.
 */
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates {
    public partial class ComplementsInterventionTemplates : Xamarin.Forms.ResourceDictionary {

        private sealed partial class ValeurIdComplementTemplate {
            /// <summary>
            /// Entries are searched in array order and may be ResourceDictionary or VisualElement
            /// instances. When null, only application resources are searched.
            /// </summary>
            internal object[] parentValues;
            internal object LoadDataTemplate()
            {
                var frame = new Frame();
                frame.Style = (Style)FindResource("roundedFrame");
                frame.Margin = new Thickness(10.0, 5.0);
                frame.Padding = new Thickness(0.0);

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(10.0),
                    BackgroundColor = Color.White
                };

                var header = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
                // The Star column takes the remaining width for the caption, while the Auto column
                // sizes to the asterisk so it sits at the right edge.
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                header.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var caption = new Label();
                Grid.SetColumn(caption, 0);
                Grid.SetRow(caption, 0);
                caption.SetBinding(Label.TextProperty, new Binding("Libelle"));
                caption.Style = (Style)FindResource("formLegend");
                header.Children.Add(caption);

                var requiredMarker = new Label();
                Grid.SetColumn(requiredMarker, 1);
                Grid.SetRow(requiredMarker, 0);
                requiredMarker.Text = " *";
                // The asterisk appears only while RequiredOrRequiredIfCompleted is true.
                requiredMarker.SetBinding(VisualElement.IsVisibleProperty, new Binding("RequiredOrRequiredIfCompleted"));
                requiredMarker.Style = (Style)FindResource("formLegend");

                // When the converted ValeurString equals the string "False", the asterisk switches
                // to FormNotValidColor.
                var missingValueTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("ValeurString", converter: (IValueConverter)FindResource("TextRequiredConverter")),
                    Value = "False"
                };
                missingValueTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("FormNotValidColor") });
                requiredMarker.Triggers.Add(missingValueTrigger);

                // A second, independent trigger applies the same color when RequiredIfCompleted
                // matches "False".
                var requiredIfCompletedTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("RequiredIfCompleted"),
                    Value = "False"
                };
                requiredIfCompletedTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("FormNotValidColor") });
                requiredMarker.Triggers.Add(requiredIfCompletedTrigger);

                header.Children.Add(requiredMarker);
                stack.Children.Add(header);

                var valueLabel = new Label();
                // The resource must hold a double, or this cast throws.
                valueLabel.FontSize = (double)FindResource("MediumTextSize");
                valueLabel.SetBinding(Label.TextProperty, new Binding("ValeurId"));
                valueLabel.TextColor = Color.Black;
                valueLabel.FontFamily = (string)FindResource("RegularFont");
                // Longer identifiers are cut off after three lines.
                valueLabel.MaxLines = 3;
                // The style is set after the explicit values, and locally set properties take
                // precedence over style setters.
                valueLabel.Style = (Style)FindResource("formResponse");
                stack.Children.Add(valueLabel);

                frame.Content = stack;
                return frame;
            }

            private object FindResource(string key)
            {
                // The first parent holding the key wins. For each entry, a dictionary is tried
                // before an element's own Resources.
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var value))
                            return value;
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var elementValue))
                            return elementValue;
                    }
                }

                // Application.Current can be null, in which case lookup falls through to the
                // exception.
                var applicationResources = Application.Current?.Resources;
                if (applicationResources != null && applicationResources.TryGetValue(key, out var applicationValue))
                    return applicationValue;

                // A missing key aborts template creation instead of yielding null.
                throw new XamlParseException($"StaticResource not found for key {key}");
            }
        }
    }
}
