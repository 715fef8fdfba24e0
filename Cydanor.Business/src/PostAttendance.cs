/*
 * Builds attendance posts: PostAttendanceClass is one student's mark, and PostAttendanceRequest
 * carries the user, Key, slot and a JSONString field. Only StudentID, AttendanceTypeId and
 * IsPresent are serialized, under the short keys "ID", "TId" and "P"; the JsonIgnore fields never
 * leave the app.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Cydanor.Business
{
	public class PostAttendanceClass
	{
		[JsonIgnore]
		public long SNO{ get; set;}
		[JsonProperty("ID")]
		public long StudentID { get; set;}
		[JsonIgnore]
		public  long AttendanceID{ get; set;}
		[JsonIgnore]
		public long SlotID { get; set;}
		[JsonProperty("TId")]
		public long AttendanceTypeId { get; set;}
		[JsonProperty("P")]
		public long IsPresent { get; set;}
		[JsonIgnore]
		public long UserID { get; set;}
	}
	
	public class PostAttendanceRequest
	{
		[JsonProperty("UserId")]
		public long UserId{ get; set;}
		[JsonProperty("Key")]
		public string Key { get; set;}
		/// <summary>
		/// SlotID is written under the key "Slot", not "SlotID".
		/// </summary>
		[JsonProperty("Slot")]
		public long SlotID { get; set;}
		[JsonProperty("JSONString")]
		public string JSONString { get; set;}
	}
}
