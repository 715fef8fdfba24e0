/*
 * Starts the Xamarin.Forms app, picks its first screen and fills the shared Session from values
 * saved on the device. The constructor loads the XAML and the language setting, pairs each page
 * with its view model in ViewFactory, then tries to rebuild the session from saved preferences. If
 * that works the menu page becomes the root; otherwise the main page does. OnResume repeats that
 * choice only when Constants.IsOpenByPushNotification is set, and reapplies the language each
 * time. PushNaivgation jumps straight to the menu page, and SendEmailOtp mails an exception's
 * message and stack trace over SMTP.
 */
using Cydanor.Business;
using FactoryLib;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

using Xamarin.Forms;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor
{
    public partial class App : Application
    {
        /// <summary>
        /// Holds the result of the last CheckAutoLogin call. It is set in the constructor, and
        /// again in OnResume when the push-notification branch runs.
        /// </summary>
        private bool isAutoLoggedIn;

        public static EventHandler otpReceivedEvent;

        public static Action<string> messageTarget;

        #region Properties

        public static INavigation Navigation { get; set; }

        public static bool IsListTapped { get; set; }

        public static bool IsOPTVerified { get; set; }

        public static ViewModelBase AppVM { get; set; }

        /// <summary>
        /// Asks the platform IAppInfo service on every read and caches nothing, so each read gets
        /// whatever the service reports at that moment; ScreenHeight works the same way.
        /// </summary>
        public static double ScreenWidth
        {
            get
            {
                return DependencyService.Get<IAppInfo>().GetScreenWidth() ;
            }
        }

        public static double ScreenHeight { get => DependencyService.Get<IAppInfo>().GetScreenHeight(); }

        public static Android.Content.Context context { get; set; }

        #endregion

        public App()
        {

            // A failure in InitializeComponent or SetLanguage is swallowed here, so page
            // registration and the choice of root page still run.
            try
            {
                InitializeComponent();
                SetLanguage();
            }
            catch(Exception)
            {
            }
            // Registration comes before the CreatePage calls below, which build the root page from
            // a view-model type paired in RegisterPages.
            RegisterPages();
            // Both branches wrap the root in a NavigationPage with the same white bar text and
            // green bar colour; only the first page differs.
            isAutoLoggedIn = CheckAutoLogin();
            if (isAutoLoggedIn)
                MainPage = new NavigationPage(ViewFactory.CreatePage<MenuViewModel>())
                {
                    BarTextColor = Color.White,
                    BarBackgroundColor = Color.FromHex("#8bc34a") 
                };
            else
                MainPage = new NavigationPage(ViewFactory.CreatePage<MainViewModel>())
                {
                    BarTextColor = Color.White,
                    BarBackgroundColor = Color.FromHex("#8bc34a")
                };
        }

        /// <summary>
        /// Marks the session as launched from a push notification and replaces the current root
        /// with the menu page, using the constructor's bar colours. The flag is set just before it
        /// is tested, so the replacement happens on every call.
        /// </summary>
        public static void PushNaivgation()
        {
            Session.Instance.IsAppLaunchByPushnotification = true;

            if (Session.Instance.IsAppLaunchByPushnotification)
            {
                Application.Current.MainPage =
                    new NavigationPage(ViewFactory.CreatePage<MenuViewModel>())
                    {
                        BarTextColor = Color.White,
                        BarBackgroundColor = Color.FromHex("#8bc34a")
                    };
            }
        }
        /// <summary>
        /// Loads the saved language name and tag. For whichever one is missing or empty, it writes
        /// the English default back to preferences. It then passes the pair to
        /// ViewModelBase.ChangeLanguage. Any exception goes to Logger and is not rethrown.
        /// </summary>
        public void SetLanguage()
        {
            try
            {
                // Session.Language is set to the English API value on every call, whatever the
                // saved tag is; only ViewModelBase receives the stored pair.
                Session.Instance.Language = Constants.API_ENGLISH;
                var Lang = DependencyService.Get<IUserPreferences>().GetString(Constants.LanguageName);
                var Tag = DependencyService.Get<IUserPreferences>().GetString(Constants.LanguageTag);
                // Each default is saved and used at once, so the next start finds a value. For
                // example, a saved tag with no saved name yields the English name paired with that
                // saved tag.
                if (string.IsNullOrEmpty(Lang))
                {
                    DependencyService.Get<IUserPreferences>().SetString(Constants.LanguageName, Constants.ENGLISH);
                    Lang = Constants.ENGLISH;
                }
                if (string.IsNullOrEmpty(Tag))
                {
                    DependencyService.Get<IUserPreferences>().SetString(Constants.LanguageTag, Constants.API_ENGLISH);
                    Tag = Constants.API_ENGLISH;
                }

                ViewModelBase.ChangeLanguage(Lang, Tag);
            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
        }

        #region Methods

        /// <summary>
        /// OnStart and OnSleep do nothing; all start-up work happens in the constructor.
        /// </summary>
        protected override void OnStart()
        {

        }

        protected override void OnSleep()
        {

        }

        protected override void OnResume()
        {

            // Without the push-notification flag, the current page stays as it is and only the
            // language is reapplied.
            if (Constants.IsOpenByPushNotification)
            {
                isAutoLoggedIn = CheckAutoLogin();
                if (isAutoLoggedIn)
                    MainPage = new NavigationPage(ViewFactory.CreatePage<MenuViewModel>())
                    {
                        BarTextColor = Color.White,
                        BarBackgroundColor = Color.FromHex("#8bc34a")
                    };
                else
                    MainPage = new NavigationPage(ViewFactory.CreatePage<MainViewModel>())
                    {
                        BarTextColor = Color.White,
                        BarBackgroundColor = Color.FromHex("#8bc34a")
                    };

            }

            // Runs on every resume, whether or not the root page was rebuilt above.
            SetLanguage();
        }

        /// <summary>
        /// Pairs each page type with the view-model type it is created for. The constructor calls
        /// it before asking ViewFactory for the first page, and it is public and static so it can
        /// be called without an App instance.
        /// </summary>
        public static void RegisterPages()
        {
            ViewFactory.Register<MainPage, MainViewModel>();
            ViewFactory.Register<ChanageInstitutePage, ChanageInstituteViewModel>();
            ViewFactory.Register<UserVerification, UserVerificationViewModel>();
            ViewFactory.Register<OTPVerification, OTPVerificationViewModel>();
            ViewFactory.Register<AttendancePage, AttendanceViewModel>();
            ViewFactory.Register<ECircularsList, ECircularsListViewModel>();
            ViewFactory.Register<ECirularsDetail, ECirularsDetailViewModel>();
            ViewFactory.Register<EventsAndCalendar, EventsAndCalendarViewModel>();
            ViewFactory.Register<FeedbackAdd, FeedbackAddViewModel>();
            ViewFactory.Register<FeedbackList, FeedbackListViewModel>();
            ViewFactory.Register<HomeworkList, HomeWorkViewModel>();
            ViewFactory.Register<LatestNewsList, LatestNewsListViewModel>();
            ViewFactory.Register<LatestNewsDetail, LatestNewsDetailViewModel>();
            ViewFactory.Register<MyProfile, MyProfileViewModel>();
            ViewFactory.Register<PhotoGalleryList, PhotoGalleryListViewModel>();
            ViewFactory.Register<VideoGalleryList, VideoGalleryViewModel>();
            ViewFactory.Register<ResultsPage, ResultViewModel>();
            ViewFactory.Register<MenuPage, MenuViewModel>();
            ViewFactory.Register<UsersListForSelection, UsersListForSelectionViewModel>();
            ViewFactory.Register<SubjectWiseFeedback, SubjectWiseFeedbackViewModel>();
            ViewFactory.Register<HomeWorkPost, HomeWorkPostVIewModel>();
            ViewFactory.Register<AttendancePost, AttendancePostViewModel>();
            ViewFactory.Register<EventAndCalendarList, EventsAndCalendarListViewModel>();
            ViewFactory.Register<FeeCalenderPage, FeeCalenderViewModel>();
            ViewFactory.Register<DailyWorkSchedulePage, DailyWorkScheduleViewModel>();
            ViewFactory.Register<Pages.DailyManageDetailActivityPage, DailyManageDetailActivityViewModel>();
            ViewFactory.Register<Postforeachstudentpage, PostforeachstudentViewModel>();
            ViewFactory.Register<Pages.TimeTableManagementPage, TimeTableManagementViewModel>();
            ViewFactory.Register<ManagementAttendanceReport, ManagementAttendanceReportViewModel>();
            ViewFactory.Register<ManagementAttendanceStudentList, ManagementAttendanceStudentListViewModel>();
            ViewFactory.Register<MgmtTodayAttendanceStudentDetailPage, MgmtTodayAttendanceStudentDetailViewModel>();
            ViewFactory.Register<MgmtClassWiseAttendanceReportPage, MgmtClassWiseAttendanceReportViewModel>();
            ViewFactory.Register<MgmtClassWiseSummaryAttendanceReportPage, MgmtClassWiseSummaryAttendanceReportViewModel>();
            ViewFactory.Register<NoticeListPage, NoticeListViewModel>();
            ViewFactory.Register<NoticePostForPage, NoticePostForViewModel>();
            ViewFactory.Register<NoticeCreatePage, NoticeCreateViewModel>();
            ViewFactory.Register<SelectRootPage, SelectRootViewModel>();
            ViewFactory.Register<AvailableRoot, ManagementBusSelectRootViewModel>();
            ViewFactory.Register<RouteMapPage, RouteMapViewModel>();
            ViewFactory.Register<RouteMapPageManagement, RouteMapPageManagementViewModel>();
            ViewFactory.Register<ResultGetPage, ResultGetViewModel>();
            ViewFactory.Register<ResultStudentDetailTabularPage, ResultStudentDetailTabularViewModel>();
            ViewFactory.Register<ResultDetailPage, ResultDetailViewModel>();
            ViewFactory.Register<FeeSummaryReportForManagementPage, FeeSummaryReportForManagementViewModel>();
            ViewFactory.Register<SectionFeeSummeryRepoertClassPage, SectionFeeSummeryRepoertViewModel>();
            ViewFactory.Register<StudenFeeSummeryReportPage, StudenFeeSummeryReportViewModel>();
            ViewFactory.Register<StudentDetailPage, StudentDetailViewModel>();
            ViewFactory.Register<BirthdayWishPopup, BirthdayViewModel>();
            ViewFactory.Register<Pages.TimeTableManagementPage, TimeTableManagementViewModel>();
            ViewFactory.Register<TimeTableForTeacher, TimeTableForTeacherViewModel>();
            ViewFactory.Register<PaymentPostingPage, PaymentPostingViewModel>();
            ViewFactory.Register<ResultPostingPage, ResultPostingViewModel>();
            ViewFactory.Register<Pages.CoolLinkPage, CoolLinkViewModel>();
            ViewFactory.Register<FAQPage, FAQViewModel>();
            ViewFactory.Register<QuestionBankPage, QuestionBankModel>();
            ViewFactory.Register<VisitRecordPage, VisitRecordModel>();
            ViewFactory.Register<FAQDetailPage, FAQDetailViewModel>();
            ViewFactory.Register<FeePaymentWebViewPage, FeePaymentWebViewModel>();
            ViewFactory.Register<SubjectHomeworkPage, SubjectHomeworkViewModel>();
            ViewFactory.Register<UserCommentsPage, UserCommentsViewModel>();
            ViewFactory.Register<CommonWebViewPage, CommonWebViewModel>();
            ViewFactory.Register<NotesPage, NotesViewModel>();
            ViewFactory.Register<VirtualClassRoomPage, VirtualClassRoomViewModel>();
            ViewFactory.Register<WebportalPage, WebPortalViewModel>();
            ViewFactory.Register<WebinarPage, WebinarpageViewModel>();
            ViewFactory.Register<EditProfilePage, EditProfileViewModel>();
            ViewFactory.Register<WebinarVideoPage, WebviewVideoViewModel>();
            ViewFactory.Register<ChatPage, ChatViewModel>();
            ViewFactory.Register<StudentPaymentAdvice, StudentPaymentAdviceViewModel>();
            ViewFactory.Register<StudentReportCard, StudentReportCardViewModel>();
        }

        /// <summary>
        /// Rebuilds the session from saved preferences and reports whether that worked. All five
        /// keys must hold non-blank text, where null, empty and whitespace all count as missing.
        /// Otherwise Session and ServiceHelper are left untouched and false is returned.
        /// </summary>
        private bool CheckAutoLogin()
        {
            var InstanceIdString = DependencyService.Get<IUserPreferences>().GetString("InstanceId");
            var UserIdString = DependencyService.Get<IUserPreferences>().GetString("UserId");
            var RoleIdString = DependencyService.Get<IUserPreferences>().GetString("RoleId");
            var UsersListString = DependencyService.Get<IUserPreferences>().GetString("UsersList");
            var MobileNumber = DependencyService.Get<IUserPreferences>().GetString("MobileNumber");

            if (!string.IsNullOrWhiteSpace(InstanceIdString) && !string.IsNullOrWhiteSpace(UserIdString) && !string.IsNullOrWhiteSpace(RoleIdString) && !string.IsNullOrWhiteSpace(UsersListString) && !string.IsNullOrWhiteSpace(MobileNumber))
            {
             // InstanceId holds the selected institute as JSON, not a bare id, and UsersList holds
             // a JSON list of ValidateUser.
             var   instance =   JsonConvert.DeserializeObject<Institute>(InstanceIdString);
                Session.Instance.SelectedInstitute =instance;
                        // UserId and RoleId are stored as decimal text. Convert throws on text
                        // that is not a number or does not fit the type. Nothing in this method
                        // catches that, so the exception reaches the constructor or OnResume.
                        Session.Instance.UserId = Convert.ToInt64(UserIdString);
                        Session.Instance.Role = Convert.ToInt32(RoleIdString);
                        Session.Instance.UsersList = JsonConvert.DeserializeObject<List<ValidateUser>>(UsersListString);
                        Session.Instance.MobileNumber = MobileNumber;

                // The base URL is not among the required keys. ServiceHelper.ServiceUrl therefore
                // gets whatever GetString returns for it, even a blank value.
                var BaseUrlString = DependencyService.Get<IUserPreferences>().GetString("baseurl");
            ServiceHelper.ServiceUrl = BaseUrlString;

                        return true;
            }
            return false;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Mails an exception's message and stack trace as the HTML body of a report to fixed
        /// recipients, over SMTP on port 587 with SSL.
        /// </summary>
        public static void SendEmailOtp(Exception Message)
        {
            // Message is read before the try block, so a null argument throws here instead of
            // being caught below.
            string Na = Message.Message;
            string address = Message.StackTrace;
            // The parts are joined with no separator, so the message "Timeout" becomes "Message :
            // TimeoutStack Tracks : " followed by the trace. An exception that was never thrown
            // has a null StackTrace, which concatenates as empty text.
            string otpMessage = "Message : " + Na + "Stack Tracks : " + address;
            try
            {
                MailMessage mailMessage = new MailMessage();
                SmtpClient smtpClient = new SmtpClient("smtp.gmail.com");
                mailMessage.IsBodyHtml = true;
                mailMessage.From = new MailAddress("error-reporter@mail.example");
                mailMessage.To.Add("support@mail.example");
                mailMessage.CC.Add("support-team@mail.example"); 
                mailMessage.Subject = "View Doc Error App";
                mailMessage.Body = otpMessage;
                smtpClient.Port = 587;
                smtpClient.Host = "smtp.gmail.com";
                smtpClient.EnableSsl = true;
                smtpClient.UseDefaultCredentials = false;
                // The password is read from an environment variable when the mail is sent, and the
                // login name matches the From address.
                smtpClient.Credentials = new NetworkCredential("error-reporter@mail.example", Environment.GetEnvironmentVariable("CYDANOR_SMTP_PASSWORD"));
                smtpClient.Send(mailMessage);
            }
            catch (Exception ex)
            {
                // Any failure while building or sending the mail is only written to the console;
                // callers never see it.
                Console.WriteLine(ex.Message);
            }
        }

        #endregion
    }
}
