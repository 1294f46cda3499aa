/*
 * Page that runs its view model's load command each time it appears and its search command on each
 * text change, using the binding context once it is a SelectionViewModel. A toggle animates the
 * search zone's height between 0 and 50.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels;

namespace evrenix.mobility.Touch.ViewForms.Achat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionMagasinView : ContentPage, IBasePage
    {
        /// <summary>
        /// Default instance used until a SelectionViewModel binding context replaces it; a context
        /// of another type leaves it unchanged.
        /// </summary>
        SelectionViewModel _currentViewModel = new SelectionViewModel();

        public SelectionMagasinView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext != null)
            {
                if (BindingContext is SelectionViewModel)
                {
                    _currentViewModel = (SelectionViewModel)BindingContext;
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _currentViewModel.LoadCommand.Execute(null);
        }

        async void OnVisibleSearch(object sender, System.EventArgs e)
        {
            // Any height above zero counts as open, including a zone that is still animating.
            if (SearchZone.Height > 0)
            {
                await System.Threading.Tasks.Task.Delay(100);
                search.Unfocus();

                Animation animate = new Animation(d => SearchZone.HeightRequest = d, 50, 0);
                // The final callback sets the height to exactly 0, so the next tap takes the open
                // branch.
                animate.Commit(this, "closeSearch", 16, 400, Easing.CubicIn, (a, b) => SearchZone.HeightRequest = 0);
            }
            else
            {
                Animation animate = new Animation(d => SearchZone.HeightRequest = d, 0, 50, Easing.CubicOut);
                // Focus moves to the entry only after the 400 ms animation finishes.
                animate.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) => { search.Focus(); });
            }
        }

        void Search_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            _currentViewModel.SearchCommand.Execute(null);
        }

        public void ApplyOnAppearing()
        {
            // Calls OnAppearing directly, so the base appearing logic and the load command both
            // run again.
            OnAppearing();
        }
    }
}
