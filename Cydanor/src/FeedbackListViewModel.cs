/*
 * Shows the signed-in user's feedback list and routes taps to the add page and the subject-wise
 * page, passing the chosen item through Session.Instance.FeedbackList. The page must call LoadData
 * itself, since the constructor only sets the title. LoadData fetches by Session.Instance.UserId
 * and toggles IsListVisible from the result. Selection and button taps keep no state here: they
 * write into the session and push a new page built by ViewFactory.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Cydanor.Business;
using FactoryLib;
using Xamarin.Forms;

namespace Cydanor
{
    public class FeedbackListViewModel : ViewModelBase
    {
        #region fields

        ObservableCollection<Feedback> _ListFeedback;
        /// <summary>
        /// Never holds the selection: the setter leaves it null, so bindings always read null back.
        /// </summary>
        object _selectedFeedback;
        Command buttonClickCommand;
        Command buttonViewClickCommand;
        bool isListVisible = true;
        #endregion fields

        #region properties
        public ObservableCollection<Feedback> ListFeedback
        {
            get { return _ListFeedback; }
            set { _ListFeedback = value; OnPropertyChanged("ListFeedback"); }
        }

        public bool IsListVisible
        {
            get { return isListVisible; }
            set { isListVisible = value;OnPropertyChanged("IsListVisible"); }
        }
        /// <summary>
        /// Stores a tapped Feedback in the session and sets App.IsListTapped, then raises the
        /// change while the getter still returns null, so a bound list reads its selection back as
        /// null. A value that is not a Feedback is stored as null.
        /// </summary>
        public object SelectedFeedback
        {
            get { return _selectedFeedback; }
            set
            {
                try
                {
                    if (value != null)
                    {
                        App.IsListTapped = true;
                        Session.Instance.FeedbackList = value as Feedback;
                    }
                    OnPropertyChanged("SelectedFeedback");
                    _selectedFeedback = null;
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion properties

        #region Constructor
        public FeedbackListViewModel()
        {
            TitleName = "FeedBack";
        }
        #endregion Constructor

        #region Commands
        public Command ButtonClickCommand
        {
            get
            {
                return buttonClickCommand ??
                       (buttonClickCommand = new Command(() => BtnClickMethod()));
            }
        }

        public Command ButtonViewClickCommand
        {
            get
            {
                // The view's CommandParameter arrives as obj and is passed on unchanged.
                return buttonViewClickCommand ??
                       (buttonViewClickCommand = new Command<object>((obj) => BtnViewClickMethod(obj)));
            }
        }
        #endregion Commands

        #region methods

        #region Data Fill
        /// <summary>
        /// Offline, it alerts and returns before any progress is shown. Online, a success status
        /// replaces ListFeedback and shows the list, while a non-success status or null data hides
        /// the list and leaves the previous ListFeedback in place. Exceptions are swallowed, and
        /// the finally hides the progress dialog on every path.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                FeedBackRequest request = new FeedBackRequest()
                {
                    UserId = Session.Instance.UserId,
                };
                var res = await RepositoryInitiator<IUserRepository>.Instance.UserFeedBackList(request);
                if (res.Data != null)
                {
                    if (res.Status == (int)ResponseStatus.Success)
                    {
                        ListFeedback = res.Data.ToObservableCollection();
                        IsListVisible = true;

                        foreach (var fd in ListFeedback)
                        {
                            fd.CreatedDate = fd.CreatedDate;
                        }
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                        IsListVisible = false;
                    }
                }
                else
                {
                    IsListVisible = false;
                    ProgressDialog.HideProgress();
                    return;
                }
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                ProgressDialog.HideProgress();
            }

        }
        #endregion Data Fill

        /// <summary>
        /// Clears the session's feedback first, so no previously chosen item is left in the session
        /// when the add page opens.
        /// </summary>
        public void BtnClickMethod()
        {
            Session.Instance.FeedbackList = null;
            Navigation.Push(ViewFactory.CreatePage<FeedbackAddViewModel>());
        }
        /// <summary>
        /// Stores the tapped row's Feedback, or null if obj is not one, before pushing the
        /// subject-wise page.
        /// </summary>
        void BtnViewClickMethod(object obj)
        {
            Session.Instance.FeedbackList = obj as Feedback;

            Navigation.Push(ViewFactory.CreatePage<SubjectWiseFeedbackViewModel>());
        }

        #endregion methods
    }
}
