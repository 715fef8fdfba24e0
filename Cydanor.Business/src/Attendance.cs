/*
 * Carries a user's attendance summary: AttedanceRequest sends only a UserId, and AttedanceResponse
 * returns Attedance records under "Data". Day counts, the percentage, today's date and today's
 * status all arrive as strings, so any arithmetic or date handling needs parsing first.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
	public class Attedance
	{
		[JsonProperty("InstanceId")]
		public long InstanceId { get; set;}
		[JsonProperty("UserId")]
		public long UserId { get; set;}
		[JsonProperty("Name")]
		public string Name { get; set;}
		[JsonProperty("TotalWorkingDay")]
		public string TotalWorkingDay { get; set;}
		[JsonProperty("TotalPresentDays")]
		public string TotalPresentDays { get; set;}
		[JsonProperty("Percentage")]
		public string Percentage { get; set;}
		[JsonProperty("TodayDate")]
		public string TodayDate { get; set;}
		[JsonProperty("TodayStatus")]
		public string TodayStatus { get; set;}
		/// <summary>
		/// No JsonProperty, so the key defaults to the property name.
		/// </summary>
		public string Subject { get; set;}
	}
	
	public class AttedanceRequest
	{
		[JsonProperty("UserId")]
		public long UserId { get; set;}
	}
	
	public class AttedanceResponse:BaseResponse
	{
		[JsonProperty("Data")]
		public IEnumerable<Attedance> Data { get; set;}
	}
	
}
