/*
 * Fee calendar shapes. FeedCalenderResponse returns one FeedCalender per fee, with term, type,
 * amounts, due date and a Color string, all held as text. FeeCalenderRequest selects fees by
 * TermId and TypeId.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;


namespace Cydanor.Business
{
	#region FeeCalendar
	public class FeedCalenderResponse : BaseResponse
	{
		public List<FeedCalender> Data { get; set; }
	}
	public class FeedCalender
	{
		public int UserId { get; set; }
		public string FeeType { get; set; }
		public string FeeTerm { get; set; }
		public string FeeAmount { get; set; }
		public string Paid { get; set; }
		public string Due { get; set; }
		public string DueDate { get; set; }
		public string Color { get; set; }
	}
	#endregion FeeCalendar
	#region FeeSummaryForManagement
	public class FeeCalenderRequest
	{
		public int TermId { get; set; }
		public int TypeId { get; set; }
	}
	#endregion FeeSummaryForManagement

}
