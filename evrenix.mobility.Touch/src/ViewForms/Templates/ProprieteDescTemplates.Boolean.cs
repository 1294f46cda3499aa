/*
 * Builds in code the view for a boolean field. It is a white horizontal row holding an uppercased
 * legend, a required-marker asterisk and a rounded tappable button that shows the value text. The
 * row takes its binding context from its parent, so every relative binding below resolves against
 * the field's object (ValeurBool, ValueBoolText, ChangeValueBoolCommand, Personnalisation).
 * Styles, colors, fonts and converters are resolved by key through FindResource, which searches
 * parentValues and then the application resources. Data triggers restyle the asterisk and the
 * button from the current value and the read-only flag.
 */
using System.Collections.Generic;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ProprieteDescTemplates : ResourceDictionary
    {
        private sealed partial class BooleanFieldTemplate
        {
            /// <summary>
            /// Ordered list of objects searched by FindResource, where earlier entries win. It must
            /// be assigned before LoadDataTemplate runs, because FindResource enumerates it
            /// directly and a null array would throw.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Creates a new view tree on each call. All resource lookups happen here, so a missing
            /// key fails when the template is loaded rather than later.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var container = new StackLayout();
                container.StyleId = "sl-bool-container";
                // The binding's source is the container itself, so its BindingContext follows its
                // Parent's BindingContext. The child bindings therefore only resolve once the row
                // is placed under a parent.
                container.SetBinding(BindableObject.BindingContextProperty, new Binding("Parent.BindingContext", source: container));
                container.Orientation = StackOrientation.Horizontal;
                container.Padding = new Thickness(20.0, 5.0);
                container.BackgroundColor = Color.White;

                // The legend column takes the remaining width. The asterisk and button columns
                // size to their content, and the button's width is fixed by the frame's 80-unit
                // WidthRequest.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Star }
                    },
                    ColumnSpacing = 5.0,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var legendLabel = new Label();
                Grid.SetColumn(legendLabel, 0);
                Grid.SetRow(legendLabel, 0);
                legendLabel.VerticalOptions = LayoutOptions.Center;
                // The legend text comes from a fixed localized string, not from the binding
                // context, and is uppercased by the converter.
                legendLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("ToUpperConverter"), source: Trad.etat_lue));
                legendLabel.Style = (Style)FindResource("formLegend");
                legendLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                grid.Children.Add(legendLabel);

                var requiredLabel = new Label();
                Grid.SetColumn(requiredLabel, 1);
                Grid.SetRow(requiredLabel, 0);
                requiredLabel.VerticalOptions = LayoutOptions.Center;
                requiredLabel.Text = "* ";
                requiredLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                requiredLabel.HorizontalTextAlignment = TextAlignment.Start;
                // The asterisk is only visible when the field's customization marks it as
                // required.
                requiredLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Personnalisation.ValeurBool.Required"));
                requiredLabel.Style = (Style)FindResource("formLegend");
                // Compares the converter's output with the string "False"; on a match the asterisk
                // turns Candy2. Which values produce "False" is decided by BoolRequiredConverter.
                var requiredTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("ValeurBool", converter: (IValueConverter)FindResource("BoolRequiredConverter")),
                    Value = "False"
                };
                requiredTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("Candy2") });
                requiredLabel.Triggers.Add(requiredTrigger);
                grid.Children.Add(requiredLabel);

                var frame = new Frame();
                Grid.SetColumn(frame, 2);
                Grid.SetRow(frame, 0);
                frame.Padding = new Thickness(0.0);
                // Clipping together with the corner radius rounds the button's colored background.
                frame.IsClippedToBounds = true;
                frame.CornerRadius = 8f;
                frame.WidthRequest = 80.0;
                frame.HasShadow = false;

                var customTappedStackLayout = new CustomTappedStackLayout();
                customTappedStackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                customTappedStackLayout.VerticalOptions = LayoutOptions.Center;
                customTappedStackLayout.Padding = new Thickness(5.0, 10.0);
                // Taps are disabled when ReadOnly is true, because NegateBooleanConverter inverts
                // it into IsEnabled.
                customTappedStackLayout.SetBinding(VisualElement.IsEnabledProperty, new Binding("Personnalisation.ValeurBool.ReadOnly", converter: (IValueConverter)FindResource("NegateBooleanConverter")));
                customTappedStackLayout.BackgroundColor = (Color)FindResource("BlueEvrenix");
                customTappedStackLayout.TappedBackgroundColor = (Color)FindResource("BlueMarineEvrenix");
                customTappedStackLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("ChangeValueBoolCommand"));

                // When ValeurBool is null, neither this trigger nor the "True" one matches. The
                // button then keeps the BlueEvrenix base colors set above.
                var falseTrigger = new DataTrigger(typeof(CustomTappedStackLayout))
                {
                    Binding = new Binding("ValeurBool"),
                    Value = "False"
                };
                falseTrigger.Setters.Add(new Setter { Property = CustomTappedStackLayout.TappedBackgroundColorProperty, Value = FindResource("Candy1") });
                falseTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("Candy2") });
                customTappedStackLayout.Triggers.Add(falseTrigger);

                // Reapplies the base colors explicitly while the value is true.
                var trueTrigger = new DataTrigger(typeof(CustomTappedStackLayout))
                {
                    Binding = new Binding("ValeurBool"),
                    Value = "True"
                };
                trueTrigger.Setters.Add(new Setter { Property = CustomTappedStackLayout.TappedBackgroundColorProperty, Value = FindResource("BlueMarineEvrenix") });
                trueTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("BlueEvrenix") });
                customTappedStackLayout.Triggers.Add(trueTrigger);

                // Read-only fields show a LightGray background. TappedBackgroundColor is left
                // unchanged, since the IsEnabled binding already blocks taps.
                var readOnlyTrigger = new DataTrigger(typeof(CustomTappedStackLayout))
                {
                    Binding = new Binding("Personnalisation.ValeurBool.ReadOnly"),
                    Value = "True"
                };
                readOnlyTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.LightGray });
                customTappedStackLayout.Triggers.Add(readOnlyTrigger);

                var valueLabel = new Label();
                // The button shows ValueBoolText, uppercased, rather than the raw boolean.
                valueLabel.SetBinding(Label.TextProperty, new Binding("ValueBoolText", converter: (IValueConverter)FindResource("ToUpperConverter")));
                valueLabel.FontSize = (double)FindResource("DefaultTextSize");
                valueLabel.FontFamily = (string)FindResource("SemiBoldFont");
                valueLabel.TextColor = Color.White;
                valueLabel.VerticalTextAlignment = TextAlignment.Center;
                valueLabel.HorizontalTextAlignment = TextAlignment.Center;
                customTappedStackLayout.Children.Add(valueLabel);

                frame.Content = customTappedStackLayout;
                grid.Children.Add(frame);
                container.Children.Add(grid);
                return container;
            }

            /// <summary>
            /// Resolves a key the way a StaticResource lookup would. For each entry in
            /// parentValues, a ResourceDictionary is searched directly, a VisualElement is searched
            /// through its Resources, and any other entry is skipped. The first hit is returned;
            /// Application.Current.Resources is only consulted if none matches. For example, if
            /// "Candy2" is defined both in a page's Resources and in the application dictionary,
            /// the page's value is returned.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var value in parentValues)
                {
                    if (value is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var resource))
                        return resource;
                    if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var elementResource))
                        return elementResource;
                }

                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationResource))
                    return applicationResource;

                // Throwing here names the missing key. Returning null instead would make
                // value-type casts such as (Color) or (double) fail without saying which key was
                // absent.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
