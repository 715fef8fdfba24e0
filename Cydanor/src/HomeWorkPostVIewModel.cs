/*
 * Drives a homework posting screen built from three cascading pickers: class, then section, then
 * subject. On construction it fetches the staff member's classes, each carrying its sections and
 * their subjects. Choosing a class fills the section list, and choosing a section fills the
 * subject list. Each display list starts with a placeholder at index 0, so index 0 means nothing
 * is chosen, and each index setter resets what depends on it and broadcasts a MessagingCenter
 * message. Posting checks the three choices and the description, sends the text for the chosen
 * subject, and on success copies it into the local subject.
 */
using Cydanor.Business;
using FactoryLib;
using FFImageLoading;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Cydanor.Business.ServiceCenter.Response;
using Cydanor.Business.ServiceCenter.Request;

namespace Cydanor
{
    public class HomeWorkPostVIewModel : ViewModelBase
    {
        /// <summary>
        /// Subjects of the selected section with a placeholder at index 0, kept parallel to
        /// ListSubjectString so one picker index addresses the same entry in both.
        /// </summary>
        ObservableCollection<SubjectStaff> listSubject;
        public ObservableCollection<SubjectStaff> ListSubject
        {
            get { return listSubject; }
            set
            {
                listSubject = value;
                OnPropertyChanged("ListSubject");
            }
        }


        SectionStaff _selectedSubject;
        public SectionStaff SelectedSubject
        {
            get { return _selectedSubject; }
            set
            {
                _selectedSubject = value;
                OnPropertyChanged("SelectedSubject");
            }
        }

        /// <summary>
        /// Subject names shown by the subject picker, in the same order as ListSubject.
        /// </summary>
        ObservableCollection<string> listSubjectString;
        public ObservableCollection<string> ListSubjectString
        {
            get { return listSubjectString; }
            set
            {
                listSubjectString = value;
                OnPropertyChanged("ListSubjectString");
            }
        }

        int _SectionSubjectIndex;
        public int SectionSubjectIndex
        {
            get { return _SectionSubjectIndex; }
            set
            {
                // An index of -1 (no selection) is dropped, so the stored index and description
                // stay as they were.
                if (value == -1)
                {
                    return;
                }
                _SectionSubjectIndex = value;
                // Index 0 is the placeholder, so only a positive index loads a subject.
                // ListSubject holds the placeholder too, so the index is used directly: index 1
                // gives the first real subject and shows its saved description.
                if (value > 0 && ListSection != null && ListSection.Any())
                {
                    SelectedSubjectforstaff = ListSubject.ElementAt(_SectionSubjectIndex);
                    Description = SelectedSubjectforstaff.Description;
                }
                OnPropertyChanged("SectionSubjectIndex");
                // Sent with this view model as sender after every accepted change, including a
                // reset to 0.
                MessagingCenter.Send(this, "SubjectSelect");
            }
        }


        /// <summary>
        /// The subject whose SubjectId is posted; it is assigned only by the SectionSubjectIndex
        /// setter.
        /// </summary>
        SubjectStaff _selectedSubjectstaff;
        public SubjectStaff SelectedSubjectforstaff
        {
            get { return _selectedSubjectstaff; }
            set
            {
                _selectedSubjectstaff = value;
                OnPropertyChanged("SelectedSubjectforstaff");
            }
        }

        /// <summary>
        /// Class names for the class picker, with "Select Class" at index 0 and no matching
        /// placeholder in HomeWorkStaffDetails.
        /// </summary>
        ObservableCollection<string> listClassString;
        public ObservableCollection<string> ListClassString
        {
            get { return listClassString; }
            set
            {
                listClassString = value;
                OnPropertyChanged("ListClassString");
            }
        }

        int _SelectedClassIndex;
        public int SelectedClassIndex
        {
            get { return _SelectedClassIndex; }
            set
            {
                // The getter is compared before the new value is stored, so the description is
                // cleared only when the class actually changes.
                if (value != SelectedClassIndex)
                {
                    Description = string.Empty;
                }
                _SelectedClassIndex = value;
                if (value > 0 && HomeWorkStaffDetails != null && HomeWorkStaffDetails.Any())
                {
                    // HomeWorkStaffDetails has no placeholder, hence the -1: class picker index 2
                    // maps to HomeWorkStaffDetails[1].
                    SelectedHomeWork = HomeWorkStaffDetails.ElementAt(_SelectedClassIndex - 1);
                    // Rebuilding the sections also resets the section index to 0, so the subject
                    // picker stays disabled until a section is chosen.
                    BindSectionFromClass();
                    IsSectionEnable = true;
                    IsSubjectEnable = false;
                }
                else
                {
                    // The placeholder is selected or no data is loaded, so both dependent pickers
                    // are locked.
                    IsSectionEnable = false;
                    IsSubjectEnable = false;
                }
                OnPropertyChanged("SelectedClassIndex");
                MessagingCenter.Send(this, "ClassSelect");
            }
        }

        HomeWorkStaff _selectedhomeworkClass;
        public HomeWorkStaff SelectedHomeWork
        {
            get { return _selectedhomeworkClass; }
            set
            {
                _selectedhomeworkClass = value;
                OnPropertyChanged("SelectedHomeWork");
            }
        }


        /// <summary>
        /// Sections of the selected class with a placeholder SectionStaff at index 0.
        /// </summary>
        ObservableCollection<SectionStaff> listSection;
        public ObservableCollection<SectionStaff> ListSection
        {
            get { return listSection; }
            set
            {
                listSection = value;
                OnPropertyChanged("ListSection");
            }
        }


        ObservableCollection<string> listSectionString;
        public ObservableCollection<string> ListSectionString
        {
            get { return listSectionString; }
            set
            {
                listSectionString = value;
                OnPropertyChanged("ListSectionString");
            }
        }

        int _SectionSelectedIndex;
        public int SectionSelectedIndex
        {
            get { return _SectionSelectedIndex; }
            set
            {

                // A -1 index is ignored here as well, which keeps the current section and
                // description.
                if (value == -1)
                {
                    return;
                }

                // Switching to a different section clears the description typed for the previous
                // one.
                if (value != SectionSelectedIndex)
                {
                    Description = string.Empty;
                }

                _SectionSelectedIndex = value;
                // Unlike the class list, ListSection contains its own placeholder, so the index
                // needs no offset.
                if (value > 0 && ListSection != null && ListSection.Any())
                {
                    SelectedSection = ListSection.ElementAt(_SectionSelectedIndex);
                    // Fills the subject list for this section and resets the subject index to 0.
                    BindSubjectFromSection();
                }
                OnPropertyChanged("SectionSelectedIndex");
                MessagingCenter.Send(this, "SectionSelect");
            }
        }


        SectionStaff _selectedSection;
        public SectionStaff SelectedSection
        {
            get { return _selectedSection; }
            set
            {
                _selectedSection = value;
                OnPropertyChanged("SelectedSection");
            }
        }

         /// <summary>
         /// Raw classes from the server, in the same order as the class picker without its
         /// placeholder.
         /// </summary>
         ObservableCollection<HomeWorkStaff> homeWorkStaffDetails;
        public ObservableCollection<HomeWorkStaff> HomeWorkStaffDetails
        {
            get { return homeWorkStaffDetails; }
            set 
            {
                homeWorkStaffDetails = value;
                OnPropertyChanged("HomeWorkStaffDetails");
            }
        }


        string description;
        public string Description
        {
            get { return description; }
            set { description = value; OnPropertyChanged("Description"); }
        }

        bool _isSectionEnable;
        public bool IsSectionEnable
        {
            get { return _isSectionEnable; }
            set { _isSectionEnable = value; OnPropertyChanged("IsSectionEnable"); }
        }

        bool _isSubjectEnable;
        public bool IsSubjectEnable
        {
            get { return _isSubjectEnable; }
            set { _isSubjectEnable = value; OnPropertyChanged("IsSubjectEnable"); }
        }

        public HomeWorkPostVIewModel()
        {
            TitleName = "HomeWork";
            
            // LoadData is not awaited, so the constructor returns while the request is still
            // running, and the pickers fill in when it completes.
            LoadData();
        }

        Xamarin.Forms.Command cancelbtnClickCommand;
        public Xamarin.Forms.Command CancelbtnClickCommand
        {
            get
            {
                // Created on first read and then cached, so bindings always receive the same
                // command instance.
                return cancelbtnClickCommand ??
                    (cancelbtnClickCommand = new Xamarin.Forms.Command(() =>
                    {
                        CancelBtnClickMethod();
                    }));
            }
        }

        Xamarin.Forms.Command postbtnClickCommand;
        public Xamarin.Forms.Command PostbtnClickCommand
        {
            get
            {
                return postbtnClickCommand ??
                    (postbtnClickCommand = new Xamarin.Forms.Command(async () =>
                    {
                        await PostBtnClickMethod();
                    }));
            }
        }

        void CancelBtnClickMethod()
        {
            Navigation.Pop();
        }

        async Task PostBtnClickMethod()
        {
            try
            {
                // Checks run in this order and stop at the first failure, each with its own alert.
                // Index 0 in every picker means its placeholder is still selected.
                if (SelectedClassIndex == 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select class");
                    return;
                }

                if (SectionSelectedIndex == 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select section");
                    return;
                }

                if (SectionSubjectIndex == 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select subject");
                    return;
                }

                if (string.IsNullOrWhiteSpace(Description))
                {
                    await Utilities.ShowOkAlertAsync("Please enter description");
                    return;
                }

                // Connectivity is checked only after local validation, so no request starts while
                // offline.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                ProgressDialog.ShowProgress("Loading...");
                // The subject id comes from SelectedSubjectforstaff, which the subject picker set,
                // and is converted to Int64 for the request.
                var request = new HomeWorkStaffPostRequest()
                {
                    UserId = Session.Instance.UserId,
                    SubjectId = Convert.ToInt64(SelectedSubjectforstaff.SubjectId),
                    Msg = Description,
                    Key = "s32c22"
                };
                var response = await RepositoryInitiator<IUserRepository>.Instance.HomeWorkStaffpost(request);
                // A null response shows nothing; the finally block still hides the progress
                // dialog.
                if (response != null)
                {
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        ProgressDialog.HideProgress();
                        await Utilities.ShowOkAlertAsync("Homework posted successfully");
                        // The posted text is copied into the matching subject, so the
                        // SectionSubjectIndex setter shows it again when that subject is
                        // reselected, without reloading from the server.
                        if (ListSubject != null)
                        {
                            foreach (var data in ListSubject)
                            {
                                if (data != null && data.SubjectId == SelectedSubjectforstaff.SubjectId)
                                {
                                    data.Description = Description;
                                }
                            }
                        }
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception ends in this generic alert.
                await Utilities.ShowOkAlertAsync("Error while posting homework. please try again.");
            }
            finally
            {
                // Runs on every exit path, including the validation returns above.
                ProgressDialog.HideProgress();
            }
        }

        /// <summary>
        /// Fetches the classes for Session.Instance.UserId and fills the class picker. It does not
        /// touch the section or subject lists.
        /// </summary>
        async Task LoadData()
        {
            ProgressDialog.ShowProgress("Loading...");
            // Starts empty, so when the response has no data the picker still receives the
            // placeholder alone.
            ObservableCollection<string> tempClassList = new ObservableCollection<string>();
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                var request = new HomeWorkStaffGetRequest()
                {
                    UserId = Session.Instance.UserId
                };

                var response = await RepositoryInitiator<IUserRepository>.Instance.HomeWorkStaffGet(request);
                if (response != null && response.Data != null)
                {
                    HomeWorkStaffDetails = response.Data.ToObservableCollection();
                    if (HomeWorkStaffDetails != null && HomeWorkStaffDetails.Count > 0)
                    {
                        // Class names are taken in HomeWorkStaffDetails order, which the -1 offset
                        // in SelectedClassIndex relies on.
                        tempClassList = HomeWorkStaffDetails.Select(x => x.ClassificationName).ToObservableCollection();
                    }
                    var homeWorkStaff = response.Data.FirstOrDefault();
                    if (homeWorkStaff != null)
                    {
                        var section = homeWorkStaff.Section.FirstOrDefault();
                        if (section != null)
                        {
                            var subject = section.Subject.FirstOrDefault();
                            if (subject != null)
                            {
                                // This branch runs only when the first class has a section with a
                                // subject. It waits two seconds and then enables both pickers.
                                await Task.Delay(2000);
                                IsSectionEnable = true;
                                IsSubjectEnable = true;
                            }
                        }
                    }
                }
                else
                {
                    ProgressDialog.HideProgress();
                }
                // The placeholder is inserted after the data, so it sits at index 0 ahead of every
                // class name.
                tempClassList.Insert(0, "Select Class"); 
                ListClassString = tempClassList;
                // Setting 0 runs the setter's else branch, which disables the section and subject
                // pickers until a real class is picked.
                SelectedClassIndex = 0;
            }
            catch (Exception)
            {
                await Utilities.ShowOkAlertAsync("Error while loading classes. please try again.");
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }

        /// <summary>
        /// Rebuilds the section picker from SelectedHomeWork and resets its selection.
        /// </summary>
        void BindSectionFromClass()
        {
            if (SelectedHomeWork != null)
            {
                // The class's sections are copied into a new collection, so inserting the
                // placeholder leaves SelectedHomeWork.Section unchanged.
                ListSection = new ObservableCollection<SectionStaff>(SelectedHomeWork.Section);
            }
            if (ListSection == null)
            {
                // With no class selected and no earlier list, an empty list is created so the
                // placeholder can still be added.
                ListSection = new ObservableCollection<SectionStaff>();
            }
             ListSection.Insert(0, new SectionStaff() { SubClassficationName = "Select Section" });
            ListSectionString = ListSection.Select(x => x.SubClassficationName).ToObservableCollection();
            // Resetting to 0 leaves the subject list as it is, because only a positive section
            // index calls BindSubjectFromSection.
            SectionSelectedIndex = 0;
        }

        /// <summary>
        /// Follows the same pattern for the subjects of SelectedSection and also enables the
        /// subject picker.
        /// </summary>
        void BindSubjectFromSection()
        {
            IsSubjectEnable = true;
            if (SelectedSection != null)
            {
                ListSubject = new ObservableCollection<SubjectStaff>(SelectedSection.Subject);
            }
            if (ListSubject == null)
            {
                ListSubject = new ObservableCollection<SubjectStaff>();
            }

            // SubjectId 0 marks the placeholder entry.
            ListSubject.Insert(0, new SubjectStaff() { SubjectId = 0, SubjectName = "Select Subject" });
            if (ListSubject != null && ListSubject.Count > 0)
            {
                ListSubjectString = ListSubject.Select(x => x.SubjectName).ToObservableCollection();
                // Resetting to 0 stores the index and sends SubjectSelect but does not assign
                // SelectedSubjectforstaff, which keeps the previous subject until a real one is
                // picked.
                SectionSubjectIndex = 0;
            }
        }
    }
}
