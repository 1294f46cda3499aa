/*
 * Compiled XAML page for the person form. Each time the page appears, it asks a
 * FormPersonneViewModel binding context to load its civilités. ApplyOnAppearing lets callers rerun
 * that step on demand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Personne
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormPersonneView : ContentPage, IBasePage
    {
        public FormPersonneView()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // With no FormPersonneViewModel bound yet, the load is skipped until the page appears
            // again.
            if (BindingContext is ViewModels.Personne.FormPersonneViewModel viewModel)
                await viewModel.LoadCivilites();
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
