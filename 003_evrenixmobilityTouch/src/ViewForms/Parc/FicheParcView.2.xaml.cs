using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Services;
using evrenix.mobility.Touch.ViewForms.Parc.FormParc;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    public partial class FicheParcView : CustomTabbedPage, IBasePage
    {
        /// <summary>
        /// Runs on every property change of the tabbed page, but only a change of the selected tab
        /// does any work here.
        /// </summary>
        protected override async void OnPropertyChanged(string propertyName = null)
        {
            // The base call comes first so that bindings and other listeners see the change before
            // the buttons are updated.
            base.OnPropertyChanged(propertyName);

            try
            {
                if (propertyName == "CurrentPage")
                {
                    // The menu, QR-code and refresh buttons share one rule: they are hidden on the
                    // edit and complement forms and shown on every other tab.
                    currentViewModel.MenuButtonIsVisible = !(CurrentPage is FormEditParcView) && !(CurrentPage is FormComplementParc);
                    currentViewModel.MenuQRCodeIsVisible = !(CurrentPage is FormEditParcView) && !(CurrentPage is FormComplementParc);
                    currentViewModel.MenuRefreshIsVisible = !(CurrentPage is FormEditParcView) && !(CurrentPage is FormComplementParc);

                    if (CurrentPage is FormEditParcView || CurrentPage is FormComplementParc)
                    {
                        // When no form data exists yet, the form keeps whatever binding context it
                        // already had.
                        if (currentViewModel.FormParcViewModel != null)
                        {
                            // Both forms get the same view model instance, so whatever is entered
                            // on one tab also shows on the other.
                            CurrentPage.BindingContext = currentViewModel.FormParcViewModel;
                        }
                    }
                }
            }
            catch { }
        }

    }
}
