using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// Entry subclass that the Android renderer (Droid/ExtendedEntryRenderer.cs) draws without the
    /// platform underline.
    /// </summary>
    public class ExtendedEntry : Entry
    {
        public ExtendedEntry()
        {
        }
    }
}
