/*
 * Drives a feedback form with subject, description and a category picker, and posts the entry for
 * the signed-in user. The constructor starts BindCategory, which loads the categories for
 * Session.Instance.SelectedInstitute and puts a placeholder at index 0. It builds
 * ListCategoryString from that same list, so picker indices match Listfeedbackcategory positions.
 * Choosing a picker index above 0 sets SelectedCategoryType. PostbtnClickCommand validates the
 * form and sends it through the IUserRepository instance; cancel, or a successful post, pops the
 * page.
 */
using Cydanor.Business;
using FactoryLib;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Cydanor
{
    public class FeedbackAddViewModel : ViewModelBase
    {
        #region Properties

        private string subject;
        public string FeedbackSubject
        {
            get => subject;
            set
            {
                subject = value;
                OnPropertyChanged(nameof(FeedbackSubject));
            }
        }

        private string description;
        public string Description
        {
            get => description;
            set
            {
                description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
        private ObservableCollection<FeedbackCategory> listfeedbackcategory;
        public ObservableCollection<FeedbackCategory> Listfeedbackcategory
        {
            get => listfeedbackcategory;
            set
            {
                listfeedbackcategory = value;
                OnPropertyChanged(nameof(Listfeedbackcategory));
            }
        }

        ObservableCollection<string> _listCategoryString;
        public ObservableCollection<string> ListCategoryString
        {
            get { return _listCategoryString; }
            set
            {
                _listCategoryString = value;
                OnPropertyChanged(nameof(ListCategoryString));
            }
        }

        int selectedCategoryindex;
        public int SelectedCategoryIndex
        {
            get
            {
                return selectedCategoryindex;
            }
            set
            {
                selectedCategoryindex = value;
                // Index 0 is the placeholder, so only values above 0 set SelectedCategoryType and
                // send the SelectedCategory message. Moving back to 0 leaves the earlier
                // SelectedCategoryType in place, which is why PostBtnClickMethod checks the index
                // rather than the type. Example: categories [A, B] become [placeholder, A, B], and
                // index 2 selects B.
                if (value > 0 && Listfeedbackcategory != null && Listfeedbackcategory.Any())
                {
                    SelectedCategoryType = Listfeedbackcategory.ElementAt(selectedCategoryindex);
                    MessagingCenter.Send(this, "SelectedCategory");
                }
                OnPropertyChanged(nameof(SelectedCategoryIndex));
            }
        }

        private FeedbackCategory selectedCategoryType;
        public FeedbackCategory SelectedCategoryType
        {
            get => selectedCategoryType;
            set
            {
                selectedCategoryType = value;
                OnPropertyChanged(nameof(SelectedCategoryType));
            }
        }

        #endregion

        #region Command

        Command cancelbtnClickCommand;
        public Command CancelbtnClickCommand
        {
            get
            {
                // Created on first read and cached, so every binding shares one Command instance.
                return cancelbtnClickCommand ??
                    (cancelbtnClickCommand = new Command(() => { CancelBtnClickMethod(); }));
            }
        }

        Command postbtnClickCommand;
        public Command PostbtnClickCommand
        {
            get
            {
                // The async lambda lets the Command, which takes a plain action, run and await
                // PostBtnClickMethod.
                return postbtnClickCommand ??
                (postbtnClickCommand = new Command(async () => { await PostBtnClickMethod(); }));
            }
        }

        #endregion

        #region Constructor

        public FeedbackAddViewModel()
        {
            TitleName = "Feedback";
            // BindCategory is not awaited; the picker fills later through the ListCategoryString
            // notification.
            BindCategory();
        }

        #endregion

        #region Methods

        private async Task BindCategory()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                // Categories are requested per institute, so Session.Instance.SelectedInstitute
                // must be set before this view model is built; otherwise the exception ends in the
                // empty catch.
                FeedbackCategoryRequest req = new FeedbackCategoryRequest { InstanceID = Session.Instance.SelectedInstitute.InstanceId };
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetFeedBackCategoryList(req);
                if (response.Data != null)
                {
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        ProgressDialog.HideProgress();
                        Listfeedbackcategory = response.Data.ToObservableCollection();
                        if (Listfeedbackcategory != null)
                        {
                            // The placeholder has CategoryId 0 and is inserted before
                            // ListCategoryString is built, so both lists keep the same length and
                            // order.
                            Listfeedbackcategory.Insert(0, new FeedbackCategory { CategoryId = 0, CategoryName = "Please select a category", InstanceId = Session.Instance.SelectedInstitute.InstanceId });
                            ListCategoryString = Listfeedbackcategory.Select(x => x.CategoryName).ToObservableCollection();
                            // Resets the picker to the placeholder; because the value is not above
                            // 0, no category is chosen yet.
                            SelectedCategoryIndex = 0;
                        }
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                        await Utilities.ShowOkAlertAsync(response.Message);
                    }
                }
                else
                    ProgressDialog.HideProgress();
            }
            catch (Exception)
            {
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }


        private void CancelBtnClickMethod()
        {
            // Cancel leaves the page without sending anything.
            Navigation.Pop();
        }

        private async Task PostBtnClickMethod()
        {
            try
            {
                // Checks run in the order subject, category, description, then network, and the
                // first failure shows its alert and stops, so one tap shows at most one validation
                // message.
                if (string.IsNullOrWhiteSpace(FeedbackSubject))
                {
                    await Utilities.ShowOkAlertAsync("Please enter subject");
                    return;
                }
                if (SelectedCategoryIndex <= 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select a category");
                    return;
                }
                if (string.IsNullOrWhiteSpace(Description))
                {
                    await Utilities.ShowOkAlertAsync("Please enter description");
                    return;
                }
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                // CategoryId comes from SelectedCategoryType, which the index setter assigns for
                // any index above 0 once categories are loaded; the description text is sent as
                // FeedbackName.
                FeedBackPostRequest objFeedRequest = new FeedBackPostRequest {
                    UserId = Session.Instance.UserId,
                    CategoryId = SelectedCategoryType.CategoryId,
                    Subject = FeedbackSubject,
                    FeedbackName = Description,
                    Key = "YOUR_FEEDBACK_KEY"
                };
                var response = await RepositoryInitiator<IUserRepository>.Instance.InsertFeedBack(objFeedRequest);
                // Success needs non-null Data and Status 200; otherwise the server message is
                // shown.
                if (response.Data != null && response.Status == (int)ResponseStatus.Success)
                {
                    ProgressDialog.HideProgress();
                    await Utilities.ShowOkAlertAsync("Feedback posted successfully");
                    // The page is popped only after the success alert's task completes.
                    Navigation.Pop();
                }
                else
                {
                    ProgressDialog.HideProgress();
                    await Utilities.ShowOkAlertAsync(response.Message);
                }
            }
            catch (Exception)
            {
                // Exceptions close the dialog without an alert and leave the form's values
                // unchanged.
                ProgressDialog.HideProgress();
            }
            finally
            {
                // HideProgress is called on every path, including the validation and offline early
                // returns.
                ProgressDialog.HideProgress();
            }
        }
        #endregion
    }
}
