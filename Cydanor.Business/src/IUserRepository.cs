/*
 * Declares the asynchronous contract that a user-data repository must fulfil, and keeps no state
 * of its own. Every member returns a Task wrapping a result object. Each member takes one of three
 * kinds of input: a request object, plain values such as ids, dates and strings, or nothing at
 * all. Callers await each result, and the interface imposes no call order, so any sequencing or
 * session context is left to the implementing class. Several members share one result type, so the
 * same response shape is returned by related get, post and acknowledge calls.
 */
using System;
using System.Threading.Tasks;
using Cydanor.Business.ServiceCenter.Response;
using Cydanor.Business.ServiceCenter.Request;

namespace Cydanor.Business
{
    public interface IUserRepository
    {
        Task<ValidateUserResponse> ValidateUser(ValidateUserRequest request);
        
        Task<MenuClassResponse> GetMenuDetail(MenuClassRequest request);

        Task<UserDetailResponse> GetUserDetail(UserDetailRequest request);

        /// <summary>
        /// Takes no argument, so an implementation cannot receive an institute or user identifier
        /// through this call.
        /// </summary>
        Task<InstituteDetailResponce> GetInstituteDetail();

        Task<LatestNewsDetailResponse> GetNewsDetailsByEnoticeAndUser(LatestNewsDetailRequest request);

        Task<LatestNewsDetailResponse> GetNewsDetailsByUser(LatestNewsDetailRequest request);

        Task<ECircularNoticeDetailResponse> GetECircularDetailsByUser(ECircularNoticeDetailRequest request);

        Task<ECircularNoticeDetailResponse> GetECircularDetailsByUserAndNotice(ECircularNoticeDetailRequest request);

        /// <summary>
        /// Returns the same response type as the two ECircular getters above, and
        /// AcknowledgeLatestNewsDetailsByUser also uses this request and response pair.
        /// </summary>
        Task<ECircularNoticeDetailResponse> AcknowledgeECircularDetailsByUser(ECircularNoticeDetailRequest request);

        /// <summary>
        /// Shares the ExamResultRequest and ExamResultResponse pair with GetExamsResults.
        /// </summary>
        Task<ExamResultResponse> AcknowledgeResultDetailsByUser(ExamResultRequest request);

        Task<HomeWorkResponse> GetHomeWorkDetailByUser(HomeWorkRequest request);

        Task<AttedanceResponse> GetAttendanceByUser(AttedanceRequest request);

        Task<ExamResultResponse> GetExamsResults(ExamResultRequest request);

        Task<AlbumDetailsResponse> GetAlbumDetailByInstituteId(AlbumDetailsRequest request);

        Task<GalleryResponse> GetGallaryByAlbumId(GalleryRequest request);

        Task<VideoResponse> GetVideoByInstituteId(VideoRequest request);

        Task<FeedbackCategoryResponse> GetFeedBackCategoryList(FeedbackCategoryRequest request);

        Task<FeedbackResponse> UserFeedBackList(FeedBackRequest request);

        Task<FeedbackResponse> InsertFeedBack(FeedBackPostRequest request);

        Task<FeedbackReplayResponse> FeedbackGetPost(FeedbackReplayRequest request);

        Task<FeedbackReplayResponse> FeedbackReplayPost(FeedbackPostReplayRequest request);

        Task<OTPVerificationResponse> GetOTPDetails(OTPVerificationRequest request);

        Task<HomeWorkStaffResponse> HomeWorkStaffpost(HomeWorkStaffPostRequest request);

        Task<UserDeviceDetailResponse> SetOrRemoveDeviceInfo(UserDeviceDetailRequest request);

        Task<HomeWorkStaffResponse> HomeWorkStaffGet(HomeWorkStaffGetRequest request);

        Task<StaffAttendanceResponse> GetStaffAttedance(StaffAttedanceRequest request);

        Task<AttendanceTypeResponse> GetFacultyAttendanceAllDataList(FacultyAttendanceRequest request);

        Task<BaseResponse> PostAttendance(PostAttendanceRequest request);

        Task<StudentResponse> GetStudentDetails(StudentDetailsRequest request);

        Task<ECircularNoticeDetailResponse> AcknowledgeLatestNewsDetailsByUser(ECircularNoticeDetailRequest request);

        /// <summary>
        /// Takes a bare long id instead of a request object, so a caller passes the institute id
        /// directly.
        /// </summary>
        Task<EventResponse> GetEventList(long instituteId);

        /// <summary>
        /// Accepts the same AttedanceRequest as GetAttendanceByUser and
        /// GetTodayStudentAttendanceReport, but each returns a different response type.
        /// </summary>
        Task<AttendanceManagementResponse> GetAttendanceByUserManagement(AttedanceRequest request);

        Task<TodayStudentAttendanceDetailResponse> GetTodayStudentAttendanceReport(AttedanceRequest request);

        Task<TodayStudentAttendanceDetailResponse> GetClassWiseTodayAttendanceReport();

        Task<TodayStudentAttendanceDetailResponse> GetClassWiseSummaryAttendanceReport();

        Task<NoticeManagementResponses> GetFullNoticeList();

        Task<NoticePostResponse> PostNotice(NoticePostRequest request);
        /// <summary>
        /// Takes the same NoticePostRequest type as PostNotice, so the signature alone does not
        /// separate a notice with a document from one without.
        /// </summary>
        Task<NoticePostResponse> PostNoticeWithDocument(NoticePostRequest request);
        Task<NoticePostResponse> PostNoticeForTarget(NoticePostTargetRequest request);

        /// <summary>
        /// Returns NoticePostResponse, the same type produced by the three posting methods above.
        /// </summary>
        Task<NoticePostResponse> GetPostNoticeList();

        Task<ResultFullResponse> GetResultReportFull();

        Task<StudentExamResultResponse> GetStudentExamResults(string userId);

        Task<DailyWorkSchedualResponce> GetDailyWorkSchedual(DateTime objDate);

        Task<FeeDropDwonResponce> GetFeeFeecalendarDropDownValue();

        Task<FeedCalenderResponse> GetFeedCalender(FeeCalenderRequest objfeecalenderRequest);

        Task<ManageDailyActivityResponse> GetDailyManageDetailActivityResponse(DateTime objDate);

        Task<PostforallstudentResponse> PostActivityForAllStudentResponse(PostforallstudentRequest request);

        Task<PostForEachStudentResponse> PostActivityForEachStudentResponse(PostForEachStudentRequest request);

        Task<PostActivityForIndividualStudentResponse> PostActivityForIndividualStudentResponse(PostActivityForIndividualStudentRequest request);

        Task<AcademicYearResponce> GetAcademicYear();

        Task<FeeManagementClassSectionResponse> GetFeeClassSection(int AcaId);

        /// <summary>
        /// All five parameters are int, so the compiler accepts them in any order; a caller must
        /// pass them as classId, secId, AcaId, termId, typeId.
        /// </summary>
        Task<FeeManagementClassFeeResponse> GetClassList(int classId,int secId,int AcaId,int termId,int typeId);

        Task<FeeManagementSectionFeeResponse> GetSectionList(int ClassId , int AcaId);

        /// <summary>
        /// SectionId comes before AcaId here, while GetStudentFeeDetail puts StudentId first, each
        /// followed by the academic year id.
        /// </summary>
        Task<FeeManagementStudentResponce> GetStudentList(int SectionId, int AcaId);

        Task<FeeManagementStudentDetailResponce> GetStudentFeeDetail(int StudentId, int AcaId);

        Task<ExamResponce> GetExamName();

        /// <summary>
        /// The exam date travels as a string rather than a DateTime, so its format is set by the
        /// caller and the implementation.
        /// </summary>
        Task<BaseResponse> ResultSave(int ExamId,int SubId,int MinMark,int MaxMark, string ExamDate);

        Task<StudendMarkDetailResponce> GetStudendMarkList();

        /// <summary>
        /// The marks arrive as one JSON string, and buttonid is a plain int that the signature does
        /// not restrict to any range.
        /// </summary>
        Task<BaseResponse> PostResultPosting(string MarkJson,int buttonid);

        Task<TimeTableManagementClassSectionResponse> GetClassSectionforStudent();

        Task<TimeTableManagementResponse> GetTimetableforStudent(int ClassId, int SectionId);

        Task<MentorModel> GetMentorlist();

        Task<TimetableGetStaffListResponse> GetTimetableStaffList(int FacultyId);

        Task<TimeTableManagementResponse> GetTimetableStudentList(int ClassId, int SecId);

        Task<TimetableGetStaffListResponse> GetTimetableParentList();

        Task<StudentPaymentAdviceResponse> GetPaymentAdviceData();

        Task<StudentRecordCardResponse> GetReportCardData();

        Task<QuestionBankResponse> GetQuestionBankData();

        Task<NotesResponse> GetNotesData();

        Task<CoolLinkResponce> GetCoolLinkData();

        Task<FAQResponce> GetFAQData();

        /// <summary>
        /// Double and double are the same type in C#, so Lat and Long are both double-precision
        /// values; the seven parameters are positional, and both coordinates share one type.
        /// </summary>
        Task<BaseResponse> VisitLocationDetail(string Visitplace, string Purposeplace, string Descriptionplace, Double Lat, double Long, string Address, string DeviceUDID);

        Task<FeePaymentResponce> GetFeePaymentURL();

        Task<commonResponce> GetCommonURL();

        Task<WebPortalResponce> GetWebPortal();

        Task <UserCommentResponce> GetUserCommentsURL();

        Task<SubjectHomeworkResponce> GetSubjectHomework(DateTime date);

        Task<VirtualClassResponce> GetVirtualClass(DateTime date);

        Task<WebinarPageResponce> GetWebinarpageUrl();

        /// <summary>
        /// Returns the same WebinarPageResponse type as GetWebinarpageUrl.
        /// </summary>
        Task<WebinarPageResponce> PostWebinarVideo(string videoid);

        Task<NoticePostResponse> GetLanguage(string url);
        /// <summary>
        /// Both identifiers are passed as strings, not ints.
        /// </summary>
        Task<BaseResponse> VirtualClassJoin(string classId, string detailsId);
    }
}
