/*
 * Code-behind for a content view whose XAML is compiled at build time; the constructor only calls
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Achat;

namespace evrenix.mobility.Touch.ViewForms.Achat.FormSortieStock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormSortieStockQuantiteUnite : ContentView
    {
        public FormSortieStockQuantiteUnite(FormSortieStockViewModel vm)
        {
            InitializeComponent();
        }
    }
}
