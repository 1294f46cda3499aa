/*
 * Builds, in code, the row view for a yes/no item: a rounded frame around a horizontal stack
 * holding a three-column grid with a bound caption, a required-marker asterisk and a switch bound
 * to ValeurBool. Every style, converter and colour is looked up by key through FindResource, which
 * checks this dictionary before the application's resources. All bindings are by property path, so
 * the view takes its values from whatever binding context it is later given. The switch's Toggled
 * event is routed to OnModificationSwitch.
 */
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ComplementsInterventionTemplates : ResourceDictionary
    {
        internal View CreateBooleanComplementView()
        {
            var frame = new Frame
            {
                Style = (Style)FindResource("roundedFrame"),
                Margin = new Thickness(10d, 5d),
                Padding = new Thickness(0d)
            };

            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10d),
                BackgroundColor = Color.White
            };

            var grid = new Grid
            {
                ColumnSpacing = 5d,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Column 0 takes all remaining width for the caption, while columns 1 and 2 shrink to
            // the asterisk and the switch.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var labelLibelle = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)FindResource("formLegend"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(labelLibelle, 0);
            Grid.SetRow(labelLibelle, 0);
            labelLibelle.SetBinding(Label.TextProperty, "Libelle");
            grid.Children.Add(labelLibelle);

            var labelRequired = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Text = "* "
            };
            Grid.SetColumn(labelRequired, 1);
            Grid.SetRow(labelRequired, 0);
            // The asterisk is visible only while RequiredOrRequiredIfCompleted is true.
            labelRequired.SetBinding(VisualElement.IsVisibleProperty, "RequiredOrRequiredIfCompleted");
            labelRequired.Style = (Style)FindResource("formLegend");

            // When ValeurBool, passed through BoolRequiredConverter, matches the trigger value
            // "False", the asterisk takes the not-valid colour.
            var valueTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("ValeurBool", converter: (IValueConverter)FindResource("BoolRequiredConverter")),
                Value = "False"
            };
            valueTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("FormNotValidColor") });
            labelRequired.Triggers.Add(valueTrigger);

            // This second trigger sets the same colour on its own when RequiredIfCompleted matches
            // "False", so either condition is enough to colour the asterisk.
            var requiredIfCompletedTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("RequiredIfCompleted"),
                Value = "False"
            };
            requiredIfCompletedTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("FormNotValidColor") });
            labelRequired.Triggers.Add(requiredIfCompletedTrigger);
            grid.Children.Add(labelRequired);

            var switchValeur = new Switch
            {
                Style = (Style)FindResource("style_Switch"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumn(switchValeur, 2);
            Grid.SetRow(switchValeur, 0);
            switchValeur.SetBinding(Switch.IsToggledProperty, "ValeurBool");
            switchValeur.SetBinding(VisualElement.InputTransparentProperty, "InputTransparent");
            // IsEnabled comes from ReadOnly run through NegateBooleanConverter, while
            // InputTransparent is bound separately above.
            switchValeur.SetBinding(VisualElement.IsEnabledProperty, new Binding("ReadOnly", converter: (IValueConverter)FindResource("NegateBooleanConverter")));
            // Each call creates a new switch and subscribes the handler to it.
            switchValeur.Toggled += OnModificationSwitch;
            grid.Children.Add(switchValeur);

            stack.Children.Add(grid);
            frame.Content = stack;
            return frame;
        }

        private object FindResource(string key)
        {
            // Keys found in this dictionary win over the same keys in the application resources.
            if (TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // An unknown key gives null, so the casts at the call sites produce a null style,
            // converter or colour instead of throwing.
            return null;
        }
    }
}
