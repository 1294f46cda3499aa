/*
 * Drives a page that lists interventions from a ListeInterventionViewModel, which it takes from
 * the binding context or creates itself. On first appearance it runs the view model's load
 * command. It then reacts to UI events: it toggles an animated search zone, re-runs the search
 * when the text is cleared, marks search as local-only when offline, and loads more items as the
 * list nears its end. A busy flag and a connection-lost banner gate that extra loading, and
 * scrolling back up hides the banner so loading can resume.
 */
using evrenix.mobility.Touch.Models;
using evrenix.mobility.Touch.ViewModels.Intervention;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeHistoriquePanierIntervention : ContentPage
    {
        /// <summary>
        /// Keeps the load command to a single run, although OnAppearing fires every time the page
        /// is shown again.
        /// </summary>
        private bool _firstAppearing = true;
        private bool _isLODBusy = false;
        /// <summary>
        /// A default instance lets the handlers work when nothing is bound; a BindingContext of
        /// another type leaves this instance in place.
        /// </summary>
        private ListeInterventionViewModel _currentViewModel = new ListeInterventionViewModel();

        public ListeHistoriquePanierIntervention()
        {
            InitializeComponent();
            _firstAppearing = true;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext != null)
                if (BindingContext is ListeInterventionViewModel)
                    _currentViewModel = (ListeInterventionViewModel)BindingContext;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (_firstAppearing)
                _currentViewModel.LoadCommand.Execute(null);
            _firstAppearing = false;
            // The footer follows the bottom safe-area inset with a floor of 5, e.g. an inset of 34
            // gives 34 and an inset of 0 gives 5.
            listFooter.HeightRequest = (int)Math.Max(App.SafeAreas.SafeInsets.Bottom, 5);
        }

        private async void onVisibleSearch(object sender, EventArgs e)
        {
            // A height above zero means the zone is open, so this branch closes it; otherwise it
            // opens to 60.
            if (SearchZone.Height > 0)
            {
                await Task.Delay(100);
                search.Unfocus();
                // Closing the search clears the local-only flag that the search button sets when
                // offline.
                _currentViewModel.IsLocalSearchOnly = false;
                Animation animate = new Animation((d) => SearchZone.HeightRequest = d, SearchZone.Height, 0, Easing.CubicIn);
                animate.Commit(this, "closeSearch", 16, 400);
            }
            else
            {
                Animation animate = new Animation((d) => SearchZone.HeightRequest = d, 0, 60, Easing.CubicOut);
                // Focus is given in the finished callback, so the entry is focused only once the
                // zone is fully open.
                animate.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) => search.Focus());
            }
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only a change to empty text runs the search command; other edits do nothing here.
            if (e.NewTextValue != e.OldTextValue && e.NewTextValue == string.Empty)
                _currentViewModel.SearchCommand.Execute(null);
        }

        private void Search_SearchButtonPressed(object sender, EventArgs e)
        {
            // Emulation du off_line : provider du filtrage en cache
            if (!service.EvrenixServices.CanConnect)
                _currentViewModel.IsLocalSearchOnly = true;
        }

        private async void CollectionView_RemainingItemsThresholdReached(object sender, System.EventArgs e)
        {
            // Loading needs a downward scroll, no load in progress, no banner shown, and a
            // load-more command that can execute; a missing view model or command counts as
            // cannot.
            if (!collectionView.WasScrollingDown || _isLODBusy || LOD_ConnectionLostContainer.IsVisible || _currentViewModel?.LoadMoreCommand?.CanExecute(null) != true)
                return;

            _isLODBusy = true;
            LOD_container.IsVisible = true;
            LOD_activityIndicator.IsRunning = true;
            LOD_activityIndicator.IsVisible = true;

            // A null result from LoadMore is treated as a lost connection: the banner is shown and
            // the last item is scrolled to the start.
            if (await _currentViewModel.LoadMore() == null)
            {
                LOD_activityIndicator.IsVisible = false;
                LOD_activityIndicator.IsRunning = false;
                LOD_ConnectionLostContainer.IsVisible = true;
                collectionView.ScrollTo(((System.Collections.ObjectModel.ObservableCollection<ListInterventionModel>)collectionView.ItemsSource).Count - 1, -1, ScrollToPosition.Start);
            }
            else
            {
                LOD_activityIndicator.IsRunning = false;
                LOD_activityIndicator.IsVisible = false;
                LOD_ConnectionLostContainer.IsVisible = false;
            }
            _isLODBusy = false;
        }

        private void CollectionView_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            if (!(sender is CollectionView collectionView))
                return;

            // A negative delta means scrolling up; hiding the banner here lets the next threshold
            // event load again.
            if (e.VerticalDelta < 0 && LOD_ConnectionLostContainer.IsVisible && (collectionView.ItemsSource as System.Collections.ObjectModel.ObservableCollection<ListInterventionModel>) is System.Collections.ObjectModel.ObservableCollection<ListInterventionModel> items)
                if (LOD_ConnectionLostContainer.IsVisible && !(e.LastVisibleItemIndex > items.Count - 1))
                    LOD_ConnectionLostContainer.IsVisible = false;
        }
    }
}
