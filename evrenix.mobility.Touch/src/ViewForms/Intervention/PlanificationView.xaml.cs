/*
 * Xamarin.Forms page for a PlanificationViewModel: setting the binding context caches the typed
 * view model, Cancel closes the modal page, and Save runs the view model's SubmitCommand.
 */
using System;
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.ViewModels.Intervention;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanificationView : ContentPage
    {
        /// <summary>
        /// Stays null until a PlanificationViewModel is bound; other context types leave the
        /// previous value.
        /// </summary>
        private PlanificationViewModel currentViewModel = null;

        public PlanificationView(PlanificationViewModel vm)
        {
            InitializeComponent();
            // Assigning the context raises OnBindingContextChanged, which fills currentViewModel.
            BindingContext = vm;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext != null && BindingContext is PlanificationViewModel)
            {
                currentViewModel = (PlanificationViewModel)BindingContext;
            }
        }

        private void OnCancel(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
        private void OnSaveBtnClick(object sender, EventArgs e)
        {
            // Save does nothing if there is no view model, no command, or CanExecute is false.
            if (currentViewModel?.SubmitCommand != null && currentViewModel.SubmitCommand.CanExecute(null))
                currentViewModel.SubmitCommand.Execute(null);
        }
    }
}
