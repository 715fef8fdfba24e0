/*
 * Shows a report's student list and opens a student's detail page from it. The view model takes
 * the list from the session when it is created, and sets its title from the session's report type.
 * A View button forwards its parameter to the view model's command, which stores the student in
 * the session and pushes the detail page for that report type.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using FactoryLib;
using Cydanor.Business;

namespace Cydanor
{
    public partial class ManagementAttendanceStudentList : ContentPage
    {
        #region Constructor
        public ManagementAttendanceStudentList()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Resets the shared App.IsListTapped flag each time this page becomes visible.
            App.IsListTapped = false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clears the session list when the page leaves; the view model keeps the reference it
            // copied at construction.
            Session.Instance.AttendenceStudentList = null;
        }
        #endregion
        void View_Clicked(System.Object sender, System.EventArgs e)
        {
            (BindingContext as ManagementAttendanceStudentListViewModel).ViewStudentAttendanceDetailCommand.Execute((sender as Xamarin.Forms.Button).CommandParameter);
        }
    }
    
    public class ManagementAttendanceStudentListViewModel : ViewModelBase
    {
        /// <summary>
        /// Read once when the view model is constructed, so later session changes reach the binding
        /// only through the StudentList setter.
        /// </summary>
        private List<Student> _studentList = Session.Instance.AttendenceStudentList;
       
        public List<Student> StudentList
        {
            get { return _studentList; }
            set
            {
                _studentList = value;
                OnPropertyChanged(nameof(StudentList));
            }
        }
        private Student _selectedStudent;
        public Student SelectedStudent
        {
            get { return _selectedStudent; }
            set
            {
                _selectedStudent = value;
                OnPropertyChanged(nameof(SelectedStudent));
            }
        }
        #region Constructor
        public ManagementAttendanceStudentListViewModel()
        {
            // Any report type other than Attendance gets the "Result Report" title.
            if(Session.Instance.SelectedReportManagementType == ReportManagementType.Attendance)
            {
                this.TitleName = "Attendance Report";
            }
            else
            {
                this.TitleName = "Result Report";
            }
        }
        #endregion

        #region Commands

        Xamarin.Forms.Command _viewStudentAttendanceDetailCommand;

        public Xamarin.Forms.Command ViewStudentAttendanceDetailCommand
        {
            get
            {
                // Built on first access and cached, so every button shares one Command instance.
                return _viewStudentAttendanceDetailCommand ?? (_viewStudentAttendanceDetailCommand = new Command(obj =>
                {
                    ViewStudentAttendanceDetail(obj);
                }));
            }
        }

        #endregion
        #region Methods
        private void ViewStudentAttendanceDetail(object obj)
        {
            // Needs exactly the Student type, so a null or a subclass instance does nothing.
            if (obj != null && obj.GetType().Equals(typeof(Student)))
            {

                // Set before the push, so the session already holds this student when the detail
                // page is created.
                Session.Instance.SelectedStudent = obj as Student;
                // Any report type other than Attendance opens the result detail page.
                if (Session.Instance.SelectedReportManagementType == ReportManagementType.Attendance)
                {
                    Navigation.Push(ViewFactory.CreatePage<MgmtTodayAttendanceStudentDetailViewModel>());
                }
                else
                {
                    Navigation.Push(ViewFactory.CreatePage<ResultStudentDetailTabularViewModel>());
                }
            }
        }
        #endregion
    }
}
