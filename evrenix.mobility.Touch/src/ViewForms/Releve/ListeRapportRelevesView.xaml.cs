/*
 * Code-behind for a page that keeps its binding context as the report-list view model when it is
 * of that type. Each time the page appears, it runs that model's load command with a null
 * parameter. ApplyOnAppearing lets outside code repeat the same appearing step.
 */
using System;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels.Releve;
using ExifLibrary;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Releve
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ListeRapportRelevesView : ContentPage, IBasePage
	{
		/// <summary>
		/// Stays null until a binding context of this type arrives; a later context of another type
		/// or null leaves the earlier model cached.
		/// </summary>
		ListeRapportRelevesViewModel _currentViewModel { get; set; }

		public ListeRapportRelevesView()
		{
            InitializeComponent ();
		}

		protected override void OnBindingContextChanged()
		{
            base.OnBindingContextChanged();
			if (BindingContext != null)
			{
				if (BindingContext is ListeRapportRelevesViewModel)
				{
					_currentViewModel = (ListeRapportRelevesViewModel)BindingContext;
				}
			}
		}
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // If the page appears before a matching binding context is set, nothing is loaded.
            if(_currentViewModel != null)
            {
                _currentViewModel.LoadDataCommand.Execute(null);
            }
        }

        void OnCloseContextualMenu(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
        }

        /// <summary>
        /// Calls OnAppearing directly, so base.OnAppearing runs again and the load command runs
        /// once more on each call.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
