/*
 * Response envelope whose Data holds the homework entries.
 */
namespace Cydanor.Business.ServiceCenter.Response
{
    using System.Collections.Generic;

    public class HomeWorkResponse : BaseResponse
    {
        [Newtonsoft.Json.JsonProperty("Data")]
        public IEnumerable<HomeWork> Data { get; set; }
    }
}
