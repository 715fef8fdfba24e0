/*
 * Loads the webinar list from the user repository and lets the page narrow it by subject, month,
 * video type and a title search. The full result is kept in TempWebinarList, and every filter
 * rebuilds WebinarList from it, so filters never stack on earlier results. Each picker index
 * setter and the search text setter first stores its value and then calls FilterData1, which reads
 * those stored fields. The two commands pass the tapped item's URLs to the next page through
 * Business.Session before pushing that page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Cydanor.Business;
using Xamarin.Forms;

namespace Cydanor
{
    public class WebinarpageViewModel : ViewModelBase
    {
        /// <summary>
        /// Unfiltered list as loaded by GetPaymentURL. It starts as the same instance as
        /// WebinarList, but FilterData1 always assigns a new collection to WebinarList, so this one
        /// keeps every loaded item.
        /// </summary>
        private ObservableCollection<Business.Webinarcls> TempWebinarList;
        ObservableCollection<Business.Webinarcls> _webinarlist;
        /// <summary>
        /// Bound list shown to the user. Each filter replaces the whole collection and raises one
        /// property change; items are never edited in place.
        /// </summary>
        public ObservableCollection<Business.Webinarcls> WebinarList
        {
            get { return _webinarlist; }
            set
            {
                _webinarlist = value;
                OnPropertyChanged(nameof(WebinarList));
            }
        }


        private ObservableCollection<string> TempSubjectList;
        ObservableCollection<string> _listOfSubject;
        /// <summary>
        /// Index 0 holds the placeholder "Select a Subject", which FilterData1 treats as no subject
        /// filter, so real subjects start at index 1.
        /// </summary>
        public ObservableCollection<string> ListOfSubject
        {
            get { return _listOfSubject; }
            set
            {
                _listOfSubject = value;
                OnPropertyChanged(nameof(ListOfSubject));
            }
        }

        ObservableCollection<string> _listOfmonth;
        /// <summary>
        /// Index 0 holds "Select a Month", which means no month filter.
        /// </summary>
        public ObservableCollection<string> ListOfMonth
        {
            get { return _listOfmonth; }
            set
            {
                _listOfmonth = value;
                OnPropertyChanged(nameof(ListOfMonth));
            }
        }

        ObservableCollection<string> _listOfvideotype;
        /// <summary>
        /// Holds only "EXTERNAL" and "OWN", which are compared case-insensitively against each
        /// item's VideoTypename.
        /// </summary>
        public ObservableCollection<string> ListOfVideoType
        {
            get { return _listOfvideotype; }
            set
            {
                _listOfvideotype = value;
                OnPropertyChanged(nameof(ListOfVideoType));
            }
        }

        int _downloadPercent;
        public int DownloadPercent
        {
            get { return _downloadPercent; }
            set
            {
                _downloadPercent = value;
                OnPropertyChanged(nameof(DownloadPercent));
            }
        }

        bool _isDownloading;
        public bool IsDownloading
        {
            get { return _isDownloading; }
            set
            {
                _isDownloading = value;
                OnPropertyChanged(nameof(IsDownloading));
            }
        }
        string searchtext;
        public string Searchtext
        {
            get { return searchtext; }
            set
            {
                searchtext = value;
                // Filtering is skipped until data has loaded, because WebinarList stays null when
                // the load fails or returns nothing.
                if (WebinarList is { })
                {
                    FilterData1();
                }
                OnPropertyChanged(nameof(Searchtext));
            }
        }

        int selectedNoticeTypeIndex;
        public int SelectedNoticeTypeIndex
        {
            get { return selectedNoticeTypeIndex; }
            set
            {
                // The field is set before filtering because FilterData1 reads the index fields,
                // not the properties.
                selectedNoticeTypeIndex = value;

                // A negative index (no selection) or an empty or unset subject list skips
                // filtering. Any exception from filtering is only written to the console.
                if (selectedNoticeTypeIndex >= 0 && ListOfSubject is { } && ListOfSubject.Any())
                {
                    try
                    {
                        FilterData1();
                    }
                    catch(Exception ex)
                    {
                        Console.Write(ex.Message);
                    }
                }
                OnPropertyChanged(nameof(SelectedNoticeTypeIndex));

                // Sent on every set, whether or not filtering ran, with this view model as the
                // sender.
                MessagingCenter.Send(this, "NoticeIndex");
            }
        }

        int selectedmonthindex;
        public int SelectedmonthIndex
        {
            get { return selectedmonthindex; }
            set
            {
                selectedmonthindex = value;

                // Same guard as the subject index, checked against ListOfMonth.
                if (selectedmonthindex >= 0 && ListOfMonth is { } && ListOfMonth.Any())
                {
                    try
                    {
                        FilterData1();
                    }
                    catch (Exception ex)
                    {
                        Console.Write(ex.Message);
                    }
                }
                OnPropertyChanged(nameof(SelectedmonthIndex));

                // "MonthIndex" is sent on every set.
                MessagingCenter.Send(this, "MonthIndex");
            }
        }
        int selectedvideotypeindex;
        public int SelectedVideoTypeIndex
        {
            get { return selectedvideotypeindex; }
            set
            {
                selectedvideotypeindex = value;

                // Same guard, checked against ListOfVideoType; "VideoIndex" is sent on every set.
                if (selectedvideotypeindex >= 0 && ListOfVideoType is { } && ListOfVideoType.Any())
                {
                    try
                    {
                        FilterData1();
                    }
                    catch (Exception ex)
                    {
                        Console.Write(ex.Message);
                    }
                }
                OnPropertyChanged(nameof(SelectedVideoTypeIndex));

                MessagingCenter.Send(this, "VideoIndex");
            }
        }
        public WebinarpageViewModel()
        {
            // GetPaymentURL is async void, so the constructor returns before any data arrives, and
            // the lists stay null until the load completes.
            GetPaymentURL();
            TitleName = "Webinar";
        }
        /// <summary>
        /// Expects the command parameter to be a Webinarcls. The video post is awaited first, so it
        /// finishes, or its error is logged, before any navigation. VideoTypeID 1 plays inside the
        /// app; any other type opens the URL outside the app, and an empty URL does nothing.
        /// </summary>
        public ICommand ViewCommand => new Command(async (e) =>
        {
            var item = e as Business.Webinarcls;
            await VideoPost(Convert.ToString(item.VideoId));
            if (item.VideoTypeID == 1)
            {
                // Stored before the page is created, because WebviewVideoViewModel reads this
                // session value in its constructor.
                Business.Session.Instance.WebviewVideoUrl = item.VideoCodeplay;
                Navigation.Push(FactoryLib.ViewFactory.CreatePage<WebviewVideoViewModel>());
            }
            else
            {
                if (!string.IsNullOrEmpty(item.VideoCodeplay))
                    Device.OpenUri(new Uri(item.VideoCodeplay));
            }

        });

        public ICommand ChatCommand => new Command((e) =>
        {
            var item = e as Business.Webinarcls;
            // The chat URL is handed over through the session and set before the chat page is
            // pushed.
            Business.Session.Instance.ChatUrl = item.VideoCodechat;
            Navigation.Push(FactoryLib.ViewFactory.CreatePage<ChatViewModel>());
        });

        public async void GetPaymentURL()

        {

            try
            {
                // The offline return still runs the finally block, so HideProgress is called
                // without a matching ShowProgress.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                var getdata = await Business.RepositoryInitiator<Business.IUserRepository>.Instance.GetWebinarpageUrl();
                if (getdata != null)
                {
                    if (getdata.Status == (int)ResponseStatus.Success)
                    {
                        // A failed status or an empty Data list leaves every list null, so filters
                        // and search then do nothing.
                        if (getdata.Data is { } && getdata.Data.Count > 0)
                        {
                            WebinarList = Logger.ToObservableCollection(getdata.Data);
                            TempWebinarList = WebinarList;
                            // Placeholder first, then each distinct subject name, so index 0 means
                            // no subject filter.
                            List<string> ListOfsubject = new List<string>() { "Select a Subject" };
                            var subject = getdata.Data.Select(stu => stu.SubjectName).ToList().Distinct();
                            foreach (string c in subject)
                            {
                                ListOfsubject.Add(c);
                            }
                            ListOfSubject = new ObservableCollection<string>(ListOfsubject);
                            // Assigning through the property runs the setter, which tries
                            // FilterData1 now that ListOfSubject is filled and sends
                            // "NoticeIndex".
                            SelectedNoticeTypeIndex = 0;

                            List<string> ListOfmonth = new List<string>() { "Select a Month" };

                            var month = getdata.Data.Select(stu => stu.MonthName).ToList().Distinct();
                            foreach (string c in month)
                            {
                                ListOfmonth.Add(c);
                            }
                            ListOfMonth = new ObservableCollection<string>(ListOfmonth);
                            SelectedmonthIndex = 0;

                            // This list is fixed rather than taken from the data: index 0 is
                            // "EXTERNAL" and index 1 is "OWN".
                            List<string> ListOfvideo = new List<string>() { "EXTERNAL", "OWN" };

                            ListOfVideoType = new ObservableCollection<string>(ListOfvideo);
                            // Set last, after all three lists exist. With subject and month at 0
                            // and no search text, FilterData1 takes its last branch, so
                            // WebinarList ends up holding only items whose VideoTypename is "own"
                            // in any letter case.
                            SelectedVideoTypeIndex = 1;
                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the load or in building the lists goes to the error log instead
                // of reaching the caller.
                Logger.SendErrorLog(ex);
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }

        /// <summary>
        /// Posts the chosen video id to the repository and looks only at the response status. The
        /// finally block hides the progress dialog on every path.
        /// </summary>
        public async System.Threading.Tasks.Task VideoPost(string videoid)

        {

            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");

                var getdata = await Business.RepositoryInitiator<Business.IUserRepository>.Instance.PostWebinarVideo(videoid);

                if (getdata != null)
                {
                    if (getdata.Status == (int)ResponseStatus.Success)
                    {
                        ProgressDialog.HideProgress();
                    }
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
        /// Rebuilds WebinarList from TempWebinarList through four branches, chosen by whether the
        /// subject and month indexes are 0 (placeholder, so that test is dropped) or above 0. Video
        /// type is always matched and needs an index of 0 or more. If any index is negative, no
        /// branch matches and WebinarList is left unchanged. All matches ignore case, and non-empty
        /// search text adds a Title substring test. Example: subject 2, month 0, video 1 and search
        /// "intro" take the second branch, keeping items of ListOfSubject[2] with type "OWN" whose
        /// title contains "intro".
        /// </summary>
        public void FilterData1()
        {
            if (selectedNoticeTypeIndex > 0 && selectedmonthindex > 0 && selectedvideotypeindex >= 0)
            {
                // Null and empty search text both mean no title test.
                if (Searchtext != null && Searchtext.Length > 0)
                {
                    WebinarList = new ObservableCollection<Business.Webinarcls>(TempWebinarList?.Where(x => x.SubjectName.ToLower() == ListOfSubject[SelectedNoticeTypeIndex].ToLower() && x.MonthName.ToLower() == ListOfMonth[selectedmonthindex].ToLower() && x.VideoTypename.ToLower() == ListOfVideoType[selectedvideotypeindex].ToLower() && (x.Title.ToLower().Contains(Searchtext.ToLower())))?.ToList());
                }
                else
                {
                    WebinarList = new ObservableCollection<Business.Webinarcls>(TempWebinarList?.Where(x => x.SubjectName.ToLower() == ListOfSubject[SelectedNoticeTypeIndex].ToLower() && x.MonthName.ToLower() == ListOfMonth[selectedmonthindex].ToLower() && x.VideoTypename.ToLower() == ListOfVideoType[selectedvideotypeindex].ToLower())?.ToList());
                }

            }
            else if (selectedNoticeTypeIndex > 0 && selectedvideotypeindex >= 0 && selectedmonthindex == 0)
            {
                if (Searchtext != null && Searchtext.Length > 0)
                {
                    WebinarList = new ObservableCollection<Business.Webinarcls>(TempWebinarList?.Where(x => x.SubjectName.ToLower() == ListOfSubject[SelectedNoticeTypeIndex].ToLower() && x.VideoTypename.ToLower() == ListOfVideoType[selectedvideotypeindex].ToLower() && (x.Title.ToLower().Contains(Searchtext.ToLower())))?.ToList());
                }
                else
                {
                    WebinarList = new ObservableCollection<Business.Webinarcls>(TempWebinarList?.Where(x => x.SubjectName.ToLower() == ListOfSubject[SelectedNoticeTypeIndex].ToLower() && x.VideoTypename.ToLower() == ListOfVideoType[selectedvideotypeindex].ToLower())?.ToList());
                }

            }
            else if (selectedNoticeTypeIndex == 0 && selectedvideotypeindex >= 0 && selectedmonthindex > 0)
            {
                if (Searchtext != null && Searchtext.Length > 0)
                {
                    WebinarList = new ObservableCollection<Business.Webinarcls>(TempWebinarList?.Where(x => x.MonthName.ToLower() == ListOfMonth[selectedmonthindex].ToLower() && x.VideoTypename.ToLower() == ListOfVideoType[selectedvideotypeindex].ToLower() && (x.Title.ToLower().Contains(Searchtext.ToLower())))?.ToList());
                }
                else
                {
                    WebinarList = new ObservableCollection<Business.Webinarcls>(TempWebinarList?.Where(x => x.MonthName.ToLower() == ListOfMonth[selectedmonthindex].ToLower() && x.VideoTypename.ToLower() == ListOfVideoType[selectedvideotypeindex].ToLower())?.ToList());
                }

            }
            else if (selectedNoticeTypeIndex == 0 && selectedvideotypeindex >= 0 && selectedmonthindex == 0)
            {
                if (Searchtext != null && Searchtext.Length > 0)
                {
                    WebinarList = new ObservableCollection<Business.Webinarcls>(TempWebinarList?.Where(x => x.VideoTypename.ToLower() == ListOfVideoType[selectedvideotypeindex].ToLower() && (x.Title.ToLower().Contains(Searchtext.ToLower())))?.ToList());
                }
                else
                {
                    WebinarList = new ObservableCollection<Business.Webinarcls>(TempWebinarList?.Where(x => x.VideoTypename.ToLower() == ListOfVideoType[selectedvideotypeindex].ToLower())?.ToList());
                }

            }
        }

    }
}
