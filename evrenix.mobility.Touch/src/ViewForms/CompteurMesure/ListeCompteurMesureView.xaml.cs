/*
 * Shows a list of counter readings from a view model, reloading it each time the page appears and
 * passing every search-box edit to the view model's search command. A swipe opens or closes a
 * search strip by animating its height between 0 and 60. The view model field is replaced whenever
 * the binding context becomes a matching view model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.CompteurMesure;
using evrenix.mobility.Touch.ViewModels;
using evrenix.mobility.Touch.CustomControls;

namespace evrenix.mobility.Touch.ViewForms.CompteurMesure
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeCompteurMesureView : ContentPage, IBasePage
    {
        /// <summary>
        /// The default instance keeps OnAppearing from hitting null when no matching binding
        /// context is set.
        /// </summary>
        ListeCompteurMesureViewModel currentViewModel = new ListeCompteurMesureViewModel();

        public ListeCompteurMesureView()
        {
            InitializeComponent();
        }


        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (this.BindingContext != null && this.BindingContext is ListeCompteurMesureViewModel)
            {
                currentViewModel = (ListeCompteurMesureViewModel)BindingContext;
            }

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            currentViewModel.RefreshFactoryEntity();
            currentViewModel.LoadCompteursCommand.Execute(null);
        }
        private async void onVisibleSearch(object sender = null, EventArgs e = null)
        {
            // A height above zero means the strip is open, so it is closed: after 100 ms the entry
            // loses focus and the height shrinks from 60 to 0 over 400 ms, and the finish callback
            // sets it to exactly 0.
            if (SearchZone.Height > 0)
            {
                await Task.Delay(100);
                search.Unfocus();
                Animation animate = new Animation(d => SearchZone.HeightRequest = d, 60, 0);
                animate.Commit(this, "closeSearch", 16, 400, Easing.CubicIn, (d, c) => SearchZone.HeightRequest = 0);
            }
            else
            {

                Animation animate = new Animation(d => SearchZone.HeightRequest = d, 0, 60, Easing.CubicOut);
                // Focus goes to the search entry only after the opening animation finishes.
                animate.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) => { search.Focus(); });
            }
        }
        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            currentViewModel.SearchCommand.Execute(e.NewTextValue);
        }

        private void OnSwipeSearchZone(object sender, SwipedEventArgs e)
        {
            onVisibleSearch();
        }

        /// <summary>
        /// Runs the appearing logic again for callers through IBasePage, which refreshes the entity
        /// and reloads the counters.
        /// </summary>
        public void ApplyOnAppearing()
        {
            this.OnAppearing();
        }
    }


}
