/*
 * Supplies the device's IP address to shared code through the Xamarin.Forms dependency service.
 */
using Cydanor;
using Cydanor.Droid.DependencyServices;
using Xamarin.Forms;
using System.Net;

[assembly: Dependency(typeof(IPAddressManager))]
namespace Cydanor.Droid.DependencyServices
{
    public class IPAddressManager : IIPAddressManager
    {
        public string GetIPAddress()
        {

            IPAddress[] adresslist = Dns.GetHostAddresses(Dns.GetHostName());

            // Takes the first address DNS returns for the local host name, which can be IPv4 or
            // IPv6. Returns null when there is none.
            if (adresslist != null && adresslist.Length > 0 && adresslist[0] != null)
            {
                return adresslist[0].ToString();
            }
            else
            {
                return null;
            }
        }
    }
}
