/*
 * Response that extends BaseResponse with a Data sequence of MenuClass entries, read from the JSON
 * "Data" key.
 */
using Cydanor.Business.ServiceCenter.Response;
namespace Cydanor.Business
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class MenuClassResponse : BaseResponse
    {
	    [JsonProperty("Data")]
        public IEnumerable<MenuClass> Data { get; set; }
    }
}
