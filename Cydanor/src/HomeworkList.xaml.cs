/*
 * Code-behind for a page that hides its navigation bar, builds its XAML layout, and hands download
 * button taps to the bound view model.
 */
using System;
using Xamarin.Forms;

namespace Cydanor
{
    public partial class HomeworkList : ContentPage
    {
        private  void Download_Clicked(object sender, EventArgs e)
        {
            var btn = sender as Button;
            (BindingContext as HomeWorkViewModel).DownloadDocumentCommandExecute(btn.CommandParameter as Business.HomeWork);
        }
        public HomeworkList()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();                 
               
            }
            catch (Exception)
            {
                
            }
        }
      
    }
}
