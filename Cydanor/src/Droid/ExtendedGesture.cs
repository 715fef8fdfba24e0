using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Cydanor;
using Cydanor.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ExtSwipe), typeof(ExtendedGesture))]
namespace Cydanor.Droid
{
    public class ExtendedGesture : ImageRenderer
    {

        public float X1 { get; set; }
        public float X2 { get; set; }
        public float Y1 { get; set; }
        public float Y2 { get; set; }

        public ExtSwipe SwipeableImage { get; set; }


        /// <summary>
        /// Down records the start point. Returning true keeps the later events of that gesture
        /// coming here.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.ActionMasked == MotionEventActions.Down) {

                X1 = e.GetX();
                Y1 = e.GetY();
                return true;
            }
 

            // Only the up event is compared with the start point, so one drag raises at most one
            // swipe.
            if (e.ActionMasked != MotionEventActions.Up) {
                return base.OnTouchEvent(e);
            }
            X2 = e.GetX();
            Y2 = e.GetY();

            var deltaX = X1 - X2;
            var deltaY = Y1 - Y2;

            var deltaXAbs = Math.Abs(deltaX);
            var deltaYAbs = Math.Abs(deltaY);

            // The larger distance picks the axis, and a tie counts as vertical unless nothing moved. Screen Y grows
            // downward, so Y1 > Y2 means the finger moved up.
            if (deltaXAbs > deltaYAbs)
            {
                if (X1 > X2)
                {
                    SwipeableImage.RaiseSwipedLeft();
                }
                else
                {
                    SwipeableImage.RaiseSwipedRight();
                }
            }
            else if (deltaYAbs > 0)
            {
                if (Y1 > Y2)
                {
                    SwipeableImage.RaiseSwipedUp();
                }
                else
                {
                    SwipeableImage.RaiseSwipedDown();
                }
            }

            return base.OnTouchEvent(e);


        }

        protected override void OnElementChanged(ElementChangedEventArgs<Image> ev)
        {
            base.OnElementChanged(ev);
            SwipeableImage = (ExtSwipe)ev.NewElement;
        }
    }
}
