/*
 * Runs the page for ListeLivraisonAchatViewModel in Xamarin.Forms. It adopts any bound view model
 * of that type, runs its load command on each appearance, and animates a search zone open and
 * shut. Each text change runs the view model's search command. ApplyOnAppearing lets other code
 * repeat the appearing load.
 */
using evrenix.mobility.Touch.ViewModels.ReceptionAchat;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeLivraisonAchatView : ContentPage, IBasePage
    {
        /// <summary>
        /// This default instance keeps OnAppearing and Search_TextChanged working before any
        /// binding context is set.
        /// </summary>
        private ListeLivraisonAchatViewModel _currentViewModel = new ListeLivraisonAchatViewModel();
        public ListeLivraisonAchatView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A context of another type is ignored, so the previous view model stays in use.
            if (this.BindingContext != null && this.BindingContext is ListeLivraisonAchatViewModel)
            {
                _currentViewModel = (ListeLivraisonAchatViewModel)this.BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if(_currentViewModel != null)
            {
                _currentViewModel?.LoadCommand.Execute(false);
            }
        }

        public void ApplyOnAppearing()
        {
            this.OnAppearing();
        }

        private async void OnVisibleSearch(object sender, EventArgs e)
        {
            // A height above zero means the zone is open, so it collapses from 60 to 0 over 400
            // ms, and the finish callback pins it at 0.
            if (SearchZone.Height > 0)
            {
                await System.Threading.Tasks.Task.Delay(100);
                search.Unfocus();
                Animation animate = new Animation(v => SearchZone.HeightRequest = v, 60, 0);
                animate.Commit(this, "closeSearch", 16, 400, Easing.CubicIn, (v, c) => SearchZone.HeightRequest = 0);
            }
            else
            {
                Animation animate = new Animation(v => SearchZone.HeightRequest = v, 0, 60, Easing.CubicOut);
                // The entry is focused only after the opening animation ends.
                animate.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) => { search.Focus(); });
            }
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            _currentViewModel.SearchCommand.Execute(null);
        }
    }
}
