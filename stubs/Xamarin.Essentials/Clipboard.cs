// Stand-in for Xamarin.Essentials.Clipboard, Vibration and AppInfo.ShowSettingsUI: the clipboard
// is kept in this process, what is copied written on the console; a vibration or the settings
// screen, which this machine has not, is recorded on the console and in the debug output.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        static string text;

        public static Task SetTextAsync(string value)
        {
            text = value;
            Requests.Record("Clipboard", value);
            return Task.CompletedTask;
        }

        public static Task<string> GetTextAsync() => Task.FromResult(text);
    }

    public static class Vibration
    {
        public static void Vibrate(double duration)
        {
            if (duration < 0)
                throw new ArgumentOutOfRangeException(nameof(duration));
            Requests.Record("Vibration", duration + " ms");
        }
    }

    public static class AppInfo
    {
        public static void ShowSettingsUI() => Requests.Record("AppInfo", "settings");
    }
}
