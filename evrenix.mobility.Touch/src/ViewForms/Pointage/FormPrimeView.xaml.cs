using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Pointage
{
    /// <summary>
    /// Entry form of a bonus or an expense; its binding context is the FormPrimeViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormPrimeView : ContentPage, IBasePage
    {
        public FormPrimeView()
        {
            InitializeComponent();
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
