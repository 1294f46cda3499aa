/*
 * Code-behind for a content view with build-time compiled XAML; its constructor does nothing
 * except call InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Achat;

namespace evrenix.mobility.Touch.ViewForms.Achat.FormSortieStock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormSortieStockArticleMagasin : ContentView
    {
        public FormSortieStockArticleMagasin(FormSortieStockViewModel vm)
        {
            InitializeComponent();
        }
    }
}
