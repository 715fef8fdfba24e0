/*
 * One section in the staff homework data, holding its subjects. The JSON key for the name is
 * SubClassficationName exactly as written in the attribute, and only that key binds to it.
 */
using System.Collections.Generic;

namespace Cydanor.Business.ServiceCenter.Response
{
    public class SectionStaff
    {
        [Newtonsoft.Json.JsonProperty("Subject")]
        public List<SubjectStaff> Subject { get; set; }
        [Newtonsoft.Json.JsonProperty("InstanceSubClassificationId")]
        public int InstanceSubClassificationId { get; set; }
        [Newtonsoft.Json.JsonProperty("SubClassficationName")]
        public string SubClassficationName { get; set; }
    }
}
