/*
 * Response envelope whose Data list holds the matching institutes.
 */
namespace Cydanor.Business.ServiceCenter.Response
{
    using System.Collections.Generic;

    public class InstituteResponse: BaseResponse
    {
        [Newtonsoft.Json.JsonProperty("Data")]
        public List<Institute> Data { get; set; }
    }
}
