/*
 * Reply shape for management's view of daily activities. Each entry has the same fields as
 * DailyWorkSchedual, and its WorkDate must parse from the JSON as a DateTime.
 */
using System;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;
namespace Cydanor.Business
{
    public class DailyManageDetailActivityResponse : BaseResponse
    {
        public List<DailyManageDetailActivity> Data { get; set; }
    }
    public class DailyManageDetailActivity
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
