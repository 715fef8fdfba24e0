/*
 * Restyles every Xamarin.Forms DatePicker on Android as plain black text at size 12, with no
 * native background, zero margins and a small left inset.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Cydanor.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
[assembly: ExportRenderer(typeof(Xamarin.Forms.DatePicker), typeof(CustomDatePickerRenderer))]
namespace Cydanor.Droid
{
    public class CustomDatePickerRenderer : DatePickerRenderer
    {
       
        public static void Init()
        {

        }
         

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.DatePicker> e)
        {
            base.OnElementChanged(e);

            // Styling is applied only when the renderer is first attached to an element.
            if (e.OldElement == null)
            {
                Control.Background = null;
                // Margins are copied from the control's current layout parameters and zeroed, then
                // set on both the renderer and the control; the 15-pixel left padding keeps the
                // date text off the edge.
                var margins = new ViewGroup.MarginLayoutParams(Control.LayoutParameters);
                margins.SetMargins(0, 0, 0, 0);

                LayoutParameters = margins;
                Control.LayoutParameters = margins;
                Control.SetPadding(15, 0, 0, 0);
                SetPadding(0, 0, 0, 0);

                Control.TextSize = 12;
                Control.SetTextColor(Android.Graphics.Color.ParseColor("#000000"));
            }

        }

      
    }

}
