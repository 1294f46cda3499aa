/*
 * Compiled XAML view for one section of the Parc form; its constructor only runs
 * InitializeComponent and sets no binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Parc.FormParc;

namespace evrenix.mobility.Touch.ViewForms.Parc.FormParc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormParcNumeroSerie : ContentView
    {
        public FormParcNumeroSerie(FormParcViewModel vm)
        {
            InitializeComponent();
        }
    }
}
