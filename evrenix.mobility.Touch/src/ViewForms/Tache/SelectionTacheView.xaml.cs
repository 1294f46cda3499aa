/*
 * Code-behind for a task-selection page whose view model is created by default and replaced by any
 * SelectionTacheViewModel later set as binding context. Each appearance runs the view model's load
 * command and then animates the buttons panel in. Search text changes run the search command, and
 * a toggle animates the search area open or closed. A running count of checked items decides which
 * of two buttons is visible.
 */
using evrenix.mobility.Touch.ViewModels.Selections;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Tache
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionTacheView : ContentPage, IBasePage
    {
        /// <summary>
        /// Number of checked items, kept in step by OnChecked.
        /// </summary>
        private int _countTasks = 0;

        private SelectionTacheViewModel currentViewModel = new SelectionTacheViewModel();
        public SelectionTacheView()
        {
            InitializeComponent();
            SetupListViewTache();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A binding context of any other type is ignored, so the current view model stays in
            // use.
            if (this.BindingContext != null && this.BindingContext is SelectionTacheViewModel)
            {
                currentViewModel = (SelectionTacheViewModel)this.BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            currentViewModel.LoadCommand.Execute(null);
            ShowButtons();
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            currentViewModel.SearchCommand.Execute(null);
        }

        private async void onVisibleSearch(object sender, EventArgs e)
        {

            // Uses the rendered height as the open or closed state: a height above zero means the
            // area is open, so it is closed.
            if (SearchZone.Height > 0)
            {
                await System.Threading.Tasks.Task.Delay(100);
                search.Unfocus();
                Animation animate = new Animation(d => SearchZone.HeightRequest = d,
                                       SearchZone.Height, 0, Easing.CubicIn);
                animate.Commit(this, "closeSearch", 16, 400);
            }
            else
            {
                // Opens taller (105 rather than 60) when the view model shows the task-type
                // filter.
                int height = currentViewModel.TypeTacheVisible ? 105 : 60;
                Animation animate = new Animation(d => SearchZone.HeightRequest = d,
                                       0, (double)height, Easing.CubicOut);
                // Focus moves to the search field only after the 400 ms opening animation
                // finishes.
                animate.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) =>
                {
                    search.Focus();
                });
            }
        }

        private async void ShowButtons()
        {
            // Waits half a second before animating; the two animations are not awaited, so they
            // run together.
            await System.Threading.Tasks.Task.Delay(500);
            buttons.TranslateTo(0, 0, 400, Easing.CubicInOut);
            buttons.FadeTo(255, 400, Easing.CubicInOut);

        }

        private void OnChecked(object sender, CheckedChangedEventArgs e)
        {
            if (!e.Value && _countTasks > 0)
            {
                _countTasks--;
            }else
            {
                _countTasks++;
            }
            // Exactly one of the two buttons is visible: addButton while any item is checked,
            // freeTaskButton when none is.
            addButton.IsVisible = _countTasks > 0;
            freeTaskButton.IsVisible = _countTasks == 0;
        }

        public void ApplyOnAppearing()
        {
            // Reruns the same load and button animation as a normal appearance.
            this.OnAppearing();
        }
    }
}
