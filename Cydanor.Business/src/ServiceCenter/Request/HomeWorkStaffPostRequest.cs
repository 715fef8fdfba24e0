/*
 * Request data for posting a staff homework message, made up of the user, the subject, the message
 * text and a key string. Each of these is bound to the JSON key of the same name.
 */
namespace Cydanor.Business.ServiceCenter.Request
{
    public class HomeWorkStaffPostRequest
    {
        [Newtonsoft.Json.JsonProperty("UserId")]
        public long UserId { get; set; }

        [Newtonsoft.Json.JsonProperty("SubjectId")]
        public long SubjectId { get; set; }

        [Newtonsoft.Json.JsonProperty("Msg")]
        public string Msg { get; set; }

        [Newtonsoft.Json.JsonProperty("Key")]
        public string Key { get; set; }
    }
}
