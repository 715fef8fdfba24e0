/*
 * Drives the parent's activity screens through the Phone helper: each test logs in from a first
 * start, sends shell commands such as tap, pick, type and back, and checks the text screen each
 * command returns. LoginAs resets the server's data and the saved login before logging in, so
 * every test starts from the same state and can post feedback or page between days without
 * affecting the next one. The shell is shared by the whole process, so the test that switches the
 * phone offline switches it back in a finally block, keeping the server reachable for later tests.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Xunit;

namespace Cydanor.Tests
{
    /// <summary>Galleries, feedback, events, fees, timetable and daily activity.</summary>
    public class ParentActivityTests
    {
        /// <summary>
        /// Passing a profile makes LoginAs also pick that entry from the profile picker, since this
        /// number has several profiles; only the teacher test logs in another way.
        /// </summary>
        static void Parent() => Phone.LoginAs("9876543210", "Asha Kumar");

        [Fact]
        public void PhotoViewerStepsThroughTheAlbumAndPlaysTheSlideshow()
        {
            Parent();
            // The gallery lists albums as rows, and tapping an album name opens its viewer on the
            // first photo.
            Assert.Contains("row \"Annual Day\"", Phone.Run("tap Photo Gallery"));
            var viewer = Phone.Run("tap Annual Day");
            Assert.Contains("label \"On stage\"", viewer);
            // The first photo has nothing before it, so the viewer must not offer PREVIOUS at all.
            Assert.DoesNotContain("PREVIOUS", viewer);
            Assert.Contains("label \"Prize giving\"", Phone.Run("tap NEXT"));
            Assert.Contains("label \"On stage\"", Phone.Run("tap PREVIOUS"));
            // Starting the slideshow swaps PLAY for STOP, which is how the test sees that playback
            // runs.
            Assert.Contains("button \"STOP\"", Phone.Run("tap PLAY"));
            Thread.Sleep(2500); // the slideshow's timer steps every 2 s of real time
            // PREVIOUS left the viewer on the first photo, so one timer step must land on the
            // second.
            Assert.Contains("label \"Prize giving\"", Phone.Run("show"));
            // back leaves the viewer for the album list, which must still show the other album.
            Assert.Contains("row \"Sports Day\"", Phone.Run("back"));
        }

        [Fact]
        public void ShareSendsThePhotoOnScreen()
        {
            Parent();
            Phone.Run("tap Photo Gallery");
            Phone.Run("tap Sports Day");
            Phone.Run("tap NEXT");
            Phone.Run("tap SHARE");
            // Said records what the device did; after NEXT the share must carry the second photo's
            // caption and file, not the first one's.
            Assert.Equal("shared \"Cydanor\": March past http://www.greenfield.example/files/stage.png", Phone.Shell.Said.Last());
        }

        [Fact]
        public void VideoPlaysFullScreenAndBackReturnsToTheList()
        {
            Parent();
            Assert.Contains("row \"Science fair\"", Phone.Run("tap Campus Tube"));
            // A tapped video is shown in a web view on its file address rather than handed to
            // another player.
            Assert.Contains("web http://www.greenfield.example/files/clip.mp4", Phone.Run("tap Science fair"));
            // The Back button returns to the video list, proven by another of its rows.
            Assert.Contains("row \"Sports day relay\"", Phone.Run("tap Back"));
        }

        [Fact]
        public void FeedbackIsPostedThenAnsweredInItsThread()
        {
            Parent();
            Phone.Run("tap Feedback");
            Phone.Run("tap + CREATE FEEDBACK");
            Phone.Run("type entry Library hours");
            Phone.Run("pick picker Academics");
            Phone.Run("type editor Is the library open on Saturday?");
            // POST shows a success alert; answering it returns to the feedback list, which now
            // holds the new subject.
            Assert.Contains("Feedback posted successfully", Phone.Run("tap POST"));
            Assert.Contains("Library hours", Phone.Run("answer OK"));
            // VIEW opens the thread, whose first message is the posted description.
            Assert.Contains("Is the library open on Saturday?", Phone.Run("tap VIEW"));
            Phone.Run("type Reply Thank you");
            // The send icon posts the reply, which shows up in the thread as the end of a row.
            Assert.Contains("| Thank you\"", Phone.Run("tap replay_send_ic"));
        }

        [Fact]
        public void FeedbackNeedsSubjectCategoryAndDescription()
        {
            Parent();
            Phone.Run("tap Feedback");
            Phone.Run("tap + CREATE FEEDBACK");
            // The checks run in a fixed order: with nothing filled only the subject is asked for,
            // and each later step fills one more field and expects the next message, so reordering
            // the checks on the page breaks this test.
            Assert.Contains("alert \"Please enter subject\"", Phone.Run("tap POST"));
            Phone.Run("answer OK");
            Phone.Run("type entry Library hours");
            Assert.Contains("alert \"Please select a category\"", Phone.Run("tap POST"));
            Phone.Run("answer OK");
            Phone.Run("pick picker Academics");
            Assert.Contains("alert \"Please enter description\"", Phone.Run("tap POST"));
            Phone.Run("answer OK");
        }

        [Fact]
        public void EventsListTheChosenMonth()
        {
            Parent();
            // The events screen opens on the current month, where the server's data has two
            // events.
            var month = Phone.Run("tap Events");
            Assert.Contains("| Sports Day\"", month);
            Assert.Contains("| Annual Day\"", month);
            // Month names come from the invariant culture, so the text sent to the picker does not
            // depend on the test machine; last month must have no events.
            var before = CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(DateTime.Today.AddMonths(-1).Month);
            Assert.Contains("No event details found.", Phone.Run("pick #4 " + before));
            // Choosing the current month again must list the parent-teacher meeting.
            Assert.Contains("| Parent-teacher meeting\"", Phone.Run("pick #4 " + CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(DateTime.Today.Month)));
        }

        [Fact]
        public void FeeCalendarListsTheFeesOfTheChosenTermAndType()
        {
            Parent();
            var all = Phone.Run("tap Fee Calendar");
            // Rows read fee name, term, then three amounts, where the third is the first minus the
            // second: 15000 - 15000 = 0, 4000 - 0 = 4000, and below 15000 - 0 = 15000.
            Assert.Contains("row \"Tuition Fee | Term 1 | 15000 | 15000 | 0 |", all);
            Assert.Contains("row \"Transport Fee | Term 2 | 4000 | 0 | 4000 |", all);
            Phone.Run("pick #4 Term 2");
            Phone.Run("pick #5 Tuition Fee");
            // The list is read only after Search, with both the term and the fee type chosen.
            var chosen = Phone.Run("tap Search");
            Assert.Contains("row \"Tuition Fee | Term 2 | 15000 | 0 | 15000 |", chosen);
            // Exactly one line may be a row, so the search must drop the Term 1 tuition row and
            // every transport row.
            Assert.Single(chosen.Split(Environment.NewLine), l => l.Contains(" row "));
        }

        [Fact]
        public void FeePaymentShowsTheServersPageAndAsksBeforeGoingHome()
        {
            Parent();
            // Pay Fees shows a web page at an address the server supplies.
            Assert.Contains("web http://www.greenfield.example/pay/1001", Phone.Run("tap Pay Fees"));
            // back on the payment page asks for confirmation first; No keeps the web page, Yes
            // goes to the menu, recognised by its Pay Fees tile.
            Assert.Contains("alert \"Are you sure you want to go home page\" [Yes|No]", Phone.Run("back"));
            Assert.Contains("web http://www.greenfield.example/pay/1001", Phone.Run("answer No"));
            Phone.Run("back");
            Assert.Contains("label \"Pay Fees\"", Phone.Run("answer Yes"));
        }

        [Fact]
        public void TimetableShowsTheTappedDaysPeriods()
        {
            Parent();
            // The timetable opens with a first period at 09:00-09:45 already listed.
            Assert.Contains("row \"Period 1 | 09:00-09:45 |", Phone.Run("tap Time Table"));
            // A parent's rows end with subject code and teacher for the tapped day.
            var tuesday = Phone.Run("tap Tue");
            Assert.Contains("row \"Period 1 | 09:00-09:45 | SCI | Vikram Menon\"", tuesday);
            Assert.Contains("row \"Period 2 | 09:50-10:35 | MATH | Priya Sharma\"", tuesday);
        }

        [Fact]
        public void TeacherRoleGetsTheStaffTimetableWithClasses()
        {
            // No profile is given, so LoginAs stops after CONTINUE; this number's timetable rows
            // show class then subject instead of subject then teacher.
            Phone.LoginAs("9876500001");
            Phone.Run("tap Time Table");
            var wednesday = Phone.Run("tap Wed");
            Assert.Contains("row \"Period 1 | 09:00-09:45 | Grade 5 A | MATH\"", wednesday);
            Assert.Contains("row \"Period 2 | 09:50-10:35 | Grade 6 A | MATH\"", wednesday);
        }

        [Fact]
        public void DailyActivityShowsTheDayAndStepsBetweenDays()
        {
            Parent();
            var today = Phone.Run("tap Daily Activity");
            // The date is formatted with the machine's current culture, so the check relies on the
            // page formatting it the same way.
            Assert.Contains(DateTime.Today.ToString("dd MMM yyyy"), today);
            Assert.Contains("Practised long division.", today);
            Assert.Contains("Scored 9 out of 10.", today);
            // The day before today has no activity in the server's data, giving the empty message.
            var yesterday = Phone.Run("tap PREVIOUS DAY");
            Assert.Contains(DateTime.Today.AddDays(-1).ToString("dd MMM yyyy"), yesterday);
            Assert.Contains("No Daily Activity found.", yesterday);
            // NEXT DAY from yesterday comes back to today and its activity.
            Assert.Contains("Practised long division.", Phone.Run("tap NEXT DAY"));
            // offline cuts the app off from the server; finally turns it back on even when an
            // assertion fails.
            Phone.Run("offline");
            try
            {
                // Stepping to tomorrow offline must show the connection message and must not keep
                // showing today's activity.
                var offline = Phone.Run("tap NEXT DAY");
                Assert.Contains("The Internet connection appears to be offline.", offline);
                Assert.DoesNotContain("Practised long division.", offline);
            }
            finally
            {
                Phone.Run("online");
            }
        }
    }
}
