/*
 * Sends bus-tracking calls for drivers, parents and management through one HttpRequestHelper. Each
 * GET query is built from the selected institute and user held in Session.Instance, and the type
 * argument is passed through as the Type value. Session.Instance.SelectedInstitute must be set
 * before any GET here, since each one reads its InstanceId.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Cydanor.Business
{
	public class BusTrackingRepository : IBusTrackingRepository
	{
		private readonly HttpRequestHelper client;

		public BusTrackingRepository()
		{
			client = new HttpRequestHelper(true);
		}
		public async Task<DriverDetailResponse> GetRouteDeatailDriver(int type)
		{
			return await client.CreateGetResponse<DriverDetailResponse>(string.Format("BusTracking?Id={0}&DriverId={1}&Type={2}&Status=Driver", Session.Instance.SelectedInstitute.InstanceId, Session.Instance.UserId, type));
		}

		public async Task<ParentRouteDetailResponse> GetRouteDeatailForParent(int type)
		{
			return await client.CreateGetResponse<ParentRouteDetailResponse>(string.Format("BusTracking?Id={0}&UserId={1}&Type={2}", Session.Instance.SelectedInstitute.InstanceId, Session.Instance.UserId, type));
		}

		public async Task<ManagementRouteResponse> GetRouteDetailManagement(int type)
		{
			return await client.CreateGetResponse<ManagementRouteResponse>(string.Format("BusTracking?Id={0}&Type={1}", Session.Instance.SelectedInstitute.InstanceId, type));
		}

        /// <summary>
        /// Posts the driver's trip status and position as the request body. Unlike the GETs, it
        /// reads nothing from Session.
        /// </summary>
        public async Task<DriverRootUpadteResponce> PostDriverRoute(DriverRootRequest objDriverRootRequest)
		{
            return await client.CreatePostRequest<DriverRootUpadteResponce>("BusTracking/PostBusLocationTripStatus", objDriverRootRequest);
		}
        public async Task<ManagementDetailsResponse> GetManagementDetails(int RouteType, int RouteID)
        {
            return await client.CreateGetResponse<ManagementDetailsResponse>(string.Format("BusTracking?id={0}&Type={1}&RouteId={2}&Detail=Route&Route=True", Session.Instance.SelectedInstitute.InstanceId, RouteType, RouteID));
        }

     
    }
}
