using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Devis.FormLigneDevis;

namespace evrenix.mobility.Touch.ViewForms.Devis.FormLigneDevis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormLigneDevisPrix : ContentView
    {
        private readonly FormLigneDevisViewModel _currentViewModel;

        public FormLigneDevisPrix(FormLigneDevisViewModel vm)
        {
            InitializeComponent();
            _currentViewModel = vm;
        }

        /// <summary>
        /// A quantity, price or discount taken by its field (on leaving it or on the keyboard's
        /// action key) recomputes the line's amount.
        /// </summary>
        private void OnValeurModifiee(object sender, System.EventArgs e)
        {
            _currentViewModel?.CalculateMontantCommand.Execute(null);
        }
    }
}
