/*
 * A Xamarin.Forms page that runs its view model's load command every time it appears. Setting the
 * binding context also replaces the view model that gets loaded.
 */
using evrenix.mobility.Touch.ViewForms;
using evrenix.mobility.Touch.ViewModels.Releve;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Releve
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionNatureReleveView : ContentPage, IBasePage
    {
        /// <summary>
        /// Starts with a default instance, so OnAppearing has a view model even without a binding
        /// context.
        /// </summary>
        private SelectionNatureReleveViewModel _currentViewModel = new SelectionNatureReleveViewModel();
        // -------------------------- CONSTRUCTORS -----------------------------------------

        public SelectionNatureReleveView()
        {
            InitializeComponent();
        }

        public SelectionNatureReleveView(SelectionNatureReleveViewModel vm)
        {
            InitializeComponent();
            BindingContext = vm;
        }


        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A binding context of any other type leaves the previous view model in place.
            if (BindingContext != null && BindingContext is SelectionNatureReleveViewModel)
            {
                this._currentViewModel = (SelectionNatureReleveViewModel)BindingContext;
            }
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            _currentViewModel.LoadCommand.Execute(null);

        }

        /// <summary>
        /// Lets callers rerun the appearing logic, and so the load, outside normal navigation.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
