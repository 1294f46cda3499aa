/*
 * Builds in code the view for one date-and-time complement: a rounded frame with a header row
 * (bound title plus a required asterisk) above a date picker and a time picker placed side by
 * side. Every control binds to properties of the binding context, such as Libelle, ReadOnly,
 * DateView and TimeView. Both pickers forward their PropertyChanged events to handlers on root, so
 * root and parentValues must be set before LoadDataTemplate runs. FindResource resolves styles,
 * converters, fonts and colours from parentValues first and from the application resources last.
 */
using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ComplementsInterventionTemplates
    {
        private sealed partial class DateTimeComplementTemplate
        {
            /// <summary>
            /// Searched in array order by FindResource; an entry counts only if it is a
            /// ResourceDictionary or a VisualElement, and the first entry holding the key wins.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Supplies OnModificationDate and OnModificationTime, which LoadDataTemplate
            /// subscribes to each new pair of pickers.
            /// </summary>
            internal ComplementsInterventionTemplates root;
            /// <summary>
            /// Each call builds and returns a fresh Frame tree, so views made from this template
            /// share no controls.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    Style = (Style)FindResource("roundedFrame"),
                    Margin = new Thickness(10, 5),
                    Padding = new Thickness(0)
                };

                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(10),
                    BackgroundColor = Color.White
                };
                // IsEnabled follows ReadOnly passed through the NegateBooleanConverter resource,
                // so the header and both pickers are enabled or disabled as one block.
                layout.SetBinding(VisualElement.IsEnabledProperty, new Binding("ReadOnly", converter: (IValueConverter)FindResource("NegateBooleanConverter")));

                // The star column gives the title all remaining width, while the auto column sizes
                // to the asterisk.
                var headerGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Star }
                    },
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var titleLabel = new Label();
                Grid.SetColumn(titleLabel, 0);
                Grid.SetRow(titleLabel, 0);
                titleLabel.SetBinding(Label.TextProperty, "Libelle");
                titleLabel.Style = (Style)FindResource("formLegend");
                headerGrid.Children.Add(titleLabel);

                var requiredLabel = new Label();
                Grid.SetColumn(requiredLabel, 1);
                Grid.SetRow(requiredLabel, 0);
                requiredLabel.Text = " *";
                // The asterisk appears only while RequiredOrRequiredIfCompleted is true; the
                // triggers below change only its colour.
                requiredLabel.SetBinding(VisualElement.IsVisibleProperty, "RequiredOrRequiredIfCompleted");
                requiredLabel.Style = (Style)FindResource("formLegend");
                requiredLabel.HorizontalOptions = LayoutOptions.Start;

                // When DateView, passed through the DateTimeRequiredConverter resource, compares
                // equal to "False", the asterisk takes the FormNotValidColor resource.
                var dateRequiredTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("DateView", converter: (IValueConverter)FindResource("DateTimeRequiredConverter")),
                    Value = "False"
                };
                dateRequiredTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = FindResource("FormNotValidColor")
                });
                requiredLabel.Triggers.Add(dateRequiredTrigger);

                // This trigger works independently of the date trigger; both set the same colour,
                // so their order does not matter.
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
                requiredLabel.Triggers.Add(requiredIfCompletedTrigger);

                headerGrid.Children.Add(requiredLabel);
                layout.Children.Add(headerGrid);

                // Two equal star columns split the width evenly, with the date in column 0 and the
                // time in column 1.
                var dateTimeGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };

                var datePicker = new CustomNullableDatePicker();
                // DateView also feeds the time picker's LinkedDate and the required-colour
                // trigger, so one date change reaches all three.
                datePicker.SetBinding(CustomNullableDatePicker.NullableDateProperty, "DateView");
                Grid.SetColumn(datePicker, 0);
                datePicker.SetBinding(CustomNullableDatePicker.ReadOnlyProperty, "ReadOnly");
                datePicker.SetBinding(CustomNullableDatePicker.IsModificatedProperty, "HasModificationComplements");
                datePicker.FontFamily = (string)FindResource("RegularFont");
                datePicker.FontSize = (double)FindResource("MediumTextSize");
                datePicker.SetValue(DatePicker.TextColorProperty, Color.Black);
                datePicker.SetBinding(VisualElement.InputTransparentProperty, "InputTransparent");
                // PropertyChanged fires for every property of the picker, not only the date, so
                // root's handler receives each of those changes.
                datePicker.PropertyChanged += root.OnModificationDate;
                dateTimeGrid.Children.Add(datePicker);

                var timePicker = new CustomTimePicker();
                timePicker.SetBinding(TimePicker.TimeProperty, "TimeView");
                Grid.SetColumn(timePicker, 1);
                timePicker.SetBinding(CustomTimePicker.ReadOnlyProperty, "ReadOnly");
                timePicker.FontFamily = (string)FindResource("RegularFont");
                // Binds the time picker to the same DateView the date picker edits.
                timePicker.SetBinding(CustomTimePicker.LinkedDateProperty, "DateView");
                timePicker.SetBinding(VisualElement.InputTransparentProperty, "InputTransparent");
                timePicker.FontSize = (double)FindResource("MediumTextSize");
                timePicker.SetValue(TimePicker.TextColorProperty, Color.Black);
                timePicker.PropertyChanged += root.OnModificationTime;
                dateTimeGrid.Children.Add(timePicker);

                layout.Children.Add(dateTimeGrid);
                frame.Content = layout;
                return frame;
            }

            /// <summary>
            /// Returns the first match in parentValues; if none matches, it falls back to the
            /// Application.Current.Resources indexer, which throws when the key is absent there
            /// too.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    // A ResourceDictionary entry is used directly; a VisualElement contributes its
                    // Resources, and a null result is skipped.
                    var resources = parent as ResourceDictionary ?? (parent as VisualElement)?.Resources;
                    if (resources != null && resources.TryGetValue(key, out var value))
                        return value;
                }
                return Application.Current.Resources[key];
            }
        }
    }
}
