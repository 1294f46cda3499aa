/*
 * A page that loads its view model's data each time it appears and passes the search box text to
 * the view model's search command. A swipe toggles the search strip by animating its height
 * between 0 and 60. The view model starts as a new instance and is replaced when a binding context
 * of the matching type is set.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Fourniture;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Fourniture
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class SelectionRessourcesMateriellesView : ContentPage, IBasePage
    {
        SelectionRessourcesMateriellesViewModel currentViewModel = new SelectionRessourcesMateriellesViewModel();

        public SelectionRessourcesMateriellesView()
        {
            InitializeComponent();
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other binding context type is ignored, so the previous view model stays in use.
            if (BindingContext is SelectionRessourcesMateriellesViewModel)
                currentViewModel = (SelectionRessourcesMateriellesViewModel)BindingContext;


        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            currentViewModel.LoadDataCommand.Execute(null);
        }

        async void onVisibleSearch(object sender = null, EventArgs e = null)
        {

            // A height above zero counts as open, so a swipe closes the strip; otherwise it opens
            // it.
            if (SearchZone.Height > 0)
            {
                await Task.Delay(100);
                search.Unfocus();

                var animate = new Animation(
                    (d) => SearchZone.HeightRequest = d,
                    60, 0);

                // When the animation finishes, the height is set to exactly 0.
                animate.Commit(this, "closeSearch", rate: 16, length: 400, easing: Easing.CubicIn, finished: (v, c) => SearchZone.HeightRequest = 0);
            }
            else
            {


                var animate = new Animation(
                   (d) => SearchZone.HeightRequest = d,
                   0, 60, Easing.CubicOut);

                // The search box gets focus only after the opening animation completes.
                animate.Commit(this, "openSearch", rate: 16, length: 400, easing: Easing.CubicInOut, finished: (a, b) =>
                {
                    search.Focus();
                });
            }
        }

        void Search_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Each keystroke runs the search with the full new text.
            this.currentViewModel.SearchCommand.Execute(e.NewTextValue);
        }

        void OnSwipeSearchZone(System.Object sender, SwipedEventArgs e)
        {
            onVisibleSearch();
        }

        /// <summary>
        /// Lets outside callers run the appearing logic again, which reloads the data.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
