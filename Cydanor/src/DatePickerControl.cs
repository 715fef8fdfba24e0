/*
 * Subclasses the Xamarin.Forms DatePicker and adds no members or behavior of its own.
 */
using Xamarin.Forms;
namespace Cydanor
{
	public class DatePickerControl : DatePicker
	{
		public DatePickerControl()
		{

		}
	}
}
