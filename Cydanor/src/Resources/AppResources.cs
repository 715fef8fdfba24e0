namespace Cydanor.Resources
{
    /// <summary>
    /// The app's texts. Only the English texts are here, so every language shows them.
    /// </summary>
    public class AppResources
    {
        public static string ViewProfile => "View Profile";
        public static string Name => "Name";
        public static string Role => "Role";
        public static string Class => "Class";
        public static string ChangeInstitute => "Change Institute";
        public static string PoweredBy => "Powered by";
        public static string ChangeLanguage => "Change Language";
        public static string ChangeLanguageMSG => "Do you want to change the language?";
        public static string Yes => "Yes";
        public static string No => "No";
    }
}
