/*
 * Describes exam results for a user. ExamResultRequest sends UserId and ExamId, and
 * ExamResultResponse returns ExamResults entries, each holding a list of Result rows.
 * ExamResultData has exactly the same fields as ExamResults. Only the request and the response's
 * Data carry JsonProperty; the rest bind by property name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
	public class ExamResults
	{
		public List<Result> Results { get; set;}
		public int InstanceId { get; set;}
		public int UserID { get; set;}
		public int ExamID { get; set;}
		public string ExamName { get; set;}
		public int DisplayOrder { get; set;}
		public string Comments { get; set;}
		/// <summary>
		/// ShowGrade, AckFlag and showflag are plain ints. showflag still matches a "ShowFlag" key
		/// on read because matching is case-insensitive, but it is written back as "showflag".
		/// </summary>
		public int ShowGrade { get; set;}
		public int AckFlag { get; set;}
		public int showflag { get; set;}

	}
	
	public class ExamResultResponse:BaseResponse
	{
		[JsonProperty("Data")]
		public IEnumerable<ExamResults> Data { get; set;}

	}
	
	public class ExamResultRequest
	{
		[JsonProperty("UserId")]
		public long UserId { get; set;}
		[JsonProperty("ExamId")]
		public long ExamId { get; set;}
	}
	
		public class Result
	{
		public int ExamID { get; set;}
		public string Subject { get; set;}
		/// <summary>
		/// Marks, Grade and Points are strings, so a value like "45.5" arrives unchanged; parse it
		/// before comparing or summing.
		/// </summary>
		public string Marks { get; set;}
		public string Grade { get; set;}
		public string Points { get; set;}

	}
	
	public class ExamResultData
	{
		public List<Result> Results { get; set;}
		public int InstanceId { get; set;}
		public int UserID { get; set;}
		public int ExamID { get; set;}
		public string ExamName { get; set;}
		public int DisplayOrder { get; set;}
		public string Comments { get; set;}
		public int ShowGrade { get; set;}
		public int AckFlag { get; set;}
		public int showflag { get; set;}

	}
}
