/*
 * Body for posting one activity entry for a class, section and subject, with details and a date
 * but no per-student field; JsonProperty attributes fix each key name.
 */
using Newtonsoft.Json;

namespace Cydanor.Business.ServiceCenter.Response
{
    public class PostforallstudentRequest
    {
        /// <summary>
        /// The key is lowercase id while the property is Id; the attribute keeps the key if the
        /// property is renamed.
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }
        [JsonProperty("UserId")]
        public long UserId { get; set; }
        [JsonProperty("ClassID")]
        public int ClassID { get; set; }
        [JsonProperty("SectionId")]
        public int SectionId { get; set; }
        [JsonProperty("SubjectId")]
        public int SubjectId { get; set; }
        [JsonProperty("ActivityID")]
        public int ActivityID { get; set; }
        [JsonProperty("WorkDate")]
        public string WorkDate { get; set; }
        [JsonProperty("Details")]
        public string Details { get; set; }
        [JsonProperty("Key")]
        public string Key { get; set; }
    }
}
