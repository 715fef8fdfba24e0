/*
 * Plain classes for nested attendance JSON: AttendanceData holds AttendanceSection entries, and
 * each section lists its Student entries. None of them carry JsonProperty, so Newtonsoft binds
 * every key by property name.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms.Internals; 
using Newtonsoft.Json;

namespace Cydanor.Business
{
	public class Student
	{
		public int UserId { get; set; }
		public string Name { get; set; }
	}
	
		public class AttendanceSection
	{
		/// <summary>
		/// Typed as Object, so Newtonsoft fills each element with a JToken rather than a typed
		/// class.
		/// </summary>
		public List<Object> Exams { get; set; }
		public List<Student> Student { get; set; }
		public int InstanceSubClassificationId { get; set; }
		public string SubClassficationName { get; set; }
	}
	
		public class AttendanceData
	{
		public List<AttendanceSection> Section { get; set; }
		public int InstanceId { get; set; }
		public int InstanceClassificationId { get; set; }
		public string ClassificationName { get; set; }
	}
}
