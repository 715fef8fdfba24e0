/*
 * A staff timetable reply: for each day, its id, name and periods, where each period gives time,
 * subject code, class and mentor.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class PeriodDetails
    {
        public string PeriodName { get; set; }
        public string Time { get; set; }
        public string SubjectCode { get; set; }
        public string ClassificationName { get; set; }
        public string MentorName{ get; set; }
    }

    public class TimetableGetStaffData
    {
        public List<PeriodDetails> Periods { get; set; }
        public string Day { get; set; }
        /// <summary>
        /// dayid is an int here, while TimeTableManagement and Period hold it as a long.
        /// </summary>
        public int dayid { get; set; }
    }

    public class TimetableGetStaffListResponse : BaseResponse
    {
        public List<TimetableGetStaffData> Data { get; set; }
    }

}
