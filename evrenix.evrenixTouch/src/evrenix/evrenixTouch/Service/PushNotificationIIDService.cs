using System.Collections.Generic;
using core;
using evrenix.mobility.Engine;
using service;

namespace evrenix.evrenixTouch.service
{
    /// <summary>
    /// Registration of the device's push token with the notification hub, under tags naming the
    /// application, the signed-in user and the device. NotificationService.Register only gets a
    /// token where Google Play services are installed; the hub registration is kept on the device.
    /// </summary>
    public static class PushNotificationIIDService
    {
        public class NotificationHubConnection
        {
            public string Token { get; set; }
            public List<string> Tags { get; } = new List<string>();
        }

        /// <summary>
        /// The registration in force; null while the device is not registered.
        /// </summary>
        public static NotificationHubConnection Registration { get; private set; }

        public static NotificationHubConnection GetNewNotificationHubConnection()
        {
            var hub = new NotificationHubConnection();
            hub.Tags.Add(AzureNotificationUtils.TransformTextToValidTag(AppManagerAccess.Manager.ApplicationName));
            if (!string.IsNullOrEmpty(EvrenixServices.Utilisateur))
            {
                hub.Tags.Add(AzureNotificationUtils.TransformTextToValidTag(EvrenixServices.Utilisateur));
            }
            hub.Tags.Add(AzureNotificationUtils.TransformTextToValidTag(AppManagerAccess.Manager.DeviceId));
            return hub;
        }

        public static void AzureRegistration(string token, NotificationHubConnection hub)
        {
            hub.Token = token;
            Registration = hub;
            Android.Util.Log.Info(AppManagerAccess.Manager.Name, "Notifications : inscription " + string.Join(",", hub.Tags));
        }

        public static void AzureUnregistration(string token)
        {
            if (Registration != null && Registration.Token == token)
            {
                Registration = null;
                Android.Util.Log.Info(AppManagerAccess.Manager.Name, "Notifications : désinscription");
            }
        }
    }
}
