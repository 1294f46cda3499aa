/*
 * Handles value-change events raised by the controls in the templates for complementary
 * intervention properties. Each handler takes the FormComplementsViewModel from the sender's
 * BindingContext and stores it in a shared field. It then compares the control's new value with
 * the matching typed value on that view model's Entity. When the values differ, it sends a
 * "saveComplements" message carrying that view model through MessagingCenter. The message is also
 * sent when there is no entity and the user enters a value.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels.Complements;
using core;
using dao;
using static data.Referentiel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ComplementsInterventionTemplates : ResourceDictionary
    {
        public ComplementsInterventionTemplates()
        {
            InitializeComponent();
        }

        public DateTime Date { get; set; }
        public TimeSpan Time { get; set; }

        /// <summary>
        /// Set by every handler before it can notify; NotifyModificationComplements sends whatever
        /// view model was stored last.
        /// </summary>
        FormComplementsViewModel _currentViewModel = null;

        void OnModificationSwitch(object sender, ToggledEventArgs e)
        {
            if (sender == null)
                return;

            _currentViewModel = (FormComplementsViewModel)((Switch)sender).BindingContext;

            var propriete = _currentViewModel?.Entity;
            // With an entity, only a value that differs from ValeurBool counts. Without an entity,
            // only switching on counts, so switching off sends nothing.
            if (propriete != null && e.Value != propriete.ValeurBool)
            {
                NotifyModificationComplements();
            }
            else if (propriete == null && e.Value)
            {
                NotifyModificationComplements();
            }
        }

        void OnModificationText(object sender, TextChangedEventArgs e)
        {
            if (sender == null)
                return;

            bool modification = false;

            _currentViewModel = (FormComplementsViewModel)((InputView)sender).BindingContext;

            var propriete = _currentViewModel?.Entity;
            if (propriete != null)
            {
                switch (((InputView)sender).ClassId)
                {
                    case "decimal":

                        // Spaces are removed and commas become dots, so "1 234,5" parses as 1234.5
                        // under the invariant culture. Text that does not parse leaves
                        // modification false.
                        var newValue = e.NewTextValue.Replace(" ", string.Empty).Replace(",", ".");

                        if (decimal.TryParse(newValue, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal newValueDecimal))
                        {
                            modification = newValueDecimal != propriete.ValeurDecimal;
                        }
                        break;
                    case "integer":

                        // The same cleanup is applied before int.TryParse. Text it rejects leaves
                        // modification false.
                        newValue = e.NewTextValue.Replace(" ", string.Empty).Replace(",", ".");

                        if (int.TryParse(newValue, out int newValueInt))
                        {
                            modification = newValueInt != propriete.ValeurInt;
                        }
                        break;
                    case "string":

                        modification = e.NewTextValue != propriete.ValeurString;
                        break;
                    case "texte":
                        modification = e.NewTextValue != propriete.ValeurTexte;
                        break;
                    // Any other ClassId never notifies.
                    default:
                        break;
                }
            }
            else
            {
                // With no entity, a text change counts only while the control has focus, so a
                // change raised on an unfocused control does not notify.
                if (((View)sender).IsFocused)
                    modification = true;
            }

            if (modification)
                NotifyModificationComplements();
        }

        void OnModificationTime(object sender, PropertyChangedEventArgs e)
        {
            if (sender == null)
                return;

            _currentViewModel = (FormComplementsViewModel)((View)sender).BindingContext;

            var propriete = _currentViewModel?.Entity;
            if (propriete != null)
            {
                // PropertyChanged fires for every property of the picker, so only "Time" is
                // handled. It is compared with the time-of-day part of ValeurDate.
                if (e.PropertyName == "Time")
                {
                    var time = ((TimePicker)sender).Time;
                    if (time != propriete.ValeurDate.TimeOfDay)
                    {
                        NotifyModificationComplements();
                    }
                }
            }
        }
        void NotifyModificationComplements()
        {
            // Does nothing until a handler has set _currentViewModel. Subscribers must listen for
            // this exact message name and sender type.
            if (_currentViewModel != null)
                MessagingCenter.Send<FormComplementsViewModel>(_currentViewModel, "saveComplements");
        }

        void OnModificationDate(object sender, PropertyChangedEventArgs e)
        {
            if (sender == null)
                return;

            _currentViewModel = (FormComplementsViewModel)((View)sender).BindingContext;

            var propriete = _currentViewModel?.Entity;

            // Only the date parts are compared. A cleared (null) date, or a missing entity, never
            // notifies.
            if (e.PropertyName == "NullableDate")
            {
                if (propriete != null && ((CustomNullableDatePicker)sender).NullableDate != null)
                {
                    if (propriete.ValeurDate.Date != ((CustomNullableDatePicker)sender).NullableDate.Value.Date)
                    {
                        NotifyModificationComplements();
                    }
                }
            }
        }

        void OnModificationEnum(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            _currentViewModel = (FormComplementsViewModel)((View)sender).BindingContext;
            var propriete = _currentViewModel?.Entity;
            Picker picker = ((Picker)sender);


            // A SelectedIndex of -1 means nothing is selected, so no comparison is made.
            if (picker.Items?.Count > 0 && picker.SelectedIndex > -1)
            {
                // For ObjId properties, the Id of the selected ModelItem from ItemsSource is
                // compared with ValeurId. For ObjEnum properties, the displayed item text is
                // compared with ValeurString. Other property types never notify. With no entity,
                // any selection notifies.
                if (propriete?.Description?.TypePropriete == CodeLibelles.TypePropriete.ObjId && propriete?.ValeurId != ((ModelItem)picker.ItemsSource[picker.SelectedIndex]).Id)
                {
                    NotifyModificationComplements();
                }
                else if (propriete?.Description?.TypePropriete == CodeLibelles.TypePropriete.ObjEnum && propriete?.ValeurString != picker.Items[picker.SelectedIndex])
                {
                    NotifyModificationComplements();
                }
                else if (propriete == null)
                {
                    NotifyModificationComplements();
                }
            }
        }
    }
}
