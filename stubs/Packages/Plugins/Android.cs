// Stand-in for the few Android (Mono.Android) members the shared, non-Droid files call, and for
// the Droid head's MainActivity.ShareActivityContext. There is no Android here: an activity start
// prints one line saying which activity was asked for.
using System;

namespace Android.App
{
    public static class Application
    {
        public static Android.Content.Context Context { get; } = new Android.Content.Context();
    }
}

namespace Android.Content
{
    public class Context
    {
        public void StartActivity(Intent intent)
        {
            Console.WriteLine("opened settings: " + intent.Action);
        }
    }

    public class Intent
    {
        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }

        public ActivityFlags Flags { get; private set; }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }
}

namespace Cydanor.Droid
{
    public static class MainActivity
    {
        public static Android.Content.Context ShareActivityContext { get; set; } = Android.App.Application.Context;
    }
}
