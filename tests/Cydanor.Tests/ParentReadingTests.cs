/*
 * Checks the parent's reading screens, news, circulars, homework, results, attendance, downloads
 * and audio, by logging in from a first start and reading the text screens the shell returns.
 * Downloads, audio and browser openings do not appear on screen, so tests read them from the
 * shell's Said list, which Parent clears at every login so that Last() refers to this test's own
 * actions. Badge reads a tile's unread count off the menu, and Month turns a day offset into the
 * picker's month text, so tests stay correct whatever today's date is. Acknowledgement tests go
 * back and reopen the item to show the state is kept.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace Cydanor.Tests
{
    /// <summary>News, circulars, homework, results, attendance, documents and audio, as a parent reads them.</summary>
    public class ParentReadingTests
    {
        /// <summary>
        /// Returns the screen after the profile is picked, which is the menu that the badge checks
        /// read.
        /// </summary>
        static string Parent()
        {
            // Fresh does not clear Said, so without this line entries from earlier tests could
            // satisfy the Last() checks.
            Phone.Shell.Said.Clear();
            return Phone.LoginAs("9876543210", "Asha Kumar");
        }

        /// <summary>
        /// A screen holds one element per line, so splitting on the platform newline gives one
        /// element per entry.
        /// </summary>
        static string[] Lines(string screen) => screen.Split(Environment.NewLine);

        /// <summary>The badge the menu shows over a tile: the label printed just before the tile's name.</summary>
        static string Badge(string menu, string tile)
        {
            var lines = Lines(menu);
            // FindIndex returns -1 when no line ends with the tile's label, and lines[at - 1] then
            // throws, so a missing tile fails the test here.
            var at = Array.FindIndex(lines, l => l.EndsWith("label \"" + tile + "\""));
            // The badge is what follows "label " on the line above, quotes included: a line ending
            // label "4" gives "4" with its quotes, which is why tests compare with a quoted
            // string.
            return lines[at - 1].Substring(lines[at - 1].IndexOf("label ") + 6);
        }

        /// <summary>
        /// daysAgo counts back from today, so Month(1) names yesterday's month, which is last month
        /// only on the first of a month; the invariant culture keeps the month name the same on any
        /// machine.
        /// </summary>
        static string Month(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("MMMM yyyy", CultureInfo.InvariantCulture);

        [Fact]
        public void LatestNewsFiltersByMonthAndReadingANewsItemLowersTheBadge()
        {
            // The menu starts with four unread news items; opening one item lowers the count to
            // three by the end.
            Assert.Equal("\"4\"", Badge(Parent(), "Latest News"));
            var list = Phone.Run("tap Latest News");
            Assert.Contains("\"Select Month\"", list);
            Assert.Contains("Sports Day results", list);
            // Yesterday's month holds the Annual Day item but not Sports Day results.
            list = Phone.Run("pick #4 " + Month(1));
            Assert.Contains("Annual Day on Friday", list);
            Assert.DoesNotContain("Sports Day results", list);
            // The month 35 days back holds no Annual Day item, and the Sports Day item dated 35
            // days ago stays listed for the tap below.
            Assert.DoesNotContain("Annual Day", Phone.Run("pick #4 " + Month(35)));
            var detail = Phone.Run("tap Sports Day results");
            Assert.Contains("label \"House points from Sports Day are in the attached sheet.\"", detail);
            Assert.Contains("label \"" + DateTime.Today.AddDays(-35).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + "\"", detail);
            Phone.Run("back");
            // The first back returns to the list, the second to the menu, whose badge is read
            // again.
            Assert.Equal("\"3\"", Badge(Phone.Run("back"), "Latest News"));
        }

        [Fact]
        public void CircularsShowTheNewestMonthAndAnAcknowledgementIsKept()
        {
            Parent();
            // Circulars open on the newest month only, so the 40-day-old circular is hidden until
            // its month is picked.
            var list = Phone.Run("tap E-Circulars");
            Assert.Contains("Holiday list", list);
            Assert.DoesNotContain("Winter uniform order", list);
            Assert.DoesNotContain("Holiday list", Phone.Run("pick #4 " + Month(40)));
            Phone.Run("tap Winter uniform order");
            // check #12 ticks the seen box; without it ACKNOWLEDGE asks for the tick instead, as a
            // later test shows.
            Phone.Run("check #12");
            Assert.Contains("! alert \"E-Circular has been acknowledged\"", Phone.Run("tap ACKNOWLEDGE"));
            Phone.Run("answer OK");
            Phone.Run("back");
            Phone.Run("pick #4 " + Month(40));
            var again = Phone.Run("tap Winter uniform order");
            // After leaving and reopening, the tick stays set and the button is disabled, so the
            // acknowledgement is kept beyond the open page.
            Assert.Contains("check [x] \"I have received, read E-Circular.\"", again);
            Assert.Contains("button \"ACKNOWLEDGE\" (disabled)", again);
        }

        [Fact]
        public void HomeworkPagesByDayAndDownloadsWithProgress()
        {
            Parent();
            var today = Phone.Run("tap Homework");
            Assert.Contains("Exercise 4.2, questions 1 to 10.", today);
            // The download reports Downloaded on screen and leaves the file's name as the last
            // Said entry.
            Assert.Contains("Downloaded", Phone.Run("tap Download"));
            Assert.EndsWith("worksheet.pdf", Phone.Shell.Said.Last());
            var yesterday = Phone.Run("tap PREVIOUS DAY");
            Assert.Contains("Draw the water cycle.", yesterday);
            Assert.DoesNotContain("Exercise 4.2", yesterday);
            // Two days back has no homework, giving the empty message.
            Assert.Contains("No homework details exists.", Phone.Run("tap PREVIOUS DAY"));
        }

        [Fact]
        public void SubjectHomeworkShowsEachDaysSubjects()
        {
            Parent();
            // Rows pair each subject with that day's homework text.
            Assert.Contains("row \"Mathematics | Exercise 4.2, questions 1 to 10.\"", Phone.Run("tap Subject Homework"));
            Assert.Contains("row \"Science | Draw the water cycle.\"", Phone.Run("tap PREVIOUS DAY"));
            Assert.Contains("No subject homework details found", Phone.Run("tap PREVIOUS DAY"));
        }

        [Fact]
        public void ResultsShowMarksPointsAndGradesAndAnAcknowledgementIsKept()
        {
            Parent();
            Phone.Run("tap Results");
            var detail = Phone.Run("tap Mid Term");
            // Result rows read subject, marks, points and grade.
            Assert.Contains("row \"Mathematics | 88 | 9 | A2\"", detail);
            Assert.Contains("label \"Excellent work.\"", detail);
            // On this page the seen box is element 10, not 12 as on a circular.
            Phone.Run("check #10");
            Assert.Contains("! alert \"ExamResult has been acknowledged\"", Phone.Run("tap ACKNOWLEDGE"));
            Phone.Run("answer OK");
            Phone.Run("back");
            var again = Phone.Run("tap Mid Term");
            Assert.Contains("check [x] \"I have received, read Result.\"", again);
            Assert.Contains("button \"ACKNOWLEDGE\" (disabled)", again);
        }

        [Fact]
        public void AttendanceShowsTodayWorkingDaysPresentDaysAndPercentage()
        {
            Parent();
            var page = Phone.Run("tap Attendance");
            // Today's row pairs the date in dd/MM/yyyy with the day's status.
            Assert.Contains(DateTime.Today.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + " | Present", page);
            // The summary reads working days, present days and percentage: 5 of 6 is 83.333...%,
            // shown to two places as 83.33.
            Assert.Contains("| 6 | 5 | 83.33", page);
        }

        [Fact]
        public void ADocumentIsDownloadedThroughTheCallersPageAndOpened()
        {
            Parent();
            Phone.Run("tap Subject Homework");
            // The row's download icon works on the list page itself: the file is named after the
            // subject and no loading text is left on screen.
            var page = Phone.Run("tap ic_download");
            Assert.EndsWith("Mathematics.pdf", Phone.Shell.Said.Last());
            Assert.DoesNotContain("Loading...", page);
            Phone.Run("back");
            Phone.Run("tap E-Circulars");
            Phone.Run("tap Holiday list");
            // After a circular's download its button reads View.
            Assert.Contains("button \"View\"", Phone.Run("tap Download"));
            Assert.EndsWith("circular.pdf", Phone.Shell.Said.Last());
        }

        [Fact]
        public void NewsAudioPlaysPausesAndStopsWhenThePageGoes()
        {
            Parent();
            Phone.Run("tap Latest News");
            Phone.Run("tap School anthem");
            // Play swaps its button for Pause, and the audio file is the last thing the device
            // did.
            Assert.Contains("button \"Pause\"", Phone.Run("tap Play"));
            Assert.EndsWith("anthem.mp3", Phone.Shell.Said.Last());
            Assert.Contains("button \"Play\"", Phone.Run("tap Pause"));
            Assert.StartsWith("paused", Phone.Shell.Said.Last());
            Phone.Run("tap Play");
            // Leaving the page while audio plays must stop it, checked by the exact Said line.
            Phone.Run("back");
            Assert.Equal("stopped audio", Phone.Shell.Said.Last());
        }

        [Fact]
        public void AcknowledgingWithoutTheSeenTickAsksForIt()
        {
            Parent();
            Phone.Run("tap E-Circulars");
            Phone.Run("tap Holiday list");
            Assert.Contains("! alert \"Please check seen status.\"", Phone.Run("tap ACKNOWLEDGE"));
            Phone.Run("answer OK");
        }

        [Fact]
        public void OfflineAttendanceSaysTheConnectionIsDown()
        {
            Parent();
            // The phone goes back online in finally, since later tests share the shell.
            Phone.Run("offline");
            try
            {
                Assert.Contains("! alert \"The Internet connection appears to be offline.\"", Phone.Run("tap Attendance"));
                Phone.Run("answer OK");
            }
            finally
            {
                Phone.Run("online");
            }
        }
    }
}
