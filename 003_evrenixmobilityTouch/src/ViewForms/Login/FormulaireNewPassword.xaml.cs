using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Login;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Login
{
    /// <summary>
    /// Shown modally when the server asks for a new password: the old one, the new one and its
    /// confirmation go to the login view model, and the page closes once the server accepts them.
    /// </summary>
    public partial class FormulaireNewPassword : ContentPage, IBasePage
    {
        public FormulaireNewPassword()
        {
            InitializeComponent();
        }

        private async void OnValider(object sender, EventArgs e)
        {
            if (!(BindingContext is LoginViewModel currentViewModel))
                return;

            string ancien = ancienMdpEntry.Text, nouveau = nouveauMdpEntry.Text, confirmation = confirmationMdpEntry.Text;
            // The engine calls the server and logs in again, so it runs off the UI thread; a
            // refusal is shown by the engine and the page stays open.
            bool ok = await Task.Run(() => currentViewModel.ChangePassword(ancien, nouveau, confirmation));
            if (ok)
            {
                await Navigation.PopModalAsync();
            }
        }

        private async void OnAnnuler(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
