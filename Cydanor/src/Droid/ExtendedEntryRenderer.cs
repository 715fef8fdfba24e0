/*
 * Makes an Entry's native background transparent once its control has been created.
 */
using Xamarin.Forms;
using Cydanor;
using Xamarin.Forms.Platform.Android;
using Cydanor.Droid;
using Android.Graphics;

namespace Cydanor.Droid
{
    public class ExtendedEntryRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
        }
    }
}
