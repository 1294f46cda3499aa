/*
 * Code-behind for a content view with build-time compiled XAML; the constructor takes the
 * reintegration view model and runs only InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Achat;

namespace evrenix.mobility.Touch.ViewForms.Achat.FormReintegrationStock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormReintegrationStockArticleMagasin : ContentView
    {
        public FormReintegrationStockArticleMagasin(FormReintegrationStockViewModel vm)
        {
            InitializeComponent();
        }
    }
}
