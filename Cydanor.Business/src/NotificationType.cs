/*
 * Names the notification categories. LatestNews through EventAndCalendar take 0 to 7, so the
 * values 8 and 9 are unused.
 */
namespace Cydanor.Business
{
	public enum NotificationType
	{
		LatestNews,
		ECircular,
		Homework,
		PhotoGallery,
		VideoGallery,
		Attendance,
		Feedback,
		EventAndCalendar,
		/// <summary>
		/// Members from here on count up from 10, which makes Webinar 19, and then VirtualClass
		/// jumps to 60.
		/// </summary>
		HomeWorkPosting = 10,
		AttendancePosting,
		NoticePosting,
		AttendanceReport,
		ResultsReport,
		BusTracking,
		StudentWorkActivity,
		FeeCalender,
		CoolLink,
		Webinar,
		VirtualClass = 60
	}
}
