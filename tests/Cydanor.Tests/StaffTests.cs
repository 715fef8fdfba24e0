using System.IO;
using System.Linq;
using System.Threading;
using Cydanor.Host;
using Xunit;

namespace Cydanor.Tests
{
    /// <summary>
    /// Staff posting homework, attendance, notices, marks, daily activity and visits;
    /// what is posted is read back by the parent on the same server.
    /// </summary>
    public class StaffTests
    {
        /// <summary>A file on the phone for the picker: the server's copies beside the tests.</summary>
        static string OnPhone(string name) => Path.Combine(System.AppContext.BaseDirectory, "CampusData", "files", name);

        /// <summary>
        /// Without keepServer, LoginAs goes through Phone.Fresh: saved preferences are deleted and
        /// the server is reset to its shipped data. Each test therefore starts from the same data
        /// whatever ran before it. The number has one profile, so no profile is picked.
        /// </summary>
        static string Teacher() => Phone.LoginAs("9876500001");

        /// <summary>The parent signs in afterwards on the same server: what the teacher posted stays.</summary>
        static string Parent(string child = "Asha Kumar") => Phone.LoginAs("9876543210", child, keepServer: true);

        /// <summary>Screens that load off the main loop (a real-time delay, a worker thread): shows the page until TEXT is there.</summary>
        static string Until(string text)
        {
            // Polls with show up to 50 more times, 100 ms apart, so it waits about 5 seconds at
            // most. If TEXT never appears, the last screen is still returned, and the caller's
            // next step or assertion is what fails.
            var screen = Phone.Run("show");
            for (int i = 0; i < 50 && !screen.Contains(text); i++)
            {
                Thread.Sleep(100);
                screen = Phone.Run("show");
            }
            return screen;
        }

        [Fact]
        public void HomeworkPostedForASubjectShowsInTheChildsHomework()
        {
            Teacher();
            Phone.Run("tap Post Homework");
            // POST with no class chosen raises an alert, and answer OK dismisses it before the
            // form is used again.
            Assert.Contains("Please select class", Phone.Run("tap POST"));
            Phone.Run("answer OK");
            // The class list loads off the main loop, so picking Grade 5 before it is there would
            // find no such choice.
            Until("Grade 5");
            Phone.Run("pick #5 Grade 5");
            Phone.Run("pick #7 A");
            // Picking the subject fills the editor with that subject's homework already on the
            // server. The text typed next is what gets posted.
            Assert.Contains("editor [] \"Exercise 4.2, questions 1 to 10.\"", Phone.Run("pick #9 Mathematics"));
            Phone.Run("type #11 Learn the 7 times table.");
            Assert.Contains("Homework posted successfully", Phone.Run("tap POST"));
            Phone.Run("answer OK");
            // The parent logs in on the same server, so the homework posted above is what the
            // Homework page reads.
            Parent();
            Assert.Contains("Learn the 7 times table.", Phone.Run("tap Homework"));
        }

        [Fact]
        public void AttendancePostedWithAReasonShowsInTheChildsAttendance()
        {
            Teacher();
            Phone.Run("tap Post Attendance");
            // GET CLASS without a class is refused with an alert, the same way POST is on the
            // homework form.
            Assert.Contains("Please select class", Phone.Run("tap GET CLASS"));
            Phone.Run("answer OK");
            Phone.Run("pick #4 Grade 5");
            Phone.Run("pick #5 A");
            Phone.Run("pick #6 Morning");
            Assert.Contains("row \"Meera Iyer\"", Phone.Run("tap GET CLASS"));
            // The tick at #13 plus the reason at #14 comes back to the parent as Absent (Sick
            // leave), so a tick records an absence with that reason.
            Phone.Run("check #13");
            Phone.Run("pick #14 Sick leave");
            Assert.Contains("Attendance posted successfully", Phone.Run("tap POST"));
            Phone.Run("answer OK");
            Parent();
            Assert.Contains("Absent (Sick leave)", Phone.Run("tap Attendance"));
        }

        [Fact]
        public void SelectAllTicksStudentsWithoutAReasonAndAHolidayClassCannotBePosted()
        {
            Teacher();
            Phone.Run("tap Post Attendance");
            Phone.Run("pick #4 Grade 5");
            Phone.Run("pick #5 A");
            Phone.Run("pick #6 Morning");
            // The patterns allow \r?\n so they match on either newline convention. The row's next
            // line is that student's checkbox, unticked after loading.
            Assert.Matches("row \"Meera Iyer\"\\r?\\n#\\d+ check \\[ \\]", Phone.Run("tap GET CLASS"));
            // Per the test's name, #10 is Select All; after it, the same student's checkbox reads
            // [x].
            Assert.Matches("row \"Meera Iyer\"\\r?\\n#\\d+ check \\[x\\]", Phone.Run("check #10"));
            // another class hides the loaded students and POST until they are loaded again
            Assert.DoesNotContain("\"POST\"", Phone.Run("pick #4 Grade 6"));
            Phone.Run("pick #5 A");
            Phone.Run("pick #6 Morning");
            Phone.Run("tap GET CLASS");
            // Grade 6 A is loaded and POST is tapped, but the server's data makes that day a
            // holiday for the class, so posting is refused.
            Assert.Contains("You can not post attendance on holiday.", Phone.Run("tap POST"));
            Phone.Run("answer OK");
        }

        [Fact]
        public void NoticeWithAnAudioFileForAllShowsInTheChildsNews()
        {
            // The try/finally clears the picked file, so a later test that opens the picker does
            // not get anthem.mp3.
            try
            {
                Teacher();
                Phone.Run("tap Notices");
                Phone.Run("tap + CREATE NOTICE");
                Assert.Contains("Please select notice type.", Phone.Run("tap SUBMIT"));
                Phone.Run("answer OK");
                Phone.Run("pick #5 Announcement");
                Phone.Run("type #7 Sports day practice");
                Phone.Run("type #9 Practice starts at 7 am.");
                // The file command sets which file the picker will return. Tapping attachment then
                // picks it and shows its name.
                Phone.Run("file " + OnPhone("anthem.mp3"));
                Assert.Contains("label \"anthem.mp3\"", Phone.Run("tap attachment"));
                Assert.Contains("Notice saved successfully.", Phone.Run("tap SUBMIT"));
                // Dismissing the saved alert leaves the page on the target step, with All chosen
                // by default.
                Assert.Contains("picker [] {All, Class, Section, Staff} = \"All\"", Phone.Run("answer OK"));
                // The count of 12 comes from the users in the server's shipped data that All
                // reaches.
                Assert.Contains("Notice posted to 12 users.", Phone.Run("tap SUBMIT"));
                Assert.Contains("row \"Sports day practice\"", Phone.Run("answer OK"));
                Parent();
                Phone.Run("tap Latest News");
                Phone.Run("tap Sports day practice");
                Phone.Run("tap Play");
                // Said holds what the shell reported. The anchored pattern requires the last line
                // to be a playing line ending in the file's name.
                Assert.Matches("^playing .*anthem\\.mp3$", Phone.Shell.Said.Last());
            }
            finally
            {
                Plugin.Media.CrossMedia.PickedFile = null;
            }
        }

        [Fact]
        public void NoticeTargetNeedsATickAndTheNextNoticeIsSavedAfterBackingOut()
        {
            // Choosing the Class target with nothing ticked is refused. After backing out twice, a
            // new notice still saves, so the refused one's state does not block the next.
            Teacher();
            Phone.Run("tap Notices");
            Phone.Run("tap + CREATE NOTICE");
            Phone.Run("pick #5 Announcement");
            Phone.Run("type #7 Sports day practice");
            Phone.Run("tap SUBMIT");
            Phone.Run("answer OK");
            Phone.Run("pick #5 Class");
            Assert.Contains("Please select a notice target.", Phone.Run("tap SUBMIT"));
            Phone.Run("answer OK");
            Phone.Run("back");
            Phone.Run("back");
            Phone.Run("tap + CREATE NOTICE");
            Phone.Run("pick #5 Circular");
            Phone.Run("type #7 Library week");
            Assert.Contains("Notice saved successfully.", Phone.Run("tap SUBMIT"));
            Phone.Run("answer OK");
        }

        [Fact]
        public void MarksPostedForAnExamShowInTheChildsResults()
        {
            Teacher();
            Phone.Run("tap Post Results");
            // Next with no class chosen shows the class alert, the same way the other step-one
            // forms do.
            Assert.Contains("Please select class.", Phone.Run("tap Next"));
            Phone.Run("answer OK");
            Phone.Run("pick #6 Grade 5");
            Phone.Run("pick #9 A");
            Phone.Run("pick #12 English");
            // The exam list loads off the main loop, like the homework class list, so the test
            // waits for Mid Term before picking it.
            Until("Mid Term");
            Phone.Run("pick #15 Mid Term");
            // A value of 120 in #24 is refused as not below Maximum Marks. Replacing it with 40
            // lets Next open the marks page.
            Phone.Run("type #24 120");
            Assert.Contains("Maximum Marks should be greater than Pass Marks.", Phone.Run("tap Next"));
            Phone.Run("answer OK");
            Phone.Run("type #24 40");
            Assert.Contains("row \"Asha Kumar | 5A-01\"", Phone.Run("tap Next"));
            // back from the marks and Next again: the page's choices are still sent
            Phone.Run("back");
            Assert.Contains("row \"Asha Kumar | 5A-01\"", Phone.Run("tap Next"));
            // #14 is a mark field on the marks page, so 95 is saved for one of the two students
            // the server reports.
            Phone.Run("type #14 95");
            Assert.Contains("Marks posted for 2 students.", Phone.Run("tap Save and Post"));
            // a new step-1 page starts clear
            Assert.Contains("picker [] {Select Class, Grade 5, Grade 6} = \"Select Class\"", Phone.Run("answer OK"));
            Parent();
            Phone.Run("tap Results");
            // The parent reads the result row for Mid Term. It carries the 95 that was typed.
            Assert.Contains("row \"English | 95 | 10 | A1\"", Phone.Run("tap Mid Term"));
        }

        [Fact]
        public void DailyActivityPostedForAllAndForEachStudentShowsInTheChildsDailyActivity()
        {
            Teacher();
            Phone.Run("tap Post Daily Activity");
            Phone.Run("pick #8 Grade 5");
            Phone.Run("pick #10 A");
            Phone.Run("pick #12 English");
            Assert.Contains("Please select activity", Phone.Run("tap POST FOR EACH STUDENT"));
            Phone.Run("answer OK");
            Phone.Run("pick #14 Classwork");
            Phone.Run("type #16 Read chapter 4 aloud.");
            // Posting for all needs only the activity and details, unlike POST FOR EACH STUDENT,
            // which was refused above without an activity.
            Assert.Contains("Daily activity created successfully", Phone.Run("tap POST FOR ALL STUDENTS"));
            Phone.Run("answer OK");
            // the details travel in the query alone, and a '#' in them does not cut them short
            Phone.Run("pick #12 Mathematics");
            Phone.Run("pick #14 Classwork");
            Phone.Run("type #16 Bring worksheet #3 signed.");
            Assert.Contains("Daily activity created successfully", Phone.Run("tap POST FOR ALL STUDENTS"));
            Phone.Run("answer OK");
            Phone.Run("pick #12 English");
            Phone.Run("pick #14 Assessment");
            Phone.Run("type #16 Spell the new words.");
            var student = Phone.Run("tap POST FOR EACH STUDENT");
            Assert.Contains("STUDENT NAME : Asha Kumar", student);
            // the main page's text is posted for all first
            Assert.Contains("Daily activity created successfully", student);
            Phone.Run("answer OK");
            Phone.Run("type #7 Good reading");
            Phone.Run("type #9 Well done");
            // SAVE AND NEXT stores the first student's details and comments and opens the next
            // student. On the last student, SAVE ends the run.
            Assert.Contains("STUDENT NAME : Meera Iyer", Phone.Run("tap SAVE AND NEXT"));
            Phone.Run("type #9 Practise more");
            Assert.Contains("Activity details saved successfully.", Phone.Run("tap SAVE"));
            Phone.Run("answer OK");
            Parent();
            var work = Phone.Run("tap Daily Activity");
            // All four activities reach the parent: the two posted for all, the one posted before
            // the per-student pages, and the per-student one with its comments.
            Assert.Contains("Classwork | DETAILS : | Read chapter 4 aloud.", work);
            Assert.Contains("Classwork | DETAILS : | Bring worksheet #3 signed.", work);
            Assert.Contains("Assessment | DETAILS : | Spell the new words.", work);
            Assert.Contains("Assessment | DETAILS : | Good reading | COMMENTS : | Well done", work);
        }

        [Fact]
        public void ManageDailyActivityTileOpensItsFormAndItsStudentPage()
        {
            Teacher();
            // The tile opens its form, and Post For Student opens the student page. Two backs
            // return through the form to the home screen, which shows the tile's label.
            Assert.Contains("== Manage Daily Activity", Phone.Run("tap Manage Daily Activity"));
            var students = Phone.Run("tap Post For Student");
            Assert.Contains("== Manage Daily Activity Students", students);
            Assert.Contains("label \"Student\"", students);
            Assert.Contains("button \"Post For Student\"", Phone.Run("back"));
            Assert.Contains("label \"Manage Daily Activity\"", Phone.Run("back"));
        }

        [Fact]
        public void VisitIsRecordedAtTheGpsFixWithItsAddress()
        {
            try
            {
                Teacher();
                Phone.Run("tap Visit Record");
                Assert.Contains("Please enter Visit place", Phone.Run("tap Submit"));
                Phone.Run("answer OK");
                Phone.Run("type #6 Lake View School");
                Phone.Run("type #8 Sports meet planning");
                Phone.Run("gps 13.0418 80.2341");
                Assert.Contains("Your visit to Lake View School is recorded (Near Lake View, Adyar, Chennai (13.0418, 80.2341)).", Phone.Run("tap Submit"));
                Assert.Contains("label \"Visit Record\"", Phone.Run("answer OK"));
            }
            finally
            {
                Plugin.Geolocator.CrossGeolocator.Fix = null;
            }
        }

        [Fact]
        public void VisitWithoutLocationPermissionIsNotSubmitted()
        {
            try
            {
                Teacher();
                Phone.Run("tap Visit Record");
                Phone.Run("type #6 Lake View School");
                Phone.Run("type #8 Sports meet planning");
                Phone.Run("gps 13.0418 80.2341");
                // Permission is denied only after the form is filled, so Submit reaches the
                // permission check rather than a missing-field alert.
                Plugin.Permissions.CrossPermissions.Answer = Plugin.Permissions.Abstractions.PermissionStatus.Denied;
                Assert.Contains("Do you want enable location permission from settings", Phone.Run("tap Submit"));
                // Declining to open settings ends with a refusal, and no visit is recorded.
                Assert.Contains("We can't submit your Visiting request without current location", Phone.Run("answer No"));
                Phone.Run("answer OK");
            }
            finally
            {
                // Granted is put back, since other tests rely on location permission being given.
                Plugin.Permissions.CrossPermissions.Answer = Plugin.Permissions.Abstractions.PermissionStatus.Granted;
                Plugin.Geolocator.CrossGeolocator.Fix = null;
            }
        }
    }
}
