/*
 * Shapes the JSON exchanged for albums and their gallery items with Newtonsoft.
 * AlbumDetailsRequest carries an instance id and a user id, and GalleryRequest carries an album id
 * and a user id. Each response type adds its item records under the key "Data" on top of
 * BaseResponse. AlbumDetails and Gallery hold the same image, YouTube and video fields, with Type
 * kept as a raw string.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
	public class AlbumDetails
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
		/// Subject and ShareFlag have no JsonProperty, so Newtonsoft binds them by property name;
		/// Gallery maps ShareFlag explicitly instead.
		/// </summary>
		public string Subject { get; set;}
		public int ShareFlag { get; set;}
	}
	
	/// <summary>
	/// The request writes its key as "InstanceID" while the item records read "InstanceId"; reading
	/// is case-insensitive, but writing uses the attribute's exact spelling.
	/// </summary>
	public class AlbumDetailsRequest
	{
		[JsonProperty("InstanceID")]
		public long InstanceID { get; set;}
		[JsonProperty("UserId")]
		public long UserId { get; set;}
	}
	
	public class AlbumDetailsResponse:BaseResponse
	{
		[JsonProperty("Data")]
		public IEnumerable<AlbumDetails> Data { get; set;}
	}
	
	public class GalleryResponse:BaseResponse
	{
		[JsonProperty("Data")]
		public IEnumerable<Gallery> Data { get; set;}
	}
	
	public class GalleryRequest
	{
		[JsonProperty("AlbumID")]
		public long AlbumID { get; set;}
		[JsonProperty("UserId")]
		public long UserId { get; set;}
	}
	
	/// <summary>
	/// Gallery repeats AlbumDetails' mapped fields but has no Subject, so any Subject key in a
	/// gallery payload is dropped.
	/// </summary>
	public class Gallery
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
		[JsonProperty("ShareFlag")]
		public int ShareFlag { get; set;}
	}
}
