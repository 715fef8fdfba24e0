/*
 * Registers a device for a user. UserDeviceDetailRequest sends the phone number, device id, SIM
 * id, DeviceType, a Type int, a Key and a Version. UserDeviceDetailResponse returns Data as an
 * untyped Object.
 */
using System;
using Newtonsoft.Json;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
	public class UserDeviceDetailResponse:BaseResponse
	{
		[JsonProperty("Data")]
		public Object Data { get; set;}
	}
	
	public class UserDeviceDetailRequest
	{
		[JsonProperty("UserId")]
		public long UserId { get; set;}
		[JsonProperty("MobilePhone")]
		public string MobilePhone { get; set;}
		[JsonProperty("DeviceID")]
		public string DeviceID { get; set;}
		[JsonProperty("DeviceType")]
		public DeviceType DeviceType { get; set;}
		[JsonProperty("SIMID")]
		public string SIMID { get; set;}
		/// <summary>
		/// Type is a separate int key from DeviceType, and both are sent.
		/// </summary>
		[JsonProperty("Type")]
		public int Type { get; set;}
		[JsonProperty("Key")]
		public string Key { get; set;}
		[JsonProperty("Version")]
		public string Version { get; set;}
	}
}
