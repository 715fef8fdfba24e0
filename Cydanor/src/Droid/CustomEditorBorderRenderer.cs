/*
 * Gives every Editor on Android a gray, 2-pixel, rounded border drawn as its native background,
 * with text aligned to the start.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Cydanor.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Editor), typeof(CustomEditorBorderRenderer))]

namespace Cydanor.Droid {

    public class CustomEditorBorderRenderer : EditorRenderer
    {

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e) {
            base.OnElementChanged(e);

            Control.TextAlignment = Android.Views.TextAlignment.TextStart;

            SetBorder();
        }

        private void SetBorder() {
            // The GradientDrawable replaces the default background entirely. The 15-pixel side
            // padding keeps text inside the 10-radius corners.
            var shape = new GradientDrawable();
            shape.SetCornerRadius(10f);
            shape.SetStroke(2, Color.Gray.ToAndroid());

            Control.SetBackground(shape);
            Control.SetPadding(15, 0, 15, 0);
            Control.SetWidth(100);
            Control.Gravity = Android.Views.GravityFlags.Start;
        }
    }
}
