/*
 * Opens app URIs, web pages, local files and other installed apps on Android. App URIs go through
 * the Xamarin.Essentials Launcher once CanOpenAsync accepts them. Web addresses go to Browser,
 * while strings with no http/https/www marker are served through the app's FileProvider and opened
 * with an ACTION_VIEW intent. OpenFileAsync first normalises the path with FormatFilePath and then
 * resolves it against the base directory with CheckIfExistsOrCreate. Both rewrite the path in
 * place through ref, so they must run in that order before the path is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.Content;
using evrenix.mobility.UIKit.Dialogs;
using core;
using evrenix.mobility.Touch.Services;
using System.Text.RegularExpressions;
using evrenix.mobility.Touch.Cultures;
using tools;
using Xamarin.Essentials;
using Android.Webkit;
using Android.OS;
using System.Collections.Concurrent;

namespace evrenix.evrenixTouch.Service
{
  public class LauncherAppService : ILauncherAppService
    {
        /// <summary>
        /// Returns quietly for a null or empty URI, and also when no app accepts it, so the caller
        /// gets no sign that nothing opened.
        /// </summary>
        public async Task OpenAppAsync(String appUri)
        {
            if (string.IsNullOrEmpty(appUri))
                return;

            if (await Launcher.CanOpenAsync(appUri))
            {
                await Launcher.OpenAsync(appUri);
            }
        }

        public async Task OpenBrowserAsync(string uri, BrowserLaunchOptions options = null)
        {
            try
            {
                if (!uri.Contains("http://") && !uri.Contains("https://") && !uri.Contains("www."))    //C'est un fichier en piece-jointe
                {
                    var context = Android.App.Application.Context;
                    Java.IO.File file = new Java.IO.File(uri);
                    // The authority is the package name plus ".fileprovider" and must match a
                    // declared provider. GetUriForFile throws for files outside the provider's
                    // shared paths, and that error reaches the outer catch.
                    Android.Net.Uri uriFinal = AndroidX.Core.Content.FileProvider.GetUriForFile(context, context.PackageName + ".fileprovider", file);
                    
                    Intent intent = new Intent(Intent.ActionView);
                    intent.SetData(uriFinal);
                    // GrantReadUriPermission lets the receiving app read the content URI, and
                    // NewTask is required because the start comes from the application context
                    // rather than an activity.
                    intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask | ActivityFlags.ClearWhenTaskReset);

                    try
                    {
                        // No MIME type is set here, so the system picks a handler from the content
                        // URI alone.
                        Android.App.Application.Context.StartActivity(intent);
                            return;
                    }
                    catch (Exception e)
                    {
                        // A failed start, such as when no viewer is installed, only shows a toast
                        // and is neither logged nor rethrown.
                        Toast.Show(Toast.EBadge.Alert, Trad.error_ouverture_fichier.UpperFirstChar());
                            return;
                    }
                }

                // When the caller gives no options, the page opens in the system-preferred browser
                // with its title shown.
                if (options == null)
                {
                    options = new BrowserLaunchOptions
                    {
                        LaunchMode = BrowserLaunchMode.SystemPreferred,
                        TitleMode = BrowserTitleMode.Show
                    };
                }
                await Browser.OpenAsync(uri, options);
            }
            catch (Exception ex)
            {

                // Errors from the FileProvider lookup or the browser launch are logged at Fatal
                // level and passed on to the caller.
                Diagnostic.Log(Diagnostic.ELevelLog.Fatal, "OpenBrowserAsync", ex.Message, ex);
                throw ex;
            }
            
        }

        public async Task OpenFileAsync(string filePath, EApplicationContentType applicationContentType = EApplicationContentType.FromClosestOfFileType, string shareDialogTitle = "")
        {
            try
            { 
                // A null path throws inside FormatFilePath, and the outer catch swallows it. An
                // empty result returns quietly.
                if(string.IsNullOrEmpty(FormatFilePath(ref filePath)))
                {
                    return;
                }

                // Stops when the file is missing both as given and under the base directory;
                // otherwise filePath now holds the found location.
                if (!CheckIfExistsOrCreate(ref filePath))
                    return;

                // API level 31 is Android 12. From there on the requested content type is
                // overridden, so the intent branch always runs and the share request below is
                // never reached.
                if((int)Android.OS.Build.VERSION.SdkInt >= 31)
                {
                    Diagnostic.Log(Diagnostic.ELevelLog.Warning, "OpenFileAsync", "Android 12 ou + détecté, ouverture du fichier par intent custom.");
                    applicationContentType = EApplicationContentType.FromCustomIntent;
                }

                //On force l'ouverture du fichier dans l'explorateur interne au téléphone.
                if (applicationContentType == EApplicationContentType.FromCustomIntent
                    || applicationContentType == EApplicationContentType.FromFileExtension
                    || applicationContentType == EApplicationContentType.FromInternalExplorer)
                {
                    Android.Util.Log.Info(AppManagerAccess.Manager.Name, "Ouverture du fichier " + filePath);
                    Java.IO.File file = new Java.IO.File(filePath);
                    file.SetReadable(true);
                    string mimeType = string.Empty;
                    // Whitespace is stripped before the extension is read from the path as if it
                    // were a URL, so "my report.pdf" is read as "myreport.pdf", giving "pdf".
                    string fileExtension = MimeTypeMap.GetFileExtensionFromUrl(Regex.Replace(filePath, @"\s+", ""));
                    if (fileExtension != null)
                    {
                        mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(fileExtension);
                    }

                    // When the type map gives no MIME type, .eml and .msg files fall back to
                    // message/rfc822. Any other extension keeps a null type, and the intent
                    // carries the URI without one.
                    if (mimeType == null)
                    {
                        fileExtension = Path.GetExtension(filePath);
                        if (fileExtension == ".eml" || fileExtension == ".msg")
                        {
                            mimeType = @"message/rfc822";
                        }
                    }

                    Android.Net.Uri uri = FileProvider.GetUriForFile(Android.App.Application.Context, Android.App.Application.Context.PackageName + ".fileprovider", file);

                    Intent intent = new Intent(Intent.ActionView);
                    intent.SetDataAndType(uri, mimeType);
                    intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask | ActivityFlags.ClearWhenTaskReset);
                    try
                    {
                        Android.App.Application.Context.StartActivity(intent);
                        return;
                    }
                    catch (Exception e)
                    {
                        // Unlike OpenBrowserAsync, a failed start here is logged as well as shown
                        // as a toast, and it is not rethrown.
                        Diagnostic.Log(Diagnostic.ELevelLog.Fatal, "Ouverture du fichier " + filePath, e.Message, e);
                        Toast.Show(Toast.EBadge.Alert, Trad.error_ouverture_fichier.UpperFirstChar());
                        return;
                    }
                }

                // The chooser title defaults to the bare file name, so "/base/docs/a.pdf" gives
                // "a.pdf".
                if (string.IsNullOrEmpty(shareDialogTitle))
                    shareDialogTitle = new FileInfo(filePath).Name;


                //Sharing try to open the file on another app which may not have the permission (rights access)
                await Launcher.OpenAsync(new OpenFileRequest()
                {
                    File = new ReadOnlyFile(filePath),
                    Title = shareDialogTitle,
                });
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Starts another installed app by its package name and passes each parameter as a string
        /// extra.
        /// </summary>
        public void OpenSharedApp(string appQuery, IDictionary<string, IList<string>> appParameters)
        {
            if (string.IsNullOrEmpty(appQuery))
            {
                return;
            }

            // Gives null when the package is not installed or has no launch activity, and then
            // nothing is started.
            Intent intent = global::Android.App.Application.Context.PackageManager.GetLaunchIntentForPackage(appQuery);
            if (intent != null)
            {
                intent.AddFlags((ActivityFlags.ClearTop | ActivityFlags.NewTask));
                if (appParameters != null)
                {
                    foreach (var parameter in appParameters)
                    {
                        // All values for a key are joined with single spaces, so ["a","b","c"]
                        // becomes "a b c". An empty value list makes Aggregate throw.
                        intent.PutExtra(parameter.Key, parameter.Value.Aggregate((arg1, arg2) => arg1 + " " + arg2));//eg. KEY_GETACTION -> com.EVRENIX.Intent.GetClaim
                    }
                }

                global::Android.App.Application.Context.StartActivity(intent);
            }
        }
                    
        string FormatFilePath(ref string filePath)
        {
            filePath = filePath.Replace("file://", "");
            filePath = filePath.Replace(@"\\Program Files\EVRENIX Touch", AppManagerAccess.Manager.BaseDirectory);
            filePath = filePath.Replace(@"\Application", AppManagerAccess.Manager.BaseDirectory);
            filePath = filePath.Replace(@"\", "/");

            return filePath;
        }

        /// <summary>
        /// If the path does not exist as given, it is treated as relative to BaseDirectory. One
        /// leading slash is dropped first because Path.Combine would otherwise keep only the rooted
        /// part, so "/docs/a.pdf" becomes BaseDirectory/docs/a.pdf. Nothing is created.
        /// </summary>
        bool CheckIfExistsOrCreate(ref string filePath)
        {
            if (!File.Exists(filePath))
            {
                if(filePath.StartsWith("/")&&filePath.Length>1)
                {
                    filePath = filePath.Substring(1);
                }
                filePath = Path.Combine(AppManagerAccess.Manager.BaseDirectory, filePath);
            }

            return File.Exists(filePath);
        }
    }
}
