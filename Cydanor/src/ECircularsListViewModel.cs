/*
 * Fetches the user's e-circulars, groups them by the month text each record carries, and shows one
 * month at a time. LoadData keeps the full response in TempLatestList, builds ListOfMonth from the
 * distinct CreatedMonth values and selects index 0. The SelectedmonthIndex setter and FilterData
 * then rebuild ListOfECirculars from TempLatestList, so switching months never loses records.
 * Tapping an item stores it in Session.Instance.SelectedECircular and pushes the detail page, with
 * App.IsListTapped blocking a second push.
 */
using Cydanor.Business;
using FactoryLib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Cydanor.Business.ServiceCenter.Request;
namespace Cydanor
{
    public class ECircularsListViewModel : ViewModelBase
    {
        #region Attributes
        /// <summary>
        /// Unfiltered copy of the last successful response; FilterData always reads from here
        /// rather than from the displayed list.
        /// </summary>
        private ObservableCollection<ECircularNoticeDetail> TempLatestList;
        private ObservableCollection<ECircularNoticeDetail> _ListofECirculars;
        private object _selectedECirculars;
        private ObservableCollection<string> _listOfmonth;
        private bool isListVisible = true;
        private bool isVisible;
        private int selectedmonthindex;
        #endregion

        #region Properties
        public ObservableCollection<ECircularNoticeDetail> ListOfECirculars
        {
            get
            {
                return _ListofECirculars;
            }
            set
            {
                _ListofECirculars = value;
                OnPropertyChanged("ListOfECirculars");
            }
        }

        /// <summary>
        /// _selectedECirculars is never assigned in this class, so the getter returns null and the
        /// notification in the setter clears the bound selection.
        /// </summary>
        public object SelectedECirculars
        {
            get
            {
                return _selectedECirculars;
            }
            set
            {
                try
                {
                    if (value != null)
                    {
                        // While App.IsListTapped is set, further taps return before any navigation
                        // or notification, so a quick double tap pushes only one detail page.
                        if (App.IsListTapped)
                        {
                            return;
                        }
                        App.IsListTapped = true;
                        Session.Instance.SelectedECircular = value as ECircularNoticeDetail;
                        // The tapped item reaches the detail page through
                        // Session.Instance.SelectedECircular, not as a page argument.
                        Navigation.Push(ViewFactory.CreatePage<ECirularsDetailViewModel>());
                    }
                    OnPropertyChanged(nameof(SelectedECirculars));
                }
                catch (Exception)
                {
                }
            }
        }
        public bool IsListVisible { get { return isListVisible; } set { isListVisible = value; OnPropertyChanged("IsListVisible"); } }

        public ObservableCollection<string> ListOfMonth
        {
            get
            {
                return _listOfmonth;
            }
            set
            {
                _listOfmonth = value;
                OnPropertyChanged("ListOfMonth");
            }
        }

        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }
        public int SelectedmonthIndex
        {
            get
            {
                return selectedmonthindex;
            }
            set
            {
                selectedmonthindex = value;
                // Filtering needs a non-negative index and at least one month; an index of -1, as
                // a picker reports with nothing chosen, skips it, but the notification and the
                // MonthPickerEcircular message are still sent. Exceptions from FilterData, such as
                // an index past the end of ListOfMonth, are only written to the console.
                if (selectedmonthindex >= 0 && ListOfMonth != null && ListOfMonth.Any())
                {
                    try
                    {
                        FilterData();
                    }
                    catch (Exception ex)
                    {
                        Console.Write(ex.Message);
                    }
                }
                OnPropertyChanged(nameof(SelectedmonthIndex));
                MessagingCenter.Send(this, "MonthPickerEcircular");
            }
        }
        #endregion

        #region Constructor

        public ECircularsListViewModel()
        {
            TitleName = "E-Circulars";
        }
        #endregion

        #region MyRegion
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
                ECircularNoticeDetailRequest objeCircular = new ECircularNoticeDetailRequest { UserId = Session.Instance.UserId };
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetECircularDetailsByUser(objeCircular);
                if (response.Data != null)
                {
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        ListOfECirculars = response.Data.ToObservableCollection();
                        IsListVisible = true;
                        TempLatestList = ListOfECirculars;
                        var monthpost = new List<string>();
                        // Distinct keeps first-appearance order, so month index 0 is the month of
                        // the first record returned. Example: records from June, June, May give
                        // months [June, May].
                        var Month = response.Data.Select(stu => stu.CreatedMonth).Distinct().ToList();
                        foreach (var PostmonthItem in Month)
                        {
                            monthpost.Add(PostmonthItem);
                        }
                        ListOfMonth = new ObservableCollection<string>(monthpost);
                        // Setting the index runs FilterData through the setter, so
                        // ListOfECirculars already shows the first month before the explicit
                        // FilterData call below.
                        SelectedmonthIndex = 0;
                        var monthmodel = ListOfECirculars.FirstOrDefault();
                        int total = TempLatestList.Count;
                        // IsVisible compares the unfiltered count with the first record's
                        // EnableMonth: with 12 circulars and EnableMonth 5 it is true, with
                        // EnableMonth 0 or 12 or more it is false.
                        if (total > Convert.ToInt32(monthmodel.EnableMonth) && Convert.ToInt32(monthmodel.EnableMonth) != 0)
                        {
                            IsVisible = true;
                        }
                        else
                        {
                            IsVisible = false;
                        }
                        FilterData();
                    }
                    else
                    {
                        // A non-success status hides both the list and the IsVisible content
                        // before showing the server's message.
                        ProgressDialog.HideProgress();
                        IsListVisible = false;
                        IsVisible = false;
                        await Utilities.ShowOkAlertAsync(response.Message);
                    }
                }
                else
                {
                    // Null Data hides both views without any alert.
                    IsListVisible = false;
                    IsVisible = false;
                    ProgressDialog.HideProgress();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The empty catch swallows any exception without an alert; this HideProgress call
                // is the only step that still runs.
                ProgressDialog.HideProgress();
            }
        }
        #endregion
        public void FilterData()
        {
            // Reads selectedmonthindex, so the setter must store the index before calling this.
            // Months compare case-insensitively through ToLower: with "May" selected, records
            // whose CreatedMonth is "may" or "MAY" stay.
            ListOfECirculars = new ObservableCollection<ECircularNoticeDetail>(TempLatestList?.Where(x => x.CreatedMonth.ToLower() == ListOfMonth[selectedmonthindex].ToLower()).ToList());
        }
    }
}
