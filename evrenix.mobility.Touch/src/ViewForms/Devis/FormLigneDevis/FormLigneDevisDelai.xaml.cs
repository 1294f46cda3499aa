/*
 * A ContentView whose constructor only calls InitializeComponent, so its layout comes entirely
 * from the compiled XAML of FormLigneDevisDelai.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Devis.FormLigneDevis;

namespace evrenix.mobility.Touch.ViewForms.Devis.FormLigneDevis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormLigneDevisDelai : ContentView
    {
        public FormLigneDevisDelai(FormLigneDevisViewModel vm)
        {
            InitializeComponent();
        }
    }
}
