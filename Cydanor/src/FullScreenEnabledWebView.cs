using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// WebView subclass for pages that show video or payment pages full screen; Source and the
    /// Navigating event are WebView's own.
    /// </summary>
    public class FullScreenEnabledWebView : WebView
    {
        public FullScreenEnabledWebView()
        {
        }
    }
}
