/*
 * Code-behind for a page that takes its view model from the binding context and, on each
 * appearance, has it load the last reading and recap buttons, then runs its load command. Menu
 * taps and focus loss open or hide floating menus on that model.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels.CompteurMesure;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.CompteurMesure
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FicheCompteurMesureView : ContentPage, IBasePage
    {
        /// <summary>
        /// Created up front, so the handlers have a model before any binding context arrives.
        /// </summary>
        private FicheCompteurMesureViewModel _currentViewModel = new FicheCompteurMesureViewModel();

        public FicheCompteurMesureView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other binding context keeps the previous model.
            if (BindingContext is not null && BindingContext is FicheCompteurMesureViewModel)
            {
                _currentViewModel = (FicheCompteurMesureViewModel)BindingContext;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Tablets get 30 of side padding; other devices get 10 on every edge.
            recapContent.Padding = Device.Idiom.Equals(TargetIdiom.Tablet) ? new Thickness(30, 0) : new Thickness(10, 10);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (_currentViewModel is not null)
            {
                _currentViewModel.LoadDernierReleve();
                _currentViewModel.LoadRecapButton();
                LoadData();
            }
        }

        private void OnCloseFloatingActionMenus(object sender, FocusEventArgs e) => _currentViewModel.HideMenus();

        /// <summary>
        /// With two null arguments, the FocusEventArgs overload is the more specific match, so this
        /// call reaches HideMenus.
        /// </summary>
        private void OnCloseFloatingActionMenus(object sender, EventArgs e) => OnCloseFloatingActionMenus(null, null);

        private void OnOpenFloatingActionMenuClicked(object sender, EventArgs e)
        {
            _currentViewModel.IsFloatingActionMenuPlusOpen = !_currentViewModel.IsFloatingActionMenuPlusOpen;
            _currentViewModel.IsMenuOpen = true;
        }

        /// <summary>
        /// Lets callers rerun the appearing steps without the page being shown again.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }

        private async void LoadData()
        {
            _currentViewModel.LoadBlocParcCommand.Execute(null);
        }
    }
}
