/*
 * Subclasses the Xamarin.Forms Entry and adds no members or behavior of its own.
 */
using Xamarin.Forms;
namespace Cydanor
{
	public class CustomEntryBorder : Entry
	{

		public CustomEntryBorder()
		{

		}
	}
}
