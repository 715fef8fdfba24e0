using Newtonsoft.Json;

namespace Cydanor.Business
{
    /// <summary>
    /// Asks for the sections under one classification.
    /// </summary>
    public class SectionRequest
	{
        /// <summary>
        /// get/set id of department
        /// </summary>
		[JsonProperty("InstanceClassificationId")]
		public long InstanceClassificationId { get; set; }
	}
}
