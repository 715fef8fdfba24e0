/*
 * Subclasses the support FileProvider without changes, providing a named provider type for content
 * URIs.
 */
using Android.Support.V4.Content;
using Android.Net;
using Cydanor.Droid.Renderer;
using Xamarin.Forms.Platform.Android;
using Cydanor;

namespace Cydanor.Droid.Renderer
{
    public class GenericFileProvider : FileProvider
    {
       


    }

}
