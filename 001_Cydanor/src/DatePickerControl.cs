using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.App;
using Android.Util;
namespace Cydanor
{
	/// <summary>
	/// Date picker subclass, so the Android project can target it separately.
	/// </summary>
	public class DatePickerControl : DatePicker
	{
		public DatePickerControl()
		{

		}
	}
}
