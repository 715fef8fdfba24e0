/*
 * Replaces the renderer for every Label in the app, so all labels on Android draw with one font
 * loaded from the bundled assets.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.Label), typeof(Cydanor.Droid.LabelFontRenderer))]
namespace Cydanor.Droid
{
   public class LabelFontRenderer : LabelRenderer
    {
        public LabelFontRenderer() : base()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            // Runs after the base call because Control exists only then; the typeface is read from
            // the assets each time a label gets a new element.
            Control.Typeface = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "HelveticaNeueLTStdMd.otf");
        }
    }
}
