/*
 * Contract for asynchronous lookups of institutes, departments, sections and combined role data.
 * InstituteRepository implements it, and RepositoryInitiator maps this interface's name to that
 * class.
 */
namespace Cydanor.Business
{
    using System.Threading.Tasks;
    using Cydanor.Business.ServiceCenter.Response;
    using Cydanor.Business.ServiceCenter.Request;
    using Cydanor.Business.ServiceCenter;

    public interface IInstituteRepository
    {
        
        Task<DepartmentResponse> GetDepartmentInfo(DepartmentRequest request);
        Task<InstituteResponse> GetInstituteInfo(InstituteRequest request);
        Task<SectionResponse> GetSectionInfo(SectionRequest request);
        Task<InstituteDataResponse> GetRolesAndInstituteInfo(long instituteId);
    }
}
