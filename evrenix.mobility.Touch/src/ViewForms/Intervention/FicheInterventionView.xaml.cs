/*
 * A tabbed intervention page that keeps a FicheInterventionViewModel in step with its tabs, menus
 * and messages. A bound FicheInterventionViewModel replaces the default one, and changes of
 * CurrentPage show or hide the search menu or pass appearing logic to the cartography tab.
 * OnAppearing subscribes to MessagingCenter messages and OnDisappearing unsubscribes, so the
 * handlers are live only while the page is shown. The status action sheet is built from the view
 * model's status list on first appearing and rebuilt on each "refreshStatut" message;
 * ShowInterventionDialog builds it first if it is still null.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewForms.Components;
using evrenix.mobility.Touch.ViewForms.Resources;
using evrenix.mobility.Touch.ViewModels.Intervention;
using evrenix.mobility.UIKit.Dialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FicheInterventionView : CustomTabbedPage, IBasePage
    {
        /// <summary>
        /// Status action sheet; stays null until CreateACRDialogs has run, which
        /// ShowInterventionDialog checks.
        /// </summary>
        ActionSheetConfig _acrConfigIntervention;
        /// <summary>
        /// Limits the page-removal and dialog-building steps of OnAppearing to the first time the
        /// page is shown.
        /// </summary>
        private bool _firstAppearing = true;
        /// <summary>
        /// Starts as a default instance so handlers have a target before any binding context
        /// arrives.
        /// </summary>
        private FicheInterventionViewModel _currentViewModel = new FicheInterventionViewModel();
        private Page _currentTab = null;

        public FicheInterventionView()
        {
            InitializeComponent();

            SetTabColors();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other binding context, or null, leaves the current view model in place.
            if (BindingContext != null && BindingContext is FicheInterventionViewModel)
            {
                _currentViewModel = (FicheInterventionViewModel)BindingContext;
            }
        }

        protected override async void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            try
            {
                // Leaving the details tab hides the search menu and clears the search bar flag on
                // the DetailInterventionsView type.
                if (propertyName == nameof(CurrentPage) && !(CurrentPage is DetailInterventionsView))
                {
                    _currentViewModel.MenuSearchIsVisible = false;
                    DetailInterventionsView.SearchBarIsOpen = false;
                }
                if (propertyName == nameof(CurrentPage) && CurrentPage is DetailInterventionsView) {
                    // Waits 50 ms before showing the search menu and asking the tab to update its
                    // search bar.
                    await Task.Delay(50);
                    _currentViewModel.MenuSearchIsVisible = true;
                    ((DetailInterventionsView)CurrentPage).UpdateSearchBarVisibility();
                }
                if (propertyName == nameof(CurrentPage) && CurrentPage is CartographyView) {
                    await Task.Delay(50);
                    PageIsChanged();
                }
            } catch (Exception) { }
            // Always reached, because exceptions from the handling above are swallowed.
            base.OnPropertyChanged(propertyName);
        }
        /// <summary>
        /// Runs the appearing logic of the tab just shown, once the tab switch has settled.
        /// </summary>
        private void PageIsChanged()
        {
            (CurrentPage as IBasePage)?.ApplyOnAppearing();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Both menus start closed each time the page appears.
            _currentViewModel.MenuVisible = false;
            _currentViewModel.ContextualMenuIsOpen = false;
            // Paired with MessageUnsubscribe in OnDisappearing, so each appearing subscribes
            // again.
            MessageSubscribe();
            if (_firstAppearing)
            {
                // When the page was reached from the operation selection view, that view is
                // removed from the navigation stack.
                if (App.PreviousPage is OperationMaintenance.SelectionOperationMaintenanceView)
                    App.CurrentPage.Navigation.RemovePage(App.PreviousPage);

                _firstAppearing = false;
                // Not awaited: the sheet is built on a background task while this method carries
                // on.
                CreateACRDialogs();
            }
            _currentViewModel.RefreshViewCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessageUnsubscribe();
        }

        private void SetTabColors()
        {
            // Android gets white and marine tabs; every other platform gets Azur1 and GrisFonce9.
            SelectedTabColor = Device.RuntimePlatform.Equals("Android") ? Colors.White : Colors.Azur1;
            UnselectedTabColor = Device.RuntimePlatform.Equals("Android") ? Colors.Marine : Colors.GrisFonce9;
        }

        private async Task<bool> CreateACRDialogs()
        {
            return await Task.Run(() =>
            {
                // Each call builds a new config and replaces the previous one.
                _acrConfigIntervention = new ActionSheetConfig()
                {
                    Title = Trad.intervention.UpperFirstChar(),
                    Message = Trad.select_statut_intervention.UpperFirstChar(),
                    UseBottomSheet = Device.RuntimePlatform != "Android",
                    Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar())
                };
                // An error while reading statuses is swallowed; options added before it stay, and
                // the method still returns true.
                try
                {
                    _acrConfigIntervention.Options.Clear();
                    foreach (var item in _currentViewModel.DataSourceStatutsInterventions)
                    {
                        // Each status becomes one option whose action passes that same status item
                        // to ChangeInterventionStatus.
                        _acrConfigIntervention.Add(item.Title, () => _currentViewModel.ChangeInterventionStatus(item));
                    }

                    var count = _acrConfigIntervention.Options.Count();
                }
                catch
                {
                }
                return true;
            });
        }

        private async void MessageSubscribe()
        {
            await Task.Run(() => {
                // Each "toast" message shows its string as an error badge.
                MessagingCenter.Subscribe<InterventionViewModel, string>(this, "toast", (sender, arg) => Toast.Show(Toast.EBadge.ERROR, arg));
                MessagingCenter.Subscribe<InterventionViewModel>(this, "relevesObligatoires", (sender) => {
                    if (!(CurrentPage is DetailInterventionsView)) {
                        // Switches to the last tab unless the details tab is shown; with no tabs,
                        // CurrentPage stays as it is.
                        CurrentPage = Children.LastOrDefault() ?? CurrentPage;
                    }
                });
                MessagingCenter.Subscribe<InterventionViewModel>(this, "refreshStatut", (sender) => {
                    // Rebuilds the status sheet without awaiting it.
                    CreateACRDialogs();
                });
            });

            // The view model subscribes only after the page's own subscriptions have been
            // registered.
            _currentViewModel.MessageSubscribe();
        }

        private void MessageUnsubscribe()
        {
            // Removes the same three keys that MessageSubscribe registers.
            MessagingCenter.Unsubscribe<InterventionViewModel, string>(this, "toast");
            MessagingCenter.Unsubscribe<InterventionViewModel>(this, "relevesObligatoires");
            MessagingCenter.Unsubscribe<InterventionViewModel>(this, "refreshStatut");
            _currentViewModel.MessageUnsubscribe();
        }

        private async void ShowInterventionDialog(object sender, EventArgs e)
        {
            // Covers a tap that comes before any sheet has been built.
            if (_acrConfigIntervention == null)
                await CreateACRDialogs();
            UserDialogs.Instance.ActionSheet(_acrConfigIntervention);
        }

        private void OnOpenMenu(object sender, EventArgs e)
        {
            // The details and form tabs handle the menu through their own view models; other tabs
            // toggle this page's menu and raise MenuIsOpen.
            if (CurrentPage is DetailInterventionsView) {
                ((DetailInterventionsViewModel)CurrentPage.BindingContext).OnMenuClicked();
            } else if (CurrentPage is FormIntervention.FormInterventionView) {
                FormIntervention.FormInterventionView currentPage = (FormIntervention.FormInterventionView)CurrentPage;
                ((FormInterventionViewModel)currentPage.BindingContext).OnMenuClicked();
            } else
            {
                _currentViewModel.MenuVisible = !_currentViewModel.MenuVisible;
                _currentViewModel.RaisePropertyChange("MenuIsOpen");
            }
        }

        private void OnCloseContextualMenu(object sender, FocusEventArgs e)
        {
            this._currentViewModel.HideMenu();
        }

        private void OnCloseContextualMenu(object sender, EventArgs e)
        {
            // Passing two nulls picks the FocusEventArgs overload, which is more specific than
            // EventArgs, so this does not call itself.
            this.OnCloseContextualMenu(null, null);
        }

        private void OnOpenContextualMenu(object sender, EventArgs e)
        {
            // Opening or closing the contextual menu also closes the main menu.
            _currentViewModel.ContextualMenuIsOpen = !_currentViewModel.ContextualMenuIsOpen;
            _currentViewModel.MenuVisible = false;
            _currentViewModel.RaisePropertyChange("MenuIsOpen");
        }

        private void OnMenuClicked(object sender, EventArgs e)
        {
            var button = (ImageButton)sender;
            // The button's ClassId chooses which submenu to toggle; any other ClassId does
            // nothing.
            if (button.ClassId == "menuPhoto")
            {
                _currentViewModel.MenuPhotoIsOpen = !_currentViewModel.MenuPhotoIsOpen;
            }
            else if (button.ClassId == "menuPlus")
            {
                _currentViewModel.MenuPlusIsOpen = !_currentViewModel.MenuPlusIsOpen;
            }
        }

        private void OnCloseMenu(object sender, FocusEventArgs e)
        {
            _currentViewModel.HideMenu();
        }

        private void OnCloseMenu(object sender, EventArgs e)
        {
            _currentViewModel.HideMenu();
        }

        private void onVisibleSearch(object sender, EventArgs e) {
            (CurrentPage as DetailInterventionsView)?.ChangeSearchbarVisibility();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Horizontal padding is 30 on tablets and 10 elsewhere, applied again on every size
            // allocation.
            recapContent.Padding = Device.Idiom.Equals(TargetIdiom.Tablet) ? new Thickness(30, 0) : new Thickness(10, 0);
        }

        public void ApplyOnAppearing()
        {
            // Runs the full OnAppearing, including a fresh message subscription and view refresh.
            this.OnAppearing();
        }
    }
}
