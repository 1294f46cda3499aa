/*
 * Page code-behind for a searchable list that keeps a reference to its view model and reloads data
 * each time the page appears. Text typed in the search entry is passed to the view model's search
 * command. The search bar is shown or hidden by animating its height. The kebab menu handlers flip
 * a flag on the view model and raise a "MenuOpen" change notification.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels.Intervention;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeInterventionAstreinteView : ContentPage, IBasePage
    {

        /// <summary>
        /// Starts as a fresh instance so the handlers have an object before any binding context
        /// arrives. It is replaced once a bound view model of this type is set.
        /// </summary>
        ListeInterventionAstreinteViewModel currentViewModel = new ListeInterventionAstreinteViewModel();

        public ListeInterventionAstreinteView()
        {
            InitializeComponent();
        }




        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A binding context of any other type is ignored, and the current view model is kept.
            if (BindingContext != null && BindingContext is ListeInterventionAstreinteViewModel)
            {
                currentViewModel = (ListeInterventionAstreinteViewModel)BindingContext;
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the data loads again each time the page becomes
            // visible.
            currentViewModel.LoadCommand.Execute(null);            
        }




        #region GESTION INFO AFFAIRE

        private void OnSearchTextChange(object sender, TextChangedEventArgs e)
        {
            currentViewModel.SearchCommand.Execute(null);
        }



        private async void onVisibleSearch(object sender, EventArgs e)
        {
            // The current rendered height picks the direction: any positive height closes the bar,
            // and zero opens it.
            if (SearchZone.Height > 0)
            {
                await Task.Delay(100);
                search.Unfocus();
                // For example, closing from 50 animates the height from 50 to 0 over 400 ms at 16
                // ms per frame.
                var animate = new Animation(d => SearchZone.HeightRequest = d, SearchZone.Height, 0, Easing.CubicIn);
                animate.Commit(this, "closeSearch", 16, 400);
            }
            else
            {
                var animate = new Animation(d => SearchZone.HeightRequest = d, 0, 50, Easing.CubicOut);
                // Focus moves to the search entry only after the 0-to-50 opening animation
                // finishes.
                animate.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) =>
                {
                    search.Focus();
                });
            }
        }


        private void OnOpenKebabMenu(object sender, EventArgs e)
        {
            if (currentViewModel != null)
            {
                currentViewModel.IsKebabMenuOpen = !currentViewModel.IsKebabMenuOpen;
                currentViewModel.RaisePropertyChange("MenuOpen");

            }
        }


        private void OnCloseMenu(object sender, EventArgs e)
        {
            if (currentViewModel != null)
            {
                // Toggles the same flag as OnOpenKebabMenu, so calling this while the menu is
                // closed opens it.
                currentViewModel.IsKebabMenuOpen = !currentViewModel.IsKebabMenuOpen;
                currentViewModel.RaisePropertyChange("MenuOpen");
            }
        }

        #endregion


        public void ApplyOnAppearing()
        {
            // Public entry for callers through IBasePage; it reruns the base appearing logic and
            // LoadCommand.
            OnAppearing();
        }
    }
}
