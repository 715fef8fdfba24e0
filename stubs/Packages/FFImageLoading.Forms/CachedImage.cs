// Stand-in for FFImageLoading.Forms (not served by NuGet here): CachedImage is a plain
// Xamarin.Forms Image; there is no cache and no downsampling, the settings are only kept.
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty DownsampleToViewSizeProperty =
            BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public bool DownsampleToViewSize
        {
            get { return (bool)GetValue(DownsampleToViewSizeProperty); }
            set { SetValue(DownsampleToViewSizeProperty, value); }
        }

        /// <summary>Transformations to apply to the image (XAML adds them as children); not applied here.</summary>
        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
    }
}

namespace FFImageLoading.Work
{
    /// <summary>An image transformation, such as FFImageLoading.Transformations.CircleTransformation.</summary>
    public interface ITransformation
    {
    }
}

namespace FFImageLoading
{
    // The app only imports this namespace (using FFImageLoading;) and calls nothing in it.
    internal static class NamespaceMarker
    {
    }
}
