/*
 * Builds in code the view for one enum-valued form field: a rounded frame around a vertical stack
 * that holds a legend row and a picker, all bound to whatever binding context the frame receives.
 * Styles, sizes, fonts and converters are fetched by key through FindResource, which searches the
 * owning ComplementsInterventionTemplates dictionary and then application resources. Picker
 * selection changes go to the owning dictionary's OnModificationEnum, so root must be assigned
 * before LoadDataTemplate is called.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ComplementsInterventionTemplates : ResourceDictionary
    {
        private sealed partial class EnumFieldTemplate
        {
            /// <summary>
            /// Used by both FindResource and the selection handler hookup; if it is null,
            /// LoadDataTemplate fails on its first resource lookup.
            /// </summary>
            internal ComplementsInterventionTemplates root;
            /// <summary>
            /// Each call builds a new, independent tree and returns its Frame, so the method fits
            /// as a DataTemplate load function.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var picker = new Picker
                {
                    StyleId = "control",
                    FontSize = (double)FindResource("MediumTextSize"),
                    ItemDisplayBinding = new Binding("Title"),
                    TitleColor = Color.LightGray,
                    TextColor = Color.Black,
                    FontFamily = (string)FindResource("RegularFont"),
                    IsVisible = true
                };

                var frame = new Frame
                {
                    Style = (Style)FindResource("roundedFrame"),
                    Margin = new Thickness(10d, 5d),
                    Padding = new Thickness(0d)
                };
                var nameScope = new NameScope();
                // The scope sits on the frame, so the picker, registered under the same "control"
                // name as its StyleId, can be found by name from the frame.
                NameScope.SetNameScope(frame, nameScope);
                ((INameScope)nameScope).RegisterName("control", picker);

                var stackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(10d),
                    BackgroundColor = Color.White
                };
                // IsEnabled on the stack, and so on the picker inside it, follows ReadOnly as
                // mapped by the converter stored under NegateBooleanConverter.
                stackLayout.SetBinding(VisualElement.IsEnabledProperty,
                    new Binding("ReadOnly", converter: (IValueConverter)FindResource("NegateBooleanConverter")));

                // The Auto column fits the legend text, and the Star column takes the remaining
                // width, so the asterisk sits directly after the legend.
                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                var legendLabel = new Label
                {
                    Style = (Style)FindResource("formLegend")
                };
                legendLabel.SetBinding(Label.TextProperty, "Libelle");
                grid.Children.Add(legendLabel, 0, 0);

                var requiredLabel = new Label
                {
                    Text = " *",
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Style = (Style)FindResource("formLegend")
                };
                // The asterisk is shown only while RequiredOrRequiredIfCompleted is true; the two
                // triggers below only recolour it.
                requiredLabel.SetBinding(VisualElement.IsVisibleProperty, "RequiredOrRequiredIfCompleted");

                // This trigger fires when the converter, given ItemIndex and the parameter
                // "DEFAULTVALUE", yields a value matching "False". Both triggers set the same
                // colour, so either condition alone marks the field as invalid.
                var missingValueTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("ItemIndex",
                        converter: (IValueConverter)FindResource("PickerRequiredConverter"),
                        converterParameter: "DEFAULTVALUE"),
                    Value = "False",
                    Setters =
                    {
                        new Setter { Property = Label.TextColorProperty, Value = FindResource("FormNotValidColor") }
                    }
                };
                requiredLabel.Triggers.Add(missingValueTrigger);

                var requiredIfCompletedTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("RequiredIfCompleted"),
                    Value = "False",
                    Setters =
                    {
                        new Setter { Property = Label.TextColorProperty, Value = FindResource("FormNotValidColor") }
                    }
                };
                requiredLabel.Triggers.Add(requiredIfCompletedTrigger);

                grid.Children.Add(requiredLabel, 1, 0);
                stackLayout.Children.Add(grid);

                picker.SetBinding(Picker.TitleProperty,
                    new Binding("ValeurItem.Title", converter: (IValueConverter)FindResource("UpperFirstCharConverter")));
                picker.SetBinding(Picker.ItemsSourceProperty, "Items");
                picker.SetBinding(Picker.SelectedIndexProperty, "ItemIndex");
                // SelectedIndexChanged is raised for binding-driven changes as well as user picks,
                // so the handler also runs when ItemIndex is pushed from the context.
                picker.SelectedIndexChanged += root.OnModificationEnum;

                // Besides the disabled stack, a read-only picker also shows grey text.
                var readOnlyTrigger = new DataTrigger(typeof(Picker))
                {
                    Binding = new Binding("ReadOnly"),
                    Value = "True",
                    Setters =
                    {
                        new Setter { Property = Picker.TextColorProperty, Value = Color.LightGray }
                    }
                };
                picker.Triggers.Add(readOnlyTrigger);

                stackLayout.Children.Add(picker);
                frame.Content = stackLayout;
                return frame;
            }

            /// <summary>
            /// The local dictionary wins when a key exists in both places; for example, if
            /// "MediumTextSize" is missing locally but present in Application.Current.Resources,
            /// the application value is used. A key found nowhere throws instead of returning null,
            /// so the casts in the initializers never receive null.
            /// </summary>
            private object FindResource(string key)
            {
                if (root.TryGetValue(key, out var value))
                    return value;
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                throw new KeyNotFoundException("Resource not found: " + key);
            }
        }
    }
}
