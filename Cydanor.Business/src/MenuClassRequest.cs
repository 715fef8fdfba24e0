namespace Cydanor.Business
{
    using Newtonsoft.Json;

    /// <summary>
    /// Asks for the menu of a role within one instance for a given user.
    /// </summary>
    public class MenuClassRequest
    {
        /// <summary>
        /// Gets or sets the instance identifier.
        /// </summary>
        /// <value>
        /// The instance identifier.
        /// </value>
        [JsonProperty("InstanceId")]
        public long InstanceId { get; set; }

        /// <summary>
        /// Gets or sets the role identifier.
        /// </summary>
        /// <value>
        /// The role identifier.
        /// </value>
        [JsonProperty("RoleId")]
        public int RoleId { get; set; }

        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        /// <value>
        /// The user identifier.
        /// </value>
        [JsonProperty("UserId")]
        public long UserId { get; set; }
    }
}
