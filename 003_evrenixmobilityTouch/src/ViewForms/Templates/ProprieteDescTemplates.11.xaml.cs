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
		public ProprieteDescTemplates () => InitializeComponent();

        /// <summary>
        /// Looks in this dictionary first and falls back to the application resources; a key found
        /// in neither fails in the application lookup rather than returning null.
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
            // Binding through Parent makes the template take its data from whatever view it is
            // placed in, instead of keeping a context set when it was built.
            container.SetBinding(BindableObject.BindingContextProperty, new Binding("Parent.BindingContext", source: container));
            // The whole block is disabled when the field is read-only; the converter inverts the
            // flag because IsEnabled is the opposite of ReadOnly.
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
            // The marker exists for every field but shows only when the bound context has Required
            // set.
            requiredLabel.SetBinding(VisualElement.IsVisibleProperty, "Required");

            // The converter's result is compared with the string "False", so the marker turns red
            // only when the converter reports the date as missing.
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
            datePicker.SetBinding(CustomNullableDatePicker.NullableDateProperty, "ValeurDateView");
            Grid.SetColumn(datePicker, 0);
            datePicker.SetBinding(CustomNullableDatePicker.ReadOnlyProperty, "Personnalisation.ValeurDate.ReadOnly");
            datePicker.SetBinding(CustomNullableDatePicker.IsModificatedProperty, "HasModifications");
            // The handler is attached to each picker this template creates; it writes straight to
            // the model instead of relying only on the two-way binding.
            datePicker.PropertyChanged += OnModificationDate;
            pickersGrid.Children.Add(datePicker);

            var timePicker = new CustomTimePicker
            {
                FontFamily = (string)FindResource("RegularFont"),
                FontSize = (double)FindResource("MediumTextSize"),
                TextColor = Color.Black
            };
            // Without TimeAllowed the time picker is both hidden and disabled, so a hidden picker
            // cannot take input.
            timePicker.SetBinding(VisualElement.IsVisibleProperty, "TimeAllowed");
            timePicker.SetBinding(VisualElement.IsEnabledProperty, "TimeAllowed");
            timePicker.SetBinding(TimePicker.TimeProperty, "ValeurHeureView");
            Grid.SetColumn(timePicker, 1);
            timePicker.SetBinding(CustomTimePicker.ReadOnlyProperty, "Personnalisation.ValeurDate.ReadOnly");
            // The time picker is also bound to the date so it can react to the chosen date.
            timePicker.SetBinding(CustomTimePicker.LinkedDateProperty, "ValeurDateView");
            timePicker.PropertyChanged += OnModificationTime;
            pickersGrid.Children.Add(timePicker);

            container.Children.Add(pickersGrid);

            return container;
        }

        private void OnModificationDate(object sender, PropertyChangedEventArgs e)
        {
            // Only DatePicker instances are handled; any other sender is ignored.
            var datePicker = (sender as Xamarin.CommunityToolkit.UI.Views.DatePicker);

            if (datePicker == null)
            {
                return;
            }

            switch (e.PropertyName)
            {
                case nameof(Xamarin.CommunityToolkit.UI.Views.DatePicker.Date):
                    {
                        if (datePicker.Date.HasValue)
                        {
                            // RepeatableDateProprieteDescriptif is tested before
                            // DateProprieteDescriptif; if one derives from the other, switching
                            // the order would make the general branch catch both.
                            if (datePicker.BindingContext is RepeatableDateProprieteDescriptif repeatableDateProprieteDescriptif)
                            {
                                repeatableDateProprieteDescriptif.ValeurDate.ValeurDate = datePicker.Date.Value;
                                // The stored time is taken from the picked date itself, so a date
                                // with no time part records "00:00" and overwrites a time chosen
                                // earlier.
                                repeatableDateProprieteDescriptif.ValeurDate.ValeurHeure = datePicker.Date.Value.ToString("HH:mm", CultureInfo.InvariantCulture);
                                repeatableDateProprieteDescriptif.ValeurDate.HasValue = true;
                            }
                            else if (datePicker.BindingContext is DateProprieteDescriptif dateProprieteDescriptif)
                            {
                                dateProprieteDescriptif.ValeurDate.ValeurDate = datePicker.Date.Value;
                                dateProprieteDescriptif.ValeurDate.ValeurHeure = datePicker.Date.Value.ToString("HH:mm", CultureInfo.InvariantCulture);
                                dateProprieteDescriptif.ValeurDate.HasValue = true;
                            }
                        }
                        else
                        {
                            // When the date is cleared, the time and HasValue are cleared too, so
                            // the field never keeps a time without a date.
                            if (datePicker.BindingContext is RepeatableDateProprieteDescriptif repeatableDateProprieteDescriptif)
                            {
                                repeatableDateProprieteDescriptif.ValeurDate.ValeurDate = null;
                                repeatableDateProprieteDescriptif.ValeurDate.ValeurHeure = null;
                                repeatableDateProprieteDescriptif.ValeurDate.HasValue = false;
                            }
                            else if (datePicker.BindingContext is DateProprieteDescriptif dateProprieteDescriptif)
                            {
                                dateProprieteDescriptif.ValeurDate.ValeurDate = null;
                                dateProprieteDescriptif.ValeurDate.ValeurHeure = null;
                                dateProprieteDescriptif.ValeurDate.HasValue = false;
                            }
                        }

                        // The tab is resized only when the main page is a TouchEvrenixTemplate
                        // with an object under edit; the resize is queued on the main thread so it
                        // runs after the value change finishes.
                        var parentToUpdate = (Application.Current.MainPage as Presentation.TouchEvrenixTemplate)?.CurrentObjectEditable;
                        if (parentToUpdate != null)
                            Application.Current.MainPage.Dispatcher.BeginInvokeOnMainThread(() => ((Presentation.TouchEvrenixTemplate)parentToUpdate).ResizeTab());
                    }
                    break;
            }

        }

        private void OnModificationTime(object sender, PropertyChangedEventArgs e)
        {
            var timePicker = (sender as TimePicker);

            if (timePicker == null)
            {
                return;
            }

            switch (e.PropertyName)
            {
                case nameof(TimePicker.Time):
                    {
                        // TimeSpan is a value type, so the null test always passes; only midnight
                        // (00:00) counts as empty here, so picking 00:00 clears the stored date
                        // and time instead of saving midnight.
                        if (timePicker.Time != null && timePicker.Time != TimeSpan.Zero)
                        {
                            if (timePicker.BindingContext is RepeatableDateProprieteDescriptif repeatableDateProprieteDescriptif)
                            {
                                // The escaped colon is required because custom TimeSpan formats
                                // treat ':' as a literal only when escaped; hh is the hours part,
                                // so 9h05 gives "09:05".
                                repeatableDateProprieteDescriptif.ValeurDate.ValeurHeure = timePicker.Time.ToString(@"hh\:mm");
                                // Choosing a time resets the stored date to today's date,
                                // replacing any date already picked; ValeurHeure carries the
                                // chosen time, ValeurDate only the day.
                                repeatableDateProprieteDescriptif.ValeurDate.ValeurDate = DateTime.Now.Date;
                                repeatableDateProprieteDescriptif.ValeurDate.HasValue = true;
                            }
                            else if (timePicker.BindingContext is DateProprieteDescriptif dateProprieteDescriptif)
                            {
                                dateProprieteDescriptif.ValeurDate.ValeurHeure = timePicker.Time.ToString(@"hh\:mm");
                                dateProprieteDescriptif.ValeurDate.ValeurDate = DateTime.Now.Date;
                                dateProprieteDescriptif.ValeurDate.HasValue = true;

                            }
                        }
                        else
                        {
                            // Clearing the time (or choosing 00:00) also removes the date, the
                            // same as clearing the date picker does.
                            if (timePicker.BindingContext is RepeatableDateProprieteDescriptif repeatableDateProprieteDescriptif)
                            {
                                repeatableDateProprieteDescriptif.ValeurDate.ValeurHeure = null;
                                repeatableDateProprieteDescriptif.ValeurDate.ValeurDate = null;
                                repeatableDateProprieteDescriptif.ValeurDate.HasValue = false;
                            }
                            else if (timePicker.BindingContext is DateProprieteDescriptif dateProprieteDescriptif)
                            {
                                dateProprieteDescriptif.ValeurDate.ValeurHeure = null;
                                dateProprieteDescriptif.ValeurDate.ValeurDate = null;
                                dateProprieteDescriptif.ValeurDate.HasValue = false;
                            }
                        }
                        var parentToUpdate = (Application.Current.MainPage as Presentation.TouchEvrenixTemplate)?.CurrentObjectEditable;
                        if (parentToUpdate != null)
                            Application.Current.MainPage.Dispatcher.BeginInvokeOnMainThread(() => ((Presentation.TouchEvrenixTemplate)parentToUpdate).ResizeTab());
                    }
                    break;

            }

        }

	}
}
