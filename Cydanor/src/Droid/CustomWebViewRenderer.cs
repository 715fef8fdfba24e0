/*
 * Renders the shared custom web view as an Android WebView with JavaScript on and pages scaled to
 * fit the screen width. Once the native control exists it always opens one fixed address, whatever
 * source the shared element sets.
 */
using Android.Content;
using Android.Webkit;
using Cydanor;
using Cydanor.Droid;
using Xamarin;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomWebView), typeof(CustomWebViewRenderer))]
namespace Cydanor.Droid
{
    public class CustomWebViewRenderer : WebViewRenderer
    {
        Android.Webkit.WebView mWebView;

        public CustomWebViewRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            // The base call creates the native WebView, so Control is only usable after it.
            base.OnElementChanged(e);

            mWebView = Control;

            mWebView.Settings.JavaScriptEnabled = true;

            // Together these two settings load a page zoomed out to its full layout width instead
            // of at its natural scale.
            mWebView.Settings.LoadWithOverviewMode = true;
            mWebView.Settings.UseWideViewPort = true;
            mWebView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);

            // This runs on every element change, so the fixed page reloads each time the renderer
            // gets a new element.
            mWebView.LoadUrl("https://youtu.be/mA_Q2DvUmLo");
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }

    }
}
