/*
 * Declares a web view subclass that adds nothing beyond the base WebView.
 */
namespace Cydanor
{
    using Xamarin.Forms;

    public class MyWebView : WebView
    {
        public MyWebView() { 
        }
    }
}
