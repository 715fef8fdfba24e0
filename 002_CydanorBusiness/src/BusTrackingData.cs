using System.Collections.Generic;
using Newtonsoft.Json;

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

    public class ManagementRouteResponse : BaseResponse
    {
        public List<ManagementRoute> Data { get; set; }
    }
}
