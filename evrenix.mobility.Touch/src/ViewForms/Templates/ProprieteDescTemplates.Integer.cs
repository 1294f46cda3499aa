/*
 * Builds a reusable row template for editing an integer value: a horizontal layout holding a
 * header grid (uppercased legend plus a required-marker asterisk) above an integer entry. The row
 * takes its data context from its parent's context, so every relative binding below resolves
 * against that object's ValeurInt, Digits and Personnalisation.ValeurInt settings.
 * CreateIntegerTemplate must run before IntegerTemplate is read, since the field stays null until
 * then.
 */
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evrenix.mobility.Touch.Cultures;

namespace evrenix.mobility.Touch.ViewForms.Templates {
	public partial class ProprieteDescTemplates : ResourceDictionary {
		private DataTemplate IntegerTemplate;

        private void CreateIntegerTemplate()
        {
            IntegerTemplate = new DataTemplate(() => {
                // Create the views
                var sl = new StackLayout {
					StyleId = "sl-int-container",
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(20, 5),
					BackgroundColor = Color.White,
                };
				// Binding with source sl makes the row follow whatever context its parent carries
				// once attached, rather than the template item's own context.
				sl.SetBinding(BindableObject.BindingContextProperty, new Binding("Parent.BindingContext", source: sl));

				var grid = new Grid() {
					ColumnDefinitions = {
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star }
					},
					RowDefinitions = { 
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                    },
					HorizontalOptions = LayoutOptions.FillAndExpand
				};

				var leftLabel = new Label {
					Style = (Style)Application.Current.Resources["formLegend"]
				};
				Grid.SetColumn(leftLabel, 0);
				Grid.SetRow(leftLabel, 0);
				// The legend is not data-bound: it shows a fixed translated string run through
				// ToUpperConverter.
				leftLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)Application.Current.Resources["ToUpperConverter"], source: Trad.valeur_lue));
				grid.Children.Add(leftLabel);


				var rightLabel = new Label {
					Text = " *",
					HorizontalOptions = LayoutOptions.StartAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					Style = (Style)Application.Current.Resources["formLegend"],
				};
				Grid.SetColumn(rightLabel, 1);
				Grid.SetRow(rightLabel, 0);
				// The asterisk is visible only while the Required flag is true.
				rightLabel.SetBinding(Label.IsVisibleProperty, new Binding("Personnalisation.ValeurInt.Required"));
				// When NumberRequiredConverter's result for ValeurInt matches "False", the
				// asterisk turns Candy2 instead of the style's colour.
				rightLabel.Triggers.Add(new DataTrigger(typeof(Label)) {
					Binding = new Binding(@"ValeurInt", converter: (IValueConverter)Application.Current.Resources["NumberRequiredConverter"]),
					Value = "False",
					Setters = {
						new Setter {
							Property = Label.TextColorProperty,
							Value = Application.Current.Resources["Candy2"]
						}
					}
				});

				grid.Children.Add(rightLabel);

				sl.Children.Add(grid);

				var entry = new CustomControls.CustomIntegerEntry() {
					ClassId = "integer"
				};
				entry.SetBinding(CustomControls.CustomIntegerEntry.DigitsProperty, new Binding("Digits"));

				// The entry is enabled exactly when ReadOnly is false, via NegateBooleanConverter.
				entry.SetBinding(CustomControls.CustomIntegerEntry.IsEnabledProperty, new Binding("Personnalisation.ValeurInt.ReadOnly", 
					converter: (IValueConverter)Application.Current.Resources["NegateBooleanConverter"]));

				entry.FontFamily = (string)Application.Current.Resources["RegularFont"];
				// ValeurInt feeds both the control's Value and its Text, so either path reflects
				// the same source value.
				entry.SetBinding(CustomControls.CustomIntegerEntry.ValueProperty, new Binding("ValeurInt"));
				entry.SetBinding(Entry.TextProperty, new Binding("ValeurInt"));
				entry.SetBinding(Entry.PlaceholderProperty, new Binding(".", converter: (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"], source: Trad.proprieteDesc_value_placeholder));
				entry.PlaceholderColor = Color.LightGray;
				entry.VerticalOptions = LayoutOptions.FillAndExpand;
                entry.HorizontalOptions = LayoutOptions.FillAndExpand;
                entry.TextColor = Color.Black;
                entry.FontSize = (double)Application.Current.Resources["MediumTextSize"];
                entry.Keyboard = Keyboard.Numeric;

                // Each row created by the template attaches its own handler for text edits.
                entry.TextChanged += OnModificationText;

                // While ReadOnly matches "true", this trigger overrides the black text colour set
                // above with light gray.
                entry.Triggers.Add(new DataTrigger(typeof(CustomControls.CustomIntegerEntry)) {
                    Binding = new Binding(@"Personnalisation.ValeurInt.ReadOnly"),
                    Value = "true",
                    Setters = {
						new Setter {
							Property = Entry.TextColorProperty,
							Value = Color.LightGray
						}
                    }
                });

				sl.Children.Add(entry);

				return sl;
            });
        }
    }
}
