// Stand-in for Plugin.Geolocator 3.x (not served by NuGet here): there is no GPS here, so the
// position is the static setting CrossGeolocator.Fix (the host's "gps LAT LON" command sets it).
// With no fix, GetPositionAsync returns null, and the callers' own "no location" handling runs.
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        /// <summary>Setting: the current position, or null when there is no fix.</summary>
        public static Position Fix { get; set; }

        /// <summary>Setting: location services switched on.</summary>
        public static bool GeolocationEnabled { get; set; } = true;

        /// <summary>Setting: the device has a location provider.</summary>
        public static bool GeolocationAvailable { get; set; } = true;

        public static IGeolocator Current { get; } = new GeolocatorImplementation();

        private sealed class GeolocatorImplementation : IGeolocator
        {
            public double DesiredAccuracy { get; set; } = 100;
            public bool IsListening { get; private set; }
            public bool IsGeolocationEnabled => GeolocationEnabled;
            public bool IsGeolocationAvailable => GeolocationAvailable;

            public Task<Position> GetPositionAsync(int timeoutMilliseconds)
            {
                return Task.FromResult(Fix);
            }

            public Task<bool> StartListeningAsync(int minTime, double minDistance, bool includeHeading)
            {
                IsListening = true;
                return Task.FromResult(true);
            }

            public Task<bool> StopListeningAsync()
            {
                IsListening = false;
                return Task.FromResult(true);
            }
        }
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        bool IsListening { get; }
        bool IsGeolocationEnabled { get; }
        bool IsGeolocationAvailable { get; }
        Task<Position> GetPositionAsync(int timeoutMilliseconds);
        Task<bool> StartListeningAsync(int minTime, double minDistance, bool includeHeading);
        Task<bool> StopListeningAsync();
    }

    public class Position
    {
        public Position()
        {
        }

        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
