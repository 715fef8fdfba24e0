/*
 * Wraps a remote HTTP API. Each method builds a relative URL whose query string mixes values from
 * its arguments with values read from the shared Session.Instance singleton, and sends it through
 * one HttpRequestHelper. It returns whatever that helper deserializes into the method's response
 * type. Reads go through CreateGetResponse. Writes go through CreatePostRequest, with either the
 * request object or an empty string as the body, while the data itself travels mostly in the query
 * string. Most calls append Session.Instance.Language as LanguageCode. The fee and exam-posting
 * methods also read the static IDForFeeManagement and IDForExamPosting holders, which must be
 * filled before those calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cydanor.Business.ServiceCenter.Request;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net;
using System.Globalization;

using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    /// <summary>
    /// Holds no state of its own besides the helper. Every other input comes from arguments,
    /// Session.Instance or the static IDFor holders, so one instance can serve repeated calls in
    /// any order, as long as the session values each call reads are already set.
    /// </summary>
    public class UserRepository:IUserRepository
    {
         /// <summary>
         /// One helper is shared by every method. The strings passed to it carry no scheme or host,
         /// except the caller-supplied URL in GetLanguage, so the helper is what sends them to a
         /// server and turns the reply into the requested type.
         /// </summary>
         HttpRequestHelper client;
        /// <summary>
        /// Builds the helper once per repository. The boolean argument is passed through unchanged,
        /// and nothing in this class depends on its meaning.
        /// </summary>
        public UserRepository()
        {
            client = new HttpRequestHelper(false);
        }


        /// <summary>
        /// Looks up a user by institute id and mobile number. Type, DeptID and ClassID are fixed at
        /// 3, 0 and 0. The only session value read is the language, so Session.Instance.Language
        /// must already be set even though nothing else about the user is known yet.
        /// </summary>
        public async  Task<ValidateUserResponse> ValidateUser(ValidateUserRequest request)
        {
            var json =await client.CreateGetResponse<ValidateUserResponse>("ValidateUser?InsID=" + request.InstanceId + "&Type=3&DeptID=0&ClassID=0&Mobile="+ request.Mobile+"&LanguageCode="+Session.Instance.Language);
            return json;
        
           

        }
    
        /// <summary>
        /// The request's RoleId is sent as Type, together with the institute id and user id. The
        /// helper's result is returned with no checks here.
        /// </summary>
        public async  Task<MenuClassResponse> GetMenuDetail(MenuClassRequest request)
        {
            var json = await client.CreateGetResponse<MenuClassResponse>("Menu/Get?InsID=" + request.InstanceId +
                         "&Type=" + request.RoleId + "&UserId=" + request.UserId + "&LanguageCode=" + Session.Instance.Language);

           
            return json;

        }

        /// <summary>
        /// Mixes request data with session data: the institute id from SelectedInstitute, the
        /// mobile number, and the role as Type. If Session.Instance.SelectedInstitute is null,
        /// building the URL throws a NullReferenceException before any request is sent. The same
        /// holds for every method below that reads SelectedInstitute.
        /// </summary>
        public async Task<UserDetailResponse> GetUserDetail(UserDetailRequest request)
        {
            var json = await client.CreateGetResponse<UserDetailResponse>("User?Id=" + Session.Instance.SelectedInstitute.InstanceId +
                                "&UserId=" + request.UserId +"&DeviceID="+request.DeviceId+ "&Mobile=" + Session.Instance.MobileNumber   +"&Type="+Session.Instance.Role+"&LanguageCode="+Session.Instance.Language);
                                
           return json;

           
        }

       

        /// <summary>
        /// Takes no arguments. The institute, user id and phone number all come from the session.
        /// This endpoint names the number "phone", while the others use "Mobile".
        /// </summary>
        public async Task<InstituteDetailResponce> GetInstituteDetail()
        {
            var json = await client.CreateGetResponse<InstituteDetailResponce>("UserInstitute?Id=" + Session.Instance.SelectedInstitute.InstanceId +
                                "&UserId=" + Session.Instance.UserId +"&phone="+Session.Instance.MobileNumber+"&LanguageCode="+Session.Instance.Language);
      
            return json;
        }
     
        /// <summary>
        /// Sends the user id as a path segment ("Enotices/{UserId}").
        /// GetNewsDetailsByEnoticeAndUser instead sends it as a query parameter beside a notice id,
        /// and both deserialize into LatestNewsDetailResponse.
        /// </summary>
        public async Task<LatestNewsDetailResponse> GetNewsDetailsByUser(LatestNewsDetailRequest request)
        {
            var json = await client.CreateGetResponse<LatestNewsDetailResponse>("Enotices/" + request.UserId+
                        "?LanguageCode=" + Session.Instance.Language);         
            return json;
           
        }

        /// <summary>
        /// Same response type as GetNewsDetailsByUser, but narrowed to one notice by passing
        /// ENoticeId as ID.
        /// </summary>
        public async Task<LatestNewsDetailResponse> GetNewsDetailsByEnoticeAndUser(LatestNewsDetailRequest request)
        {
            var json = await client.CreateGetResponse<LatestNewsDetailResponse>("Enotices?ID=" + request.ENoticeId + "&UserId=" + request.UserId + 
                            "&LanguageCode=" + Session.Instance.Language);         
            return json;
           
        }

        /// <summary>
        /// Path form. For example, UserId 42 with language "en" yields
        /// "ECirculars/42?LanguageCode=en".
        /// </summary>
        public async Task<ECircularNoticeDetailResponse> GetECircularDetailsByUser(ECircularNoticeDetailRequest request)
        {
            var json = await client.CreateGetResponse<ECircularNoticeDetailResponse>("ECirculars" + "/"+ request.UserId+
                            "?LanguageCode=" + Session.Instance.Language);         
            return json;
           
        }

        /// <summary>
        /// Query form on the same ECirculars resource, selecting one circular by ENoticeId for the
        /// given user.
        /// </summary>
        public async Task<ECircularNoticeDetailResponse> GetECircularDetailsByUserAndNotice(ECircularNoticeDetailRequest request)
        {
            var json = await client.CreateGetResponse<ECircularNoticeDetailResponse>("ECirculars?ID=" + request.ENoticeId+"&UserId="+ request.UserId+ 
                            "&LanguageCode=" + Session.Instance.Language);         
            return json;
           
        }

        /// <summary>
        /// The ids and a fixed Key literal go in the query string, and the whole request object is
        /// also handed to the helper as the posted body.
        /// </summary>
        public async Task<ECircularNoticeDetailResponse> AcknowledgeECircularDetailsByUser(ECircularNoticeDetailRequest request)
        {
            var json = await client.CreatePostRequest<ECircularNoticeDetailResponse>("ECirculars"+ "/"+"AckCircular" +"?UserId="+request.UserId+"&ID="+request.ENoticeId + "&Key=" + "ACK_CIRCULAR_KEY"+"&LanguageCode="+Session.Instance.Language,request);         
            return json;
           
        }

        /// <summary>
        /// Sends ExamId as ID under PostResult/AckResult with a fixed Key literal. As with the
        /// circular acknowledgement, the request object is also passed as the body.
        /// </summary>
        public async Task<ExamResultResponse> AcknowledgeResultDetailsByUser(ExamResultRequest request)
        {
            var json = await client.CreatePostRequest<ExamResultResponse>("PostResult"+ "/" + "AckResult" + "?UserId=" + request.UserId + "&ID=" + request.ExamId + "&Key=" + "ACK_RESULT_KEY"+"&LanguageCode="+Session.Instance.Language, request);
            return json;
           
        }

        /// <summary>
        /// If the first GET throws for any reason, the caught exception is discarded and the
        /// identical GET is sent once more. The second attempt is not guarded, so at most two
        /// requests go out, and the caller gets either the second result or its exception.
        /// </summary>
        public async Task<HomeWorkResponse> GetHomeWorkDetailByUser(HomeWorkRequest request)
        {
            try
            {
                var json = await client.CreateGetResponse<HomeWorkResponse>("HomeWork" + "/" + request.UserId + "?LanguageCode=" + Session.Instance.Language);
                return json;
            }
            catch (Exception ex)
            {
                var json = await client.CreateGetResponse<HomeWorkResponse>("HomeWork" + "/" + request.UserId + "?LanguageCode=" + Session.Instance.Language);
                return json;
            }
           
        }

        /// <summary>
        /// Builds exactly the same URL as GetTodayStudentAttendanceReport
        /// ("Attendance/{UserId}?LanguageCode=…"). The two differ only in the type the response is
        /// deserialized into.
        /// </summary>
        public async Task<AttedanceResponse> GetAttendanceByUser(AttedanceRequest request)
        {
            var json = await client.CreateGetResponse<AttedanceResponse>("Attendance"+ "/" + request.UserId + "?LanguageCode=" + Session.Instance.Language);
            return json;
           
        }

        /// <summary>
        /// Results is fixed to the text "Exam". GetStudentExamResults uses the same Exams endpoint
        /// with Results=True.
        /// </summary>
        public async Task<ExamResultResponse> GetExamsResults(ExamResultRequest request)
        {
            var json = await client.CreateGetResponse<ExamResultResponse>("Exams" + "?UserId=" + request.UserId +"&Results="+"Exam"   + "&LanguageCode=" + Session.Instance.Language);
            return json;
           
        }

        /// <summary>
        /// The request's InstanceID is sent as ID with UserID, the same query shape the gallery and
        /// video calls use.
        /// </summary>
        public async Task<AlbumDetailsResponse> GetAlbumDetailByInstituteId(AlbumDetailsRequest request)
        {
            var json = await client.CreateGetResponse<AlbumDetailsResponse>("Album" + "?ID=" + request.InstanceID + "&UserID=" + request.UserId
                                + "&LanguageCode=" + Session.Instance.Language);
            return json;
            
        }

        /// <summary>
        /// The album id goes as ID, so the caller must already hold an album id, for example from
        /// an album list.
        /// </summary>
        public async Task<GalleryResponse> GetGallaryByAlbumId(GalleryRequest request)
        {
            var json = await client.CreateGetResponse<GalleryResponse>("Gallery" + "?ID=" + request.AlbumID + "&UserID=" + request.UserId
                               + "&LanguageCode=" + Session.Instance.Language);
            return json;
           
        }


        /// <summary>
        /// Same shape as the album call, with the request's InstanceId sent as ID.
        /// </summary>
        public async Task<VideoResponse> GetVideoByInstituteId(VideoRequest request)
        {
            var json = await client.CreateGetResponse<VideoResponse>("Video" + "?ID=" + request.InstanceId + "&UserID=" + request.UserId
                              + "&LanguageCode=" + Session.Instance.Language);
            return json;
            
        }

        /// <summary>
        /// Subject and Feedback travel in the query string, URL-encoded, as well as in the posted
        /// body. Free text containing '&amp;' or '=' stays inside its own parameter on the server
        /// side.
        /// </summary>
        public async Task<FeedbackResponse> InsertFeedBack(FeedBackPostRequest request)
        {
            // CategoryId and Key are appended as given. The same request object is also posted as
            // the body, so the data reaches the helper twice.
            var json = await client.CreatePostRequest<FeedbackResponse>("Feedback" + "/" + "PostFeedback" + "?UserId=" + request.UserId + 
                               "&CategoryId=" + request.CategoryId +"&Subject="+WebUtility.UrlEncode(request.Subject) +"&Feedback="+WebUtility.UrlEncode(request.FeedbackName)+ "&Key=" + request.Key+"&LanguageCode="+Session.Instance.Language,request);
            return json;
           
        }

        /// <summary>
        /// The institute id is a path segment here ("Category/{InstanceID}") rather than a query
        /// parameter.
        /// </summary>
        public async Task<FeedbackCategoryResponse> GetFeedBackCategoryList(FeedbackCategoryRequest request)
        {
            var json = await client.CreateGetResponse<FeedbackCategoryResponse>("Category" + "/" + request.InstanceID + "?LanguageCode=" + Session.Instance.Language);
            return json;

          
        }

        /// <summary>
        /// Lists the user's feedback entries. The result type is the same FeedbackResponse that
        /// InsertFeedBack returns.
        /// </summary>
        public async Task<FeedbackResponse> UserFeedBackList(FeedBackRequest request)
        {
            var json = await client.CreateGetResponse<FeedbackResponse>("Feedback?UserId="+request.UserId+"&LanguageCode="+Session.Instance.Language);
            return json;
          
        }

        /// <summary>
        /// Apart from the language, reads nothing from the session. The institute id, mobile,
        /// Resend and PrevOTP values all come from the request and are appended in their default
        /// string forms.
        /// </summary>
        public async Task<OTPVerificationResponse> GetOTPDetails(OTPVerificationRequest request)
        {
            var json = await client.CreateGetResponse<OTPVerificationResponse>("OTP?id=" + request.InstituteID+"&Mobile="+request.Mobile+"&Resend="+request.Resend+"&PrevOTP="+request.PrevOTP+"&LanguageCode="+Session.Instance.Language);
            return json;
           
        }

        /// <summary>
        /// Despite its name, this is a GET. It reads the Reply endpoint for request.Id and sends no
        /// user id.
        /// </summary>
        public async Task<FeedbackReplayResponse> FeedbackGetPost(FeedbackReplayRequest request)
        {
            var json = await client.CreateGetResponse<FeedbackReplayResponse>("Reply" + "?Id=" + request.Id + "&LanguageCode=" + Session.Instance.Language);
            return json;
           
        }

        /// <summary>
        /// FeedbackId and Key are sent as given, and the request object is also passed as the body.
        /// </summary>
        public async Task<FeedbackReplayResponse> FeedbackReplayPost(FeedbackPostReplayRequest request)
        {

            // Message is user text placed URL-encoded in the query string, in the same way as
            // for feedback.
            var json = await client.CreatePostRequest<FeedbackReplayResponse>("Feedback/PostFeedbackReply?UserId=" + request.UserId + 
                              "&FeedbackId=" + request.FeedbackId + "&Message=" + WebUtility.UrlEncode(request.Message) + "&Key=" + request.Key+"&LanguageCode="+Session.Instance.Language, request);
            return json;
           
        }


        /// <summary>
        /// The (int) cast puts DeviceType into the URL as a number. Key and Version are fixed
        /// literals. UserId, MobilePhone, DeviceID, SIMID and Type come from the request, which is
        /// also posted as the body.
        /// </summary>
        public async Task<UserDeviceDetailResponse> SetOrRemoveDeviceInfo(UserDeviceDetailRequest request)
        {
            var json = await client.CreatePostRequest<UserDeviceDetailResponse>("User/InsertMobileDetails?UserId=" + request.UserId + 
                            "&MobilePhone=" + request.MobilePhone + "&DeviceID=" + request.DeviceID + "&DeviceType=" + (int)request.DeviceType + "&SIMID=" + request.SIMID 
                            +"&Type="+request.Type+ "&Key=" + "DEVICE_INFO_KEY" + "&Version=" + "4.1"+"&LanguageCode=" +Session.Instance.Language, request);
            return json;
           
        }

        /// <summary>
        /// Only Msg is URL-encoded. SubjectId and Key are appended as given, and the request object
        /// is also the body.
        /// </summary>
        public async Task<HomeWorkStaffResponse> HomeWorkStaffpost(HomeWorkStaffPostRequest request)
        {
            var json = await client.CreatePostRequest<HomeWorkStaffResponse>("FacultyHW" + "/" + "PostHomeWork" + "?UserId=" + request.UserId +
                             "&SubjectId=" + request.SubjectId + "&Msg=" + WebUtility.UrlEncode(request.Msg) + "&Key=" + request.Key + "&LanguageCode=" + Session.Instance.Language, request);
            return json;
          
        }


        /// <summary>
        /// Read side of the FacultyHW resource that HomeWorkStaffpost writes to, using the path
        /// form "FacultyHW/{UserId}".
        /// </summary>
        public async Task<HomeWorkStaffResponse> HomeWorkStaffGet(HomeWorkStaffGetRequest request)
        {
            var json = await client.CreateGetResponse<HomeWorkStaffResponse>("FacultyHW" + "/" + request.UserId + "?LanguageCode="+Session.Instance.Language);
            return json;
            
        }

        /// <summary>
        /// Path form "FacultyAttendance/{UserId}". The query forms on the same endpoint follow in
        /// the next methods.
        /// </summary>
        public async Task<StaffAttendanceResponse> GetStaffAttedance(StaffAttedanceRequest request)
        {
            var json = await client.CreateGetResponse<StaffAttendanceResponse>("FacultyAttendance" + "/" + request.UserId + "?LanguageCode=" + Session.Instance.Language);
            return json;
            
        }

        /// <summary>
        /// Query form on FacultyAttendance. The "?UserId" and "=" pieces join into "?UserId=", and
        /// Type is the session role, not a request field.
        /// </summary>
        public async Task<AttendanceTypeResponse> GetFacultyAttendanceAllDataList(FacultyAttendanceRequest request)
        {
            var json = await client.CreateGetResponse<AttendanceTypeResponse>("FacultyAttendance"+"?UserId"+"="+request.UserId+"&Type="+Session.Instance.Role+"&LanguageCode="+Session.Instance.Language);
            return json;
           
        }

        /// <summary>
        /// SlotID is sent as Slot. The JSONString text is placed into the query as given, and the
        /// request object is also passed as the body.
        /// </summary>
        public async Task<BaseResponse> PostAttendance(PostAttendanceRequest request)
        {
            var json = await client.CreatePostRequest<BaseResponse>("Attendance" + "/" + "PostAttendance" + "?UserId=" + request.UserId + "&Slot=" + request.SlotID
                                    + "&Key=" + request.Key + "&JSONString=" + request.JSONString + "&LanguageCode=" + Session.Instance.Language, request);
            return json;
           
        }

        /// <summary>
        /// A third form of the FacultyAttendance query, selected by ClassID and SlotID and
        /// deserialized as StudentResponse.
        /// </summary>
        public async Task<StudentResponse> GetStudentDetails(StudentDetailsRequest request)
        {
            var json = await client.CreateGetResponse<StudentResponse>("FacultyAttendance"+"?ClassID="+request.ClassID+"&UserId="+request.UserId+"&SlotID="+request.SlotID+"&LanguageCode="+Session.Instance.Language);
            return json;
            
        }

        /// <summary>
        /// Same acknowledgement pattern as the circular, but on ENotices/AckEnotice with its own
        /// fixed Key. The response type is still ECircularNoticeDetailResponse.
        /// </summary>
        public async Task<ECircularNoticeDetailResponse> AcknowledgeLatestNewsDetailsByUser(ECircularNoticeDetailRequest request)
        {
            var json = await client.CreatePostRequest<ECircularNoticeDetailResponse>("ENotices"+ "/" +"AckEnotice" 
                                + "?UserId=" + request.UserId + "&ID=" + request.ENoticeId + "&Key=" + "ACK_NOTICE_KEY" + "&LanguageCode=" + Session.Instance.Language, request);
            
            return json;
           
        }

        /// <summary>
        /// The institute id comes from the argument, while the user id comes from the session.
        /// </summary>
        public async Task<EventResponse> GetEventList(long instituteId)
        {
            var json = await client.CreateGetResponse<EventResponse>("Events?ID="+instituteId+"&UserID="+Session.Instance.UserId+"&LanguageCode="+Session.Instance.Language);
            return json;
            
        }

        /// <summary>
        /// Sends the request's UserId as ID, with Attendance=True, to the Report endpoint.
        /// </summary>
        public async Task<AttendanceManagementResponse> GetAttendanceByUserManagement(AttedanceRequest request)
        {
            var json = await client.CreateGetResponse<AttendanceManagementResponse>("Report?ID=" + request.UserId + "&Attendance=True" + "&LanguageCode=" + Session.Instance.Language);
            return json;
        }

        /// <summary>
        /// Shares its URL with GetAttendanceByUser; only the deserialized type differs.
        /// </summary>
        public async Task<TodayStudentAttendanceDetailResponse> GetTodayStudentAttendanceReport(AttedanceRequest request)
        {
            var json = await client.CreateGetResponse<TodayStudentAttendanceDetailResponse>("Attendance/" + request.UserId + "?LanguageCode=" + Session.Instance.Language);
            return json;
        }

        /// <summary>
        /// Reads both the institute and the user from the session, sending them as id and UserID.
        /// </summary>
        public async Task<TodayStudentAttendanceDetailResponse> GetClassWiseTodayAttendanceReport()
        {
            var json = await client.CreateGetResponse<TodayStudentAttendanceDetailResponse>("Attendance" + "?id=" + Session.Instance.SelectedInstitute.InstanceId + "&UserID=" + Session.Instance.UserId
                               + "&LanguageCode=" + Session.Instance.Language);
            return json;
        }

       
        /// <summary>
        /// Same endpoint and response type as GetClassWiseTodayAttendanceReport, but with
        /// Type=Report and no institute id.
        /// </summary>
        public async Task<TodayStudentAttendanceDetailResponse> GetClassWiseSummaryAttendanceReport()
        {
            var json = await client.CreateGetResponse<TodayStudentAttendanceDetailResponse>("Attendance" + "?UserID=" + Session.Instance.UserId
                              + "&Type=Report" + "&LanguageCode=" + Session.Instance.Language);
            return json;
        }

        /// <summary>
        /// The session user id is sent as ID with Data=True. GetPostNoticeList uses the same
        /// endpoint with List=True.
        /// </summary>
        public async Task<NoticeManagementResponses> GetFullNoticeList()
        {

            var json = await client.CreateGetResponse<NoticeManagementResponses>("ENotices?ID="+Session.Instance.UserId+"&Data=True"+"&LanguageCode=" + Session.Instance.Language);

            return json;
      
        }

        /// <summary>
        /// The body is an empty string, so every field travels in the query string. Sub, Desc, Doc
        /// and FileName are URL-encoded, while SDate, EDate, NoticeTypeId and ENoticeId are
        /// appended in their default string forms.
        /// </summary>
        public async Task<NoticePostResponse> PostNotice(NoticePostRequest request)
        {
            var json = await client.CreatePostRequest<NoticePostResponse>("ENotices/PostNotice?ID=" + Session.Instance.SelectedInstitute.InstanceId +"&TypeId="+request.NoticeTypeId+"&Sub="+WebUtility.UrlEncode(request.Sub) 
                            +"&Desc="+WebUtility.UrlEncode(request.Desc)+"&Doc="+WebUtility.UrlEncode(request.Doc)+"&SDate="+request.SDate+"&EDate="+request.EDate+ "&UserID="+Session.Instance.UserId + "&ENoticeId=" + request.ENoticeId + "&FileName=" + WebUtility.UrlEncode(request.FileName)
                                     +"&LanguageCode=" + Session.Instance.Language,string.Empty);

            return json;
        }

        /// <summary>
        /// The only notice post that sends the request object as the body with nothing but
        /// LanguageCode in the query. Its path is "ENotice/PostNotices", not "ENotices/…".
        /// </summary>
        public async Task<NoticePostResponse> PostNoticeWithDocument(NoticePostRequest request)
        {
            var json = await client.CreatePostRequest<NoticePostResponse>("ENotice/PostNotices?LanguageCode=" + Session.Instance.Language, request);

            return json;
        }

        /// <summary>
        /// NoticeID is read from Session.Instance.ENoticeID, not from the request, so the session
        /// must hold the target notice id before this runs. PostTypeIds, ForAll and IsSMS are
        /// appended as given, with an empty body.
        /// </summary>
        public async Task<NoticePostResponse> PostNoticeForTarget(NoticePostTargetRequest request)
        {
            var json = await client.CreatePostRequest<NoticePostResponse>("ENotices/PostNoticeTarget?ID=" + Session.Instance.SelectedInstitute.InstanceId + "&NoticeID=" + Session.Instance.ENoticeID + "&PostType=" + request.PostType
                            + "&PostTypeIds=" + request.PostTypeIds + "&ForAll=" + request.ForAll + "&SMS=" + request.IsSMS + "&UserID=" + Session.Instance.UserId + "&LanguageCode=" + Session.Instance.Language, string.Empty);

            return json;

        }

        /// <summary>
        /// The List=True form of the ENotices query keyed by the session user id.
        /// </summary>
        public async Task<NoticePostResponse> GetPostNoticeList()
        {
            var json = await client.CreateGetResponse<NoticePostResponse>("ENotices?ID="+Session.Instance.UserId+"&List=True"+"&LanguageCode=" + Session.Instance.Language);

            return json;
         
        }

        /// <summary>
        /// Path form "Report/{UserId}" for the session user.
        /// </summary>
        public async Task<ResultFullResponse> GetResultReportFull()
        {
            var json = await client.CreateGetResponse<ResultFullResponse>("Report/"+Session.Instance.UserId +"?LanguageCode=" +Session.Instance.Language);

            return json;
            
        }

        /// <summary>
        /// userId is a plain argument rather than a session value, so a caller can ask for results
        /// of a user other than the logged-in one.
        /// </summary>
        public async Task<StudentExamResultResponse> GetStudentExamResults(string userId)
        {
            var json = await client.CreateGetResponse<StudentExamResultResponse>("Exams?UserId="+ userId +"&Results="+"True"   + "&LanguageCode=" + Session.Instance.Language);
            return json;
          
        }

       

        /// <summary>
        /// The "/" in a custom .NET date format is the culture's date separator, and the invariant
        /// culture is used here. Example: 5 March 2024 always gives "03/05/2024".
        /// </summary>
        public async Task<DailyWorkSchedualResponce> GetDailyWorkSchedual(DateTime ObjDate )
        {
            string Format = ObjDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            // The institute id and user id come from the session. The formatted date goes in as
            // WorkDate.
            var json = await client.CreateGetResponse<DailyWorkSchedualResponce>("WorkDetails?InstanceID=" + Session.Instance.SelectedInstitute.InstanceId + "&UserID=" + Session.Instance.UserId + "&WorkDate="+Format
                                   +"&LanguageCode=" + Session.Instance.Language);

            return json;
        }


        /// <summary>
        /// This format call passes no culture, so the current culture's calendar applies, unlike
        /// the invariant MM/dd/yyyy calls. With a Gregorian culture, 5 March 2024 gives
        /// "2024-03-05".
        /// </summary>
        public async Task<ManageDailyActivityResponse> GetDailyManageDetailActivityResponse(DateTime ObjDate)
        {
            string Format = ObjDate.ToString("yyyy-MM-dd");
            var json = await client.CreateGetResponse<ManageDailyActivityResponse>("WorkSchedule?id="+Session.Instance.SelectedInstitute.InstanceId  +"&WorkDate="+ Format
                                   + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }

        /// <summary>
        /// Id, UserId, ClassID, SectionId, SubjectId, ActivityID, WorkDate and Key all come from
        /// the request and are appended in their default string forms.
        /// </summary>
        public async Task<PostforallstudentResponse> PostActivityForAllStudentResponse(PostforallstudentRequest request)
        {
            // Every field travels in the query string with an empty body; free-text Details is
            // URL-encoded.
            var json = await client.CreatePostRequest<PostforallstudentResponse>("WorkSchedule/InsertDailyWorkSchedule?id="+request.Id+"&UserId="+ request.UserId+"&ClassID="+request.ClassID
                               +"&SectionId="+request.SectionId+"&SubjectId="+request.SubjectId+"&ActivityID="+request.ActivityID+"&WorkDate="+request.WorkDate+"&Details="+WebUtility.UrlEncode(request.Details)+"&Key="+request.Key+"&LanguageCode=" + Session.Instance.Language,string.Empty);
            return json;
        }


        /// <summary>
        /// Despite its name, this is a GET on WorkSchedule. It sends the same class, section,
        /// subject, activity and date filters as the post methods, without a user id or key.
        /// </summary>
        public async Task<PostForEachStudentResponse> PostActivityForEachStudentResponse(PostForEachStudentRequest request)
        {

            var json = await client.CreateGetResponse<PostForEachStudentResponse>("WorkSchedule?id="+request.id+"&ClassID="+request.ClassID+"&SectionId="+request.SectionId
                                 +"&SubjectId="+request.SubjectId+"&ActivityID="+request.ActivityID+"&WorkDate="+request.WorkDate+"&LanguageCode=" + Session.Instance.Language);

            return json;
        }


        /// <summary>
        /// Carries the fields of the for-all post without UserId, and adds StudentID and CreatedBy
        /// so the entry is tied to one student.
        /// </summary>
        public async Task<PostActivityForIndividualStudentResponse> PostActivityForIndividualStudentResponse(PostActivityForIndividualStudentRequest request)
        {
           

            // Details and Comments are free text placed URL-encoded in the query string. The body is
            // empty.
            var json = await client.CreatePostRequest<PostActivityForIndividualStudentResponse>("WorkSchedule/InsertDailyWorkStudentSchedule?id="+request.id+"&ClassID="+request.ClassID
                          +"&SectionId="+request.SectionId+"&SubjectId="+request.SubjectId+"&ActivityID="+request.ActivityID+"&WorkDate="+request.WorkDate
                          +"&StudentID="+request.StudentID+"&Details="+WebUtility.UrlEncode(request.Details)+"&Key="+request.Key+"&CreatedBy="+request.CreatedBy+"&Comments="+WebUtility.UrlEncode(request.Comments)+"&LanguageCode=" + Session.Instance.Language,string.Empty);
           

            return json;
        }

        /// <summary>
        /// The drop-down values and the fee calendar share the UserFee endpoint. This form sends
        /// only the institute and user, and GetFeedCalender adds the type and term.
        /// </summary>
        public async Task<FeeDropDwonResponce> GetFeeFeecalendarDropDownValue()
        {
            var json = await client.CreateGetResponse<FeeDropDwonResponce>("UserFee"
                                                       + "?id=" + Session.Instance.SelectedInstitute.InstanceId + "&UserId=" + Session.Instance.UserId+ "&LanguageCode=" + Session.Instance.Language);




            return json;
        }

        /// <summary>
        /// Adds the request's TypeId and TermId to the UserFee query. The institute and user still
        /// come from the session.
        /// </summary>
        public async Task<FeedCalenderResponse> GetFeedCalender(FeeCalenderRequest objfeecalenderRequest)
        {
            var json = await client.CreateGetResponse<FeedCalenderResponse>("UserFee"
                                           + "?id=" + Session.Instance.SelectedInstitute.InstanceId + "&UserId=" + Session.Instance.UserId
                                           + "&TypeId=" + objfeecalenderRequest.TypeId + "&TermId=" + objfeecalenderRequest.TermId+ "&LanguageCode=" + Session.Instance.Language);
            return json;
        }


        /// <summary>
        /// On FeeSummary the user id is sent as UID, not UserId.
        /// </summary>
        public async Task<AcademicYearResponce> GetAcademicYear()
        {
            var json =
                         await client.CreateGetResponse<AcademicYearResponce>(
                             "FeeSummary?id=" + Session.Instance.SelectedInstitute.InstanceId + "&UID=" 
                             + Session.Instance.UserId + "&LanguageCode=" + Session.Instance.Language);

            return json;

        }




        /// <summary>
        /// The institute id is sent as intId, and type is fixed at 3. For example, AcaId 7 yields
        /// "…&amp;AcaId=7&amp;type=3&amp;…".
        /// </summary>
        public async Task<FeeManagementClassSectionResponse> GetFeeClassSection(int AcaId)
        {
            var json =
                         await client.CreateGetResponse<FeeManagementClassSectionResponse>(
                             "FeeSummary?intId=" 
                             + Session.Instance.SelectedInstitute.InstanceId + "&AcaId=" + AcaId + "&type=" + 3 + "&LanguageCode=" + Session.Instance.Language);

            return json;

        }


        /// <summary>
        /// All five filters come from the arguments, while Type=1 and tc=2 are fixed.
        /// </summary>
        public async Task<FeeManagementClassFeeResponse> GetClassList(int classId, int secId,int AcaId,int termId,int typeId)
        {
            var json =
                         await client.CreateGetResponse<FeeManagementClassFeeResponse>(
                             "FeeSummary?intId=" 
                             + Session.Instance.SelectedInstitute.InstanceId + "&ClassId=" + classId + "&SecId=" + secId +
                             "&Type=1&AcaId=" + AcaId + "&TermId=" + termId + "&TypeId="+typeId+"&tc=2" + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }

        /// <summary>
        /// Only ClassId and AcaId are arguments. SectionId, termId and typeId come from the static
        /// IDForFeeManagement, so those must be set first. This call goes to StudentFee, not
        /// FeeSummary, with Type=2.
        /// </summary>
        public async Task<FeeManagementSectionFeeResponse> GetSectionList(int ClassId, int AcaId)
        {
            var json =
                         await client.CreateGetResponse<FeeManagementSectionFeeResponse>(
                             "StudentFee?intId=" 
                             + Session.Instance.SelectedInstitute.InstanceId + "&ClassId=" + ClassId + "&SecId=" + IDForFeeManagement.SectionId +
                             "&Type=2&AcaId=" + AcaId + "&TermId=" + IDForFeeManagement.termId + "&TypeId="+IDForFeeManagement.typeId+"&tc=2" 
                             + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }

        /// <summary>
        /// ClassId, termId and typeId come from IDForFeeManagement, while the section and academic
        /// year come from the arguments. Parameter names on this FeeSummary call are lower-case
        /// (acaId, uId, classId, secId).
        /// </summary>
        public async Task<FeeManagementStudentResponce> GetStudentList(int SectionId, int AcaId)
        {
            var json =
                         await client.CreateGetResponse<FeeManagementStudentResponce>(
                             "FeeSummary?intId=" 
                             + Session.Instance.SelectedInstitute.InstanceId + "&acaId=" + AcaId + "&Type=1" + "&uId=" + Session.Instance.UserId + "&tc=2" + "&classId=" + IDForFeeManagement.ClassId
                             + "&secId=" + SectionId + "&TermId=" + IDForFeeManagement.termId + "&TypeId="+IDForFeeManagement.typeId
                             + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }

        /// <summary>
        /// StudentId is sent as uId, and the term and type again come from IDForFeeManagement.
        /// </summary>
        public async Task<FeeManagementStudentDetailResponce> GetStudentFeeDetail(int StudentId, int AcaId)
        {
            var json =
                         await client.CreateGetResponse<FeeManagementStudentDetailResponce>(
                             "StudentFeeSummary?Id=" + Session.Instance.SelectedInstitute.InstanceId + "&acaId=" + AcaId + "&uId=" + StudentId
                             + "&TermId=" + IDForFeeManagement.termId + "&TypeId="+IDForFeeManagement.typeId + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }

        /// <summary>
        /// A TimeTable query with type fixed at 5, deserialized into
        /// FeeManagementStudentDetailResponce.
        /// </summary>
        public async Task<FeeManagementStudentDetailResponce> GetClassSection(int AcaId)
        {
            var json =
                         await client.CreateGetResponse<FeeManagementStudentDetailResponce>("TimeTable?Id="
                             + Session.Instance.SelectedInstitute.InstanceId + "&AcaId=" + AcaId + "&type=" + 5   + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }

        /// <summary>
        /// Same URL as GetMentorlist, deserialized as FeeManagementStudentDetailResponce instead of
        /// MentorModel.
        /// </summary>
        public async Task<FeeManagementStudentDetailResponce> GetMentorTimeTable()
        {
            var json =
                         await client.CreateGetResponse<FeeManagementStudentDetailResponce>("TimeTable?Id="
                             + Session.Instance.SelectedInstitute.InstanceId + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }


        /// <summary>
        /// Builds the same URL as GetTimetableStudentList and returns the same response type.
        /// </summary>
        public async Task<TimeTableManagementResponse> GetTimetableforStudent(int ClassId, int SectionId)
        {
            var json = await client.CreateGetResponse<TimeTableManagementResponse>("StudentTimeTable?Id="
                    + Session.Instance.SelectedInstitute.InstanceId + "&ClassId=" + ClassId + "&SecId=" + SectionId + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }

        /// <summary>
        /// The session user's entry on StudentTimeTable, deserialized into
        /// FeeManagementStudentDetailResponce.
        /// </summary>
        public async Task<FeeManagementStudentDetailResponce> StudentTimeTable()
        {
            var json =
                         await client.CreateGetResponse<FeeManagementStudentDetailResponce>("StudentTimeTable?Id=" + Session.Instance.SelectedInstitute.InstanceId + 
                         "&UserId=" +Session.Instance.UserId+ "&LanguageCode=" + Session.Instance.Language);

            return json;
        }

        /// <summary>
        /// TimeTableClass endpoint with type fixed at 5 and no user id.
        /// </summary>
        public async Task<TimeTableManagementClassSectionResponse> GetClassSectionforStudent()
        {
            var json =
                         await client.CreateGetResponse<TimeTableManagementClassSectionResponse>("TimeTableClass?Id="
                             + Session.Instance.SelectedInstitute.InstanceId + "&type=" + 5 + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }

        /// <summary>
        /// Same URL as GetMentorTimeTable, read as MentorModel.
        /// </summary>
        public async Task<MentorModel> GetMentorlist()
        {
            var json =
                         await client.CreateGetResponse<MentorModel>("TimeTable?Id="
                             + Session.Instance.SelectedInstitute.InstanceId + "&LanguageCode=" + Session.Instance.Language);
            return json;
        }

        /// <summary>
        /// Adds FacultyId to the TimeTable query for one staff member.
        /// </summary>
        public async Task<TimetableGetStaffListResponse> GetTimetableStaffList(int FacultyId)
        {
            var json =
                         await client.CreateGetResponse<TimetableGetStaffListResponse>("TimeTable?Id="
                             + Session.Instance.SelectedInstitute.InstanceId + "&FacultyId=" + FacultyId + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }

        /// <summary>
        /// The explicit ToString calls give the same text as the implicit conversion in
        /// GetTimetableforStudent.
        /// </summary>
        public async Task<TimeTableManagementResponse> GetTimetableStudentList(int ClassId, int SecId)
        {
            var json =
                         await client.CreateGetResponse<TimeTableManagementResponse>("StudentTimeTable?Id="
                             + Session.Instance.SelectedInstitute.InstanceId + "&ClassId="
                             + ClassId.ToString() + "&SecId=" + SecId.ToString() + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }


         /// <summary>
         /// Same URL as StudentTimeTable, deserialized as TimetableGetStaffListResponse.
         /// </summary>
         public async Task<TimetableGetStaffListResponse> GetTimetableParentList()
        {
            var json =
                         await client.CreateGetResponse<TimetableGetStaffListResponse>("StudentTimeTable?Id="
                            + Session.Instance.SelectedInstitute.InstanceId + "&UserId=" + Session.Instance.UserId + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }

        /// <summary>
        /// SubjectId comes from IDForExamPosting, which must be set before this is called.
        /// </summary>
        public async Task<ExamResponce> GetExamName()
        {
            var json =
                         await client.CreateGetResponse<ExamResponce>("PostResult?id="
                             + Session.Instance.SelectedInstitute.InstanceId + "&SubjectId=" + IDForExamPosting.SubjectId + "&UserId="
                              + Session.Instance.UserId + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }


        /// <summary>
        /// MinMark is sent as pMarks and MaxMark as mMarks. ExamDate is appended as the caller
        /// formatted it, creBy is the session user, and the body is empty.
        /// </summary>
        public async Task<BaseResponse> ResultSave(int ExamId,int SubId,int MinMark,int MaxMark,string ExamDate)
        {


            var json = await client.CreatePostRequest<BaseResponse>
                       ("PostResult/InsertMaxMarks"
                        + "?ExamId="+ExamId+"&SubId="+SubId+"&pMarks="+MinMark+"&mMarks="+MaxMark+"&Date="+ExamDate+"&creBy="+Session.Instance.UserId+"&Key=RESULT_SAVE_KEY" 
                        +"&LanguageCode="+Session.Instance.Language,string.Empty);

            return json;
        }



        /// <summary>
        /// The class, section, subject and exam ids all come from IDForExamPosting, so all four
        /// must be set first.
        /// </summary>
        public async Task<StudendMarkDetailResponce> GetStudendMarkList()
        {
            var json =
                         await client.CreateGetResponse<StudendMarkDetailResponce>("PostResult?id="
                             + Session.Instance.SelectedInstitute.InstanceId + "&ClassId=" + IDForExamPosting.ClassId + "&SectionId=" 
                             + IDForExamPosting.SectionId + "&SubjectId=" + IDForExamPosting.SubjectId + "&ExamId=" + IDForExamPosting.ExamID
                             + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }

        /// <summary>
        /// MarkJson is placed in the query as JSONString as given, and saveorpublish goes as
        /// IsPublished. The subject and exam come from IDForExamPosting, with an empty body.
        /// </summary>
        public async Task<BaseResponse> PostResultPosting(string MarkJson,int saveorpublish)
        {


            var json = await client.CreatePostRequest<BaseResponse>
                       ("PostResult/PostResults"
                        + "?UserId=" + Session.Instance.UserId + "&SubjectId=" + IDForExamPosting.SubjectId + "&ExamId=" + IDForExamPosting.ExamID + "&IsPublished=" + saveorpublish
                        + "&Key=RESULT_POST_KEY&JSONString=" + MarkJson + "&LanguageCode=" + Session.Instance.Language, string.Empty);

            return json;
        }


        /// <summary>
        /// Reads the institute and user from the session. The same id/UserId shape is repeated by
        /// the question bank, notes, report card, payment advice and FAQ calls.
        /// </summary>
        public async Task<CoolLinkResponce> GetCoolLinkData()
        {


            var json = await client.CreateGetResponse<CoolLinkResponce>
                       ("CoolLink?id="+ Session.Instance.SelectedInstitute.InstanceId  + "&UserId=" 
                       + Session.Instance.UserId + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }

        /// <summary>
        /// Sends only the session user id as id, with no institute.
        /// </summary>
        public async Task<WebPortalResponce> GetWebPortal()
        {


            var json = await client.CreateGetResponse<WebPortalResponce>
                       ("UserBaseURL?id="+Session.Instance.UserId+"&LanguageCode=" + Session.Instance.Language);

            return json;
        }


        /// <summary>
        /// Visitplace, Purposeplace, Descriptionplace and Address are URL-encoded. InsName and
        /// DeviceUDID are appended as given.
        /// </summary>
        public async Task<BaseResponse> VisitLocationDetail(string Visitplace, string Purposeplace,
                                                            string Descriptionplace,
                                                             double Lat, double Long, string Address,string DeviceUDID)
        {


            // The institute id is sent twice, as Id and InsID. Latitude and Longitude use
            // the invariant culture, so 12.5 is always sent as "12.5". Createdby is always 0.
            var json = await client.CreatePostRequest<BaseResponse>
                       ("VisitDetails/InsertVisitDetails?Id=" 
                       + Session.Instance.SelectedInstitute.InstanceId + "&UserId=" 
                       + Session.Instance.UserId + "&InsID=" + Session.Instance.SelectedInstitute.InstanceId + "&InsName=" + Session.Instance.SelectedInstitute.InstanceName
                                + "&place=" + WebUtility.UrlEncode(Visitplace) + "&Purpose=" + WebUtility.UrlEncode(Purposeplace) + "&Description=" + WebUtility.UrlEncode(Descriptionplace) + "&Latitude=" + Lat.ToString(CultureInfo.InvariantCulture)
                                + "&Longitude=" + Long.ToString(CultureInfo.InvariantCulture) + "&Location=" + WebUtility.UrlEncode(Address) + "&DeviceID="+DeviceUDID+"&Createdby=" + 0
                                + "&Key=VISIT_DETAILS_KEY"+"&LanguageCode="+Session.Instance.Language, string.Empty);

            return json;

        }





        /// <summary>
        /// Same session-only query shape as GetCoolLinkData, on the QuestionBank endpoint.
        /// </summary>
        public async Task<QuestionBankResponse> GetQuestionBankData()
        {
            var json = await client.CreateGetResponse<QuestionBankResponse>
                       ("QuestionBank?id=" + Session.Instance.SelectedInstitute.InstanceId  + "&UserId=" + Session.Instance.UserId
                       + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }

        /// <summary>
        /// Notes endpoint, with the institute and user from the session.
        /// </summary>
        public async Task<NotesResponse> GetNotesData()
        {
            var json = await client.CreateGetResponse<NotesResponse>
                       ("Notes?id="+ Session.Instance.SelectedInstitute.InstanceId  + "&UserId=" + Session.Instance.UserId+ "&LanguageCode=" + Session.Instance.Language);

            return json;
        }

        

        /// <summary>
        /// ReportCard endpoint, with the same id/UserId pair.
        /// </summary>
        public async Task<StudentRecordCardResponse> GetReportCardData()
        {
            var json = await client.CreateGetResponse<StudentRecordCardResponse>
                       ("ReportCard?id=" + Session.Instance.SelectedInstitute.InstanceId  + "&UserId=" + Session.Instance.UserId
                       + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }

         /// <summary>
         /// PaymentAdvice endpoint, with the same id/UserId pair.
         /// </summary>
         public async Task<StudentPaymentAdviceResponse> GetPaymentAdviceData()
        {
            var json = await client.CreateGetResponse<StudentPaymentAdviceResponse>
                       ("PaymentAdvice?id=" + Session.Instance.SelectedInstitute.InstanceId + "&UserId="
                       + Session.Instance.UserId + "&LanguageCode=" + Session.Instance.Language);

            return json;
        }


         /// <summary>
         /// FAQ endpoint, with the same id/UserId pair.
         /// </summary>
         public async Task<FAQResponce> GetFAQData()
         {
             var json = await client.CreateGetResponse<FAQResponce>
                        ("FAQ?id=" + Session.Instance.SelectedInstitute.InstanceId  + "&UserId="
                        + Session.Instance.UserId + "&LanguageCode=" + Session.Instance.Language);

             return json;
         }

         /// <summary>
         /// Like FeeSummary, FeePayment receives the user id as UID.
         /// </summary>
         public async Task<FeePaymentResponce> GetFeePaymentURL()
         {
             var json = await client.CreateGetResponse<FeePaymentResponce>
                        ("FeePayment?id=" + Session.Instance.SelectedInstitute.InstanceId + "&UID="
                        + Session.Instance.UserId + "&LanguageCode=" + Session.Instance.Language);

             return json;
         }


         /// <summary>
         /// MenuID is Session.Instance.MenuTypeID, so the session must hold the selected menu type
         /// before this runs.
         /// </summary>
         public async Task<commonResponce> GetCommonURL()
         {
             var json = await client.CreateGetResponse<commonResponce>
                        ("MenuBaseURL?id=" + Session.Instance.SelectedInstitute.InstanceId + "&UserID="
                          + Session.Instance.UserId + "&MenuID=" + Session.Instance.MenuTypeID
                        + "&LanguageCode=" + Session.Instance.Language);

             return json;
         }

         /// <summary>
         /// Uses upper-case ID for the institute on UserComments.
         /// </summary>
         public async Task<UserCommentResponce> GetUserCommentsURL()
         {
             var json = await client.CreateGetResponse<UserCommentResponce>
                        ("UserComments?ID=" + Session.Instance.SelectedInstitute.InstanceId + "&UserId="
                       + Session.Instance.UserId + "&LanguageCode=" + Session.Instance.Language);

             return json;
         }

         public async Task<SubjectHomeworkResponce> GetSubjectHomework(DateTime ObjDate)
         {
             // This uses the same invariant-culture "MM/dd/yyyy" formatting as
             // GetDailyWorkSchedual.
             string Format = ObjDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
             // Sends the session user id as id beside the formatted HomeWorkDate.
             var json = await client.CreateGetResponse<SubjectHomeworkResponce>
                        ("HomeWork?id=" + Session.Instance.UserId + "&HomeWorkDate=" + Format
                        + "&LanguageCode=" + Session.Instance.Language);
            
             return json;
         }

         public async Task<VirtualClassResponce> GetVirtualClass(DateTime ObjDate)
         {
             // Uses the current culture, like GetDailyManageDetailActivityResponse.
             string Format = ObjDate.ToString("yyyy-MM-dd");
             // "%20" is the percent-encoded space, so 5 March 2024 becomes
             // "ToDate=2024-03-05%2000:00:00", which decodes to "2024-03-05 00:00:00".
             var json = await client.CreateGetResponse<VirtualClassResponce>("VirtualClass?id=" + Session.Instance.UserId + "&ToDate="
                                 + Format + "%2000:00:00&LanguageCode="+Session.Instance.Language);
                       
             return json;
         }

         /// <summary>
         /// VTypeID and SubjectId are fixed at 0, so only the institute and user narrow the query.
         /// </summary>
         public async Task<WebinarPageResponce> GetWebinarpageUrl()
         {
             var json = await client.CreateGetResponse<WebinarPageResponce>("Webinar?InsID="
                        + Session.Instance.SelectedInstitute.InstanceId+"&VTypeID=0"+"&UserId="+Session.Instance.UserId+"&SubjectId=0"+"&LanguageCode="+Session.Instance.Language);

             return json;
         }

         /// <summary>
         /// The videoid argument is sent as ID with a fixed Key literal and an empty body.
         /// </summary>
         public async Task<WebinarPageResponce> PostWebinarVideo(string videoid)
         {
             var json = await client.CreatePostRequest<WebinarPageResponce>("Webinar/AckWebinar?InsID=" + Session.Instance.SelectedInstitute.InstanceId + "&UserId="
                                  +Session.Instance.UserId+ "&ID="+videoid +"&Key="+ "ACK_WEBINAR_KEY"
                                  + "&LanguageCode=" + Session.Instance.Language,string.Empty);
             return json;
         }

         /// <summary>
         /// Posts an empty body to url exactly as given. No LanguageCode or session value is added,
         /// so the caller builds the whole URL.
         /// </summary>
         public async Task<NoticePostResponse> GetLanguage(string url)
         {
             var json = await client.CreatePostRequest<NoticePostResponse>(url, string.Empty);

             return json;
         }

         /// <summary>
         /// Unlike most calls here, no LanguageCode is appended. classId and detailsId are strings
         /// inserted as given.
         /// </summary>
         public async Task<BaseResponse> VirtualClassJoin(string classId,string detailsId)
         {
            
             string apiUrl = "VirtualClass/PostVirtualClassAttendance?VirtualClassId=" + classId
                             + "&UserId=" + Session.Instance.UserId.ToString() +
                             "&TimetabledetailsId=" + detailsId + "&Key=VIRTUAL_CLASS_KEY";
             var json = await client.CreatePostRequest<BaseResponse>(apiUrl, string.Empty);
             return json;
         }
    }
}
