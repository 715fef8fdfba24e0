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
            ClearExamPosting();
        }

        void ClearExamPosting()
        {
            // Runs once for each new page, so a new posting starts with ids 0 and names empty;
            // returning to this screen keeps the class, section, subject and exam its pickers
            // still show.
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
