/*
 * Keeps a view model that a matching binding context replaces, and has it load each time the page
 * appears.
 */
using evrenix.mobility.Touch.ViewModels.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeModelesSignaturesView : ContentPage
    {
        /// <summary>
        /// Default instance, so OnAppearing has a view model even if no matching binding context is
        /// ever set.
        /// </summary>
        ListeModelesSignaturesViewModel currentViewModel = new ListeModelesSignaturesViewModel();

        public ListeModelesSignaturesView()
        {
            InitializeComponent ();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other binding context type is ignored, keeping the previous view model.
            if (BindingContext != null && BindingContext is ListeModelesSignaturesViewModel)
            {
                currentViewModel = (ListeModelesSignaturesViewModel)BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not just the first.
            currentViewModel.LoadCommand.Execute(false);
        }
    }
}
