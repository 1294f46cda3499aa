/*
 * Shows a web view that opens a SAML login page built from a sync URL; when the browser reports a
 * session, the page fills in its provider, token, expiry and license, saves it, and hands it to
 * the login view model to authenticate.
 */
using System;
using data;
using evrenix.mobility.Touch.ViewForms.Resources;
using evrenix.mobility.Touch.ViewModels.Login;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestedAuthentificationView : ContentPage
    {
        public RequestedAuthentificationView(string url)
        {
            InitializeComponent();

            var urlCut = url.Trim('/').Replace("/EvrenixBinarySync", "").Replace("/EvrenixSecureSync", "");

            browser.ApiBaseUrl = urlCut;
            browser.OriginalSource = browser.ApiBaseUrl + "/SAML/Login?application=CORIMTOUCH";
            // Registers OpenSession as the callback the browser uses to report a session.
            browser.OpenSession = OpenSession;

            browser.BackgroundColor = Colors.Azur1;
            browser.Source = (WebViewSource)browser.OriginalSource;
        }

        private void OpenSession(SessionUserState session, string provider, string tokenId, DateTime expirationDate, string license)
        {
            // A null session is ignored, so nothing is saved or authenticated.
            if (session != null)
            {
                session.Provider = provider;
                session.ExpirationDate = expirationDate;
                session.Mdp = tokenId;
                session.License = license;
                
                DataManager.AppData.SaveSession(session);
                (BindingContext as LoginViewModel).Authenticate(session, true);
            }
        }
    }
}
