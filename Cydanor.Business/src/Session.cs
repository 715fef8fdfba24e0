/*
 * Keeps the app's shared state in one lazily created object reached through Instance. That state
 * covers the signed-in user's ids, role and device details, plus the items and ids currently
 * selected across features. Every instance property is a plain auto-property with no checks or
 * change notification, so a value stays until some caller overwrites it. Two members are static
 * and sit outside that object: CurrentDayName, which numbers today's weekday, and
 * SelectedFileType.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class Session
    {
        /// <summary>
        /// Maps the day to Sunday=1 through Saturday=7. The name comes from DayOfWeek, which
        /// does not follow the current culture. Any name that matches no branch returns 1.
        /// </summary>
        public static int CurrentDayName()
        {
            // DateTime.Now uses the device's local time zone, so the number switches at local
            // midnight.
            string day = DateTime.Now.DayOfWeek.ToString();
            if (day == "Sunday")
            {
                return 1;
            }
            else if (day == "Monday")
            {
                return 2;
            }
            else if (day == "Tuesday")
            {
                return 3;
            }
            else if (day == "Wednesday")
            {
                return 4;
            }
            else if (day == "Thursday")
            {
                return 5;
            }
            else if (day == "Friday")
            {
                return 6;
            }
            else if (day == "Saturday")
            {
                return 7;
            }
            else
            {
                return 1;
            }
        }

        public string CurrentLoginRoleName { get; set; }
        public string ClassificationName { get; set; }
        public string SubClassificationName { get; set; }
        public string ResultOfSelected { get; set; }
        public string VersionNumber { get; set; }
        
        /// <summary>
        /// Reference-typed slots like these start as null and stay null until assigned, so readers
        /// must handle null.
        /// </summary>
        public ObservableCollection<ExamResults> ExamResultList { get; set; }
        public Institute SelectedInstitute { get; set; }
        public LatestNewsDetails SelectedNews { get; set; }
        public HomeWork SelectedHomeWork { get; set; }
        public ECircularNoticeDetail SelectedECircular { get; set; }
        public ExamResults SelectedResult { get; set; }
        public Attedance SelectedAttendance { get; set; }
        public string imagepath { get; set; }
        public string BirthImage { get; set; }
        public Video SelectedVideo { get; set; }
        public string WebviewVideoUrl { get; set; }
        public string ChatUrl { get; set; }
        public AlbumDetails SelectedPhoto { get; set; }

        public Feedback SelectedFeedback { get; set; }
        
        public EventDetail SelectedEvent { get; set; }
        public DailyWorkSchedual SelectDailyWorkSchedual { get; set; }

        public FeedCalender FeedCalenderData { get; set; }
        public CoolLink SelectedCoolLink { get; set; }
        public Webinarcls SelectedWebinar { get; set; }
        public VirtualClass SelectedVirtualClassRoom { get; set; }


        public List<ValidateUser> UsersList { get; set; }
        public Feedback FeedbackList { get; set; }

        /// <summary>
        /// Numeric and bool members start at 0 or false, so an unassigned UserId cannot be told
        /// apart from an assigned 0.
        /// </summary>
        public long UserId { get; set; }
        public int Role { get; set; }
        public string OTP { get; set; }
        public string Language { get; set; }
        public string EditProfileLink { get; set; }
        public string MobileNumber { get; set; }
        public string DeviceFCMToken { get; set; }
        public bool IsManagement { get; set; }
        public bool IsDriver { get; set; }

        public string SelectedClass { get; set; }
        public string SelectedSection { get; set; }
        /// <summary>
        /// These two ids are long, while ClassId, SectionId and SubjectId below are int, so copying
        /// one of these into them needs an explicit cast.
        /// </summary>
        public long InstanceClassificationId { get; set; }
        public long InstanceSubClassificationId { get; set; }
        public bool IsTempParent { get; set; }

        /// <summary>
        /// Creates the object on first read and returns that same object afterwards. Nothing in
        /// this class clears _Instance, so the state lasts for the life of the process.
        /// </summary>
        public static Session Instance
        {
            get
            {
                if(_Instance==null)
                {
                    _Instance = new Session();
                }
                return _Instance;
            }
        }
        private static Session _Instance;


        public List<Student> AttendenceStudentList { get; set; }


        public ReportType SelectedReportType { get; set; }

        public Student SelectedStudent { get; set; }

        public ReportManagementType SelectedReportManagementType { get; set; }

        public UserMenu CurrentBusTracking { get; set; }




         public int MenuTypeID { get; set; }
        public string MenuTypeName { get; set; }

        //Notice
        public NoticeData NoticeDataInfo { get; set; }
        /// <summary>
        /// ENoticeID is a string here while ECircularNoticeDetail.ENoticeId is a long, so moving
        /// the id between them needs a conversion.
        /// </summary>
        public string ENoticeID { get; set; }
        public ManageENotice ViewPostNotice { get; set; }
        public string SelectedExam { get; set; }
        /// <summary>
        /// Static, so it is read and set as Session.SelectedFileType and is not part of the object
        /// returned by Instance.
        /// </summary>
        public static FileType  SelectedFileType { get; set; }


        public ObservableCollection<ParentRouteDetail> ParentRootDetailData { get; set; }

        public ManagementRoute ManagementRouteDetailData { get; set; }

        public ObservableCollection<ManagementDetails> ManagementDetailsData { get; set; }

        public Cydanor.Business.ServiceCenter.Response.PostForEachStudentResponse StudetntListForActivity { get; set; }

        public int ClassId { get; set; }
        public int SectionId { get; set; }
        public int SubjectId { get; set; }
        public int ActivityID { get; set; }
        
        /// <summary>
        /// Both date properties are plain strings with no format enforced here.
        /// </summary>
        public string WorkDate { get; set; }
        public string WorkDateDisplay { get; set; }
        public ClassFee objSelectStd { get; set; }
        public SectionFee SelectedSectionForManagement { get; set; }
        public StudentFee StudentDetail { get; set; }


        public FAQData SelectedFAQItem { get; set; }

        /// <summary>
        /// Separate from Constants.IsOpenByPushNotification, so setting one does not change the
        /// other.
        /// </summary>
        public bool IsAppLaunchByPushnotification { get; set; }
        public string NotificationName { get; set; }
    }
}
