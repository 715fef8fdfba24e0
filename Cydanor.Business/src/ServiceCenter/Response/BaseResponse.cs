/*
 * Common envelope fields, status, message and notification type, that each response type in this
 * namespace inherits when bound from the JSON body.
 */
namespace Cydanor.Business.ServiceCenter.Response
{
    public class BaseResponse
    {
        [Newtonsoft.Json.JsonProperty("status")]
        public int Status { get; set; }

        [Newtonsoft.Json.JsonProperty("message")]
        public string Message { get; set; }

        [Newtonsoft.Json.JsonProperty("NotificationType")]
        public string NotificationType { get; set; }
    }
}
