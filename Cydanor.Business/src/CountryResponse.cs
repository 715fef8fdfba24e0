/*
 * Country list reply; Country has no properties, so deserialised items hold no data.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
	#region Country

	public class CountryResponse : BaseResponse
	{
		public List<Country> data { get; set; }
	}

	public class Country
	{
	}

	#endregion Country

}
