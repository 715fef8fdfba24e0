/*
 * Models event listings: EventResponse returns EventDetail entries in a List under "Data". With no
 * attributes, the JSON keys follow the property names, and Date must hold a value Newtonsoft can
 * parse into a DateTime.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Cydanor.Business.ServiceCenter.Response;


namespace Cydanor.Business
{

	public class EventDetail{

		public int InstanceId { get; set; }
		public int EventId { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public DateTime Date { get; set; }
	    public string Subject { get; set; }
	}

	public class EventResponse:BaseResponse
    {
      public List<EventDetail> Data { get; set;}
    }
}
