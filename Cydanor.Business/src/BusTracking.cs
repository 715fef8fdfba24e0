/*
 * Holds the data shapes for bus-tracking exchanges with the server and two helpers that query
 * Google Maps web services. BusTrackingRepository fills DriverDetail, ParentRouteDetail and
 * DriverRootUpadte replies, and DriverRootRequest is the body a driver posts.
 * Service.GetMapDirection reads a Directions reply into GoogleDirectionClass.
 * Service.GetAddressFromLatLong reads a Geocoding reply into RootObject and keeps its first
 * formatted address. Both helpers catch every exception and return null, so callers must test for
 * null rather than catch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
	public class DriverRootResponse : BaseResponse
	{
		public List<DriverRoot> Data { get; set; }
	}

	public class DriverRoot
	{
		public int InstanceId { get; set; }
		public int RouteID { get; set; }
		public string RouteName { get; set; }
		public string TripType { get; set; }
		public int Selected { get; set; }
		public string DriverName { get; set; }
	}

	/// <summary>
	/// The posted driver position appears twice: once as the single GPSCoordinates string and once
	/// as separate Latitude and Longitude strings.
	/// </summary>
	public class DriverRootRequest
	{
		public long InstanceId { get; set; }
		public int RouteId { get; set; }
		public int TripType { get; set; }
		public int TripStatus { get; set; }
		public long DriverId { get; set; }
		public int BusId { get; set; }
		public string GPSCoordinates { get; set; }
		public string Latitude { get; set; }
		public string Longitude { get; set; }
	}


	public class DriverRootUpadteResponce : BaseResponse
	{
		public List<DriverRootUpadte> Data { get; set; }
	}

	public class DriverRootUpadte 
	{
		public int RouteID { get; set; }
		public string TripType { get; set; }
		public string Description { get; set; }
		public int DriverId { get; set; }
		public int BusId { get; set; }
		public string Message { get; set; }
	}

	public class BusDetailsForDriver
	{
		public int BusId { get; set; }
		public string BusNumber { get; set; }
		public int Selected { get; set; }
	}
	public class RouteDetailsForDriver
	{
		public int RouteID { get; set; }
		public string RouteName { get; set; }
		public int Selected { get; set; }
	}


	/// <summary>
	/// One driver's options from GetRouteDeatailDriver: the buses and routes offered, plus the
	/// ShowStartTrip and ShowEndTrip integers the server sets.
	/// </summary>
	public class DriverDetail
	{
		public List<BusDetailsForDriver> BusDetailsForDriver { get; set; }
		public List<RouteDetailsForDriver> RouteDetailsForDriver{ get; set; }
		public int InstanceId { get; set; }
		public int DriverId { get; set; }
		public string DriverName { get; set; }
		public int ShowStartTrip { get; set; }
		public int ShowEndTrip { get; set; }
	}
	public class DriverDetailResponse : BaseResponse
	{
		public List<DriverDetail> Data { get; set; }
	}

	public class ParentRouteDetailResponse : BaseResponse
	{
		public List<ParentRouteDetail> Data { get; set; }
	}

	/// <summary>
	/// The stop position is held as doubles but the bus position as strings, so comparing the two
	/// needs a parse on the bus side.
	/// </summary>
	public class ParentRouteDetail
	{
		public int UserId { get; set; }
		public string Name { get; set; }
		public int RouteID { get; set; }
		public string RouteName { get; set; }
		public string RouteType { get; set; }
		public int StopID { get; set; }
		public string StopName { get; set; }
		public string GPSCoordinates { get; set; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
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

	}

	public class Service
	{
		/// <summary>
		/// Formats origin and destination into a Directions query and deserialises the JSON into
		/// GoogleDirectionClass. InvariantCulture keeps a dot as the decimal mark. For example,
		/// 12.5 goes out as 12.5 rather than 12,5, which would split the comma-separated coordinate
		/// pair. Any failure, whether network or JSON, yields null.
		/// </summary>
		public static async System.Threading.Tasks.Task<GoogleDirectionClass> GetMapDirection(double CurrentLat, double CurrentLng, double destLat, double destLong)
		{

			try
			{
				var getDirectionURI = string.Format(CultureInfo.InvariantCulture, "https://maps.googleapis.com/maps/api/directions/json?origin={0},{1}&destination={2},{3}&key=YOUR_GOOGLE_MAPS_API_KEY", CurrentLat, CurrentLng, destLat, destLong);
				var data = await new System.Net.Http.HttpClient().GetStringAsync(getDirectionURI);
				return Newtonsoft.Json.JsonConvert.DeserializeObject<GoogleDirectionClass>(data);
			}
			catch (Exception)
			{
				return null;
			}
		}
		/// <summary>
		/// Reverse-geocodes a point and returns the formatted_address of the first entry in
		/// results. An empty results list gives null through FirstOrDefault. A null results list
		/// throws inside the try and is also turned into null.
		/// </summary>
		public static async System.Threading.Tasks.Task<string> GetAddressFromLatLong(double Latitude, double Longitude)
		{
			try
			{
				var getDirectionURI = string.Format(CultureInfo.InvariantCulture, "http://maps.googleapis.com/maps/api/geocode/json?latlng={0},{1}&sensor=false", Latitude, Longitude);
				var data = await new System.Net.Http.HttpClient().GetStringAsync(getDirectionURI);
				var add = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObject>(data).results.Select(s => s.formatted_address).FirstOrDefault();
				return add;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}

	/// <summary>
	/// Lowercase property names match the keys of the Google JSON replies exactly.
	/// </summary>
	public class Location1
	{
		public double lat { get; set; }
		public double lng { get; set; }
	}

	public class Northeast
	{
		public double lat { get; set; }
		public double lng { get; set; }
	}

	public class Southwest
	{
		public double lat { get; set; }
		public double lng { get; set; }
	}

	public class Bounds
	{
		public Northeast northeast { get; set; }
		public Southwest southwest { get; set; }
	}

	public class Duration
	{
		public string text { get; set; }
		public int value { get; set; }
	}

	public class EndLocation
	{
		public double lat { get; set; }
		public double lng { get; set; }
	}

	public class StartLocation
	{
		public double lat { get; set; }
		public double lng { get; set; }
	}

	public class Distance2
	{
		public string text { get; set; }
		public int value { get; set; }
	}

	public class Duration2
	{
		public string text { get; set; }
		public int value { get; set; }
	}

	public class EndLocation2
	{
		public double lat { get; set; }
		public double lng { get; set; }
	}

	public class StartLocation2
	{
		public double lat { get; set; }
		public double lng { get; set; }
	}

	/// <summary>
	/// Declares only the route list; Json.NET by default skips reply keys with no matching
	/// property.
	/// </summary>
	public class GoogleDirectionClass
	{
		public List<Route> routes { get; set; }
	}

	public class Route
	{
		public OverviewPolyline overview_polyline { get; set; }
		public List<Leg> legs { get; set; }
	}

	public class Leg
	{
		/// <summary>
		/// Binds the JSON key distance to DistanceSourceDes. Without this attribute the property
		/// would stay null, because no key has its name.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("distance")]
		public Distance2 DistanceSourceDes { get; set; }
		public Duration duration { get; set; }
		public string start_address { get; set; }
	}

	public class Details
	{
		public string formatted_address { get; set; }
	}

	public class OverviewPolyline
	{
		public string points { get; set; }
	}

	public class Geometry
	{
		public Bounds bounds { get; set; } 
		public Location1 location { get; set; } 
		public string location_type { get; set; } 
		public Viewport viewport { get; set; } 
	}

	public class Viewport
	{
		public Northeast northeast { get; set; } 
		public Southwest southwest { get; set; } 
	}
	public class AddressComponent
	{
		public string long_name { get; set; }
		public string short_name { get; set; }
		public List<string> types { get; set; }
	}
	public class Location
	{
		public double lat { get; set; }
		public double lng { get; set; }
	}

	public class Northeast2
	{
		public double lat { get; set; }
		public double lng { get; set; }
	}

	public class Southwest2
	{
		public double lat { get; set; 
		}
		public double lng { get; set; }
	}

	/// <summary>
	/// Geocoding reply as read by GetAddressFromLatLong. That method never checks status, so an
	/// error reply with no results surfaces only as a null address.
	/// </summary>
	public class RootObject
	{
		public List<Details> results { get; set; }
		public string status { get; set; }
	}
}
