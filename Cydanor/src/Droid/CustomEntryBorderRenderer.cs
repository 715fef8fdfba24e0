/*
 * Draws a gray rounded border around every Entry on Android and centers its text vertically.
 */
using Android.Graphics.Drawables;
using Cydanor.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Entry), typeof(CustomEntryBorderRenderer))]
namespace Cydanor.Droid { 
    public class CustomEntryBorderRenderer : EntryRenderer
    {
        /// <summary>
        /// The border is applied in the property-change handler, so a new drawable is created and
        /// set each time any element property changes.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            base.OnElementPropertyChanged(sender, e);

            SetBorder();
        }

        private void SetBorder() {
            var shape = new GradientDrawable();
            shape.SetCornerRadius(10f);
            shape.SetStroke(2, Color.Gray.ToAndroid());

            Control.SetBackground(shape);
            Control.SetPadding(15, 0, 15, 0);
            Control.SetWidth(100);
            Control.Gravity = Android.Views.GravityFlags.CenterVertical;
        }
    }
}
