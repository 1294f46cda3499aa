using System;
using data;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    /// <summary>
    /// Browser of the SAML sign-in and sign-out pages. Its renderer reads the authentication
    /// cookie the server sets and calls OnLogged or OnLoggedOut, which hand over to the page
    /// through OpenSession and CloseSession.
    /// </summary>
    public class CustomAuthenticationView : WebView
    {
        public string ApiBaseUrl { get; set; }

        public string OriginalSource { get; set; }

        public Action<SessionUserState, string, string, DateTime, string> OpenSession { get; set; }

        public Action CloseSession { get; set; }

        public void OnLogged(string url, EvrenixAuthentication authentication)
        {
            var session = new SessionUserState
            {
                Url = ApiBaseUrl,
                User = authentication.Identifier
            };
            OpenSession?.Invoke(session, authentication.Provider, authentication.Token, authentication.ExpirationDate, authentication.License);
        }

        public void OnLoggedOut(string url, EvrenixAuthentication authentication)
        {
            CloseSession?.Invoke();
        }
    }
}
