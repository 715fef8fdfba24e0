/*
 * A Xamarin.Forms page whose XAML is compiled at build time and loaded by the constructor.
 */
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPage : ContentPage
    {
        public MyPage()
        {
            // Builds the XAML-declared controls, so any later code using them must follow this
            // call.
            InitializeComponent();
        }
    }
}
