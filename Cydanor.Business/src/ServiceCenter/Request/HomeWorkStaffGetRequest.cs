/*
 * Request data holding just the staff user's id, bound to the JSON key UserId.
 */
namespace Cydanor.Business.ServiceCenter.Request
{
    public class HomeWorkStaffGetRequest
    {
        [Newtonsoft.Json.JsonProperty("UserId")]
        public long UserId { get; set; }
    }
}
