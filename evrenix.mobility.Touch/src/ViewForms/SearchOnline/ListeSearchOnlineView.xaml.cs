/*
 * Code-behind for a search results page that toggles a search panel and reacts to a result-limit
 * signal from its view model. The view model is cached when the binding context changes. The page
 * subscribes to the view model's MaxResultsCountReached event each time it appears and
 * unsubscribes when it disappears, so the binding context must be set before the page appears for
 * the handler to run. On appearing, a collapsed search zone is animated open and its entry is
 * focused.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.SearchOnline;
using System.Threading.Tasks;

namespace evrenix.mobility.Touch.ViewForms.SearchOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeSearchOnlineView : ContentPage
    {
        /// <summary>
        /// Holds the binding context only while it is a ListeSearchOnlineViewModel; a later context
        /// of another type leaves the previous reference in place.
        /// </summary>
        ListeSearchOnlineViewModel _currentViewModel;

        public ListeSearchOnlineView()
        {
            try
            {
                InitializeComponent();
            }
            catch
            {

            }
        }

        /// <summary>
        /// On new binding context
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext != null && BindingContext is ListeSearchOnlineViewModel)
            {
                _currentViewModel = (ListeSearchOnlineViewModel)BindingContext;

            }
        }


        #region LIFECYCLE
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Pairs with EventsDispose in OnDisappearing, so each appearance adds the handler once
            // instead of stacking it.
            EventsAttach();
            // A measured height of 0 means the panel is collapsed, so every appearance with a
            // closed panel opens it.
            if (SearchZone.Height == 0) OnVisibleSearch();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            EventsDispose();
        }

        /// <summary>
        /// Page new dimensions
        /// </summary>
        /// <param name="width">new width</param>
        /// <param name="height">new height</param>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Runs on every size change, such as rotation, so the footer always matches the
            // current bottom safe-area inset.
            footer.HeightRequest = App.SafeAreas.SafeInsets.Bottom;
        }
        #endregion


        #region UI LOGIC
        /// <summary>
        /// Chooses the direction from the measured height. Closing runs from 105 to 0 over 400 ms
        /// with 16 ms frames and sets HeightRequest to 0 when finished. Opening runs from 0 to 105
        /// and focuses the entry when done.
        /// </summary>
        async void OnVisibleSearch(object sender = null, EventArgs e = null)
        {
            if (SearchZone.Height > 0) //close
            {
                await Task.Delay(100);
                search.Unfocus();
                Animation animate = new Animation((d) => SearchZone.HeightRequest = d, 105, 0);
                animate.Commit(this, "closeSearch", 16, 400, Easing.CubicIn, (v, c) => { SearchZone.HeightRequest = 0; });
            }
            else //open
            {
                Animation animate = new Animation((d) => SearchZone.HeightRequest = d, 0, 105, Easing.CubicOut);
                animate.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) => { search.Focus(); });
            }
        }

        void ShapeTypesPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Re-runs the search only when there is text, and a null entry counts as empty.
            if (!String.IsNullOrEmpty(search?.Text))
                _currentViewModel.SearchCommand.Execute(null);
        }
        #endregion


        /// <summary>
        /// UI animation programmation when Availables results quantity change reach max threshold
        /// </summary>
        /// <param name="sender">Caller</param>
        /// <param name="isMaxCountReached">True when threshold is reached</param>
        public void Animate_MaxResultsCountReached(object sender, bool isMaxCountReached)
        {
            // Both branches start from the presenter's current opacity and offset, so reversing
            // partway through continues from where it is. True fades the warning in and slides the
            // presenter 50 units down to invisible.
            if (isMaxCountReached)
            {
                warning_max_results_count_reached.FadeTo(1, 300, Easing.CubicIn);
                Animation slideOut = new Animation();
                slideOut.Add(0, 1, new Animation((anim) => searchingScreen_contentPresenter.Opacity = anim, searchingScreen_contentPresenter.Opacity, 0, Easing.CubicOut));
                slideOut.Add(0, 1, new Animation((anim) => searchingScreen_contentPresenter.TranslationY = anim, searchingScreen_contentPresenter.TranslationY, 50, Easing.CubicOut));
                slideOut.Commit(this, "contentPresentDiseappearing", rate: 16U, length: 300U);
            }
            else
            {
                warning_max_results_count_reached.FadeTo(0, 300, Easing.CubicOut);
                Animation slideIn = new Animation();
                slideIn.Add(0, 1, new Animation((anim) => searchingScreen_contentPresenter.Opacity = anim, searchingScreen_contentPresenter.Opacity, 1, Easing.CubicIn));
                slideIn.Add(0, 1, new Animation((anim) => searchingScreen_contentPresenter.TranslationY = anim, searchingScreen_contentPresenter.TranslationY, 0, Easing.CubicIn));
                // Uses the same animation name as the slide-out, so starting one replaces the
                // other if it is still running.
                slideIn.Commit(this, "contentPresentDiseappearing", rate: 16U, length: 300U);
            }
        }

        #region CUSTOM METHOD
        void EventsAttach()
        {
            // Does nothing until a matching view model has been cached.
            if (_currentViewModel != null) _currentViewModel.MaxResultsCountReached += Animate_MaxResultsCountReached;
        }
        void EventsDispose()
        {
            if (_currentViewModel != null) _currentViewModel.MaxResultsCountReached -= Animate_MaxResultsCountReached;
        }
        #endregion
    }
}
