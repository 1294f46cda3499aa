using Xamarin.Forms;
using Xamarin.Forms.Internals;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;

namespace evrenix.mobility.Touch.ViewForms.Templates {
    public partial class ProprieteDescTemplates : ResourceDictionary {
        private sealed partial class TextFieldTemplate {
            internal ProprieteDescTemplates root;
            internal object LoadDataTemplate() {
                var container = new StackLayout {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(20, 5),
                    BackgroundColor = Color.White
                };
                var nameScope = new NameScope();
                NameScope.SetNameScope(container, nameScope);
                ((INameScope)nameScope).RegisterName("sl-text-container", container);
                if (container.StyleId == null)
                    container.StyleId = "sl-text-container";
                container.SetBinding(BindableObject.BindingContextProperty, new Binding("Parent.BindingContext", source: container));

                var header = new Grid {
                    ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, *"),
                    RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("*"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var legend = new Label();
                Grid.SetColumn(legend, 0);
                Grid.SetRow(legend, 0);
                legend.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)LookupResource("ToUpperConverter"), source: Trad.valeur_lue));
                legend.Style = (Style)LookupResource("formLegend");
                header.Children.Add(legend);

                var requiredMark = new Label {
                    Text = " *",
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetColumn(requiredMark, 1);
                Grid.SetRow(requiredMark, 0);
                requiredMark.SetBinding(VisualElement.IsVisibleProperty, new Binding("Personnalisation.ValeurTexte.Required"));
                requiredMark.Style = (Style)LookupResource("formLegend");
                var emptyTrigger = new DataTrigger(typeof(Label)) {
                    Binding = new Binding("ValeurTexte", converter: (IValueConverter)LookupResource("TextRequiredConverter")),
                    Value = "False"
                };
                emptyTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = LookupResource("Candy2") });
                requiredMark.Triggers.Add(emptyTrigger);
                header.Children.Add(requiredMark);

                container.Children.Add(header);

                var editor = new CustomBorderedEditor {
                    ClassId = "texte",
                    MaxLength = 4000
                };
                editor.SetBinding(VisualElement.IsEnabledProperty, new Binding("Personnalisation.ValeurTexte.ReadOnly", converter: (IValueConverter)LookupResource("NegateBooleanConverter")));
                editor.FontSize = (double)LookupResource("MediumTextSize");
                editor.TextColor = Color.Black;
                editor.SetBinding(Editor.TextProperty, new Binding("ValeurTexte"));
                editor.SetBinding(Editor.PlaceholderProperty, new Binding(".", converter: (IValueConverter)LookupResource("UpperFirstCharConverter"), source: Trad.proprieteDesc_value_placeholder));
                editor.AutoSize = EditorAutoSizeOption.TextChanges;
                editor.PlaceholderColor = Color.LightGray;
                editor.FontFamily = (string)LookupResource("RegularFont");
                editor.TextChanged += root.OnModificationText;
                container.Children.Add(editor);

                return container;
            }

            private object LookupResource(string key) {
                if (root != null && root.TryGetValue(key, out var value))
                    return value;
                return Application.Current.Resources[key];
            }
        }
    }
}
