/*
 * Builds, in code, the view for one decimal input field: a rounded frame around a white vertical
 * stack that holds a header row and a numeric entry. Every binding resolves against the binding
 * context the returned view inherits. That context object must expose Libelle, ValeurDecimal,
 * ReadOnly, RequiredIfCompleted, RequiredOrRequiredIfCompleted, InputTransparent and
 * DescriptionModel. Data triggers recolor the required asterisk and the entry text from those same
 * properties.
 */
using Xamarin.Forms;
using evrenix.mobility.Touch.CustomControls;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ComplementsInterventionTemplates : ResourceDictionary
    {

        /// <summary>
        /// Each call returns a fresh, unshared view tree, so it can be used once per displayed
        /// item.
        /// </summary>
        private View CreateDecimalTemplate()
        {
            // Zero padding lets the stack's own padding and white background fill the rounded
            // frame.
            var frame = new Frame
            {
                Style = (Style)FindResource("roundedFrame"),
                Margin = new Thickness(10, 5),
                Padding = new Thickness(0)
            };

            var stack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10),
                BackgroundColor = Color.White
            };

            // The star column gives the legend all remaining width, and the auto column keeps the
            // asterisk at the right edge.
            var header = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var legend = new Label();
            Grid.SetColumn(legend, 0);
            Grid.SetRow(legend, 0);
            legend.SetBinding(Label.TextProperty, "Libelle");
            legend.Style = (Style)FindResource("formLegend");
            header.Children.Add(legend);

            var requiredMark = new Label { Text = " *" };
            Grid.SetColumn(requiredMark, 1);
            Grid.SetRow(requiredMark, 0);
            // The asterisk is visible only while RequiredOrRequiredIfCompleted is true.
            requiredMark.SetBinding(VisualElement.IsVisibleProperty, "RequiredOrRequiredIfCompleted");
            requiredMark.Style = (Style)FindResource("formLegend");

            // ValeurDecimal goes through NumberRequiredConverter before the comparison; when the
            // result matches "False", the asterisk takes FormNotValidColor.
            var notValidTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("ValeurDecimal", converter: (IValueConverter)FindResource("NumberRequiredConverter")),
                Value = "False"
            };
            notValidTrigger.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = FindResource("FormNotValidColor")
            });
            requiredMark.Triggers.Add(notValidTrigger);

            // This trigger sets the same color as the one above, so either condition alone marks
            // the field as not valid.
            var requiredIfCompletedTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("RequiredIfCompleted"),
                Value = "False"
            };
            requiredIfCompletedTrigger.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = FindResource("FormNotValidColor")
            });
            requiredMark.Triggers.Add(requiredIfCompletedTrigger);

            header.Children.Add(requiredMark);
            stack.Children.Add(header);

            var entry = new CustomDecimalEntry { ClassId = "decimal" };
            // Digits and DecimalDigits are read through the nested DescriptionModel path, not from
            // the context object itself.
            entry.SetBinding(CustomDecimalEntry.DigitsProperty, "DescriptionModel.Digits");
            entry.SetBinding(CustomDecimalEntry.DecimalDigitsProperty, "DescriptionModel.DecimalDigits");
            entry.SetBinding(InputView.IsReadOnlyProperty, "ReadOnly");
            entry.FontSize = (double)FindResource("MediumTextSize");
            // This is the same property the asterisk's validity trigger watches, so the mark's
            // color follows the value shown here.
            entry.SetBinding(CustomDecimalEntry.ValueProperty, "ValeurDecimal");
            entry.TextColor = Color.Black;
            entry.VerticalOptions = LayoutOptions.FillAndExpand;
            entry.FontFamily = (string)FindResource("RegularFont");
            entry.HorizontalOptions = LayoutOptions.FillAndExpand;
            entry.SetBinding(VisualElement.InputTransparentProperty, "InputTransparent");
            entry.Keyboard = Keyboard.Numeric;
            entry.TextChanged += OnModificationText;

            // When ReadOnly matches "true", the text is shown light gray.
            var readOnlyTrigger = new DataTrigger(typeof(CustomDecimalEntry))
            {
                Binding = new Binding("ReadOnly"),
                Value = "true"
            };
            readOnlyTrigger.Setters.Add(new Setter
            {
                Property = Entry.TextColorProperty,
                Value = Color.LightGray
            });
            entry.Triggers.Add(readOnlyTrigger);

            stack.Children.Add(entry);
            frame.Content = stack;
            return frame;
        }
    }
}
