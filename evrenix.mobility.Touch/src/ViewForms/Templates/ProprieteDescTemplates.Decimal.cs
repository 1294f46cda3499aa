/*
 * Builds in code the view for editing a decimal property value: a header row with an uppercased
 * legend and a required-field asterisk, followed by a numeric entry. Every control binds against
 * the container's binding context, which is taken from its parent, so the view shows whatever item
 * its host provides. Text edits in the entry are sent to OnModificationText.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Cultures;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ProprieteDescTemplates : ResourceDictionary
    {

        private View LoadDecimalTemplate()
        {
            var container = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, 5),
                BackgroundColor = Color.White,
                StyleId = "sl-decimal-container"
            };
            // Attaching a name scope lets the container be looked up under the name it registers
            // for itself.
            var nameScope = new NameScope();
            NameScope.SetNameScope(container, nameScope);
            ((INameScope)nameScope).RegisterName("sl-decimal-container", container);
            // The container is its own binding source here, so its context follows
            // Parent.BindingContext, and the header and entry bindings resolve against that
            // context.
            container.SetBinding(BindableObject.BindingContextProperty, new Binding("Parent.BindingContext", source: container));

            // The auto-width column sizes to the legend and the star column takes the rest, so the
            // asterisk sits right after the legend text.
            var header = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var legend = new Label
            {
                Style = (Style)FindResource("formLegend")
            };
            Grid.SetColumn(legend, 0);
            Grid.SetRow(legend, 0);
            // The source is a translated string and the path is ".", so the label shows that
            // string as returned by ToUpperConverter.
            legend.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("ToUpperConverter"), source: Trad.valeur_lue));
            header.Children.Add(legend);

            var requiredMarker = new Label
            {
                Text = " *",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = (Style)FindResource("formLegend")
            };
            Grid.SetColumn(requiredMarker, 1);
            Grid.SetRow(requiredMarker, 0);
            // The asterisk is visible only when the item's Personnalisation.ValeurDecimal.Required
            // is true.
            requiredMarker.SetBinding(VisualElement.IsVisibleProperty, "Personnalisation.ValeurDecimal.Required");

            // This trigger fires when NumberRequiredConverter, applied to ValeurDecimal, yields a
            // value matching the string "False"; the asterisk then takes the Candy2 colour.
            var missingValueTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("ValeurDecimal", converter: (IValueConverter)FindResource("NumberRequiredConverter")),
                Value = "False"
            };
            missingValueTrigger.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = FindResource("Candy2")
            });
            requiredMarker.Triggers.Add(missingValueTrigger);
            header.Children.Add(requiredMarker);

            container.Children.Add(header);

            var entry = new CustomDecimalEntry
            {
                ClassId = "decimal",
                FontSize = (double)FindResource("MediumTextSize"),
                PlaceholderColor = Color.LightGray,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontFamily = (string)FindResource("RegularFont"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Numeric
            };
            // The item's Digits and DecimalDigits are passed to the entry's own properties of
            // those names.
            entry.SetBinding(CustomDecimalEntry.DigitsProperty, "Digits");
            entry.SetBinding(CustomDecimalEntry.DecimalDigitsProperty, "DecimalDigits");
            entry.SetBinding(Entry.PlaceholderProperty, new Binding(".", converter: (IValueConverter)FindResource("UpperFirstCharConverter"), source: Trad.proprieteDesc_value_placeholder));
            // NegateBooleanConverter inverts ReadOnly, so a read-only value gives a disabled
            // entry.
            entry.SetBinding(VisualElement.IsEnabledProperty, new Binding("Personnalisation.ValeurDecimal.ReadOnly", converter: (IValueConverter)FindResource("NegateBooleanConverter")));
            // ValeurDecimal is bound twice: directly to Value, and to Text through
            // DecimalToStringConverter.
            entry.SetBinding(CustomDecimalEntry.ValueProperty, "ValeurDecimal");
            entry.SetBinding(Entry.TextProperty, new Binding("ValeurDecimal", converter: (IValueConverter)FindResource("DecimalToStringConverter")));
            entry.TextChanged += OnModificationText;
            container.Children.Add(entry);

            return container;
        }
    }
}
