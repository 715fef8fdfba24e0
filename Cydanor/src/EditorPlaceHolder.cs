using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// Editor subclass; Placeholder, Text and TextColor are Editor's own bindable properties.
    /// </summary>
    public class EditorPlaceHolder : Editor
    {
        public EditorPlaceHolder()
        {
        }
    }
}
