/*
 * Checks bus tracking through Phone.Run: a parent opens the map for a trip and calls the driver,
 * management lists the fleet and opens a route that is on trip, and a driver starts and ends a
 * trip that the parent then sees. The phone's position comes from
 * Plugin.Geolocator.CrossGeolocator.Fix, which a test sets to null for a phone with no position,
 * or from the shell's gps command. The driver-to-parent test switches logins with keepServer:
 * true, so the trip the driver started is still there on the server.
 */
using System.IO;
using System.Linq;
using Cydanor.Host;
using Xunit;

namespace Cydanor.Tests
{
    /// <summary>Bus tracking: the parent, management and the driver.</summary>
    public class BusTests
    {
        [Fact]
        public void ParentTracksTheBusOnTheMapAndCallsTheDriver()
        {
            Phone.LoginAs("9876543210", "Ravi Kumar");
            Phone.Run("tap Track Bus");
            Phone.Run("tap PickUp");
            var map = Phone.Run("tap track_bus");
            // The parent's map shows My Location and the bus, and the card under it names the bus
            // number and the driver and has View More. The call icon must open a tel: link to the
            // driver, which the shell records in Said.
            Assert.Contains("map My Location (12.9815, 80.218), Bus (12.9877, 80.2266)", map);
            Assert.Contains("\"TN 01 CD 5678\"", map);
            Assert.Contains("\"Mohan Raj\"", map);
            Assert.Contains("\"View More\"", map);
            Phone.Run("tap callWithBg");
            Assert.Contains("opened tel:9000000008", Phone.Shell.Said);
        }

        [Fact]
        public void ParentGetsTheTripStatusWhenTheBusIsNotOnThatTrip()
        {
            Phone.LoginAs("9876543210", "Ravi Kumar");
            Phone.Run("tap Track Bus");
            Phone.Run("tap Drop");
            // On the Drop trip the bus is busy with PickUp, so the tracking tap gives the server's
            // trip status as an alert, and no map opens.
            Assert.Contains("! alert \"The bus is on its PickUp trip.\"", Phone.Run("tap track_bus"));
            Phone.Run("answer OK");
            Assert.DoesNotContain("map ", Phone.Screen);
        }

        [Fact]
        public void ManagementListsTheFleetAndOpensTheRouteOnTrip()
        {
            Phone.LoginAs("9876500002");
            var fleet = Phone.Run("tap Fleet");
            Assert.Contains("row \"TN 01 AB 1234 | Route 1 Lake View | The PickUp trip has not started yet.\"", fleet);
            Assert.Contains("row \"TN 01 CD 5678 | Route 2 Hill Side | On Trip\"", fleet);
            // a phone with no position yet still opens the map, with the bus alone
            Plugin.Geolocator.CrossGeolocator.Fix = null;
            Assert.Contains("map Bus (12.9877, 80.2266)", Phone.Run("tap Route 2 Hill Side"));
            Phone.Run("back");
            // Once gps sets a position, a route that is not on trip opens no map, and the on-trip
            // route shows that position as the School pin beside the bus.
            Phone.Run("gps 13.0067 80.2571");
            Assert.DoesNotContain("map ", Phone.Run("tap Route 1 Lake View"));
            var map = Phone.Run("tap Route 2 Hill Side");
            Assert.Contains("map Bus (12.9877, 80.2266), School (13.0067, 80.2571)", map);
            Assert.Contains("\"Mohan Raj\"", map);
            var stops = Phone.Run("tap View More");
            Assert.Contains("row \"Hill Side\"", stops);
            Assert.Contains("row \"Temple Road\"", stops);
            Phone.Run("tap callWithBg");
            Assert.Contains("opened tel:9000000008", Phone.Shell.Said);
        }

        [Fact]
        public void WhatTheDriverPostsIsWhatTheParentSees()
        {
            Phone.LoginAs("9876500003", institute: "greenfield-driver");
            Phone.Run("tap Bus Trip");
            Phone.Run("tap PickUp");
            Phone.Run("gps 13.035 80.24");
            // Start trip swaps the start icon for end_trip, and the gps position 13.035, 80.24 set
            // just before is the bus position the parent's map must then show.
            Assert.Contains("image end_trip (tap)", Phone.Run("tap start_trip"));

            // keepServer: true is passed so that the trip posted above is still on the server when
            // the parent logs in.
            Phone.LoginAs("9876543210", "Asha Kumar", keepServer: true);
            Phone.Run("tap Track Bus");
            Phone.Run("tap PickUp");
            Assert.Contains("map My Location (13.0418, 80.2341), Bus (13.035, 80.24)", Phone.Run("tap track_bus"));

            // Logging the driver back in finds the trip still running, and end_trip brings back
            // the start icon.
            Phone.LoginAs("9876500003", institute: "greenfield-driver", keepServer: true);
            Assert.Contains("image end_trip (tap)", Phone.Run("tap Bus Trip"));
            Assert.Contains("image start_trip (tap)", Phone.Run("tap end_trip"));
        }

        [Fact]
        public void DriverNeedsARouteABusAndAFix()
        {
            Phone.LoginAs("9876500003", institute: "greenfield-driver");
            Phone.Run("tap Bus Trip");
            // Pickers #7 and #8 are the route and the bus, and each left at its Select item gives
            // its own alert. With both set, a null Fix gives the location alert and the start icon
            // stays.
            Phone.Run("pick #7 Select Route");
            Assert.Contains("! alert \"Please select route.\"", Phone.Run("tap start_trip"));
            Phone.Run("answer OK");
            Phone.Run("pick #7 Route 1 Lake View");
            Phone.Run("pick #8 Select Bus");
            Assert.Contains("! alert \"Please select Bus Name.\"", Phone.Run("tap start_trip"));
            Phone.Run("answer OK");
            Phone.Run("pick #8 TN 01 AB 1234");
            Plugin.Geolocator.CrossGeolocator.Fix = null;
            Assert.Contains("! alert \"Couldn't get location. please try again.\"", Phone.Run("tap start_trip"));
            Phone.Run("answer OK");
            Assert.Contains("image start_trip (tap)", Phone.Screen);
        }
    }
}
