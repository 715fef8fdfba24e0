/*
 * Response that extends BaseResponse with a Data sequence of HomeWorkStaff items, read from the
 * JSON "Data" key.
 */
using Cydanor.Business.ServiceCenter.Response;
namespace Cydanor.Business
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class HomeWorkStaffResponse : BaseResponse
    {
	    [JsonProperty("Data")]
        public IEnumerable<HomeWorkStaff> Data { get; set; }
    }
}
