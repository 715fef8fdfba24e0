using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.App;
using Android.Util;
using Android.Graphics;
namespace Cydanor
{
	/// <summary>
	/// Entry subclass, so the Android project can target it separately.
	/// </summary>
	public class CustomEntryBorder : Entry
	{

		public CustomEntryBorder()
		{

		}
	}
}
