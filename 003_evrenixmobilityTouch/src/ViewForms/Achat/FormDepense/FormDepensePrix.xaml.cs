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
        /// The amount follows the typed price and quantity (the +/- buttons change the text too).
        /// </summary>
        private void OnMontantChanged(object sender, TextChangedEventArgs e)
        {
            (BindingContext as FormDepenseViewModel)?.CalculateMontantCommand.Execute(null);
        }
    }
}
