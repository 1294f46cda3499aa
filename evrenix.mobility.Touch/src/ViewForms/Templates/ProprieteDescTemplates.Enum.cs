/*
 * Builds, in code, the view of a dropdown-type property for the property description templates: a
 * vertical white panel with an upper-cased legend, a required mark and a Picker bound to the
 * property's item list and selected index. The panel's binding context follows its parent's, so
 * every binding below resolves against the item the surrounding list shows. Styles, converters,
 * sizes and fonts come from FindResource, which searches the parentValues in order and then the
 * application resources. Each change of selection is passed to the root dictionary's
 * OnModificationEnum handler.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using evrenix.mobility.Touch.Cultures;

namespace evrenix.mobility.Touch.ViewForms.Templates {

    public partial class ProprieteDescTemplates : ResourceDictionary {

        private sealed partial class EnumFieldTemplate {
            /// <summary>
            /// Resource holders searched in array order by FindResource; each may be a
            /// ResourceDictionary or a VisualElement whose Resources are read, and the first holder
            /// with the key wins.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Receives the Picker's SelectedIndexChanged, so it must be set before
            /// LoadDataTemplate runs.
            /// </summary>
            internal ProprieteDescTemplates root;

            internal object LoadDataTemplate() {
                var container = new StackLayout();
                var control = new Picker();

                // A fresh name scope per built view lets "sl-enum-container" and "control" resolve
                // inside each copy of the template without clashing with other copies.
                var nameScope = new NameScope();
                NameScope.SetNameScope(container, nameScope);
                ((INameScope)nameScope).RegisterName("sl-enum-container", container);
                if (container.StyleId == null) {
                    container.StyleId = "sl-enum-container";
                }
                ((INameScope)nameScope).RegisterName("control", control);
                if (control.StyleId == null) {
                    control.StyleId = "control";
                }

                container.Orientation = StackOrientation.Vertical;
                // Binding to Parent.BindingContext on the container itself makes the panel take
                // its parent's context once attached; until then the bindings below have nothing
                // to resolve.
                container.SetBinding(BindableObject.BindingContextProperty, new Binding("Parent.BindingContext", source: container));
                container.Padding = new Thickness(20, 5);
                container.BackgroundColor = Color.White;

                var header = new Grid {
                    ColumnDefinitions = new ColumnDefinitionCollection {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    RowDefinitions = new RowDefinitionCollection {
                        new RowDefinition { Height = GridLength.Star }
                    },
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var legend = new Label();
                Grid.SetColumn(legend, 0);
                Grid.SetRow(legend, 0);
                // The path "." with a source binds the translated string itself, so the legend
                // shows Trad.valeur_lue passed through ToUpperConverter.
                legend.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("ToUpperConverter"), source: Trad.valeur_lue));
                legend.Style = (Style)FindResource("formLegend");
                header.Children.Add(legend);

                var requiredMark = new Label();
                Grid.SetColumn(requiredMark, 1);
                Grid.SetRow(requiredMark, 0);
                requiredMark.Text = " *";
                requiredMark.HorizontalOptions = LayoutOptions.StartAndExpand;
                requiredMark.HorizontalTextAlignment = TextAlignment.Start;
                // The star shows only when the bound item marks the value as required.
                requiredMark.SetBinding(VisualElement.IsVisibleProperty, new Binding("Personnalisation.ValeurEnum.Required"));
                requiredMark.Style = (Style)FindResource("formLegend");

                // The converter turns ValeurItemIndex, with the parameter "DEFAULTVALUE", into a
                // value compared with "False"; on a match the star takes the Candy2 colour,
                // marking the missing choice.
                var missingValueTrigger = new DataTrigger(typeof(Label)) {
                    Binding = new Binding("ValeurItemIndex", converter: (IValueConverter)FindResource("PickerRequiredConverter"), converterParameter: "DEFAULTVALUE"),
                    Value = "False"
                };
                missingValueTrigger.Setters.Add(new Setter {
                    Property = Label.TextColorProperty,
                    Value = FindResource("Candy2")
                });
                requiredMark.Triggers.Add(missingValueTrigger);
                header.Children.Add(requiredMark);

                container.Children.Add(header);

                control.SetBinding(Picker.TitleProperty, new Binding(".", converter: (IValueConverter)FindResource("UpperFirstCharConverter"), source: Trad.proprieteDesc_select_value));
                control.SetBinding(Picker.ItemsSourceProperty, new Binding("ValeurItemsDataSource"));
                control.SetBinding(Picker.SelectedIndexProperty, new Binding("ValeurItemIndex"));
                // MediumTextSize must exist and hold a double, since FindResource returns null for
                // an unknown key and the cast needs a boxed double.
                control.FontSize = (double)FindResource("MediumTextSize");
                control.ItemDisplayBinding = new Binding("Title", converter: (IValueConverter)FindResource("UpperFirstCharConverter"));
                control.TitleColor = Color.LightGray;
                control.TextColor = Color.Black;
                control.FontFamily = (string)FindResource("RegularFont");
                control.IsVisible = true;
                // Every selection change, including the one the SelectedIndex binding makes while
                // loading, reaches the root dictionary's handler.
                control.SelectedIndexChanged += root.OnModificationEnum;

                // A read-only value is only greyed out; the Picker stays enabled.
                var readOnlyTrigger = new DataTrigger(typeof(Picker)) {
                    Binding = new Binding("Personnalisation.ValeurEnum.ReadOnly"),
                    Value = "True"
                };
                readOnlyTrigger.Setters.Add(new Setter {
                    Property = Picker.TextColorProperty,
                    Value = Color.LightGray
                });
                control.Triggers.Add(readOnlyTrigger);

                container.Children.Add(control);
                return container;
            }

            /// <summary>
            /// Lookup order is the parentValues first, then Application.Current's resources, and
            /// the result is null when neither has the key.
            /// </summary>
            private object FindResource(string key) {
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        ResourceDictionary resources = parent as ResourceDictionary ?? (parent as VisualElement)?.Resources;
                        if (resources != null && resources.TryGetValue(key, out var value)) {
                            return value;
                        }
                    }
                }
                var appResources = Application.Current?.Resources;
                if (appResources != null && appResources.TryGetValue(key, out var appValue)) {
                    return appValue;
                }
                return null;
            }
        }
    }
}
