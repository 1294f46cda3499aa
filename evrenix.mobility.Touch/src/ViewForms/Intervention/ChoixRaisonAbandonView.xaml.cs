/*
 * Shows a page whose view model, cached when the binding context changes, reloads its data each
 * time the page appears or ApplyOnAppearing is called.
 */
using evrenix.mobility.Touch.ViewModels.Intervention;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoixRaisonAbandonView : ContentPage,IBasePage
    {

        ChoixRaisonAbandonViewModel currentViewModel = null;
        public ChoixRaisonAbandonView(ChoixRaisonAbandonViewModel vm)
        {
            InitializeComponent();
            // Assigning the context runs OnBindingContextChanged, which fills currentViewModel
            // before OnAppearing needs it.
            BindingContext = vm;
        }


        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A context of any other type leaves the previously cached view model in place.
            if (BindingContext != null && BindingContext is ChoixRaisonAbandonViewModel)
            {
                currentViewModel = (ChoixRaisonAbandonViewModel)BindingContext;
            }
        }



        protected override void OnAppearing()
        {
            base.OnAppearing();
            currentViewModel.LoadData();
        }
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
