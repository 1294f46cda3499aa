using System;
using evrenix.mobility.Touch.ViewModels.Login;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Login
{
    /// <summary>
    /// The constructors and the handlers the code-built page wires (provider sign-in, server
    /// settings, new session) and its row template, built by SessionItemTemplate.
    /// </summary>
    public partial class SessionsUtilisateursView : ContentPage, IBasePage
    {
        public SessionsUtilisateursView()
        {
            InitializeComponent();
        }

        public SessionsUtilisateursView(LoginViewModel vm) : this()
        {
            BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The session list and the sign-in form are read again each time the page shows.
            (BindingContext as LoginViewModel)?.RefreshPageCommand.Execute(null);
        }

        private object LoadDataTemplate()
        {
            return new SessionItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate();
        }

        private void OnProviderConnexion(object sender, EventArgs e)
        {
            (BindingContext as LoginViewModel)?.ProviderConnexion();
        }

        private void OnOpenConfigurer(object sender, EventArgs e)
        {
            if (BindingContext is LoginViewModel vm)
                Navigation.PushAsync(new ServerConfigurer(vm));
        }

        private void OnOtherUser(object sender, EventArgs e)
        {
            (BindingContext as LoginViewModel)?.AddUserCommand.Execute(null);
        }
    }
}
