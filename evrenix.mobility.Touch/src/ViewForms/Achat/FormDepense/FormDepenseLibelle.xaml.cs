/*
 * Code-behind for a XAML content view compiled at build time; its constructor only loads the
 * layout through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Achat;

namespace evrenix.mobility.Touch.ViewForms.Achat.FormDepense
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDepenseLibelle : ContentView
    {
        public FormDepenseLibelle(FormDepenseViewModel vm)
        {
            InitializeComponent();
        }
    }
}
