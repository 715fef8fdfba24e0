/*
 * A view model for a parent's live bus map, seeded from the first route record in Session.
 * startTimerMethod creates a static 20-second timer whose ticks call ParentBusTrack. Each tick
 * that finds the bus "On Trip" refreshes the route data and sends the "gpsUpdate" message. Polling
 * stops when ArrivalKms is empty or under 70 m; this class never writes ArrivalKms itself, so
 * polling lasts only while something else sets it. Swipe commands toggle the description panel,
 * and CallCommand dials a number. BusTrackStatic decodes an encoded polyline from a fixed
 * directions request into the static staticBusLocation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using Acr.UserDialogs;
using Cydanor.Business;
using Xamarin.Forms;

namespace Cydanor
{
    public class RouteMapViewModel:ViewModelBase
    {
        #region Constructor...

        /// <summary>
        /// Only the first record in Session is used. If the collection is empty, ParentRouteDetail
        /// is null and the next line throws; the empty catch then leaves every later field,
        /// including IsViewMorerShow, at its default. Null session data skips straight to the
        /// IsViewMorerShow check.
        /// </summary>
        public RouteMapViewModel()
        {
            try
            {
                TitleName = "Bus Tracking";
                if (Session.Instance.ParentRootDetailData != null)
                {
                    ListParentRouteDetail = Session.Instance.ParentRootDetailData;
                    ParentRouteDetail = ListParentRouteDetail.FirstOrDefault();
                    TripType = ParentRouteDetail.RouteType;
                    CurrentLocation = ParentRouteDetail.StopName;
                    DriverName = ParentRouteDetail.DriverName;
                    BusNumber = ParentRouteDetail.BusNumber;
                    RouteNo = ParentRouteDetail.RouteID;
                    DriverNumber = ParentRouteDetail.MobilePhone;
                    Latitude = ParentRouteDetail.Latitude;
                    Longitude = ParentRouteDetail.Longitude;
                }
                // This is true only when the current bus-tracking menu is ParentBusTracking.
                IsViewMorerShow = Session.Instance.CurrentBusTracking == UserMenu.ParentBusTracking;
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Static, so the points outlive any one instance. Each key is a latitude and each value is
        /// the longitude paired with it.
        /// </summary>
        private static Dictionary<double, double> staticBusLocation;

        private bool isDescriptionShow;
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
        private ObservableCollection<ParentRouteDetail> _ListParentRouteDetail;
        public ObservableCollection<ParentRouteDetail> ListParentRouteDetail
        {
            get
            {
                return _ListParentRouteDetail;
            }
            set
            {
                _ListParentRouteDetail = value;
                OnPropertyChanged("ListParentRouteDetail");
            }
        }
        private ParentRouteDetail _ParentRouteDetail;
        public ParentRouteDetail ParentRouteDetail
        {
            get
            {
                return _ParentRouteDetail;
            }
            set
            {
                _ParentRouteDetail = value;
                OnPropertyChanged("ParentRouteDetail");
            }
        }
        private string _TripType;
        public string TripType
        {
            get
            {
                return _TripType;
            }
            set
            {
                _TripType = value;
                OnPropertyChanged("TripType");
            }
        }
        private string _busCurrentLocation;

        public string BusCurrentLocation
        {
            get { return _busCurrentLocation; }
            set { _busCurrentLocation = value; OnPropertyChanged("BusCurrentLocation"); }
        }
        private string _DriverName;

        public string DriverName
        {
            get { return _DriverName; }
            set { _DriverName = value; OnPropertyChanged("DriverName"); }
        }
        private string _BusNumber;

        public string BusNumber
        {
            get { return _BusNumber; }
            set { _BusNumber = value; OnPropertyChanged("BusNumber"); }
        }
        private int _RouteNo;

        public int RouteNo
        {
            get { return _RouteNo; }
            set { _RouteNo = value; OnPropertyChanged("RouteNo"); }
        }

        private string _DriverNumber;

        public string DriverNumber
        {
            get { return _DriverNumber; }
            set { _DriverNumber = value; OnPropertyChanged("DriverNumber"); }
        }
        private bool _IsViewMorerShow;
        public bool IsViewMorerShow
        {
            get { return _IsViewMorerShow; }
            set { _IsViewMorerShow = value; OnPropertyChanged("IsViewMorerShow"); }
        }


        private double _Latitude;

        public double Latitude
        {
            get { return _Latitude; }
            set { _Latitude = value; OnPropertyChanged("Latitude"); }
        }
        private double _Longitude;

        public double Longitude
        {
            get { return _Longitude; }
            set { _Longitude = value; OnPropertyChanged("Longitude"); }
        }
        private string _arrivalKms;

        public string ArrivalKms
        {
            get { return _arrivalKms; }
            set { _arrivalKms = value; OnPropertyChanged("ArrivalKms"); }
        }
        private string _arrivalTime;

        public string ArrivalTime
        {
            get { return _arrivalTime; }
            set { _arrivalTime = value; OnPropertyChanged("ArrivalTime"); }
        }
        private string _currentLocation;

        public string CurrentLocation
        {
            get { return _currentLocation; }
            set { _currentLocation = value; OnPropertyChanged("CurrentLocation"); }

        }
        #endregion

        #region Command
        Command swaipeUpCommand;

        public Command SwaipeUpCommand
        {
            get
            {
                // Swiping up shows the description panel and swiping down hides it, through
                // IsDescriptionShow.
                return swaipeUpCommand ?? new Command((obj) =>
                {
                    SwaipeUpCommandExecute();
                });
            }
        }

        Command swaipeDownCommand;

        public Command SwaipeDownCommand
        {
            get
            {
                return swaipeDownCommand ?? new Command((obj) => { SwaipeDownCommandExecute(); });
            }
        }
        private Xamarin.Forms.Command callCommand;
        public Xamarin.Forms.Command CallCommand
        {
            get
            {
                // The command parameter is the number to dial.
                return callCommand ?? new Xamarin.Forms.Command((obj) => { CallCommandExecute(obj); });
            }
        }

        public void CallCommandExecute(object obj)
        {
            try
            {
                // Spaces are removed before the tel: URI is built. A null parameter throws inside
                // the try, so the call does nothing.
                Device.OpenUri(new Uri(string.Format("tel:{0}", obj.ToString().Replace(" ", ""))));
            }
            catch (Exception)
            {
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

        #endregion

        #region Methods
        /// <summary>
        /// Fetches the parent route for the current trip type. The call is async void, so timer
        /// ticks do not wait for it. Every exception is swallowed, and the progress dialog is
        /// hidden in finally.
        /// </summary>
        public async void ParentBusTrack()
        {
            ParentRouteDetailResponse response;
            try
            {
                // The progress dialog is shown before the network check, so the offline path also
                // relies on the finally block to hide it.
                ProgressDialog.ShowProgress("Loading...");
                
                if (NetworkProvider.IsAvailable())
                {
                    BusTripType tripTypeParent = BusTripType.Drop;
                    // The text is normalized before comparison: "Pick Up " becomes "pickup" and
                    // maps to PickUp. Any other text maps to Drop. A null TripType throws and is
                    // caught.
                    if (TripType.Replace(" ", string.Empty).ToLower().Trim().Equals("pickup"))
                    {
                        tripTypeParent = BusTripType.PickUp;
                    }
                    response = await RepositoryInitiator<IBusTrackingRepository>.Instance.GetRouteDeatailForParent((int)tripTypeParent);
                    if (response != null)
                    {
                        if (response.Status == (int)ResponseStatus.Success && response.Data.Count > 0)
                        {
                            // Only the first record's TripStatus is checked. "On Trip" replaces
                            // the list, selects its first item and sends "gpsUpdate" with this
                            // view model as the sender.
                            if (response.Data[0].TripStatus == "On Trip")
                            {
                                ListParentRouteDetail = Logger.ToObservableCollection(response.Data);
                                ParentRouteDetail = ListParentRouteDetail.FirstOrDefault();
                                MessagingCenter.Send(this, "gpsUpdate");
                            }
                            else
                            {
                                // Whatever the trip type, the status text is shown and the page is
                                // popped. This runs on the main thread because a timer tick calls
                                // this method from a thread-pool thread.
                                if (tripTypeParent == BusTripType.PickUp)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await Utilities.ShowOkAlertAsync(response.Data[0].TripStatus);
                                        Navigation.Pop();
                                    });
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await Utilities.ShowOkAlertAsync(response.Data[0].TripStatus);
                                        Navigation.Pop();
                                    });
                                }
                            }
                        }
                        else
                        {
                            Utilities.ShowOkAlert(response.Message);
                        }
                    }
                }
                else
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                }
                return;
            }
            catch (Exception)
            {
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }

        /// <summary>
        /// The timer is static, so all instances share the most recently created one.
        /// </summary>
        public static Timer timer { get; set; }
        public void startTimerMethod()
        {
            //1 minute = 60 000, multiply 2 if you want 2 minutes, multiple 3 if you want 3 minutes and so on..
            timer = new Timer(20000);

            // Hook up the Elapsed event for the timer. 
            timer.Elapsed += TimerElapsed;

            // Setting Enabled to true already starts the timer, so the Start call below does not
            // change its state. AutoReset keeps its default, so the timer fires every 20 seconds
            // until it is stopped.
            timer.Enabled = true;

            //Start the timer       
            timer.Start();

        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(ArrivalKms))
                {
                    string[] distanceArray = ArrivalKms.Split(new char[] { ' ' });
                    // Trace: "65 m" splits into "65" and "m", and 65 < 70 with unit "m" stops the
                    // timer, clears isMapDraw and makes one last fetch. "1.2 km" fails the unit
                    // test and falls through to the regular fetch.
                    if (!string.IsNullOrWhiteSpace(ArrivalKms) && Convert.ToDouble(distanceArray[0].Trim(), System.Globalization.CultureInfo.InvariantCulture) < 70 && distanceArray[1] == "m")
                    {
                        (sender as Timer).Stop();
                        isMapDraw = false;
                        ParentBusTrack();
                        return;
                    }
                }
                else if (string.IsNullOrWhiteSpace(ArrivalKms))
                {
                    (sender as Timer).Stop();
                    return;
                }
                // Any other distance, such as "150 m" or "3 km", triggers a fetch while the timer
                // keeps running.
                ParentBusTrack();


            }
            catch (Exception ex)
            {
                // Parse failures are only printed: "abc m" gives a FormatException, and "50" with
                // no unit gives an index error. In both cases no fetch happens on that tick, and
                // the timer keeps running.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Requests directions between two fixed coordinate pairs, decodes the first route's
        /// overview polyline and stores each point. If no routes come back, it returns with nothing
        /// stored.
        /// </summary>
        public async System.Threading.Tasks.Task BusTrackStatic()
        {
            if (staticBusLocation == null)
                staticBusLocation = new Dictionary<double, double>();

            var jsonResult = await Service.GetMapDirection(12.975971, 80.221209, 13.010236, 80.215651);
            if (jsonResult.routes.Count == 0)
                return;


            var routes = jsonResult.routes[0].overview_polyline.points;
            var listLocationResult = FnDecodePolylinePoints(routes);
            foreach (var item in listLocationResult)
            {
                // Keys are latitudes, so a repeated latitude makes Add throw, which faults the
                // returned Task.
                staticBusLocation.Add(item.lat, item.lng);
            }
        }

        /// <summary>
        /// Decodes the encoded polyline algorithm format into points, returning null for empty
        /// input. Each coordinate is a chain of 5-bit chunks stored as character code minus 63. Bit
        /// 32 of a chunk means more chunks follow. Each decoded value is an offset from the
        /// previous point.
        /// </summary>
        private List<Location1> FnDecodePolylinePoints(string encodedPoints)
        {
            if (string.IsNullOrEmpty(encodedPoints))
                return null;
            var poly = new List<Location1>();
            var polylinechars = encodedPoints.ToCharArray();
            var index = 0;
            var currentLat = 0;
            var currentLng = 0;
            try
            {
                while (index < polylinechars.Length)
                {
                    // calculate next latitude
                    var sum = 0;
                    var shifter = 0;
                    int next5bits;
                    do
                    {
                        // Trace: '_' (95) gives 32, meaning more chunks follow with low bits 0.
                        // '?' (63) gives 0, which ends the value.
                        next5bits = polylinechars[index++] - 63;
                        sum |= (next5bits & 31) << shifter;
                        shifter += 5;
                    } while (next5bits >= 32 && index < polylinechars.Length);

                    // If the latitude consumed the last character, no longitude remains, so the
                    // loop stops without adding a point.
                    if (index >= polylinechars.Length)
                        break;

                    // The low bit carries the sign: a sum of 4 decodes to 2, while a sum of 3
                    // decodes to ~1, which is -2. The result is added to the running total.
                    currentLat += (sum & 1) == 1 ? ~(sum >> 1) : sum >> 1;

                    //calculate next longitude
                    sum = 0;
                    shifter = 0;
                    do
                    {
                        next5bits = polylinechars[index++] - 63;
                        sum |= (next5bits & 31) << shifter;
                        shifter += 5;
                    } while (next5bits >= 32 && index < polylinechars.Length);

                    // Stops if the longitude's final character still carried the continuation bit,
                    // which means the input was cut short.
                    if (index >= polylinechars.Length && next5bits >= 32)
                        break;

                    currentLng += (sum & 1) == 1 ? ~(sum >> 1) : sum >> 1;
                    var mLatLng = new Location1();
                    // Totals are in units of 1e-5 degrees, so 1234567 becomes 12.34567.
                    mLatLng.lat = Convert.ToDouble(Convert.ToDouble(currentLat) / 100000.0);
                    mLatLng.lng = Convert.ToDouble(Convert.ToDouble(currentLng) / 100000.0);
                    poly.Add(mLatLng);
                }
            }
            catch
            {
            }
            // If an exception is thrown, the points decoded before it are still returned.
            return poly;
        }

        /// <summary>
        /// Static and initially true. TimerElapsed clears it when the bus comes within 70 m and
        /// polling stops.
        /// </summary>
        public static bool isMapDraw = true;

        #endregion
    }
}
