/*
 * Xamarin.Forms page that reloads its pointage view model's data each time it appears;
 * ApplyOnAppearing lets callers rerun that reload.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewForms.Pointage;
using evrenix.mobility.Touch.ViewModels.Pointage;
using evrenix.mobility.Touch.CustomControls;

namespace evrenix.mobility.Touch.ViewForms.Pointage
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ListePointageView : ContentPage, IBasePage
	{
		/// <summary>
		/// Until a ListePointageViewModel becomes the binding context, loads go to this instance.
		/// </summary>
		ListePointageViewModel currentViewModel = new ListePointageViewModel();
        public ListePointageView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A binding context of another type, or null, keeps the current view model.
            if (BindingContext != null && BindingContext is ListePointageViewModel)
            {
                currentViewModel = (ListePointageViewModel)BindingContext;
            }
        }

        private void OnCloseContextualMenu(object sender, EventArgs e)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including calls through ApplyOnAppearing.
            currentViewModel.LoadData(false);
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
