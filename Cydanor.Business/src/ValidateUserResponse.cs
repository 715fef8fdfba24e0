using Cydanor.Business.ServiceCenter.Response;
namespace Cydanor.Business
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// Response wrapper; Data holds the users matched at sign-in.
    /// </summary>
    public class ValidateUserResponse : BaseResponse
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [JsonProperty("Data")]
        public IEnumerable<ValidateUser> Data { get; set; }
    }
}
