// Stand-in for the phone: starts CampusServer in-process, points HTTP at it through the proxy
// setting (the app's fixed host names then reach it), starts the app and reads commands.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Cydanor.Stubs;

namespace Cydanor.Host
{
    public static class Program
    {
        public static async Task Main()
        {
            HttpClient.DefaultProxy = new WebProxy(await CampusServer.StartAsync(0));
            var shell = Shell.Start(Console.Out);
            Console.WriteLine(shell.Screen());
            string line;
            while (!shell.Ended && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                shell.Run(line);
            }
        }
    }
}
