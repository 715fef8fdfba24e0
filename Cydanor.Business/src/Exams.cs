/*
 * Lists exams for a user: ExamsRequest posts a UserId, and ExamsResponse returns Exams entries
 * under "Data". Each entry ties an ExamID and ExamName to an instance and a user.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
	public class Exams
	{
		[JsonProperty("InstanceId")]
		public long InstanceId { get; set;}
		[JsonProperty("UserId")]
		public long UserId { get; set;}
		[JsonProperty("ExamID")]
		public long ExamID { get; set;}
		[JsonProperty("ExamName")]
		public string ExamName { get; set;}
		/// <summary>
		/// DisplayOrder is a long here, unlike the int used by the media and result classes.
		/// </summary>
		[JsonProperty("DisplayOrder")]
		public long DisplayOrder { get; set;}
	}
	
	public class ExamsRequest
	{
		[JsonProperty("UserId")]
		public long UserId { get; set;}
	}
	
	public class ExamsResponse:BaseResponse
	{
		[JsonProperty("Data")]
		public IEnumerable<Exams> Data { get; set;}
	}
}
