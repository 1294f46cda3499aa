/*
 * Code-behind for a tabbed page that shows a quote sheet and forwards its UI events to a
 * FicheDevisViewModel. The view model held in a field is replaced whenever a FicheDevisViewModel
 * arrives as binding context, and every handler below works through that field. Switching to the
 * form tab hides the kebab and refresh buttons, cancels any pending accept or refuse, and attaches
 * the form's view model, loading it first if needed. Appearing closes the menus and refreshes;
 * disappearing unsubscribes the view model's messages.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewForms.Resources;
using evrenix.mobility.Touch.ViewModels.Devis;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Devis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FicheDevisView : CustomTabbedPage
    {
        /// <summary>
        /// Starts with a fresh instance so handlers that run before a binding context is set still
        /// have a view model to update.
        /// </summary>
        private FicheDevisViewModel _currentViewModel = new FicheDevisViewModel();

        public FicheDevisView()
        {
            InitializeComponent();

            SetTabColors();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A binding context of any other type is ignored, so the previously held view model
            // stays in use.
            if (BindingContext is not null && BindingContext is FicheDevisViewModel)
            {
                _currentViewModel = (FicheDevisViewModel)BindingContext;
            }
        }

        private void SetTabColors()
        {
            // Android gets white selected and marine unselected tabs; every other platform gets
            // Azur1 and GrisFonce9.
            SelectedTabColor = Device.RuntimePlatform.Equals("Android") ? Colors.White : Colors.Azur1;
            UnselectedTabColor = Device.RuntimePlatform.Equals("Android") ? Colors.Marine : Colors.GrisFonce9;
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Tab switches raise a change of CurrentPage, so this branch runs on each tab
            // selection.
            if (propertyName == "CurrentPage")
            {
                _currentViewModel.IsKebabMenuVisible = CurrentPage is not Devis.FormDevis.FormDevisView;
                _currentViewModel.IsRefreshButtonVisible = CurrentPage is not Devis.FormDevis.FormDevisView;

                // Annulation Refus/accepte
                if (CurrentPage is Devis.FormDevis.FormDevisView)
                {
                    // Entering the form tab cancels any accept or refuse in progress before the
                    // form is shown.
                    _currentViewModel.CancelAccepterDevisCommand.Execute(null);
                    
                    // S'il n'y a pas de binding context
                    if (CurrentPage.BindingContext is null || CurrentPage.BindingContext is not FormDevisViewModel)
                    {
                        // Defaults to true so an already built form view model is reused without
                        // loading it again.
                        bool loaded = true;

                        // Chargement du formulaire
                        if (_currentViewModel.FormEditDevisViewModel is null)
                        {
                            loaded = _currentViewModel.LoadFormulaire();
                        }

                        if (loaded)
                        {
                            // Only set when no FormDevisViewModel is attached yet, so leaving and
                            // returning to the tab keeps the same form state.
                            CurrentPage.BindingContext = _currentViewModel.FormEditDevisViewModel;
                        }
                        else
                        {
                            // Sinon, on affiche l'onglet Information
                            CurrentPage = Children.First();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both menus are closed before refreshing, so the page never reopens with a menu left
        /// open.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            _currentViewModel.IsKebabMenuOpen = false;
            _currentViewModel.IsFloatingActionMenuPhotoOpen = false;

            _currentViewModel.RefreshViewCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the subscriptions of the view model, releasing them each time the page
            // leaves the screen.
            _currentViewModel.MessageUnsubscribe();
        }

        private void OnOpenKebabMenu(object sender, EventArgs e)
        {
            _currentViewModel.IsKebabMenuOpen = !_currentViewModel.IsKebabMenuOpen;
            // Notifies bindings that the menu background's visibility may have changed after the
            // flag flips.
            _currentViewModel.RaisePropertyChange("IsMenusBackgroundVisible");
        }

        private void OnCloseFloatingActionMenus(object sender, FocusEventArgs e)
        {
            _currentViewModel.CancelAccepterDevisCommand.Execute(null);
            _currentViewModel.HideMenu();
        }

        private void OnCloseFloatingActionMenus(object sender, EventArgs e)
        {
            // Passing null for both arguments resolves to the FocusEventArgs overload, the more
            // specific match, so this forwards rather than recursing.
            OnCloseFloatingActionMenus(null, null);
        }

        private void OnOpenFloatingActionMenuPlus(object sender, EventArgs e)
        {
            // Toggles the photo menu and closes the kebab menu, so only one of them is open at a
            // time.
            _currentViewModel.IsFloatingActionMenuPhotoOpen = !_currentViewModel.IsFloatingActionMenuPhotoOpen;
            _currentViewModel.IsKebabMenuOpen = false;
            _currentViewModel.RaisePropertyChange("IsMenusBackgroundVisible");
        }

        private void OnOpenFloatingActionMenuClicked(object sender, EventArgs e)
        {
            ImageButton imageButton = (ImageButton)sender;
            // ClassId chooses which menu to toggle; any other id leaves every menu unchanged.
            if (imageButton.ClassId == "menuPhoto")
            {
                _currentViewModel.IsFloatingActionMenuPhotoOpen = !_currentViewModel.IsFloatingActionMenuPhotoOpen;
            }
            else if (imageButton.ClassId == "menuPlus")
            {
                _currentViewModel.IsFloatingActionMenuPlusOpen = !_currentViewModel.IsFloatingActionMenuPlusOpen;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Applies 30 units of horizontal padding on tablets and 10 elsewhere, set again on
            // each size allocation.
            recapContent.Padding = Device.Idiom.Equals(TargetIdiom.Tablet) ? new Thickness(30, 0) : new Thickness(10, 0);
        }
    }
}
