/*
 * One department entry from the API, with its classification id, owning institute id, name and
 * description. Each is bound by its matching JSON key.
 */
namespace Cydanor.Business.ServiceCenter.Response
{
    public class Department
    {
        [Newtonsoft.Json.JsonProperty("InstanceClassificationId")]
        public long InstanceClassificationId { get; set; }

        [Newtonsoft.Json.JsonProperty("InstanceId")]
        public long InstanceId { get; set; }

        [Newtonsoft.Json.JsonProperty("ClassificationName")]
        public string ClassificationName { get; set; }

        [Newtonsoft.Json.JsonProperty("ClassificationDescription")]
        public string ClassificationDescription { get; set; }
    }

}
