/*
 * Backs the management bus-tracking map page. The constructor fills the bindable route, driver and
 * stop properties from the first entry of Session.Instance.ManagementDetailsData and flags the end
 * stops. GetManagementDetails fetches fresh data for the current trip type and route. While the
 * trip is "On Trip", it stores the result back into the session and sends "gpsUpdate" through
 * MessagingCenter; otherwise it blocks later fetches, shows an alert and pops the page.
 * startTimerMethod starts a static 20-second timer whose handler keeps calling
 * GetManagementDetails until ArrivalKms is empty or under 70 metres. BoolToImageConverter turns a
 * stop's bool flag into an icon file name.
 */
using System;
using Xamarin.Forms;
using Plugin.Geolocator;
using System.Runtime.CompilerServices;
using Cydanor.Business;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;

namespace Cydanor
{
    public class RouteMapPageManagementViewModel : ViewModelBase
    {
        /// <summary>
        /// Set to true once the trip is no longer "On Trip". After that, GetManagementDetails makes
        /// no more requests for this instance; nothing here resets it.
        /// </summary>
        private bool StopApi;
        /// <summary>
        /// Static, so every instance of this view model shares it; each call to startTimerMethod
        /// assigns a new timer.
        /// </summary>
        public static System.Timers.Timer timer { get; set; }
        /// <summary>
        /// Static and initially true. TimerElapsed sets it to false when the bus is reported within
        /// 70 metres.
        /// </summary>
        public static bool isMapDraw = true;
        private bool isDescriptionShow;
        /// <summary>
        /// Toggled by the swipe up and swipe down commands.
        /// </summary>
        public bool IsDescriptionShow
        {
            get
            {
                return isDescriptionShow;
            }
            set
            {
                isDescriptionShow = value;
                OnPropertyChanged("IsDescriptionShow");
            }
        }
        /// <summary>
        /// Replaced by each successful "On Trip" response, and the same collection is written back
        /// to the session.
        /// </summary>
        private ObservableCollection<ManagementDetails> _ListManagementDetails;
        public ObservableCollection<ManagementDetails> ListManagementDetails
        {
            get
            {
                return _ListManagementDetails;
            }
            set
            {
                _ListManagementDetails = value;
                OnPropertyChanged("ListManagementDetails");
            }
        }

        /// <summary>
        /// Copy of RouteDetail.RouteStops; the constructor sets IsFirstOrLast on each item.
        /// </summary>
        private ObservableCollection<Cydanor.Business.RouteStop> _listRouteStops;
        public ObservableCollection<Cydanor.Business.RouteStop> ListRouteStops
        {
            get
            {
                return _listRouteStops;
            }
            set
            {
                _listRouteStops = value;
                OnPropertyChanged("ListRouteStops");
            }
        }

        private ManagementDetails _routeDetail;
        public ManagementDetails RouteDetail
        {
            get
            {
                return _routeDetail;
            }
            set
            {
                _routeDetail = value;
                OnPropertyChanged("RouteDetail");
            }
        }

        private int _TripType;
        public int TripType
        {
            get { return _TripType; }
            set
            {
                _TripType = value;
                OnPropertyChanged("TripType");
            }
        }

        private string _TripTypeName;
        public string TripTypeName
        {
            get { return _TripTypeName; }
            set
            {
                _TripTypeName = value;
                OnPropertyChanged("TripTypeName");
            }
        }

        private string _busCurrentLocation;
        public string BusCurrentLocation
        {
            get
            {
                return _busCurrentLocation;
            }
            set
            {
                _busCurrentLocation = value;
                OnPropertyChanged("BusCurrentLocation");
            }
        }

        private string _DriverName;
        public string DriverName
        {
            get { return _DriverName; }
            set
            {
                _DriverName = value;
                OnPropertyChanged("DriverName");
            }
        }

        private string _BusNumber;
        public string BusNumber
        {
            get { return _BusNumber; }
            set
            {
                _BusNumber = value;
                OnPropertyChanged("BusNumber");
            }
        }

        private int _RouteNo;
        public int RouteNo
        {
            get { return _RouteNo; }
            set
            {
                _RouteNo = value;
                OnPropertyChanged("RouteNo");
            }
        }

        private string _DriverNumber;
        public string DriverNumber
        {
            get { return _DriverNumber; }
            set
            {
                _DriverNumber = value;
                OnPropertyChanged("DriverNumber");
            }
        }

        private bool _IsViewMorerShow;
        public bool IsViewMorerShow
        {
            get { return _IsViewMorerShow; }
            set
            {
                _IsViewMorerShow = value;
                OnPropertyChanged("IsViewMorerShow");
            }
        }

        private double _Latitude;
        public double Latitude
        {
            get
            {
                return _Latitude;
            }
            set
            {
                _Latitude = value;
                OnPropertyChanged("Latitude");
            }
        }
        private double _Longitude;
        public double Longitude
        {
            get
            {
                return _Longitude;
            }
            set
            {
                _Longitude = value;
                OnPropertyChanged("Longitude");
            }
        }
        /// <summary>
        /// TimerElapsed expects "&lt;number&gt; &lt;unit&gt;" separated by one space. For example,
        /// "50 m" splits into "50" and "m".
        /// </summary>
        private string _arrivalKms;
        public string ArrivalKms
        {
            get
            {
                return _arrivalKms;
            }
            set
            {
                _arrivalKms = value;
                OnPropertyChanged("ArrivalKms");
            }
        }

        private string _arrivalTime;
        public string ArrivalTime
        {
            get
            {
                return _arrivalTime;
            }
            set
            {
                _arrivalTime = value;
                OnPropertyChanged("ArrivalTime");
            }
        }


        private string _currentLocation;
        public string CurrentLocation
        {
            get
            {
                return _currentLocation;
            }
            set
            {
                _currentLocation = value;
                OnPropertyChanged("CurrentLocation");
            }
        }

        /// <summary>
        /// Needs ManagementDetailsData to hold at least one entry. An empty collection, or null
        /// RouteStops, throws and is caught, which leaves the remaining properties at their
        /// defaults.
        /// </summary>
        public RouteMapPageManagementViewModel()
        {
            try
            {
                TitleName = "Bus Tracking";
                if (Cydanor.Business.Session.Instance.ManagementDetailsData != null)
                {
                    RouteDetail = Cydanor.Business.Session.Instance.ManagementDetailsData[0];
                    // Read from a static on the bus selection view model, so it must be set before
                    // this page is constructed.
                    TripType = ManagementBusSelectRootViewModel.RouteType;
                    // Any value other than PickUp is shown as "Drop".
                    if (TripType == (int)BusTripType.PickUp)
                    {
                        TripTypeName = "Pick up";
                    }
                    else
                    {
                        TripTypeName = "Drop";
                    }
                    CurrentLocation = RouteDetail.RouteName;
                    DriverName = RouteDetail.DriverName;
                    BusNumber = RouteDetail.BusNumber;
                    RouteNo = RouteDetail.RouteID;
                    DriverNumber = RouteDetail.MobilePhone;
                    ListRouteStops = new ObservableCollection<RouteStop>(RouteDetail.RouteStops);
                    // If the list is empty, both are null, but the loop body never runs, so
                    // nothing is dereferenced.
                    var FirstValue = ListRouteStops.FirstOrDefault();
                    var LastValue = ListRouteStops.LastOrDefault();
                    foreach (var item in ListRouteStops)
                    {
                        // Matching is by StopID, not position. With a single stop, that stop is
                        // both first and last, and any other stop that shares an end stop's ID is
                        // flagged too.
                        if (item.StopID == FirstValue.StopID || item.StopID == LastValue.StopID)
                        {
                            item.IsFirstOrLast = true;
                        }
                        else
                        {
                            item.IsFirstOrLast = false;
                        }
                    }
                    // Fixed coordinates set here rather than taken from RouteDetail.
                    Latitude = 13.066484;
                    Longitude = 80.205567;
                }
                // True when the page was opened from the management bus tile (17); this page's
                // XAML shows its View More label without reading it.
                IsViewMorerShow = Session.Instance.CurrentBusTracking == UserMenu.AdminBusTracking;
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
            }
        }

        Command swaipeUpCommand;
        Command swaipeDownCommand;
        Command callCommand;
        /// <summary>
        /// Shows the description panel; SwaipeDownCommand below hides it.
        /// </summary>
        public Command SwaipeUpCommand => swaipeUpCommand ??
                    new Command(obj =>
                {
                    SwaipeUpCommandExecute();
                });
        public Command SwaipeDownCommand => swaipeDownCommand ??
          new Command(obj =>
          {
              SwaipeDownCommandExecute();
          });
        /// <summary>
        /// The command parameter carries the phone number to dial.
        /// </summary>
        public Command CallCommand => callCommand ??
                   new Command(obj =>
                  {
                      CallCommandExecute(obj);
                  });


        /// <summary>
        /// Removes spaces from the parameter's text and opens it as a tel: URI; for example, "12
        /// 345" becomes "tel:12345". A null parameter throws inside the try and is swallowed.
        /// </summary>
        public void CallCommandExecute(object obj)
        {
            try
            {
                Device.OpenUri(new Uri(string.Format("tel:{0}", obj.ToString().Replace(" ",""))));
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
            }
        }
        public void SwaipeUpCommandExecute()
        {
            IsDescriptionShow = true;
        }
        public void SwaipeDownCommandExecute()
        {
            IsDescriptionShow = false;
        }

        /// <summary>
        /// async void, so callers such as TimerElapsed cannot await it or see its errors. Every
        /// exception is caught here, and the finally block hides the progress dialog on every path.
        /// </summary>
        public async void GetManagementDetails()
        {
            try
            {
                if(NetworkProvider.IsAvailable())
                {
                    if (!StopApi)
                    {
                        ProgressDialog.ShowProgress("Loading...");
                        // The route ID comes from the session's first entry, which the previous
                        // successful call overwrote, rather than from RouteNo.
                        var response = await RepositoryInitiator<IBusTrackingRepository>.Instance.GetManagementDetails(TripType, Session.Instance.ManagementDetailsData[0].RouteID);
                        ProgressDialog.HideProgress();
                        if (response != null)
                        {
                            // A success status with an empty Data list falls through silently;
                            // only a non-success status shows response.Message.
                            if (response.Status == (int)ResponseStatus.Success && response.Data.Count > 0)
                            {
                                // Exact, case-sensitive string match. Any other status, such as a
                                // finished trip, goes to the else branch.
                                if (response.Data[0].TripStatus == "On Trip")
                                {
                                    ListManagementDetails = Logger.ToObservableCollection(response.Data);
                                    // Writing back to the session makes the next call read its
                                    // route ID from this fresh data.
                                    Session.Instance.ManagementDetailsData = ListManagementDetails;
                                    // Notifies subscribers registered for "gpsUpdate" with this
                                    // view model as the sender, so the map can redraw.
                                    MessagingCenter.Send(this, "gpsUpdate");
                                }
                                else
                                {
                                    // UI work is marshalled to the main thread because this method
                                    // can run from the timer's thread-pool callback.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // Set before the alert is awaited, so timer ticks that
                                        // arrive while the alert is open skip the fetch.
                                        StopApi = true;
                                        await Utilities.ShowOkAlertAsync(response.Data[0].TripStatus);
                                        Navigation.Pop();
                                    });
                                }
                            }
                            else
                                Utilities.ShowOkAlert(response.Message);
                        }
                    }
                }
                else
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
            }
            finally
            {

                ProgressDialog.HideProgress();
            }
        }

        public void startTimerMethod()
        {
            // 20000 ms interval. System.Timers.Timer repeats by default, and Elapsed is raised on
            // a thread-pool thread.
            timer = new System.Timers.Timer(20000);
            timer.Elapsed += TimerElapsed;
            timer.Enabled = true;
            timer.Start();
        }
        /// <summary>
        /// Cases: an empty ArrivalKms stops the timer without fetching. "1.2 km" passes the number
        /// test (1.2 &lt; 70), but its unit is not "m", so it fetches and keeps ticking. "50 m"
        /// stops the timer, clears isMapDraw and makes one final fetch.
        /// </summary>
        private void TimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(ArrivalKms))
                {
                    var ArrivalKmVal = ArrivalKms.Split(' ');
                    // InvariantCulture makes "0.5" parse the same on every device locale. A value
                    // with no space whose number is under 70 throws on index 1, and non-numeric
                    // text throws a FormatException; both are caught below.
                    if (!string.IsNullOrWhiteSpace(ArrivalKms) && Convert.ToDouble(ArrivalKmVal[0].Trim(), System.Globalization.CultureInfo.InvariantCulture) < 70 && ArrivalKmVal[1] == "m")
                    {
                        (sender as System.Timers.Timer).Stop();
                        isMapDraw = false;
                        GetManagementDetails();
                    }
                    else
                    {
                        GetManagementDetails();
                    }
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(ArrivalKms))
                    {
                        (sender as System.Timers.Timer).Stop();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
    /// <summary>
    /// Any value that is not a bool true, including null, gets the second image.
    /// </summary>
    public class BoolToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool && (bool)value)
            {
                return "map_icon.png"; // Image shown when IsFirstOrLast is true
            }
            return "round_Blue.png"; // Image shown when IsFirstOrLast is false
        }

        /// <summary>
        /// One-way only; binding back from the image to the bool throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
