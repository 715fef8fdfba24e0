/*
 * Holds values shared across the business layer: service base addresses, message and button text,
 * date and price format patterns, language names and codes, fixed keys and hex colors, plus a
 * helper that builds a time-based file name. Much of it is const, but the base addresses, the
 * language strings and the push-notification flag are static fields that any code can reassign at
 * runtime. ServiceHelper copies the two base addresses into its own fields, and
 * RepositoryInitiator builds repository type names from NAMESPACE.
 */
using System;

namespace Cydanor.Business
{
    public class Constants
    {
        /// <summary>
        /// Both addresses are static rather than const, so they can be reassigned. ServiceHelper
        /// copies each value once, when its own static fields initialize, so a later change here
        /// does not reach ServiceHelper.ServiceUrl or ServiceBusUrl.
        /// </summary>
        public static string BASE_URL = "http://schoolapp.example/api/";
        public static string BUS_BASE_URL = "http://tracking.example/api/";

        public const string ServerNotResponding = "Server is not responding please retry!";

        /// <summary>
        /// RepositoryInitiator prefixes this to each repository class name and resolves the result
        /// with Type.GetType, so it must equal the namespace those classes are declared in.
        /// </summary>
        public const string NAMESPACE = "Cydanor.Business";
        public const string AlertTitle = "Cydanor";
        public const string OkButtonText = "OK";
        public const string CancelButtonText = "Cancel";
        public const string YesButtonText = "Yes";
        public const string NoButtonText = "No";
        public const string DateFormate = "dd MMM yyyy";
        /// <summary>
        /// Numeric format pattern: 1234.5 formats as 1,234.50 under a culture that uses comma
        /// grouping and a dot decimal point, because the separators come from the culture in effect
        /// at the formatting call.
        /// </summary>
        public const string PriceFormate = "#,##0.00";
        public const string CurrencySymbol = "$";
        public const string DateFormateMonth = "MM-dd-yyyy";
        public const string DateFormateMonth2 = "MM-dd-yyyy";
        public const string DateFormateMonth3 = "dd/MM/yyyy";

        public const string NoRecordsFoundMsg = "No records found.";

        /// <summary>
        /// Formats the current local time as one run of digits with no separators, ending in four
        /// fractional-second digits, for use as a file name.
        /// </summary>
        public static string GetUniqueFileName()
        {
            return DateTime.Now.ToString("yyyyMMddhhmmssffff");
        }

        public static string LanguageName = "LanguageName";
        public static string LanguageTag = "LanguageTag";
        public static string ENGLISH = "ENGLISH";
        public static string HINDI = "HINDI";
        public static string TAMIL = "TAMIL";
        public static string TELUGU = "TELUGU";

        /// <summary>
        /// Three-letter codes that pair by position with the language names above, for example
        /// TAMIL with TAM.
        /// </summary>
        public static string API_ENGLISH = "ENG";
        public static string API_HINDI = "HIN";
        public static string API_TAMIL = "TAM";
        public static string API_TELUGU= "TEL";

        public const string ENABLE_LOCATION_SERVICE_MESSAGE_TITLE = "Location Services Off";
        public const string NetworkMessage = "The Internet connection appears to be offline.";
        public const string LatestVersion = "There is a new version of this app available. Would you like to update now?";
        public const string BackHome = "Are you sure you want to go home page";

        public const string ENABLE_LOCATION_SERVICE_IN_APP_SETTINGS_MESSAGE = "Please turn on Location Services in Settings and allow Eldenex to use your current location to capture Weather and Vehicle Photos.";
        public const string ENABLE_LOCATION_SERVICE_IN_IOS_SETTINGS_MESSAGE = "Please turn on Location Services in Settings > Privacy to allow Eldenex to use your current location to capture Weather and Vehicle Photos.";

        public const string InsightDevKey = "INSIGHTS_DEV_KEY_PLACEHOLDER";
        public const string InsightProdKey = "INSIGHTS_PROD_KEY_PLACEHOLDER";

        public const string AcknowledgeENoticeKey = "d96c65";
        public const string AcknowledgeEcircularKey = "t56g78";
        public const string AcknowledgeExamKey = "t56g79";
        public const string AcknowledgeFeedbackPostKey = "k47f56";
        public const string AcknowledgeFeedbackPostReplayKey = "p45f70";
        public const string AcknowledgeHomeworkPostKey = "s32c22";
        public const string PostForAllStudentKey = "g55s81";
        public const string PostForIndividualStudentKey = "g66582";
        public const string DeviceInfoKey = "g55s44";
        public const string AttendancePostKey = "s56r85";

        /// <summary>
        /// Mutable process-wide flag, false until assigned. It is separate from
        /// Session.IsAppLaunchByPushnotification, so setting one leaves the other unchanged.
        /// </summary>
        public static bool IsOpenByPushNotification;

        /// <summary>
        /// As a const, this value is copied into each referencing assembly at compile time, so
        /// changing it requires rebuilding those callers.
        /// </summary>
        public const bool IsOtpCheck = true;
        public const string Selcorrectfile = "Please select correct file.";

        /// <summary>
        /// Colors are #RRGGBB hex strings.
        /// </summary>
        public const string segmentDeselectedColor = "#dddddd";
        public const string segmentSelectedColor = "#414141";
        public const string TabLineColor = "#8FC549";
    }
}
