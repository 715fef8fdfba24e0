/*
 * Loads the user's latest news from the repository and keeps the full result as a master copy. It
 * filters that copy into the bound ListLetestNews using month and category pickers. LoadData fills
 * the list, rebuilds both picker lists with a placeholder at index 0, resets both indexes and
 * decides IsVisible from the first item's EnableMonth. Changing either index reruns FilterData
 * against the master copy. Selecting an item marks it read through MarkNewsRead, which then opens
 * the detail page; the item reaches that page through Session.Instance.SelectedNews.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using System.Threading.Tasks;
using Cydanor.Business;
using System.Collections.ObjectModel;
using Cydanor.Business.ServiceCenter.Request;

namespace Cydanor
{
    public class LatestNewsListViewModel : ViewModelBase
    {
        /// <summary>
        /// Master copy of the last successful load. FilterData always filters from here, so a new
        /// picker choice is never narrowed by an earlier one.
        /// </summary>
        private ObservableCollection<LatestNewsDetails> TempLatestList;
        private ObservableCollection<LatestNewsDetails> _ListLetestNews;
        private ObservableCollection<string> _listOfmonth;
        private ObservableCollection<string> _listOfcategory;
        private int selectedmonthindex;
        private int selectedcategoryindex;
        private object _selectednews;
        private bool isListVisible = true;
        private bool isVisible = false;
        private DateTime _current_datetime = DateTime.Today;

        public LatestNewsListViewModel()

        {
            TitleName = "Latest News";
        }

        public ObservableCollection<LatestNewsDetails> ListLetestNews
        {
            get { return _ListLetestNews; }
            set
            {
                _ListLetestNews = value;
                OnPropertyChanged("ListLetestNews");
            }

        }
        public ObservableCollection<string> ListOfMonth
        {
            get { return _listOfmonth; }
            set
            {
                _listOfmonth = value;
                OnPropertyChanged("ListOfMonth");

            }
        }
        public ObservableCollection<string> ListOfCategory
        {
            get { return _listOfcategory; }

            set
            {
                _listOfcategory = value;
                OnPropertyChanged("ListOfCategory");

            }
        }

        public int SelectedmonthIndex
        {

            get { return selectedmonthindex; }
            set
            {
                selectedmonthindex = value;
                // Filtering runs only for a non-negative index once the month list has items.
                // Errors from it are written to the console, and the index is still stored and
                // announced.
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

                OnPropertyChanged("SelectedmonthIndex");
                // Sent after every set, including the reset to 0 in LoadData, whether or not
                // filtering ran.
                MessagingCenter.Send(this, "MonthPicker");
            }
        }
        public int SelectedCategoryIndex
        {

            get { return selectedcategoryindex; }
            set
            {
                selectedcategoryindex = value;
                // Same guard as the month index, checked against the category list.
                if (selectedcategoryindex >= 0 && ListOfCategory != null && ListOfCategory.Any())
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

                OnPropertyChanged("SelectedCategoryIndex");
                MessagingCenter.Send(this, "CategoryPicker");
            }
        }
        /// <summary>
        /// Works as a tap handler. A non-null value starts MarkNewsRead without awaiting it, then
        /// the stored value is reset to null and announced, so the list shows no selection and a
        /// second tap on the same item sets it again.
        /// </summary>
        public object SelectedNews
        {
            get { return _selectednews; }
            set
            {
                try
                {
                    if (value != null)
                    {
                        MarkNewsRead(value);

                    }
                    _selectednews = null;
                    OnPropertyChanged("SelectedNews");
                }
                catch (Exception ex)
                {
                }
            }
        }

        public bool IsListVisible
        {
            get { return isListVisible; }
            set
            {
                isListVisible = value;
                OnPropertyChanged("IsListVisible");
            }
        }
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        public DateTime current_datetime
        {
            get { return _current_datetime; }
            set
            {
                _current_datetime = value;
                OnPropertyChanged("current_datetime");
            }

        }

        private Command searchCommand;
        public Command SearchCommand
        {
            get
            {
                return searchCommand ?? (searchCommand = new Command(async () => await LoadData()));

            }
        }
        private Command _showEventsCommand;
        public Command ShowEventsCommand
        {
            get
            {
                return _showEventsCommand ?? (_showEventsCommand = new Command(async () => await ShowEventsCommandExecute()));

            }
        }
        /// <summary>
        /// Keeps only the first two items of the list now shown, filtered or not. TempLatestList is
        /// untouched, so the next filter change, or both indexes back at 0, restores the full set.
        /// </summary>
        private async Task ShowEventsCommandExecute()
        {
            var result = ListLetestNews.Take(2).ToList();
            ListLetestNews = new ObservableCollection<LatestNewsDetails>(result);
        }

        public async Task LoadData()
        {
            try
            {

                // With no network the user is alerted, and the list and pickers are left as they
                // are.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                var request = new LatestNewsDetailRequest()
                {
                    UserId = Session.Instance.UserId,
                    ENoticeId = 40928
                };
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetNewsDetailsByUser(request);
                if (response.Data != null)
                {
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        IsListVisible = true;
                        // ListLetestNews and TempLatestList share this one collection instance;
                        // filters later replace ListLetestNews with new collections while
                        // TempLatestList keeps this one.
                        ListLetestNews = response.Data.ToObservableCollection();
                        TempLatestList = ListLetestNews;
                        List<string> monthlist = new List<string>();
                        // Each distinct CreatedMonth is listed once, after a placeholder at index
                        // 0 (as for categories), so month index 0 means no month filter.
                        monthlist.Add("Select Month");
                        var OrderBankMonth = response.Data.Select(stu => stu.CreatedMonth).ToList().Distinct();

                        foreach (var newMonth in OrderBankMonth)
                        {
                            monthlist.Add(newMonth);

                        }
                        ListOfMonth = new ObservableCollection<string>(monthlist);

                        // Resetting the month first can briefly filter by a category index left
                        // from an earlier load. The category reset below and the final FilterData
                        // call settle the list back to the full set.
                        SelectedmonthIndex = 0;


                        List<string> Nature = new List<string>();
                        Nature.Add("Select Category");
                        var OrderBankNature = response.Data.Select(stu => stu.CategoryName).ToList().Distinct();

                        foreach (var newNature in OrderBankNature)
                        {

                            Nature.Add(newNature);

                        }
                        ListOfCategory = new ObservableCollection<string>(Nature);
                        SelectedCategoryIndex = 0;
                        var firstNews = ListLetestNews.Take<Cydanor.Business.LatestNewsDetails>(1).FirstOrDefault<Cydanor.Business.LatestNewsDetails>();
                        int count = ListLetestNews.Count;
                        // The extra content is shown only when the first item's EnableMonth,
                        // converted to an int, is non-zero and smaller than the item count.
                        // EnableMonth 5 with 12 items sets IsVisible true, while 0 or 12 hides it.
                        if (count > Convert.ToInt32(firstNews.EnableMonth) && Convert.ToInt32(firstNews.EnableMonth)!=0)
                        {
                            IsVisible=true;
                        }
                        else
                        {
                            IsVisible=false;
                        }
                        FilterData();
                    }
                    else
                    {
                        // A non-success status hides the list and shows the server's message.
                        ProgressDialog.HideProgress();
                        IsListVisible = false;
                        IsVisible = false;
                        await Utilities.ShowOkAlertAsync(response.Message);

                    }
                }
                else
                {
                    // A null Data hides the list without any message.
                    IsListVisible = false;
                    IsVisible = false;
                    ProgressDialog.HideProgress();
                }
            }
            catch (Exception ex)
            {

                // Any exception ends the load without a message; finally still hides the progress
                // dialog.
                return;
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }


        /// <summary>
        /// Index 0 in either picker means no filter on that field, and names are compared after
        /// ToLower. Month index 2 with category 0 keeps items whose CreatedMonth matches
        /// ListOfMonth[2] in any case. With both at 0 the master collection itself is shown rather
        /// than a copy, and negative indexes match no branch and leave the list unchanged.
        /// </summary>
        public void FilterData()
        {
            if (selectedmonthindex == 0 && selectedcategoryindex > 0)
            {
                ListLetestNews = new ObservableCollection<LatestNewsDetails>(TempLatestList?.Where(x => x.CategoryName.ToLower() == ListOfCategory[selectedcategoryindex].ToLower()).ToList());
            }
            else if (selectedmonthindex > 0 && selectedcategoryindex == 0)
            {
                ListLetestNews = new ObservableCollection<LatestNewsDetails>(TempLatestList?.Where(x => x.CreatedMonth.ToLower() == ListOfMonth[selectedmonthindex].ToLower()).ToList());
            }
            else if (selectedmonthindex > 0 && selectedcategoryindex > 0)
            {
                ListLetestNews = new ObservableCollection<LatestNewsDetails>(TempLatestList?.Where(x => x.CreatedMonth.ToLower() == ListOfMonth[selectedmonthindex].ToLower() && x.CategoryName.ToLower() == ListOfCategory[selectedcategoryindex].ToLower()).ToList());
            }
            else if (selectedmonthindex == 0 && selectedcategoryindex == 0)
            {
                ListLetestNews = TempLatestList;
            }

        }
        /// <summary>
        /// Skips the server call when ReadStatus is already read after trimming and lower-casing.
        /// On success it marks the selected item and the matching shown items as "Read" and raises
        /// ListLetestNews so bindings re-read the list.
        /// </summary>
        public async Task MarkNewsRead(object objNews)             
        {
            try
            {
                ProgressDialog.ShowProgress("Loading...");
                Session.Instance.SelectedNews = objNews as LatestNewsDetails;
                if (Session.Instance.SelectedNews.ReadStatus.Trim().ToLower() != "read")
                    {
                        var request = new ECircularNoticeDetailRequest()
                        {
                            UserId = Session.Instance.UserId,
                            ENoticeId = Session.Instance.SelectedNews.ENoticeId
                        };
                        var response = await RepositoryInitiator<IUserRepository>.Instance.AcknowledgeLatestNewsDetailsByUser(request);
                        if (response.Data != null)
                        {
                            if (response.Status == (int)ResponseStatus.Success)
                            {
                                try
                                {
                                    Session.Instance.SelectedNews.ReadStatus = "Read";
                                }
                                catch (Exception ex)
                                {
                                }
                                // Items are matched by ENoticeId, so every shown entry with that
                                // id is updated, not only the tapped object.
                                foreach (var item in ListLetestNews)
                                {
                                    if (item.ENoticeId == Session.Instance.SelectedNews.ENoticeId)
                                    {
                                        item.ReadStatus = "Read";
                                    }
                                }
                                OnPropertyChanged("ListLetestNews");
                            }
                            else
                            {
                            ProgressDialog.HideProgress();
                                await Utilities.ShowOkAlertAsync(response.Message);
                            }
                        }

                    }
            }
            catch (Exception ex)
            {


            }
            finally
            {
                ProgressDialog.HideProgress();
                // The detail page is pushed from finally, so it opens whether the acknowledgement
                // succeeded, failed or threw, and only after any failure alert has been awaited.
                base.Navigation.Push(FactoryLib.ViewFactory.CreatePage<LatestNewsDetailViewModel>());
            }
        }
    }

}
