/*
 * Code-behind for a Xamarin.Forms page that drives a ListeReceptionnerAchatViewModel: each time
 * the page appears it runs the view model's geolocate and load commands, a button animates a
 * search zone open or closed, and search text changes and a switch toggle are forwarded to the
 * view model.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels;
using evrenix.mobility.Touch.ViewModels.ReceptionAchat;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeReceptionnerAchatView : ContentPage, IBasePage
    {
        // Add viewmodel
        ListeReceptionnerAchatViewModel _currentViewModel = new ListeReceptionnerAchatViewModel();

        public ListeReceptionnerAchatView()
        {
            InitializeComponent();
            HideBackButton();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The page keeps its field-initialised view model unless the binding context is this
            // view model type, so the commands below always have a target.
            if (BindingContext != null && BindingContext is ListeReceptionnerAchatViewModel)
            {
                _currentViewModel = (ListeReceptionnerAchatViewModel)BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Sizes the footer to the bottom safe-area inset so content clears the device edge.
            footer.HeightRequest = App.SafeAreas.SafeInsets.Bottom;
            if (_currentViewModel != null)
            {
                _currentViewModel?.GeolocateCommand.Execute(null);
                _currentViewModel?.LoadCommand.Execute(null);
            }
        }

        /// <summary>
        /// Public entry point that lets other code rerun the protected appearing logic.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }

        private async void OnVisibleSearch(object sender, EventArgs e)
        {
            // A measured height above zero means the zone is open, so this branch closes it,
            // animating HeightRequest from 60 to 0 over 400 ms and pinning it to 0 when finished.
            if (SearchZone.Height > 0)
            {
                await Task.Delay(100);
                search.Unfocus();

                Animation animate = new Animation(d => SearchZone.HeightRequest = d, 60, 0);
                animate.Commit(this, "closeSearch",
                                 length: 400,
                                 finished: (v, c) => SearchZone.HeightRequest = 0,
                                 easing: Easing.CubicIn);
                return;
            }

            // Opening animates from 0 to 60 and focuses the search entry only once the animation
            // completes.
            Animation animate2 = new Animation(d => SearchZone.HeightRequest = d, 0, 60, Easing.CubicOut);
            animate2.Commit(this, "openSearch",
                                 length: 400,
                                 finished: (a, b) => search.Focus(),
                                 easing: Easing.CubicInOut);
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            _currentViewModel.SearchCommand.Execute(null);
        }

        private void FiltreFournisseurComptoirs_Changed(object sender, ToggledEventArgs e)
        {
            // Passes the switch's new on/off state straight to the view model.
            if (_currentViewModel != null) _currentViewModel.FiltreFournisseur_Changed(e.Value);
        }
    }

}
