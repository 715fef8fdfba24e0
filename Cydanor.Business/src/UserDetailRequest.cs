/*
 * Request with UserId under "UserId" and DeviceId under its own name.
 */
namespace Cydanor.Business
{
    using Newtonsoft.Json;

    public class UserDetailRequest
    {
        [JsonProperty("UserId")]
        public long UserId { get; set; }

        public string DeviceId { get; set; }
    }
}
