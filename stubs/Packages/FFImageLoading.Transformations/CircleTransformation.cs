// Stand-in for FFImageLoading.Transformations (not served by NuGet here): the circle crop a
// CachedImage lists in XAML. Nothing is drawn here, so it only marks the image as round.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
    }
}
