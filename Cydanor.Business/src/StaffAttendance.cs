/*
 * Models a staff member's attendance setup. StaffAttedanceRequest posts a UserId, and
 * StaffAttendanceResponse returns StaffAttendanceDetails entries. Each entry lists sections with
 * their subjects, the slots, the classification, a holiday flag and the date. In this file,
 * StaffSecttionAttendanceRequest serves only as the element type of
 * StaffAttendanceDetails.Section.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Cydanor.Business.ServiceCenter.Response;


namespace Cydanor.Business
{
	public class StaffSecttionAttendanceRequest
	{
		[JsonProperty("Subject")]
		public List<SubjectStaff> Subject { get; set;}
		[JsonProperty("InstanceSubClassificationId")]
		public long InstanceSubClassificationId { get; set;}
		[JsonProperty("SubClassficationName")]
		public string SubClassficationName { get; set;}
	}
	
	/// <summary>
	/// StaffSlot maps the same two keys as Slot, so both deserialize from the same JSON.
	/// </summary>
	public class StaffSlot
	{
		[JsonProperty("SlotID")]
		public int SlotID { get; set;}
		[JsonProperty("SlotName")]
		public string SlotName { get; set;}
	}
	
	
	public class StaffAttendanceDetails
	{
		[JsonProperty("Section")]
		public List<StaffSecttionAttendanceRequest> Section{ get; set;}
		[JsonProperty("Slot")]
		public List<StaffSlot> Slot{ get; set;}
		[JsonProperty("UserId")]
		public long UserId { get; set;}
		[JsonProperty("InstanceId")]
		public long InstanceId { get; set;}
		[JsonProperty("InstanceClassificationId")]
		public long InstanceClassificationId { get; set;}
		[JsonProperty("ClassficationName")]
		public string ClassficationName { get; set;}
		[JsonProperty("IsHoliday")]
		public int IsHoliday { get; set;}
		[JsonProperty("Date")]
		public string Date { get; set;}
		/// <summary>
		/// AttendanceType has no JsonProperty and binds by name. It is a list of strings, unlike
		/// the AttendanceTypes objects from AttendanceTypeResponse.
		/// </summary>
		public List<string> AttendanceType { get; set;}
	}
	public class StaffAttendanceResponse:BaseResponse
	{
		[JsonProperty("Data")]
		public IEnumerable<StaffAttendanceDetails> Data { get; set;}
	}
	
	public class StaffAttedanceRequest
	{
		[JsonProperty("UserId")]
		public long UserId { get; set;}
	}
	
}
