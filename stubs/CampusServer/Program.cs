// Stand-in for the school's web API: runs CampusServer on its own.
//   dotnet run --project stubs/CampusServer [-- --urls http://127.0.0.1:5080 | --port 5080]   (default port 5080; 0 = a free port)
// Then: curl -x http://127.0.0.1:5080 "http://api.campus-service.example/api/InstanceMaster?Name=greenfield"
namespace Cydanor.Stubs;

static class Program
{
    static async Task Main(string[] args)
    {
        int port = 5080;
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] is "--urls" or "--port" && int.TryParse(args[i + 1].Split(';')[0].Split(':')[^1].TrimEnd('/'), out var p)) port = p;
        var address = await CampusServer.StartAsync(port);
        Console.WriteLine($"CampusServer (stand-in for the school's web API) listening on {address}");
        Console.WriteLine($"Use it as the HTTP proxy for http://api.campus-service.example/api/... and http://www.greenfield.example/api/... ; Ctrl+C stops it.");
        var stop = new TaskCompletionSource();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.TrySetResult(); };
        AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.TrySetResult();
        await stop.Task;
        await CampusServer.StopAsync();
    }
}
