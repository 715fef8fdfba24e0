/*
 * Drives a fee calendar screen: it loads fee terms with their fee types, fills a year picker and a
 * dependent month picker, and fetches calendar entries for the chosen term and type. The
 * constructor starts LoadData without awaiting it and then runs SearchCommandExecute, so the first
 * search may go out before any selection exists and then sends 0 for both ids. Picking a year
 * fills MonthList and resets the month index, which sets SelectedMonthName and
 * ObjCalenderForMonth. SearchCommand reads ObjCalenderForYear and ObjCalenderForMonth to build the
 * request and publishes the results to FeeCalenderList and IsListVisible.
 */
using Cydanor.Business;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;

namespace Cydanor
{
    public class FeeCalenderViewModel : ViewModelBase
    {
        private ObservableCollection<FeeDropDown> _feeDropDownList;
        public static int tempYearIndex;
        /// <summary>
        /// Maps each FeeTerm to the names of its fee types and is built in LoadData;
        /// MonthListUpdateMethod reads it to fill the month picker.
        /// </summary>
        private Dictionary<string, List<string>> _dictyrarmonthList;
        private FeeDropDown _objCalenderForYear;

        private ObservableCollection<string> _yearList = new ObservableCollection<string>();
        private ObservableCollection<string> _monthList = new ObservableCollection<string>();
        public ObservableCollection<FeeDropDown> FeeDropDownList { get => _feeDropDownList; set { _feeDropDownList = value; OnPropertyChanged("FeeDropDownList"); } }
        public Dictionary<string, List<string>> DictyrarmonthList { get => _dictyrarmonthList; set { _dictyrarmonthList = value; OnPropertyChanged("DictyrarmonthList"); } }
        public FeeDropDown ObjCalenderForYear { get => _objCalenderForYear; set { _objCalenderForYear = value; OnPropertyChanged("ObjCalenderForYear"); } }

        public FeeCalenderViewModel()
        {
            TitleName = "Fee Calendar";
            LoadData();
            SearchCommandExecute();
        }
        private ObservableCollection<FeeType> _feeTermList;
        private FeeType _objCalenderForMonth;
        public ObservableCollection<FeeType> FeeTermList { get => _feeTermList; set { _feeTermList = value; OnPropertyChanged("FeeTermList"); } }
        public FeeType ObjCalenderForMonth { get => _objCalenderForMonth; set { _objCalenderForMonth = value; OnPropertyChanged("ObjCalenderForMonth"); } }
        public ObservableCollection<string> YearList { get => _yearList; set { _yearList = value; OnPropertyChanged("YearList"); } }

        private int _selectedYearIndex;
        public int SelectedYearIndex
        {
            get => _selectedYearIndex;
            set
            {
                // An index of -1 is stored as 0, which is the "Select year" placeholder slot that
                // LoadData inserts.
                _selectedYearIndex = value == -1 ? 0 : value;
                OnPropertyChanged("SelectedYearIndex");
                if (YearList != null && YearList.Any())
                {
                    // Index 0 holds the placeholder, so only a real year loads its months. For
                    // example, with YearList ["Select year", "2023-24", "2024-25"], index 2
                    // selects "2024-25".
                    if (SelectedYearIndex != 0)
                    {
                        SelectedYearName = YearList.ElementAt(SelectedYearIndex);
                        MonthListUpdateMethod();
                    }
                    else
                    {
                        SelectedYearName = YearList.ElementAt(SelectedYearIndex);
                        MonthListUpdateMethod1();
                    }
                }
            }
        }
        private string _selectedYearName;

        public string SelectedYearName
        {
            get => _selectedYearName;
            set
            {
                _selectedYearName = value;
                OnPropertyChanged("SelectedYearName");
                // The placeholder text matches no FeeTerm, so selecting it sets ObjCalenderForYear
                // to null and a search then sends TermId 0.
                ObjCalenderForYear = FeeDropDownList.Where(x => x.FeeTerm == SelectedYearName).FirstOrDefault();
            }
        }
        public ObservableCollection<string> MonthList { get => _monthList; set { _monthList = value; OnPropertyChanged("MonthList"); } }

        private int _selectedMonthIndex;
        public int SelectedMonthIndex
        {
            get => _selectedMonthIndex;
            set
            {
                if (value == -1)
                {
                    _selectedMonthIndex = 0;
                }
                else
                {
                    _selectedMonthIndex = value;
                }
                OnPropertyChanged("SelectedMonthIndex");
                if (MonthList != null && MonthList.Any())
                {
                    // Assigning the name here runs the SelectedMonthName setter, which picks the
                    // matching FeeType object.
                    SelectedMonthName = MonthList.ElementAt(SelectedMonthIndex);
                }
            }
        }

        private string _selectedMonthName;

        public string SelectedMonthName
        {
            get => _selectedMonthName;
            set
            {
                _selectedMonthName = value;
                OnPropertyChanged("SelectedMonthName");
                // Searches every term's fee types, not only the selected year's, and the last
                // match overwrites earlier ones. When nothing matches, as with "Select month",
                // ObjCalenderForMonth keeps its previous value.
                foreach (var dr in FeeDropDownList)
                {
                    var _doctorc = dr.FeeType.ToList();
                    foreach (var d in _doctorc)
                    {
                        if (d.FeeTypeName == SelectedMonthName)
                        {
                            ObjCalenderForMonth = d;
                        }
                    }
                }
            }
        }
        private ObservableCollection<FeedCalender> _feeCalenderList;
        public ObservableCollection<FeedCalender> FeeCalenderList
        { get => _feeCalenderList; set { _feeCalenderList = value; OnPropertyChanged("FeeCalenderList"); } }

        private bool _isListVisible;
        public bool IsListVisible
        {
            get => _isListVisible;
            set
            {
                _isListVisible = value;
                OnPropertyChanged("IsListVisible");
            }
        }
        private bool _ismonth;
        public bool IsMonthVisible
        {
            get => _ismonth;
            set
            {
                _ismonth = value;
                OnPropertyChanged("IsMonthVisible");
            }
        }
        
        private Command _searchCommand;
        /// <summary>
        /// The command is created on first access and cached in _searchCommand, so bindings get the
        /// same instance each time.
        /// </summary>
        public Command SearchCommand => _searchCommand ?? (_searchCommand = new Command(() =>
        {
            SearchCommandExecute();
        }));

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

                // Only a non-null Data with a Success status fills the pickers. A failed status
                // hides the progress dialog and shows the server message.
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetFeeFeecalendarDropDownValue();
                if (response.Data != null)
                {
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        if (response.Data != null && response.Data.Count() > 0)
                        {
                            FeeDropDownList = new ObservableCollection<FeeDropDown>(response.Data);
                            // ToDictionary throws on a duplicate FeeTerm. The catch block below
                            // swallows that exception, so the year picker stays empty.
                            DictyrarmonthList = FeeDropDownList.ToDictionary(aa => aa.FeeTerm, aa => aa.FeeType.Select(z => z.FeeTypeName).ToList());
                            YearList = new ObservableCollection<string>(FeeDropDownList.Select(x => x.FeeTerm).ToList());
                            YearList.Insert(0, "Select year");
                            // YearList must be assigned before this line, because the
                            // SelectedYearIndex setter reads YearList to resolve the name and
                            // reset the month list.
                            SelectedYearIndex = 0;
                        }
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                        await Utilities.ShowOkAlertAsync(response.Message);
                    }
                }
                else
                {
                    ProgressDialog.HideProgress();
                }
            }
            catch (Exception)
            {
                // Any exception ends the load without a message, and the finally block still hides
                // the progress dialog.
                return;
            }
            finally
            {
                ProgressDialog.HideProgress();
            }

        }

        public void MonthListUpdateMethod()
        {
            foreach (KeyValuePair<string, List<string>> authorGroup in DictyrarmonthList)
            {
                Console.WriteLine("Key: {0}, Value: {1}",
                                  authorGroup.Key,
                                  authorGroup.Value);
                // Contains matches on a substring, so a key that merely contains the selected name
                // also counts. When several keys match, the last one wins.
                if (authorGroup.Key.Contains(SelectedYearName))
                {
                    MonthList = new ObservableCollection<string>(authorGroup.Value);
                }
            }
            // The placeholder goes at index 0, and resetting the index to it makes
            // SelectedMonthName "Select month".
            MonthList.Insert(0, "Select month");
            SelectedMonthIndex = 0;
        }
        public void MonthListUpdateMethod1()
        {
            // This runs when the year placeholder is chosen, and it leaves a month list that holds
            // only the placeholder.
            MonthList = new ObservableCollection<string>();
            MonthList.Insert(0, "Select month");
            SelectedMonthIndex = 0;
        }

        /// <summary>
        /// As an async void method, its callers cannot await it, so every failure has to be handled
        /// inside the try block.
        /// </summary>
        public async void SearchCommandExecute()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");

                var req = new FeeCalenderRequest();
                // A null selection maps to id 0, which is the value sent when nothing is chosen.
                if (ObjCalenderForMonth == null)
                {
                    req.TypeId = 0;
                }
                else
                {
                    req.TypeId = ObjCalenderForMonth.FeeTypeId;

                }
                if (ObjCalenderForYear == null)
                {
                    req.TermId = 0;
                }
                else
                {
                    req.TermId = ObjCalenderForYear.FeeTermId;
                }
                // This reset is needed because ObjCalenderForMonth is not cleared when the
                // placeholder is picked. Without it, the previous month's type id would still be
                // sent.
                if (SelectedMonthName == "Select month")
                {
                    req.TypeId = 0;
                }
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetFeedCalender(req);
                if (response.Data != null)
                {
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        // A 200 response with no entries clears FeeCalenderList and hides the list.
                        if (response.Data != null && response.Data.Count() > 0)
                        {
                            // A non-empty result replaces the whole collection, which raises
                            // FeeCalenderList change notification for the bound list.
                            FeeCalenderList = new ObservableCollection<FeedCalender>(response.Data);
                            IsListVisible = true;
                        }
                        else
                        {
                            FeeCalenderList = new ObservableCollection<FeedCalender>();
                            IsListVisible = false;
                        }
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                        IsListVisible = false;
                        await Utilities.ShowOkAlertAsync(response.Message);
                    }
                }
                else
                {
                    // A null Data hides the list but leaves FeeCalenderList with its previous
                    // contents.
                    IsListVisible = false;
                    ProgressDialog.HideProgress();
                }
            }
            catch (Exception)
            {
                // A failed call hides the list without showing an alert.
                IsListVisible = false;
                return;
            }
            finally
            {
                // The dialog is hidden here on every path, so the earlier HideProgress calls only
                // make it close before an alert appears.
                ProgressDialog.HideProgress();
            }
        }
    }
}
