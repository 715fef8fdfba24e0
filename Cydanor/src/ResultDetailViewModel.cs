/*
 * Shows one exam's result details. On creation it finds the entry in the session's exam result
 * list whose ExamName equals the session's selected result name, and copies that entry's comments,
 * result rows, acknowledgement flag and seen flag into bindable properties. It also stores the
 * matched entry in the session, and the acknowledge command later reads that stored entry's ExamID
 * to send the request through the user repository. Every setter raises a change notification so
 * bound controls refresh.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Cydanor.Business;
using Xamarin.Forms;

namespace Cydanor
{
    public class ResultDetailViewModel : ViewModelBase
    {
        #region Properties
         ObservableCollection<Result> _ListOfExamResult;
         public ObservableCollection<Result> ListOfExamResult
        {
            get { return _ListOfExamResult; }
            set
            {
                _ListOfExamResult = value;
                OnPropertyChanged(nameof(ListOfExamResult));
            }
        }

        /// <summary>
        /// Read from the session when the view model is built, so the session list must be filled
        /// before construction or the lookup finds nothing.
        /// </summary>
        ObservableCollection<ExamResults> _ListOfExamCollection = Session.Instance.ExamResultList;
        public ObservableCollection<ExamResults> ListOfExamCollection
        {
            get { return _ListOfExamCollection; }
            set
            {
                _ListOfExamCollection = value;
                OnPropertyChanged(nameof(ListOfExamCollection));
            }
        }

        bool _IsdisplaytextVisible;
        public bool IsdisplaytextVisible
        {
            get { return _IsdisplaytextVisible; }
            set
            {
                _IsdisplaytextVisible = value;
                OnPropertyChanged(nameof(IsdisplaytextVisible));
            }
        }
        bool _isAcknowledge;
        public bool IsAcknowledge
        {
            get { return _isAcknowledge; }
            set
            {
                _isAcknowledge = value;
                OnPropertyChanged(nameof(IsAcknowledge));
            }
        }

        bool _IsResultGridVisible;
        public bool IsResultGridVisible
        {
            get { return _IsResultGridVisible; }
            set
            {
                _IsResultGridVisible = value;
                OnPropertyChanged(nameof(IsResultGridVisible));
            }
        }
        long _examId;
        public long ExamId
        {
            get { return _examId; }
            set
            {
                _examId = value;
                OnPropertyChanged(nameof(ExamId));
            }
        }

        bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
            }
        }
        bool _isButtonEnable;
        public bool IsButtonEnable
        {
            get { return _isButtonEnable; }
            set
            {
                _isButtonEnable = value;
                OnPropertyChanged(nameof(IsButtonEnable));
            }
        }

        bool _isCommentEnable;
        public bool IsCommentEnable
        {
            get { return _isCommentEnable; }
            set
            {
                _isCommentEnable = value;
                OnPropertyChanged(nameof(IsCommentEnable));
            }
        }

        string _comments;
        public string Comments
        {
            get { return _comments; }
            set
            {
                _comments = value;
                OnPropertyChanged(nameof(Comments));
            }
        }
        string _selectedterm;
        public string SelectedTerm
        {
            get { return _selectedterm; }
            set
            {
                _selectedterm = value;
                OnPropertyChanged(nameof(SelectedTerm));
            }
        }
        Result _selectedResult;
        public Result SelectedResult
        {
            // The assigned value is discarded: the field is always set to null and a notification
            // is raised, so anything bound to SelectedResult reads null.
            set
            {
                _selectedResult = null;
                OnPropertyChanged(nameof(SelectedResult));
            }
            get
            {
                return _selectedResult;
            }
        }
        #endregion

        #region Constructor
        public ResultDetailViewModel()
        {
            // The load is not awaited. When the network is available, its path has no await, so it
            // completes before TitleName is set. Only the offline alert defers the rest.
            ResultButtonClickMethod();
            this.TitleName = "Result Details";
        }
        #endregion

        #region commands

        Command _acknowledgeCommand;
        /// <summary>
        /// Created on first access and reused afterwards; each execution runs the acknowledgement
        /// flow.
        /// </summary>
        public Command AcknowledgeCommand => _acknowledgeCommand ?? (_acknowledgeCommand = new Command(async () => await AcknowledgeCommandExecute()));
        #endregion

        /// <summary>
        /// Exits early with an alert when offline. That return is inside the try, so the finally
        /// block still calls HideProgress even though ShowProgress never ran.
        /// </summary>
        public async System.Threading.Tasks.Task ResultButtonClickMethod()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                SelectedTerm = Session.Instance.ResultOfSelected;
                // FirstOrDefault returns null when no name matches; then no property is changed
                // and only the progress dialog is hidden.
                var data = ListOfExamCollection.Where(x => x.ExamName == Session.Instance.ResultOfSelected).FirstOrDefault();
                if (data != null)
                {
                    Comments = data.Comments;
                    // Comments are enabled only for a non-null, non-empty string; for example, an
                    // empty string disables them.
                    if (!string.IsNullOrEmpty(Comments))
                    { 
                        IsCommentEnable = true;                    
                    }
                    else
                    {
                        IsCommentEnable = false;
                    }
                    Session.Instance.SelectedResult = data;
                    if (data.Results != null)
                    {
                        // A new collection is built from data.Results; when Results is null the
                        // previous ListOfExamResult is kept.
                        ListOfExamResult = new ObservableCollection<Result>(data.Results);
                        // The grid is only ever switched on here, so an empty result list leaves
                        // IsResultGridVisible at its default of false.
                        if(ListOfExamResult != null && ListOfExamResult.Count > 0)
                        {
                            IsResultGridVisible = true;
                        }
                      
                    }
                   
                    // Only an AckFlag of exactly 1 counts as acknowledged; 0, 2 or any other value
                    // gives false.
                    if (data.AckFlag == 1)
                    {
                        IsAcknowledge = true;
                    }
                    else
                    {
                        IsAcknowledge = false;
                    }
                    // A showflag of 0 leaves the seen box unchecked and the button enabled. Any
                    // other value, such as 1, checks the box and disables the button.
                    if (data.showflag == 0)
                    {
                        IsButtonEnable = true;
                        IsChecked = false;
                    }
                    else
                    {
                        IsChecked = true;
                        IsButtonEnable = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is read into a local and nothing else happens, so load failures are
                // silent to the user.
                string stResponse = ex.Message.ToString();
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }
        /// <summary>
        /// The checks run in a fixed order: seen status first, then network. An unchecked box stops
        /// the flow before the network is probed or any progress is shown.
        /// </summary>
        async System.Threading.Tasks.Task AcknowledgeCommandExecute()
        {
            try
            {
                if(!IsChecked)
                {
                    await Utilities.ShowOkAlertAsync("Please check seen status.");
                    return;
                }
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                // This uses the entry stored by the load. If the load matched nothing, the
                // session's SelectedResult is not updated there, and a null value would throw into
                // the empty catch below.
                ExamId = Session.Instance.SelectedResult.ExamID;
                ExamResultRequest request = new ExamResultRequest()
                {
                    UserId = Session.Instance.UserId,
                    ExamId = ExamId,
                };
               
                ExamResultResponse response = await RepositoryInitiator<IUserRepository>
                        .Instance.AcknowledgeResultDetailsByUser(request);
                // When Data is null, the user sees no message and only the progress dialog is
                // hidden.
                if (response.Data != null)
                {
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        IsChecked = true;
                        IsButtonEnable = false;
                        // This alert is not awaited, so execution continues straight to the
                        // finally block while the alert is still open.
                        Utilities.ShowOkAlertAsync("ExamResult has been acknowledged");
                    }
                    else
                    {                      
                        // The dialog is hidden before the server's message is awaited, because
                        // finally only runs after the user dismisses that alert.
                        ProgressDialog.HideProgress();
                        await Utilities.ShowOkAlertAsync(response.Message);
                    }
                }
                else
                {
                    ProgressDialog.HideProgress();
                }

            }
            catch 
            { }
            finally
            {
                // This runs on every path, including early returns and swallowed exceptions, so
                // HideProgress may be called twice after an earlier explicit call.
                ProgressDialog.HideProgress();
            }
        }
    }
}
