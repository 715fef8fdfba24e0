/*
 * Replaces the native background of every Picker on Android with a plain GradientDrawable.
 */
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Cydanor.Droid;

[assembly: ExportRenderer(typeof(Picker), typeof(Cydanor.Droid.DroidPickerControlRenderer))]
namespace Cydanor.Droid {
    public class DroidPickerControlRenderer : PickerRenderer
    {
        public DroidPickerControlRenderer()
        {
        }


        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);


            var gd = new GradientDrawable();

            // A zero-width stroke draws no border, so the color given here has no visible effect.
            gd.SetStroke(0, Android.Graphics.Color.LightGray);

            this.Control.SetBackgroundDrawable(gd);
        }
    }
}
