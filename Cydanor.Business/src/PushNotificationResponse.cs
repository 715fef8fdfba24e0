/*
 * Wraps a push-notification reply whose Data items are untyped, so Newtonsoft returns JToken
 * values.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{ 	
	public class PushNotificationResponse:BaseResponse
	{
		[JsonProperty("Data")]
		public IEnumerable<Object> Data { get; set;}
	}
}
