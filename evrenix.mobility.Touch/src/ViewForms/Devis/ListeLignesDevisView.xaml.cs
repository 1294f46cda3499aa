/*
 * A Xamarin.Forms page that takes a ListeLignesDevisViewModel from its binding context and has it
 * load data whenever the page appears or ApplyOnAppearing is called.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.Models;
using evrenix.mobility.Touch.ViewModels.Devis;

namespace evrenix.mobility.Touch.ViewForms.Devis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeLignesDevisView : ContentPage, IBasePage
    {
        /// <summary>
        /// Starts with a default view model so LoadData has a target even if no matching binding
        /// context is ever set.
        /// </summary>
        private ListeLignesDevisViewModel currentViewModel = new ListeLignesDevisViewModel();
        public ListeLignesDevisView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Binding contexts of any other type are ignored, and the previous view model is kept.
            if (BindingContext != null && BindingContext is ListeLignesDevisViewModel)
                currentViewModel = (ListeLignesDevisViewModel)BindingContext;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            currentViewModel.LoadData();
        }

        public void ApplyOnAppearing()
        {
            // Lets callers rerun the appearing logic, and so reload data, without the page being
            // shown again.
            this.OnAppearing();
        }
    }
}
