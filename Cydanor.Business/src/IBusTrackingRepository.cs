/*
 * Asynchronous bus tracking calls: route details for driver, parent and management views by trip
 * type, posting a driver's route update, and management details for one route.
 */
using System.Threading.Tasks;

namespace Cydanor.Business
{
    public interface IBusTrackingRepository
    {
        Task<DriverDetailResponse> GetRouteDeatailDriver(int type);
        Task<ParentRouteDetailResponse> GetRouteDeatailForParent(int type);
        Task<DriverRootUpadteResponce> PostDriverRoute(DriverRootRequest objDriverRootRequest);
        Task<ManagementRouteResponse> GetRouteDetailManagement(int type);
        Task<ManagementDetailsResponse> GetManagementDetails(int RouteType, int RouteID);
    }
}
