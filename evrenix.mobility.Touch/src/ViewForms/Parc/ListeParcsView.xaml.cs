/*
 * Builds a Xamarin.Forms page bound to a ListeParcsViewModel. On UWP, XAML loading and binding are
 * queued onto the main thread; on other platforms they run inline in the constructor. The page
 * keeps a typed copy of its view model, updated whenever the binding context changes.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Parc;
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeParcsView : ContentPage, IBasePage
    {
        #region Fields
        /// <summary>
        /// Starts non-null so the field is usable before any binding context arrives.
        /// </summary>
        private ListeParcsViewModel currentViewModel = new ListeParcsViewModel();

        #endregion

        public ListeParcsView(ListeParcsViewModel vm)
        {
            if (Device.RuntimePlatform.Equals("UWP"))
            {
                // The queued work runs later, so the constructor returns before the XAML is loaded
                // or the binding context is set.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    InitializeComponent();
                    BindingContext = vm;
                });
            }
            else
            {
                InitializeComponent();
                BindingContext = vm;
            }
        }

        public ListeParcsView()
        {
            if (Device.RuntimePlatform.Equals("UWP"))
            {
                MainThread.BeginInvokeOnMainThread(() => InitializeComponent());
            }
            else
            {
                InitializeComponent();
            }
        }

        #region Initialize

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other binding context keeps the earlier reference.
            if (BindingContext != null && BindingContext is ListeParcsViewModel)
            {
                currentViewModel = (ListeParcsViewModel)BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        #endregion

        #region Methods

        public void ApplyOnAppearing()
        {
            // Lets outside callers run the protected appearing logic.
            OnAppearing();
        }

        #endregion
    }
}
