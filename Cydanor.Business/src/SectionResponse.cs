using Cydanor.Business.ServiceCenter.Response;
namespace Cydanor.Business
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// Response wrapper; Data holds the sections of the requested classification.
    /// </summary>
    public class SectionResponse : BaseResponse
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [JsonProperty("Data")]
        public IEnumerable<Section> Data { get; set; }
    }
}
