/*
 * Class-and-section reply for fee reports. Data holds ClassSection items, and SectionofClass pairs
 * a section id with its name.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
	public class FeeManagementClassSectionResponse : BaseResponse
	{
		public List<ClassSection> Data { get; set; }
	}
	public class SectionofClass
	{
		public int InstanceSubClassificationId { get; set; }
		public string SubClassficationName { get; set; }
	}
}
