using System;
using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// Image that reports swipes. The platform gesture code (Droid/ExtendedGesture.cs) works out
    /// the direction and calls the matching Raise method.
    /// </summary>
    public class ExtSwipe : Image
    {
        public event EventHandler SwipedUp;
        public event EventHandler SwipedDown;
        public event EventHandler SwipedLeft;
        public event EventHandler SwipedRight;

        public ExtSwipe()
        {
        }

        public void RaiseSwipedUp()
        {
            SwipedUp?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseSwipedDown()
        {
            SwipedDown?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseSwipedLeft()
        {
            SwipedLeft?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseSwipedRight()
        {
            SwipedRight?.Invoke(this, EventArgs.Empty);
        }
    }
}
