/*
 * One sub-classification within an instance and classification, with its nested Subject list,
 * bound to JSON keys equal to the property names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Cydanor.Business
{
	public class Section 
	{
		[JsonProperty("InstanceSubClassificationId")]
		public long InstanceSubClassificationId { get; set; }

		[JsonProperty("InstanceId")]
		public long InstanceId { get; set; }

		[JsonProperty("InstanceClassificationId")]
		public long InstanceClassificationId { get; set; }

		[JsonProperty("SubClassificationName")]
		public string SubClassificationName { get; set; }

		[JsonProperty("SubClassificationDescription")]
		public string SubClassificationDescription { get; set; }

		/// <summary>
		/// DisplayOrder and ResultsModeId are strings, so ordering by DisplayOrder without parsing
		/// compares text, and "10" sorts before "2".
		/// </summary>
		[JsonProperty("DisplayOrder")]
		public string DisplayOrder { get; set; }

		[JsonProperty("ResultsModeId")]
		public string ResultsModeId { get; set; }

		[JsonProperty("Subject")]
		public List<Subject> Subject { get; set; }

	}
}
