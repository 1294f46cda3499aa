using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Login;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Login
{
    /// <summary>
    /// Shown modally when the server asks for a new password: the old one, the new one and its
    /// confirmation go to LoginViewModel.ChangePassword, which reports refusals itself and signs in
    /// again once the change is accepted.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormulaireNewPassword : ContentPage
    {
        public FormulaireNewPassword()
        {
            InitializeComponent();
        }

        private async void OnValider(object sender, EventArgs e)
        {
            if (!(BindingContext is LoginViewModel vm))
                return;

            string ancien = ancienMdp.Text, nouveau = nouveauMdp.Text, confirmation = confirmationMdp.Text;
            if (await Task.Run(() => vm.ChangePassword(ancien, nouveau, confirmation)))
                await Navigation.PopModalAsync();
        }

        private async void OnAnnuler(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
