/*
 * Shows intervention filters, reloads their data in the background each time the page appears with
 * a loading flag set around the load, and passes switch toggles to a filter command. The page's
 * model starts as a fresh instance and is replaced by any binding context of that type; toggles
 * instead reach the model through the toggled row's item Tag.
 */
using System;
using evrenix.mobility.Touch.ViewModels.Intervention;
using evrenix.mobility.Touch;
using evrenix.mobility.Touch.CustomControls;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using core;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Acr.UserDialogs;
using evrenix.mobility.Touch.ViewModels;
using AsyncAwaitBestPractices.MVVM;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FiltreInterventionView : ContentPage
	{
        FiltreInterventionViewModel currentViewModel = new  FiltreInterventionViewModel();

		public FiltreInterventionView ()
		{

            // Initialization is posted to the main thread, so it may finish after the constructor
            // returns.
            MainThread.BeginInvokeOnMainThread(() => InitializeComponent());

        }

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if(BindingContext != null && BindingContext is FiltreInterventionViewModel)
			{
				// Binding contexts of any other type are ignored, keeping the previous model.
				currentViewModel = (FiltreInterventionViewModel) BindingContext;
			}
		}

		protected override async void OnAppearing()
		{
            currentViewModel.IsLoading = true;

			base.OnAppearing();

			if (currentViewModel != null)
			{
				// LoadData runs on a thread-pool thread, and IsLoading is cleared only after it
				// completes.
				await Task.Run(() =>
				{
					currentViewModel.LoadData();
				});
			}
            currentViewModel.IsLoading = false;
        }

        private void OnChange(object sender, ToggledEventArgs e)
        {
			ModelItem currentModelItem = (sender as Switch).BindingContext as ModelItem;

			if (currentModelItem != null)
			{
				FiltreInterventionViewModel vm = currentModelItem.Tag as FiltreInterventionViewModel;
				if (vm != null)
				{
					// The Switch's ClassId is the command parameter that identifies which filter
					// was toggled.
					vm.ChangeFilterCommand.Execute((sender as Switch).ClassId);
				}


			}


        }

    }
}
