/*
 * A Label subclass that adds nothing but an empty constructor.
 */
using Xamarin.Forms;

namespace Cydanor
{
    public class FontLabel : Label
    {
        public FontLabel()
        {
        }
    }
}
