/*
 * Code-behind for a page that lists interventions. It keeps a view model, which is replaced by any
 * matching BindingContext. Each time the page appears, it runs the load command and sizes the list
 * footer. A search zone is shown or hidden by animating its height between 0 and 60, and the entry
 * is focused once opening finishes. Text changes run the search command, and both menu handlers
 * flip the kebab menu flag and raise "MenuOpen".
 */
using evrenix.mobility.Touch.ViewModels.Intervention;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeInterventionView : ContentPage, IBasePage
    {
        /// <summary>
        /// Created up front so that handlers and OnAppearing have a view model before any binding
        /// context is set.
        /// </summary>
        private ListeInterventionViewModel currentViewModel = new ListeInterventionViewModel();

        public ListeInterventionView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A null or differently typed BindingContext leaves the previous view model in place.
            if (BindingContext != null &&
                BindingContext is ListeInterventionViewModel viewModel)
            {
                currentViewModel = viewModel;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            currentViewModel.LoadCommand.Execute(null);
            // Uses the bottom safe inset when it is positive, otherwise 5; for example, an inset
            // of 34 gives 34 and an inset of 0 gives 5.
            listFooter.HeightRequest = App.SafeAreas.SafeInsets.Bottom > 0 ? App.SafeAreas.SafeInsets.Bottom : 5;
        }

        private async void onVisibleSearch(object sender, EventArgs e)
        {

            // A height above zero means the zone is open, so this branch closes it.
            if (SearchZone.Height > 0)
            {
                await Task.Delay(100);
                search.Unfocus();

                // Close
                var animate = new Animation(
                    (d) => SearchZone.HeightRequest = d,
                    SearchZone.Height,
                    0,
                    Easing.CubicIn,
                    null);

                // Runs from the current height down to 0 over 400 ms, with a frame every 16 ms.
                animate.Commit(this, "closeSearch", 16, 400u);
                return;
            }

            var openAnimate = new Animation(
                (d) => SearchZone.HeightRequest = d,
                0,
                60,
                Easing.CubicOut,
                null);

            openAnimate.Commit(
                this,
                "openSearch",
                16,
                400u,
                Easing.CubicInOut, 
                (a, b) => {
                    search.Focus();
                });
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            currentViewModel.SearchCommand.Execute(null);
        }

        private void OnOpenKebabMenu(object sender, EventArgs e)
        {
            if (currentViewModel != null)
            {
                // Toggles the flag rather than setting it; OnCloseMenu performs the same toggle.
                currentViewModel.IsKebabMenuOpen = !currentViewModel.IsKebabMenuOpen;
                currentViewModel.RaisePropertyChange("MenuOpen");
            }
        }

        private void OnCloseMenu(object sender, EventArgs e)
        {
            if (currentViewModel != null)
            {
                currentViewModel.IsKebabMenuOpen = !currentViewModel.IsKebabMenuOpen;
                currentViewModel.RaisePropertyChange("MenuOpen");
            }
        }

        public void ApplyOnAppearing()
        {
            // Lets outside callers rerun the load and the footer sizing.
            OnAppearing();
        }
    }
}
