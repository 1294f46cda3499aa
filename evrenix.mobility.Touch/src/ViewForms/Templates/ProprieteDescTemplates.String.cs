/*
 * Builds, in code, the view for one string field: a white vertical stack holding a legend row with
 * a required asterisk, followed by a bordered entry bound to ValeurString. LoadDataTemplate
 * creates the controls and fetches styles, converters, colors and sizes through FindResource.
 * FindResource searches parentValues in order, then the current application's resources.
 * parentValues and root must be set before LoadDataTemplate runs; root supplies the entry's
 * TextChanged handler.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ProprieteDescTemplates : ResourceDictionary
    {
        private sealed partial class StringFieldTemplate
        {
            /// <summary>
            /// Resource sources searched in order; only ResourceDictionary, VisualElement and
            /// Application items are read, others are skipped. It must not be null, because
            /// FindResource iterates it directly.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Must be set before LoadDataTemplate, otherwise creating the delegate for
            /// OnModificationText throws NullReferenceException.
            /// </summary>
            internal ProprieteDescTemplates root;
            internal object LoadDataTemplate()
            {
                var container = new StackLayout();
                var nameScope = new NameScope();
                NameScope.SetNameScope(container, nameScope);
                ((INameScope)nameScope).RegisterName("sl-string-container", container);
                if (container.StyleId == null) container.StyleId = "sl-string-container";

                // The stack takes its parent's BindingContext, so every relative binding below
                // resolves against the item its host displays.
                container.SetBinding(BindableObject.BindingContextProperty, new Binding("Parent.BindingContext", source: container));
                container.Orientation = StackOrientation.Vertical;
                container.Padding = new Thickness(20d, 5d);
                container.BackgroundColor = Color.White;

                var grid = new Grid();
                // "Auto, *" sizes the legend column to its text and gives the asterisk column the
                // remaining width.
                grid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, *"));
                grid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("*"));
                grid.HorizontalOptions = LayoutOptions.FillAndExpand;

                var legend = new Label();
                Grid.SetColumn(legend, 0);
                Grid.SetRow(legend, 0);
                // The binding source is a fixed translation string rather than the context, so the
                // legend does not change with the item; the converter upper-cases it.
                legend.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("ToUpperConverter"), source: Trad.valeur_lue));
                legend.Style = (Style)FindResource("formLegend");
                grid.Children.Add(legend);

                var requiredMarker = new Label();
                Grid.SetColumn(requiredMarker, 1);
                Grid.SetRow(requiredMarker, 0);
                requiredMarker.Text = " *";
                requiredMarker.HorizontalOptions = LayoutOptions.StartAndExpand;
                requiredMarker.HorizontalTextAlignment = TextAlignment.Start;
                // The asterisk shows only when the item's ValeurString customisation is marked
                // Required.
                requiredMarker.SetBinding(VisualElement.IsVisibleProperty, new Binding("Personnalisation.ValeurString.Required"));
                requiredMarker.Style = (Style)FindResource("formLegend");

                // The trigger fires when the converter's output for ValeurString equals the string
                // "False". The asterisk then takes the Candy2 color.
                var missingValueTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("ValeurString", converter: (IValueConverter)FindResource("TextRequiredConverter")),
                    Value = "False"
                };
                missingValueTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = FindResource("Candy2")
                });
                requiredMarker.Triggers.Add(missingValueTrigger);
                grid.Children.Add(requiredMarker);

                container.Children.Add(grid);

                var entry = new CustomBorderedEntry();
                entry.ClassId = "string";
                entry.SetBinding(InputView.MaxLengthProperty, new Binding("MaxLength"));
                // The entry is enabled when ReadOnly is false, because the converter negates the
                // flag.
                entry.SetBinding(VisualElement.IsEnabledProperty, new Binding("Personnalisation.ValeurString.ReadOnly", converter: (IValueConverter)FindResource("NegateBooleanConverter")));
                entry.FontSize = (double)FindResource("MediumTextSize");
                // Entry.Text binds two-way by default, so typed text is written back to
                // ValeurString.
                entry.SetBinding(Entry.TextProperty, new Binding("ValeurString"));
                entry.TextColor = Color.Black;
                entry.SetBinding(Entry.PlaceholderProperty, new Binding(".", converter: (IValueConverter)FindResource("UpperFirstCharConverter"), source: Trad.proprieteDesc_value_placeholder));
                entry.PlaceholderColor = Color.LightGray;
                entry.FontFamily = (string)FindResource("RegularFont");
                entry.Style = (Style)FindResource("formResponse");
                entry.TextChanged += root.OnModificationText;
                container.Children.Add(entry);

                return container;
            }

            private object FindResource(string key)
            {
                // The first source containing the key wins, so earlier entries override later ones
                // and the application fallback.
                foreach (var parent in parentValues)
                {
                    ResourceDictionary resources = null;
                    if (parent is ResourceDictionary dictionary)
                        resources = dictionary;
                    else if (parent is VisualElement element)
                        resources = element.Resources;
                    else if (parent is Application application)
                        resources = application.Resources;

                    if (resources != null && resources.TryGetValue(key, out var value))
                        return value;
                }

                // Application.Current may be null, so the fallback is skipped in that case and the
                // method falls through to the exception.
                var appResources = Application.Current?.Resources;
                if (appResources != null && appResources.TryGetValue(key, out var appValue))
                    return appValue;

                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
