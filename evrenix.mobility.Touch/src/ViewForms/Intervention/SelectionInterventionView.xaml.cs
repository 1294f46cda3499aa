/*
 * Page that runs its view model's load command whenever it appears, runs its search command on
 * every search-text change, and toggles a search zone open or closed with an animation. The view
 * model comes from the binding context when that context is a SelectionInterventionViewModel;
 * otherwise a default instance is used.
 */
using evrenix.mobility.Touch.ViewModels.Intervention;
using Plugin.NFC;

using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionInterventionView : ContentPage, IBasePage
    {
        /// <summary>
        /// Default instance, so OnAppearing and Search_TextChanged have a view model before any
        /// binding context is set.
        /// </summary>
        SelectionInterventionViewModel _currentViewModel = new SelectionInterventionViewModel();
        public SelectionInterventionView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other context type keeps the previous view model.
            if (BindingContext != null && BindingContext is SelectionInterventionViewModel)
            {
                _currentViewModel = (SelectionInterventionViewModel)BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _currentViewModel.LoadCommand.Execute(null);
        }
        

        /// <summary>
        /// Lets other code re-run the load command outside the page lifecycle.
        /// </summary>
        public void ApplyOnAppearing()
        {
            this.OnAppearing();
        }

        private async void OnVisibleSearch(object sender, EventArgs e)
        {
            // A positive height means the zone is open, so it animates from 50 to 0 over 400 ms;
            // the finish callback sets the height to exactly 0.
            if (SearchZone.Height > 0)
            {
                await Task.Delay(100);
                search.Unfocus();
                var animate = new Animation((d) => SearchZone.HeightRequest = d, 50, 0);

                animate.Commit(this, "closeSearch", 16, 400, Easing.CubicIn, (v, c) => SearchZone.HeightRequest = 0);
            }
            else
            {
                var animate = new Animation((d) => SearchZone.HeightRequest = d, 0, 50, Easing.CubicOut);

                // Focus is given only after the opening animation finishes.
                animate.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) =>
                {
                    search.Focus();
                });
            }
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            _currentViewModel.SearchCommand.Execute(null);
        }
    }
}
