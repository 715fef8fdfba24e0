/*
 * Response that extends BaseResponse with a Data sequence of LatestNewsDetails items, read from
 * the JSON "Data" key.
 */
using Cydanor.Business.ServiceCenter.Response;
namespace Cydanor.Business
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class LatestNewsDetailResponse : BaseResponse
    {
	    [JsonProperty("Data")]
        public IEnumerable<LatestNewsDetails> Data { get; set; }
    }
}
