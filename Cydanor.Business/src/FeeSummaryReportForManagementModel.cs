/*
 * One fee summary row for management: term and type names, with amount, paid and due kept as
 * strings that need parsing before any arithmetic.
 */
namespace Cydanor.Business
{
	#region FeeSummaryForManagement
	public class FeeSummaryReportForManagementModel
	{
		public FeeSummaryReportForManagementModel()
		{
		}

		public string FeeTerm { get; set; }
		public string FeeType { get; set; }
		public string FeeAmount { get; set; }
		public string Paid { get; set; }
		public string Due { get; set; }
	}

	#endregion FeeSummaryForManagement

}
