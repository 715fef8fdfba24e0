/*
 * A student's timetable reply per day; Periods is a list of object, so each period arrives untyped
 * and callers must inspect it.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class TimeTableStudentDetails
    {
        public List<object> Periods { get; set; }
        public string Day { get; set; }
        public int dayid { get; set; }
    }

    public class TimeTableStudentListResponse : BaseResponse
    {
        public List<TimeTableStudentDetails> Data { get; set; }
    }
}
