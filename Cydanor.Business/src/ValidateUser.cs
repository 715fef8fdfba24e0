/*
 * A user returned from validation, with ids for the instance, classification and
 * sub-classification.
 */
using Newtonsoft.Json;

namespace Cydanor.Business
{
	public class ValidateUser
	{
		[JsonProperty("UserId")]
		public long UserId { get; set; }

		[JsonProperty("InstanceId")]
		public long InstanceId { get; set; }

		[JsonProperty("FirstName")]
		public string FirstName { get; set; }

		[JsonProperty("LastName")]
		public string LastName { get; set; }

		[JsonProperty("RoleName")]
		public string RoleName { get; set; }

		[JsonProperty("InstanceClassificationId")]
		public long InstanceClassificationId { get; set; }

		[JsonProperty("InstanceSubClassificationId")]
		public long InstanceSubClassificationId { get; set; }		

		/// <summary>
		/// Marked JsonIgnore, so it is never read from or written to JSON. It keeps its enum
		/// default until code assigns it.
		/// </summary>
		[JsonIgnore]
		public RoleType UserRoleType { get; set; }

	}
}
