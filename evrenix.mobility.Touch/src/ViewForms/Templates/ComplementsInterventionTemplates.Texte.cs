/*
 * Builds, in code, a bordered block for entering free text: a legend row with a required-field
 * asterisk above a multi-line editor. Every style, colour, converter and size comes from
 * FindTemplateResource, and every dynamic value comes from bindings against the view's binding
 * context: Libelle, ValeurTexte, ReadOnly, InputTransparent and the two required flags.
 */
using System.ComponentModel;
using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ComplementsInterventionTemplates : ResourceDictionary
    {
        /// <summary>
        /// Looks in this dictionary first and then in the application's resources, so a local key
        /// overrides an app-wide one; returns null when neither has the key or there is no current
        /// application.
        /// </summary>
        private object FindTemplateResource(string key)
        {
            if (TryGetValue(key, out var value))
                return value;
            Application.Current?.Resources.TryGetValue(key, out value);
            return value;
        }

        private object LoadTexteTemplate()
        {
            var frame = new Frame
            {
                Style = (Style)FindTemplateResource("roundedFrame"),
                Margin = new Thickness(10, 5),
                Padding = new Thickness(0)
            };

            var stack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10),
                BackgroundColor = Color.White
            };

            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The star column takes all remaining width for the legend, and the auto column
            // shrinks to fit the asterisk, which keeps it pinned to the right edge.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var legendLabel = new Label();
            Grid.SetColumn(legendLabel, 0);
            Grid.SetRow(legendLabel, 0);
            legendLabel.SetBinding(Label.TextProperty, new Binding("Libelle"));
            legendLabel.Style = (Style)FindTemplateResource("formLegend");
            grid.Children.Add(legendLabel);

            var requiredLabel = new Label();
            Grid.SetColumn(requiredLabel, 1);
            Grid.SetRow(requiredLabel, 0);
            requiredLabel.Text = " *";
            // The asterisk exists in the tree always but shows only while
            // RequiredOrRequiredIfCompleted is true.
            requiredLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("RequiredOrRequiredIfCompleted"));
            requiredLabel.Style = (Style)FindTemplateResource("formLegend");

            // Turns the asterisk to the invalid colour when the converted ValeurTexte matches
            // "False".
            var emptyValueTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("ValeurTexte", converter: (IValueConverter)FindTemplateResource("TextRequiredConverter")),
                Value = "False"
            };
            emptyValueTrigger.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = FindTemplateResource("FormNotValidColor")
            });
            requiredLabel.Triggers.Add(emptyValueTrigger);

            // Applies the same invalid colour independently when RequiredIfCompleted matches
            // "False", so either condition alone is enough.
            var requiredIfCompletedTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("RequiredIfCompleted"),
                Value = "False"
            };
            requiredIfCompletedTrigger.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = FindTemplateResource("FormNotValidColor")
            });
            requiredLabel.Triggers.Add(requiredIfCompletedTrigger);

            grid.Children.Add(requiredLabel);
            stack.Children.Add(grid);

            // ClassId tags the editor, and MaxLength caps input at 4000 characters.
            var editor = new CustomBorderedEditor
            {
                ClassId = "texte",
                MaxLength = 4000
            };
            editor.SetBinding(InputView.IsReadOnlyProperty, new Binding("ReadOnly"));
            editor.FontSize = (double)FindTemplateResource("MediumTextSize");
            editor.TextColor = Color.Black;
            editor.SetBinding(Editor.TextProperty, new Binding("ValeurTexte"));
            editor.SetBinding(Editor.PlaceholderProperty, new Binding("Libelle"));
            // With TextChanges the editor grows in height as lines are added instead of scrolling.
            editor.AutoSize = EditorAutoSizeOption.TextChanges;
            editor.PlaceholderColor = Color.LightGray;
            editor.SetBinding(VisualElement.InputTransparentProperty, new Binding("InputTransparent"));
            editor.FontFamily = (string)FindTemplateResource("RegularFont");
            // Each text change also calls OnModificationText, in addition to the two-way
            // ValeurTexte binding.
            editor.TextChanged += OnModificationText;
            stack.Children.Add(editor);

            frame.Content = stack;
            return frame;
        }
    }
}
