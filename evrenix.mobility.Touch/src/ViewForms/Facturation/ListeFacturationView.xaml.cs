/*
 * Drives a billing list page by keeping a typed reference to the bound view model, reloading its
 * data each time the page appears, and running GenerateList when ArticlesAFacturer comes back
 * empty. It also sizes a bottom spacer to the safe-area inset and flips an item's IsAFacturer flag
 * from a tapped view.
 */
using ZenriVan;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Facturation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeFacturationView : ContentPage
    {
        /// <summary>
        /// The default instance lets OnAppearing run even if no matching BindingContext is ever
        /// set.
        /// </summary>
        evrenix.mobility.Touch.ViewModels.Facturation.ListeFacturationViewModel currentViewModel = new evrenix.mobility.Touch.ViewModels.Facturation.ListeFacturationViewModel();

        public ListeFacturationView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other context type keeps the previous view model.
            if (this.BindingContext != null && this.BindingContext is evrenix.mobility.Touch.ViewModels.Facturation.ListeFacturationViewModel)
                this.currentViewModel = (evrenix.mobility.Touch.ViewModels.Facturation.ListeFacturationViewModel)this.BindingContext;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (currentViewModel != null)
            {
                currentViewModel.IsLoading = true;
                await currentViewModel.LoadData();
                // Generation runs only after loading completes, while the list is still empty and
                // the command is enabled.
                if (currentViewModel.ArticlesAFacturer.Count == 0 && currentViewModel.GenerateList.CanExecute(null))
                    currentViewModel.GenerateList.Execute(null);
                currentViewModel.IsLoading = false;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            this.safeArea.HeightRequest = App.SafeAreas.SafeInsets.Bottom;
        }

        void OnToggleFacturer(object sender, EventArgs e)
        {
            // The row item comes from the sender's BindingContext, and other senders are ignored.
            if (sender is View v && v.BindingContext is PropositionPreparationModel item)
            {
                item.IsAFacturer = !item.IsAFacturer;
            }
        }
    }
}
