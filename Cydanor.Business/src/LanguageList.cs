/*
 * One language option as listed in UserDetail.LanguageList; with no JsonProperty attributes,
 * Newtonsoft binds each property by its own name.
 */
using Newtonsoft.Json;

namespace Cydanor.Business
{
	public class LanguageList
	{
		public int InstanceLanguageId { get; set; }
		public string LanguageName { get; set; }
		public string LanguageCode{ get; set; }
		public int DisplayOrder { get; set; }
		public int Selected { get; set; }
	}

}
