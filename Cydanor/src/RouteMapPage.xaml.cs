/*
 * Shows a map page that tracks a bus relative to the user's position, with distance, arrival time
 * and the bus's current place kept on a RouteMapViewModel that is the binding context. On
 * appearing, the page pins the user, draws the bus once with a zoom to fit, starts the view
 * model's static track and timer, and subscribes to "gpsUpdate" messages that redraw the bus on
 * each poll. Each redraw replaces the bus pin, asks Service.GetMapDirection for a route from bus
 * to user, decodes the route's encoded polyline into points and draws it. Disappearing stops the
 * timer and drops the subscription, so the two handlers must stay paired.
 */
using Cydanor.Business;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteMapPage : ContentPage
    {
        /// <summary>
        /// Pin for the user's own position, placed once per appearance at the view model's Latitude
        /// and Longitude.
        /// </summary>
        Pin DestinationPin;

        /// <summary>
        /// Pin for the bus; it is rebuilt on every update, and the old one is found and removed by
        /// its "Bus" label.
        /// </summary>
        Pin SourcePin;

        public RouteMapPage()
        {
            // Any exception during setup is swallowed, so a failure here leaves the page without a
            // binding context or swipe handlers.
            try
            {
                InitializeComponent();

                BindingContext = new RouteMapViewModel();

                NavigationPage.SetHasNavigationBar(this, false);

                // Swipes on the image are forwarded to the view model's commands rather than
                // handled in the page.
                SwipeableImage.SwipedUp += SwipeableImage_SwipedUp;
                SwipeableImage.SwipedDown += SwipeableImage_SwipedDown;                    
            }
            catch (Exception)
            {
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Each periodic message carries the view model that sent it; coordinates are
                // parsed with the invariant culture so "12.34" reads the same on any device
                // locale, and no zoom flag is passed so polling does not move the camera.
                MessagingCenter.Subscribe<RouteMapViewModel>(this, "gpsUpdate", (sender) =>
                {
                    ParentRouteDetail objParentRouteDetail = sender.ParentRouteDetail;
                    updateGoogleMapWithBus(Convert.ToDouble(objParentRouteDetail.BusLatitude, System.Globalization.CultureInfo.InvariantCulture), Convert.ToDouble(objParentRouteDetail.BusLongitude, System.Globalization.CultureInfo.InvariantCulture));
                });

                RouteMapViewModel objRouteMapViewModel = BindingContext as RouteMapViewModel;

                // A new pin is added on each appearance.
                DestinationPin = new Pin()
                {
                    Type = PinType.Place,
                    Label = "My Location",
                    Position = new Position(objRouteMapViewModel.Latitude, objRouteMapViewModel.Longitude)
                };

                GoogleMap.Pins.Add(DestinationPin);

                GoogleMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(objRouteMapViewModel.Latitude, objRouteMapViewModel.Longitude), Distance.FromMeters(100)));

                // If reading or converting the first bus coordinates throws, the static track and
                // polling timer are never started and the camera just stays on the user.
                try
                {                    
                    // Passing true makes this first draw zoom to the bus-to-user distance.
                    updateGoogleMapWithBus(Convert.ToDouble(objRouteMapViewModel.ParentRouteDetail.BusLatitude, System.Globalization.CultureInfo.InvariantCulture), Convert.ToDouble(objRouteMapViewModel.ParentRouteDetail.BusLongitude, System.Globalization.CultureInfo.InvariantCulture), true);

                    (BindingContext as RouteMapViewModel).BusTrackStatic();

                    (BindingContext as RouteMapViewModel).startTimerMethod();
                }
                catch (Exception)
                {
                    GoogleMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(objRouteMapViewModel.Latitude, objRouteMapViewModel.Longitude), Distance.FromMeters(100)));
                }
            }
            catch (Exception)
            {
            }
        }

        private void SwipeableImage_SwipedUp(object sender, EventArgs e)
        {
            try
            {
                (BindingContext as RouteMapViewModel).SwaipeUpCommand.Execute(null);
            }
            catch (Exception)
            {

            }
        }

        private void SwipeableImage_SwipedDown(object sender, EventArgs e)
        {
            try
            {
                (BindingContext as RouteMapViewModel).SwaipeDownCommand.Execute(null);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Decodes an encoded polyline of signed deltas at 1e-5 degree precision, returning null
        /// for empty input and whatever points were complete if decoding stops early.
        /// </summary>
        private List<Location1> FnDecodePolylinePoints(string encodedPoints)
        {
            if (string.IsNullOrEmpty(encodedPoints))
            {
                return null;
            }

            var poly = new List<Location1>();

            char[] polylinechars = encodedPoints.ToCharArray();

            int idx = 0;
            int currentLat = 0;
            int currentLng = 0;

            try
            {
                while (idx < polylinechars.Length)
                {
                    int next5bits;
                    int sum = 0;
                    int shifter = 0;

                    do
                    {
                        // Each character minus 63 gives a chunk whose low five bits are data and
                        // whose bit 32 means another chunk follows; chunks fill the sum five bits
                        // at a time. For example 'A' is 65, giving 2 with no continuation.
                        next5bits = polylinechars[idx++] - 63;
                        sum |= (next5bits & 31) << shifter;
                        shifter += 5;
                    } while (next5bits >= 32 && idx < polylinechars.Length);

                    // A latitude that ends the string has no longitude to pair with, so it is
                    // dropped.
                    if (idx >= polylinechars.Length)
                    {
                        break;
                    }

                    // The low bit carries the sign: sum 2 gives +1, sum 1 gives ~0 = -1; values
                    // are added to the running total because each point is stored as a difference
                    // from the previous one.
                    currentLat += (sum & 1) == 1 ? ~(sum >> 1) : (sum >> 1);

                    sum = 0;
                    shifter = 0;

                    do
                    {
                        next5bits = polylinechars[idx++] - 63;
                        sum |= (next5bits & 31) << shifter;
                        shifter += 5;
                    } while (next5bits >= 32 && idx < polylinechars.Length);

                    if (idx >= polylinechars.Length && next5bits >= 32)
                    {
                        break;
                    }

                    currentLng += (sum & 1) == 1 ? ~(sum >> 1) : (sum >> 1);

                    Location1 location = new Location1();
                    // Totals are integer hundred-thousandths of a degree, so a total of 1 becomes
                    // 0.00001.
                    location.lat = Convert.ToDouble(currentLat) / 100000.0;
                    location.lng = Convert.ToDouble(currentLng) / 100000.0;

                    poly.Add(location);
                }
            }
            catch
            {

            }

            return poly;
        }

        /// <summary>
        /// The body runs inside BeginInvokeOnMainThread, which only queues the lambda, so callers
        /// get a finished task before the pin or route has changed.
        /// </summary>
        private async Task updateGoogleMapWithBus(double busLatitude, double busLongitude, bool isMoveToRegion = false)
        {
            Device.BeginInvokeOnMainThread(async () =>
           {
               RouteMapViewModel objRouteMapViewModel = BindingContext as RouteMapViewModel;

               //Bus Position
               if (GoogleMap.Pins != null && GoogleMap.Pins.Count > 0)
               {
                   // Removing the previous bus pin first keeps a single bus marker on the map.
                   GoogleMap.Pins.Remove(GoogleMap.Pins.Where(x => x.Label == "Bus").FirstOrDefault());
               }

               SourcePin = new Pin
               {
                   IsDraggable = true,
                   IsVisible = true,
                   Label = "Bus",
                   Position = new Xamarin.Forms.GoogleMaps.Position(Convert.ToDouble(busLatitude), Convert.ToDouble(busLongitude)),
                   Type = PinType.Generic,
                   Icon = BitmapDescriptorFactory.FromBundle("bus.png"),
                   Flat = false,
               };

               GoogleMap.Pins.Add(SourcePin);

               //Bus Track Route
               GoogleMap.MapType = MapType.Street;

               GoogleMap.IsTrafficEnabled = true;

               // Route is requested from the bus to the user's position.
               var objModel = await Service.GetMapDirection(Convert.ToDouble(busLatitude), Convert.ToDouble(busLongitude), objRouteMapViewModel.Latitude, objRouteMapViewModel.Longitude);

               // Without a route, the camera widens to 1000 m around the user and the new bus pin
               // stays with no route line or distance figures updated.
               if (objModel == null || objModel.routes.Count <= 0)
               {
                   GoogleMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(objRouteMapViewModel.Latitude, objRouteMapViewModel.Longitude), Distance.FromMeters(1000)));

                   return;
               }

               string points = objModel.routes[0].overview_polyline.points;

               var list = FnDecodePolylinePoints(points);

               (BindingContext as RouteMapViewModel).ArrivalKms = objModel.routes.FirstOrDefault().legs.FirstOrDefault().DistanceSourceDes.text;

               // The start address is cut at its first comma, so "Main St, City" shows as "Main
               // St".
               string fullAddress = objModel.routes.FirstOrDefault().legs.FirstOrDefault().start_address;

               (BindingContext as RouteMapViewModel).BusCurrentLocation = fullAddress.Contains(',') ? fullAddress.Split(',')[0] : fullAddress;

               (BindingContext as RouteMapViewModel).ArrivalTime = objModel.routes.FirstOrDefault().legs.FirstOrDefault().duration.text;

               // The distance text is split on a space: "3.4 km" zooms to a 3.4 km radius around
               // the bus, while "850 m" or any other unit word takes the number as meters.
               if (isMoveToRegion && !string.IsNullOrWhiteSpace((BindingContext as RouteMapViewModel).ArrivalKms))
               {
                   string[] dis = (BindingContext as RouteMapViewModel).ArrivalKms.Split(' ');

                   if (dis[1] == "km")
                   {
                       GoogleMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Convert.ToDouble(busLatitude), Convert.ToDouble(busLongitude)), Distance.FromKilometers(Convert.ToDouble(dis[0], System.Globalization.CultureInfo.InvariantCulture))));
                   }
                   else
                   {
                       GoogleMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Convert.ToDouble(busLatitude), Convert.ToDouble(busLongitude)), Distance.FromMeters(Convert.ToDouble(dis[0], System.Globalization.CultureInfo.InvariantCulture))));
                   }
               }

               Xamarin.Forms.GoogleMaps.Polyline line = new Xamarin.Forms.GoogleMaps.Polyline();

               foreach (var item in list)
               {
                   line.Positions.Add(new Xamarin.Forms.GoogleMaps.Position(item.lat, item.lng));
               }

               line.IsClickable = true;
               line.StrokeColor = Color.Green;
               line.StrokeWidth = 4;
               // Earlier route lines are cleared on each update so only the latest route is shown.
               GoogleMap.Polylines.Clear();

               // The static isMapDraw flag on the view model decides whether the route is drawn;
               // when it is off, the camera returns to the user at 100 m instead.
               if (RouteMapViewModel.isMapDraw)
               {
                   GoogleMap.Polylines.Add(line);
               }
               else
               {
                   GoogleMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(objRouteMapViewModel.Latitude, objRouteMapViewModel.Longitude), Distance.FromMeters(100)));
               }
           });
        }

        protected override void OnDisappearing()
        {
            // The polling timer is stopped here, and the gpsUpdate subscription is removed.
            RouteMapViewModel.timer?.Stop();

            // OnAppearing subscribes again on each appearance, so removing the subscription here
            // keeps one handler active.
            MessagingCenter.Unsubscribe<RouteMapViewModel>(this, "gpsUpdate");

            base.OnDisappearing();
        }

        /// <summary>
        /// Reads an embedded manifest resource into a byte array by its full resource name,
        /// returning null when no resource has that name.
        /// </summary>
        public byte[] ImageDataFromResource(string r)
        {
            var assembly = GetType().GetTypeInfo().Assembly;
            byte[] data = null;
            using (var stream = assembly.GetManifestResourceStream(r))
            {
                if (stream != null)
                {
                    long Length = stream.Length;
                    data = new byte[Length];
                    // The buffer is sized from the stream length and filled with a single Read
                    // call.
                    stream.Read(data, 0, (int)Length);
                }
            }
            return data;
        }
    }
}
