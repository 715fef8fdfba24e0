/*
 * Carries the InstanceId that GetDepartmentInfo places in its Department/ path.
 */
namespace Cydanor.Business.ServiceCenter.Request
{
    public class DepartmentRequest
    {
        [Newtonsoft.Json.JsonProperty("InstanceId")]
        public long InstanceId { get; set; }
    }

}
