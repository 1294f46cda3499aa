/*
 * A Xamarin.Forms page that forwards its quantity button events to a FormFacturationViewModel. The
 * view model field starts as a fresh instance and is replaced when a binding context of that type
 * is set. Horizontal padding is recomputed on every size allocation from the device idiom.
 */
using evrenix.mobility.Touch.ViewModels.Facturation;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SignaturePad.Forms;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;

namespace evrenix.mobility.Touch.ViewForms.Facturation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormFacturationView : ContentPage, IBasePage
    {
        private bool _firstAppearing = true;
        /// <summary>
        /// The default instance gives the button handlers a target before any binding context
        /// arrives.
        /// </summary>
        FormFacturationViewModel currentViewModel = new FormFacturationViewModel();

        public FormFacturationView()
        {
            InitializeComponent();
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext != null)
            {
                // A binding context of another type leaves the previous view model in place, so
                // the handlers keep acting on it.
                if (BindingContext is FormFacturationViewModel)
                {
                    currentViewModel = (FormFacturationViewModel)BindingContext;
                }
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (_firstAppearing)
            {
                _firstAppearing = false;
            }
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Tablets get 30 units of horizontal padding and other idioms get 10, with no vertical
            // padding.
            content.Padding = Device.Idiom.Equals(TargetIdiom.Tablet) ? new Thickness(30, 0) : new Thickness(10, 0);
        }

        private void IncrementQuantityCommand(object sender, EventArgs e)
        {
            currentViewModel.Add();
        }

        private void DecrementQuantityCommand(object sender, EventArgs e)
        {
            currentViewModel.Remove();
        }

        /// <summary>
        /// Runs the protected override from outside, which also clears the first-appearing flag.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
