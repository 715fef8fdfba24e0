/*
 * Academic-year reply for fee summaries: each AcademicYear nests its terms, and each Term nests
 * fee Types under the JSON key Type. The JsonProperty on Term.Type pins that key, so renaming the
 * property keeps binding to Type.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;


namespace Cydanor.Business
{
	public class AcademicYearResponce : BaseResponse
	{
		public AcademicYearResponce()
		{
		}
		public List<AcademicYear> Data { get; set; }

	}
	public class Types
	{
		public int FeeTypeId { get; set; }
		public string FeeTypeName { get; set; }
	}

	public class Term
	{
		[JsonProperty("Type")]
		public List<Types> Type { get; set; }
		public int FeeTermId { get; set; }
		public string TermName { get; set; }
	}

	public class AcademicYear
	{
		public List<Term> Term { get; set; }
		public int UserId { get; set; }
		public int InstanceId { get; set; }
		public int AcademicYearId { get; set; }
		public string Years { get; set; }
	}
}
