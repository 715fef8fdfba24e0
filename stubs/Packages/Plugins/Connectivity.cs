// Stand-in for Plugin.Connectivity (not served by NuGet here): whether the phone is online is the
// static setting CrossConnectivity.Connected (default true).
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        /// <summary>Setting: what Current.IsConnected reports.</summary>
        public static bool Connected { get; set; } = true;

        public static IConnectivity Current { get; } = new ConnectivityImplementation();

        private sealed class ConnectivityImplementation : IConnectivity
        {
            public bool IsConnected => Connected;
        }
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}
