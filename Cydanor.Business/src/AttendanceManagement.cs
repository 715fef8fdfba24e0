/*
 * Data shapes for attendance replies. AttendanceManagementResponse carries a list of
 * AttendanceData. TodayStudentAttendanceDetailResponse carries one StudentInfo per student, with
 * that student's totals and today's status. Both inherit BaseResponse, and the counts and
 * percentage arrive as strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
	public class AttendanceManagementResponse : BaseResponse
	{
		public List<AttendanceData> Data { get; set; }
	}
	public class StudentInfo
	{
		public int UserId { get; set; }
		public string InstanceId { get; set; }
		public string Subject { get; set; }
		public string Name { get; set; }
		public string ClassificationName { get; set; }
		public string SubClassificationName { get; set; }
		public string TotalWorkingDay { get; set; }
		public string TotalPresentDays { get; set; }
		public string Percentage { get; set; }
		public string TodayDate { get; set; }
		public string TodayStatus { get; set; }
	}

	public class TodayStudentAttendanceDetailResponse : BaseResponse
	{

		public List<StudentInfo> Data { get; set; }
	}

}
