/*
 * Body for posting one student's activity record, naming student, class, section, subject,
 * activity, work date, details and comments, plus a reply type that adds nothing to BaseResponse.
 */
namespace Cydanor.Business.ServiceCenter.Response
{
    public class PostActivityForIndividualStudentRequest
    {
        public long id { get; set; }
        public int StudentID { get; set; }
        public long CreatedBy { get; set; }
        public int ClassID { get; set; }
        public int SectionId { get; set; }
        public int SubjectId { get; set; }
        public int ActivityID { get; set; }
        /// <summary>
        /// WorkDate is a string, so its date format is whatever the caller writes.
        /// </summary>
        public string WorkDate { get; set; }
        public string Details { get; set; }
        public string Comments { get; set; }
        public string Key { get; set; }
    }

    public class PostActivityForIndividualStudentResponse : BaseResponse
    {
    }
}
