/*
 * Declares an empty Enums class, a string extension, and two static classes whose properties act
 * as process-wide holders for the ids and names of a fee-management or exam-posting selection.
 * Those static values start at 0 or null and keep whatever was last assigned, shared by every
 * caller.
 */
namespace Cydanor.Business
{
    public class Enums
    {
        public Enums()
        {
            
        }

    }

    public static class Helpers
    {
        /// <summary>
        /// As an extension method it can be called on a null reference. It returns true for null,
        /// empty or whitespace-only text.
        /// </summary>
        public static bool IsEmpty(this string str)
        {
            return string.IsNullOrEmpty(str) || string.IsNullOrWhiteSpace(str);
        }
    }

    public static class IDForFeeManagement
    {
        public static int secId { get; set; }
        public static int AcaId { get; set; }
        public static int ClassId { get; set; }
        public static int SectionId { get; set; }
        public static int termId { get; set; }
        public static int typeId { get; set; }

        public static int StudenID { get; set; }
    }

    public static class IDForExamPosting
    {
        public static int ClassId { get; set; }
        public static int SectionId { get; set; }
        public static int SubjectId { get; set; }
        public static int ExamID { get; set; }

        public static string SelectedClass { get; set; }
        public static string SelectedSection { get; set; }
        public static string SelectedSubject { get; set; }
        public static string SelectedExam { get; set; }

    }
        
}
