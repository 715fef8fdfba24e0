using System.Collections.Generic;
using Newtonsoft.Json;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class RouteStop
    {
        public int StopID { get; set; }
        public string StopName { get; set; }
        public int StopOrder { get; set; }
        public string GPSCoordinates { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        /// <summary>
        /// IsFirstOrLast is never read from or written to JSON, so it must be set locally after
        /// stops load.
        /// </summary>
        [JsonIgnore]
        public bool IsFirstOrLast { get; set; }
    }

    /// <summary>
    /// One bus of the management list: the route's details and the trip type it was asked for.
    /// </summary>
    public class ManagementRoute : ManagementDetails
    {
        public string TripType { get; set; }
    }

    public class ManagementRouteResponse : BaseResponse
    {
        public List<ManagementRoute> Data { get; set; }
    }
}
