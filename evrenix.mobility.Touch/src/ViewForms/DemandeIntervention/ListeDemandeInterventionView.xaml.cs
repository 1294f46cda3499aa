/*
 * A page that loads its data through a view model each time it appears, pads its list footer for
 * the bottom safe area, slides a search zone open or closed, and passes the search text and the
 * picked status id to that view model. Every handler works on the single shared currentViewModel
 * field.
 */
using core;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeDemandeInterventionView : ContentPage, IBasePage
    {
        /// <summary>
        /// A default instance used until the binding context becomes a view model of this type; any
        /// other binding context leaves this field unchanged.
        /// </summary>
        private ListeDemandeInterventionViewModel currentViewModel = new ListeDemandeInterventionViewModel();
        public ListeDemandeInterventionView()
        {
            InitializeComponent();
            // The XAML's row template is an empty cell; the row is the one LoadDataTemplate builds.
            Resources["template-item"] = new DataTemplate(LoadDataTemplate);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if ((BindingContext != null) && BindingContext is ListeDemandeInterventionViewModel)
            {
                currentViewModel = (ListeDemandeInterventionViewModel)BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            currentViewModel.LoadData();
            // The footer takes the bottom inset when there is one, otherwise 5: an inset of 34
            // gives 34, and an inset of 0 gives 5.
            listFooter.HeightRequest = App.SafeAreas.SafeInsets.Bottom > 0 ? App.SafeAreas.SafeInsets.Bottom : 5;
        }

        private void ButtonBack_Pressed(object sender, EventArgs e)
        {
            AbstractAppManager.Instance.Back(true);
        }

        private async void onVisibleSearch(object sender = null, EventArgs e = null)
        {
            // The measured height picks the direction, and both animations treat 105 as the fully
            // open height.
            if (SearchZone.Height > 0)
            {
                // Waits 100 ms before unfocusing the search field, then shrinks the zone from 105
                // to 0 over 400 ms in 16 ms steps.
                await Task.Delay(100);
                search.Unfocus();

                var animate = new Animation(d => SearchZone.HeightRequest = d, start: 105, end: 0);
                animate.Commit(this, "closeSearch", 16, 400, Easing.CubicIn, finished: (v, c) => SearchZone.HeightRequest = 0);
            }
            else
            {
                var animate = new Animation(d => SearchZone.HeightRequest = d, start: 0, end: 105, easing: Easing.CubicOut);
                // Focus moves into the search field only after the zone has finished opening.
                animate.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, finished: (a, b) =>
                {
                    search.Focus();
                });
            }
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every text change and passes the full current text, not just the typed
            // character.
            currentViewModel.SearchCommand.Execute(e.NewTextValue);
        }

        private void OnSwipeSearchZone(object sender, SwipedEventArgs e)
        {
            this.onVisibleSearch();
        }

        private void OnModificationStatut(object sender, EventArgs e)
        {
            // If nothing is selected or the item is not a ModelItem, the status is left as it was.
            var selectedStatut = ((Picker)sender).SelectedItem as ModelItem;
            if (selectedStatut != null)
            {
                currentViewModel.SelectedStatut = selectedStatut.Id;
            }
        }

        /// <summary>
        /// Runs the same steps as appearing again, reloading the data and resizing the footer,
        /// without any navigation.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
