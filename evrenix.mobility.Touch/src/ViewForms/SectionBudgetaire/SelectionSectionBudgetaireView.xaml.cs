/*
 * A Xamarin.Forms page that keeps its bound view model, runs its load command each time the page
 * appears, and passes search-box text to its search command. A swipe on the search zone opens or
 * closes that zone by animating its height.
 */
using System;
using System.Threading.Tasks;

using evrenix.mobility.Touch.ViewModels.SectionBudgetaire;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.SectionBudgetaire
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionSectionBudgetaireView : ContentPage, IBasePage
    {
        SelectionSectionBudgetaireViewModel _currentViewModel;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Other binding context types leave the previously stored view model in place.
            if (BindingContext != null && BindingContext is SelectionSectionBudgetaireViewModel)
            {
                _currentViewModel = (SelectionSectionBudgetaireViewModel)BindingContext;
            }
        }

        public SelectionSectionBudgetaireView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Requires the binding context to have been set to the view model before the page
            // appears.
            _currentViewModel.LoadCommand.Execute(null);
        }

        private async void onVisibleSearch(object sender = null, EventArgs e = null)
        {
            // A positive height means the zone is open, so the swipe closes it.
            if (SearchZone.Height > 0)
            {
                await Task.Delay(100);
                search.Unfocus();
                var animate = new Animation(d => SearchZone.HeightRequest = d, 60, 0);
                // Steps every 16 ms over 400 ms; the finish callback pins the height to exactly 0.
                animate.Commit(this, "closeSearch", 16, 400, Easing.CubicIn, (v, c) => SearchZone.HeightRequest = 0);
            }
            else
            {
                var animate = new Animation(d => SearchZone.HeightRequest = d, 0, 60, Easing.CubicOut);
                // Focus moves to the search box only once the zone reaches its 60-unit height.
                animate.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) =>
                {
                    search.Focus();
                });
            }
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_currentViewModel != null)
            {
                _currentViewModel.SearchCommand.Execute(e.NewTextValue);
            }
        }
        private void OnSwipeSearchZone(object sender, SwipedEventArgs e)
        {
            onVisibleSearch();
        }

        public void ApplyOnAppearing()
        {
            // Lets callers rerun the appearing logic, which reloads the view model's data.
            OnAppearing();
        }
    }
}
