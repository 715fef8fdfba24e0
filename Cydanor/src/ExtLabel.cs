using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// Label subclass whose Text the Android renderer (Droid/ExtendedLabel.cs) shows as HTML.
    /// Elsewhere it is a plain Label and shows the text as it is.
    /// </summary>
    public class ExtLabel : Label
    {
        public ExtLabel()
        {
        }
    }
}
