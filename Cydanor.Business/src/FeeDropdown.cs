/*
 * Fee filter reply: each FeeDropDown is a fee term with its nested fee types, and both levels
 * carry a server-set integer Selected.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;


namespace Cydanor.Business
{
public class FeeDropDwonResponce : BaseResponse
{
	public List<FeeDropDown> Data { get; set; }
}
public class FeeDropDown
{
	public List<FeeType> FeeType { get; set; }
	public int FeeTermId { get; set; }
	public string FeeTerm { get; set; }
	public int Selected { get; set; }
}

public class FeeType
{
	public int FeeTypeId { get; set; }
	public string FeeTypeName { get; set; }
	public int Selected { get; set; }
}
}
