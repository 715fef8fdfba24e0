// Stand-in for Acr.UserDialogs (not served by NuGet here): the loading overlay. Nothing is drawn;
// the state is kept in UserDialogs.IsLoading / LoadingText for the host to show.
namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        /// <summary>True while the loading overlay is up.</summary>
        public static bool IsLoading { get; private set; }

        /// <summary>The overlay's text while it is up, else null.</summary>
        public static string LoadingText { get; private set; }

        public static IUserDialogs Instance { get; } = new UserDialogsImplementation();

        private sealed class UserDialogsImplementation : IUserDialogs
        {
            public void ShowLoading(string title = null)
            {
                IsLoading = true;
                LoadingText = title;
            }

            public void HideLoading()
            {
                IsLoading = false;
                LoadingText = null;
            }
        }
    }

    public interface IUserDialogs
    {
        void ShowLoading(string title = null);
        void HideLoading();
    }
}
