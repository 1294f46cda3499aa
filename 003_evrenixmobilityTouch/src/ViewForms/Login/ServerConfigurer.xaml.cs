using evrenix.mobility.Touch.ViewModels.Login;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Login
{
    /// <summary>
    /// The server settings of a session (its label and the back-end address, typed or scanned
    /// from a QR code), saved through the login view model.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServerConfigurer : ContentPage
    {
        public ServerConfigurer(LoginViewModel vm)
        {
            InitializeComponent();
            BindingContext = vm;
        }
    }
}
