/*
 * Staff homework data nested three levels: a classification holds its Section list, and each
 * SectionStaff holds its Subject list of SubjectStaff entries. The ids here are int rather than
 * the long used by the other response types.
 */
using System.Collections.Generic;

namespace Cydanor.Business.ServiceCenter.Response
{
    public class HomeWorkStaff
    {
        [Newtonsoft.Json.JsonProperty("Section")]
        public List<SectionStaff> Section { get; set; }
        [Newtonsoft.Json.JsonProperty("UserId")]
        public int UserId { get; set; }
        [Newtonsoft.Json.JsonProperty("InstanceId")]
        public int InstanceId { get; set; }
        [Newtonsoft.Json.JsonProperty("InstanceClassificationId")]
        public int InstanceClassificationId { get; set; }
        [Newtonsoft.Json.JsonProperty("ClassificationName")]
        public string ClassificationName { get; set; }
    }
}
