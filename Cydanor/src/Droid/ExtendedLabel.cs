/*
 * Renders a label's text as HTML in the native Android TextView, so formatted spans are shown.
 */
using System;
using Android.Content;
using Android.Text;
using Android.Widget;
using Cydanor;
using Cydanor.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Cydanor.Droid
{
    public class ExtendedLabel : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            try
            {
                // A plain Label fails the cast, and null text fails in ToString. Both land in the
                // catch, which only logs, leaving default rendering.
                var mylabel = (ExtLabel)Element;
                if (mylabel == null) return;
                Control.SetText(Html.FromHtml(mylabel.Text.ToString()), TextView.BufferType.Spannable);
                // Allows up to 500 lines so long HTML content is not cut short.
                Control.SetMaxLines(500);
            }
            catch (Exception e1)
            {
                Console.WriteLine(e1.Message);
            }


        }
    }
}
