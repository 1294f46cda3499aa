/*
 * A modal page asks its view model to load items on each appearance and, when a switch in a row is
 * toggled, writes the switch value onto the data-source item with the same Tag.
 */
using core;

using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Intervention;
using evrenix.mobility.UIKit;

using Syncfusion.SfImageEditor.XForms;

using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention.Modals
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuiteADonnerView : ContentPage, IBasePage
    {
        /// <summary>
        /// Cached from BindingContext; used by OnAppearing and OnToggle.
        /// </summary>
        private SuiteADonnerViewModel currentViewModel = null;

        public SuiteADonnerView(SuiteADonnerViewModel vm)
        {
            InitializeComponent();
            BindingContext = vm;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext != null && BindingContext is SuiteADonnerViewModel)
            {
                currentViewModel = ((SuiteADonnerViewModel)BindingContext);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            currentViewModel.LoadSuitesADonner();
        }

        public void ApplyOnAppearing()
        {
            // Reruns the appearing logic so the list reloads without the page being shown again.
            OnAppearing();
        }

        private void OnToggle(object sender, ToggledEventArgs e)
        {
            // The row's ModelItem supplies the Tag; if no data-source item matches, the toggle
            // changes nothing.
            ModelItem model = (ModelItem)((View)sender)?.BindingContext;

            var model2 = currentViewModel.SuiteADonnerDataSource.FirstOrDefault(x => x.Tag == model.Tag);
            if (model2 != null)
            {
                model2.Check = e.Value;
            }
        }
    }
}
