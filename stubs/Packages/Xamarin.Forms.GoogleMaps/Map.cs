// Stand-in for Xamarin.Forms.GoogleMaps (not served by NuGet here): a map view that only keeps
// its pins, lines, type and the region last moved to; nothing is drawn.
using System.Collections.Generic;

namespace Xamarin.Forms.GoogleMaps
{
    public class Map : View
    {
        /// <summary>
        /// A plain List here, so adding or removing a pin notifies nothing; in the library Pins is
        /// an observable collection, and the map redraws from its changes.
        /// </summary>
        public IList<Pin> Pins { get; } = new List<Pin>();

        public IList<Polyline> Polylines { get; } = new List<Polyline>();

        /// <summary>
        /// In the library this and IsTrafficEnabled are bindable properties; here they are plain
        /// ones.
        /// </summary>
        public MapType MapType { get; set; }

        public bool IsTrafficEnabled { get; set; }

        /// <summary>Nothing is drawn, so there is no region to move to.</summary>
        public void MoveToRegion(MapSpan mapSpan)
        {
        }
    }

    public enum MapType
    {
        Street
    }

    public enum PinType
    {
        Generic,
        Place
    }

    public class Pin
    {
        public PinType Type { get; set; }
        public string Label { get; set; }
        public Position Position { get; set; }
        public bool IsDraggable { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool Flat { get; set; }
        public BitmapDescriptor Icon { get; set; }
    }

    public class Polyline
    {
        public IList<Position> Positions { get; } = new List<Position>();
        public bool IsClickable { get; set; }
        public Color StrokeColor { get; set; }
        public float StrokeWidth { get; set; }
    }

    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public struct Distance
    {
        public Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromMeters(double meters) => new Distance(meters);

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000);
    }

    public sealed class MapSpan
    {
        private MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }
        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius) => new MapSpan(center, radius);
    }

    /// <summary>A pin image; only its name is kept.</summary>
    public sealed class BitmapDescriptor
    {
        internal BitmapDescriptor(string bundleName)
        {
            BundleName = bundleName;
        }

        public string BundleName { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBundle(string bundleName) => new BitmapDescriptor(bundleName);
    }
}
