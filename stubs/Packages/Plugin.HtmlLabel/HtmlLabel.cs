// Stand-in for Plugin.HtmlLabel (not served by NuGet here): a Label whose Text holds HTML.
// Nothing renders HTML here, so the text is kept as it is.
using Xamarin.Forms;

namespace Plugin.HtmlLabel
{
    public class HtmlLabel : Label
    {
    }
}
