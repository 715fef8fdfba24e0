/*
 * Implements the institute lookups by building a relative path from each request and handing it to
 * one HttpRequestHelper, which returns the typed response. The helper is created once per
 * repository instance in the constructor, and each method only forms a path and awaits the
 * helper's result.
 */
namespace Cydanor.Business
{
    using System;
    using System.Threading.Tasks;

    using Xamarin.Forms;

    using Cydanor.Business;
    using Cydanor.Business.ServiceCenter.Response;
    using Cydanor.Business.ServiceCenter.Request;
    using Cydanor.Business.ServiceCenter;

    public class InstituteRepository : IInstituteRepository
    {
        private readonly HttpRequestHelper client;

        public InstituteRepository()
        {
            this.client = new HttpRequestHelper(false);
        }

        public async Task<DepartmentResponse> GetDepartmentInfo(DepartmentRequest request)
        {
            // An InstanceId of 12 requests Department/12. A null request throws at the property
            // access, before any call is made.
            return await client.CreateGetResponse<DepartmentResponse>($"Department/{request.InstanceId}");
        }

        public async Task<InstituteResponse> GetInstituteInfo(InstituteRequest instituteRequest)
        {
            return await client.CreateGetResponse<InstituteResponse>("InstanceMaster?Name="+ instituteRequest.Name);
        }
        
        public async Task<SectionResponse> GetSectionInfo(SectionRequest request)
        {
            return await client.CreateGetResponse<SectionResponse>($"Class/{request.InstanceClassificationId}");
        }


        public async Task<InstituteDataResponse> GetRolesAndInstituteInfo(long instituteId)
        {
            // The id goes into a query string, so an id of 7 gives instance?id=7.
            return await client.CreateGetResponse<InstituteDataResponse>($"instance?id={instituteId}");
        }

    }
}
