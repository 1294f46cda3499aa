// Stand-in for Xamarin.Essentials.Geolocation, GeolocationRequest, GeolocationAccuracy, Location,
// DistanceUnits and Placemark: the position is the one the host sets from its settings in
// ANDROIDHOST_LATITUDE / ANDROIDHOST_LONGITUDE, with the fix's altitude (metres) and accuracy (metres)
// in ANDROIDHOST_ALTITUDE / ANDROIDHOST_ACCURACY when set (invariant culture); with no position set,
// none is known and null is answered, as the platform does.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(ReadHostPosition());

        /// <summary>
        /// The request's accuracy and timeout are ignored. Essentials uses them to get a fresh fix,
        /// whereas this stub answers the same host position as GetLastKnownLocationAsync.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(ReadHostPosition());

        static Location ReadHostPosition()
        {
            var latitude = Environment.GetEnvironmentVariable("ANDROIDHOST_LATITUDE");
            var longitude = Environment.GetEnvironmentVariable("ANDROIDHOST_LONGITUDE");
            if (!double.TryParse(latitude, NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                || !double.TryParse(longitude, NumberStyles.Float, CultureInfo.InvariantCulture, out var lng))
                return null;
            // Timestamp is the moment of the call, so every read looks fresh; a real last-known
            // location keeps the time of its fix.
            return new Location(lat, lng) { Timestamp = DateTimeOffset.UtcNow, Altitude = ReadHostValue("ANDROIDHOST_ALTITUDE"), Accuracy = ReadHostValue("ANDROIDHOST_ACCURACY") };
        }

        static double? ReadHostValue(string variable)
        {
            return double.TryParse(Environment.GetEnvironmentVariable(variable), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : (double?)null;
        }
    }

    public enum GeolocationAccuracy
    {
        Default = 0,
        Lowest = 1,
        Low = 2,
        Medium = 3,
        High = 4,
        Best = 5
    }

    public class GeolocationRequest
    {
        public GeolocationRequest()
        {
            Timeout = TimeSpan.Zero;
            DesiredAccuracy = GeolocationAccuracy.Default;
        }

        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public TimeSpan Timeout { get; set; }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
    }

    public enum DistanceUnits
    {
        Kilometers
    }

    public class Location
    {
        const double EarthRadiusKm = 6371.0;

        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = DateTimeOffset.UtcNow;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double? Altitude { get; set; }

        public double? Accuracy { get; set; }

        public double? Speed { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        public static double CalculateDistance(Location locationStart, Location locationEnd, DistanceUnits units)
            => CalculateDistance(locationStart.Latitude, locationStart.Longitude, locationEnd.Latitude, locationEnd.Longitude, units);

        public static double CalculateDistance(double latitudeStart, double longitudeStart, Location locationEnd, DistanceUnits units)
            => CalculateDistance(latitudeStart, longitudeStart, locationEnd.Latitude, locationEnd.Longitude, units);

        // Great-circle distance (haversine) on a sphere of the Earth's mean radius.
        public static double CalculateDistance(double latitudeStart, double longitudeStart, double latitudeEnd, double longitudeEnd, DistanceUnits units)
        {
            double dLat = ToRadians(latitudeEnd - latitudeStart);
            double dLon = ToRadians(longitudeEnd - longitudeStart);
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(ToRadians(latitudeStart)) * Math.Cos(ToRadians(latitudeEnd)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            double c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            // units is not read. With Kilometers the only member here, the result is always
            // kilometres, where Essentials also converts to miles.
            return EarthRadiusKm * c;
        }

        static double ToRadians(double degrees) => degrees * Math.PI / 180.0;

    }

    public class Placemark
    {
        public Location Location { get; set; }

        public string CountryName { get; set; }

        public string FeatureName { get; set; }

        public string PostalCode { get; set; }

        public string Locality { get; set; }

        public string AdminArea { get; set; }

        public string Thoroughfare { get; set; }

        public string SubThoroughfare { get; set; }
    }

    public enum NavigationMode
    {
        None = 0,
        Bicycling = 1,
        Driving = 2,
        Walking = 3
    }
}
