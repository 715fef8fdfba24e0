/*
 * Gives shared code the base URL of the app's bundled Android assets.
 */
using Cydanor.Droid.Renderer;

namespace Cydanor.Droid.Renderer
{
	public class BaseUrl_Android : IBaseUrl
	{
		public string Get() => "file:///android_asset/";
	}
}
