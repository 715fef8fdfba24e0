using System;
using Cydanor.Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPostingPage : ContentPage
    {
        public PaymentPostingPage()
        {
            try
            {
                InitializeComponent();
                // Hidden because the layout draws its own HeaderNavBarView in row 0.
                NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (Exception)
            {
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not just construction, so returning to this screen drops
            // the previous class, section, subject and exam choices; ids go to 0 and names to
            // empty.
            IDForExamPosting.ClassId = 0;
            IDForExamPosting.SectionId = 0;
            IDForExamPosting.SubjectId = 0;
            IDForExamPosting.ExamID = 0;
            IDForExamPosting.SelectedClass = string.Empty;
            IDForExamPosting.SelectedSection = string.Empty;
            IDForExamPosting.SelectedSubject = string.Empty;
            IDForExamPosting.SelectedExam = string.Empty;
        }
    }
}
