/*
 * Route detail reply for management: each ManagementDetails describes one route with its stops,
 * driver, bus, trip status and school position, and ManagementRoute extends it with a TripType.
 * Positions arrive as strings, both combined in a GPSCoordinates field and split into latitude and
 * longitude, so map code must parse them.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class ManagementDetailsResponse : BaseResponse
    {
        public List<ManagementDetails> Data { get; set; }
    }
    public class ManagementDetails
    {
        public List<RouteStop> RouteStops { get; set; }
        public int InstanceId { get; set; }
        public int RouteID { get; set; }
        public string RouteName { get; set; }
        public string StartPoint { get; set; }
        public string EndPoint { get; set; }
        public int DriverId { get; set; }
        public string DriverName { get; set; }
        public int BusId { get; set; }
        public string BusNumber { get; set; }
        public string BusTypeName { get; set; }
        public string BusGPSCoordinates { get; set; }
        public string BusLatitude { get; set; }
        public string BusLongitude { get; set; }
        public string MobilePhone { get; set; }
        public string TripStatus { get; set; }
        public int TripColour { get; set; }
        /// <summary>
        /// Typed object, so Json.NET keeps whatever token arrives, such as a primitive, JObject or
        /// JArray, rather than a fixed type.
        /// </summary>
        public object Subject { get; set; }
        public string SchoolGPSCoordinates { get; set; }
        public string SchoolLatitude { get; set; }
        public string SchoolLongitude { get; set; }
    }
}
