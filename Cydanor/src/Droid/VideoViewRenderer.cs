/*
 * Hosts video playback in a native VideoSurface and hands that surface to the shared media
 * manager's video player. A new surface is created on first attach and again whenever the
 * element's Source changes. Each time, it replaces both the native control and the player's render
 * target. Measuring copies the measured width and height onto the surface's layout parameters
 * before the base measure runs.
 */
using System;
using Android.Content;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Cydanor.Droid
{
    public class VideoViewRenderer : ViewRenderer<VideoView, VideoSurface>
    {
        
        VideoSurface _videoSurface;

      

        public static async void Init()
        {
            var now = DateTime.Now; 
        }

      

        protected override void OnElementChanged(ElementChangedEventArgs<VideoView> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
            {
                _videoSurface = new VideoSurface(this.Context);
                SetNativeControl(_videoSurface);
                
                CrossMediaManager.Current.VideoPlayer.RenderSurface = _videoSurface;

            }
         

        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A new surface is created for each Source change, so the player always renders into
            // the current native control.
            if (e.PropertyName == VideoView.SourceProperty.PropertyName)
            {
                _videoSurface = new VideoSurface(this.Context);
                SetNativeControl(_videoSurface);
               
                CrossMediaManager.Current.VideoPlayer.RenderSurface = _videoSurface;
            }
        }


        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Depends on _videoSurface already existing from OnElementChanged. MeasureSpec.GetSize
            // strips the mode bits, so an exact spec of 720 yields 720.
            var supportVidLayoutParams = _videoSurface.LayoutParameters;
            supportVidLayoutParams.Height = Android.Views.View.MeasureSpec.GetSize(heightMeasureSpec);
            supportVidLayoutParams.Width = Android.Views.View.MeasureSpec.GetSize(widthMeasureSpec);
            _videoSurface.LayoutParameters = supportVidLayoutParams;
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }
    }
}
