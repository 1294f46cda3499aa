/*
 * Declares the contract for handing a URI, URL, file or query off to another app or the browser.
 * All members except OpenSharedApp return a Task.
 */
using core;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace evrenix.mobility.Touch.Services
{
    public interface ILauncherAppService
    {
        Task OpenAppAsync(string appUri);
        Task OpenBrowserAsync(string url, BrowserLaunchOptions options = null);
        /// <summary>
        /// The content type defaults to Binary when the caller omits it.
        /// </summary>
        Task OpenFileAsync(string filePath, EApplicationContentType applicationContentType = EApplicationContentType.Binary, string shareDialogTitle = "");
        /// <summary>
        /// This member is synchronous, unlike the others. Each parameter name maps to a list of
        /// values, so one key can carry several.
        /// </summary>
        void OpenSharedApp(string appQuery, IDictionary<string, IList<string>> appParameters);
    }
}
