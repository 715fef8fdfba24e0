/*
 * Models the video listing: VideoRequest posts InstanceId and UserId, and VideoResponse returns
 * Video entries under "Data". Video has the same mapped fields as AlbumDetails apart from
 * ShareFlag, so image, YouTube and video values are read the same way in both.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
	public class VideoResponse:BaseResponse
	{
		[JsonProperty("Data")]
		public IEnumerable<Video> Data { get; set;}
	}
	
	public class VideoRequest
	{
		[JsonProperty("InstanceId")]
		public long InstanceId { get; set;}
		[JsonProperty("UserId")]
		public long UserId { get; set;}
	}
	
	public class Video
	{
		[JsonProperty("ID")]
		public long ID { get; set;}
		[JsonProperty("InstanceId")]
		public long InstanceId { get; set;}
		[JsonProperty("Name")]
		public string Name { get; set;}
		[JsonProperty("DisplayOrder")]
		public int DisplayOrder { get; set;}
		[JsonProperty("ImagePath")]
		public string ImagePath { get; set;}
		[JsonProperty("Description")]
		public string Description { get; set;}
		[JsonProperty("Type")]
		public string Type { get; set;}
		[JsonProperty("YouTubeCode")]
		public string YouTubeCode { get; set;}
		[JsonProperty("VideoPath")]
		public string VideoPath { get; set;}
		/// <summary>
		/// Subject has no JsonProperty and binds by name.
		/// </summary>
		public string Subject { get; set;}
	}
}
