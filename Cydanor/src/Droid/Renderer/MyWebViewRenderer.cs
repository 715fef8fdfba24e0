/*
 * Configures the native WebView to lay pages out at full width and fit them to the screen. Pinch
 * zoom is enabled, but the on-screen zoom buttons are hidden.
 */
using Android.Webkit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Cydanor.Droid.Renderer {
    public class MyWebViewRenderer : WebViewRenderer {
        Android.Webkit.WebView webView;
        public MyWebViewRenderer() {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e) {
            base.OnElementChanged(e);
            webView = Control;


            webView.Settings.UseWideViewPort = true;
            webView.Settings.LoadWithOverviewMode = true;
            webView.Settings.SetSupportZoom(true);
            webView.Settings.BuiltInZoomControls = true;
            // Built-in zoom must be on for pinch gestures; turning DisplayZoomControls off only
            // hides the buttons.
            webView.Settings.DisplayZoomControls = false;

            SetNativeControl(webView);
        }
    }
}
