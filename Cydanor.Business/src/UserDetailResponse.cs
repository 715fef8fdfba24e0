/*
 * Response that extends BaseResponse with a Data sequence of UserDetail items, read from the JSON
 * "Data" key.
 */
using Cydanor.Business.ServiceCenter.Response;
namespace Cydanor.Business
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class UserDetailResponse : BaseResponse
    {
	    [JsonProperty("Data")]
        public IEnumerable<UserDetail> Data { get; set; }
    }
}
