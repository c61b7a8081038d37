// Stand-in for Xamarin.Essentials.Geolocation: the console platform has no GPS. The position comes
// from the environment variable OBBEZO_LOCATION ("lat,lon", invariant culture); without it there is
// no location (null).
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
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
        }

        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
            DesiredAccuracy = accuracy;
        }

        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }

        public TimeSpan Timeout { get; set; }
    }

    /// <summary>
    /// Holds only latitude and longitude; the Xamarin.Essentials class also carries Timestamp,
    /// Altitude, Accuracy and more.
    /// </summary>
    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(FromEnvironment());

        public static Task<Location> GetLocationAsync() => Task.FromResult(FromEnvironment());

        /// <summary>
        /// Here the request's accuracy and timeout are ignored, whereas the library passes them on
        /// to the device's location service.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(FromEnvironment());

        public static Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
        {
            cancelToken.ThrowIfCancellationRequested();
            return Task.FromResult(FromEnvironment());
        }

        private static Location FromEnvironment()
        {
            var text = Environment.GetEnvironmentVariable("OBBEZO_LOCATION");
            if (string.IsNullOrWhiteSpace(text))
                return null;
            var parts = text.Split(',');
            if (parts.Length != 2
                || !double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                || !double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
                throw new FormatException("OBBEZO_LOCATION must be \"latitude,longitude\", e.g. \"51.5,-0.12\".");
            return new Location(latitude, longitude);
        }
    }
}
