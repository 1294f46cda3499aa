using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Achat;

namespace evrenix.mobility.Touch.ViewForms.Achat.FormDepense
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDepensePrix : ContentView
    {
        public FormDepensePrix(FormDepenseViewModel vm)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The amount follows the price and quantity taken by their field (on leaving it, and
        /// after the +/- buttons).
        /// </summary>
        private void OnMontantChanged(object sender, System.EventArgs e)
        {
            (BindingContext as FormDepenseViewModel)?.CalculateMontantCommand.Execute(null);
        }
    }
}
