/*
 * Opens the device's maps app at a coordinate, a place or an address. Each OpenMapAsync overload
 * reduces its input to either coordinates or an address string. GetIntentUri builds a "geo:"
 * search URI or a navigation URI from it, and StartIntent sends an ACTION_VIEW intent, showing a
 * toast when no app handles it. Every overload returns an already completed task once the intent
 * has been sent.
 */
using System;
using Android.Net;
using Android.Content;
using Android.Content.PM;
using evrenix.mobility.Touch.Services;
using Xamarin.Essentials;
using System.Threading.Tasks;
using evrenix.mobility.Touch.Cultures;
using System.Globalization;

namespace evrenix.evrenixTouch.Service
{
    public class MapService : IMapService
    {
        public Task OpenMapAsync(decimal lat, decimal lng, string destName = "", NavigationMode mode = NavigationMode.None)
        {
            string latitude = lat.ToString(CultureInfo.InvariantCulture);
            string longitude = lng.ToString(CultureInfo.InvariantCulture);

            // GetIntentUri treats a zero latitude or longitude as unset, so a point with either
            // value at exactly 0 produces a URI with no location.
            StartIntent(GetIntentUri(lat, lng, "", destName, mode));
                        
            return Task.CompletedTask;
        }

        /// <summary>
        /// Always passes zero coordinates, so the URI is built from the address text that
        /// GetAddressFromPlacemark produces from the establishment's fields.
        /// </summary>
        public Task OpenMapAsync(dao.Etablissement etablissement, string destName = "", NavigationMode mode = NavigationMode.None)
        {
            var placemark = new Placemark()
            {
                FeatureName = etablissement.Nom,
                Locality = etablissement.Ville,
                PostalCode = etablissement.CodePostal,
                Thoroughfare = etablissement.Adresse1,
                SubThoroughfare = etablissement.Adresse2,
                CountryName = etablissement.Pays?.Libelle ?? string.Empty
            };

            // A zero in either coordinate means the coordinates are unset. The conversion goes
            // decimal to string to double, so both steps use the current culture.
            if (etablissement.Latitude != decimal.Zero && etablissement.Longitude != decimal.Zero)
                placemark.Location = new Location(double.Parse(etablissement.Latitude.ToString()), double.Parse(etablissement.Longitude.ToString()));

            if(string.IsNullOrEmpty(destName)||string.IsNullOrWhiteSpace(destName))
            {
                destName = etablissement.NomComplet;
            }

            StartIntent(GetIntentUri(0, 0, GetAddressFromPlacemark(placemark), destName, mode));

            return Task.CompletedTask;
        }

        public Task OpenMapAsync(dao.GeoPositionnement geoPositionnement, string destName = "", NavigationMode mode = NavigationMode.None)
        {
            if (geoPositionnement == null)
                throw new ArgumentNullException(nameof(geoPositionnement));

            // When no name is given, the first line of Note is used: "Client A\r\nGate 3" gives
            // "Client A". A note without "\r\n" leaves destName empty.
            if (string.IsNullOrEmpty(destName) && !string.IsNullOrEmpty(geoPositionnement.Note))
            {
                int destEnd = geoPositionnement.Note.IndexOf("\r\n");
                if(destEnd>=0)
                    destName = geoPositionnement.Note.Substring(0, destEnd);
            }

            return OpenMapAsync(geoPositionnement.Latitude, geoPositionnement.Longitude, destName, mode);
        }

        /// <summary>
        /// The returned task completes with an inner task that is already completed.
        /// </summary>
        public async Task<Task> OpenMapAsync(string address, string destName = "", NavigationMode mode = NavigationMode.None)
        {
            StartIntent(GetIntentUri(0, 0, address, destName, mode));

            return Task.CompletedTask;
        }

        #region Private members
        /// <summary>
        /// Maps the navigation mode to a URI suffix. None adds nothing, and any value not listed
        /// falls back to driving.
        /// </summary>
        private static string GetEncodedNavMode(NavigationMode mode)
        {
            switch (mode)
            {
                case NavigationMode.Bicycling:
                    return "&mode=b";
                case NavigationMode.Driving:
                    return "&mode=d";
                case NavigationMode.Walking:
                    return "&mode=w";
                case NavigationMode.None:
                    return string.Empty;
                default:
                    return "&mode=d";
            }
        }

        /// <summary>
        /// None gives a "geo:0,0?q=" search, and any other mode gives "google.navigation:q=".
        /// Non-zero coordinates win over the address. For example 48.85, 2.35 with Driving gives
        /// "google.navigation:q=48.85,2.35&amp;mode=d", and the address "10 Main St\nTown" with
        /// None gives "geo:0,0?q=" plus the encoded "10 Main St Town".
        /// </summary>
        private static string GetIntentUri(decimal latitude = 0, decimal longitude = 0, string address = "", string destName = "", NavigationMode navMode = NavigationMode.None)
        {
            //follow the android documentation for launching the maps intent 
            //ACTION_VIEW (google.navigation:q=latitude,longitude)
            //ACTION_NAVIGATION (geo:latitude,longitude?q=latitude,longitude(label)) With nav mode, the map will launch in navigation mode.
            //ACTION_MAP (geo:latitude,longitude?z=zoom) Zoom accepts values from 0 (the whole world) to 23 (highest zoom).(?q=query) Perform a search centered around the given latitude,longitude.
            var isNavigating = navMode == NavigationMode.None ? false : true;

            var intentUri = isNavigating ? "google.navigation:q=" : "geo:0,0?q=";

            // Newlines become spaces before encoding so that a multi-line address turns into a
            // single query.
            var encodedLocation = global::Android.Net.Uri.Encode(address.Trim().Replace("\n", " "));

            string encodedDestName = string.Empty;
            if (!string.IsNullOrEmpty(destName))
                encodedDestName = global::Android.Net.Uri.Encode(destName);

            var encodedNavMode = GetEncodedNavMode(navMode);

            // A dot separator keeps coordinates readable in the URI under any device culture; a
            // comma locale would otherwise give "48,85".
            var nfi = new System.Globalization.NumberFormatInfo();
            nfi.NumberDecimalSeparator = ".";

            var encodedLatitude = latitude.ToString(nfi);
            var encodedLongitude = longitude.ToString(nfi);

            // If there are no coordinates and no address, the URI ends at the query prefix.
            if (latitude != decimal.Zero && longitude != decimal.Zero)
            {
                intentUri += encodedLatitude + "," + encodedLongitude;
            }
            else if (!string.IsNullOrEmpty(encodedLocation))
            {
                intentUri += encodedLocation;
            }

            intentUri = intentUri + encodedNavMode;

            return intentUri;
        }

        private static string GetAddressFromPlacemark(Placemark placemark)
        {
            if (placemark == null)
                throw new ArgumentNullException(nameof(placemark));
            
            // Joins the fields with spaces. Null fields, including AdminArea, which the caller
            // here never sets, become empty strings.
            return placemark.Thoroughfare + " " + placemark.Locality + " " + placemark.AdminArea + " " + placemark.PostalCode + " " + placemark.CountryName;
        }

        /// <summary>
        /// NewTask is required because the intent is started from the application context. Only
        /// ActivityNotFoundException is caught, so any other error reaches the caller.
        /// </summary>
        static void StartIntent(string uri)
        {
            var mapIntent =
                new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri));
            mapIntent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);

            try
            {
                Platform.AppContext.StartActivity(mapIntent);
            }
            catch (ActivityNotFoundException e)
            {
                mobility.UIKit.Dialogs.Toast.Show(mobility.UIKit.Dialogs.Toast.EBadge.Alert, Trad.erreur_maps_activity_not_found);
            }
        }
        #endregion
    }
}
