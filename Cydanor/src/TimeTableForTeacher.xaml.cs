/*
 * Loads the teacher timetable page's XAML layout and hides its navigation bar, logging any
 * construction error instead of throwing it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Cydanor
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class TimeTableForTeacher : ContentPage
  {
    //--- Main Constructor ---//
    public TimeTableForTeacher()
    {
      try
      {
        InitializeComponent();

        NavigationPage.SetHasNavigationBar(this, false);
      }
      catch (Exception eMessage)
      {
        // The page is still created after a failure, possibly without its layout.
        Logger.SendErrorLog(eMessage);
      }
    }
  }
}
