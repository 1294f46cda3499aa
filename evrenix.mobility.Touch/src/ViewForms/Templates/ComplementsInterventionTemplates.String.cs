/*
 * Builds in code the item template for a text field: a rounded card with a caption row, a
 * required-field asterisk and a single-line entry bound to the item's string value. The factory
 * lambda runs each time the template is realized, so every row gets its own controls. Styles,
 * converter, colors and fonts are read by key from this dictionary at that moment, so those keys
 * must already exist.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evrenix.mobility.Touch.CustomControls;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
	public partial class ComplementsInterventionTemplates : ResourceDictionary
	{
		private DataTemplate LoadDataTemplate()
		{
		var template = new DataTemplate( () =>
			{
				var frame = new Frame
				{
					Style = (Style)this["roundedFrame"],
					Margin = new Thickness(10, 5),
					Padding = new Thickness(0),
				};

				var stackLayout = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					Padding = new Thickness(10),
					BackgroundColor = Color.White,
				};

				// The caption column takes all remaining width, and the asterisk column is only as
				// wide as its content.
				var grid = new Grid
				{
					ColumnDefinitions = { new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition() { Width = GridLength.Auto } },
					RowDefinitions = { new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) } },
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};
	
				var libelleLabel = new Label
				{
					Style = (Style)this["formLegend"],
				};
				Grid.SetColumn(libelleLabel, 0);
				Grid.SetRow(libelleLabel, 0);
				libelleLabel.SetBinding(Label.TextProperty, new Binding("Libelle"));
				grid.Children.Add(libelleLabel);
	
				var requiredLabel = new Label
				{
					Style = (Style)this["formLegend"],
					Text =" *",
				};
				Grid.SetColumn(requiredLabel, 1);
				Grid.SetRow(requiredLabel, 0);
				requiredLabel.SetBinding(Label.IsVisibleProperty, new Binding("RequiredOrRequiredIfCompleted"));
				// The converter's result for ValeurString is compared with the string "False", and
				// a match turns the asterisk to the not-valid color.
				var trigger = new DataTrigger(typeof(Label))
				{
					Binding = new Binding {Converter=(IValueConverter)this["TextRequiredConverter"], Path="ValeurString"},
					Value="False",
				};
				trigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = this["FormNotValidColor"] });
				requiredLabel.Triggers.Add(trigger);
	
				// This trigger also applies that color whenever RequiredIfCompleted is false, so
				// either condition alone is enough.
				var trigger2 = new DataTrigger(typeof(Label))
				{
					Binding = new Binding("RequiredIfCompleted"),
					Value="False",
				};
				trigger2.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = this["FormNotValidColor"] });
				requiredLabel.Triggers.Add(trigger2);
				grid.Children.Add(requiredLabel);
				stackLayout.Children.Add(grid);
	
				var entry = new CustomBorderedEntry
				{
					ClassId = "string",
					MaxLength = 255,
				};
				entry.SetBinding(Entry.IsReadOnlyProperty, new Binding("ReadOnly"));
				entry.FontSize = (double)this["MediumTextSize"];
				// Entry text binds two-way by default, so typing writes back to ValeurString.
				entry.SetBinding(Entry.TextProperty, new Binding("ValeurString"));
				entry.TextColor = Color.Black;
				entry.SetBinding(Entry.PlaceholderProperty, new Binding("Libelle"));
				entry.PlaceholderColor = Color.LightGray;
				entry.FontFamily = (string)this["RegularFont"];
				entry.SetBinding(Entry.InputTransparentProperty, new Binding("InputTransparent"));
				// Values set directly on the entry above override any matching setters in this
				// style.
				entry.Style = (Style)this["formResponse"];
				// Fires on every change in every realized entry.
				entry.TextChanged += (OnModificationText);
				stackLayout.Children.Add(entry);
	
				frame.Content = stackLayout;

				return frame;
			});

		return template;
		}
	}
}
