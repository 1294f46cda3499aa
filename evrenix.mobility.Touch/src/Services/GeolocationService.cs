/*
 * Wraps Xamarin.Essentials geolocation behind IGeolocationService. Both public fetch methods first
 * ensure the location-when-in-use permission through CheckAndRequestLocationPermissionAsync, then
 * query the platform. Every failure, including a refused permission, lands in one catch block.
 * That block can show a localized error through ExceptionHandler, then either rethrows or returns
 * null, as the caller's flags decide.
 */
using System;

using core;

using Xamarin.Essentials;

namespace evrenix.mobility.Touch.Services
{
	public class GeolocationService : IGeolocationService
	{
		/// <summary>
		/// Used by GetLocationAsync whenever the caller passes no request: medium accuracy with a
		/// 60-second timeout. It is a public instance field, so replacing it changes later calls on
		/// this instance only.
		/// </summary>
		public GeolocationRequest DefaultRequest = new GeolocationRequest()
		{
			DesiredAccuracy = GeolocationAccuracy.Medium,
			Timeout = TimeSpan.FromSeconds(60)
		};

		/// <summary>
		/// Picks one of four localized messages by exception type, with a generic fallback. Each
		/// branch logs at Error level with the exception and shows an error toast carrying the same
		/// text. The PermissionException branch also covers the refusal raised by the fetch methods
		/// below.
		/// </summary>
		private void ExceptionHandler(Exception ex)
		{
			if (ex is FeatureNotSupportedException)
			{
				tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Error, string.Empty, Cultures.Trad.error_geolocation_not_supported.UpperFirstChar(), ex, true);
				evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Error, Cultures.Trad.error_geolocation_not_supported.UpperFirstChar());
			}
			else if (ex is FeatureNotEnabledException)
			{
				tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Error, string.Empty, Cultures.Trad.error_geolocation_not_enabled.UpperFirstChar(), ex, true);
				evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Error, Cultures.Trad.error_geolocation_not_enabled.UpperFirstChar());
			}
			else if (ex is PermissionException)
			{
				tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Error, string.Empty, Cultures.Trad.error_geolocation_permission.UpperFirstChar(), ex, true);
				evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Error, Cultures.Trad.error_geolocation_permission.UpperFirstChar());
			}
			else
			{
				tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Error, string.Empty, Cultures.Trad.error_geolocation.UpperFirstChar(), ex, true);
				evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Error, Cultures.Trad.error_geolocation.UpperFirstChar());
			}
		}

		/// <summary>
		/// With the defaults, a refused permission shows the permission toast and returns null.
		/// With propagateException set to true, the same refusal is rethrown after the toast.
		/// </summary>
		public async System.Threading.Tasks.Task<Location> GetLocationAsync(GeolocationRequest request = null, bool showMessage = true, bool propagateException = false)
		{
			try
			{
				// The check runs before any platform call, so a refusal becomes a
				// PermissionException handled by the same catch as platform errors.
				if (!await CheckAndRequestLocationPermissionAsync())
					throw new PermissionException("non sufficient permission");

				if (request == null)
					request = DefaultRequest;

				var location = await Xamarin.Essentials.Geolocation.GetLocationAsync(request);
				return location;
			}
			catch (Exception ex)
			{
				if (showMessage)
					ExceptionHandler(ex);

				if (propagateException)
					throw ex;

				return null;
			}
		}

		/// <summary>
		/// Same flow as GetLocationAsync but with no request to apply. The platform call may also
		/// return null without error when no cached location exists.
		/// </summary>
		public async System.Threading.Tasks.Task<Location> GetLastKnownLocationAsync(bool showMessage = true, bool propagateException = false)
		{
			try
			{
				if (!await CheckAndRequestLocationPermissionAsync())
					throw new PermissionException("non sufficient permission");

				var location = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();
				return location;
			}
			catch (Exception ex)
			{
				if (showMessage)
					ExceptionHandler(ex);

				if (propagateException)
					throw ex;

				return null;
			}
		}

		/// <summary>
		/// Check Location Permission and Prompt if needed
		/// </summary>
		private async System.Threading.Tasks.Task<bool> CheckAndRequestLocationPermissionAsync()
		{
			var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>().ConfigureAwait(true);
			if (status == PermissionStatus.Granted)
				return true;

			// On iOS a Denied status returns false without prompting, so the caller goes straight
			// to the permission error.
			if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
				return false;//Can't prompt on iOS, go through Fallback directly

			// The permission prompt is UI, so the request is marshalled to the main thread.
			try
			{
				//https://docs.microsoft.com/fr-fr/xamarin/essentials/permissions?context=xamarin%2Fxamarin-forms&tabs=iosswift%2Candroid-platform%2Cenabling-android-permissions
				//for android need to override OnRequestPermissionsResult on the MainActivity
				status = await Xamarin.Forms.Device.InvokeOnMainThreadAsync(Permissions.RequestAsync<Permissions.LocationWhenInUse>);
			}
			catch(Exception ex)
			{
				// Only a warning is logged here. Status still holds the non-Granted value from the
				// check, so the method returns false.
				tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Warn, nameof(CheckAndRequestLocationPermissionAsync), ex.Message, ex, true);
			}

			// Only Granted counts; Denied, Restricted, Unknown and the other statuses yield false.
			return (status == PermissionStatus.Granted);
		}
	}
}
