/*
 * Hosts the establishment selection page and drives its SelectionEtablissementViewModel. The view
 * model is captured when the binding context changes, and its load command runs each time the page
 * appears, which ApplyOnAppearing can also trigger. A search bar slides open or closed, and every
 * text change runs the search command.
 */
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Etablissement;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Etablissement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionEtablissementView : ContentPage, IBasePage
    {
        /// <summary>
        /// Set only when the binding context is a SelectionEtablissementViewModel; OnAppearing uses
        /// it without a null check.
        /// </summary>
        private SelectionEtablissementViewModel _currentViewModel;

        public SelectionEtablissementView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (null != BindingContext)
                if (BindingContext is SelectionEtablissementViewModel vm)
                    _currentViewModel = vm;

        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            _currentViewModel.LoadCommand.Execute(null);
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }

        private async void onVisibleSearch(object sender = null, System.EventArgs e = null)
        {

            // A positive height means the bar is open, so it collapses from 60 to 0; otherwise it
            // expands from 0 to 60 and focuses the search field.
            if (SearchZone.Height > 0)
            {
                await Task.Delay(100);
                search.Unfocus();
                var animate = new Animation(d => SearchZone.HeightRequest = d, 60, 0);
                animate.Commit(this, "closeSearch", length: 400,
                    easing: Easing.CubicIn,
                    finished: (v, c) => SearchZone.HeightRequest = 0);
            }
            else
            {
                var animate = new Animation(d => SearchZone.HeightRequest = d, 0, 60, Easing.CubicOut);
                animate.Commit(this, "openSearch", length: 400,
                    easing: Easing.CubicInOut,
                    finished: (a, b) =>
                    {
                        search.Focus();
                    });
            }
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The null-conditional skips the search if text changes before a view model is bound.
            _currentViewModel?.SearchCommand.Execute(null);
        }
    }
}
