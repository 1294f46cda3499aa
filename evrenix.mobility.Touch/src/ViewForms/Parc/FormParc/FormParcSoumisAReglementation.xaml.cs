/*
 * Compiled XAML view for one section of the Parc form; the constructor loads the compiled markup
 * and assigns no binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Parc.FormParc;

namespace evrenix.mobility.Touch.ViewForms.Parc.FormParc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormParcSoumisAReglementation : ContentView
    {
        public FormParcSoumisAReglementation(FormParcViewModel vm)
        {
            InitializeComponent();
        }
    }
}
