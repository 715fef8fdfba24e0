/*
 * Represents one student row for attendance and keeps its display flags in step with its data.
 * Setting IsPresent toggles ispickerVisible, and setting SelectedIndexAttendanceType copies the
 * index into Attendancetype and toggles IsChkvisible. Each change raises PropertyChanged through
 * ViewModelBase. The flag properties are JsonIgnore'd, while IsPresent, Attendancetype and
 * AttendanceTypeList travel in JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
	public class StudentDetails: ViewModelBase
	{
		[JsonProperty("UserId")]
		public int UserId { get; set;}
		[JsonProperty("Name")]
		public string Name { get; set;}
		[JsonProperty("AdmissionNumber")]
		public string AdmissionNumber { get; set;}
		[JsonProperty("AttendanceDate")]
		public string AttendanceDate { get; set;}
		[JsonIgnore]
		private int _IsPresent;
		[JsonProperty("IsPresent")]
		public int IsPresent {
			get { return _IsPresent; }
			set { 
				_IsPresent = value;
				// Only 1 sets ispickerVisible to false; 0 or any other value sets it to true. The
				// setter also runs during deserialization, so a row loaded with IsPresent 1 starts
				// with ispickerVisible false.
				if (_IsPresent == 1) {
					ispickerVisible = false;
				} else {
					ispickerVisible = true;
				}
				// ispickerVisible raises its own notification, so each set fires two events.
				OnPropertyChanged("IsPresent"); 


			} }
		[JsonProperty("AttendanceID")]
		public int AttendanceID { get; set;}
		[JsonProperty("Attendancetype")]
		public int Attendancetype { get; set;}
		[JsonProperty("AttendanceTypeList")]
		public IEnumerable<AttendanceTypes> AttendanceTypeList{ get; set;}
		[JsonIgnore]
		public List<string> AttendanceTypeString { get; set;}
		[JsonIgnore]
		private bool _IsChkvisible=true;
		[JsonIgnore]
		public bool IsChkvisible {
			get { return _IsChkvisible; }
			set { 
				_IsChkvisible = value;
				OnPropertyChanged("IsChkvisible");



			} }
		[JsonIgnore]
		private bool _ispickerVisible = true;
		[JsonIgnore]
		public bool ispickerVisible
		{
			get { return _ispickerVisible; }
			set
			{
				_ispickerVisible = value;
				OnPropertyChanged("ispickerVisible");

			}
		}
		
		
		/// <summary>
		/// This field has no JsonIgnore, but Newtonsoft skips private fields by default.
		/// </summary>
		private int _selectedIndexAttendanceType;
		[JsonIgnore]
		public int SelectedIndexAttendanceType {
			get { return _selectedIndexAttendanceType; }
			set { 
				_selectedIndexAttendanceType = value;
				// Attendancetype receives the raw index and raises no event; selecting index 2
				// writes Attendancetype 2.
				Attendancetype = value;
				
				// Any index above 0 sets IsChkvisible to false; 0 or a negative index sets it to
				// true.
				if (_selectedIndexAttendanceType > 0) {
					IsChkvisible = false;
				} else {
					IsChkvisible = true;
				}
				OnPropertyChanged("SelectedIndexAttendanceType");
			}
		}
		 
	}
	
	public class StudentResponse:BaseResponse
	{
		[JsonProperty("Data")]
		public IEnumerable<StudentDetails> Data { get; set;}
	}
	
	public class StudentDetailsRequest
	{
		[JsonProperty("ClassID")]
		public long ClassID { get; set;}
		[JsonProperty("UserId")]
		public long UserId { get; set;}
		[JsonProperty("SlotID")]
		public long SlotID { get; set;}
	}
}
