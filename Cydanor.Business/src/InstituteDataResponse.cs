/*
 * Describes an institute's structure in one payload. Each Datum names an instance and lists its
 * roles and departments; each department lists sections, and each section lists subjects.
 * InstituteDataResponse does not derive from BaseResponse and declares Status, Message and
 * NotificationType itself. No JsonProperty attributes are used, so every key binds by property
 * name.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms.Internals; 
using Newtonsoft.Json;


namespace Cydanor.Business
{
	public class Role
	{
		public int Type { get; set; }
		public string RoleName { get; set; }
	}

	public class SectionAll
	{
		/// <summary>
		/// Subject elements are untyped, so Newtonsoft yields JToken values that the caller must
		/// inspect.
		/// </summary>
		public List<Object> Subject { get; set; }
		public int InstanceSubClassificationId { get; set; }
		public string SubClassficationName { get; set; }
	}

	public class DepartmentInstitute
	{
		public List<SectionAll> Section { get; set; }
		public int InstanceClassificationId { get; set; }
		public string ClassificationName { get; set; }
	}

	public class Datum
	{
		public List<Role> Role { get; set; }
		public List<DepartmentInstitute> Department { get; set; }
		public int InstanceId { get; set; }
		public string InstanceName { get; set; }
		public string ClassificationName { get; set; }
		public string SubClassificationName { get; set; }
	}

	public class InstituteDataResponse
	{
		public int Status { get; set; }
		public string Message { get; set; }
		public List<Datum> Data { get; set; }
		public string NotificationType { get; set; }
	}
}
