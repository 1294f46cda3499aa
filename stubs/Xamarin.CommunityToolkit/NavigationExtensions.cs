// Stand-in for Xamarin.CommunityToolkit.Extensions.NavigationExtensions.ShowPopup: the popup's
// content is shown in a modal page pushed on the given navigation, so the host shows it like any
// page; the back key closes it.
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class NavigationExtensions
    {
        public static void ShowPopup(this INavigation navigation, Popup popup)
        {
            var page = new ContentPage
            {
                BindingContext = popup.BindingContext,
                Content = popup.Content,
            };
            if (Device.IsInvokeRequired)
                Device.BeginInvokeOnMainThread(() => navigation.PushModalAsync(page));
            else
                navigation.PushModalAsync(page);
        }
    }
}
