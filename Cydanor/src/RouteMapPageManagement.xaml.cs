/*
 * Shows a bus's live position on a Google map, with a route line to the device's last known
 * location, and lets a bottom panel be shown or hidden. OnAppearing places the bus pin from the
 * view model's route detail, subscribes to "gpsUpdate" messages and starts the view model's timer.
 * OnDisappearing stops that timer and unsubscribes. updateGoogleMapWithBus rebuilds the pins on
 * the UI thread and asks Service.GetMapDirection for directions. It decodes the route's encoded
 * overview polyline with FnDecodePolylinePoints and writes distance, duration and a shortened
 * start address back into the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.GoogleMaps;
using Newtonsoft.Json;
using Cydanor.Business;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteMapPageManagement : ContentPage
    {
        /// <summary>
        /// The "School" pin, rebuilt on each map update at the device's last known location.
        /// </summary>
        private Pin DestinationPin;
        /// <summary>
        /// The "Bus" pin, rebuilt on each map update at the latest bus coordinates.
        /// </summary>
        private Pin SourcePin;
        /// <summary>
        /// True while grdRouteList is expanded. Each swipe up flips it, and it starts out false, so
        /// the first swipe expands the list.
        /// </summary>
        bool flag;

        public RouteMapPageManagement()
        {
            try
            {
                InitializeComponent();

                // OnAppearing and every handler cast BindingContext to this view model, so it must
                // be set here.
                this.BindingContext = new RouteMapPageManagementViewModel();

                NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (Exception)
            {
            }
        }

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                RouteMapPageManagementViewModel objRoutemapviewmodel = this.BindingContext as RouteMapPageManagementViewModel;

                // Each "gpsUpdate" message from the view model moves the bus pin to the first
                // management detail's coordinates. Handling it needs ListManagementDetails to hold
                // at least one item. OnDisappearing removes this subscription.
                MessagingCenter.Subscribe<RouteMapPageManagementViewModel>(this, "gpsUpdate", (sender) =>
                {
                    ManagementDetails objManagementDetails = (ManagementDetails)sender.ListManagementDetails[0];
                    updateGoogleMapWithBus(Convert.ToDouble(objManagementDetails.BusLatitude, System.Globalization.CultureInfo.InvariantCulture), Convert.ToDouble(objManagementDetails.BusLongitude, System.Globalization.CultureInfo.InvariantCulture));
                });

                // The route detail's bus position seeds the map before the first live update arrives.
                double BusLatitude = Convert.ToDouble(objRoutemapviewmodel.RouteDetail.BusLatitude, System.Globalization.CultureInfo.InvariantCulture);
                double BusLongitude = Convert.ToDouble(objRoutemapviewmodel.RouteDetail.BusLongitude, System.Globalization.CultureInfo.InvariantCulture);
                // The returned task completes as soon as the map work is queued on the main
                // thread, not when the pins and route are drawn.
                await updateGoogleMapWithBus(BusLatitude, BusLongitude, true);

                GoogleMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(BusLatitude, BusLongitude), Distance.FromMeters(100)));
                (this.BindingContext as RouteMapPageManagementViewModel).startTimerMethod();
            }
            catch (Exception)
            {
            }
        }


        private void SwipeableImage_SwipedUp(object sender, EventArgs e)
        {
            try
            {
                if (flag)
                {
                    flag = false;

                    grdRouteList.IsVisible = false;
                    ViewMore.Text = "View More";
                }
                else
                {
                    flag = true;

                    grdRouteList.IsVisible = true;
                    // The expanded list takes a third of the screen height, e.g. 900 → 300.
                    grdRouteList.HeightRequest = App.ScreenHeight / 3;
                    ViewMore.Text = "View Less";
                }
            }
            catch (Exception ex)
            {
            }
        }

        void Handle_Tapped(object sender, System.EventArgs e)
        {
        }

        private void SwipeableImage_SwipedDown(object sender, EventArgs e)
        {
            try
            {
                // Slides grdBottom back to zero translation over 500 ms.
                grdBottom.TranslateTo(0, 0, 500, Easing.Linear);
                (this.BindingContext as RouteMapPageManagementViewModel).IsDescriptionShow = false;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Decodes a Google encoded polyline into coordinates. Each character minus 63 gives five
        /// data bits plus a continuation bit (32). The chunks form one zigzag-encoded delta, and
        /// deltas accumulate across points. Returns null for null or empty input. If an exception
        /// occurs, it returns the points decoded so far.
        /// </summary>
        private List<Location1> FnDecodePolylinePoints(string encodedPoints)
        {
            if (string.IsNullOrEmpty(encodedPoints))
            {
                return null;
            }
            var poly = new List<Location1>();
            char[] polylinechars = encodedPoints.ToCharArray();
            int index = 0;

            int currentLat = 0;
            int currentLng = 0;
            int next5bits;
            try
            {
                while (index < polylinechars.Length)
                {
                    int sum = 0;
                    int shifter = 0;
                    do
                    {
                        // The character is offset by 63, e.g. 'A' (65) → 2.
                        next5bits = polylinechars[index++] - 63;
                        // Chunks arrive least significant first, so each one is shifted five bits
                        // further left than the previous one.
                        sum |= (next5bits & 31) << shifter;
                        shifter += 5;
                    } while (next5bits >= 32 && index < polylinechars.Length);

                    // If the latitude used up the string, no longitude follows, so the point is
                    // dropped.
                    if (index >= polylinechars.Length)
                        break;

                    // Zigzag decoding: an odd sum is negative, e.g. 3 → ~1 = -2, while an even sum
                    // is halved, e.g. 4 → 2. The result is a delta from the previous latitude.
                    currentLat += (sum & 1) == 1 ? ~(sum >> 1) : (sum >> 1);

                    sum = 0;
                    shifter = 0;
                    do
                    {
                        next5bits = polylinechars[index++] - 63;
                        sum |= (next5bits & 31) << shifter;
                        shifter += 5;
                    } while (next5bits >= 32 && index < polylinechars.Length);

                    // Stops if the string ended while a longitude chunk still signalled more to
                    // come.
                    if (index >= polylinechars.Length && next5bits >= 32)
                        break;

                    currentLng += (sum & 1) == 1 ? ~(sum >> 1) : (sum >> 1);
                    Location1 mplocation = new Location1();
                    // The values are stored scaled by 100000, e.g. 3850000 → 38.5.
                    mplocation.lat = Convert.ToDouble(currentLat) / 100000.0;
                    mplocation.lng = Convert.ToDouble(currentLng) / 100000.0;
                    poly.Add(mplocation);
                }
            }
            catch (Exception ex)
            {
            }

            return poly;
        }


        /// <summary>
        /// isMoveToRegion is true only for the call from OnAppearing. It makes the map zoom to a
        /// radius equal to the route distance.
        /// </summary>
        private async Task updateGoogleMapWithBus(double busLatitude, double busLongitude, bool isMoveToRegion = false)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                RouteMapPageManagementViewModel objRouteMapViewModel = this.BindingContext as RouteMapPageManagementViewModel;

                // Removing the old "Bus" pin first keeps a single bus marker on the map across
                // updates.
                if (GoogleMap.Pins != null && GoogleMap.Pins.Count > 0)
                    GoogleMap.Pins.Remove(GoogleMap.Pins.Where(x => x.Label == "Bus").FirstOrDefault());

                SourcePin = new Pin()
                {
                    IsDraggable = true,
                    IsVisible = true,
                    Label = "Bus",
                    Position = new Position(busLatitude, busLongitude),
                    Type = PinType.Generic,
                    Icon = BitmapDescriptorFactory.FromBundle("bus.png"),
                    Flat = false
                };
                GoogleMap.Pins.Add(SourcePin);

                GoogleMap.MapType = MapType.Street;
                GoogleMap.IsTrafficEnabled = true;

                DestinationPin = new Pin()
                {

                    IsDraggable = true,
                    IsVisible = true,
                    Label = "School",
                    Type = PinType.Place,
                    Flat = false
                };

                // Without a last known device location, only the bus pin is refreshed and no route
                // is requested.
                Xamarin.Essentials.Location location = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();
                if (location == null)
                    return;
                DestinationPin.Position = new Position(location.Latitude, location.Longitude);
                GoogleMap.Pins.Add(DestinationPin);

                // Directions run from the bus to the device's location.
                GoogleDirectionClass objGoogleDirectionClass = await Service.GetMapDirection(busLatitude, busLongitude, location.Latitude, location.Longitude);

                if (objGoogleDirectionClass == null || objGoogleDirectionClass.routes.Count == 0)
                {
                    // With no route, the map recentres on the view model's own coordinates at a 1
                    // km radius and the route fields keep their old values.
                    GoogleMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(objRouteMapViewModel.Latitude, objRouteMapViewModel.Longitude), Distance.FromMeters(1000)));
                    return;
                }
                else
                {

                    var polylinestr = objGoogleDirectionClass.routes[0].overview_polyline.points;
                    var ListPoints = FnDecodePolylinePoints(polylinestr);

                    (this.BindingContext as RouteMapPageManagementViewModel).ArrivalKms = objGoogleDirectionClass.routes.FirstOrDefault().legs.FirstOrDefault().DistanceSourceDes.text;
                    string StartAddress = objGoogleDirectionClass.routes.FirstOrDefault().legs.FirstOrDefault().start_address;
                    // Keeps the first two comma-separated parts, e.g. "12 Main St, Springfield,
                    // State" → "12 Main St  Springfield" (the second part keeps its leading
                    // space).
                    string arr = StartAddress.Contains(',') ? StartAddress.Split(',')[0] + " " + StartAddress.Split(',')[1] : StartAddress;
                    (this.BindingContext as RouteMapPageManagementViewModel).BusCurrentLocation = arr;
                    (this.BindingContext as RouteMapPageManagementViewModel).ArrivalTime = objGoogleDirectionClass.routes.FirstOrDefault().legs.FirstOrDefault().duration.text;

                    if (isMoveToRegion && !string.IsNullOrWhiteSpace((this.BindingContext as RouteMapPageManagementViewModel).ArrivalKms))
                    {
                        var arrivalKmArray = (this.BindingContext as RouteMapPageManagementViewModel).ArrivalKms.Split(' ');
                        // The distance text is split on a space. For "3.4 km" the radius is 3.4
                        // km, and for any other unit, e.g. "850 m", the number is used as meters.
                        if (arrivalKmArray[1] == "km")
                        {
                            GoogleMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(busLatitude, busLongitude), Distance.FromKilometers(Convert.ToDouble(arrivalKmArray[0], System.Globalization.CultureInfo.InvariantCulture))));
                        }
                        else
                        {
                            GoogleMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(busLatitude, busLongitude), Distance.FromMeters(Convert.ToDouble(arrivalKmArray[0], System.Globalization.CultureInfo.InvariantCulture))));
                        }
                    }

                    var line = new Polyline();
                    foreach (var polyLine in ListPoints)
                    {
                        line.Positions.Add(new Position(polyLine.lat, polyLine.lng));
                    }
                    line.IsClickable = true;
                    line.StrokeColor = Color.Green;
                    line.StrokeWidth = 4f;

                    // Clearing first means only the latest route is drawn.
                    GoogleMap.Polylines.Clear();

                    // The static isMapDraw flag chooses between drawing the route and recentring
                    // on the view model's coordinates at 100 m.
                    if (RouteMapPageManagementViewModel.isMapDraw)
                        GoogleMap.Polylines.Add(line);
                    else
                        GoogleMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(objRouteMapViewModel.Latitude, objRouteMapViewModel.Longitude), Distance.FromMeters(100)));
                }
            });
        }

        protected override void OnDisappearing()
        {
            // Stopping the timer and unsubscribing together ensure no further map updates run once
            // the page is hidden. OnAppearing restarts both.
            RouteMapPageManagementViewModel.timer?.Stop();
            MessagingCenter.Unsubscribe<RouteMapPageManagementViewModel>(this, "gpsUpdate");
            base.OnDisappearing();
        }
    }
}
