/*
 * A Xamarin.Forms page that runs its view model's LoadCommand each time it appears, and lets
 * callers force the same load through ApplyOnAppearing.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewModels.Parc;
using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionReparableView : ContentPage, IBasePage
    {
        /// <summary>
        /// The default instance keeps OnAppearing from dereferencing null when no matching binding
        /// context is set.
        /// </summary>
        SelectionReparableViewModel _currentViewModel = new SelectionReparableViewModel();

        public SelectionReparableView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A binding context of another type leaves the previous view model in use.
            if (BindingContext != null && BindingContext is SelectionReparableViewModel)
            {
                _currentViewModel = ((SelectionReparableViewModel)BindingContext);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the data reloads each time.
            _currentViewModel.LoadCommand.Execute(null);
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
