/*
 * Page titled Manage Daily Activity; its click handler pushes a new ManageDailyActivityStudents
 * page onto the navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Cydanor.Business;

namespace Cydanor
{
    public partial class ManageDailyActivity : ContentPage
    {
        void Handle_Clicked(object sender, System.EventArgs e)
        {

            Navigation.PushAsync(new ManageDailyActivityStudents());
        }
        public ManageDailyActivity()
        {
            InitializeComponent();
            // Set after InitializeComponent, so it overrides any title given in the XAML.
            Title = "Manage Daily Activity";
        }
    }
}
