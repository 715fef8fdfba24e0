/*
 * Walks a teacher through a session-held list of students one at a time, showing each student's
 * name, activity details and comment for editing and posting them one student at a time. The field
 * i is a cursor: the constructor loads the first student, and each successful post loads the next.
 * When the cursor reaches the list's end, a success alert is shown, the fields are cleared and the
 * page is popped. The button title switches to "SAVE" on the last student.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Cydanor.Business;
using Xamarin.Forms;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor
{
    public class PostforeachstudentViewModel : ViewModelBase
    {
        /// <summary>
        /// Index of the next student to load; after construction it is 1, because student 0 is
        /// already shown.
        /// </summary>
        public int i;
        string buttonTitle = "SAVE AND NEXT";
        public string ButtonTitle
        {
            get { return buttonTitle; }
            set
            {
                buttonTitle = value;
                OnPropertyChanged(nameof(ButtonTitle));
            }
        }
        /// <summary>
        /// Field initializers run before the constructor body, so this list is in place when the
        /// constructor loads the first student.
        /// </summary>
        PostForEachStudentResponse studetntListForActivity = Session.Instance.StudetntListForActivity;
        public PostForEachStudentResponse StudetntListForActivity
        {
            get { return studetntListForActivity; }
            set
            {
                studetntListForActivity = value;
                OnPropertyChanged(nameof(StudetntListForActivity));
            }
        }
        private string date;
        public string Date
        {
            get => date;
            set
            {
                date = value;
                OnPropertyChanged(nameof(Date));
            }
        }
        private string studentName;
        public string StudentName
        {
            get => studentName;
            set
            {
                studentName = value;
                OnPropertyChanged(nameof(StudentName));
            }
        }
        private string activity;
        public string Acitivty
        {
            get => activity;
            set
            {
                activity = value;
                OnPropertyChanged(nameof(Acitivty));
            }
        }
        private string comment;
        public string Comment
        {
            get => comment;
            set
            {
                comment = value;
                OnPropertyChanged(nameof(Comment));
            }
        }
        private int remainingStudents;
        public int RemainingStudents
        {
            get => remainingStudents;
            set
            {
                remainingStudents = value;
                OnPropertyChanged(nameof(RemainingStudents));
            }
        }
        private int studentID;
        public int StudentID
        {
            get => studentID;
            set
            {
                studentID = value;
                OnPropertyChanged(nameof(StudentID));
            }
        }
        private Command postActivityCommands;
        private bool saveAndNextButtonVisibility = true;
        public bool SaveAndNextButtonVisibility
        {
            get => saveAndNextButtonVisibility;
            set
            {
                saveAndNextButtonVisibility = value;
                OnPropertyChanged(nameof(SaveAndNextButtonVisibility));
            }
        }

        public PostforeachstudentViewModel()
        {
            TitleName = "Daily Manage Activity";
            // Loads student 0, then advances the cursor.
            GetStudentData(i);
            i++;
        }
        /// <summary>
        /// Created on first access and cached, so bindings always get the same command.
        /// </summary>
        public Command PostActivityCommands => postActivityCommands ?? (postActivityCommands = new Command(async () => await PostActivityCommandsExecute()));
        public async Task PostActivityCommandsExecute()
        {
            try
            {
                // Checks run in order (activity, comment, network) and stop at the first failure,
                // before any progress dialog is shown.
                if (string.IsNullOrEmpty(Acitivty))
                {
                    await Utilities.ShowOkAlertAsync("Please insert Activity");
                    return;
                }
                if (string.IsNullOrEmpty(Comment))
                {
                    await Utilities.ShowOkAlertAsync("Please Enter Comments");
                    return;
                }
                if (NetworkProvider.IsAvailable() == false)
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                ProgressDialog.ShowProgress("Loading...");

                // Combines session context (institute, class, section, subject, activity, work
                // date) with the current student's ID and the edited text.
                var request = new PostActivityForIndividualStudentRequest
                {
                    id = Session.Instance.SelectedInstitute.InstanceId,
                    StudentID = studentID,
                    CreatedBy = Session.Instance.UserId,
                    ClassID = Session.Instance.ClassId,
                    SectionId = Session.Instance.SectionId,
                    SubjectId = Session.Instance.SubjectId,
                    ActivityID = Session.Instance.ActivityID,
                    Details = Acitivty,
                    WorkDate = Session.Instance.WorkDate,
                    Comments = Comment,
                    Key = "YOUR_API_KEY"
                };

                var respose = await RepositoryInitiator<IUserRepository>.Instance.PostActivityForIndividualStudentResponse(request);
                // Only a successful status moves the cursor; a null or failed response hides the
                // progress dialog silently and leaves the same student on screen for another try.
                if (respose != null && respose.Status == (int)ResponseStatus.Success)
                {
                    ProgressDialog.HideProgress();
                    GetStudentData(i);
                    i++;
                }
                else
                {
                    ProgressDialog.HideProgress();
                }
            }
            catch (Exception Ex)
            {
                Logger.SendErrorLog(Ex);
                ProgressDialog.HideProgress();
                await Utilities.ShowOkAlertAsync("Something went wrong. Please try again.");
            }
        }

        /// <summary>
        /// Because this is async void, callers cannot await it and go on before the alert closes;
        /// its exceptions are logged here only. The parameter shadows the field i.
        /// </summary>
        public async void GetStudentData(int i)
        {
            try
            {
                // Reached only after the last student is posted, since the cursor then equals
                // Count.
                if (i == studetntListForActivity.Data.Count)
                {
                    await Utilities.ShowOkAlertAsync("Activity details saved successfully.");
                    Comment = "";
                    Acitivty = "";
                    Navigation.Pop();
                    return;
                }
                // Example with 3 students: index 2 is the last, so the title becomes "SAVE".
                if (i == studetntListForActivity.Data.Count - 1)
                {
                    ButtonTitle = "SAVE";
                }
                // Protects the indexing below if the cursor somehow goes past Count.
                if (i < StudetntListForActivity.Data.Count)
                {
                    Date = Session.Instance.WorkDateDisplay;
                    StudentName = StudetntListForActivity.Data[i].Name;
                    Comment = StudetntListForActivity.Data[i].Comments;
                    Acitivty = StudetntListForActivity.Data[i].Details;
                    studentID = StudetntListForActivity.Data[i].UserId;
                    // Counts the student now shown: with 3 students, index 0 gives 3, index 1
                    // gives 2 and index 2 gives 1.
                    RemainingStudents = StudetntListForActivity.Data.Count - (i);
                }
            }
            catch (Exception Ex)
            {
                Logger.SendErrorLog(Ex);
            }
        }
    }
}
