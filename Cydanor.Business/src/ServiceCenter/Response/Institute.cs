/*
 * One institute as returned by the API, with its id, name, logo address, code, type, base address
 * and country. Each is read from the JSON key of the same name, and the strings are kept as
 * received, with no checking or parsing.
 */
namespace Cydanor.Business.ServiceCenter.Response
{
    public class Institute
    {
        [Newtonsoft.Json.JsonProperty("InstanceId")]
        public long InstanceId { get; set; }

        [Newtonsoft.Json.JsonProperty("InstanceName")]
        public string InstanceName { get; set; }

        [Newtonsoft.Json.JsonProperty("InstanceLogoURL")]
        public string InstanceLogoURL { get; set; }

        [Newtonsoft.Json.JsonProperty("InstanceCode")]
        public string InstanceCode { get; set; }

        [Newtonsoft.Json.JsonProperty("InstanceType")]
        public string InstanceType { get; set; }

        [Newtonsoft.Json.JsonProperty("BaseURL")]
        public string BaseURL { get; set; }

        [Newtonsoft.Json.JsonProperty("Country")]
        public string Country { get; set; }
    }
}
