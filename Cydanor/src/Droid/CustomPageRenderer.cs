/*
 * Maps the nested custom page type to a renderer that adds nothing, so those pages use the default
 * Android page rendering.
 */
using Cydanor;
using Cydanor.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(MyCustomPage.CustomPage), typeof(CustomPageRenderer))]
namespace Cydanor.Droid
{
    public class CustomPageRenderer : PageRenderer
    {
    }
}
