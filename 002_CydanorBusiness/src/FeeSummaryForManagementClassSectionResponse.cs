using System.Collections.Generic;

namespace Cydanor.Business
{
	public class FeeManagementClassSectionResponse : BaseResponse
	{
		public List<ClassSection> Data { get; set; }
	}
	/// <summary>
	/// SubClassficationName's spelling must match the JSON key for the value to bind.
	/// </summary>
	public class SectionofClass
	{
		public int InstanceSubClassificationId { get; set; }
		public string SubClassficationName { get; set; }
	}
}
