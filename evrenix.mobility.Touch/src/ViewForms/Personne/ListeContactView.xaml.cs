/*
 * Contact list page that drives its view model's load and search commands and slides a search bar
 * open or closed. The view model comes from the binding context when it is a
 * ListeContactViewModel, otherwise a default instance is used.
 */
using System;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels.Personne;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Personne
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeContactView : ContentPage
    {
        /// <summary>
        /// Pre-created so OnAppearing and text changes always have a target; non-matching binding
        /// contexts keep the current instance.
        /// </summary>
        private ListeContactViewModel _currentViewModel = new ListeContactViewModel();
        public ListeContactView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext != null && BindingContext is ListeContactViewModel)
            {
                _currentViewModel = (ListeContactViewModel)BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, so returning to the page reloads the list.
            _currentViewModel.LoadCommand.Execute(null);
        }

        /// <summary>
        /// Acts as a toggle: any measured height above zero counts as open.
        /// </summary>
        private async void onVisibleSearch(object sender = null, EventArgs e = null)
        {
            if (this.SearchZone.Height > 0)
            {
                await System.Threading.Tasks.Task.Delay(100);
                search.Unfocus();

                Animation animCloseSearch = new Animation(d => this.SearchZone.HeightRequest = d, 60, 0);
                // Shrinks HeightRequest from 60 to 0 over 400 ms in 16 ms steps; the finish
                // callback pins it at 0.
                animCloseSearch.Commit(this, "closeSearch", 16, 400, Easing.CubicIn, (v, c) => this.SearchZone.HeightRequest = 0);
            }
            else
            {
                Animation animOpenSearch = new Animation(d => this.SearchZone.HeightRequest = d, 0, 60, Easing.CubicOut);
                // Focus waits until the bar has finished growing to 60.
                animOpenSearch.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) => { search.Focus(); });
            }
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_currentViewModel != null)
            {
                // Each new text, including an empty one after clearing, is passed to the search.
                _currentViewModel.SearchCommand.Execute(e.NewTextValue);
            }
        }
    }
}
