using evrenix.mobility.Touch.ViewModels.Login;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Login
{
    /// <summary>
    /// Paramétrage du serveur d'une session : libellé et adresse des services, saisis ou scannés en
    /// QR code, puis enregistrés par la vue-modèle de connexion.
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
