// Stand-in for Plugin.DeviceInfo (not served by NuGet here): the device id and platform.
// The id is the static setting CrossDeviceInfo.DeviceId: by default 16 hex digits (the form of an
// Android device id) derived from the machine name, so it stays the same between runs.
using System;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        /// <summary>Setting: the id Current.Id reports.</summary>
        public static string DeviceId { get; set; } = IdFrom(Environment.MachineName);

        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();

        // FNV-1a: string.GetHashCode differs from run to run.
        private static string IdFrom(string name)
        {
            ulong hash = 14695981039346656037UL;
            foreach (char c in name)
            {
                hash ^= c;
                hash *= 1099511628211UL;
            }
            return hash.ToString("x16");
        }

        private sealed class DeviceInfoImplementation : IDeviceInfo
        {
            public string Id => DeviceId;
            public Platform Platform => Platform.Android;
        }
    }
}

namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        string Id { get; }
        Platform Platform { get; }
    }

    public enum Platform
    {
        Android
    }
}
