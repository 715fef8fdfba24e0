// Stand-in for the two Xamarin.Essentials members the app calls (the served package throws on
// netstandard for device features, so the app does not reference it). The version is the static
// setting VersionTracking.CurrentVersion; the last known location is CrossGeolocator.Fix.
using System.Threading.Tasks;
using Plugin.Geolocator;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        /// <summary>Setting: the app's version. Default "1.0".</summary>
        public static string CurrentVersion { get; set; } = "1.0";
    }

    public static class Geolocation
    {
        /// <summary>The current CrossGeolocator.Fix, or null when there is none.</summary>
        public static Task<Location> GetLastKnownLocationAsync()
        {
            var fix = CrossGeolocator.Fix;
            return Task.FromResult(fix == null ? null : new Location(fix.Latitude, fix.Longitude));
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
