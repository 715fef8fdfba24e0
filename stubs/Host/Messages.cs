// Stand-in for what the Droid head does with messages from outside: SMSBroadcastReceiver hands the
// digits of the school's SMS to App.messageTarget; MyFirebaseMessagingService stores a push's item
// and type in Session, and MainActivity, when the notification is tapped, calls App.PushNaivgation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Cydanor.Business;
using Newtonsoft.Json;

namespace Cydanor.Host
{
    public static class Messages
    {
        /// <summary>The FCM token MainActivity puts in Session.DeviceFCMToken.</summary>
        public static string Token => "fcm-" + Plugin.DeviceInfo.CrossDeviceInfo.Current.Id;

        /// <summary>SMSBroadcastReceiver.OnReceive for an SMS from the school's sender.</summary>
        public static void Sms(string text)
        {
            if (App.IsOPTVerified)
                return;
            App.IsOPTVerified = true;
            App.messageTarget?.Invoke(Regex.Match(text, @"\d+").Value);
        }

        // The Session property MyFirebaseMessagingService stores each NotificationType's item in.
        static readonly Dictionary<string, string> Items = new Dictionary<string, string>
        {
            ["LatestNews"] = "SelectedNews", ["ECircular"] = "SelectedECircular", ["Homework"] = "SelectedHomeWork", ["Attendance"] = "SelectedAttendance",
            ["PhotoGallery"] = "SelectedPhoto", ["VideoGallery"] = "SelectedVideo", ["Feedback"] = "FeedbackList", ["EventAndCalendar"] = "SelectedEvent",
            ["StudentWorkActivity"] = "SelectDailyWorkSchedual", ["CoolLink"] = "SelectedCoolLink", ["Webinar"] = "SelectedWebinar",
            ["VirtualClass"] = "SelectedVirtualClassRoom", ["FeeCalender"] = "FeedCalenderData",
        };

        /// <summary>A push of the given NotificationType with its Data (a JSON list), received and then tapped.</summary>
        public static void Push(string type, string data)
        {
            if (Items.TryGetValue(type, out var name))
            {
                var item = typeof(Session).GetProperty(name);
                IList list;
                try { list = (IList)JsonConvert.DeserializeObject(data, typeof(List<>).MakeGenericType(item.PropertyType)); }
                catch (JsonException ex) { throw new ArgumentException(ex.Message); }
                item.SetValue(Session.Instance, list?.Count > 0 ? list[0] : null);
            }
            Session.Instance.NotificationName = type;
            Shell.Current.Say("notification " + type + " tapped");
            App.PushNaivgation();
        }
    }
}
