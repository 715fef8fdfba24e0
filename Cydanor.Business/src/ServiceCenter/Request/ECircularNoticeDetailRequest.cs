/*
 * Request data naming a user and an e-notice, serialized under the JSON keys UserId and ENoticeId.
 */
namespace Cydanor.Business.ServiceCenter.Request
{
    public class ECircularNoticeDetailRequest
    {
        [Newtonsoft.Json.JsonProperty("UserId")]
        public long UserId { get; set; }

        [Newtonsoft.Json.JsonProperty("ENoticeId")]
        public long ENoticeId { get; set; }
    }
}
