/*
 * Request naming a user and a news item by ENoticeId, sent under keys equal to the property names.
 */
namespace Cydanor.Business
{
    using Newtonsoft.Json;

    public class LatestNewsDetailRequest
    {
        [JsonProperty("UserId")]
        public long UserId { get; set; }

        [JsonProperty("ENoticeId")]
        public long ENoticeId { get; set; }
    }
}
