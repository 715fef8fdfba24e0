using System.Threading.Tasks;
using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// Alerts on the current page, and the saved login.
    /// </summary>
    public static class Utilities
    {
        public static Task ShowOkAlertAsync(string message)
        {
            return Application.Current.MainPage.DisplayAlert("Cydanor", message, "OK");
        }

        public static void ShowOkAlert(string message)
        {
            ShowOkAlertAsync(message);
        }

        public static Task<bool> ShowYesNowAlert(string message)
        {
            return Application.Current.MainPage.DisplayAlert("Cydanor", message, "Yes", "No");
        }

        /// <summary>
        /// Forgets the login that OTP verification saved; the institute and the language stay.
        /// </summary>
        public static void RemoveUserPreference()
        {
            var preferences = DependencyService.Get<IUserPreferences>();
            foreach (var key in new[] { "UserId", "UsersList", "RoleId", "MobileNumber" })
                preferences.SetString(key, string.Empty);
        }
    }
}
