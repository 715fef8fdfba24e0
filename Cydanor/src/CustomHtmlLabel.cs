/*
 * A Label subclass that adds nothing to the base Label.
 */
using Xamarin.Forms;

namespace Cydanor
{
    public class CustomHtmlLabel : Label
    {
        public CustomHtmlLabel()
        {
        }
    }
}
