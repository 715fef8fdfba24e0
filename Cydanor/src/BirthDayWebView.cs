/*
 * A WebView subclass that adds nothing beyond a parameterless constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    public class BirthDayWebView:WebView
    {
        public BirthDayWebView() { }

    }
}
