/*
 * Drives the bus-tracking selection screen. For drivers, it loads the routes and buses assigned
 * for the chosen trip type and lets the driver start or end a trip. While a trip runs, it posts
 * the device position every twenty seconds. For other roles, the command fetches route detail and
 * opens the map page. Choosing a mode sets the static TripType and, for drivers, reloads through
 * GetDriverRoot, which fills ListDriverRoot for PostDriverLocation to read later. Trip state lives
 * in the static intTripStatus and the static timer, so every instance shares it and it outlasts a
 * recreated page.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Cydanor.Business;
using Plugin.Geolocator;
using System.Timers;
using FactoryLib;

namespace Cydanor
{
    public class SelectRootViewModel : ViewModelBase
    {
        #region Private Members
        /// <summary>
        /// Static, so the last chosen mode text carries over to later instances; the constructor
        /// fills it with "PickUp" when it is empty.
        /// </summary>
        private static string mode;
        private ObservableCollection<string> routeList;
        private ObservableCollection<string> busList;
        private BusTripStatus _tripStatus = BusTripStatus.EndTrip;
        private int _SelectedRouteName;
        private int _selectedBusName;
        private string _SelectedRootName = string.Empty;
        private string _ByDefaultSelectedRoute = "SELECT ROUTE";
        private bool _isSelectedRootVisible;
        /// <summary>
        /// Field initializers run before the constructor body, so this takes the value mode held
        /// before the constructor fills an empty mode; on the first instance that value is null.
        /// </summary>
        private string _selectedMode = mode;

        private string _TripStatusImage;
        private ObservableCollection<string> _RootType;
        private ObservableCollection<DriverDetail> _ListDriverRoot;
        private ObservableCollection<BusDetailsForDriver> _busDetails;
        private ObservableCollection<ParentRouteDetail> _ListParentRouteDetail;
        private ObservableCollection<ManagementRoute> _ListManagementRoute;
        private double _Longitude;
        private double _Latitude;
        #endregion
        /// <summary>
        /// Static trip type sent with every repository call; SelectedMode switches it between
        /// PickUp and Drop for all instances at once.
        /// </summary>
        static int TripType = (int)BusTripType.PickUp;
        /// <summary>
        /// Static record of the action the driver button offers next: StartTrip means no trip is
        /// running, EndTrip means one is. The constructor, the TripStatus setter and TimerElapsed
        /// all read it.
        /// </summary>
        static int intTripStatus = (int)BusTripStatus.StartTrip;

        public ObservableCollection<string> RouteList
        {
            get { return routeList; }
            set
            {
                routeList = value;
                OnPropertyChanged("RouteList");
            }
        }
        public ObservableCollection<string> BusList
        {
            get { return busList; }
            set
            {
                busList = value;
                OnPropertyChanged("BusList");
            }
        }
        /// <summary>
        /// Index into RouteList, whose index 0 is the "Select Route" placeholder, so 0 or less
        /// means nothing is chosen. Only a positive index copies the name: with ["Select
        /// Route","North","South"], setting 2 makes SelectedRootName "South". PostDriverLocation
        /// later matches that name to find the route id.
        /// </summary>
        public int SelectedRouteName
        {
            get { return _SelectedRouteName; }
            set
            {
                _SelectedRouteName = value;
                if (SelectedRouteName > 0)
                {
                    SelectedRootName = RouteList.ElementAt(SelectedRouteName);
                }
                this.OnPropertyChanged("SelectedRouteName");

            }
        }
        public BusTripStatus TripStatus
        {
            get { return _tripStatus; }
            set
            {
                _tripStatus = value;
                OnPropertyChanged("TripStatus");
                // The image follows the static intTripStatus rather than the value just assigned,
                // so callers set intTripStatus first. Drivers get start_trip or end_trip; every
                // other role gets track_bus.
                if (Session.Instance.Role == (int)UserRoles.Driver)
                {
                    if (intTripStatus == (int)BusTripStatus.StartTrip)
                    {
                        TripStatusImage = "start_trip";
                    }
                    else
                    {
                        TripStatusImage = "end_trip";
                    }
                }
                else
                {
                    TripStatusImage = "track_bus";
                }
            }
        }
        /// <summary>
        /// Index into BusList, whose index 0 is the "Select Bus" placeholder; PostDriverLocation
        /// reads BusList at this index to find the bus id.
        /// </summary>
        public int SelectedBusName
        {
            get { return _selectedBusName; }
            set
            {
                _selectedBusName = value;
                this.OnPropertyChanged("SelectedBusName");

            }
        }
        public string SelectedRootName
        {
            get { return _SelectedRootName; }
            set
            {
                _SelectedRootName = value;
                this.OnPropertyChanged("SelectedRootName");
            }
        }
        public bool IsSelectedRootVisible
        {
            get { return _isSelectedRootVisible; }
            set
            {
                _isSelectedRootVisible = value;
                this.OnPropertyChanged("IsSelectedRootVisible");
            }
        }
        public string ByDefaultSelectedRoute
        {
            get { return _ByDefaultSelectedRoute; }
            set
            {
                _ByDefaultSelectedRoute = value;
                this.OnPropertyChanged("ByDefaultSelectedRoute");
            }
        }

        public string TripStatusImage
        {
            get { return _TripStatusImage; }
            set
            {
                _TripStatusImage = value;
                this.OnPropertyChanged("TripStatusImage");
            }
        }
        public string SelectedMode
        {
            get { return _selectedMode; }
            set
            {
                _selectedMode = value;
                // Only the exact text "Drop" selects Drop; any other value, null included, selects
                // PickUp.
                if (value == "Drop")
                {
                    TripType = (int)BusTripType.Drop;

                    if (Session.Instance.Role == (int)UserRoles.Driver)
                    {
                        // TripType is already changed, so the reload asks for the new trip type.
                        // GetDriverRoot is not awaited, so mode is updated and the change is
                        // raised while the load is still running.
                        GetDriverRoot();
                        mode = BusTripType.Drop.ToString();
                    }
                    mode = BusTripType.Drop.ToString();
                }
                else
                {
                    TripType = (int)BusTripType.PickUp;

                    if (Session.Instance.Role == (int)UserRoles.Driver)
                    {
                        GetDriverRoot();
                        mode = BusTripType.PickUp.ToString();
                    }
                    mode = BusTripType.PickUp.ToString();
                }
                OnPropertyChanged("SelectedMode");

            }
        }
        public ObservableCollection<string> RootType
        {
            get { return _RootType; }
            set
            {
                _RootType = value;
                OnPropertyChanged("RootType");

            }
        }
        public ObservableCollection<DriverDetail> ListDriverRoot
        {
            get { return _ListDriverRoot; }
            set
            {
                _ListDriverRoot = value;
                OnPropertyChanged("ListDriverRoot");

            }
        }
        public ObservableCollection<BusDetailsForDriver> BusDetails
        {
            get { return _busDetails; }
            set
            {
                _busDetails = value;
                OnPropertyChanged("BusDetails");

            }
        }
        public ObservableCollection<ParentRouteDetail> ListParentRouteDetail
        {
            get { return _ListParentRouteDetail; }
            set
            {
                _ListParentRouteDetail = value;
                OnPropertyChanged("ListParentRouteDetail");

            }
        }
        public ObservableCollection<ManagementRoute> ListManagementRoute
        {
            get { return _ListManagementRoute; }
            set
            {
                _ListManagementRoute = value;
                OnPropertyChanged("ListManagementRoute");

            }
        }
        public double Longitude
        {
            get { return _Longitude; }
            set
            {
                _Longitude = value;
                OnPropertyChanged("Longitude");

            }
        }
        public double Latitude
        {
            get { return _Latitude; }
            set
            {
                _Latitude = value;
                OnPropertyChanged("Latitude");

            }
        }

        /// <summary>
        /// Sets the button image and route visibility from the shared static state rather than from
        /// this instance's fields.
        /// </summary>
        public SelectRootViewModel()
        {
            TitleName = "Bus Tracking";

            #region "RootType"
            RootType = new ObservableCollection<string>();

            if (string.IsNullOrEmpty(mode))
            {
                mode = BusTripType.PickUp.ToString();
            }

            if (Session.Instance.Role == (int)UserRoles.Driver)
            {
                // StartTrip here means no trip is running. Otherwise a trip is in progress, so the
                // location timer is resumed; startTimerMethod does nothing if a timer is already
                // held.
                if (intTripStatus == (int)BusTripStatus.StartTrip)
                {
                    TripStatusImage = "start_trip";
                    IsSelectedRootVisible = true;
                }
                else
                {
                    TripStatusImage = "end_trip";
                    IsSelectedRootVisible = true;
                    startTimerMethod();
                }
            }
            else if (Session.Instance.Role == (int)UserRoles.Parent)
            {
                TripStatusImage = "track_bus";
                IsSelectedRootVisible = false;
            }
            else
            {
                TripStatusImage = "track_bus";
                IsSelectedRootVisible = false;
            }

            // The mode options; only "Drop" is special-cased by SelectedMode, so "PickUp" falls to
            // its default branch.
            RootType.Add("PickUp");
            RootType.Add("Drop");

            #endregion
        }



        #region Commands
        /// <summary>
        /// Drivers toggle their trip; any other role runs ParentBusTrack. The handler ignores its
        /// parameter.
        /// </summary>
        Command startTripCommand; public Command StartTripCommand
        {
            get
            {
                return startTripCommand ?? new Command(obj =>
                {
                    if (Session.Instance.Role == (int)UserRoles.Driver)
                    {
                        StartTripCommandExecute();
                    }
                    else
                    {
                        ParentBusTrack();
                    }

                });
            }
        }


        #endregion


        #region Methods

        /// <summary>
        /// Reads one position from the device into Latitude and Longitude, and each assignment
        /// raises its own change notification. Returns true on success. Returns false after an
        /// alert when the geolocator throws. PostDriverLocation uses both the result and the stored
        /// coordinates.
        /// </summary>
        public async Task<bool> CurrentLocation()
        {
            try
            {


                var locator = CrossGeolocator.Current;
                locator.DesiredAccuracy = 100;

                var position = default(Plugin.Geolocator.Abstractions.Position);
                position = await locator.GetPositionAsync(-1);

                Latitude = position.Latitude;
                Longitude = position.Longitude;

                return true;

            }
            catch (Exception ex)
            {
                Utilities.ShowOkAlert("Couldn't get location. please try again.");
                return false;
            }
        }
        /// <summary>
        /// Both indexes must be at least 1, because 0 is the placeholder and GetDriverRoot resets
        /// the bus index to -1. The location is posted with isButtonClick true.
        /// </summary>
        public async void StartTripCommandExecute()
        {
            try
            {
                if (this.SelectedRouteName < 1)
                {
                    Utilities.ShowOkAlert("Please select route.");
                    return;
                }
                if (this.SelectedBusName < 1)
                {
                    Utilities.ShowOkAlert("Please select Bus Name.");
                    return;
                }

                var driverResponse = await PostDriverLocation(true);

                // A null response means offline, no location or an error, and leaves the trip
                // state unchanged. The state toggles only on Success with an empty first Message;
                // a non-empty message is shown instead.
                if (driverResponse != null)
                {
                    if (driverResponse.Status == (int)ResponseStatus.Success)
                    {
                        if (string.IsNullOrEmpty(driverResponse.Data[0].Message))
                        {
                            if (TripStatus == BusTripStatus.StartTrip)
                            {
                                // intTripStatus changes before TripStatus so that the setter picks
                                // end_trip. The stored preference records that a trip has started,
                                // and the timer begins posting the position.
                                intTripStatus = (int)BusTripStatus.EndTrip;
                                
                                DependencyService.Get<IUserPreferences>().SetString("BusTripStatus", BusTripStatus.StartTrip.ToString());
                                TripStatus = BusTripStatus.EndTrip;
                                startTimerMethod();
                            }
                            else
                            {
                                // Putting intTripStatus back to StartTrip makes the next
                                // TimerElapsed tick stop and release the timer, and the button
                                // shows start_trip again.
                                intTripStatus = (int)BusTripStatus.StartTrip;
                                DependencyService.Get<IUserPreferences>().SetString("BusTripStatus", BusTripStatus.EndTrip.ToString());

                                TripStatus = BusTripStatus.StartTrip;
                            }
                        }
                        else
                        {
                            await Utilities.ShowOkAlertAsync(driverResponse.Data[0].Message);
                        }
                    }
                    else
                    {
                        Utilities.ShowOkAlert(driverResponse.Message);
                    }
                }

            }
            catch (Exception)
            {
            }
            finally
            {

                // Runs on every exit, including the early validation returns and swallowed
                // exceptions, so no dialog stays on screen.
                ProgressDialog.HideProgress();
            }
        }



        #region ParentTrack

        /// <summary>
        /// Static, so all instances share one timer and a recreated page does not start a second
        /// one while one is held.
        /// </summary>
        public static Timer timer { get; set; }
        private void startTimerMethod()
        {

            //Wait to see if tmr contains anything. If it doesn't,
            //Assune rhe timer is not running and create a new one.
            if (timer != null)
            {
                // A timer is already held, so there is nothing to start. A timer stopped after a
                // failed post is released, so this call creates a new one.
                return;
            }
            //Twenty seconds I think will be fine
            timer = new Timer(20 * 1000);

            //Define what to do on the elapsed event handler
            timer.Elapsed += TimerElapsed;

            //Enbale the timer and start it going.
            timer.Enabled = true;
            timer.Start();
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread every twenty seconds, so this
        /// runs off the UI thread and each tick posts the position once.
        /// </summary>
        private async void TimerElapsed(object sender, ElapsedEventArgs e)
        {

            // If ended
            if (intTripStatus == (int)BusTripStatus.StartTrip)
            {
                // Disable the timer
                (sender as Timer).Enabled = false;

                // Stop the timer
                (sender as Timer).Stop();

                //Reset the timer
                timer = null;

                return;
            }


            // If the post returns null (no network, no GPS fix or an error), the timer is stopped
            // and released, so the next startTimerMethod call creates a fresh one.
            var driverResponse = await PostDriverLocation(false);

            if (driverResponse == null)
            {
                (sender as Timer).Stop();
                // The static reference is cleared only while it still points to this timer, so a
                // newer timer started in the meantime is kept.
                if (timer == sender)
                {
                    timer = null;
                }
            }

        }

        #endregion
        /// <summary>
        /// Loads the management route detail for the current TripType. With data, it stores the
        /// list and opens the RouteMapViewModel page. A non-success status or an empty list shows
        /// the server message; a null response shows nothing. Exceptions are swallowed, and the
        /// finally block hides the dialog.
        /// </summary>
        public async void ManagementBusTrack()
        {

            try
            {
                if (NetworkProvider.IsAvailable())
                {
                    ProgressDialog.ShowProgress("Loading...");
                    var tripResponse = await RepositoryInitiator<IBusTrackingRepository>.Instance.GetRouteDetailManagement(TripType);
                    ProgressDialog.HideProgress();
                    if (tripResponse != null)
                    {
                        if (tripResponse.Status == (int)ResponseStatus.Success && tripResponse.Data.Count > 0)
                        {
                            ListManagementRoute = Logger.ToObservableCollection(tripResponse.Data);
                            Navigation.Push(ViewFactory.CreatePage<RouteMapViewModel>());
                        }
                        else
                        {
                            Utilities.ShowOkAlert(tripResponse.Message);
                        }
                    }
                }
                else
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                }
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
        /// Loads the parent's route detail for the current TripType. The map opens only when the
        /// first item's TripStatus is exactly "On Trip"; before that, the list is saved in the
        /// session for the map page. Any other status text is shown as an alert.
        /// </summary>
        public async void ParentBusTrack()
        {
            try
            {
                if (NetworkProvider.IsAvailable())
                {
                    ProgressDialog.ShowProgress("Loading...");
                    var tripResponse = await RepositoryInitiator<IBusTrackingRepository>.Instance.GetRouteDeatailForParent(TripType);
                    ProgressDialog.HideProgress();
                    if (tripResponse != null)
                    {
                        if (tripResponse.Status == (int)ResponseStatus.Success && tripResponse.Data.Count > 0)
                        {
                            ListParentRouteDetail = Logger.ToObservableCollection(tripResponse.Data);

                            if (ListParentRouteDetail != null && ListParentRouteDetail.Count > 0 && !ListParentRouteDetail.FirstOrDefault().TripStatus.Replace(" ", string.Empty).Equals("  ", StringComparison.CurrentCultureIgnoreCase))
                            {

                                if (tripResponse.Data[0].TripStatus == "On Trip")
                                {
                                    Session.Instance.ParentRootDetailData = ListParentRouteDetail;
                                    Navigation.Push(ViewFactory.CreatePage<RouteMapViewModel>());
                                }
                                else
                                {
                                    if (TripType == (int)BusTripType.PickUp)
                                    {
                                        Utilities.ShowOkAlert(tripResponse.Data[0].TripStatus);
                                    }
                                    else
                                    {
                                        Utilities.ShowOkAlert(tripResponse.Data[0].TripStatus);
                                    }
                                }
                            }
                        }
                        else
                        {
                            Utilities.ShowOkAlert(tripResponse.Message);
                        }
                    }
                }
                else
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                }
            }
            catch (Exception)
            {
                // This method has no finally block, so the dialog is hidden here on exceptions and
                // after the await on the normal path.
                ProgressDialog.HideProgress();
            }
        }



        /// <summary>
        /// Reloads the driver's routes and buses for the current TripType and restores the trip
        /// state the server reports. The selections are cleared first so stale choices cannot be
        /// posted.
        /// </summary>
        public async Task GetDriverRoot()
        {
            try
            {
                // -1 marks no bus chosen; nulling RouteList and emptying SelectedRootName clear
                // the route picker and the chosen name while the load runs.
                SelectedBusName = -1;
                if (SelectedBusName > 0) return;

                this.RouteList = null;
                if (NetworkProvider.IsAvailable())
                {
                    SelectedRootName = string.Empty;
                    ProgressDialog.ShowProgress("Loading...");
                    DriverDetailResponse driverResponse = await RepositoryInitiator<IBusTrackingRepository>.Instance.GetRouteDeatailDriver(TripType);
                    ProgressDialog.HideProgress();
                    if (driverResponse != null)
                    {
                        try
                        {
                            if (driverResponse.Status == (int)ResponseStatus.Success && driverResponse.Data.Count > 0)
                            {

                                if (ListDriverRoot != null)
                                {
                                    // Clearing the old collection empties it for any binding still
                                    // holding that instance before the new collection replaces it.
                                    ListDriverRoot.Clear();
                                }

                                ListDriverRoot = driverResponse.Data.ToObservableCollection();


                                if (ListDriverRoot == null || ListDriverRoot.Count == 0)
                                {
                                    Utilities.ShowOkAlert("No driver details found.");
                                    return;
                                }


                                // ShowStartTrip 0 on the first item is treated as a running trip,
                                // so the timer starts. The TripStatus setter here still reads the
                                // old intTripStatus for the image; the flags block further down
                                // sets the final image.
                                if (ListDriverRoot.FirstOrDefault().ShowStartTrip == 0)
                                {
                                    TripStatus = BusTripStatus.EndTrip;

                                    startTimerMethod();
                                }
                                else
                                {
                                    TripStatus = BusTripStatus.StartTrip;
                                }


                                // Only the first driver item's route and bus lists are used to
                                // fill the pickers.
                                var objRoute = ListDriverRoot.Select(x => x.RouteDetailsForDriver).FirstOrDefault();
                                var objBus = ListDriverRoot.Select(x => x.BusDetailsForDriver).FirstOrDefault();

                                // The placeholder at index 0 keeps the list positions aligned with
                                // SelectedRouteName and SelectedBusName, where 0 means nothing
                                // chosen.
                                ObservableCollection<string> obj = new ObservableCollection<string>(objRoute.Select(x => x.RouteName).ToList());
                                obj.Insert(0, "Select Route");

                                ObservableCollection<string> objBuses = new ObservableCollection<string>(objBus.Select(x => x.BusNumber).ToList());
                                objBuses.Insert(0, "Select Bus");

                                this.BusList = objBuses;

                                // Preselects the bus flagged Selected == 1. IndexOf counts the
                                // placeholder, so ["Select Bus","B1","B2"] with B2 flagged gives
                                // 2. BusList is assigned first so that index is valid.
                                if (objBus != null && objBus.Count > 0 && objBus.Any(x => x.Selected == 1))
                                {
                                    SelectedBusName = this.BusList.IndexOf(objBus.FirstOrDefault(x => x.Selected == 1).BusNumber);
                                }
                                else
                                {
                                    SelectedBusName = 0;
                                }
                                // RouteList must be set before SelectedRouteName, because that
                                // setter reads RouteList to fill SelectedRootName.
                                this.RouteList = obj;

                                if (objRoute != null && objRoute.Count > 0 && objRoute.Any(x => x.Selected == 1))
                                {
                                    this.SelectedRouteName = this.RouteList.IndexOf(objRoute.FirstOrDefault(x => x.Selected == 1).RouteName);
                                }
                                else
                                {
                                    this.SelectedRouteName = 0;
                                }

                                // The final trip state comes from the first item's flags.
                                // ShowStartTrip 1 means no trip is running. Otherwise ShowEndTrip
                                // 1 means a trip is running and starts the timer. If neither flag
                                // is 1, the earlier values stay.
                                if (driverResponse.Data[0].ShowStartTrip == 1)
                                {
                                    TripStatusImage = "start_trip";
                                    intTripStatus = (int)BusTripStatus.StartTrip;
                                }
                                else if (driverResponse.Data[0].ShowEndTrip == 1)
                                {

                                    TripStatusImage = "end_trip";
                                    intTripStatus = (int)BusTripStatus.EndTrip;
                                    startTimerMethod();
                                }

                            }
                            else
                            {
                                Utilities.ShowOkAlert(driverResponse.Message);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                }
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
        /// Builds and posts one location update and returns the server response. It returns null
        /// when offline (after an alert), when the location fails or is 0,0, or on an exception. It
        /// needs ListDriverRoot loaded by GetDriverRoot, a matching route name and a valid bus
        /// index; a lookup with no match throws and ends in null. The dialog is shown on timer
        /// ticks as well.
        /// </summary>
        private async Task<DriverRootUpadteResponce> PostDriverLocation(bool isButtonClick = false)
        {
            try
            {
                if (NetworkProvider.IsAvailable())
                {
                    ProgressDialog.ShowProgress("Loading...");
                    var isLocation = await CurrentLocation();

                    // A position of exactly 0,0 is treated as missing and is rejected.
                    if (!isLocation || (Latitude == 0 && Longitude == 0))
                    {
                        return null;
                    }

                    var objRoute = ListDriverRoot.Select(x => x.RouteDetailsForDriver).FirstOrDefault();
                    var objBus = ListDriverRoot.Select(x => x.BusDetailsForDriver).FirstOrDefault();

                    DriverRootRequest driverRootRequest = new DriverRootRequest();
                    driverRootRequest.InstanceId = Session.Instance.SelectedInstitute.InstanceId;
                    // The route id comes from a current-culture, case-insensitive match on
                    // SelectedRootName; the bus id comes from the BusList text at SelectedBusName.
                    driverRootRequest.RouteId = objRoute.Where(x => x.RouteName.Equals(this.SelectedRootName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault().RouteID;
                    driverRootRequest.TripType = TripType;
                    driverRootRequest.DriverId = Session.Instance.UserId;
                    driverRootRequest.BusId = objBus.Where(x => x.BusNumber.Equals(this.BusList[this.SelectedBusName], StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault().BusId;
                    // Each coordinate's ToString uses the invariant culture, so the decimal
                    // separator is always a point.
                    driverRootRequest.GPSCoordinates = this.Latitude.ToString(CultureInfo.InvariantCulture) + "," + this.Longitude.ToString(CultureInfo.InvariantCulture);
                    // A latitude of 12.5 and a longitude of 77.25 give GPSCoordinates
                    // "12.5,77.25", Latitude "12.5" and Longitude "77.25".
                    driverRootRequest.Latitude = this.Latitude.ToString(CultureInfo.InvariantCulture);
                    driverRootRequest.Longitude = this.Longitude.ToString(CultureInfo.InvariantCulture);

                    // On the button path, isButtonClick is true inside this branch, so the ternary
                    // always sends the current TripStatus, for example StartTrip when starting. On
                    // the timer path, a start_trip image sends EndTrip and any other image sends
                    // StartTrip.
                    if (isButtonClick)
                    {
                        driverRootRequest.TripStatus = isButtonClick != true ? intTripStatus : (int)TripStatus;
                        isButtonClick = false;
                    }
                    else if (TripStatusImage == "start_trip")
                    {
                        driverRootRequest.TripStatus = (int)BusTripStatus.EndTrip;
                    }
                    else
                    {
                        driverRootRequest.TripStatus = (int)BusTripStatus.StartTrip;
                    }

                    // The response is returned unchanged; callers check Status and the first Data
                    // item's Message.
                    var driverResponse = await RepositoryInitiator<IBusTrackingRepository>.Instance.PostDriverRoute(driverRootRequest);
                    ProgressDialog.HideProgress();
                    return driverResponse;
                }
                else
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
            // Reached only after the offline alert or a swallowed exception.
            return null;
        }

        #endregion
    }
}
