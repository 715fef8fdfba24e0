/*
 * Receives Firebase Cloud Messaging data messages, turns each JSON payload into one local Android
 * notification, and stores the first item from that payload in the shared Session singleton.
 * OnMessageReceived goes on only when the data map holds a "Data" entry. It unescapes that entry
 * and passes it, along with the NotificationType and badge entries, to SendNotification.
 * SendNotification picks a model type by comparing the notification type with NotificationType
 * enum names and uses one text field of the first item as the body. It then makes sure a channel
 * exists on Android 8 and later, and posts a notification whose tap opens MainActivity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Support.V4.App;
using Cydanor.Business;
using Cydanor.Droid.FCMNotification;
using Firebase.Messaging;
using Newtonsoft.Json;

namespace Cydanor.Droid
{
    /// <summary>
    /// The first intent filter routes FCM deliveries to this service; the second also declares
    /// BOOT_COMPLETED.
    /// </summary>
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    [IntentFilter(new[] { "android.intent.action.BOOT_COMPLETED" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        // Static, so the count is kept across deliveries for the life of the process; it rises by
        // one per posted notification and is not reset here. Because it also serves as the
        // notification id, each notification gets a new id and does not replace an earlier one.
        public static int BadgeCount;
        const string TAG = "MyFirebaseMsgService";

        public override void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                string data = string.Empty;
                // TryGetValue lets messages without a "Data" entry pass through with no
                // notification; the indexer reads on the next line expect NotificationType and
                // badge to be present.
                if (message.Data.TryGetValue("Data", out data))
                {
                    // Regex.Unescape turns escape sequences back into characters, so text like
                    // [{\"Subject\":\"x\"}] becomes [{"Subject":"x"}] before JSON parsing.
                    SendNotification(Regex.Unescape(data), Convert.ToString(message.Data["NotificationType"]), Convert.ToString(message.Data["badge"]));
                }
            }
            catch (Exception)
            {
            }
        }

        void SendNotification(string messageBody, string notificationType = "", string badgeCount = " ")
        {
            try
            {
                string title = "Cydanor";

                // With an empty or whitespace type, the title stays "Cydanor", the raw JSON stays
                // as the body, and Session is left untouched.
                if (!string.IsNullOrWhiteSpace(notificationType))
                {
                    title = notificationType;
                    // Session receives the trimmed name, while the title keeps the value exactly
                    // as received.
                    Session.Instance.NotificationName = notificationType.Trim();

                    // Only this branch trims and ignores case; most later branches use exact == on
                    // the untrimmed value, so "homework" or " Homework" falls through to the final
                    // else.
                    if (notificationType.Trim().Equals(NotificationType.LatestNews.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Each branch expects a JSON array and uses only its first element, both
                        // for the text and for the Session selection.
                        var news = JsonConvert.DeserializeObject<List<LatestNewsDetails>>(messageBody);
                        messageBody = news.FirstOrDefault().Subject;
                        Session.Instance.SelectedNews = news.FirstOrDefault();
                    }
                    else if (notificationType == NotificationType.ECircular.ToString())
                    {
                        var circulars = JsonConvert.DeserializeObject<List<ECircularNoticeDetail>>(messageBody);
                        messageBody = circulars.FirstOrDefault().Subject;
                        Session.Instance.SelectedECircular = circulars.FirstOrDefault();
                    }
                    else if (notificationType == NotificationType.Homework.ToString())
                    {
                        var homeWorks = JsonConvert.DeserializeObject<List<HomeWork>>(messageBody);
                        messageBody = homeWorks.FirstOrDefault().Subject;
                        Session.Instance.SelectedHomeWork = homeWorks.FirstOrDefault();
                    }
                    else if (notificationType == NotificationType.Attendance.ToString())
                    {
                        var attendances = JsonConvert.DeserializeObject<List<Attedance>>(messageBody);
                        messageBody = attendances.FirstOrDefault().Subject;
                        Session.Instance.SelectedAttendance = attendances.FirstOrDefault();
                    }
                    else if (notificationType == NotificationType.PhotoGallery.ToString())
                    {
                        var albums = JsonConvert.DeserializeObject<List<AlbumDetails>>(messageBody);
                        messageBody = albums.FirstOrDefault().Subject;
                        Session.Instance.SelectedPhoto = albums.FirstOrDefault();
                    }
                    else if (notificationType == NotificationType.VideoGallery.ToString())
                    {
                        var videos = JsonConvert.DeserializeObject<List<Video>>(messageBody);
                        messageBody = videos.FirstOrDefault().Subject;
                        Session.Instance.SelectedVideo = videos.FirstOrDefault();
                    }
                    else if (notificationType == NotificationType.Feedback.ToString())
                    {
                        var feedbacks = JsonConvert.DeserializeObject<List<Feedback>>(messageBody);
                        messageBody = feedbacks.FirstOrDefault().Subject;
                        Session.Instance.FeedbackList = feedbacks.FirstOrDefault();
                    }
                    else if (notificationType == NotificationType.EventAndCalendar.ToString())
                    {
                        var events = JsonConvert.DeserializeObject<List<EventDetail>>(messageBody);
                        messageBody = events.FirstOrDefault().Subject;
                        Session.Instance.SelectedEvent = events.FirstOrDefault();
                    }
                    else if (notificationType.Equals(NotificationType.BusTracking.ToString(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        var driverUpdates = JsonConvert.DeserializeObject<List<DriverRootUpadteResponce>>(messageBody);
                        // Bus updates show their Message field and set no Session selection.
                        messageBody = driverUpdates.FirstOrDefault().Message;
                    }
                    else if (notificationType == NotificationType.StudentWorkActivity.ToString())
                    {
                        var schedules = JsonConvert.DeserializeObject<List<DailyWorkSchedual>>(messageBody);
                        messageBody = schedules.FirstOrDefault().Subject;
                        Session.Instance.SelectDailyWorkSchedual = schedules.FirstOrDefault();
                    }
                    else if (notificationType == NotificationType.CoolLink.ToString())
                    {
                        var coolLinks = JsonConvert.DeserializeObject<List<CoolLink>>(messageBody);
                        messageBody = coolLinks.FirstOrDefault().Subject;
                        Session.Instance.SelectedCoolLink = coolLinks.FirstOrDefault();
                    }
                    else if (notificationType == NotificationType.Webinar.ToString())
                    {
                        var webinars = JsonConvert.DeserializeObject<List<Webinarcls>>(messageBody);
                        // Webinars, virtual classes and fee calendars use Title, LinkName and
                        // FeeAmount instead of Subject.
                        messageBody = webinars.FirstOrDefault().Title;
                        Session.Instance.SelectedWebinar = webinars.FirstOrDefault();
                    }
                    else if (notificationType == NotificationType.VirtualClass.ToString())
                    {
                        var virtualClasses = JsonConvert.DeserializeObject<List<VirtualClass>>(messageBody);
                        messageBody = virtualClasses.FirstOrDefault().LinkName;
                        Session.Instance.SelectedVirtualClassRoom = virtualClasses.FirstOrDefault();
                    }
                    else if (notificationType == NotificationType.FeeCalender.ToString())
                    {
                        var feeCalendars = JsonConvert.DeserializeObject<List<FeedCalender>>(messageBody);
                        messageBody = feeCalendars.FirstOrDefault().FeeAmount;
                        Session.Instance.FeedCalenderData = feeCalendars.FirstOrDefault();
                    }
                    else
                    {
                        // For an unrecognised type, the body becomes the app name while the title
                        // shows the raw type string.
                        messageBody = "Cydanor";
                    }
                }

                var notificationManager = NotificationManager.FromContext(this);
                var channelId = "my_channel_id_01";

                // Notification channels exist only from API 26 (O); on those versions the
                // channel's importance, not the builder's priority, decides how the notification
                // is shown.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    var channel = new NotificationChannel(channelId, "My Notifications", NotificationImportance.High);
                    channel.EnableLights(true);
                    channel.ShouldVibrate();
                    channel.EnableVibration(true);
                    // Creating a channel whose id already exists is allowed and keeps its original
                    // importance, so running this on every message is accepted.
                    notificationManager.CreateNotificationChannel(channel);
                }

                // The receiving side must read the extra under the same key, "notification type",
                // including the space; ClearTop brings an existing MainActivity forward and closes
                // the activities above it.
                var intent = new Intent(this, typeof(MainActivity));
                intent.PutExtra("notification type", notificationType);
                intent.AddFlags(ActivityFlags.ClearTop);
                // Request code 0 with UpdateCurrent makes every notification share one
                // PendingIntent whose extras are replaced by the newest, so tapping an older
                // notification delivers the latest type.
                var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.UpdateCurrent);

                var soundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);

                // On versions before O the channel id is ignored, and PriorityMax and the default
                // notification sound set how prominent the notification is.
                var notificationBuilder = new NotificationCompat.Builder(this, channelId)
                    .SetSmallIcon(Resource.Drawable.icon)
                    .SetContentTitle(title)
                    .SetContentText(messageBody)
                    .SetAutoCancel(true)
                    .SetPriority(NotificationCompat.PriorityMax)
                    .SetSound(soundUri)
                    .SetContentIntent(pendingIntent);

                // Incrementing before Notify means the first notification uses id 1; the third
                // uses id 3 and also sets the badge to 3.
                BadgeCount++;
                notificationManager.Notify(BadgeCount, notificationBuilder.Build());

                // The launcher badge is set only when Badges.launcher is true; otherwise only the
                // notification itself is posted.
                if (Badges.launcher)
                {
                    CrossBadge.Current.SetBadge(Convert.ToInt32(BadgeCount));
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
