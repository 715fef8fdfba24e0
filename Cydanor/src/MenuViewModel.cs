/*
 * Backs the app's main menu screen. It loads the signed-in user's details from the user repository
 * and turns them into the menu tiles, profile, institute, background and language properties that
 * the page binds to. It also sends a tapped tile to a page chosen by the tile's menu type ID. The
 * constructor loads no data; that happens when LoadNotificationData or a profile switch through
 * UserSelected calls LoadInstituteAndUserData. A profile switch sends a device logout for the old
 * user, stores the new user ID in Session.Instance and the preferences store, reloads everything
 * and then sends a device login. State is shared with other screens through Session.Instance, the
 * IUserPreferences store and the static LastSelecteUserIndex.
 */
using Cydanor.Business;
using Cydanor.Resources;
using FactoryLib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// Every property setter below stores the value and raises OnPropertyChanged, even when the new
    /// value equals the old one, so bound views refresh on each assignment.
    /// </summary>
    public class MenuViewModel : ViewModelBase
    {
        /// <summary>
        /// Replaced as a whole by LoadMenuData rather than edited in place, so the setter's change
        /// notice is what tells the view to redraw the tiles.
        /// </summary>
        private ObservableCollection<MenuItem> _menuList;

        public ObservableCollection<MenuItem> MenuList
        {
            get => _menuList;
            set
            {
                _menuList = value;
                OnPropertyChanged(nameof(MenuList));
            }
        }

        private string _instituteName;

        public string InstituteName
        {
            get => _instituteName;
            set
            {
                _instituteName = value;
                OnPropertyChanged(nameof(InstituteName));
            }
        }

        private string _menuBackgroundImage;

        public string MenuBackgroundImage
        {
            get => _menuBackgroundImage;
            set
            {
                _menuBackgroundImage = value;
                OnPropertyChanged(nameof(MenuBackgroundImage));
            }
        }
        private string _frontPageText;

        public string FrontPageText
        {
            get => _frontPageText;
            set
            {
                _frontPageText = value;
                OnPropertyChanged(nameof(FrontPageText));
            }
        }
        private string _userName;

        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        private string _rollNumber;

        public string RollNumber
        {
            get => _rollNumber;
            set
            {
                _rollNumber = value;
                OnPropertyChanged(nameof(RollNumber));
            }
        }
        private UriImageSource _userPhoto;

        public UriImageSource UserPhoto
        {
            get => _userPhoto;
            set
            {
                _userPhoto = value;
                OnPropertyChanged(nameof(UserPhoto));
            }
        }

        private double _menuIconHeight;

        /// <summary>
        /// Set by LoadMenuData to 40% of the screen height split five ways; for a screen height of
        /// 800 this gives 800 * 0.4 / 5 = 64.
        /// </summary>
        public double MenuIconHeight
        {
            get => _menuIconHeight;
            set
            {
                _menuIconHeight = value;
                OnPropertyChanged(nameof(MenuIconHeight));
            }
        }

        private string _Class;
        public string Class
        {
            get => _Class;
            set
            {
                _Class = value;
                OnPropertyChanged(nameof(Class));
            }
        }
        private string _Role;
        public string Role
        {
            get => _Role;
            set
            {
                _Role = value;
                // The check is ordinal and case-sensitive: "STUDENT" or "SENIOR_STUDENT" set
                // IsStudent to true, but "Student" sets it to false, and so does a null or empty
                // role.
                if (!string.IsNullOrEmpty(Role) && Role.Contains("STUDENT"))
                {
                    IsStudent = true;
                }
                else
                {
                    IsStudent = false;
                }
                OnPropertyChanged(nameof(Role));
            }
        }
        private bool isStudent;

        /// <summary>
        /// IsStudent is also derived from Role, so each later Role assignment overwrites any value
        /// set here directly.
        /// </summary>
        public bool IsStudent
        {
            get => isStudent;
            set
            {
                isStudent = value;
                OnPropertyChanged(nameof(IsStudent));
            }
        }
        private bool isLogoUrlShow;
        public bool IsLogoUrlShow
        {
            get
            {
                return isLogoUrlShow;
            }

            set
            {
                isLogoUrlShow = value;
                OnPropertyChanged(nameof(IsLogoUrlShow));
            }
        }


        private string instituteUrl;

        public string InstituteUrl
        {
            get
            {
                return instituteUrl;
            }

            set 
            { 
                instituteUrl = value; 
                OnPropertyChanged(nameof(InstituteUrl));
            }
        }

        private bool isMenuTapped;
        /// <summary>
        /// Acts as a gate for TapExecuteCommand, which ignores taps while this is false and clears
        /// it after it has handled a MenuItem.
        /// </summary>
        public bool IsMenuTapped
        {
            get => isMenuTapped;
            set
            {
                isMenuTapped = value;
                OnPropertyChanged(nameof(IsMenuTapped));
            }
        }

        /// <summary>
        /// Starts as an empty collection so bindings have a non-null source before any user data
        /// loads; LoadInstituteAndUserData replaces it when the server offers more than two
        /// profiles.
        /// </summary>
        private ObservableCollection<UserList> _listOfUser=new ObservableCollection<UserList>();
        public ObservableCollection<UserList> ListOfUser
        {
            get { return _listOfUser; }
            set 
            {
                _listOfUser = value;
                OnPropertyChanged(nameof(ListOfUser)); 
            }
        }
        private UserList _userSelected;
        public UserList UserSelected
        {
            get => _userSelected;
            // Assigning null only stores it and raises the change notice. A non-null user is
            // remembered in the static LastSelecteUserIndex, a profile switch to that user's ID is
            // started, and the change-profile popup is popped. SetCurrentUserProfile is not
            // awaited, so the popup closes and UserSelected is raised while the switch is still
            // running.
            set
            {
                _userSelected = value;
                if (_userSelected != null)
                {
                    LastSelecteUserIndex = _userSelected;
                    SetCurrentUserProfile(value.UserId);
                    ChangeProfilePopUpDismissExecute();
                }
                OnPropertyChanged(nameof(UserSelected));
            }
        }
         private bool _isMoreProfile;
        /// <summary>
        /// True only when the last user-detail load returned more than two profiles and allowed
        /// multiple profiles.
        /// </summary>
        public bool IsMoreProfile
        {
            get => _isMoreProfile;
            set
            {
                _isMoreProfile = value;
                OnPropertyChanged(nameof(IsMoreProfile));
            }
        }
        private bool _isBirthDayVisible;

        public bool IsBirthDayVisible
        {
            get => _isBirthDayVisible;
            set
            {
                _isBirthDayVisible = value;
                OnPropertyChanged(nameof(IsBirthDayVisible));
            }
        }
        private bool _isMenuVisible;

        public bool IsMenuVisible
        {
            get => _isMenuVisible;
            set
            {
                _isMenuVisible = value;
                OnPropertyChanged(nameof(IsMenuVisible));
            }
        }

        /// <summary>
        /// Sets only titles and flags and binds the label texts. The menu, profile and language
        /// data arrive later through LoadInstituteAndUserData, and any exception here leaves the
        /// view model half set up with nothing logged.
        /// </summary>
        public MenuViewModel()
        {
            try
            {
                TitleName = Session.Instance.SelectedInstitute.InstanceName;
                IsHomebtnVisible = false;
                IsBackbtnVisible = false;
                // Opening this menu marks the session as not being in management mode.
                Session.Instance.IsManagement = false;
                BindDetails();
            }
            catch (Exception e)
            {

            }
        }

        private Command _menuTapCommand;
        public Command MenuTapCommand
        {
            get
            {
                // The command is built once and cached in the backing field, so every binding gets
                // the same instance; the tapped item arrives as the command parameter.
                return _menuTapCommand ?? (_menuTapCommand = new Command((obj) =>TapExecuteCommand(obj)));
            }
        }

        private Command _editProfileCommand;
        public Command EditProfileCommand => _editProfileCommand ?? (_editProfileCommand = new Command(EditProfileCommandExecute));

        private Command _navigateToNoticeListCommand;
        /// <summary>
        /// Opens the notice list directly, the same page that menu type 12 opens from the tile
        /// list.
        /// </summary>
        public Command NavigateToNoticeListCommand => _navigateToNoticeListCommand ?? (_navigateToNoticeListCommand = new Command(() => Navigation.Push(ViewFactory.CreatePage<NoticeListViewModel>())));

        private Command _changeInstituteCommand;
        public Command ChangeInstituteCommand => _changeInstituteCommand ?? (_changeInstituteCommand = new Command(() => Navigation.Push(ViewFactory.CreatePage<ChanageInstituteViewModel>())));

        private Command _changeProfileCommand;
        public Command ChangeProfileCommand => _changeProfileCommand ?? (_changeProfileCommand = new Command(ChangeProfileCommandExecute));

        /// <summary>
        /// Filled from the user-detail response. The language popup gets this view model and can
        /// read the choices from here.
        /// </summary>
        ObservableCollection<LanguageList> languageList = new ObservableCollection<LanguageList>();

        public ObservableCollection<LanguageList> LanguageList
        {
            get
            {
                return languageList;
            }
            set
            {
                languageList = value;
                OnPropertyChanged(nameof(LanguageList));
            }
        }

        private bool isLanguage;

        public bool IsLanguage
        {
            get
            {
                return isLanguage;
            }
            set
            {
                isLanguage = value;
                OnPropertyChanged(nameof(IsLanguage));
            }
        }
        /// <summary>
        /// Shows English until a user-detail load picks the stored or fallback language.
        /// </summary>
        string selectedLanguageText = Constants.ENGLISH;
        public string SelectedLanguageText
        {
            get
            {
                return selectedLanguageText;
            }
            set
            {
                selectedLanguageText = value;
                OnPropertyChanged(nameof(SelectedLanguageText));
            }
        }

        private Command openLanguagePopup;
        /// <summary>
        /// Runs OpenLanguagePopupExecute and ignores the command parameter.
        /// </summary>
        public Command OpenLanguagePopup => openLanguagePopup ?? new Command((obj) => OpenLanguagePopupExecute());


        private Command _changeProfilePopUpDismiss;
        /// <summary>
        /// Pops whatever popup is on top of the popup stack; the UserSelected setter also calls the
        /// same method after a profile is picked.
        /// </summary>
        public Command ChangeProfilePopUpDismiss => _changeProfilePopUpDismiss ?? (_changeProfilePopUpDismiss = new Command(ChangeProfilePopUpDismissExecute));

        private Command _BirthdayContinueCommand;
        public Command BirthdayContinueCommand => _BirthdayContinueCommand ?? (_BirthdayContinueCommand = new Command(async () => await BirthdayContinueCommandExecute()));

        async Task BirthdayContinueCommandExecute()
        {
            // Closes the top popup, which is the birthday popup pushed by LoadInstituteAndUserData
            // when the server sets its birthday flag.
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);

        }

        /// <summary>
        /// This property and the tag properties after it hold localized label texts. BindDetails
        /// copies them from AppResources so the bound labels change after a language switch.
        /// </summary>
        string viewProfile;
        public string ViewProfileTag
        {
            get
            {
                return viewProfile;
            }
            set
            {
                viewProfile = value;
                OnPropertyChanged(nameof(ViewProfileTag));
            }
        }

        string name;
        public string NameTag
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged(nameof(NameTag));
            }
        }

        string role;
        public string RoleTag
        {
            get
            {
                return role;
            }
            set
            {
                role = value;
                OnPropertyChanged(nameof(RoleTag));
            }
        }

        string _class;
        public string ClassTag
        {
            get
            {
                return _class;
            }
            set
            {
                _class = value;
                OnPropertyChanged(nameof(ClassTag));
            }
        }

        string changeInstitute;
        public string ChangeInstituteTag
        {
            get
            {
                return changeInstitute;
            }
            set
            {
                changeInstitute = value;
                OnPropertyChanged(nameof(ChangeInstituteTag));
            }
        }

        string poweredBy;
        public string PoweredByTag
        {
            get
            {
                return poweredBy;
            }
            set
            {
                poweredBy = value;
                OnPropertyChanged(nameof(PoweredByTag));
            }
        }


        string selectLanguage;
        public string SelectLanguage
        {
            get
            {
                return selectLanguage;
            }
            set
            {
                selectLanguage = value;
                OnPropertyChanged(nameof(SelectLanguage));
            }
        }

        /// <summary>
        /// Reads each label from AppResources at call time, so calling it after the resource
        /// culture changes gives the page the new language. A failure is logged, and tags set
        /// before the failure keep their new values.
        /// </summary>
        public void BindDetails()
        {
            try
            {
                ViewProfileTag = AppResources.ViewProfile;
                NameTag = AppResources.Name;
                RoleTag = AppResources.Role;
                ClassTag = AppResources.Class;
                ChangeInstituteTag = AppResources.ChangeInstitute;
                PoweredByTag = AppResources.PoweredBy;
                SelectLanguage = AppResources.ChangeLanguage;
            }
            catch (Exception e)
            {
                Logger.SendErrorLog(e);
            }

        }

        /// <summary>
        /// Declared async void, so callers such as LoadInstituteAndUserData don't wait for it.
        /// ChangeLanguage runs first in every case. Exceptions, including those after the popup
        /// await, are caught and logged here rather than reaching the caller.
        /// </summary>
        public async void ChangeLanguageFromList(string language, string tag, bool frompopup = false)
        {
            try
            {
                ChangeLanguage(language, tag);
                // The popup is closed and labels rebound only when the change comes from the
                // language popup; startup calls pass false and only apply the language.
                if (frompopup)
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
                    // Rebinds the menu held in MenuPage's static field as well as this instance,
                    // since the two may be different view model objects.
                    MenuPage.menu.BindDetails();
                    BindDetails();
                }
            }
            catch (Exception e)
            {
                Logger.SendErrorLog(e);
            }

        } 

        /// <summary>
        /// Routes a tapped menu tile to its page by MenuTypeID. IDs with no case push nothing but
        /// still clear IsMenuTapped. Any exception, for example from creating a page, is swallowed
        /// and leaves IsMenuTapped true.
        /// </summary>
        private void TapExecuteCommand(object obj)
        {
            try
            {
                // Taps are handled only while IsMenuTapped is true, so the view must set it before
                // invoking the command.
                if (IsMenuTapped)
                {
                    // Records in the shared App state that a list entry was tapped, before any
                    // navigation starts.
                    App.IsListTapped = true;
                    if (obj is MenuItem menuItem)
                    {
                        // The tile's ID and name go into the session before the page is created,
                        // so they are already there when the page is built. This matters most for
                        // the many IDs that share CommonWebViewModel.
                        Session.Instance.MenuTypeID = menuItem.MenuTypeID;
                        Session.Instance.MenuTypeName = menuItem.Name;

                        switch (menuItem.MenuTypeID)
                        {
                            // The first eight cases compare against UserMenu enum values; the
                            // cases after them use the raw integers the server sends in
                            // MenuTypeID.
                            case (int)UserMenu.LatestNews: Navigation.Push(ViewFactory.CreatePage<LatestNewsListViewModel>()); break;
                            case (int)UserMenu.Homework: Navigation.Push(ViewFactory.CreatePage<HomeWorkViewModel>()); break;
                            case (int)UserMenu.eCirculars: Navigation.Push(ViewFactory.CreatePage<ECircularsListViewModel>()); break;
                            case (int)UserMenu.Results: Navigation.Push(ViewFactory.CreatePage<ResultViewModel>()); break;
                            case (int)UserMenu.Attendance: Navigation.Push(ViewFactory.CreatePage<AttendanceViewModel>()); break;
                            case (int)UserMenu.PhotoGallery: Navigation.Push(ViewFactory.CreatePage<PhotoGalleryListViewModel>()); break;
                            case (int)UserMenu.VideoGallery: Navigation.Push(ViewFactory.CreatePage<VideoGalleryViewModel>()); break;
                            case (int)UserMenu.Feedback: Navigation.Push(ViewFactory.CreatePage<FeedbackListViewModel>()); break;

                            case 9: Navigation.Push(ViewFactory.CreatePage<EventsAndCalendarListViewModel>()); break;
                            case 10: Navigation.Push(ViewFactory.CreatePage<HomeWorkPostVIewModel>()); break;
                            case 11: Navigation.Push(ViewFactory.CreatePage<AttendancePostViewModel>()); break;
                            case 12: Navigation.Push(ViewFactory.CreatePage<NoticeListViewModel>()); break;
                            case 13: Navigation.Push(ViewFactory.CreatePage<ManagementAttendanceReportViewModel>()); break;
                            case 14: Navigation.Push(ViewFactory.CreatePage<ResultGetViewModel>()); break;
                            // Cases 15 and 16 open the same route-selection page and differ only
                            // in the bus-tracking mode stored in the session. The mode is stored
                            // right after the push call, and case 17 does the same for the
                            // management page.
                            case 15: Navigation.Push(ViewFactory.CreatePage<SelectRootViewModel>()); Session.Instance.CurrentBusTracking = UserMenu.ParentBusTracking; break;
                            case 16: Navigation.Push(ViewFactory.CreatePage<SelectRootViewModel>()); Session.Instance.CurrentBusTracking = UserMenu.DriverBusTracking; break;
                            case 17: Navigation.Push(ViewFactory.CreatePage<ManagementBusSelectRootViewModel>()); Session.Instance.CurrentBusTracking = UserMenu.AdminBusTracking; break;
                            case 18: Navigation.Push(ViewFactory.CreatePage<DailyWorkScheduleViewModel>()); break;
                            case 19: Navigation.Push(ViewFactory.CreatePage<FeeCalenderViewModel>()); break;
                            // The only case that pushes a page instance directly rather than
                            // building it through ViewFactory from a view model type.
                            case 21: Navigation.Push(new ManageDailyActivity()); break;
                            case 20: Navigation.Push(ViewFactory.CreatePage<DailyManageDetailActivityViewModel>()); break;
                            case 22: Navigation.Push(ViewFactory.CreatePage<FeeSummaryReportForManagementViewModel>()); break;
                            case 23: Navigation.Push(ViewFactory.CreatePage<TimeTableForTeacherViewModel>()); break;
                            // IDs 23 and 24 both open the teacher timetable page.
                            case 24: Navigation.Push(ViewFactory.CreatePage<TimeTableForTeacherViewModel>()); break;
                            case 25: Navigation.Push(ViewFactory.CreatePage<TimeTableManagementViewModel>()); break;


                            case 26: Navigation.Push(ViewFactory.CreatePage<PaymentPostingViewModel>()); break;
                            case 27: Navigation.Push(ViewFactory.CreatePage<CoolLinkViewModel>()); break;
                            case 28: Navigation.Push(ViewFactory.CreatePage<QuestionBankModel>()); break;
                            case 29: Navigation.Push(ViewFactory.CreatePage<VisitRecordModel>()); break;
                            case 30: Navigation.Push(ViewFactory.CreatePage<FAQViewModel>()); break;
                            case 32: Navigation.Push(ViewFactory.CreatePage<SubjectHomeworkViewModel>()); break;
                            case 33: Navigation.Push(ViewFactory.CreatePage<UserCommentsViewModel>()); break;
                            case 31: Navigation.Push(ViewFactory.CreatePage<FeePaymentWebViewModel>()); break;
                            // This ID and the many IDs after it that use CommonWebViewModel all
                            // build the same page; it is told apart only by the MenuTypeID and
                            // MenuTypeName stored in the session above.
                            case 34: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 35: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 36: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 37: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 38: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 39: Navigation.Push(ViewFactory.CreatePage<NotesViewModel>()); break;
                            case 40: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 41: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 42: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 43: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 44: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 45: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 47: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 48: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 49: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 50: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 51: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 52: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 53: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 54: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 55: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 56: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 57: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 58: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 59: Navigation.Push(ViewFactory.CreatePage<WebinarpageViewModel>()); break;
                            case 60: Navigation.Push(ViewFactory.CreatePage<VirtualClassRoomViewModel>()); break;
                            case 61: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;

                            case 62: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 63: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 64: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 65: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 66: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 67: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 68: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 69: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 70: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 71: Navigation.Push(ViewFactory.CreatePage<WebPortalViewModel>()); break;
                            case 72: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 73: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 74: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 75: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 76: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 77: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 78: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 79: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 80: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 81: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 82: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;

                            case 86: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 87: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 88: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 89: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 90: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 91: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 92: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 93: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 94: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;
                            case 95: Navigation.Push(ViewFactory.CreatePage<CommonWebViewModel>()); break;

                            case 83: Navigation.Push(ViewFactory.CreatePage<WebinarpageViewModel>()); break;
                            case 84: Navigation.Push(ViewFactory.CreatePage<StudentReportCardViewModel>()); break;
                            case 85: Navigation.Push(ViewFactory.CreatePage<StudentPaymentAdviceViewModel>()); break;
                        }
                        // Clearing the gate here means a second tap does nothing until the view
                        // sets IsMenuTapped again.
                        IsMenuTapped = false;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Builds a new tile collection from the server's menu details and swaps it in whole. It is
        /// async void; with a non-empty list no await is reached, so it finishes before returning
        /// to LoadInstituteAndUserData.
        /// </summary>
        private async void LoadMenuData(List<MenuDetail> menuDetails)
        {
            try
            {
                // The icon height is set before the null check, so it is updated even when no menu
                // comes back.
                MenuIconHeight = (App.ScreenHeight * 0.4) / 5;
                if (menuDetails != null && menuDetails.Any())
                {
                    ObservableCollection<MenuItem> menuItems = new ObservableCollection<MenuItem>();
                    foreach (var child in menuDetails)
                    {
                        // new Uri throws on a null or relative ImageURL. That abandons the whole
                        // loop, logs the error and leaves the previous MenuList in place. Batch is
                        // stored as text.
                        menuItems.Add(new MenuItem()
                        {
                            detail = child.MenuDescription,
                            icon = new UriImageSource() { Uri = new Uri(child.ImageURL) },
                            id = child.RoleId,
                            IsSelected = false,
                            Name = child.MenuName,
                            MenuTypeID = child.MenuTypeID,
                            Batch=child.Batch.ToString(),
                            MenuTextColor= child.MenuTextColor

                        });
                    }
                    // Assigning the finished collection through the property raises a single
                    // change notice instead of one per added item.
                    MenuList = menuItems;
                }
                else
                {
                    // Hides the progress indicator before the alert so it doesn't cover the
                    // dialog; only this path reaches an await, so LoadInstituteAndUserData carries
                    // on while the alert is shown.
                    ProgressDialog.HideProgress();
                    await Utilities.ShowOkAlertAsync("No record found.");
                }
            }
            catch (Exception e)
            {
                Logger.SendErrorLog(e);
            }
        }


        /// <summary>
        /// Pushes the profile page; a navigation failure is logged instead of thrown.
        /// </summary>
        private void EditProfileCommandExecute()
        {
            try
            {
                Navigation.Push(ViewFactory.CreatePage<MyProfileViewModel>());
            }
            catch (Exception e)
            {
                Logger.SendErrorLog(e);
            }
        }

        /// <summary>
        /// Passes this view model to the popup so the popup has the same ListOfUser and
        /// UserSelected; a failure in the push is not caught here.
        /// </summary>
        private async void ChangeProfileCommandExecute()
        {
            ChangeProfilePopup changeprofilepopup = new ChangeProfilePopup(this);
            await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(changeprofilepopup, true);

        }

        /// <summary>
        /// Pops the top popup with animation. Both the dismiss command and the UserSelected setter
        /// use it.
        /// </summary>
        private async void ChangeProfilePopUpDismissExecute()
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
        }


        /// <summary>
        /// Gives the language popup this view model so a choice made there can come back through
        /// ChangeLanguageFromList with frompopup set to true.
        /// </summary>
        private async void OpenLanguagePopupExecute()
        {
            try
            {
                Cydanor.PopupViews.LanguagePopupPage languagePopupPage = new Cydanor.PopupViews.LanguagePopupPage(this);
                await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(languagePopupPage, true);
            }
            catch (Exception e)
            {
                Logger.SendErrorLog(e);
            }

        }
        /// <summary>
        /// Static, so every MenuViewModel instance shares the last user picked through
        /// UserSelected; it starts as an empty UserList.
        /// </summary>
        static UserList LastSelecteUserIndex = new UserList();
        private void ListOfUserData(List<UserList> userLists)
        {
            ObservableCollection<ValidateUser> validateUsers = new ObservableCollection<ValidateUser>();
            foreach (var child in userLists)
            {
                ValidateUser validateUser = new ValidateUser();
                validateUser.UserId = child.UserId;
                validateUser.FirstName = child.Name;
                validateUsers.Add(validateUser);
            }
        }
        /// <summary>
        /// Switches the active profile. The progress indicator is shown first and always hidden in
        /// finally. Errors from any step, including a failed device request, are logged, and the
        /// steps after the failing one are skipped.
        /// </summary>
        private async Task SetCurrentUserProfile(int userID)
        {
            try
            {
                ProgressDialog.ShowProgress("Loading...");
                // The logout request runs before Session.Instance.UserId changes, so it carries
                // the user who is being left.
                await SetOrRemoveUserDeviceDetails(DeviceInfoApiType.Logout);

                // The guard looks at the session's user list, while the lookup below searches
                // ListOfUser. An ID missing from ListOfUser gives null, the next line throws, and
                // the catch logs the error.
                if (Session.Instance.UsersList.Any())
                {
                    UserList userList= ListOfUser?.FirstOrDefault(x => x.UserId == userID);
                    Session.Instance.UserId = userList.UserId;
                    // Saves the new user ID in preferences as well as the session, so the choice
                    // is still there the next time the preferences are read.
                    DependencyService.Get<IUserPreferences>(DependencyFetchTarget.GlobalInstance).SetString("UserId", Convert.ToString(userList.UserId));
                    // Reloads menu, profile and language data for the new session user before the
                    // device is registered again.
                    await LoadInstituteAndUserData();
                    // Registers the device under the new user ID only after the reload has
                    // finished.
                    await SetOrRemoveUserDeviceDetails(DeviceInfoApiType.Login);
                }
            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }
        /// <summary>
        /// Fetches the current user's details and applies the first record to this view model, the
        /// session and preferences. Without a network connection it only shows an alert and
        /// returns. Any exception is logged, and the finally hides the progress indicator on every
        /// path, including the early return.
        /// </summary>
        private async Task LoadInstituteAndUserData()
        {
            try
            {
                var isConnection = NetworkProvider.IsAvailable();
                if (!isConnection)
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                // The session user ID is turned into text for this check, so the request is built
                // whenever that text is not blank.
                if (!string.IsNullOrWhiteSpace(Session.Instance.UserId.ToString()))
                {


                    UserDetailRequest userDetailRequest = new UserDetailRequest();
                    userDetailRequest.UserId = Session.Instance.UserId;
                    userDetailRequest.DeviceId = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id;

                    // The request carries the session user ID and the platform device ID; only the
                    // first element of response.Data is used from here on.
                    var response = await RepositoryInitiator<IUserRepository>.Instance.GetUserDetail(userDetailRequest);

                    if (response.Data != null)
                    {
                        if (response.Status == (int)ResponseStatus.Success)
                        {
                            if (response.Data != null && response.Data.Any())
                            {
                                // The menu is built before the profile fields are set. A failure
                                // inside LoadMenuData is logged there and does not stop the steps
                                // below.
                                LoadMenuData(response.Data.FirstOrDefault().MenuDetails);
                                UserDetail userDetailData = response.Data.FirstOrDefault();
                                // The profile switcher appears only when there are more than two
                                // entries and multiple profiles are allowed. Three entries with
                                // ShowMultipleProfile 1 show it; two entries, a null list or
                                // ShowMultipleProfile 0 hide it.
                                if (response.Data.FirstOrDefault().UserList?.Count() > 2 && userDetailData.ShowMultipleProfile != 0)
                                {
                                    IsMoreProfile = true;
                                    ListOfUserData(response.Data.FirstOrDefault().UserList);
                                    // Replaces ListOfUser with a new collection, so its setter
                                    // raises the change notice the switcher binds to.
                                    ListOfUser = response.Data.FirstOrDefault().UserList.ToObservableCollection();
                                }
                                else
                                {
                                    IsMoreProfile = false;
                                }
                                InstituteName = userDetailData.InstituteName;

                                // The name is shown with two leading spaces.
                                UserName = "  " + userDetailData.Name;

                                RollNumber = userDetailData.RoleNumber;
                                FrontPageText = userDetailData.FrontPageText;
                                Class = userDetailData.Section;
                                Role = userDetailData.RoleName;
                                // Setting Role first also updates IsStudent. A null role name
                                // makes ToLower throw here, and the outer catch logs it, so the
                                // steps below are skipped.
                                Session.Instance.CurrentLoginRoleName = Role.ToLower();

                                Session.Instance.ClassificationName = userDetailData.ClassificationName;
                                Session.Instance.SubClassificationName = userDetailData.SubClassificationName;
                                // The show-logo flag and the logo URL come straight from the
                                // response.
                                IsLogoUrlShow = userDetailData.ShowInstituteFlag;
                                InstituteUrl = userDetailData.InstituteLogoURL;

                                // Classification names are saved both in the session and in
                                // preferences.
                                DependencyService.Get<IUserPreferences>(DependencyFetchTarget.GlobalInstance).SetString("ClassificationName", userDetailData.ClassificationName);
                                DependencyService.Get<IUserPreferences>(DependencyFetchTarget.GlobalInstance).SetString("SubClassificationName", userDetailData.SubClassificationName);

                                // A null or empty background from the server falls back to the
                                // "menu_bg" value.
                                if (string.IsNullOrEmpty(userDetailData.MenuBackground))
                                {
                                    MenuBackgroundImage = "menu_bg";
                                }
                                else
                                {
                                    MenuBackgroundImage = userDetailData.MenuBackground;
                                }

                                // A null or malformed photo URL leaves no photo, and the logout,
                                // message, birthday and language steps below still run.
                                UserPhoto = Uri.TryCreate(userDetailData.Photo, UriKind.Absolute, out Uri photoUri) ? new UriImageSource() { Uri = photoUri } : null;

                                // A forced logout replaces the app's main page, but this method
                                // still runs the message, birthday and language steps afterwards.
                                if (userDetailData.ForceLogOut == 1)
                                {
                                    await LogoutCommandExecute();
                                }
                                if (userDetailData.ShowMessage == 1)
                                {
                                    // The alert is not awaited, so the steps below run while it is
                                    // on screen.
                                    Utilities.ShowOkAlert(userDetailData.AlertMessage);
                                }
                                // The birthday image URL is put in the session before the popup is
                                // created, so it is there when the popup is built.
                                if (userDetailData.showbirthdayflag == 1)
                                {
                                    Session.Instance.BirthImage = userDetailData.BirthdayURL;
                                    BirthdayWishPopup wishPopup = new BirthdayWishPopup();
                                    await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(wishPopup, true);
                                }
                                // The language step always ends with a ChangeLanguageFromList
                                // call, either with the chosen server language or with English
                                // when the server sends none.
                                if (userDetailData.LanguageList != null && userDetailData.LanguageList.Count > 0)
                                {
                                    LanguageList = new ObservableCollection<LanguageList>(userDetailData.LanguageList);
                                    var Language = DependencyService.Get<IUserPreferences>(DependencyFetchTarget.GlobalInstance).GetString(Constants.LanguageName);
                                    var LanguageTag = DependencyService.Get<IUserPreferences>(DependencyFetchTarget.GlobalInstance).GetString(Constants.LanguageTag);
                                    // Errors inside this block are logged, and the language is
                                    // still applied with whatever Language and LanguageTag hold at
                                    // that point.
                                    try
                                    {
                                        // A missing stored name or tag is replaced with the
                                        // English default, and that default is also written back
                                        // to preferences.
                                        if (string.IsNullOrEmpty(Language))
                                        {
                                            DependencyService.Get<IUserPreferences>(DependencyFetchTarget.GlobalInstance).SetString(Constants.LanguageName, Constants.ENGLISH);
                                            Language = Constants.ENGLISH;
                                        }
                                        if (string.IsNullOrEmpty(LanguageTag))
                                        {
                                            DependencyService.Get<IUserPreferences>(DependencyFetchTarget.GlobalInstance).SetString(Constants.LanguageTag, Constants.API_ENGLISH);
                                            LanguageTag = Constants.API_ENGLISH;
                                        }
                                        // Both the name and the code must match one entry. A
                                        // stored name of English with a matching code is kept only
                                        // if the server's list has that exact pair.
                                        var containslang = LanguageList.Where(x => x.LanguageName == Language && x.LanguageCode == LanguageTag).FirstOrDefault();
                                        if (containslang == null)
                                        {
                                            // The list is non-empty here because of the check
                                            // above. The fallback to its first entry is applied
                                            // but not written to preferences by these lines.
                                            Language = LanguageList[0].LanguageName;
                                            LanguageTag = LanguageList[0].LanguageCode;
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Logger.SendErrorLog(e);
                                    }
                                    // Passing false applies the language without popping a popup
                                    // or rebinding labels.
                                    ChangeLanguageFromList(Language, LanguageTag, false);
                                    IsLanguage = true;
                                    SelectedLanguageText = Language;
                                }
                                else
                                {
                                    // With no languages offered, the list is reset to empty,
                                    // English is applied and IsLanguage is cleared.
                                    LanguageList = new ObservableCollection<LanguageList>();
                                    ChangeLanguageFromList(Constants.ENGLISH, Constants.API_ENGLISH, false);
                                    IsLanguage = false;
                                    SelectedLanguageText = Constants.ENGLISH;
                                }
                            }
                            else
                            {
                                // These else branches hide the progress indicator for an empty
                                // record list, a failed status or null data; the finally below
                                // hides it again in every case.
                                ProgressDialog.HideProgress();
                            }
                        }
                        else
                        {
                            ProgressDialog.HideProgress();
                        }
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.SendErrorLog(e);
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }

        /// <summary>
        /// Ends the session and shows the start screen. Errors are logged, and the steps after the
        /// failing one don't run.
        /// </summary>
        private async Task LogoutCommandExecute()
        {
            try
            {
                // The device logout is sent before preferences are cleared, while the session
                // still holds the user ID and token that the request reads.
                await SetOrRemoveUserDeviceDetails(DeviceInfoApiType.Logout);
                Utilities.RemoveUserPreference();
                // Replaces the whole root page, which drops the current navigation stack and every
                // pushed page with it.
                Application.Current.MainPage = new NavigationPage(ViewFactory.CreatePage<MainViewModel>()) { BarTextColor = Color.White, BarBackgroundColor = Color.FromHex("#8bc34a") };
            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
        }

        /// <summary>
        /// Registers or unregisters this device for the session user, depending on reqApiType. The
        /// response is not checked, and with no try block here, exceptions go to the caller.
        /// </summary>
        private async Task SetOrRemoveUserDeviceDetails(DeviceInfoApiType reqApiType)
        {
            // Stores the running app version in the session each time a device request is built.
            var AppVersion = Xamarin.Essentials.VersionTracking.CurrentVersion;
            Session.Instance.VersionNumber = AppVersion;

            // DeviceID carries the FCM token and SIMID carries the platform device ID. Any
            // platform other than "Android" is reported as iOS, and Type is the integer value of
            // the enum.
            UserDeviceDetailRequest userDeviceDetailRequest = new UserDeviceDetailRequest()
            {
                DeviceID = Session.Instance.DeviceFCMToken,
                DeviceType = Xamarin.Forms.Device.RuntimePlatform == "Android" ? DeviceType.Android : DeviceType.iOS,
                Key = "YOUR_API_KEY",
                MobilePhone = Session.Instance.MobileNumber,
                SIMID = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id,
                Type = (int)reqApiType,
                UserId = Session.Instance.UserId,
            };

            var loginResponse = await RepositoryInitiator<IUserRepository>.Instance.SetOrRemoveDeviceInfo(userDeviceDetailRequest);
        }
        /// <summary>
        /// Opens the page for a pending push notification, then loads the user data and starts FCM
        /// token registration in the background.
        /// </summary>
        public async Task LoadNotificationData()
        {
            // The notification page is pushed before the user data is loaded, so it is already on
            // the stack when the load starts.
            if (Session.Instance.IsAppLaunchByPushnotification)
            {
                if (Session.Instance.NotificationName.Equals(NotificationType.LatestNews.ToString()))
                {
                    Navigation.Push(ViewFactory.CreatePage<LatestNewsDetailViewModel>());
                }
                else if (Session.Instance.NotificationName == NotificationType.ECircular.ToString())
                {
                    Navigation.Push(ViewFactory.CreatePage<ECirularsDetailViewModel>());
                }
                else if (Session.Instance.NotificationName == NotificationType.Homework.ToString())
                {
                    Navigation.Push(ViewFactory.CreatePage<HomeWorkViewModel>());
                }
                else if (Session.Instance.NotificationName == NotificationType.Attendance.ToString())
                {
                    Navigation.Push(ViewFactory.CreatePage<AttendanceViewModel>());
                }
                else if (Session.Instance.NotificationName == NotificationType.PhotoGallery.ToString())
                {
                    Navigation.Push(ViewFactory.CreatePage<PhotoGalleryListViewModel>());
                }
                else if (Session.Instance.NotificationName == NotificationType.VideoGallery.ToString())
                {
                    Navigation.Push(ViewFactory.CreatePage<VideoGalleryViewModel>());
                }
                else if (Session.Instance.NotificationName == NotificationType.Feedback.ToString())
                {
                    Navigation.Push(ViewFactory.CreatePage<SubjectWiseFeedbackViewModel>());
                }
                else if (Session.Instance.NotificationName == NotificationType.EventAndCalendar.ToString())
                {
                    Navigation.Push(ViewFactory.CreatePage<EventsAndCalendarListViewModel>());
                }

                else if (Session.Instance.NotificationName == NotificationType.CoolLink.ToString())
                {
                    Navigation.Push(ViewFactory.CreatePage<CoolLinkViewModel>());
                }

                else if (Session.Instance.NotificationName == NotificationType.Webinar.ToString())
                {
                    Navigation.Push(ViewFactory.CreatePage<WebinarpageViewModel>());
                }
                else if (Session.Instance.NotificationName == NotificationType.VirtualClass.ToString())
                {
                    Navigation.Push(ViewFactory.CreatePage<VirtualClassRoomViewModel>());
                }

                // The launch flag is cleared even when no name matched, so each push launch is
                // routed at most once.
                Session.Instance.IsAppLaunchByPushnotification = false;
            }
            // The user data is loaded on every call, whether or not a notification page was
            // opened.
            await LoadInstituteAndUserData();
            // This static flag is cleared only after the data load has finished.
            Constants.IsOpenByPushNotification = false;

            // The lambda starts CheckFcmAndRegister and discards its Task, so this method returns
            // without waiting for registration or seeing whether it worked.
            Task.Run(() =>
            {
                CheckFcmAndRegister();
            });
        }

        /// <summary>
        /// Re-registers the device only when the FCM token in the session differs from the one last
        /// saved in preferences. The request always uses the Login type and the session's current
        /// user.
        /// </summary>
        private async Task CheckFcmAndRegister()
        {
            var currentFcm = DependencyService.Get<IUserPreferences>(DependencyFetchTarget.GlobalInstance).GetString("fcmtoken");
            // A matching token sends nothing. On first use the stored value is empty, so any
            // non-empty session token leads to a registration.
            if (currentFcm == Session.Instance.DeviceFCMToken)
            {
                return;
            }
            // The new token is saved before the request is sent, so a later call with the same
            // token returns early whether or not this request succeeded.
            DependencyService.Get<IUserPreferences>(DependencyFetchTarget.GlobalInstance).SetString("fcmtoken", Session.Instance.DeviceFCMToken);

            UserDeviceDetailRequest userDeviceDetailRequest = new UserDeviceDetailRequest()
            {
                DeviceID = Session.Instance.DeviceFCMToken,
                DeviceType = Xamarin.Forms.Device.RuntimePlatform == "Android" ? DeviceType.Android : DeviceType.iOS,
                Key = "YOUR_API_KEY",
                MobilePhone = Session.Instance.MobileNumber,
                SIMID = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id,
                Type = (int)DeviceInfoApiType.Login,
                UserId = Session.Instance.UserId,
            };

            var loginResponse = await RepositoryInitiator<IUserRepository>.Instance.SetOrRemoveDeviceInfo(userDeviceDetailRequest);
        }
    }
}
