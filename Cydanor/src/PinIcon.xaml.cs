/*
 * Code-behind for a XAML content view, compiled ahead of time, that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PinIcon : ContentView
	{
		public PinIcon ()
		{
			InitializeComponent ();
		}
	}
}
