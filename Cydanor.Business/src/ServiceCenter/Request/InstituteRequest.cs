/*
 * Carries the name that GetInstituteInfo appends to its InstanceMaster?Name= query.
 */
namespace Cydanor.Business.ServiceCenter.Request
{
    public class InstituteRequest
    {
        [Newtonsoft.Json.JsonProperty("Name")]
        public string Name { get; set; }
    }
}
