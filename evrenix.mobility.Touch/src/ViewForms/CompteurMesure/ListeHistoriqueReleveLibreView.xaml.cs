/*
 * Page listing the history of free readings, with a search zone that slides open and shut. Each
 * time it appears it runs the view model's history-load command. Typed search text goes to the
 * view model's search command. The view model starts as a new instance and is replaced whenever
 * the binding context is of that type.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels.CompteurMesure;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.CompteurMesure {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeHistoriqueReleveLibreView : ContentPage, IBasePage {
        private Xamarin.Forms.PancakeView.PancakeView SearchZone;
        private StackLayout SearchBar;
        private CustomSearchBarWithIcon search;
        private StackLayout content;
        /// <summary>
        /// The default instance gives OnAppearing a view model even when no matching binding
        /// context has been set.
        /// </summary>
        ListeHistoriqueReleveLibreViewModel _currentViewModel = new ListeHistoriqueReleveLibreViewModel();

        public ListeHistoriqueReleveLibreView() {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
            if (BindingContext != null && BindingContext is ListeHistoriqueReleveLibreViewModel) {
                _currentViewModel = (ListeHistoriqueReleveLibreViewModel)BindingContext;
            }
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            _currentViewModel.LoadHistoryCommand.Execute(null);
        }

        private async void onVisibleSearch(object sender = null, EventArgs e = null) {
            // A height above zero counts as open, so this branch closes the zone.
            if (SearchZone.Height > 0) {

                await Task.Delay(100);
                this.search.Unfocus();

                Animation animate = new Animation((d) => SearchZone.HeightRequest = d, 60, 0);
                // Animates from 60 to 0 over 400 ms in 16 ms steps, and pins the height at 0 on
                // finish.
                animate.Commit(this, "closeSearch", 16, 400, Easing.CubicIn, (v, c) => SearchZone.HeightRequest = 0);
            } else {
                Animation animate = new Animation((d) => SearchZone.HeightRequest = d, 0, 60, Easing.CubicOut);
                // Focus moves into the search box only after the zone has fully opened.
                animate.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) => {
                    this.search.Focus();
                });
            }
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e) {
            _currentViewModel.SearchCommand.Execute(e.NewTextValue);
        }
        /// <summary>
        /// Runs the appearing logic again, which reloads the history on demand.
        /// </summary>
        public void ApplyOnAppearing() {
            OnAppearing();
        }
        private void OnListItemTapped(object sender, ItemTappedEventArgs e) {
            // The history is read-only: a tapped reading is only deselected.
            ((ListView)sender).SelectedItem = null;
        }
    }
}
