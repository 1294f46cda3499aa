/*
 * Builds, in code, the date-and-time editor for a property description: a header holding an
 * uppercased caption and a required asterisk, and below it a date picker beside an optional time
 * picker. The container takes its binding context from its parent, so every child reads
 * ValeurDateView, ValeurHeureView, Required, TimeAllowed and the read-only flag from the parent's
 * object. Styles, fonts and converters are looked up in this dictionary first, then in the
 * application's resources. Picker changes are passed to the OnModificationDate and
 * OnModificationTime handlers.
 */
using System;
using evrenix.mobility.Touch.Cultures;
using Xamarin.Forms.Xaml;

using System.Globalization;
using Xamarin.Forms;
using System.ComponentModel;
using evrenix.mobility.Touch.Converters;
using evrenix.mobility.Touch.CustomControls;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
	public partial class ProprieteDescTemplates : ResourceDictionary
	{

        /// <summary>
        /// Checks this dictionary before the application's resources, so a local entry overrides an
        /// application one with the same key. Callers cast the result directly, so the stored value
        /// must already have the cast type; for example, MediumTextSize must be a double.
        /// </summary>
        private object FindResource(string key)
        {
            if (TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }

        private View CreateDateTimeTemplate()
        {
            var container = new StackLayout
            {
                StyleId = "sl-datetime-container",
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, 5),
                BackgroundColor = Color.White
            };
            // The source is the container itself, so the context follows whatever element the view
            // is added to, and the children inherit it.
            container.SetBinding(BindableObject.BindingContextProperty, new Binding("Parent.BindingContext", source: container));
            // The negating converter enables the whole editor only while ReadOnly is false.
            container.SetBinding(VisualElement.IsEnabledProperty, new Binding("Personnalisation.ValeurDate.ReadOnly", converter: (IValueConverter)FindResource("NegateBooleanConverter")));

            var headerGrid = new Grid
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

            var dateLabel = new Label
            {
                Style = (Style)FindResource("formLegend")
            };
            Grid.SetColumn(dateLabel, 0);
            Grid.SetRow(dateLabel, 0);
            // The path "." with an explicit source shows the Trad.date_lue value itself in upper
            // case, not data from the binding context.
            dateLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("ToUpperConverter"), source: Trad.date_lue));
            headerGrid.Children.Add(dateLabel);

            var requiredLabel = new Label
            {
                Text = " *",
                Style = (Style)FindResource("formLegend"),
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(requiredLabel, 1);
            Grid.SetRow(requiredLabel, 0);
            requiredLabel.SetBinding(VisualElement.IsVisibleProperty, "Required");

            // The asterisk turns the Candy2 color when the converted ValeurDateView matches
            // "False".
            var requiredTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("ValeurDateView", converter: (IValueConverter)FindResource("DateTimeRequiredConverter")),
                Value = "False"
            };
            requiredTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("Candy2") });
            requiredLabel.Triggers.Add(requiredTrigger);
            headerGrid.Children.Add(requiredLabel);

            container.Children.Add(headerGrid);

            var pickersGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var datePicker = new CustomNullableDatePicker
            {
                FontFamily = (string)FindResource("RegularFont"),
                FontSize = (double)FindResource("MediumTextSize"),
                TextColor = Color.Black
            };
            // The same ValeurDateView value also feeds the time picker's LinkedDate and the
            // required-marker trigger.
            datePicker.SetBinding(CustomNullableDatePicker.NullableDateProperty, "ValeurDateView");
            Grid.SetColumn(datePicker, 0);
            datePicker.SetBinding(CustomNullableDatePicker.ReadOnlyProperty, "Personnalisation.ValeurDate.ReadOnly");
            datePicker.SetBinding(CustomNullableDatePicker.IsModificatedProperty, "HasModifications");
            // PropertyChanged fires for any property of the picker, so the handler receives every
            // change, not only changes to the date.
            datePicker.PropertyChanged += OnModificationDate;
            pickersGrid.Children.Add(datePicker);

            var timePicker = new CustomTimePicker
            {
                FontFamily = (string)FindResource("RegularFont"),
                FontSize = (double)FindResource("MediumTextSize"),
                TextColor = Color.Black
            };
            // TimeAllowed drives both visibility and enabling. When it is false, column 1 stays
            // empty but still takes half the width, because both columns are Star.
            timePicker.SetBinding(VisualElement.IsVisibleProperty, "TimeAllowed");
            timePicker.SetBinding(VisualElement.IsEnabledProperty, "TimeAllowed");
            timePicker.SetBinding(TimePicker.TimeProperty, "ValeurHeureView");
            Grid.SetColumn(timePicker, 1);
            timePicker.SetBinding(CustomTimePicker.ReadOnlyProperty, "Personnalisation.ValeurDate.ReadOnly");
            timePicker.SetBinding(CustomTimePicker.LinkedDateProperty, "ValeurDateView");
            timePicker.PropertyChanged += OnModificationTime;
            pickersGrid.Children.Add(timePicker);

            container.Children.Add(pickersGrid);

            // The view has no context of its own until it is given a parent.
            return container;
        }

	}
}
