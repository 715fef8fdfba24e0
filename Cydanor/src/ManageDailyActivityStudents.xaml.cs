/*
 * Sets up a content page by loading its XAML layout and then giving it a fixed title.
 */
namespace Cydanor
{
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    public partial class ManageDailyActivityStudents : global::Xamarin.Forms.ContentPage
    {
        public ManageDailyActivityStudents()
        {
            this.InitializeComponent();
            this.Title = "Manage Daily Activity Students";
        }
    }
}
