/*
 * Shows a selection page bound to a SelectionViewModel, running its LoadCommand each time the page
 * appears and sending every search-text change to its SearchCommand. A search zone is toggled by
 * animating its HeightRequest between its current height and 50.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionVilleView : ContentPage, IBasePage
    {
        /// <summary>
        /// Starts with its own instance, so OnAppearing has a view model even if the binding
        /// context never holds one.
        /// </summary>
        private SelectionViewModel _currentViewModel = new SelectionViewModel();
        public SelectionVilleView(SelectionViewModel vm)
        {
            InitializeComponent();
            BindingContext = vm;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other binding context leaves the previous view model in place.
            if (BindingContext != null && BindingContext is SelectionViewModel)
            {
                _currentViewModel = (SelectionViewModel)BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _currentViewModel.LoadCommand.Execute(null);
        }

        private async void onVisibleSearch(object sender, EventArgs e)
        {
            // A non-zero height means the zone is open, so this branch collapses it to 0.
            if (SearchZone.Height > 0)
            {
                await Task.Delay(100);
                search.Unfocus();
                Animation animate = new Animation(d => SearchZone.HeightRequest = d, SearchZone.Height, 0, Easing.CubicIn);
                animate.Commit(this, "closeSearch", 16, 400);
            }
            else
            {
                // Focus is given only in the finished callback, once the zone has reached 50.
                Animation animate = new Animation(d => SearchZone.HeightRequest = d, 0,50,Easing.CubicOut);
                animate.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) =>
                {
                    search.Focus();
                });
            }
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            var valueCritere = e.NewTextValue;
            _currentViewModel.SearchCommand.Execute(e.NewTextValue);
        }

        public void ApplyOnAppearing()
        {
            // Lets callers rerun the load without the page reappearing.
            OnAppearing();
        }
    }
}
