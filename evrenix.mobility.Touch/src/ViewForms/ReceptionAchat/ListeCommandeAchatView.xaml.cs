/*
 * Code-behind for a Xamarin.Forms page that routes user actions to a bound view model and animates
 * a collapsible search zone. The view model starts as a default instance and is replaced whenever
 * a binding context of that type is set. Each time the page appears, or ApplyOnAppearing is
 * called, the view model's load command runs. Checkbox changes are forwarded to the view model's
 * selection command.
 */
using evrenix.mobility.Touch.ViewModels;
using evrenix.mobility.Touch.ViewModels.ReceptionAchat;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeCommandeAchatView : ContentPage, IBasePage
    {
        /// <summary>
        /// Default instance used until a matching binding context arrives, so the commands below
        /// always have a target.
        /// </summary>
        private ListeCommandeAchatViewModel _currentViewModel = new ListeCommandeAchatViewModel();

        public ListeCommandeAchatView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Binding contexts of any other type are ignored, and the previously held view model
            // stays in use.
            if (this.BindingContext is not null && this.BindingContext is ListeCommandeAchatViewModel)
            {
                _currentViewModel = this.BindingContext as ListeCommandeAchatViewModel;
            }
        }

        #region Methods

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (_currentViewModel != null)
            {
                // Runs on every appearance, passing false as the load parameter.
                _currentViewModel?.LoadCommand.Execute(false);
            }
        }

        /// <summary>
        /// Lets outside callers rerun the appearing logic, including the reload, without
        /// navigating.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }

        async private void OnVisibleSearch(object sender, EventArgs e)
        {
            // A height above zero means the zone is open. It collapses from 60 to 0 over 400 ms in
            // 16 ms steps, and the finish callback pins it at 0.
            if (SearchZone.Height > 0)
            {
                await Task.Delay(100);
                search.Unfocus();
                var animate = new Animation(d => SearchZone.HeightRequest = d, 60, 0);
                animate.Commit(this, "closeSearch", 16, 400, Easing.CubicIn, (v, c) => SearchZone.HeightRequest = 0);
            }
            else
            {
                // The zone opens from 0 to 60, and the search box takes focus only after the
                // animation completes.
                var animate = new Animation(d => SearchZone.HeightRequest = d, 0, 60, Easing.CubicOut);
                animate.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) =>
                {
                    search.Focus();
                });
            }
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void OrderLineCheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (_currentViewModel != null)
            {
                // Sender must be a CustomCheckbox, otherwise the cast throws.
                _currentViewModel?.SelectOrderLineCommand.Execute(((CustomControls.CustomCheckbox)sender).CommandParameter);
            }
        }

        #endregion
    }
}
