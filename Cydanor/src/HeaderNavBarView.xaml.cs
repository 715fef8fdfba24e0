/*
 * Content view for a header navigation bar whose layout comes from its compiled XAML.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HeaderNavBarView : ContentView
	{
		public HeaderNavBarView ()
		{
			try
			{
				// Any exception thrown while loading the layout is caught and dropped, so
				// construction still completes.
				InitializeComponent ();
            }
            catch (Exception)
            {
            }
        }
	}
}
