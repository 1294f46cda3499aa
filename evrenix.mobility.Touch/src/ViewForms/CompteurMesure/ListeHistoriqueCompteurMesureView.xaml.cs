/*
 * Code-behind for a history list page that leaves loading and filtering to its view model. It
 * holds its own view-model reference, swapped in when the binding context is the matching type,
 * and reloads history each time the page appears. A swipe animates a search strip open or closed,
 * and each text change goes to the view model's search command.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.CompteurMesure;

namespace evrenix.mobility.Touch.ViewForms.CompteurMesure
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeHistoriqueCompteurMesureView : ContentPage, IBasePage
    {
        /// <summary>
        /// A default instance gives OnAppearing a target even if no matching binding context is
        /// ever set.
        /// </summary>
        ListeHistoriqueCompteurMesureViewModel currentViewModel = new ListeHistoriqueCompteurMesureViewModel();
        public ListeHistoriqueCompteurMesureView()
        {
            InitializeComponent();
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A binding context of any other type is ignored, so the previous view model is kept.
            if (BindingContext != null && BindingContext is ListeHistoriqueCompteurMesureViewModel)
            {
                currentViewModel = (ListeHistoriqueCompteurMesureViewModel)BindingContext;
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            currentViewModel.LoadHistoryCommand.Execute(null);
        }

        async void onVisibleSearch(object sender = null, EventArgs e = null)
        {
            // A height above zero means the strip is open, so this branch closes it from 60 to 0
            // over 400 ms in 16 ms steps and then pins the height at 0.
            if (SearchZone.Height > 0)
            {
                await Task.Delay(100);
                search.Unfocus();
                Animation animate = new Animation(d => SearchZone.HeightRequest = d, 60, 0);
                animate.Commit(this, "closeSearch", 16, 400, Easing.CubicIn, (v, c) => SearchZone.HeightRequest = 0);
                return;
            }

            Animation animate2 = new Animation(d => SearchZone.HeightRequest = d, 0, 60, Easing.CubicOut);
            // The search entry takes focus only when the opening animation finishes.
            animate2.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) => { search.Focus(); }, null);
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
        /// Lets callers that hold the page as IBasePage rerun the appearing logic, which reloads
        /// the history.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
