/*
 * Code-behind that builds the menu button view and logs any load error.
 */
using Xamarin.Forms;

namespace Cydanor
{
    public partial class MenuButtonView : ContentView
    {
        public MenuButtonView()
        {
            try
            {
                // A failure inside InitializeComponent is logged and not rethrown, so the view is
                // still constructed.
                InitializeComponent();
            }
            catch (System.Exception ex) { Logger.SendErrorLog(ex); }
        }
    }
}
