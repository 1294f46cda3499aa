/*
 * Shows a selection page that loads its view model's items each time it appears. It also removes
 * itself from navigation when any ContentPage sends the "removeCaller" message. The view model is
 * captured from the binding context, the message subscription starts on appearing, and it ends on
 * cancel or when the message arrives.
 */
using evrenix.mobility.Touch.ViewModels.Scan;
using System;
using System.Linq;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Scan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionScanView : ContentPage
    {
        /// <summary>
        /// Set only when the binding context is a SelectionScanViewModel; a later context of
        /// another type leaves the previous value in place.
        /// </summary>
        private SelectionScanViewModel _currentViewModel = null;
        public SelectionScanView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (this.BindingContext != null && this.BindingContext is SelectionScanViewModel)
            {
                _currentViewModel = (SelectionScanViewModel)this.BindingContext;
            }
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            MessageSubscribe();
            // Nothing loads if no matching view model has been bound yet.
            if (_currentViewModel != null)
            {
                _currentViewModel.IsLoading = true;
                await _currentViewModel.LoadItems();
                _currentViewModel.IsLoading = false;
            }           
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (_currentViewModel != null)
            {
                // Clears the flag in case the page leaves while LoadItems is still being awaited.
                _currentViewModel.IsLoading = false;
            }
        }

        private void OnCancel(object sender, EventArgs e)
        {
            // Drops the subscription before going back, so a later message no longer targets this
            // page.
            MessageUnsubscribe();
            AbstractAppManager.Instance.Back(true);
        }
        private void MessageSubscribe()
        {
            MessagingCenter.Subscribe<ContentPage>(this, "removeCaller", (sender) => {
                MessageUnsubscribe();
                // Removes the page only if it is still on the navigation stack.
                if (Application.Current.MainPage.Navigation.NavigationStack.Contains(this))
                    Application.Current.MainPage.Navigation.RemovePage(this);
            });
        }

        private void MessageUnsubscribe()
        {
            MessagingCenter.Unsubscribe<ContentPage>(this, "removeCaller");
        }
    }
}
