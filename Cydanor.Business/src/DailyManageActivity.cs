/*
 * Reply shape for daily work schedule entries, each tying an instance and user to a WorkDate with
 * subject, activity, details and comments. The JSON value for WorkDate must parse as a date.
 */
using System;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class DailyWorkSchedualResponce : BaseResponse
    {
        public List<DailyWorkSchedual> Data { get; set; }
    }
    public class DailyWorkSchedual
    {
        public int InstanceId { get; set; }
        public int UserID { get; set; }
        public DateTime WorkDate { get; set; }
        public string Subject { get; set; }
        public string Activity { get; set; }
        public string Details { get; set; }
        public string Comments { get; set; }
    }
}
