/*
 * Wraps Android notifications for the app: it registers the device for push messages and
 * unregisters it, posts tap-to-open alerts, and manages one ongoing progress notification.
 * Register obtains Firebase identifiers and passes the messaging token to
 * PushNotificationIIDService. The progress calls must run in order: ShowProgress builds a builder
 * and keeps it in a field, UpdateProgress changes and re-posts that builder under the same id, and
 * StopProgress cancels it. Every path first branches on the running API level, because
 * notification channels and the compat builder are used only from API 26.
 */
using System;
using System.Threading.Tasks;
using AndroidX.Core.App;
using Android.App;
using Android.Content;
using Android.Gms.Extensions;
using Android.Gms.Common;
using Firebase.Messaging;
using Firebase.Installations;
using Android.Media;
using evrenix.evrenixTouch.service;
using evrenix.mobility.Touch.Services;
using Android.OS;
using evrenix.mobility.Touch.Cultures;
using core;
using service;
using tools;
using Android.Net;
using AppManagerAccess = core.AppManagerAccess;
using Application = Android.App.Application;

namespace evrenix.evrenixTouch.Service
{
    /// <summary>
    /// Shared through the lazily created instance returned by Instance(); the progress builders
    /// live on that instance, so the show, update and stop calls must reach the same object.
    /// </summary>
    public class NotificationService : INotificationService
    {
        #region Constants

        /// <summary>
        /// Channel used by Show, and the fallback id when CreateNotificationChannelIfNotExists
        /// receives an empty id.
        /// </summary>
        public const string DEFAULT_CHANNEL_ID = "evrenix_touch_channel";
        /// <summary>
        /// Silent channel created on demand by ShowProgress for sync progress.
        /// </summary>
        public const string PROGRESS_CHANNEL_ID = "evrenix_touch_channel_sync";

        /// <summary>
        /// Notification ID
        /// </summary>
        private const int NOTIF_ID = 1;

        /// <summary>
        /// Progress notification id used from API 26; the older path posts progress under NOTIF_ID
        /// instead.
        /// </summary>
        private const int PROGRESS_NOTIF_ID = 2;

        #endregion

        #region Props

        /// <summary>
        /// Looked up from the application context on every access, so it may return null;
        /// IsNotificationManagerNull guards callers against that.
        /// </summary>
        private static NotificationManager NotificationManager => (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);

        /// <summary>
        /// Which builder field gets used depends on the API level: this one below 26, the compat
        /// one from 26. At most one is set for a given device.
        /// </summary>
        private Android.App.Notification.Builder _progressBuilder;
        private AndroidX.Core.App.NotificationCompat.Builder _progressBuilderCompat;

        private static NotificationService _instance;

        #endregion

        #region Manager

        #region Services

        /// <summary>
        /// The first call creates the instance; every later call returns that same object.
        /// </summary>
        public static NotificationService Instance()
        {
            if (_instance == null)
            {
                _instance = new NotificationService();
            }
            return _instance;
        }

        private static bool IsNotificationManagerNull()
        {
            if (NotificationManager == null)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.error, $"NotificationService/{nameof(IsNotificationManagerNull)}", $"Impossible de trouver le Service de notification Android.");
                return true;
            }

            return false;
        }

        public async Task<bool> Register()
        {
            // Returns false at once, without trying Firebase, when Google Play services is missing
            // or unusable.
            if (GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Application.Context) != ConnectionResult.Success) return false;
            else
            {
                try
                {
                    //Service Azure
                    var instancedId = await FirebaseInstallations.Instance.GetId().GetAwaiter();
                    var token = (string)instancedId;
                    var instancedToken = await FirebaseMessaging.Instance.GetToken().GetAwaiter();
                    var tokenString = (string)instancedToken;
                    // Registration runs only when both the installation id and the messaging token
                    // are non-empty. If either is empty, nothing is registered and the method
                    // still returns true.
                    if (!string.IsNullOrEmpty(token) && !string.IsNullOrEmpty(tokenString))
                    {
                        PushNotificationIIDService.AzureRegistration(tokenString, PushNotificationIIDService.GetNewNotificationHubConnection());
                    }
                }
                catch (Exception e)
                {
                    // Any failure in the Firebase calls or in registration is logged and reported
                    // as false instead of thrown.
                    Diagnostic.Log(Diagnostic.ELevelLog.error, "Notification inactive", "Erreur sur la déclaration du service", e, true);
                    return false;
                }
                return true;
            }
        }

        public void Show(string collapseId, string title, string message)
        {
            if (IsNotificationManagerNull())
            {
                return;
            }
            // From API 31 (S), a PendingIntent must declare whether it can be changed, so
            // Immutable is added there. UpdateCurrent lets later calls replace the intent's
            // extras.
            var pendingIntentFlag = (int)Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.S
                ? (PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent)
                : PendingIntentFlags.UpdateCurrent;

            var intent = new Intent(Android.App.Application.Context, typeof(pelneLio.MainActivity));
            // SingleTop with ClearTop brings an existing MainActivity back to the front instead of
            // stacking a new copy on top.
            intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
            // Request code 0 is fixed, so every notification from Show shares one PendingIntent
            // slot, updated each time.
            var pendingIntent = PendingIntent.GetActivity(Android.App.Application.Context, 0, intent, pendingIntentFlag);

            var builder = new NotificationCompat.Builder(Android.App.Application.Context, DEFAULT_CHANNEL_ID)
                .SetSmallIcon(Resource.Mipmap.icon_app_foreground)
                .SetContentTitle(title)
                .SetContentIntent(pendingIntent)
                .SetContentText(message)
                .SetAutoCancel(true)
                .SetPriority(AndroidX.Core.App.NotificationCompat.PriorityHigh);


            var notification = builder.Build();
            // A random id means each call adds a separate notification instead of replacing the
            // previous one.
            int notificationId = new Random().Next(int.MinValue, int.MaxValue);
            NotificationManager.Notify(notificationId,notification);
        }

        public async Task<bool> Unregister()
        {
            try
            {
                //Service Azure
                var instancedId = await FirebaseMessaging.Instance.GetToken().GetAwaiter();
                var tokenString = (string)instancedId;
                // The token is passed on as it is, even if empty. Errors below are logged as
                // warnings and turn into false.
                PushNotificationIIDService.AzureUnregistration(tokenString);
            }
            catch (Exception e)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.warning, $"{nameof(NotificationService)}/{nameof(Unregister)}",
                    e.Message ?? $"Problème lors de la désinscription", e, true);
                return false;
            }

            return true;
        }

        #endregion

        #region Notification Channel

        /// <summary>
        /// Returns null both when the manager is unavailable and when no channel exists. An empty
        /// id throws only once the manager check has passed.
        /// </summary>
        private static NotificationChannel GetNotificationChannel(string channelId)
        {
            if (IsNotificationManagerNull())
            {
                return null;
            }
            if (string.IsNullOrEmpty(channelId))
            {
                throw new ArgumentNullException(nameof(channelId));
            }
            return NotificationManager.GetNotificationChannel(channelId);
        }

        private static void DeleteNotificationChannel(string channelId)
        {
            if (IsNotificationManagerNull())
            {
                return;
            }
            if (string.IsNullOrEmpty(channelId))
            {
                throw new ArgumentNullException(nameof(channelId));
            }
            NotificationManager.DeleteNotificationChannel(channelId);
        }

        /// <summary>
        /// Crée un nouveau <code>NotificationChannel</code> {extrait du lien: <see href="https://developer.android.com/guide/topics/ui/notifiers/notifications#ManageChannels"/>}. <br/><br/>
        /// Ce garde-fou est nécessaire pour éviter les erreurs de création d'un canal de notification Android: le SDK peut lever une erreur si le canal où l'on souhaite crée existe déjà.
        /// </summary>
        /// <param name="channelId">Identifiant du canal</param>
        /// <param name="name">Le nom du channel</param>
        /// <param name="description">La description du channel</param>
        /// <param name="notificationImportance">L'importance du channel</param>
        /// <param name="isSilent">Promp ou non de la notification dans l'UI</param>
        internal static void CreateNotificationChannelIfNotExists(string channelId, string name = "", string description = "",
            NotificationImportance notificationImportance = NotificationImportance.Default, bool isSilent = false)
        {
            if (IsNotificationManagerNull())
            {
                return;
            }

            if (string.IsNullOrEmpty(channelId))
            {
                /* Par défaut si aucun identifiant d'un canal de notification est fourni on prend le canal par défaut de l'application */
                channelId = DEFAULT_CHANNEL_ID;
            }

            if (string.IsNullOrEmpty(name))
            {
                name = Trad.notification_channel_name.UpperFirstChar();
            }

            if (string.IsNullOrEmpty(description))
            {
                description = Trad.notification_channel_description.UpperFirstChar();
            }

            // Channels exist only from API 26 (Oreo), so older devices return here. By this point
            // the defaulted name and description have already been computed.
            if ((int)Android.OS.Build.VERSION.SdkInt <= 25)
            {
                return;
            }

            var notificationChannel = GetNotificationChannel(channelId);
            // An existing channel is never recreated. Its name and description are compared
            // case-insensitively, so "Sync" and "sync" count as equal. A differing value is
            // assigned on the channel object, and the method returns.
            if (notificationChannel != null)
            {
                if (notificationChannel.Name.ToLower() != name.ToLower())
                {
                    notificationChannel.Name = name;
                }

                if (notificationChannel.Description.ToLower() != description.ToLower())
                {
                    notificationChannel.Description = description;
                }
                return;
            }

            // The channel is built with Default importance, then the initializer raises Importance
            // to High.
            var channel = new NotificationChannel(channelId, name, NotificationImportance.Default)
            {
                Description = description,
                LockscreenVisibility = NotificationVisibility.Public,
                Importance = NotificationImportance.High, // High allows for peeking
            };

            if (isSilent)
            {
                // A null sound and null attributes make notifications on this channel silent.
                channel.SetSound(null, null); //No sound in notification
            }
            NotificationManager.CreateNotificationChannel(channel);
        }

        #endregion

        #region Progress notification

        public void ShowProgress(string title, string message)
        {
            // The fallback title is picked by an exact, case-sensitive match on the application
            // name. Any other name gets the tag application title.
            string defaultTitle = AppManagerAccess.Manager.ApplicationName.Equals("EVRENIXTouch") ? Trad.application_name_evrenix_touch : Trad.application_name_evrenix_tag;

            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                // Supprimer la notification qui peut être générée par la mécanique d'AMO
                if (GetNotificationChannel(Application.Context.PackageName) != null)
                {
                    DeleteNotificationChannel(Application.Context.PackageName);
                }

                if (GetNotificationChannel(PROGRESS_CHANNEL_ID) == null)
                {
                    CreateNotificationChannelIfNotExists(PROGRESS_CHANNEL_ID, Trad.notification_channel_sync_name.UpperFirstChar(),
                        Trad.notification_channel_sync_description.UpperFirstChar(), NotificationImportance.High, true);
                }

                // The builder is kept in a field so UpdateProgress can change its text and
                // progress and post it again. SetOngoing stops the user from swiping it away.
                // SetProgress(0, 100, true) starts an indeterminate bar.
                _progressBuilderCompat = new AndroidX.Core.App.NotificationCompat.Builder(Application.Context, PROGRESS_CHANNEL_ID)
                    .SetSmallIcon(Resource.Drawable.bgd_notification)
                    .SetContentTitle(string.IsNullOrEmpty(title) ? defaultTitle : title)
                    .SetContentText(message)
                    .SetVisibility(AndroidX.Core.App.NotificationCompat.VisibilityPublic)
                    .SetOngoing(true)
                    .SetProgress(0, 100, true);

                // Posting under a fixed id means calling ShowProgress again replaces the current
                // progress notification instead of adding a second one.
                AndroidX.Core.App.NotificationManagerCompat.From(Application.Context).Notify(PROGRESS_NOTIF_ID, _progressBuilderCompat.Build());
            }
            else
            {
                // Below API 26 there are no channels, so the platform builder is used without one.
                // Its sound is set to null on the voice-call stream.
                _progressBuilder = new Android.App.Notification.Builder(Application.Context)
                   .SetSmallIcon(Resource.Drawable.bgd_notification)
                   .SetContentTitle(string.IsNullOrEmpty(title) ? defaultTitle : title)
                   .SetContentText(message)
                   .SetSound(null, Android.Media.Stream.VoiceCall)
                   .SetOngoing(true)
                   .SetProgress(0, 100, true);
                if ((int)Android.OS.Build.VERSION.SdkInt <= 19)
                    _progressBuilder.SetVisibility(NotificationVisibility.Public);

                AndroidX.Core.App.NotificationManagerCompat.From(Application.Context).Notify(NOTIF_ID, _progressBuilder.Build());
            }
        }

        /// <summary>
        /// The tuple maps straight onto SetProgress. For example, (40, 100, false) draws a bar 40%
        /// full. With indeterminate set to true, the bar animates and the two numbers are ignored.
        /// </summary>
        public void UpdateProgress(string message, (int progress, int progressMax, bool indeterminate) progress)
        {
            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                // Calling this before ShowProgress throws instead of posting an empty
                // notification.
                if (_progressBuilderCompat == null)
                {
                    throw new InvalidOperationException("Impossible de mettre à jour une notification qui n'a jamais été construite. Assurez-vous d'avoir appeler ShowProgress() avant.");
                }
                _progressBuilderCompat.SetContentText(message);
                _progressBuilderCompat.SetProgress(progress.progress, progress.progressMax, progress.indeterminate);

                // Re-posting under the id that ShowProgress used replaces the visible notification
                // in place.
                AndroidX.Core.App.NotificationManagerCompat.From(Android.App.Application.Context).Notify(PROGRESS_NOTIF_ID, _progressBuilderCompat.Build());
            }
            else
            {
                if (_progressBuilder == null)
                {
                    throw new InvalidOperationException("Impossible de mettre à jour une notification qui n'a jamais été construite. Assurez-vous d'avoir appeler ShowProgress() avant.");
                }
                _progressBuilder.SetContentText(message);
                _progressBuilder.SetProgress(progress.progress, progress.progressMax, progress.indeterminate);

                AndroidX.Core.App.NotificationManagerCompat.From(Android.App.Application.Context).Notify(NOTIF_ID, _progressBuilder.Build());
            }
        }

        public void StopProgress()
        {
            //Pour les OS supérieur à 25 on doit utiliser le _progressBuilderCompat
            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                // Returns silently when no progress notification was ever built.
                if (_progressBuilderCompat == null)
                {
                    return;
                }

                // The builder field is not cleared. A later UpdateProgress therefore does not
                // throw, and it posts the notification again.
                NotificationManagerCompat.From(Application.Context).Cancel(PROGRESS_NOTIF_ID);
            }
            else
            {
                if (_progressBuilder == null)
                {
                    return;
                }

                AndroidX.Core.App.NotificationManagerCompat.From(Application.Context).Cancel(NOTIF_ID);
            }
        }

        #endregion

        #region Autorisations

        public bool RequestAuthorization()
        {
            // Asks for the auto-start permission only when it is not already enabled. The result
            // of the request is not checked.
            if (!AutoStartService.Instance().IsAutoStartEnable())
            {
                AutoStartService.Instance().GetAutoStartPermission(Android.App.Application.Context);
            }
            // Always returns true, whether or not the permission was granted.
            return true;
        }

        public bool IsSupported()
        {
            // The check is an exact, case-sensitive comparison against a single application name.
            return AppManagerAccess.Manager.ApplicationName == "EVRENIXTouch";
        }

        #endregion


        #endregion

    }
}
