/*
 * Loads the session user's exam results for the results page. BindExam checks connectivity,
 * requests the results and, on success, publishes the exam names and the full ExamResults
 * collection, also storing the collection in Session.Instance.ExamResultList. Two visibility flags
 * switch between the results grid and a no-records text. GetResult records the clicked item in the
 * session and then pushes the result detail page.
 */
using Cydanor.Business;
using FactoryLib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Cydanor
{
    public class ResultViewModel : ViewModelBase
    {
        public ResultViewModel()
        {
            TitleName = "Results";
        }

        private List<string> _ListOfExams;
        /// <summary>
        /// Exam names in the same order as ListOfExamCollection, one per result entry.
        /// </summary>
        public List<string> ListOfExams
        {
            get
            {
                return this._ListOfExams;
            }
            set
            {
                _ListOfExams = value;
                OnPropertyChanged("ListOfExams");
            }
        }

        ObservableCollection<Result> _ListOfExamResult;
        public ObservableCollection<Result> ListOfExamResult
        {
            get { return this._ListOfExamResult; }
            set
            {
                _ListOfExamResult = value;
                OnPropertyChanged("ListOfExamResult");
            }
        }

        ObservableCollection<ExamResults> _ListOfExamCollection;
        public ObservableCollection<ExamResults> ListOfExamCollection
        {
            get { return this._ListOfExamCollection; }
            set
            {
                _ListOfExamCollection = value;
                OnPropertyChanged("ListOfExamCollection");
            }
        }

        bool _IsdisplaytextVisible;
        /// <summary>
        /// IsdisplaytextVisible and IsResultGridVisible are set as a pair by BindExam, one true and
        /// the other false; both start false until it sets them.
        /// </summary>
        public bool IsdisplaytextVisible
        {
            get
            {
                return this._IsdisplaytextVisible;
            }
            set
            {
                _IsdisplaytextVisible = value;
                OnPropertyChanged("IsdisplaytextVisible");
            }
        }

        bool _IsResultGridVisible;
        public bool IsResultGridVisible
        {
            get
            {
                return this._IsResultGridVisible;
            }
            set
            {
                _IsResultGridVisible = value;
                OnPropertyChanged("IsResultGridVisible");
            }
        }

        string _comments;
        public string Comments
        {
            get
            {
                return this._comments;
            }
            set
            {
                _comments = value;
                OnPropertyChanged("Comments");
            }
        }
        Result _selectedResult;
        public Result SelectedResult
        {
            get
            {
                return this._selectedResult;
            }
            // Every assignment stores null instead of the given value and then raises the change,
            // so the getter always returns null and a bound selection is cleared right after it is
            // made.
            set
            {
                _selectedResult = null;
                OnPropertyChanged("SelectedResult");
            }
        }

        /// <summary>
        /// After the offline check the progress dialog stays up through the request and is hidden
        /// by the finally on every path; a null response throws inside the try and is swallowed by
        /// the catch.
        /// </summary>
        public async Task BindExam()
        {
            try
            {
                if (NetworkProvider.IsAvailable() == false)
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                ProgressDialog.ShowProgress("Loading...");
                var _request = new ExamResultRequest()
                {
                    UserId = Session.Instance.UserId
                };

                var _response = await RepositoryInitiator<IUserRepository>.Instance.GetExamsResults(_request);

                if(_response.Data != null)
                {
                    // A success status publishes the names and the collection, shares the
                    // collection through the session and shows the grid instead of the no-records
                    // text.
                    if (_response.Status == (int)ResponseStatus.Success)
                        {
                            var _list = Logger.ToObservableCollection(_response.Data);
                            if (_list == null && _list.Count == 0)
                            {
                                _list = new ObservableCollection<ExamResults>();
                            }

                            ListOfExams = _list.Select(x => x.ExamName).ToList();
                            ListOfExamCollection = _list;
                            Session.Instance.ExamResultList = ListOfExamCollection;
                            IsdisplaytextVisible = false;
                            IsResultGridVisible = true;
                        }
                        else
                        {
                            ProgressDialog.HideProgress();
                            // Data is already known to be non-null here, so this only tests for an
                            // empty list: an empty failure shows the no-records text and hides the
                            // grid, while a failure that carries data shows the server message and
                            // leaves both flags as they were.
                            if (_response.Data == null || !_response.Data.Any())
                            {
                                await Utilities.ShowOkAlertAsync("No records Found");
                                IsdisplaytextVisible = true;
                                IsResultGridVisible = false;
                                return;
                            }
                            else
                                await Utilities.ShowOkAlertAsync(_response.Message);

                            return;
                        
                        }
                }
                else
                {
                    // When Data is null only the alert is shown; neither visibility flag changes.
                    ProgressDialog.HideProgress();
                    await Utilities.ShowOkAlertAsync("No records Found.");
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

        public void GetResult(string ItemClick)
        {
            // Written before the push, so the selected item is already in the session when the
            // ResultDetailViewModel page is created.
            Session.Instance.ResultOfSelected = ItemClick;
            Navigation.Push(ViewFactory.CreatePage<ResultDetailViewModel>());
        }
    }
}
