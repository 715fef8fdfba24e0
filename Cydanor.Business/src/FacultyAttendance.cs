/*
 * Groups the models used for faculty attendance. FacultyAttendanceRequest posts a UserId, and
 * FacultyAttendanceResponse returns FacultyAttendance entries that hold sections, slots,
 * classification, a holiday flag and the date. Alongside these sit lookup types: AttendanceTypes,
 * Subject and Slot, each returned under "Data" by its own BaseResponse subclass.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
	public class FacultyAttendance
	{
		[JsonProperty("Section")]
		public List<Section> Section { get; set;}
		[JsonProperty("Slot")]
		public List<Slot> Slot { get; set;}
		[JsonProperty("UserId")]
		public int UserId { get; set;}
		[JsonProperty("InstanceId")]
		public int InstanceId { get; set;}
		[JsonProperty("InstanceClassificationId")]
		public int InstanceClassificationId { get; set;}
		/// <summary>
		/// The key is spelled "ClassficationName", as in StaffAttendanceDetails; a payload using
		/// any other spelling leaves this property null.
		/// </summary>
		[JsonProperty("ClassficationName")]
		public string ClassficationName { get; set;}
		/// <summary>
		/// IsHoliday is an int flag and Date a raw string; neither is parsed here.
		/// </summary>
		[JsonProperty("IsHoliday")]
		public int IsHoliday { get; set;}
		[JsonProperty("Date")]
		public string Date { get; set;}
	}
	
	public class FacultyAttendanceRequest
	{
		[JsonProperty("UserId")]
		public long UserId { get; set;}
	}
	
	public class FacultyAttendanceResponse:BaseResponse
	{
		[JsonProperty("Data")]
		public IEnumerable<FacultyAttendance> Data { get; set;}
	}
	
	public class AttendanceTypes{
		public int AttendanceTypeId { get; set; }
		public string AttendanceType { get; set; }
		public string Description { get; set; }
		/// <summary>
		/// Ispresent is an int. StudentDetails.AttendanceTypeList reuses this class, so the same
		/// shape reaches each student row.
		/// </summary>
		public int Ispresent { get; set; }
	}
	
	public class AttendanceTypeResponse:BaseResponse
	{
		
		/// <summary>
		/// Has no JsonProperty, so it binds to "Data" by name, and as a List rather than an
		/// IEnumerable.
		/// </summary>
		public List<AttendanceTypes> Data { get; set;}
		
	}
	
	public class Subject
	{
		[JsonProperty("SubjectID")]
		public int SubjectID { get; set;}
		[JsonProperty("SubjectName")]
		public string SubjectName { get; set;}
	}
	
	public class SubjectRequest
	{
		[JsonProperty("UserId")]
		public long UserId { get; set;}
	}
	
	public class SubjectResponse:BaseResponse
	{
		[JsonProperty("Data")]
		public IEnumerable<Subject> Data { get; set;}
	}
	
	public class Slot
	{
		[JsonProperty("SlotID")]
		public int SlotID { get; set;}
		[JsonProperty("SlotName")]
		public string SlotName { get; set;}
	}
	
	public class SlotResponse:BaseResponse
	{
		[JsonProperty("Data")]
		public IEnumerable<Slot> Data { get; set;}
	}
	
}
