/*
 * A view model for choosing a pick-up or drop mode, listing the routes for that mode and loading
 * the details of a chosen route. Setting SelectedMode starts ManagementBusTrack, which fills
 * ListManagementRoute. Picking a route runs the SelectedRouteData setter, which stamps the mode on
 * the route and calls GetManagementDetails. That method sends the static RouteType and the route's
 * ID, saves the result in Session, and may push the route map page. RouteType is static, so every
 * instance shares the mode last chosen in any of them.
 */
using System;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using Cydanor.Business;
using FactoryLib;

namespace Cydanor
{
    public class ManagementBusSelectRootViewModel : ViewModelBase
    {
        #region Constructor...

        /// <summary>
        /// Fills the mode picker with the exact strings that the SelectedMode setter and
        /// ManagementBusTrack compare against. No routes load here; loading starts only when
        /// SelectedMode is assigned.
        /// </summary>
        public ManagementBusSelectRootViewModel()
        {
            TitleName = "Bus Tracking";
            RootType = new ObservableCollection<string>();
            RootType.Add("PickUp");
            RootType.Add("Drop");

        }
        #endregion

        #region Properties
        /// <summary>
        /// The default title matches the default mode, so the header is correct before anything is
        /// selected.
        /// </summary>
        private string _modeTitle = "Available Buses(PickUp)";
        public string ModeTitle
        {
            get
            {
                return _modeTitle;
            }
            set
            {
                _modeTitle = value;
                OnPropertyChanged("ModeTitle");
            }
        }
        /// <summary>
        /// BusTripType.PickUp.ToString() yields "PickUp", the same text as the first RootType
        /// entry. Setting the field directly skips the setter, so no request is sent at
        /// construction.
        /// </summary>
        private string _selectedMode = BusTripType.PickUp.ToString();
        public string SelectedMode
        {
            get
            {
                return _selectedMode;
            }
            set
            {
                // The field is stored before ManagementBusTrack runs because that method derives
                // the route type it sends from SelectedMode.
                _selectedMode = value;
                // Any value other than "Drop", including null, is treated as pick-up. For example,
                // "Drop" requests drop routes, sets RouteType to 2 and sets the title to
                // "Available Buses(Drop)".
                if (value == "Drop")
                {
                    ManagementBusTrack(BusTripType.Drop);
                    // RouteType is set after the request has started. GetManagementDetails reads
                    // it later, when a route is picked.
                    RouteType = 2;
                }
                else
                {
                    ManagementBusTrack(BusTripType.PickUp);
                    RouteType = 1;
                }

                ModeTitle = "Available Buses(" + value + ")";
                OnPropertyChanged("SelectedMode");
            }
        }
        private ObservableCollection<string> _rootType;

        public ObservableCollection<string> RootType
        {
            get
            {
                return _rootType;
            }
            set
            {
                _rootType = value;
                OnPropertyChanged("RootType");
            }
        }
        private ObservableCollection<DriverDetail> _ListDriverRoot;
        public ObservableCollection<DriverDetail> ListDriverRoot
        {
            get
            {
                return _ListDriverRoot;
            }
            set
            {
                _ListDriverRoot = value;
                OnPropertyChanged("ListDriverRoot");
            }
        }
        private ObservableCollection<BusDetailsForDriver> _busDetails;
        public ObservableCollection<BusDetailsForDriver> BusDetails
        {
            get { return _busDetails; }
            set
            {
                _busDetails = value;
                OnPropertyChanged("BusDetails");
            }
        }
        
        private ObservableCollection<ManagementRoute> _ListManagementRoute;
        public ObservableCollection<ManagementRoute> ListManagementRoute
        {
            get { return _ListManagementRoute; }
            set
            {
                _ListManagementRoute = value;
                OnPropertyChanged("ListManagementRoute");
            }
        }
        /// <summary>
        /// This field is static and shared by all instances. It holds 1 for pick-up and 2 for drop,
        /// and GetManagementDetails sends it to the repository.
        /// </summary>
        public static int RouteType = 1;
        private ManagementRoute _selectedRouteData;
        public ManagementRoute SelectedRouteData
        {
            get
            {
                return _selectedRouteData;
            }
            set
            {
                _selectedRouteData = value;
                // A null value clears the selection without a request. Otherwise the route is
                // tagged with the current mode text before its details are fetched.
                if (_selectedRouteData != null)
                {
                    _selectedRouteData.TripType = SelectedMode;
                    GetManagementDetails();
                }
               
                OnPropertyChanged("SelectedRouteData");
            }
        }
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
        #endregion

        #region CallCommand
        private Xamarin.Forms.Command callCommand;
        public Xamarin.Forms.Command CallCommand
        {
            get
            {
                // The command parameter is the phone number to dial.
                return callCommand ?? new Xamarin.Forms.Command((obj) => { CallCommandExecute(obj); });
            }
        }

        public void CallCommandExecute(object obj)
        {
            try
            {
                // Spaces are stripped, so "12 34 56" becomes "tel:123456". A null parameter or an
                // invalid URI lands in the empty catch, and nothing happens.
                Xamarin.Forms.Device.OpenUri(new Uri(string.Format("tel:{0}", obj.ToString().Replace(" ", ""))));
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Because this is async void, callers such as the SelectedMode setter return before the
        /// data arrives. Exceptions are swallowed, and the progress dialog is always hidden in the
        /// finally block.
        /// </summary>
        public async void ManagementBusTrack(BusTripType pickupType)
        {
            try
            {
                if (NetworkProvider.IsAvailable())
                {
                    ProgressDialog.ShowProgress("Loading...");
                    int routeType;
                    // "PickUp" maps to 1. Every other mode maps to 2.
                    if (SelectedMode == "PickUp")
                        routeType = 1;
                    else
                        routeType =2 ;
                    var response = await RepositoryInitiator<IBusTrackingRepository>
                        .Instance.GetRouteDetailManagement(routeType);
                    ProgressDialog.HideProgress();
                    // On a null response nothing changes, so ListManagementRoute keeps its
                    // previous contents.
                    if (response != null)
                    {
                        // Success needs both a success status and at least one route. Any other
                        // case replaces the list with an empty one, so the previous mode's routes
                        // do not linger, and it shows the server message.
                        if (response.Status == (int)ResponseStatus.Success && response.Data.Count > 0)
                        {
                            ListManagementRoute = Logger.ToObservableCollection(response.Data);
                        }
                        else
                        {
                            ListManagementRoute = new ObservableCollection<ManagementRoute>();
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
                // Hiding here covers exceptions thrown after ShowProgress. On the normal path the
                // dialog is simply hidden a second time.
                ProgressDialog.HideProgress();
            }
        }

        /// <summary>
        /// Expects SelectedRouteData to be non-null, which holds when it is called from that
        /// property's setter. The request combines the shared static RouteType with the selected
        /// route's ID.
        /// </summary>
        public async void GetManagementDetails()
        {
            try
            {
                if (NetworkProvider.IsAvailable())
                {
                    ProgressDialog.ShowProgress("Loading...");
                    var response = await RepositoryInitiator<IBusTrackingRepository>
                        .Instance.GetManagementDetails(RouteType,SelectedRouteData.RouteID);
                    ProgressDialog.HideProgress();
                    if (response != null)
                    {
                        if (response.Status == (int)ResponseStatus.Success && response.Data.Count > 0)
                        {
                            ListManagementDetails = Logger.ToObservableCollection(response.Data);
                            // Session receives the same collection instance that the view binds
                            // to.
                            Session.Instance.ManagementDetailsData = ListManagementDetails;

                            // Navigation happens only when TripColour is 1. The route is stored in
                            // Session before the page is pushed. Any other value only fills
                            // ListManagementDetails.
                            if (_selectedRouteData.TripColour ==1)
                            {
                                Session.Instance.ManagementRouteDetailData = SelectedRouteData;
                                Navigation.Push(ViewFactory.CreatePage<RouteMapPageManagementViewModel>());
                            }
                            
                        }
                        else
                        {
                            // On failure the previous ListManagementDetails stays as it was.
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

        #endregion
    }
}
