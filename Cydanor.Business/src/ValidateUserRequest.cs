/*
 * Validation request whose JSON keys differ from the property names. InstanceId goes out as
 * "InsID", InstanceClassificationId as "DeptID" and InstanceSubClassificationId as "ClassID".
 */
namespace Cydanor.Business
{
    using Newtonsoft.Json;

    public class ValidateUserRequest
    {
        [JsonProperty("InsID")]
        public long InstanceId { get; set; }

        [JsonProperty("DeptID")]
        public long InstanceClassificationId { get; set; }

        [JsonProperty("ClassID")]
        public long InstanceSubClassificationId { get; set; }

        [JsonProperty("Type")]
        public int Type { get; set; }

        [JsonProperty("Mobile")]
        public string Mobile { get; set; }
    }
}
