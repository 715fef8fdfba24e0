/*
 * Reads incoming SMS to capture a numeric one-time code from a known sender. Its high priority
 * puts it early among SMS receivers. It ignores every message once App.IsOPTVerified is set and
 * passes the first digit run of each matching message part to the App.messageTarget callback.
 */
using System;
using System.Text.RegularExpressions;
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using FFImageLoading;
using FFImageLoading.Config;
using FFImageLoading.Forms;
using Java.Lang;
using Cydanor;
using Cydanor.Droid;
using Xamarin.Forms;

namespace Cydanor.Droid
{
    [BroadcastReceiver]
    [IntentFilter(new[] { "android.provider.Telephony.SMS_RECEIVED" },Priority =1000)]
    public class SMSBroadcastReceiver : BroadcastReceiver
    {
        public string message = "";
        public static readonly string INTENT_ACTION = "android.provider.Telephony.SMS_RECEIVED";

        public override void OnReceive(Context context, Intent intent)
        {




            if (App.IsOPTVerified)
                return;

            // Aborting an ordered broadcast stops lower-priority receivers from getting the
            // message; this happens before the sender check, so it applies to every SMS received
            // while verification is pending.
            this.InvokeAbortBroadcast();

            if (intent.HasExtra("pdus"))
            {
                var sms = intent.Extras;
                if (sms == null)
                    return;

                var pdus = sms.Get("pdus");
                // The pdus extra is a Java array of byte arrays, one per message part; each part
                // is copied into a managed buffer and parsed.
                Java.Lang.Object[] messages2 = JNIEnv.GetArray<Java.Lang.Object>(pdus.Handle);
                SmsMessage[] messages = new SmsMessage[messages2.Length];
                string smsAddress = "";
                for (var i = 0; i < messages.Length; i++)
                {
                    var buffer = new byte[JNIEnv.GetArrayLength(messages2[i].Handle)];
                    JNIEnv.CopyArray(messages2[i].Handle, buffer);
                    messages[i] = SmsMessage.CreateFromPdu(buffer);

                    // smsAddress keeps the last non-blank sender seen, so a part without an
                    // address uses an earlier part's sender.
                    if (!string.IsNullOrWhiteSpace(messages[i].OriginatingAddress))
                        smsAddress = messages[i].OriginatingAddress;

                    // The sender must contain one of three fixed substrings, compared in lower
                    // case; any other message part is skipped.
                    if (!((smsAddress.Trim().ToLower().Contains("cydanor".ToLower()) || smsAddress.Trim().ToLower().Contains("93275") || smsAddress.Trim().ToLower().Contains("820025"))))
                        continue;

                    App.IsOPTVerified = true;
                    // Takes the first run of digits in the body, e.g. "Code 4821 expires in 5 min"
                    // gives "4821", or an empty string if the body has none; each later matching
                    // part calls the callback again.
                    string numericCode = Regex.Match(messages[i].MessageBody, @"\d+").Value;
                    App.messageTarget?.Invoke(numericCode);
                }
            }
        }
    }
}
