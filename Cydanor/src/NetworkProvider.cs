/*
 * Reports whether the Connectivity plugin currently sees a network connection.
 */
using Plugin.Connectivity;

namespace Cydanor
{
    public static class NetworkProvider
    {
        public static bool IsAvailable()
        {
            return CrossConnectivity.Current.IsConnected;
        }
    }
}
