using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Cydanor.Host;
using Cydanor.Stubs;
using Xunit;

// Application.Current, Session and MessagingCenter are process-wide: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cydanor.Tests
{
    /// <summary>
    /// The app on the host stand-in, started once per test run against CampusServer, driven as
    /// the shell drives it.
    /// </summary>
    public static class Phone
    {
        static Shell shell;

        public static Shell Shell => shell ?? (shell = Start());

        static Shell Start()
        {
            Environment.SetEnvironmentVariable("CYDANOR_PREFS", Path.Combine(Path.GetTempPath(), "cydanor-tests-" + Guid.NewGuid() + ".json"));
            CampusServer.Log = line => Sms = line;
            HttpClient.DefaultProxy = new WebProxy(CampusServer.StartAsync(0).GetAwaiter().GetResult());
            return Shell.Start(TextWriter.Null);
        }

        /// <summary>The server's last log line (the SMS it stands in for).</summary>
        public static string Sms { get; private set; }

        /// <summary>A first start: no saved login, the server's data as shipped.</summary>
        public static string Fresh()
        {
            var s = Shell;
            File.Delete(UserPreferences.FilePath);
            CampusServer.Reset();
            s.Restart();
            return s.Screen();
        }

        /// <summary>
        /// Logs in from a first start: institute code, mobile number, the OTP from the server's
        /// SMS line, CONTINUE, and the profile when the number has several. With keepServer the
        /// server keeps what was posted before, as another phone would see it.
        /// </summary>
        public static string LoginAs(string mobile, string profile = null, string institute = "greenfield", bool keepServer = false)
        {
            if (keepServer)
            {
                File.Delete(UserPreferences.FilePath);
                Shell.Restart();
            }
            else
                Fresh();
            Run("type " + Number("Enter Institute Code") + " " + institute);
            Run("tap Search");
            Run("type " + Number("Enter Mobile No.") + " " + mobile);
            Run("tap Submit");
            Run("type " + Number("Enter OTP") + " " + Otp);
            Run("tap VERIFY");
            var screen = Run("tap CONTINUE");
            return profile == null ? screen : Run("pick " + Number("Select Profile") + " " + profile);
        }

        /// <summary>The #N of the first element whose line shows the text.</summary>
        public static string Number(string text) =>
            Screen.Split(Environment.NewLine).First(l => l.StartsWith("#") && l.Contains(text)).Split(' ')[0];

        /// <summary>The code of the last OTP the server sent.</summary>
        public static string Otp => Sms.Substring(Sms.Length - 6);

        public static string Run(string line) => Shell.Run(line);

        public static string Screen => Shell.Screen();
    }
}
