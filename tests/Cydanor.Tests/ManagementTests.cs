/*
 * Logs in as the management number and walks through the attendance, result and fee reports and
 * the timetable. It picks values in numbered pickers, taps GET, Search or Submit, and checks rows
 * and labels on the screens that open. The Alert helper cuts the alert out of the current screen
 * and dismisses it, so a test can check a validation message and go on to the next choice. Each
 * test checks the missing choices in the order the page asks for them.
 */
using Xunit;

namespace Cydanor.Tests
{
    /// <summary>
    /// Management reading the attendance, result and fee reports and the timetable, on
    /// the server's data as shipped.
    /// </summary>
    public class ManagementTests
    {
        /// <summary>
        /// Every test starts with this login; the menu screen it returns is not used.
        /// </summary>
        static string Management() => Phone.LoginAs("9876500002");

        /// <summary>Answers the open alert and returns its line.</summary>
        static string Alert()
        {
            // Takes the screen text from the first "! alert" to the end, so later lines may come
            // along, which Contains checks allow. With no alert showing, IndexOf gives -1 and
            // Substring throws, so the test fails.
            var alert = Phone.Screen.Substring(Phone.Screen.IndexOf("! alert"));
            Phone.Run("answer OK");
            return alert;
        }

        // The student-wise report opens the attendance detail, not the result one
        [Fact]
        public void StudentWiseAttendanceReportOpensTheStudentsAttendance()
        {
            Management();
            Phone.Run("tap Attendance Report");
            // Picker #5 is the report kind, #7 the class and #9 the section. Element #7 on the
            // student list opens Kiran Rao's attendance detail, with 83.33 as the figure.
            Phone.Run("pick #5 Student-wise");
            Phone.Run("pick #7 Grade 5");
            Phone.Run("pick #9 B");
            var list = Phone.Run("tap GET");
            Assert.StartsWith("== Attendance Report", list);
            Assert.Contains("row \"Divya Nair\"", list);
            var detail = Phone.Run("tap #7");
            Assert.Contains("label \"Kiran Rao\"", detail);
            Assert.Contains("label \"Attendance summary for this academic year:\"", detail);
            Assert.Contains("label \"83.33\"", detail);
        }

        [Fact]
        public void AttendanceReportAsksForEachChoiceAndFiltersByClass()
        {
            Management();
            Phone.Run("tap Attendance Report");
            Phone.Run("tap GET");
            // GET with nothing picked asks for the report first, and then for the type once
            // Class-wise is set; the Student-wise pick at the end, with no section, asks for the
            // section.
            Assert.Contains("Please select report.", Alert());
            Phone.Run("pick #5 Class-wise");
            Phone.Run("tap GET");
            Assert.Contains("Please select type.", Alert());
            // Picker #11 is the type: Today Absentees lists the absent students of Grade 5, and
            // Attendance Report gives per-section rows for Grade 5 only, where 91.67 matches 5.5
            // out of 6 as a percent.
            Phone.Run("pick #11 Today Absentees");
            Phone.Run("pick #7 Grade 5");
            var today = Phone.Run("tap GET");
            Assert.Contains("row \"Meera Iyer | Grade 5 | A\"", today);
            Phone.Run("back");
            Phone.Run("pick #11 Attendance Report");
            var summary = Phone.Run("tap GET");
            Assert.Contains("row \"Grade 5 | B | 6 | 5.5 | 91.67\"", summary);
            Assert.DoesNotContain("Grade 6", summary);
            Phone.Run("back");
            Phone.Run("pick #5 Student-wise");
            Phone.Run("tap GET");
            Assert.Contains("Please select section.", Alert());
        }

        [Fact]
        public void ResultReportShowsTheStudentsMarksAsTableAndChart()
        {
            Management();
            Phone.Run("tap Result Report");
            Phone.Run("pick #5 Grade 5");
            Phone.Run("pick #7 A");
            // Picker #11 chooses Tabular or Graphical and #9 the exam. With no exam picked the
            // table lists each exam, Mid Term and Unit Test 1; after Mid Term is picked, the chart
            // holds only that exam's marks.
            Phone.Run("pick #11 Tabular");
            Phone.Run("tap GET");
            var table = Phone.Run("tap #5");
            Assert.Contains("label \"Asha Kumar\"", table);
            Assert.Contains("row \"Mid Term | Subject | Marks | Grade | Mathematics | 88 | A2", table);
            Assert.Contains("row \"Unit Test 1 |", table);
            Phone.Run("back");
            Phone.Run("back");
            Phone.Run("pick #9 Mid Term");
            Phone.Run("pick #11 Graphical");
            Phone.Run("tap GET");
            var chart = Phone.Run("tap #5");
            Assert.Contains("chart Mathematics 88, English 79, Science 91", chart);
            Assert.DoesNotContain("Unit Test 1", chart);
        }

        [Fact]
        public void ResultReportNeedsClassSectionAndReportType()
        {
            Management();
            Phone.Run("tap Result Report");
            Phone.Run("tap GET");
            // Each GET names the first missing choice: the class, then the section, then the
            // report type.
            Assert.Contains("Please select class.", Alert());
            Phone.Run("pick #5 Grade 6");
            Phone.Run("tap GET");
            Assert.Contains("Please select section.", Alert());
            Phone.Run("pick #7 A");
            Phone.Run("tap GET");
            Assert.Contains("Please select report type.", Alert());
        }

        // The section id alone picks the students
        [Fact]
        public void FeeSummaryDrillsDownToOneStudentsFees()
        {
            Management();
            Phone.Run("tap Fee Summary");
            // Splitting on braces takes the text inside the first {...} on the screen, the item
            // list of picker #4, and picks it whole, which works when that list holds one item.
            Phone.Run("pick #4 " + Phone.Screen.Split('{', '}')[1]);
            var classes = Phone.Run("tap Search");
            // 266000 is the total across the classes. In each row the last figure is the first
            // minus the second: 114000 - 14000 = 100000 for Grade 6 and 38000 - 10000 = 28000 for
            // Ravi Kumar, after #13 and #6 open a class and a section.
            Assert.Contains("row \"Grade 6 | 114000 | 14000 | 100000\"", classes);
            Assert.Contains("label \"266000\"", classes);
            Phone.Run("tap #13");
            var students = Phone.Run("tap #6");
            Assert.Contains("row \"Ravi Kumar | 38000 | 10000 | 28000\"", students);
            var fees = Phone.Run("tap #8");
            Assert.Contains("label \"6A-01\"", fees);
            Assert.Contains("row \"Tuition Fee (Term 1) | 15000 | 10000 | 5000", fees);
            Assert.Contains("label \"28000\"", fees);
        }

        [Fact]
        public void TimetableShowsAClassAndAStaffWeek()
        {
            Management();
            Phone.Run("tap Time Table");
            Phone.Run("tap Submit");
            Assert.Contains("Please select Class", Alert());
            Phone.Run("pick #6 Grade 5");
            Phone.Run("tap Submit");
            Assert.Contains("Please select Section", Alert());
            Phone.Run("pick #7 B");
            // Submit asks for the Class and then the Section, and Grade 5 B shows its periods with
            // their times. On the Staff tab picker #6 holds the staff name, and Vikram Menon's
            // week must show SCI and no MATH.
            Assert.Contains("row \"Period 1 | 09:00-09:45 |", Phone.Run("tap Submit"));
            Phone.Run("tap Staff");
            Phone.Run("tap Submit");
            Assert.Contains("Please select Staff Name", Alert());
            Phone.Run("pick #6 Vikram Menon");
            var staff = Phone.Run("tap Submit");
            Assert.Contains("| Grade 6 A | SCI\"", staff);
            Assert.DoesNotContain("MATH", staff);
        }
    }
}
