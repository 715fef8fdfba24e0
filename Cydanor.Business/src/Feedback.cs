/*
 * Models feedback threads. FeedBackRequest carries only a UserId and FeedbackResponse returns
 * Feedback entries. FeedbackCategoryRequest asks by InstanceID and gets FeedbackCategory entries
 * back. FeedBackPostRequest sends a new entry with a category, subject, text and Key.
 * FeedbackReplayRequest and FeedbackPostReplayRequest read and add FeedbackReplay records, which
 * are tied to an entry through FeedbackId. Every response puts its items under "Data" on top of
 * BaseResponse.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
	
	public class FeedBackRequest
	{
		[JsonProperty("UserId")]
		public long UserId { get; set;}

	}
	
	public class FeedBackPostRequest
	{
		[JsonProperty("UserId")]
		public long UserId{ get; set;}
		[JsonProperty("CategoryId")]
		public long CategoryId{ get; set;}
		[JsonProperty("Subject")]
		public string Subject{ get; set;}
		/// <summary>
		/// FeedbackName travels under the JSON key "Feedback", the same mapping Feedback uses
		/// below.
		/// </summary>
		[JsonProperty("Feedback")]
		public string FeedbackName{ get; set;}
		[JsonProperty("Key")]
		public string Key{ get; set;}
	}
	
	public class FeedbackResponse:BaseResponse
	{
		[JsonProperty("Data")]
		public IEnumerable<Feedback> Data { get; set;}
	}
	
	public class Feedback
	{
		[JsonProperty("UserID")]
		public long UserID { get; set;}
		[JsonProperty("FeedbackId")]
		public long FeedbackId { get; set;}
		[JsonProperty("CategoryId")]
		public long CategoryId { get; set;}
		[JsonProperty("CategoryName")]
		public string CategoryName { get; set;}
		[JsonProperty("Subject")]
		public string Subject { get; set;}
		[JsonProperty("Feedback")]
		public string FeedbackName { get; set;}
		/// <summary>
		/// If the key is absent, CreatedDate stays default(DateTime).
		/// </summary>
		[JsonProperty("CreatedDate")]
		public DateTime CreatedDate { get; set;}
	}
	
	public class FeedbackReplay
	{
		[JsonProperty("FeedbackId")]
		public long FeedbackId { get; set;}
		[JsonProperty("ReplyID")]
		public long ReplyID { get; set;}
		[JsonProperty("OwnReply")]
		public string OwnReply { get; set;}
		[JsonProperty("OthersReply")]
		public string OthersReply { get; set;}
		[JsonProperty("Date")]
		public DateTime Date { get; set;}
		/// <summary>
		/// SenderName has no JsonProperty and binds by name.
		/// </summary>
		public string SenderName { get; set; }
	}
	
	public class FeedbackPostReplayRequest
	{
		[JsonProperty("UserId")]
		public long UserId { get; set;}
		[JsonProperty("FeedbackId")]
		public long FeedbackId { get; set;}
		/// <summary>
		/// The reply text goes under "Message", and Key is sent alongside it, as in
		/// FeedBackPostRequest.
		/// </summary>
		[JsonProperty("Message")]
		public string Message { get; set;}
		[JsonProperty("Key")]
		public string Key { get; set;}
	}
	
	public class FeedbackReplayRequest
	{
		/// <summary>
		/// Sends a single "Id" key, not the "FeedbackId" that FeedbackPostReplayRequest uses.
		/// </summary>
		[JsonProperty("Id")]
		public long Id { get; set;}

	}
	
	public class FeedbackReplayResponse:BaseResponse
	{
		[JsonProperty("Data")]
		public IEnumerable<FeedbackReplay> Data { get; set;}
	}
	
	public class FeedbackCategoryResponse:BaseResponse
	{
		[JsonProperty("Data")]
		public IEnumerable<FeedbackCategory> Data { get; set;}
	}
	
	public class FeedbackCategoryRequest
	{
		[JsonProperty("InstanceID")]
		public long InstanceID { get; set;}
	}
	
	public class FeedbackCategory
	{
		[JsonProperty("InstanceId")]
		public long InstanceId { get; set;}
		[JsonProperty("CategoryId")]
		public long CategoryId { get; set;}
		/// <summary>
		/// CategoryId here uses the same key as Feedback.CategoryId and
		/// FeedBackPostRequest.CategoryId.
		/// </summary>
		[JsonProperty("CategoryName")]
		public string CategoryName { get; set;}
	}
}
