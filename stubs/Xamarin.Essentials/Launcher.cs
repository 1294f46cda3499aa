// Stand-in for Xamarin.Essentials.Launcher, Browser, PhoneDialer, OpenFileRequest, ReadOnlyFile and
// BrowserLaunchOptions: there is no other app on this machine to hand the request to, so each
// request is recorded on the console and in the debug output, where the host's user sees it.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    static class Requests
    {
        internal static void Record(string what, string target)
        {
            var line = "[" + what + "] " + target;
            Debug.WriteLine(line);
            Console.WriteLine(line);
        }
    }

    public static class Launcher
    {
        // An app is found for any absolute URI (a scheme and what follows it).
        public static Task<bool> CanOpenAsync(string uri)
            => Task.FromResult(!string.IsNullOrWhiteSpace(uri) && Uri.TryCreate(uri, UriKind.Absolute, out _));

        public static Task OpenAsync(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
                throw new ArgumentNullException(nameof(uri));
            Requests.Record("Launcher", uri);
            return Task.CompletedTask;
        }

        public static Task OpenAsync(OpenFileRequest request)
        {
            if (request?.File == null)
                throw new ArgumentNullException(nameof(request));
            if (!System.IO.File.Exists(request.File.FullPath))
                throw new FileNotFoundException(request.File.FullPath);
            Requests.Record("Launcher", request.Title + " : " + request.File.FullPath);
            return Task.CompletedTask;
        }
    }

    public class OpenFileRequest
    {
        public string Title { get; set; }

        public ReadOnlyFile File { get; set; }
    }

    public class ReadOnlyFile
    {
        public ReadOnlyFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchOptions options)
        {
            if (string.IsNullOrWhiteSpace(uri))
                throw new ArgumentNullException(nameof(uri));
            Requests.Record("Browser", uri);
            return Task.CompletedTask;
        }
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }

        public BrowserTitleMode TitleMode { get; set; }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred = 0
    }

    public enum BrowserTitleMode
    {
        Default = 0,
        Show = 1
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));
            Requests.Record("PhoneDialer", number);
        }
    }
}
