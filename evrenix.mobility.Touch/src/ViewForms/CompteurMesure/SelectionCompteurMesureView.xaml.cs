/*
 * Keeps the page's view model in step with its binding context, and runs that model's load command
 * whenever the page appears or ApplyOnAppearing is called.
 */
using evrenix.mobility.Touch.ViewModels.CompteurMesure;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.CompteurMesure
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionCompteurMesureView : ContentPage, IBasePage
    {
        /// <summary>
        /// This default instance lets loading work even if no matching binding context is ever set.
        /// </summary>
        private SelectionCompteurMesureViewModel _currentViewModel = new SelectionCompteurMesureViewModel();
        public SelectionCompteurMesureView()
        {
            InitializeComponent();
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A binding context of any other type leaves the current model unchanged.
            if (BindingContext != null && BindingContext is SelectionCompteurMesureViewModel)
            {
                _currentViewModel = (SelectionCompteurMesureViewModel)BindingContext;
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            _currentViewModel.LoadCommand.Execute(null);
        }



        public void ApplyOnAppearing()
        {
            // Runs the base appearing logic and the load command again.
            OnAppearing();
        }
    }
}
