/*
 * Code-behind for an intervention times form that tracks whether the user has changed anything.
 * The constructor binds the view model, and the binding-context override caches it in
 * currentViewModel. Each change handler compares an edited value with the matching value on the
 * view model's Entity. Any difference sets HasModificationFormulaire to true; these handlers never
 * reset it to false.
 */
using evrenix.mobility.Touch.ViewModels.Intervention;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormInterventionTempsView : ContentView
    {
        /// <summary>
        /// Set only in OnBindingContextChanged. It stays null when the context is not a
        /// FormInterventionViewModel, and every handler then does nothing.
        /// </summary>
        FormInterventionViewModel currentViewModel = null;

        public FormInterventionTempsView(FormInterventionViewModel vm)
        {
            InitializeComponent();

            if (vm != null)
            {
                // Assigning BindingContext runs OnBindingContextChanged, which fills
                // currentViewModel, so this line must come before the Load call below. A null vm
                // skips both steps.
                this.BindingContext = vm;
                currentViewModel.Load(false);
            }

        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (this.BindingContext != null)
                if (this.BindingContext is FormInterventionViewModel)
                    currentViewModel = (FormInterventionViewModel)this.BindingContext;
        }

        /// <summary>
        /// One handler serves three TimePickers. It finds the sender by reference and compares its
        /// Time with the time of day of the matching entity date. For example, a DateOuverture at
        /// 09:00 and a picker showing 09:15 differ, so the flag is set.
        /// </summary>
        void OnModificationTime(object sender, PropertyChangedEventArgs e)
        {
            var timePicker = (TimePicker)sender;
            // Other property changes on the picker, such as focus, are ignored.
            if (e.PropertyName == "Time")
            {
                if (currentViewModel is not null)
                    if (currentViewModel.Entity != null)
                    {
                        if (timePicker.Equals(DateOuvertureResponseTime))
                        {
                            if (!timePicker.Time.Equals(currentViewModel.Entity.DateOuverture.TimeOfDay))
                                currentViewModel.HasModificationFormulaire = true;
                        }
                        else if (timePicker.Equals(DateButeeResponseTime))
                        {
                            if (!timePicker.Time.Equals(currentViewModel.Entity.DateButee.TimeOfDay))
                                currentViewModel.HasModificationFormulaire = true;
                        }
                        else if (timePicker.Equals(DateRemiseEnServiceResponseTime))
                        {
                            if (!timePicker.Time.Equals(currentViewModel.Entity.DateRemiseEnService.TimeOfDay))
                                currentViewModel.HasModificationFormulaire = true;
                        }
                    }
            }
        }

        /// <summary>
        /// The switch's new state is checked against the entity's ALire value.
        /// </summary>
        void OnModificationSwitch(object sender, ToggledEventArgs e)
        {
            if (currentViewModel is not null)
                if (currentViewModel.Entity is not null)
                    if (currentViewModel.Entity.ALire != ((Switch)sender).IsToggled)
                        currentViewModel.HasModificationFormulaire = true;

        }

        /// <summary>
        /// Compares the view model's bound duration with the entity's stored duration rather than
        /// reading the sender.
        /// </summary>
        void OnModificationTimeSpanDureeArret(object sender, PropertyChangedEventArgs e)
        {
            if (currentViewModel?.Entity != null)
                if (currentViewModel.DureeArret != currentViewModel.Entity.DureeArret)
                    currentViewModel.HasModificationFormulaire = true;
        }

        void OnModificationDemandeTime(object sender, PropertyChangedEventArgs e)
        {
            if (currentViewModel?.Entity != null)
                if (currentViewModel.DateHeureAppel != currentViewModel.Entity.DateHeureAppel)
                    currentViewModel.HasModificationFormulaire = true;
        }

        /// <summary>
        /// Works the same way as the other duration handler, for the repair duration.
        /// </summary>
        void OnModificationTimeSpanDureeReparation(object sender, PropertyChangedEventArgs e)
        {  
            if (currentViewModel?.Entity is not null)
                if (currentViewModel.DureeReparation != currentViewModel.Entity.DureeReparation)
                    currentViewModel.HasModificationFormulaire = true;
        }
    }
}
