/*
 * Keeps a ListePrimeViewModel for the page and runs its load command each time the page appears.
 * ApplyOnAppearing lets callers trigger the same reload.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evrenix.mobility.Touch.Services;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.ViewModels.Agenda;

namespace evrenix.mobility.Touch.ViewForms.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListePrimeView : ContentPage, IBasePage
    {
        /// <summary>
        /// Starts as a separate default instance, so OnAppearing has a command even before a
        /// matching binding context arrives.
        /// </summary>
        ListePrimeViewModel currentViewModel = new ListePrimeViewModel();

        public ListePrimeView()
        {
            InitializeComponent();

        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other binding context type is ignored, so the previous view model stays.
            if (this.BindingContext != null && this.BindingContext is ListePrimeViewModel)
            {
                this.currentViewModel = (ListePrimeViewModel)this.BindingContext;
            }
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Passes false as the command parameter on every appearance.
            currentViewModel.LoadCommand.Execute(false);
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
