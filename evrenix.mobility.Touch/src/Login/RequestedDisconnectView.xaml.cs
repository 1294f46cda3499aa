/*
 * Shows a browser page that opens the server's SAML logout address and, once the browser calls
 * back, logs the app out and returns to the root page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.Resources;

namespace evrenix.mobility.Touch.Login
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RequestedDisconnectView : ContentPage
	{
		public RequestedDisconnectView ()
		{
			InitializeComponent ();

			var _apiBaseUrl = service.EvrenixServices.SessionUser?.Url.Trim('/').Replace("/EvrenixBinarySync", "").Replace("/EvrenixSecureSync", "");
			browser.ApiBaseUrl = _apiBaseUrl;

			browser.OriginalSource = $"{browser.ApiBaseUrl}/SAML/Logout";
			browser.Source = browser.OriginalSource as string;
			browser.CloseSession = new Action(CloseSession);

			browser.BackgroundColor = Colors.Azur1;
		}

		async void CloseSession()
		{
			await Task.Run(() => {
				core.AppManagerAccess.Manager.Logout();

				// Navigation is run on the main thread because this code runs on a worker thread.
				Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() => Navigation.PopToRootAsync(true));
			});
		}
	}
}
