/*
 * Builds, in code, the visual tree for one integer field: a rounded frame holding a stack with a
 * title-and-asterisk grid above a numeric entry. Every binding has no explicit source, so each
 * resolves against the binding context the frame receives. Styles, converters, colours and sizes
 * come from FindResource, which searches the owning dictionary before the application's resources.
 * `root` must be assigned before `LoadDataTemplate` runs, because the entry's TextChanged handler
 * is taken from it.
 */
using global::Xamarin.Forms;

using global::evrenix.mobility.Touch.CustomControls;
namespace evrenix.mobility.Touch.ViewForms.Templates
{
	public partial class ComplementsInterventionTemplates : global::Xamarin.Forms.ResourceDictionary
	{
		private sealed partial class IntegerComplementTemplate
		{
			/// <summary>
			/// Owning dictionary; it supplies both the first resource lookup scope and the
			/// text-change handler.
			/// </summary>
			internal ComplementsInterventionTemplates root;
			/// <summary>
			/// Each call creates a completely new tree, so no control is shared between the items
			/// that use this template.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var frame = new Frame();
				frame.Style = (Style)FindResource("roundedFrame");
				frame.SetValue(View.MarginProperty, new Thickness(10d, 5d));
				frame.SetValue(Layout.PaddingProperty, new Thickness(0d));

				var stackLayout = new StackLayout();
				stackLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Vertical);
				stackLayout.SetValue(Layout.PaddingProperty, new Thickness(10d));
				stackLayout.SetValue(VisualElement.BackgroundColorProperty, Color.White);

				var grid = new Grid();
				// The title takes all remaining width, while the second column shrinks to the
				// width of the asterisk.
				grid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,Auto"));
				grid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("*"));
				grid.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);

				var titleLabel = new Label();
				titleLabel.SetValue(Grid.ColumnProperty, 0);
				titleLabel.SetValue(Grid.RowProperty, 0);
				titleLabel.SetBinding(Label.TextProperty, new Binding("Libelle"));
				titleLabel.Style = (Style)FindResource("formLegend");
				grid.Children.Add(titleLabel);

				var requiredLabel = new Label();
				requiredLabel.SetValue(Grid.ColumnProperty, 1);
				requiredLabel.SetValue(Grid.RowProperty, 0);
				requiredLabel.SetValue(Label.TextProperty, " *");
				// The asterisk shows only when RequiredOrRequiredIfCompleted is true; its colour
				// comes from the two triggers below.
				requiredLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("RequiredOrRequiredIfCompleted"));
				requiredLabel.Style = (Style)FindResource("formLegend");

				// Turns the asterisk to FormNotValidColor when NumberRequiredConverter, applied to
				// ValeurInt, produces a value equal to "False".
				var valueMissingTrigger = new DataTrigger(typeof(Label));
				valueMissingTrigger.Binding = new Binding("ValeurInt", converter: (IValueConverter)FindResource("NumberRequiredConverter"));
				valueMissingTrigger.Value = "False";
				var valueMissingSetter = new Setter();
				valueMissingSetter.Property = Label.TextColorProperty;
				valueMissingSetter.Value = FindResource("FormNotValidColor");
				valueMissingTrigger.Setters.Add(valueMissingSetter);
				requiredLabel.Triggers.Add(valueMissingTrigger);

				// Sets the same colour as the previous trigger, so either condition on its own is
				// enough to mark the field.
				var requiredIfCompletedTrigger = new DataTrigger(typeof(Label));
				requiredIfCompletedTrigger.Binding = new Binding("RequiredIfCompleted");
				requiredIfCompletedTrigger.Value = "False";
				var requiredIfCompletedSetter = new Setter();
				requiredIfCompletedSetter.Property = Label.TextColorProperty;
				requiredIfCompletedSetter.Value = FindResource("FormNotValidColor");
				requiredIfCompletedTrigger.Setters.Add(requiredIfCompletedSetter);
				requiredLabel.Triggers.Add(requiredIfCompletedTrigger);

				grid.Children.Add(requiredLabel);
				stackLayout.Children.Add(grid);

				var integerEntry = new CustomIntegerEntry();
				integerEntry.SetValue(Element.ClassIdProperty, "integer");
				integerEntry.SetBinding(CustomIntegerEntry.DigitsProperty, new Binding("DescriptionModel.Digits"));
				integerEntry.SetBinding(InputView.IsReadOnlyProperty, new Binding("ReadOnly"));
				integerEntry.FontFamily = (string)FindResource("RegularFont");
				// Bound to the same ValeurInt the asterisk trigger watches, so changes that reach
				// ValeurInt also re-evaluate its colour.
				integerEntry.SetBinding(CustomIntegerEntry.ValueProperty, new Binding("ValeurInt"));
				integerEntry.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
				integerEntry.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
				integerEntry.SetValue(Entry.TextColorProperty, Color.Black);
				// Unlike the Style casts, this unboxing throws if the resource is missing, because
				// FindResource then returns null.
				integerEntry.FontSize = (double)FindResource("MediumTextSize");
				integerEntry.SetValue(InputView.KeyboardProperty, Keyboard.Numeric);
				integerEntry.SetBinding(VisualElement.InputTransparentProperty, new Binding("InputTransparent"));
				// The handler is subscribed once for each entry this template creates, and every
				// one of them calls into the same dictionary.
				integerEntry.TextChanged += root.OnModificationText;

				var readOnlyTrigger = new DataTrigger(typeof(CustomIntegerEntry));
				readOnlyTrigger.Binding = new Binding("ReadOnly");
				// Greys the entry's text while the bound ReadOnly value matches "true".
				readOnlyTrigger.Value = "true";
				var readOnlySetter = new Setter();
				readOnlySetter.Property = Entry.TextColorProperty;
				readOnlySetter.Value = Color.LightGray;
				readOnlyTrigger.Setters.Add(readOnlySetter);
				integerEntry.Triggers.Add(readOnlyTrigger);

				stackLayout.Children.Add(integerEntry);
				frame.SetValue(ContentView.ContentProperty, stackLayout);
				return frame;
			}

			/// <summary>
			/// Looks in the owning dictionary first, so its keys shadow application-level resources
			/// with the same name. Returns null when neither scope has the key or both scopes are
			/// absent.
			/// </summary>
			private object FindResource(string key)
			{
				if (root != null && root.TryGetValue(key, out var value))
					return value;
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
					return value;
				return null;
			}
		}
	}
}
