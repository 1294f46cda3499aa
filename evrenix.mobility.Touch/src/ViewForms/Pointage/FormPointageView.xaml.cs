/*
 * Loads the view model once when the page first appears, sets horizontal padding by device type,
 * and flags unsaved edits. Each change handler compares the control's new value with the value
 * held by the view model's entity, or its SousLigneDepense, and sets HasModification to true when
 * they differ. Nothing here sets it back to false. The view model is created with the page and
 * replaced when a FormPointageViewModel is bound.
 */
using System;
using System.ComponentModel;
using core;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels.Pointage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Pointage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormPointageView : ContentPage, IBasePage
    {
        private bool _firstAppearing = true;
        /// <summary>
        /// Default instance, kept when the binding context is null or of another type.
        /// </summary>
        private FormPointageViewModel currentViewModel = new FormPointageViewModel();

        public FormPointageView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext != null && BindingContext is FormPointageViewModel vm)
            {
                // OnAppearing loads whichever instance is current, so a bound model must be set
                // before the first appearance to be the one loaded.
                currentViewModel = (FormPointageViewModel)BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The flag is cleared only after LoadCommand runs, so later appearances do not reload
            // and any edits made since are kept.
            if (_firstAppearing)
            {
                currentViewModel.LoadCommand.Execute(null);
                _firstAppearing = false;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Runs on every size allocation, such as a rotation: tablets get 30 units left and
            // right, other devices 10, and top and bottom stay 0.
            content.Padding = Device.Idiom.Equals(TargetIdiom.Tablet) ?
                                new Thickness(30, 0) : new Thickness(10, 0);
        }

        private void OnModificationRealise(object sender, ToggledEventArgs e)
        {
            if (currentViewModel.Entity != null && currentViewModel.Realise != currentViewModel.Entity.Realise)
            {
                currentViewModel.HasModification = true;
            }
        }
        private void OnModificationTime(object sender, PropertyChangedEventArgs e)
        {
            // PropertyChanged fires for every property, so only "Time" is checked, and only
            // against the time-of-day part of DateAchatVente.
            if (e.PropertyName == "Time" && currentViewModel.Entity != null &&
                currentViewModel.Entity.DateAchatVente.TimeOfDay != ((TimePicker)sender).Time)
            {
                currentViewModel.HasModification = true;
            }
        }

        private void OnModificationTypePointage(object sender, EventArgs e)
        {
            // A selected item whose Tag reads "-1" never counts as a change.
            if (currentViewModel.Entity != null &&
                ((ModelItem)((Picker)sender).SelectedItem).Tag.ToString() != "-1" &&
                ((ModelItem)((Picker)sender).SelectedItem).Tag.ToString() != currentViewModel.Etat)
            {
                currentViewModel.HasModification = true;
            }
        }

        private void OnModificationTauxHoraire(object sender, EventArgs e)
        {
            if (currentViewModel.Entity != null &&
                ((ModelItem)((Picker)sender).SelectedItem).Tag.ToString() != "-1" &&
                ((ModelItem)((Picker)sender).SelectedItem).Tag.ToString() != currentViewModel.TauxHoraire)
            {
                currentViewModel.HasModification = true;
            }
        }

        private void OnModificationDuree(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Time" && currentViewModel.Entity != null &&
                currentViewModel.Entity.DureeAchatVente != ((CustomTimeSpanPicker)sender).Time)
            {
                currentViewModel.HasModification = true;
            }
        }

        private void OnModificationAstreinte(object sender, ToggledEventArgs e)
        {
            // The switch is compared with SousLigneDepense rather than the entity, so both must be
            // present.
            if (currentViewModel.Entity != null && currentViewModel.SousLigneDepense != null && 
                currentViewModel.Astreinte != currentViewModel.SousLigneDepense.Astreinte)
            {
                currentViewModel.HasModification = true;
            }
        }

        private void OnModificationDemande(object sender, TextChangedEventArgs e)
        {
            // When the entity has no ImputationIntervention, typing is never flagged.
            if (currentViewModel?.Entity?.ImputationIntervention != null &&
                currentViewModel?.Entity?.ImputationIntervention?.DescriptifDemande != e.NewTextValue)
            {
                currentViewModel.HasModification = true;
            }
        }

        private void OnModificationCompteRendu(object sender, TextChangedEventArgs e)
        {
            if (currentViewModel?.Entity?.ImputationIntervention != null &&
                currentViewModel?.Entity.ImputationIntervention?.DescriptifCompteRendu != e.NewTextValue)
            {
                currentViewModel.HasModification = true;
            }
        }

        /// <summary>
        /// Runs OnAppearing, including the base call, from outside the page; after the first run it
        /// no longer loads.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
