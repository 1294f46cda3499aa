// Toast: a short, non-blocking message with a badge (error, warning, success, info).
// Xamarin.Forms has no toast of its own, so a toast is shown in the plainest working form: on the
// main thread, the line "<Badge>: <message>" is sent through Xamarin.Forms' MessagingCenter as
//     MessagingCenter.Send<object, string>(Application.Current, Toast.MESSAGE, line)
// (a host subscribes to Toast.MESSAGE, "evrenix.Toast", to show it) and written to the debug
// output. The returned task ends when the toast's display time is over.
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace evrenix.mobility.UIKit.Dialogs
{
    public static class Toast
    {
        /// <summary>
        /// MessagingCenter message name a host listens to for toasts.
        /// </summary>
        public const string MESSAGE = "evrenix.Toast";

        /// <summary>
        /// Badge of a toast. Callers spell the five kinds many ways: each spelling is an alias of
        /// one of None, Info, Success, Warning, Error.
        /// </summary>
        public enum EBadge
        {
            None = 0,
            Info = 1,
            Success = 2,
            Warning = 3,
            Error = 4,

            Normal = None,

            INFO = Info,
            Information = Info,
            INFORMATION = Info,
            Informational = Info,
            BADGE_INFO = Info,

            SUCCESS = Success,
            BADGE_SUCCESS = Success,
            OK = Success,
            Ok = Success,
            S = Success,
            Check = Success,
            Validation = Success,
            Done = Success,
            vert = Success,

            WARNING = Warning,
            WARM = Warning,
            Alert = Warning,
            ALERT = Warning,
            ALERTE = Warning,
            OrangeRed = Warning,

            ERROR = Error,
            error = Error,
            error_noico = Error,
            ERREUR = Error,
            Erreur = Error,
            Danger = Error,
            DANGER = Error,
            Failed = Error,
            FAILED = Error,
            FAILURE = Error,
            Critic = Error,
            rouge = Error,
        }

        /// <summary>
        /// Display time of a toast: SHORT 2 s, LONG 4 s.
        /// </summary>
        public enum EDuration
        {
            SHORT = 2,
            LONG = 4,
        }

        /// <summary>
        /// Same display times as EDuration, as other callers spell them.
        /// </summary>
        public enum EDurations
        {
            Short = 2,
            Long = 4,
        }

        public static Task Show(EBadge badge, string message)
        {
            return Show(badge, message, 0);
        }

        public static Task Show(EBadge badge, string message, EDuration duration)
        {
            return Show(badge, message, (int)duration);
        }

        public static Task Show(EBadge badge, string message, EDurations duration)
        {
            return Show(badge, message, (int)duration);
        }

        /// <summary>
        /// Shows the toast for the given number of seconds; 0 or less means the short time.
        /// </summary>
        public static Task Show(EBadge badge, string message, int duration)
        {
            string label = badge switch
            {
                EBadge.None => null,
                EBadge.Info => "Info",
                EBadge.Success => "Success",
                EBadge.Warning => "Warning",
                _ => "Error",
            };
            string line = label == null ? message : label + ": " + message;
            Debug.WriteLine("Toast " + line);

            Application application = Application.Current;
            if (application != null)
            {
                Device.BeginInvokeOnMainThread(() => MessagingCenter.Send<object, string>(application, MESSAGE, line));
            }
            return Task.Delay(TimeSpan.FromSeconds(duration > 0 ? duration : (int)EDuration.SHORT));
        }
    }
}
