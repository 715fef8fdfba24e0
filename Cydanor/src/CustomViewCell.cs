/*
 * Declares an empty Grid subclass with a do-nothing constructor.
 */
using Xamarin.Forms;

namespace Cydanor
{
    public class CustomViewCell : Grid
    {
        public CustomViewCell()
        {
        }
    }
}
