/*
 * Thin wrappers over the Acr.UserDialogs loading overlay: ShowProgress shows it with a message,
 * and HideProgress removes it.
 */
using Acr.UserDialogs;

namespace Cydanor
{
    /// <summary>
    /// The loading indicator.
    /// </summary>
    public static class ProgressDialog
    {
        public static void ShowProgress(string message)
        {
            UserDialogs.Instance.ShowLoading(message);
        }

        public static void HideProgress()
        {
            UserDialogs.Instance.HideLoading();
        }
    }
}
